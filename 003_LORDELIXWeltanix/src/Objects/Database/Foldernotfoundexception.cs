/*
 * Exception that carries the id and name of a folder along with the usual message. Constructors
 * without folder arguments set both to empty strings rather than null. The serialization
 * constructor and GetObjectData store and restore both values under the keys "FolderId" and
 * "FolderName", so they survive binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace LORDELIX.Weltanix.Objects.Database
{
    [Serializable]
    public class FolderNotFoundException : Exception
    {
        /// <summary>
        /// Gets the FolderId.
        /// </summary>
        public string FolderId { get; private set; }


        /// <summary>
        /// Gets the FolderName.
        /// </summary>
        public string FolderName { get; private set; }


        #region Constructors
        public FolderNotFoundException()
        {
            FolderId = "";
            FolderName = "";
        }
        public FolderNotFoundException(string message) : base(message)
        {
            FolderId = "";
            FolderName = "";
        }
        public FolderNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
            FolderId = "";
            FolderName = "";
        }
        public FolderNotFoundException(string message, Exception innerException, string folderId, string folderName) : base(message, innerException)
        {
            FolderId = folderId;
            FolderName = folderName;
        }
        /// <summary>
        /// This overload always uses the fixed message "The folder wasn't found".
        /// </summary>
        public FolderNotFoundException(string folderId, string folderName) : base("The folder wasn't found")
        {
            FolderId = folderId;
            FolderName = folderName;
        }
        // Constructor needed for serialization 
        // when exception propagates from a remoting server to the client.
        protected FolderNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
            // These keys must match the ones written in GetObjectData, or GetValue fails when the
            // exception is read back.
            FolderId = (string)info.GetValue("FolderId", typeof(string));
            FolderName = (string)info.GetValue("FolderName", typeof(string));
        }
        #endregion

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call stores message, inner exception and stack data before the two folder
            // values are added.
            base.GetObjectData(info, context);
            info.AddValue("FolderId", FolderId, typeof(string));
            info.AddValue("FolderName", FolderName, typeof(string));
        }

    }
}
