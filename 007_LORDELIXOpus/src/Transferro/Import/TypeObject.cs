/*
 * Holds one type entry with an id, a name and an optional alternative name. The DataRow
 * constructor fills only Id and Name.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class TypeObject : BaseClass
    {
        private int _id;
        private string _name;
        private string _alternativeName;

        public TypeObject() { }

        /// <summary>
        /// Reads the id and name columns; Convert.ToInt32 throws if id is DBNull.
        /// </summary>
        public TypeObject(DataRow row)
        {
            Id = Convert.ToInt32(row["id"]);
            Name = row["name"].ToString();
        }

        public int Id { get { return _id; } set { _id = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string AlternativeName { get { return _alternativeName; } set { _alternativeName = value; } }
    }
}
