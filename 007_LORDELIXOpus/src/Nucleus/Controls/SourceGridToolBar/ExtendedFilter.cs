/*
 * Describes a named filter over grid columns and converts it to and from XML. An ExtendedFilter
 * holds a list of Column entries, each with a column index or name, a value to match and matching
 * options. Lookups scan that list by index or by name. Serialize and _Deserialze turn a whole
 * filter, or a single Column, into an XML string and back with XmlSerializer, so only public
 * read-write properties not marked XmlIgnore survive the round trip.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar
{
    [Serializable]
    public class ExtendedFilter
    {
        private string _filtername;
        /// <summary>
        /// Backs AllValues and reaches the XML under that property name.
        /// </summary>
        private bool _allValuesMustExists;
        /// <summary>
        /// XmlSerializer does not write private fields; the list is written through the public
        /// Columns property, which carries the same element names.
        /// </summary>
        [XmlArray("Columns")]
        [XmlArrayItem("Column")]
        private List<Column> _columns = new List<Column>();

        public ExtendedFilter() { }
  
        public string Name
        {
            get { return _filtername; }
            set { _filtername = value; }
        }
        /// <summary>
        /// Serialized as a Columns element with one Column child per entry; if it is set to null,
        /// every lookup below returns null.
        /// </summary>
        [XmlArray("Columns")]
        [XmlArrayItem("Column")]
        public List<Column> Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        public bool AllValues
        {
            get { return _allValuesMustExists; }
            set { _allValuesMustExists = value; }
        }

        /// <summary>
        /// A linear scan that returns the Value of the first column whose Index matches. Null means
        /// either no match or a match whose value is null. Columns start with Index -1, so asking
        /// for -1 returns the first column whose index was never set.
        /// </summary>
        internal object GetColumnValue(int columnIndex)
        {
            object _value = null;
            if (_columns != null)
            {
                foreach (Column column in _columns)
                {
                    if (column.Index == columnIndex)
                    {
                        _value = column.Value;
                        break;
                    }
                }
            }
            return _value;
        }

        /// <summary>
        /// The same scan by Name, using ordinal, case-sensitive string equality; a null name
        /// matches a column whose Name is null.
        /// </summary>
        internal object GetColumnValue(string columnName)
        {
            object _value = null;
            if (_columns != null)
            {
                foreach (Column column in _columns)
                {
                    if (column.Name == columnName)
                    {
                        _value = column.Value;
                        break;
                    }
                }
            }
            return _value;
        }

        /// <summary>
        /// Returns the first Column whose Index matches, or null, so callers can tell a missing
        /// column from one with a null value.
        /// </summary>
        internal Column GetColumn(int columnIndex)
        {
            Column _value = null;
            if (_columns != null)
            {
                foreach (Column column in _columns)
                {
                    if (column.Index == columnIndex)
                    {
                        _value = column;
                        break;
                    }
                }
            }
            return _value;
        }

        internal Column GetColumn(string columnName)
        {
            Column _value = null;
            if (_columns != null)
            {
                foreach (Column column in _columns)
                {
                    if (column.Name == columnName)
                    {
                        _value = column;
                        break;
                    }
                }
            }
            return _value;
        }

        /// <summary>
        /// Writes the filter to a MemoryStream as UTF-8 XML. A StreamWriter with Encoding.UTF8
        /// emits a byte-order mark, which decodes to a leading character other than '&lt;' and is
        /// cut off below. GetBuffer returns the stream's whole buffer, including unused zero bytes
        /// past the written length. These decode to '\0' and are stripped by the final Replace.
        /// </summary>
        public string Serialize()
        {
            string _res = null;
            MemoryStream _tm = new MemoryStream();
            System.IO.TextWriter _tw = new System.IO.StreamWriter(_tm, Encoding.UTF8);
            XmlSerializer _serializer = new XmlSerializer(this.GetType());
            _serializer.Serialize(_tw, this);
            _tw.Flush();
            byte[] _bytes = _tm.GetBuffer();
            _res = Encoding.UTF8.GetString(_bytes);
            _tm.Close(); _tw.Close();
            if (_res.Length > 0)
            {
                if (_res.Substring(0, 1) != "<")
                    _res = _res.Substring(1);
            }
            return _res.Replace("\0", null);
        }

        /// <summary>
        /// Parses XML as produced by Serialize. The string is re-encoded as UTF-8 without a
        /// byte-order mark. Malformed XML or a different root element makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static ExtendedFilter _Deserialze(string xmlString)
        {
            ExtendedFilter _tmc = new ExtendedFilter();
            XmlSerializer _serializer = new XmlSerializer(_tmc.GetType());
            byte[] _bytes = Encoding.UTF8.GetBytes(xmlString);
            MemoryStream _tm = new MemoryStream(_bytes);
            System.IO.TextReader _tw = new System.IO.StreamReader(_tm);
            object _obj = _serializer.Deserialize(_tw);
            _tw.Close();
            return (ExtendedFilter)_obj;
        }

        [Serializable]
        public class Column
        {
            private string _columnName;
            private object _columnValue;
            /// <summary>
            /// XmlSerializer cannot serialize System.Type, so the ColumnType property is
            /// excluded from the XML.
            /// </summary>
            private System.Type _columnType;
            private bool _wholeWord;
            private bool _caseSensitive;
            private bool _filterActive;
            /// <summary>
            /// Starts at -1 so that a column never given an index is not found by lookups for index
            /// 0 or higher.
            /// </summary>
            private int _columIndex = -1;

            public Column() { }

            public int Index
            {
                get { return _columIndex; }
                set { _columIndex = value; }
            }

            public string Name
            {
                get { return _columnName; }
                set { _columnName = value; }
            }
            public object Value
            {
                get { return _columnValue; }
                set { _columnValue = value; }
            }

            [XmlIgnore]
            public System.Type ColumnType
            {
                get { return _columnType; }
                set { _columnType = value; }
            }
            public bool WholeWord
            {
                get { return _wholeWord; }
                set { _wholeWord = value; }
            }
            public bool CaseSensitive
            {
                get { return _caseSensitive; }
                set { _caseSensitive = value; }
            }
            public bool Active
            {
                get { return _filterActive; }
                set { _filterActive = value; }
            }

            /// <summary>
            /// Uses the same steps as ExtendedFilter.Serialize, with Column as the root element.
            /// Value is typed object, so XmlSerializer records its runtime type in the XML.
            /// </summary>
            public string Serialize()
            {
                string _res = null;
                MemoryStream _tm = new MemoryStream();
                System.IO.TextWriter _tw = new System.IO.StreamWriter(_tm, Encoding.UTF8);
                XmlSerializer _serializer = new XmlSerializer(this.GetType());
                _serializer.Serialize(_tw, this);
                _tw.Flush();
                byte[] _bytes = _tm.GetBuffer();
                _res = Encoding.UTF8.GetString(_bytes);
                _tm.Close(); _tw.Close();
                if (_res.Length > 0)
                {
                    if (_res.Substring(0, 1) != "<")
                        _res = _res.Substring(1);
                }
                return _res.Replace("\0", null);
            }

            /// <summary>
            /// Reverses Column.Serialize; ColumnType is not in the XML, so it comes back null.
            /// </summary>
            public static Column _Deserialze(string xmlString)
            {
                Column _tmc = new Column();
                XmlSerializer _serializer = new XmlSerializer(_tmc.GetType());
                byte[] _bytes = Encoding.UTF8.GetBytes(xmlString);
                MemoryStream _tm = new MemoryStream(_bytes);
                System.IO.TextReader _tw = new System.IO.StreamReader(_tm);
                object _obj = _serializer.Deserialize(_tw);
                _tw.Close();
                return (Column)_obj;
            }
        }
    }
}
