using System;
using System.Collections.Generic;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    /// <summary>
    /// Rights of the user on one server share.
    /// </summary>
    class DirectoryRight
    {
        string _name;
        string _directory;
        bool _canRead;
        bool _canWrite;

        internal DirectoryRight(string name, string directory, int read, int write)
        {
            _name = name;
            _directory = directory;
            // The server sends the flags as 1/0.
            _canRead = read != 0;
            _canWrite = write != 0;
        }

        #region Properties
        internal string _Name
        {
            get { return _name; }
        }

        internal string _Directory
        {
            get { return _directory; }
        }

        internal bool _CanRead
        {
            get { return _canRead; }
        }

        internal bool _CanWrite
        {
            get { return _canWrite; }
        }
        #endregion
    }

    class DirectoryRightList : List<DirectoryRight>
    {
        internal void Add(string name, string directory, int read, int write)
        {
            Add(new DirectoryRight(name, directory, read, write));
        }

        /// <summary>
        /// The rights on the share with this path (compared without case, as server paths), or
        /// null when the user has none.
        /// </summary>
        internal DirectoryRight GetDirectoryRights(string sharePath)
        {
            foreach (DirectoryRight dr in this)
            {
                if (String.Equals(dr._Directory, sharePath, StringComparison.OrdinalIgnoreCase))
                {
                    return dr;
                }
            }

            return null;
        }
    }
}
