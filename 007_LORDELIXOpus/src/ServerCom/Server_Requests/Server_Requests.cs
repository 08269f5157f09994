/*
 * Defines the XML-serializable message model that the communication layer sends. A ServerRequest
 * holds RequestObjects, and each one carries either SQL with SqlParameters or a SpecificRequest
 * with a type pair and parameters, along with result and error slots. BaseClass supplies the
 * XmlSerializer-based Serialize and _Deserialze used both for the wire text and for the zip
 * packing. SCS stamps each RequestObject's Control with a SHA-256 checksum over its SQL and fixed
 * salts, and ServerRequest.CCS recomputes and compares those checksums. Convert_ToDhNi packs a
 * whole request as zipped, base64 XML into the SQL of a single RequestObject, and Convert_FromDhNi
 * unpacks it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace LORDELIX.Opus.ServerCom.Server_Requests
{
    [Serializable]
    public class BaseClass : IDisposable
    {
        /// <summary>
        /// Serializes through a UTF-8 StreamWriter into a MemoryStream. Afterwards one leading
        /// character that is not '&lt;' is removed, along with every NUL character.
        /// </summary>
        public string Serialize1()
        {
            var ms = new MemoryStream();
            TextWriter tw = new StreamWriter(ms, System.Text.Encoding.UTF8);
            var xmlSerializer = new XmlSerializer(GetType());
            xmlSerializer.Serialize(tw, this);

            tw.Flush();

            var buffer = ms.GetBuffer();
            var text = new System.Text.StringBuilder(System.Text.Encoding.UTF8.GetString(buffer));

            ms.Close();
            tw.Close();

            // OpusBackup Bug Fix
            if (text.Length > 0)
            {
                // The UTF-8 preamble that StreamWriter writes decodes to a single U+FEFF
                // character, so the text starts with that character instead of '<' and one
                // character is removed.
                if (!text.ToString(0, 1).Equals("<"))
                    text.Remove(0, 1);
            }
            try
            {
                // GetBuffer returns the stream's whole internal array, so the unused capacity past
                // the written length decodes as trailing NUL characters.
                text.Replace("\0", null);
            }
            catch (Exception)
            {
            }

            return text.ToString();
        }

        /// <summary>
        /// Writing to a StringWriter gives text with no preamble or padding, and the XML
        /// declaration names utf-16, the StringWriter's encoding. Communication and Convert_ToDhNi
        /// use this form.
        /// </summary>
        public string Serialize()
        {
            Type t = GetType();
            XmlSerializer x = new XmlSerializer(t);

            String XmlizedString;

            using (StringWriter memoryStream = new StringWriter())
            {
                x.Serialize(memoryStream, this);
                XmlizedString = memoryStream.ToString();
            }
            return XmlizedString;
        }

        /// <summary>
        /// Turns the string into UTF-8 bytes and reads them back through a StreamReader into
        /// XmlSerializer; the caller casts the returned object to objectType. Malformed XML makes
        /// Deserialize throw InvalidOperationException.
        /// </summary>
        public static object _Deserialze(Type objectType, string xmlString)
        {
            var xmlSerializer = new XmlSerializer(objectType);
            var data = System.Text.Encoding.UTF8.GetBytes(xmlString);

            var ms = new MemoryStream(data);
            TextReader tr = new StreamReader(ms);

            object obj = xmlSerializer.Deserialize(tr);

            tr.Close();

            return obj;
        }

        /// <summary>
        /// Shallow copy: lists such as RequestObjects or Parameter are shared by the copy and the
        /// original.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Does nothing in the base class; AsyncCallObject.Dispose calls it on a ServerRequest.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    [Serializable]
    public class RequestObject : BaseClass
    {
        /// <summary>
        /// Fixed values mixed into the Control checksum; changing any of them makes previously
        /// stamped objects fail ServerRequest.CCS.
        /// </summary>
        private static readonly string _cs2 = "CHECKSUM_SALT_2";
        private static readonly int _cs3 = 5698521;
        private static readonly string _cs1 = "CHECKSUM_SALT_1";
        private bool _isStoredProcedure;
        private string _sql;
        private string _error;
        private DataSet _result;
        private bool _isSpecificRequest;
        private SpecificRequest _specificRequest;
        private List<SqlParameter> _parameter = new List<SqlParameter>();
        /// <summary>
        /// Defaults to true, so only the constructors that take isSelectRequest can mark a request
        /// as non-select.
        /// </summary>
        private bool _isSelectRequest = true;
        /// <summary>
        /// Empty until SCS stamps the checksum.
        /// </summary>
        private string _sControl = "";

        public RequestObject()
        {
        }

        public RequestObject(bool isSpecificRequest)
        {
            _isSpecificRequest = isSpecificRequest;
        }

        public RequestObject(string typeMain, string typeSub, List<object> parameters)
        {
            _isSpecificRequest = true;
            _specificRequest = new SpecificRequest(typeMain, typeSub, parameters);
        }

        public RequestObject(string sql, bool isStoredProcedure)
        {
            _sql = sql;
            _isStoredProcedure = isStoredProcedure;
        }

        public RequestObject(string sql, bool isStoredProcedure, bool isSelectRequest)
        {
            _sql = sql;
            _isStoredProcedure = isStoredProcedure;
            _isSelectRequest = isSelectRequest;
        }

        /// <summary>
        /// The list is copied, so later changes to the caller's list do not reach this request; a
        /// null list keeps the empty default.
        /// </summary>
        public RequestObject(string sql, bool isStoredProcedure, List<SqlParameter> parameter)
        {
            _sql = sql;
            _isStoredProcedure = isStoredProcedure;

            if (parameter != null)
                _parameter = new List<SqlParameter>(parameter);
        }

        public RequestObject(string sql, bool isStoredProcedure, bool isSelectRequest, List<SqlParameter> parameter)
        {
            _sql = sql;
            _isStoredProcedure = isStoredProcedure;
            _isSelectRequest = isSelectRequest;
            if (parameter != null)
                _parameter = new List<SqlParameter>(parameter);
        }

        public string SQL
        {
            get { return _sql; }
            set { _sql = value; }
        }

        public bool IsStoredProcedure
        {
            get { return _isStoredProcedure; }
            set { _isStoredProcedure = value; }
        }

        public bool IsSpecificRequest
        {
            get { return _isSpecificRequest; }
            set { _isSpecificRequest = value; }
        }

        public bool IsSelectRequest
        {
            get { return _isSelectRequest; }
            set { _isSelectRequest = value; }
        }

        public string Control
        {
            get { return _sControl; }
            set { _sControl = value; }
        }

        /// <summary>
        /// Serialized as one SqlParameters element with a SqlParameter child for each entry.
        /// </summary>
        [XmlArrayItem("SqlParameter")]
        [XmlArray("SqlParameters")]
        public List<SqlParameter> Parameter
        {
            get { return _parameter; }
            set { _parameter = value; }
        }

        public string Error { get { return _error; } set { _error = value; } }

        /// <summary>
        /// True for any non-null error text, including an empty string.
        /// </summary>
        public bool HasError
        {
            get
            {
                if (_error != null)
                    return true;
                return false;
            }
        }

        public DataSet Result { get { return _result; } set { _result = value; } }

        public SpecificRequest SpecificRequest { get { return _specificRequest; } set { _specificRequest = value; } }

        public SqlParameter CreateSQLParameter()
        {
            return new SqlParameter();
        }

        public SqlParameter CreateSQLParameter(string name, DbType dataType, object value)
        {
            return new SqlParameter(name, dataType, value);
        }

        public void AddSQLParameter(SqlParameter sqlParameter)
        {
            _parameter.Add(sqlParameter);
        }

        public void AddSQLParameter(string name, DbType dataType, object value)
        {
            _parameter.Add(new SqlParameter(name, dataType, value));
        }

        /// <summary>
        /// Null parameters become an empty list; the list is copied here and copied again by the
        /// SpecificRequest constructor. Also sets IsSpecificRequest to true.
        /// </summary>
        public void CreateSpecificRequest(string typeMain, string typeSub, List<object> parameter)
        {
            var specParameter = new List<object>();

            if (parameter != null)
                specParameter = new List<object>(parameter.ToArray());

            _specificRequest = new SpecificRequest(typeMain, typeSub, specParameter);
            _isSpecificRequest = true;
        }

        public void CreateSpecificRequest(string typeMain, string typeSub)
        {
            _specificRequest = new SpecificRequest(typeMain, typeSub, new List<object>());
            _isSpecificRequest = true;
        }

        /// <summary>
        /// Same as the string overload, with the enum names stored as TypeMain and TypeSub.
        /// </summary>
        public void CreateSpecificRequest(Nucleus.Core.Request.MainType typeMain, Nucleus.Core.Request.Type typeSub,
                                          List<object> parameter)
        {
            var specParameter = new List<object>();

            if (parameter != null)
                specParameter = new List<object>(parameter.ToArray());

            _specificRequest = new SpecificRequest(typeMain.ToString(), typeSub.ToString(), specParameter);
            _isSpecificRequest = true;
        }

        public void CreateSpecificRequest(Nucleus.Core.Request.MainType typeMain, Nucleus.Core.Request.Type typeSub)
        {
            _specificRequest = new SpecificRequest(typeMain.ToString(), typeSub.ToString(), new List<object>());
            _isSpecificRequest = true;
        }

        /// <summary>
        /// Base64 of the SHA-256 hash over the UTF-8 concatenation of the SQL, both string salts,
        /// the SQL again, the numeric salt and a fixed suffix. string.Concat treats a null SQL as
        /// empty.
        /// </summary>
        public string CCS()
        {
            var sha256 = new System.Security.Cryptography.SHA256Managed();
            return Convert.ToBase64String(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(
                                                                 string.Concat(_sql, _cs1, _cs2, _sql, _cs3, "34556"))));
        }

        /// <summary>
        /// Hashes the SQL once, after the two string salts, whereas CCS puts it before and after
        /// them. Example: for SQL "x", CCS hashes text that starts with "x", while this method
        /// hashes text that starts with the salts.
        /// </summary>
        public string CCS_NoSQL()
        {
            var sha256 = new System.Security.Cryptography.SHA256Managed();
            return Convert.ToBase64String(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(
                                                                 string.Concat(_cs1, _cs2, _sql, _cs3, "34556"))));
        }

        /// <summary>
        /// For null or empty SQL, both methods hash the same text, the salts followed by the
        /// suffix. ServerRequest.CCS always recomputes with CCS, so an object stamped here with
        /// CCS_NoSQL still matches.
        /// </summary>
        public void SCS()
        {
            if (_sql == null)
            {
                _sControl = CCS_NoSQL();
                return;
            }
            if (_sql.Length == 0)
            {
                _sControl = CCS_NoSQL();
                return;
            }

            _sControl = CCS();
        }
    }

    [Serializable]
    public class ServerRequest : BaseClass
    {
        /// <summary>
        /// When false, Convert_ToDhNi and Convert_FromDhNi both return this unchanged.
        /// </summary>
        private bool _useDhNi;
        private List<RequestObject> _requestObjects = new List<RequestObject>();

        #region Constructors

        public ServerRequest()
        {
        }

        #endregion

        #region Public Methodes

        public bool UseDhNi { get { return _useDhNi; } set { _useDhNi = value; } }

        [XmlArrayItem("RequestObject")]
        [XmlArray("RequestObjects")]
        public List<RequestObject> RequestObjects
        {
            get { return _requestObjects; }
            set { _requestObjects = value; }
        }

        public RequestObject CreateRequestObject()
        {
            return new RequestObject();
        }

        public RequestObject CreateRequestObject(string sql)
        {
            return new RequestObject(sql, false);
        }

        public RequestObject CreateRequestObject(string sql, bool isStoredProcedure)
        {
            return new RequestObject(sql, isStoredProcedure);
        }

        public RequestObject CreateRequestObject(string sql, bool isStoredProcedure, bool isSelectRequest)
        {
            return new RequestObject(sql, isStoredProcedure, isSelectRequest);
        }

        public RequestObject CreateRequestObject(string sql, bool isStoredProcedure, List<SqlParameter> sqlParameter)
        {
            return new RequestObject(sql, isStoredProcedure, sqlParameter);
        }

        public RequestObject CreateRequestObject(string sql, bool isStoredProcedure, bool isSelectRequest, List<SqlParameter> sqlParameter)
        {
            return new RequestObject(sql, isStoredProcedure, isSelectRequest, sqlParameter);
        }

        public void AddRequestObject(RequestObject rObject)
        {
            _requestObjects.Add(rObject);
        }

        /// <summary>
        /// When the flag is set, the full XML of this request is zipped as one entry named sRequest
        /// at level 9, and the stream is base64-encoded. The result is a new request flagged
        /// UseDhNi whose only RequestObject carries that text as its SQL, with default flags.
        /// </summary>
        public ServerRequest Convert_ToDhNi()
        {
            if (!_useDhNi) return this;

            string newSql = null;

            using (var ms = new System.IO.MemoryStream())
            {
                using (var s = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(ms))
                {
                    // ZipStrings is a static setting of the library, so this assignment affects
                    // every zip operation in the process.
                    if (ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage == 1)
                        ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage = 850;

                    s.SetLevel(9); //0 - store only to 9 - means best compression

                    var entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry("sRequest");
                    entry.DateTime = DateTime.Now;

                    s.PutNextEntry(entry);

                    var buffer = System.Text.Encoding.UTF8.GetBytes(Serialize());
                    s.Write(buffer, 0, buffer.Length);
                    s.Finish();
                    s.Close();
                    s.Dispose();
                }
                newSql = Convert.ToBase64String(ms.GetBuffer());
                ms.Close();
                ms.Dispose();
            }

            // The outer request keeps _useDhNi true, so calling Convert_FromDhNi on the
            // deserialized reply unpacks it.
            var retValue = new Server_Requests.ServerRequest()
            {
                _useDhNi = true,
                RequestObjects = { 
                    new RequestObject(newSql, false) { }
                }
            };

            return retValue;
        }

        /// <summary>
        /// Decodes base64 from the SQL of RequestObjects[0] only, reads the first zip entry and
        /// deserializes its UTF-8 text as a ServerRequest. Returns null when the archive has no
        /// entry; an empty RequestObjects list throws ArgumentOutOfRangeException.
        /// </summary>
        public ServerRequest Convert_FromDhNi()
        {
            if (!_useDhNi) return this;
            byte[] inBlocks;
            string sql = null;

            inBlocks = Convert.FromBase64String(RequestObjects[0].SQL);

            using (var ms = new System.IO.MemoryStream(inBlocks))
            {
                using (var s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(ms))
                {
                    ICSharpCode.SharpZipLib.Zip.ZipEntry entry = s.GetNextEntry();

                    var buffer = new byte[(int)s.Length];

                    if (entry != null)
                    {
                        s.Read(buffer, 0, buffer.Length);
                        sql = System.Text.Encoding.UTF8.GetString(buffer);
                    }
                    s.Close();
                    s.Dispose();
                }
                ms.Close();
                ms.Dispose();
            }

            if (sql == null) return null;

            var retValue = (Server_Requests.ServerRequest)_Deserialze(typeof(ServerRequest), sql);

            return retValue;
        }

        /// <summary>
        /// Recomputes CCS for each RequestObject and compares it with Control, stopping at the
        /// first mismatch; an empty list returns true.
        /// </summary>
        public bool CCS()
        {
            for (int i = 0; i < RequestObjects.Count; i++)
            {
                string sControl = RequestObjects[i].CCS();

                if (!sControl.Equals(RequestObjects[i].Control))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Stamps the Control of every RequestObject; the result is always true.
        /// </summary>
        public bool SCS()
        {
            for (int i = 0; i < RequestObjects.Count; i++)
            {
                RequestObjects[i].SCS();
            }

            return true;
        }
        #endregion
    }

    [Serializable]
    public class SpecificRequest : BaseClass
    {
        private string _mainType;
        private string _subType;
        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        private List<object> _parameters = new List<object>();
        private string _result;

        public SpecificRequest()
        {
        }

        public SpecificRequest(string typeMain, string typeSub, List<object> parameters)
        {
            _mainType = typeMain;
            _subType = typeSub;
            _parameters = new List<object>(parameters);
        }

        public string TypeMain
        {
            get { return _mainType; }
            set { _mainType = value; }
        }

        public string TypeSub
        {
            get { return _subType; }
            set { _subType = value; }
        }

        /// <summary>
        /// Items are object-typed, so XmlSerializer writes each one with its runtime type, and a
        /// type the serializer cannot handle makes Serialize throw.
        /// </summary>
        [XmlArrayItem("Parameter")]
        [XmlArray("Parameters")]
        public List<object> Parameters { get { return _parameters; } set { _parameters = value; } }

        public string Result { get { return _result; } set { _result = value; } }

        /// <summary>
        /// Computed from the Result text on each read; because it has no setter, XmlSerializer
        /// skips it.
        /// </summary>
        public DataSet ResultData
        {
            get { return Nucleus.Coding.Response.Get_DataSet(_result); }
        }
    }

    [Serializable]
    public class SqlParameter : BaseClass
    {
        private string _name;
        private object _value;
        /// <summary>
        /// Stays DbType.Object whenever the parameterless constructor is used, as it is during
        /// deserialization, until the Type setter runs.
        /// </summary>
        private DbType _type = DbType.Object;

        public SqlParameter()
        {
        }

        /// <summary>
        /// Assigns the field directly, so a name passed here does not get the '@' prefix that the
        /// Name setter adds.
        /// </summary>
        public SqlParameter(string name, DbType type, object value)
        {
            _name = name;
            _type = type;
            _value = value;
        }

        public string Name
        {
            get { return _name; }
            // Example: "id" is stored as "@id", "@id" is kept as it is, and null stays null.
            // Deserialization also goes through this setter, so names read from XML get the prefix
            // as well.
            set
            {
                if (value != null)
                {
                    if (!value.StartsWith("@"))
                        _name = "@" + value;
                    else
                        _name = value;
                }
                else
                {
                    _name = null;
                }
            }
        }

        public DbType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public object Value { get { return _value; } set { _value = value; } }
    }
}
