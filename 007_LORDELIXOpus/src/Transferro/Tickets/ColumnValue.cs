/*
 * Describes the selectable values for a column and keyed lists of them. A ColumnValue names a
 * column and holds a ColumnValues_List of id/value/name entries, plus a ColumnValuesSP_List of row
 * cells that is flagged by ValueIsStoredProzedure. ColumnValue_List keys ColumnValue objects by
 * string, and ColumnValues_List keys ColumnValues entries by int. Both lists keep their pairs and
 * a parallel Keys list in step through their own Add and Remove, raising OnListChanged after each
 * change. ColumnValues_List can also turn itself into a UTF-8 XML string and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace LORDELIX.Opus.Transferro.Tickets
{
    [Serializable]
    public class ColumnValue : BaseClass
    {
        public ColumnValue() {}

        public ColumnValue(string columnName) {
            _columnName = columnName;
        }

        private string _columnName;
        public string ColumnName {
            get { return _columnName; }
            set { _columnName = value; }
        }

        private int _defaultValue;

        public int DefaultValue {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        private string _valueMember;

        public string ValueMember {
            get { return _valueMember; }
            set { _valueMember = value; }
        }

        /// <summary>
        /// Starts as an empty list so Values can be filled without a null check; the setter stores
        /// whatever it is given, null included.
        /// </summary>
        [XmlArray("ColumnValuesList")]
        [XmlArrayItem("ColumnValueData")]
        private ColumnValues_List _values = new ColumnValues_List();

        [XmlArrayItem("ColumnValueData")]
        [XmlArray("ColumnValuesList")]
        public ColumnValues_List Values {
            get { return _values; }
            set { _values = value; }
        }

        private bool _isValueSP;

        /// <summary>
        /// Wenn Wert used ValueMember von einer Stored-Procedure kommt
        /// siehe ValuesSP
        /// </summary>
        public bool ValueIsStoredProzedure {
            get { return _isValueSP; }
            set { _isValueSP = value; }
        }

        /// <summary>
        /// Starts empty just like _values, and its setter likewise stores null unchanged.
        /// </summary>
        [XmlArray("ColumnValuesListSP")]
        [XmlArrayItem("ColumnValueDataSP")]
        private ColumnValuesSP_List _valuesSP = new ColumnValuesSP_List();

        [XmlArray("ColumnValuesListSP")]
        [XmlArrayItem("ColumnValueDataSP")]
        public ColumnValuesSP_List ValuesSP { 
            get { return _valuesSP;} 
            set { _valuesSP = value; } 
        }

    }


    [Serializable]
    public class ColumnValue_KVP
    {
        public string Key;

        public ColumnValue Value;

        public ColumnValue_KVP() { }

        public ColumnValue_KVP(string key, ColumnValue value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Changes only this pair's own key; the Keys list of a ColumnValue_List holding the pair
        /// is not touched by this call.
        /// </summary>
        public void SetKey(string Key)
        {
            this.Key = Key;
        }
    }

    /// <summary>
    /// Liste für Graide die für Auswahlunterstützung dienen
    /// </summary>
    [Serializable]
    public class ColumnValue_List : List<ColumnValue_KVP>
    {
        /// <summary>
        /// Keys are compared with string ==, so lookups are ordinal and case-sensitive; "abc" and
        /// "ABC" count as two different keys.
        /// </summary>
        public List<string> Keys = new List<string>();
        public delegate void ListChangedDelegate();
        public event ListChangedDelegate OnListChanged;

        public ColumnValue_List()
        {
            Keys = new List<string>();
        }

        /// <summary>
        /// Prüft ob der KEy vorhanden ist anhand der Keys Liste
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(string key)
        {
            return Keys.Contains(key);
        }

        public bool ContainsValue(ColumnValue value)
        {
            bool retVal = false;
            foreach (ColumnValue_KVP obj in this)
            {
                if (obj.Value == value)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        public ColumnValue GetValue(string key)
        {
            ColumnValue retVal = null;
            foreach (ColumnValue_KVP obj in this)
            {
                if (obj.Key == key) { retVal = obj.Value; break; }
            }

            return retVal;
        }

        /// <summary>
        /// Works like GetValue but returns the pair itself, so a caller can change its Key or Value
        /// in place; it returns null when the key is absent.
        /// </summary>
        public ColumnValue_KVP GetValueRAW(string key)
        {
            ColumnValue_KVP retVal = null;
            foreach (ColumnValue_KVP obj in this)
            {
                if (obj.Key == key) { retVal = obj; break; }
            }

            return retVal;
        }

        public void SetValue(string key, ColumnValue value)
        {
            foreach (ColumnValue_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    kvp.Key = key;  // aus Verweisgründen notwendig!
                    kvp.Value = value;
                    if (OnListChanged != null) { OnListChanged(); }
                }
            }
        }

        /// <summary>
        /// Works on the Keys list alone: oldKey is removed, newKey is appended at the end and the
        /// event fires, while the pairs are left as they are. An unknown oldKey does nothing.
        /// </summary>
        public void SetKey(string oldKey, string newKey)
        {
            if (Keys.Contains(oldKey))
            {
                Keys.Remove(oldKey);
                Keys.Add(newKey);
                if (OnListChanged != null) { OnListChanged(); }
            }
        }

        public void Remove(string key)
        {
            ColumnValue_KVP temp = null;
            foreach (ColumnValue_KVP KVP in this)
            {
                if (KVP.Key == key) { temp = KVP; break; }
            }

            if (temp != null)
            {
                base.Remove(temp);	//Aus List<keyValuePair> löschen
                Keys.Remove(key);	//aus meiner KEy Liste auch löschen
                if (OnListChanged != null) { OnListChanged(); }
            }
        }

        /// <summary>
        /// Appends only when the key is new; a repeated key is dropped without raising an event.
        /// </summary>
        public void Add(string key, ColumnValue value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new ColumnValue_KVP(key, value));	//Das eigentliche KEY|Value paar
                Keys.Add(key);	//Zum nachschlagen Liste erzeugen
                if (OnListChanged != null) { OnListChanged(); }
            }
        }
    }




    /// <summary>
    /// A single selectable entry. The constructor sets Id, Value and Name, while SelectId starts at
    /// 0 and changes only through its property.
    /// </summary>
    [Serializable]
    public class ColumnValues : BaseClass
    {
        private int _selectId;
        private int _id;
        private string _value;
        private string _name;

        public ColumnValues() {}

        public ColumnValues(int id, string value, string name) {
            _id = id;
            _value = value;
            _name = name;
        }

        public int SelectId {
            get { return _selectId; }
            set { _selectId = value; }
        }

        public string Value {
            get { return _value; }
            set { _value = value; }
        }

        public int Id {
            get { return _id; }
            set { _id = value; }
        }


        public string Name {
            get { return _name;}
            set { _name = value;}
        }
    }

    [Serializable]
    public class ColumnValues_KVP
    {
        public int Key;

        public ColumnValues Value;

        public ColumnValues_KVP() {}

        public ColumnValues_KVP(int key, ColumnValues value) {
            Key = key;
            Value = value;
        }

        public void SetKey(int Key) {
            this.Key = Key;
        }
    }

    [Serializable]
    public class ColumnValues_List : List<ColumnValues_KVP>
    {
        public List<int> Keys = new List<int>();
        public delegate void ListChangedDelegate();
        public event ListChangedDelegate OnListChanged;

        public ColumnValues_List() {
            Keys = new List<int>();
        }

        /// <summary>
        /// Prüft ob der KEy vorhanden ist anhand der Keys Liste
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(int key) {
            return Keys.Contains(key);
        }

        public bool ContainsValue(ColumnValues value) {
            bool retVal = false;
            foreach (ColumnValues_KVP obj in this) {
                if (obj.Value == value) {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        public ColumnValues GetValue(int key) {
            ColumnValues retVal = null;
            foreach (ColumnValues_KVP obj in this) {
                if (obj.Key == key) { retVal = obj.Value; break; }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the first entry whose Value string equals the argument by ordinal,
        /// case-sensitive ==, or null if none matches; a pair whose Value object is null throws.
        /// </summary>
        public ColumnValues GetValueByValue(string value) {
            ColumnValues retVal = null;
            foreach (ColumnValues_KVP obj in this)
            {
                if (obj.Value.Value == value ) { retVal = obj.Value; break; }
            }

            return retVal;
        }

        public ColumnValues_KVP GetValueRAW(int key) {
            ColumnValues_KVP retVal = null;
            foreach (ColumnValues_KVP obj in this) {
                if (obj.Key == key) { retVal = obj; break; }
            }

            return retVal;
        }

        public void SetValue(int key, ColumnValues value) {
            foreach (ColumnValues_KVP kvp in this) {
                if (kvp.Key == key) {
                    kvp.Key = key;  // aus Verweisgründen notwendig!
                    kvp.Value = value;
                    if (OnListChanged != null) { OnListChanged(); }
                }
            }
        }

        /// <summary>
        /// Only Keys changes, as in ColumnValue_List.SetKey; the ColumnValues_KVP entries keep
        /// their old Key fields.
        /// </summary>
        public void SetKey(int oldKey, int newKey) {
            if (Keys.Contains(oldKey)) {
                Keys.Remove(oldKey);
                Keys.Add(newKey);
                if (OnListChanged != null) { OnListChanged(); }
            }
        }

        public void Remove(int key) {
            ColumnValues_KVP temp = null;
            foreach (ColumnValues_KVP KVP in this) {
                if (KVP.Key == key) { temp = KVP; break; }
            }

            if (temp != null) {
                base.Remove(temp);	//Aus List<keyValuePair> löschen
                Keys.Remove(key);	//aus meiner KEy Liste auch löschen
                if (OnListChanged != null) { OnListChanged(); }
            } 
        }


        public void Add(int key, ColumnValues value) {
            if (!Keys.Contains(key)) {
                base.Add(new ColumnValues_KVP(key, value));	//Das eigentliche KEY|Value paar
                Keys.Add(key);	//Zum nachschlagen Liste erzeugen
                if (OnListChanged != null) { OnListChanged(); }
            }
        }

        #region Old Reference Serialize/Deserialize Methods
        /// <summary>
        /// XmlSerializer treats a List-derived type as a collection and writes only its items, so
        /// the public Keys field and the event are not part of the output.
        /// </summary>
        public string Serialize() {
            string xmlData = null;
            MemoryStream memoryStream = new MemoryStream();
            TextWriter textWriter = new StreamWriter(memoryStream, Encoding.UTF8);
            XmlSerializer s = new XmlSerializer(this.GetType());

            s.Serialize(textWriter, this);

            textWriter.Flush();

            // GetBuffer returns the whole internal buffer, which can be longer than the bytes
            // written; the unused tail is zero bytes, and these decode to '\0' characters that the
            // final Replace strips.
            byte[] memarr = memoryStream.GetBuffer();
            xmlData = Encoding.UTF8.GetString(memarr);
            memoryStream.Close();
            textWriter.Close();

            // StreamWriter with Encoding.UTF8 writes a byte order mark first, which decodes to
            // U+FEFF. Dropping one leading character that is not '<' removes it, so the string
            // starts at the XML declaration.
            if (xmlData.Length > 0) {
                if (xmlData.Substring(0, 1) != "<") {
                    xmlData = xmlData.Substring(1);
                }
            }
            return xmlData.Replace("\0", null);
        }

        /// <summary>
        /// Wenn An Methode mit variablem Namen ist, sonst nichts
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        public static ColumnValues_List _Deserialze(string xmlString) {
            // Expects a string shaped like Serialize's output. Because Keys is not in the XML, the
            // new list's Keys starts empty.
            ColumnValues_List referenceObject = null;
            XmlSerializer s = new XmlSerializer(typeof(ColumnValues_List));

            byte[] memarr = Encoding.UTF8.GetBytes(xmlString);
            MemoryStream memoryStream = new MemoryStream(memarr);
            TextReader textReader = new StreamReader(memoryStream);

            referenceObject = (ColumnValues_List)s.Deserialize(textReader);
            // Rebuilds Keys from the pairs, adding each distinct key once in list order, so
            // ContainsKey and Add work on the result; if the XML repeats a key, both pairs stay
            // but Keys holds the key once.
            if (referenceObject != null) {
                foreach (ColumnValues_KVP kvp in referenceObject) {
                    if (!referenceObject.Keys.Contains(kvp.Key)) { referenceObject.Keys.Add(kvp.Key); }
                }
            }


            // Closing the reader also closes the MemoryStream beneath it.
            textReader.Close();

            return referenceObject;
        }
        #endregion
    }
}
