/*
 * Holds an update file manifest: lists of files to update, delete and filter, each entry a path
 * with a checksum, plus a debug flag and a base directory. XmlSerializer converts it to and from
 * an XML string. Serialize writes UTF-8 into a memory stream and decodes the whole buffer back
 * into a string, and _Deserialze parses such a string into a new instance.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using LORDELIX.Extensions;

namespace weltanixUpdater.UpdateFileInfo
{
    [System.Serializable]
    public class UpdateFiles
    {
        /// <summary>
        /// Each list becomes a wrapper element with one child per entry, e.g. UpdateFiles
        /// containing UpdateFile elements.
        /// </summary>
        [XmlArrayItem("UpdateFile"), XmlArray("UpdateFiles")]
        public UpdateFileList updateFiles = new UpdateFileList();

        [XmlArray("DeletedFiles"), XmlArrayItem("DeletedFile")]
        public UpdateFileList deletedFiles = new UpdateFileList();

        [XmlArrayItem("FilterFile"), XmlArray("FilterFiles")]
        public UpdateFileList filterFiles = new UpdateFileList();

        public bool debugVersion;

        public string baseDirectory;

        #region ---------- Serialisation / Deserialisation ----------
        /// <summary>
        /// Methoden um das Projekt in XML zu Serialisieren
        /// </summary>
        public string Serialize()
        {
            string xmlString = null;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // A StreamWriter with Encoding.UTF8 writes a byte-order mark first, which decodes
                // to a leading U+FEFF character.
                TextWriter textWriter = new StreamWriter(memoryStream, Encoding.UTF8);
                XmlSerializer xmlSerializerOnDevice = new XmlSerializer(this.GetType());

                xmlSerializerOnDevice.Serialize(textWriter, this);
                textWriter.Flush();

                // GetBuffer returns the whole internal array, including unused zero bytes after
                // the written data; these decode to \0 characters that are removed on return.
                byte[] buffer = memoryStream.GetBuffer();
                xmlString = Encoding.UTF8.GetString(buffer);

                memoryStream.Close();
                textWriter.Close();

                // Drops one leading character that is not '<', which is the decoded byte-order
                // mark, since the XML itself starts with '<'.
                if (xmlString.Length > 0 && xmlString.Substring(0, 1) != "<")
                {
                    xmlString = xmlString.Substring(1);
                }

                return xmlString.Replace("\0", null);
            }
        }

        /// <summary>
        /// Methoden um das Projekt von der XML zurückzuwandeln
        /// </summary>
        public static UpdateFiles _Deserialze(string xmlString)
        {
            UpdateFiles updateFiles = new UpdateFiles();

            XmlSerializer xmlSerializerOnDevice = new XmlSerializer(updateFiles.GetType());

            // The string is re-encoded as UTF-8 for the StreamReader; malformed XML makes
            // Deserialize throw InvalidOperationException.
            byte[] buffer = Encoding.UTF8.GetBytes(xmlString);

            using (MemoryStream memoryStream = new MemoryStream(buffer))
            {
                TextReader textReader = new StreamReader(memoryStream);

                object preserializationDataset = xmlSerializerOnDevice.Deserialize(textReader);

                textReader.Close();

                return (UpdateFiles)preserializationDataset;
            }
        }
        #endregion ---------- Serialisation ----------

        #region ::> Class
        [System.Serializable]
        public class UpdateFileList : List<UpdateFile>
        {
        }

        [System.Serializable]
        public class UpdateFile
        {
            public string fullPath;
            public string checkSum;
        }
        #endregion
    }
}
