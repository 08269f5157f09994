/*
 * Holds the fields shared by every queued work item and converts items to XML job files and back.
 * Derived classes call Save(directory, type), which gives a new .JOB file a GUID name and writes
 * it through the typed Serialize overloads. The file overloads build on the in-memory string
 * overloads. Loading works the other way: DeserializeXML and Deserialize(fileName) first read the
 * TypeOfWork element, then resolve a class of that name in this namespace, and then deserialize
 * the whole document as that class. The serialize, save and load methods return null or false on
 * failure instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LORDELIX.Opus.DoWork
{
    [Serializable]
    public class Base
    {
        #region Enums

        /// <summary>
        /// Member names matter: Save(filePath), DeserializeXML and Deserialize(fileName) build a
        /// class name from them, so WorkType.Mail maps to LORDELIX.Opus.DoWork.Mail.
        /// </summary>
        public enum WorkType
        {
            Mail = 1,
            ServerRequest = 2,
            AdmOverview = 3,
            CustomerComponent = 4
        }

        public enum WorkState
        {
            Unknown = 0,
            Generated = 1,
            InProgress = 2,
            Done = 3,
            Error = 4
        }

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Defaults to Mail; each derived constructor shown overwrites TypeOfWork with its own
        /// kind.
        /// </summary>
        public Base()
        {
            TypeOfWork = WorkType.Mail;
            State = WorkState.Unknown;
            TimeStamp = null;
            StateMessage = null;
            Trial = 0;
        }

        #endregion

        #region Properties

        public WorkType TypeOfWork { get; set; }
        public WorkState State { get; set; }
        public string StateMessage { get; set; }

        public string FileName { get; set; }
        public string TimeStamp { get; set; }
        public int Trial { get; set; }


        #endregion

        #region Methods

        protected internal bool Save(string directory, Type workType)
        {
            // The GUID keeps each job name unique within the directory. For example, directory
            // "jobs" gives "jobs" + separator + GUID + ".JOB".
            FileName = string.Format("{0}{1}{2}.JOB", directory, Path.DirectorySeparatorChar, Guid.NewGuid());
            // On failure FileName is cleared, so the item never reports a job file that was not
            // written.
            if (Serialize(FileName, workType) == null)
            {
                FileName = null;
                return false;
            }

            return true;
        }


        public void SetTimeStamp()
        {
            // Local clock, formatted year to second as 14 digits with no separators, so the
            // strings sort in time order.
            TimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        #region Serialization

        protected internal string Serialize()
        {
            try
            {
                // The serializer is tied to Base; derived classes go through Serialize(Type) with
                // their own class so that their extra properties are known to it.
                XmlSerializer serializer = new XmlSerializer(typeof(Base));

                string result = null;

                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    serializer.Serialize(memoryStream, this);

                    result = Encoding.UTF8.GetString(memoryStream.ToArray());

                    memoryStream.Close();
                    memoryStream.Dispose();
                }

                return result;

            }
            catch (Exception)
            {
                return null;
            }

        }

        protected internal string Serialize(Type type)
        {
            try
            {
                // type must describe this instance, e.g. typeof(Mail) for a Mail; any exception
                // from building the serializer or writing makes the method return null.
                XmlSerializer serializer = new XmlSerializer(type);

                string result = null;

                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    serializer.Serialize(memoryStream, this);

                    result = Encoding.UTF8.GetString(memoryStream.ToArray());

                    memoryStream.Close();
                    memoryStream.Dispose();
                }

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected internal string Serialize(string filePath)
        {
            // The XML is built before the file is opened, so a serialization failure leaves any
            // existing file at filePath untouched.
            string xml = Serialize();

            if (string.IsNullOrEmpty(xml))
                return null;

            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, false))
                {
                    sw.Write(xml);
                    sw.Close();
                    sw.Dispose();
                }

                return xml;
            }
            catch (Exception)
            {
                return null;
            }

        }

        protected internal string Serialize(string filePath, Type type)
        {
            string xml = Serialize(type);

            // A null or empty result stops before the file is opened, so Save(directory, type)
            // sees null and clears FileName.
            if (string.IsNullOrEmpty(xml))
                return null;

            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, false))
                {
                    sw.Write(xml);
                    sw.Close();
                    sw.Dispose();
                }

                return xml;
            }
            catch (Exception)
            {
                return null;
            }

        }

        public bool Save(string filePath)
        {
            // Maps the enum name to a class, e.g. ServerRequest gives
            // LORDELIX.Opus.DoWork.ServerRequest. If no class resolves, type is null,
            // Serialize(Type) fails inside its try, and Save returns false. filePath here is a
            // full path, not a directory.
            Type type = Type.GetType("LORDELIX.Opus.DoWork." + TypeOfWork);

            string xml = Serialize(filePath, type);

            if (xml == null)
                return false;

            return true;
        }

        public static Base DeserializeXML(string xmlString)
        {
            Type type = typeof(Base);

            try
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver keeps LoadXml from fetching external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(xmlString);

                // Only the first TypeOfWork element anywhere in the document is used, and its text
                // must be a class name, such as Mail.
                XmlNodeList commandForServerNode = doc.GetElementsByTagName("TypeOfWork");
                if (commandForServerNode.Count == 0)
                    return null;

                string typeOfWork = commandForServerNode[0].InnerText;

                type = Type.GetType("LORDELIX.Opus.DoWork." + typeOfWork);
                if (type == null)
                    return null;

                // XmlSerializer parses the full string again as the resolved class; the
                // XmlDocument served only to find the type.
                object result = Deserialize(xmlString, type, false);
                if (result == null)
                    return null;

                return result as Base;
            }
            catch
            {
                return null;
            }
        }

        public static Base Deserialize(string fileName)
        {
            Type type = typeof(Base);

            try
            {
                string xmlString = null;
                // The file is read here only to find the type; Deserialize reads it again from
                // disk below.
                using (StreamReader sw = new StreamReader(fileName))
                {
                    xmlString = sw.ReadToEnd();
                    sw.Close();
                    sw.Dispose();
                }

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xmlString);

                XmlNodeList commandForServerNode = doc.GetElementsByTagName("TypeOfWork");
                if (commandForServerNode.Count == 0)
                    return null;

                string typeOfWork = commandForServerNode[0].InnerText;

                type = Type.GetType("LORDELIX.Opus.DoWork." + typeOfWork);
                if (type == null)
                    return null;
            }
            catch
            { }


            // If reading or parsing threw, the empty catch left type as Base, so deserialization
            // is still tried as Base. A missing TypeOfWork element or an unknown class name
            // returns null instead.
            object result = Deserialize(fileName, type, true);
            if (result == null)
                return null;

            return result as Base;
        }

        protected internal static object Deserialize(string xml, Type type)
        {
            return Deserialize(xml, type, false);
        }

        /// <summary>
        /// With isFile true, xml is a path and the file's text is deserialized; otherwise xml is
        /// the XML itself. Null or empty input, a missing file, or any read or parse exception
        /// gives null.
        /// </summary>
        protected internal static object Deserialize(string xml, Type type, bool isFile)
        {
            if (string.IsNullOrEmpty(xml))
                return null;

            if (isFile && !File.Exists(xml))
                return null;


            try
            {

                object result = null;

                XmlSerializer serializer = new XmlSerializer(type);

                string xmlString = xml;

                if (isFile)
                {
                    using (StreamReader sw = new StreamReader(xml))
                    {
                        xmlString = sw.ReadToEnd();
                        sw.Close();
                        sw.Dispose();
                    }
                }

                using (System.IO.StringReader reader = new System.IO.StringReader(xmlString))
                {
                    result = serializer.Deserialize(reader);

                    reader.Close();
                    reader.Dispose();
                }

                return result;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #endregion
    }
}
