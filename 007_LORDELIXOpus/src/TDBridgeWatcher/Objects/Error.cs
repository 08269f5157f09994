using System.Xml.Serialization;
using LORDELIX.Opus.TDBridgeWatcher.Configuration;

namespace LORDELIX.Opus.TDBridgeWatcher.Objects
{
    /// <summary>
    /// Represents an error that is returned by DigiHost and the designated status to set on job.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// XmlSerializer needs this constructor. Code and Key become attributes and JobStatus
        /// becomes the element text.
        /// </summary>
        public Error()
        {
            this.ErrorCode = null;
            this.KeyName = null;
            this.JobStatus = null;
        }

        public Error(string key, string code, string status)
        {
            this.KeyName = key;
            this.ErrorCode = code;
            this.JobStatus = status;
        }

        /// <summary>
        /// Builds the entry for a code from the settings. A null settings object or an unknown code
        /// gives an entry with only the code set.
        /// </summary>
        public Error(string code, Settings settings)
        {
            if (settings == null) {
                this.ErrorCode = code;
                this.KeyName = null;
                this.JobStatus = null;
                return;
            }

            var error = settings.ErrorList.Get(code);

            if (error != null) {
                this.KeyName = error.KeyName;
                // The lookup ignores case, so this keeps the stored casing rather than the code
                // passed in.
                this.ErrorCode = error.ErrorCode;
                this.JobStatus = error.JobStatus;
                return;
            }

            this.ErrorCode = code;
            this.KeyName = null;
            this.JobStatus = null;
        }

        /// <summary>
        /// Key name of option in winsock.dll.ini file.
        /// </summary>
        [XmlAttribute("Key")]
        public string KeyName { get; set; }

        /// <summary>
        /// DigiHost error code.
        /// </summary>
        [XmlAttribute("Code")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// DigiHost job status to set on the XML job file.
        /// </summary>
        [XmlText]
        public string JobStatus { get; set; }
    }
}
