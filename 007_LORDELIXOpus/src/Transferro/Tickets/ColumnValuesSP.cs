/*
 * Holds the rows for a column as separate cells, each with a row index, a column name and a text
 * value, in a list keyed by int. ColumnValuesSP_List keeps its pairs and a parallel Keys list in
 * step through its own Add and Remove, like the other keyed lists. On top of that it adds queries
 * that treat the cells as a table: one cell by row and column, all cells of a row, the distinct
 * column names and the highest row index. Serialize and _Deserialze move the list through a UTF-8
 * XML string and rebuild Keys on the way back in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace LORDELIX.Opus.Transferro.Tickets
{
    /// <summary>
    /// One table cell. Only a parameterless constructor exists, so RowIndex starts at 0 and both
    /// strings at null until set through the properties.
    /// </summary>
    [Serializable]
    public class ColumnValuesSP : BaseClass
    { 
        private int _rowIndex;
        private string _columnName;
        private string _columnValue;

        public ColumnValuesSP() {}

        public int RowIndex {
                      get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public string ColumnName {
            get { return _columnName; }
            set { _columnName = value; }
        }

        public string ColumnValue {
            get { return _columnValue; }
            set { _columnValue = value; }
        }   
    }


    [Serializable]
    public class ColumnValuesSP_KVP
    {
        public int Key;

        public ColumnValuesSP Value;

        public ColumnValuesSP_KVP() { }

        public ColumnValuesSP_KVP(int key, ColumnValuesSP value)
        {
            Key = key;
            Value = value;
        }

        public void SetKey(int Key)
        {
            this.Key = Key;
        }
    }

    [Serializable]
    public class ColumnValuesSP_List : List<ColumnValuesSP_KVP>
    {
        /// <summary>
        /// Parallel mirror of the pair keys; ContainsKey, Add and SetKey read only this list.
        /// </summary>
        public List<int> Keys = new List<int>();
        public delegate void ListChangedDelegate();
        public event ListChangedDelegate OnListChanged;

        public ColumnValuesSP_List()
        {
            Keys = new List<int>();
        }

        /// <summary>
        /// Prüft ob der KEy vorhanden ist anhand der Keys Liste
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        public bool ContainsValue(ColumnValuesSP value)
        {
            bool retVal = false;
            foreach (ColumnValuesSP_KVP obj in this)
            {
                if (obj.Value == value)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        public ColumnValuesSP GetValue(int key)
        {
            ColumnValuesSP retVal = null;
            foreach (ColumnValuesSP_KVP obj in this)
            {
                if (obj.Key == key) { retVal = obj.Value; break; }
            }

            return retVal;
        }

        /// <summary>
        /// Finds the cell at one row and column, both compared exactly, with a case-sensitive
        /// column name; the first match in list order wins, and null is returned if none matches.
        /// </summary>
        public ColumnValuesSP GetValueByRow(int rowIndex, string columnName)
        {
            ColumnValuesSP retVal = null;
            foreach (ColumnValuesSP_KVP obj in this)
            {
                if (obj.Value.ColumnName == columnName && obj.Value.RowIndex == rowIndex)
                {
                    retVal = obj.Value;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns a new list holding this row's cells with their original keys, in list order. It
        /// is built through Add, so its Keys are filled and a repeated key keeps only the first
        /// cell. Adding to or removing from the result leaves this list alone, but the cell objects
        /// are shared.
        /// </summary>
        public ColumnValuesSP_List GetValueByRow(int rowIndex)
        {
            ColumnValuesSP_List retVal = new ColumnValuesSP_List();
            foreach (ColumnValuesSP_KVP obj in this)
            {
                if (obj.Value.RowIndex == rowIndex)
                {
                    retVal.Add(obj.Key, obj.Value);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gibt eine liste der verschiedenen Tabellenspaltennamen zurück
        /// </summary>
        /// <returns></returns>
        public List<string> GetColumnNames() {
            // Names are kept in order of first appearance; for example, cells named A, B, A, C
            // give [A, B, C], and a null name is also kept once.
            List<string> retVal = new List<string>();
            foreach (ColumnValuesSP_KVP obj in this) {
                if (!retVal.Contains(obj.Value.ColumnName)) {
                    retVal.Add(obj.Value.ColumnName);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Null for an empty list. Otherwise the first cell seeds the result and larger indexes
        /// replace it, so rows 3, 7, 2 give 7, and a list of only negative rows returns its largest
        /// negative index rather than 0.
        /// </summary>
        public Nullable<int> GetMaxRowIndex() {
            Nullable<int> retVal = null;

            foreach (ColumnValuesSP_KVP obj in this) {
                if (retVal.HasValue) {
                    if (obj.Value.RowIndex > retVal.Value) {
                        retVal = obj.Value.RowIndex;
                    }
                } else {
                    retVal = obj.Value.RowIndex;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the first pair with this key, so its Key or Value can be changed in place, or
        /// null when the key is absent.
        /// </summary>
        public ColumnValuesSP_KVP GetValueRAW(int key)
        {
            ColumnValuesSP_KVP retVal = null;
            foreach (ColumnValuesSP_KVP obj in this)
            {
                if (obj.Key == key) { retVal = obj; break; }
            }

            return retVal;
        }

        /// <summary>
        /// Replaces the value of every pair carrying this key, raising the event once per match; an
        /// unknown key adds nothing.
        /// </summary>
        public void SetValue(int key, ColumnValuesSP value)
        {
            foreach (ColumnValuesSP_KVP kvp in this)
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
        /// Touches only Keys: oldKey is removed, newKey is appended at the end and the event fires,
        /// while the ColumnValuesSP_KVP keys stay as they were.
        /// </summary>
        public void SetKey(int oldKey, int newKey)
        {
            if (Keys.Contains(oldKey))
            {
                Keys.Remove(oldKey);
                Keys.Add(newKey);
                if (OnListChanged != null) { OnListChanged(); }
            }
        }

        public void Remove(int key)
        {
            ColumnValuesSP_KVP temp = null;
            foreach (ColumnValuesSP_KVP KVP in this)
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
        /// Adds a key only when it is new, placing the pair at the end; a repeated key is dropped
        /// without raising an event.
        /// </summary>
        public void Add(int key, ColumnValuesSP value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new ColumnValuesSP_KVP(key, value));	//Das eigentliche KEY|Value paar
                Keys.Add(key);	//Zum nachschlagen Liste erzeugen
                if (OnListChanged != null) { OnListChanged(); }
            }
        }

        #region Old Reference Serialize/Deserialize Methods
        /// <summary>
        /// Writes the list, its pairs and their cells as UTF-8 XML. The Keys field is not written;
        /// _Deserialze rebuilds it from the pairs.
        /// </summary>
        public string Serialize()
        {
            string xmlData = null;
            MemoryStream memoryStream = new MemoryStream();
            TextWriter textWriter = new StreamWriter(memoryStream, Encoding.UTF8);
            XmlSerializer s = new XmlSerializer(this.GetType());

            s.Serialize(textWriter, this);

            textWriter.Flush();

            // The internal buffer can run past the written bytes, so its zero-filled tail turns
            // into '\0' characters, which the closing Replace removes.
            byte[] memarr = memoryStream.GetBuffer();
            xmlData = Encoding.UTF8.GetString(memarr);
            memoryStream.Close();
            textWriter.Close();

            // The byte order mark from Encoding.UTF8 becomes a leading U+FEFF character; cutting
            // one leading character that is not '<' makes the string start at the XML declaration.
            if (xmlData.Length > 0)
            {
                if (xmlData.Substring(0, 1) != "<")
                {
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
        public static ColumnValuesSP_List _Deserialze(string xmlString)
        {
            ColumnValuesSP_List referenceObject = null;
            XmlSerializer s = new XmlSerializer(typeof(ColumnValuesSP_List));

            byte[] memarr = Encoding.UTF8.GetBytes(xmlString);
            MemoryStream memoryStream = new MemoryStream(memarr);
            TextReader textReader = new StreamReader(memoryStream);

            referenceObject = (ColumnValuesSP_List)s.Deserialize(textReader);
            // Keys gets each distinct pair key once, in list order, so a string that repeats a key
            // keeps both pairs but only one Keys entry.
            foreach (ColumnValuesSP_KVP kvp in referenceObject)
            {
                if (!referenceObject.Keys.Contains(kvp.Key)) { referenceObject.Keys.Add(kvp.Key); }
            }


            // Closing the reader also closes the MemoryStream it wraps.
            textReader.Close();

            return referenceObject;
        }
        #endregion
    }
}
