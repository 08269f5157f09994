/*
 * Models a category that owns a keyed list of properties, on top of the key, name, description,
 * destination and language-text state it inherits from PropCatBase. Constructors either copy
 * another category or build a new one from given values, and they generate a fresh GUID string as
 * the key when none is passed. Clone goes through the copy constructor that includes properties.
 * The table helpers flatten the property list into two-column DataTables. Equality and hashing
 * extend the base comparison with VisibleIfValue and the property list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    public class Category : PropCatBase
    {
        /// <summary>
        /// Starts as an empty list, so the search and table helpers can iterate a freshly built
        /// category without a null check; the Properties setter can replace it wholesale.
        /// </summary>
        [XmlArray("Properties"), XmlArrayItem("Property")]
        private Property_List _properties = new Property_List();

        public Category()
        { }

        /// <summary>
        /// Copies key, name, description and destination, and builds a new Property from each entry
        /// under the same key; language texts, text index, short name and the visibility and origin
        /// flags keep their defaults.
        /// </summary>
        public Category(Category category)
        {
            _key = category.Key;
            _name = category.Name;
            _descr = category.Description;
            _destination = category.Destination;

            foreach (var p in category.Properties)
            {
                _properties.Add(p.Key, new Property(p.Value));
            }
        }

        /// <summary>
        /// Besides the fields above, it clones the language texts and copies the text index; with
        /// withProperties false the new category has an empty property list.
        /// </summary>
        public Category(Category category, bool withProperties)
        {
            _key = category.Key;
            _name = category.Name;
            _descr = category.Description;
            _destination = category.Destination;
            _languageTexts = category._languageTexts.Clone();
            _textIndex = category._textIndex;

            if (withProperties)
            {
                foreach (var p in category.Properties)
                {
                    _properties.Add(p.Key, new Property(p.Value));
                }
            }
        }

        /// <summary>
        /// A new GUID string becomes the key, so two categories made from the same name and
        /// description still differ in Key and do not compare equal.
        /// </summary>
        public Category(string name, string description)
        {
            this._key = Guid.NewGuid().ToString();
            this._name = name;
            this._descr = description;
        }

        public Category(string name, string description, UIDestinationType.UIType destination)
        {
            this._key = Guid.NewGuid().ToString();
            this._name = name;
            this._descr = description;
            this._destination = destination;
        }

        /// <summary>
        /// The caller supplies the key, and the destination keeps its default enum value.
        /// </summary>
        public Category(string key, string name, string description)
        {
            this._key = key;
            this._name = name;
            this._descr = description;
        }

        public Category(string key, string name, string description, UIDestinationType.UIType destination)
        {
            this._key = key;
            this._name = name;
            this._descr = description;
            this._destination = destination;
        }

        /// <summary>
        /// Uses the two-argument copy constructor with properties, so language texts and the text
        /// index come along with a new Property for each entry.
        /// </summary>
        public override object Clone()
        {
            return new Category(this, true);
        }

        [XmlArray("Properties"), XmlArrayItem("Property")]
        public Property_List Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }

        /// <summary>
        /// The backing field lives in PropCatBase but is exposed only here; the setter raises the
        /// change through Call_OnChanged because C# lets only the declaring class invoke the event
        /// directly.
        /// </summary>
        public bool VisibleIfValue
        {
            get
            {
                return _visibleIfValue;
            }
            set
            {
                _visibleIfValue = value;
                Call_OnChanged();
            }
        }

        /// <summary>
        /// Stops at the first property whose own Find_InNameOrValue reports a match; an empty
        /// property list yields false.
        /// </summary>
        public bool FindProperty_InNameOrValue(string searchValue)
        {
            foreach (Property_KVP kvp in _properties)
            {
                if (kvp.Value.Find_InNameOrValue(searchValue))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Skips entries whose key appears in showNot. The value column receives the property's
        /// Key, not a property value, while the name column holds its Name.
        /// </summary>
        public DataTable GetProperties_AsTable(params string[] showNot)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("name");
            dataTable.Columns.Add("value");
            // Wraps the params array in a list so Contains can test each key; calling with no
            // arguments gives an empty filter and lists every property.
            List<string> list = new List<string>(showNot);
            foreach (Property_KVP kvp in _properties)
            {
                if (!list.Contains(kvp.Key))
                {
                    DataRow row = dataTable.NewRow();
                    row["name"] = kvp.Value.Name;
                    row["value"] = kvp.Value.Key;
                    dataTable.Rows.Add(row);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Gibt alle Properties dieser Kategorie als DataTable zurück. 
        /// Zusätzliche Eigenschaft: Auswahl über Dependency-Type und ShowNot-Parameter
        /// </summary>
        public DataTable GetPropertiesWithDependency_AsTable(DependencyTypes.DependencyType dtype, params string[] showNot)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("name");
            dataTable.Columns.Add("value");
            List<string> list = new List<string>(showNot);
            foreach (Property_KVP kvp in _properties)
            {
                // Properties without a Dependency are left out whatever dtype is, as are those
                // whose dependency type differs.
                if (!list.Contains(kvp.Key) && kvp.Value.Dependency != null && kvp.Value.Dependency.Type == dtype)
                {
                    DataRow row = dataTable.NewRow();
                    row["name"] = kvp.Value.Name;
                    row["value"] = kvp.Value.Key;
                    dataTable.Rows.Add(row);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Nulls the strings and the property list before the base disposal, so Properties is null
        /// afterward and the category can no longer be searched or tabulated.
        /// </summary>
        public override void Dispose()
        {
            _descr = null;
            _key = null;
            _name = null;
            _properties.Dispose();
            _properties = null;
            base.Dispose();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            // Base-Class Objekt beinhaltet die Werte für
            // Description, Destination, IsFromUser, IsVisible,
            // Key, LanguageTexts, Name, Name_Short
            if (!base.Equals(obj))
                return false;

            Category cat = obj as Category;

            // VisibleIfValue is checked here because the base comparison leaves it out.
            bool visibleIfValueEquals = VisibleIfValue.Equals(cat.VisibleIfValue);

            if (!visibleIfValueEquals)
                return false;

            bool propertiesEquals = Properties.Equals(cat.Properties);
            return propertiesEquals;
        }

        public override int GetHashCode()
        {
            int tmp;

            // Adds the hashes of the two values this Equals checks beyond the base; in the default
            // unchecked context an overflowing sum simply wraps.
            tmp = base.GetHashCode();
            tmp += VisibleIfValue.GetHashCode();
            tmp += Properties.GetHashCode();

            return tmp;
        }
    }
}
