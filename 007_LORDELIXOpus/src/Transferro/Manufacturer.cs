/*
 * Holds a manufacturer's id, internal key and name with no further logic. It is a separate type
 * from Import.Manufacturer and has no TypeObjects list.
 */
using System;

namespace LORDELIX.Opus.Transferro
{
    [System.Serializable()]
    public class Manufacturer : BaseClass
    {
        private int _id;
        private string _keyIntern;
        private string _name;

        public Manufacturer() { }

        public int Id { get { return _id; } set { _id = value; } }
        public string KeyIntern { get { return _keyIntern; } set { _keyIntern = value; } }
        public string Name { get { return _name; } set { _name = value; } }
    }
}
