using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace LORDELIX.Opus.TDBridgeWatcher.Configuration
{
    /// <summary>
    /// Watcher settings kept as XML. A missing file yields defaults.
    /// </summary>
    [Serializable]
    public class Settings
    {
        public Settings()
        {
            this.MonitoringDirectory = null;
            this.ErrorList = new ErrorList();
            // 5000 means 5 seconds between watch cycles. Reconnect defaults to false.
            this.Interval = 5000;
        }

        /// <summary>
        /// UNC path directory for B200.
        /// </summary>
        public string MonitoringDirectory { get; set; }

        /// <summary>
        /// Determines if a reconnect is done periodically.
        /// </summary>
        public bool Reconnect { get; set; }

        /// <summary>
        /// Interval in milliseconds to do next watch cycle.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// List of DigiHost error codes and their designated status.
        /// </summary>
        [XmlArray("ErrorList")][XmlArrayItem("Error")]
        public ErrorList ErrorList { get; set; }

        /// <summary>
        /// Reads Settings object from XML.
        /// </summary>
        /// <param name="file">XML Settings file</param>
        /// <returns>
        /// A default Settings object if no file is given or the file does not exist.
        /// </returns>
        public static Settings Read(string file)
        {
            // XmlSerializer runs the constructor first, so elements missing from the file keep
            // these defaults. Malformed XML throws instead of falling back.
            if (file == null || !System.IO.File.Exists(file))
                return new Settings();

            Settings value = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));

            using (StreamReader reader = new StreamReader(file)) {
                value = serializer.Deserialize(reader) as Settings;
                reader.Close();
                reader.Dispose();
            }
            return value;
        }

        /// <summary>
        /// Writes the current values of the Settings object to an XML file.
        /// </summary>
        /// <param name="file">XML Settings file to be written</param>
        public void Write(string file)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            string data = null;

            using (MemoryStream stream = new MemoryStream()) {
                // Serializing to memory first means the file is opened and truncated only after
                // serialization succeeded.
                serializer.Serialize(stream, this);
                data = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                stream.Close();
                stream.Dispose();
            }

            // false truncates any existing file.
            using (StreamWriter writer = new StreamWriter(file, false)) {
                writer.Write(data);
                writer.Close();
                writer.Dispose();
            }
        }
    }
}
