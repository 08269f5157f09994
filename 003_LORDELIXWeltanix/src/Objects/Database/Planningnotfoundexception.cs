/*
 * Exception that identifies a missing planning by folder id, folder name and planning id.
 * Constructors without these arguments call SetStandardValues so all three become empty strings,
 * while the overloads that take them store the given values unchanged. GetObjectData writes all
 * three values under the keys "FolderId", "FolderName" and "PlanningId", and the protected
 * serialization constructor reads them back under the same keys.
 */
using System;
using System.Runtime.Serialization;

namespace LORDELIX.Weltanix.Objects.Database
{
    [Serializable]
    public class PlanningNotFoundException : Exception
    {
        #region Public Properties

        /// <summary>
        /// Gets the FolderId.
        /// </summary>
        public string FolderId { get; private set; }

        /// <summary>
        /// Gets the FolderName.
        /// </summary>
        public string FolderName { get; private set; }

        /// <summary>
        /// Gets the PlanningId.
        /// </summary>
        public string PlanningId { get; private set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by the three constructors that take no ids, so each leaves every property as an
        /// empty string instead of null.
        /// </summary>
        private void SetStandardValues()
        {
            FolderId = "";
            FolderName = "";
            PlanningId = "";
        }

        #endregion

        #region Constructors
        public PlanningNotFoundException()
        {
            this.SetStandardValues();
        }
        public PlanningNotFoundException(string message) : base(message)
        {
            this.SetStandardValues();
        }
        public PlanningNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
            this.SetStandardValues();
        }
        public PlanningNotFoundException(string message, Exception innerException, string folderId, string folderName, string planningId)
            : base(message, innerException)
        {
            FolderId = folderId;
            FolderName = folderName;
            PlanningId = planningId;
        }
        /// <summary>
        /// Unlike FolderNotFoundException, the message here is passed by the caller first and is
        /// not fixed.
        /// </summary>
        public PlanningNotFoundException(string message, string folderId, string folderName, string planningId)
            : base(message)
        {
            FolderId = folderId;
            FolderName = folderName;
            PlanningId = planningId;
        }
        // Constructor needed for serialization 
        // when exception propagates from a remoting server to the client.
        protected PlanningNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Each key here must match the one added in GetObjectData, or reading the serialized
            // exception fails.
            FolderId = (string)info.GetValue("FolderId", typeof(string));
            FolderName = (string)info.GetValue("FolderName", typeof(string));
            PlanningId = (string)info.GetValue("PlanningId", typeof(string));
        } 

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the three planning values are appended.
            base.GetObjectData(info, context);
            info.AddValue("FolderId", FolderId, typeof(string));
            info.AddValue("FolderName", FolderName, typeof(string));
            info.AddValue("PlanningId", PlanningId, typeof(string));
        }
        #endregion

    }
}
