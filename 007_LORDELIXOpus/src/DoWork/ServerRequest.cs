/*
 * A work item holding a request string and its response, saved and loaded as XML through Base
 * under the ServerRequest type name.
 */
using System;

namespace LORDELIX.Opus.DoWork
{
    [Serializable]
    public class ServerRequest : Base
    {
        #region Constructors/Destructors

        public ServerRequest()
        {
            TypeOfWork = WorkType.ServerRequest;
        }

        #endregion

        #region Properties

        public string Request { get; set; }
        public string Response { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Serializes as ServerRequest so that Request and Response are written; returns null on
        /// failure.
        /// </summary>
        public string Serialize()
        {
            return Serialize(typeof(ServerRequest));
        }

        /// <summary>
        /// Writes a new GUID-named .JOB file in directory; returns false if writing fails.
        /// </summary>
        public bool Save(string directory)
        {
            return Save(directory, typeof(ServerRequest));
        }

        public static ServerRequest ReadFile(string fileName)
        {
            object result = Deserialize(fileName, typeof(ServerRequest), true);

            if (result == null)
                return null;

            return result as ServerRequest;

        }

        public static ServerRequest ReadXml(string xml)
        {
            object result = Deserialize(xml, typeof(ServerRequest), false);

            if (result == null)
                return null;

            return result as ServerRequest;

        }


        #endregion
    }
}
