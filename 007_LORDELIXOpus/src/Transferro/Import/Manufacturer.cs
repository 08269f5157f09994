/*
 * Describes one manufacturer for an import. It can be loaded from a DataRow and holds its own
 * TypeObject_List, which is filled through AddTypeObject and serialized as
 * TypeObjectList/TypeObject.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class Manufacturer : BaseClass
    {
        private int _id;
        private string _keyIntern;
        private string _name;

        [XmlArray("TypeObjectList")]
        [XmlArrayItem("TypeObject")]
        private TypeObject_List _typeObjects = new TypeObject_List();

        public Manufacturer() { }

        /// <summary>
        /// Reads the guid, key_intern and name columns. A missing column throws, and
        /// Convert.ToInt32 throws if guid is DBNull; TypeObjects stays empty.
        /// </summary>
        public Manufacturer(DataRow row)
        {
            Id = Convert.ToInt32(row["guid"]);
            KeyIntern = row["key_intern"].ToString();
            Name = row["name"].ToString();
        }

        public int Id { get { return _id; } set { _id = value; } }
        public string KeyIntern { get { return _keyIntern; } set { _keyIntern = value; } }
        public string Name { get { return _name; } set { _name = value; } }


        [XmlArray("TypeObjectList")]
        [XmlArrayItem("TypeObject")]
        public TypeObject_List TypeObjects { get { return _typeObjects; } set { _typeObjects = value; } }

        /// <summary>
        /// Keys the entry by typeObject.Id and stores the object returned by Clone rather than the
        /// argument. An Id already present is ignored by TypeObject_List.Add.
        /// </summary>
        public void AddTypeObject(TypeObject typeObject)
        {
            _typeObjects.Add(typeObject.Id, (TypeObject)typeObject.Clone());
        }
    }
}
