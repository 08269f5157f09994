using System;
using System.Collections.Generic;
using LORDELIX.Opus.TDBridgeWatcher.Objects;

namespace LORDELIX.Opus.TDBridgeWatcher.Configuration
{
    /// <summary>
    /// Manages a collection of DigiHost error codes and their designated status.
    /// </summary>
    [Serializable]
    public class ErrorList : List<Error>
    {
        //
        // Constructors
        //
        public ErrorList() { }
        public ErrorList(int capacity) : base(capacity) { }
        public ErrorList(IEnumerable<Error> collection) : base(collection) { }

        /// <summary>
        /// Gets the Error object from the error code given.
        /// </summary>
        /// <param name="code">DigiHost error code</param>
        /// <returns>
        /// null if an error with a matching code does not exist.
        /// </returns>
        public Error Get(string code)
        {
            // The match ignores case, so "e12" finds an entry stored as "E12". A null code matches
            // an entry whose ErrorCode is null. The first match wins.
            return this.Find(error => string.Compare(error.ErrorCode, code, true) == 0);
        }

        /// <summary>
        /// Adds a new Error object if it does not exist, otherwise the Error object's status and key gets updated.
        /// </summary>
        /// <param name="key">Key name of option</param>
        /// <param name="code">DigiHost error code</param>
        /// <param name="status">DigiHost job status to set on matching file</param>
        public void Add(string key, string code, string status)
        {
            // Updating in place keeps one entry per code when entries are added through this
            // overload. List.Add(Error) bypasses the check. The stored code keeps its original
            // casing.
            var option = this.Get(code);

            if (option != null)
            {
                option.JobStatus = status;
                option.KeyName = key;
                return;
            }

            // This resolves to List<Error>.Add, not to this overload.
            this.Add(new Error(key, code, status));
        }
    }
}
