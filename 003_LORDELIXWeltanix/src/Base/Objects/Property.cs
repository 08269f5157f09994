/*
 * Represents one configurable property: a name and key from the base class, a value, a display
 * type from PropertyType, an optional Dependency, a validation rule in PropertyDataType, drop-down
 * entries and flags for mandatory, read-only, inheritance and visibility. Most setters report a
 * change through Call_OnChanged; CanInherit and InheritSetFromUser do not. GetValue converts the
 * stored value by type, Find_InNameOrValue searches it for words, and CompareTo orders properties
 * by value, by date for Date properties. Equals and GetHashCode combine the base class result with
 * every field here, treating null and empty values alike.
 */
using LORDELIX.Extensions;
using LORDELIX.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    [DebuggerDisplay("Property: Name = {Name} : Value = {Value}")]
    public class Property : PropCatBase, IEquatable<Property>, IComparable<Property>
    {
        #region private fields
        /// <summary>
        /// Decides how GetValue, Find_InNameOrValue and CompareTo treat _value.
        /// </summary>
        private PropertyType.Type _type;
        private object _value;
        private Dependency _dependency;
        private bool _mandatoryField;
        private bool _readOnly;
        private bool _inherit;
        private bool _inheritSetFromUser;
        private PropertyDataType _dataType;

        [XmlArrayItem("DropDownValue")]
        [XmlArray("DropDownValues")]

        private List<string> _dropDownValues = new List<string>();

        /// <summary>
        /// New properties are inheritable unless set otherwise.
        /// </summary>
        private bool _canInherit = true;

        #endregion

        #region Constructors

        public Property()
        {
            // Each property built without a key gets a fresh GUID string as its key.
            _key = System.Guid.NewGuid().ToString();
        }

        public Property(Property property)
        {
            _name = property.Name;
            // The copy keeps the source's key, unlike the constructors that make a new GUID.
            _key = property.Key;

            _descr = property.Description;
            _destination = property.Destination;
            // The drop-down list is copied, so changes through either property stay separate.
            _dropDownValues = property.DropDownValues != null ? new List<string>(property.DropDownValues) : null;
            _type = property.Type;
            // Value is copied by reference. Only Dependency, DataType, the drop-down list and the
            // language texts get their own copies.
            _value = property.Value;
            _isVisible = property.IsVisible;

            if (property.Dependency != null)
            {
                _dependency = new Dependency(property.Dependency);
            }

            _mandatoryField = property.MandatoryField;
            _readOnly = property.ReadOnly;
            _inherit = property.Inherit;
            _inheritSetFromUser = property.InheritSetFromUser;
            _shortName = property.Name_Short;

            _canInherit = property.CanInherit;

             // The source must have language texts, because their Clone is called without a null
             // check.
             _languageTexts = property._languageTexts.Clone();
            _textIndex = property._textIndex;

            if (property.DataType != null)
            {
                // Dependency is copied through its copy constructor only when the source has one;
                // otherwise it stays null.
                _dataType = new PropertyDataType(property._dataType);
            }

            _isFromUser = property._isFromUser;

            _visibleIfValue = property._visibleIfValue;
        }

        public Property(string name, string description, PropertyType.Type type, object value)
        {
            // Constructors without a key parameter create a new GUID key; those with one take the
            // caller's key as given.
            _key = System.Guid.NewGuid().ToString();
            _name = name;
            _descr = description;
            _type = type;
            _value = value;
        }

        public Property(string name, string description, PropertyType.Type type, object value, UIDestinationType.UIType destination)
        {
            _key = System.Guid.NewGuid().ToString();
            _name = name;
            _descr = description;
            _type = type;
            _value = value;
            _destination = destination;
        }

        public Property(string key, string name, string description, PropertyType.Type type, object value)
        {
            _key = key;
            _name = name;
            _descr = description;
            _type = type;
            _value = value;
        }

        public Property(string key, string name, string description, PropertyType.Type type, object value, UIDestinationType.UIType destination)
        {
            _key = key;
            _name = name;
            _descr = description;
            _type = type;
            _value = value;
            _destination = destination;
        }

        public Property(string key, string name, string description, bool isVisible, PropertyType.Type type, object value, UIDestinationType.UIType destination)
        {
            _key = key;
            _name = name;
            _isVisible = isVisible;
            _descr = description;

            _type = type;
            _value = value;
            _destination = destination;
        }

        #endregion

        #region Publids Properties

        public Dependency Dependency
        {
            get
            {
                return _dependency;
            }
            set
            {
                _dependency = value;
                // Setters that store a value here also call Call_OnChanged afterwards.
                Call_OnChanged();
            }
        }

        public PropertyType.Type Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                Call_OnChanged();
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                Call_OnChanged();
            }
        }

        public bool MandatoryField
        {
            get
            {
                return _mandatoryField;
            }
            set
            {
                _mandatoryField = value;
                Call_OnChanged();
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                Call_OnChanged();
            }
        }

        public bool Inherit
        {
            get
            {
                return _inherit;
            }
            set
            {
                _inherit = value;
                Call_OnChanged();
            }
        }

        /// <summary>
        /// Diese Eigenschaft welche das Property vererbt bekommen kann,
        /// wird nicht berücksichtigt, wenn hierfür false ist.
        /// </summary>
        public bool CanInherit
        {
            get
            {
                return _canInherit;
            }
            set
            {
                // Unlike most setters, this one sends no change notification.
                _canInherit = value;
            }
        }

        /// <summary>
        /// Zeigt an, ob das Property vielleicht vererbt werden kann (CanInherit = true),
        /// Jedoch ist die Vererbung dann von einem "ps" druch den User gesetzt worden.
        /// In dem Fall wird das Property als Vererbtes angezeigt.
        /// </summary>
        public bool InheritSetFromUser
        {
            get
            {
                return _inheritSetFromUser;
            }
            set
            {
                // No change notification here either.
                _inheritSetFromUser = value;
            }
        }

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

        public PropertyDataType DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                _dataType = value;
                Call_OnChanged();
            }
        }

        [XmlArrayItem("DropDownValue")]
            [XmlArray("DropDownValues")]
        public List<string> DropDownValues
        {
            get
            {
                return _dropDownValues;
            }
            set
            {
                _dropDownValues = value;
                Call_OnChanged();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Die Methode erzeugt ein FLACHES clone ohne den Wert dieses Propertys mit zu übertragen.
        /// wer einen WIRKLICHEN clone haben will ist mit Clone besser bedient.
        /// </summary>
        /// <returns>einen flachen Property clone ohne Value.</returns>
        public Property Clone_WithOutValue()
        {
            // MemberwiseClone shares every reference with the source, such as the drop-down list
            // and the Dependency, and setting Value on the clone triggers its change notification.
            Property clone = (Property)this.MemberwiseClone();
            clone.Value = null;
            return clone;
        }

        public override object Clone()
        {
            // The copy constructor gives the clone its own Dependency, DataType, drop-down list
            // and language texts.
            return new Property(this);
        }

        public override void Dispose()
        {
            _descr = null;
            // Clearing also empties the list for any clone from Clone_WithOutValue, since they
            // share it.
            _dropDownValues.Clear();
            _dropDownValues = null;
            _key = null;
            _name = null;
            _value = null;

            base.Dispose();
                
        }

        /// <summary>
        /// Gibt den Wert eines Properties typsicher zurück.
        /// Z.b.: der Wert Type.CheckBox gibt einen bool zurück.
        /// </summary>
        /// <returns></returns>
        public object GetValue()
        {
            object value = null;
            switch (_type)
            {
                // CheckBox values come back as bool: null or text that bool.TryParse rejects gives
                // false, and "true" in any case gives true.
                case PropertyType.Type.CheckBox:
                    if (_value == null)
                    {
                        value = false;
                    }
                    else
                    {
                        bool icheckboxValue = false;
                        if (bool.TryParse(_value.SafelyToString(), out icheckboxValue))
                        {
                            value = icheckboxValue;
                        }
                        else
                        {
                            value = false;
                        }
                    }
                    break;
                case PropertyType.Type.Date:
                    if (_value == null)
                    {
                        value = null;
                    }
                    else
                    {
                        try
                        {
                            // Date values come back as a short date string, not a DateTime; a
                            // value that cannot be parsed gives null.
                            value = _value.ToString().DateTime_FromString().ToShortDateString();
                        }
                        catch (Exception)
                        {
                            value = null;
                        }
                    }
                    break;

                default:
                    // Other types return the stored object unchanged.
                    value = _value;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Es wird versucht für die zu suchenden Worte den Wert dieses Properties zu finden.
        /// Der Wert dieses Properties wird zuvor auch noch mit dem ToLower() Befehl kleingeschrieben.
        /// Bei dieser Suche findet das IndexOf Verwendung.
        /// Unabhängig vom Propertytype wird hier der Wert des Properties als String verwendet.
        /// Ausgenommen, wenn das Property vom Type DataType.Date ist.
        /// Hier wird bei einem gültigem Property der Wert in einem kurzen Datums-String umgewandelt (ToShortDateString).
        /// existiert überhaupt kein Wert, so wird false zurückgeliefert.
        /// </summary>
        /// <param name="searchValue">Der zu suchende Text.</param>
        /// <returns>gibt true, wenn eines der Worte gefunden wurde.</returns>
        public bool Find_InNameOrValue(string searchValue)
        {
            // Splits on spaces and drops empty words, so a text without words yields no match.
            string[] searchWords = searchValue.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // Input made only of spaces, such as "   ", leaves no words and finds nothing.
            if (searchWords.Length == 0)
            {
                return false;
            }

            foreach (string word in searchWords)
            {
                // Only _value is searched; a null value matches no word.
                if (_value != null)
                {
                    if (Type == PropertyType.Type.Date)
                    {
                        try
                        {
                            // The short date string is searched as it is, without lowercasing; a
                            // parse failure is logged and the next word is tried.
                            if (_value.ToString().DateTime_FromString().ToShortDateString().IndexOf(word) != -1)
                            {
                                return true;
                            }
                        }
                        catch (Exception e)
                        {
                            Logging.DhTrace.Logger.Send(e);
                        }
                    }
                    else
                    {
                        // Both sides are lowercase, so the search ignores case, and any single
                        // word is enough: "foo bar" matches a value "Barrel".
                        if (_value.ToString().ToLower().IndexOf(word) != -1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null
                || this.GetType() != obj.GetType())
            {
                return false;
            }

            Property comparable = obj as Property;

            // The base class result is the starting point, and each field below is ANDed into it.
            bool isEqually = base.Equals(obj);

            isEqually &= (this.Dependency == null && comparable.Dependency == null) || (this.Dependency != null && this.Dependency.Equals(comparable.Dependency));
            isEqually &= (this.Type).Equals(comparable.Type);

            // Values are compared unless both sides are empty. Null and "" count as equal.
            if (!ComparableIsEquallyEmpty(comparable) || !ValueIsNullOrEmpty(Value))
            {
                // Trace: this "" and other null are both empty, so this check is skipped; this
                // null and other "a" differ in emptiness, so they are compared and are unequal.
                // Object Equals is used, so the int 5 and the string "5" differ.
                isEqually &= (Value == null && comparable.Value == null) || (Value != null && Value.Equals(comparable.Value));
            }

            isEqually &= MandatoryField.Equals(comparable.MandatoryField);
            isEqually &= ReadOnly.Equals(comparable.ReadOnly);
            isEqually &= Inherit.Equals(comparable.Inherit);
            // CanInherit and InheritSetFromUser count for equality even though their setters send
            // no change notification.
            isEqually &= CanInherit.Equals(comparable.CanInherit);
            isEqually &= InheritSetFromUser.Equals(comparable.InheritSetFromUser);
            isEqually &= VisibleIfValue.Equals(comparable.VisibleIfValue);
            isEqually &= ((DataType == null && comparable.DataType == null) || (DataType != null && DataType.Equals(comparable.DataType)));
            isEqually &= ((DropDownValues == null && comparable.DropDownValues == null) || (DropDownValues != null && CompareDropDownValues(comparable)));

            return isEqually;
        }

        private bool ComparableIsEquallyEmpty(Property comparable)
        {
            bool isEqually = false;
            // True when both values are empty or both are non-empty.
            bool valueIsEmpty = ValueIsNullOrEmpty(Value);
            bool comparableValueIsEmpty = ValueIsNullOrEmpty(comparable.Value);

            if (valueIsEmpty == comparableValueIsEmpty)
            {
                isEqually = true;
            }

            return isEqually;
        }

        private bool ValueIsNullOrEmpty(object value)
        {
            bool isEmpty = false;

            if (value != null)
            {
                // Any object whose ToString gives "" counts as empty, not only strings.
                isEmpty = string.IsNullOrEmpty(value.ToString());
            }
            else if (value == null)
            {
                isEmpty = true;
            }

            return isEmpty;
        }

        private bool CompareDropDownValues(Property comparable)
        {
            // Order matters: the same entries in a different order are unequal.
            if (DropDownValues.Count != comparable.DropDownValues.Count)
            {
                return false;
            }

            for (int i = 0; i < DropDownValues.Count; i++)
            {
                if (!comparable.DropDownValues[i].Equals(DropDownValues[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hashCode = Dependency != null ? Dependency.GetHashCode() : 0;
            hashCode += (Type).GetHashCode();
            // Empty values hash alike, since Equals treats null and "" as equal.
            hashCode += !ValueIsNullOrEmpty(Value) ? Value.GetHashCode() : 0;
            hashCode += MandatoryField.GetHashCode();
            hashCode += ReadOnly.GetHashCode();
            hashCode += Inherit.GetHashCode();
            hashCode += CanInherit.GetHashCode();
            hashCode += InheritSetFromUser.GetHashCode();
            hashCode += VisibleIfValue.GetHashCode();
            hashCode += (DataType != null) ? DataType.GetHashCode() : 0;
            // The drop-down list is hashed by its contents, matching the element-wise comparison.
            hashCode += (DropDownValues != null) ? DropDownValues.Aggregate(0, (h, s) => h * 31 + (s != null ? s.GetHashCode() : 0)) : 0;

            // The base class hash is added, as Equals also starts from base.Equals.
            return base.GetHashCode() + hashCode;
        }

        #endregion

        public int CompareTo(Property other)
        {
            if (other == null)
            {
                // A null other sorts before this property.
                return 1;
            }

            // Only this property's Type decides; Date properties compare as DateTime values, so
            // they are ordered by time and not by text.
            if (Type == PropertyType.Type.Date)
            {
                DateTime value1 = Value.SafelyToString().DateTime_FromString();
                DateTime value2 = other.Value.SafelyToString().DateTime_FromString();

                return DateTime.Compare(value1, value2);
            }
            string pValue1 = GetValue().SafelyToString();
            string pValue2 = other.GetValue().SafelyToString();

            // Others compare the text of GetValue, so CheckBox properties sort "False" before
            // "True".
            return String.Compare(pValue1, pValue2);
        }

        public bool Equals(Property other)
        {
            object o = other as object;
            // Goes through Equals(object), so both overloads agree and a null argument gives
            // false.
            return this.Equals(o);
        }
    }
}
