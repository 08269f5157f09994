/*
 * Builds directory entries from DataRow records and lets a list of them return the entries whose
 * parent index equals a given index. A caller can walk a tree one level at a time from flat rows
 * by passing each child's DirectoryIndex back into GetDirectories.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    class ServerDirectory
    {
        string _name;
        string _path;

        /// <summary>
        /// Both stay -1 when the row is not marked as a directory, and name and path then stay
        /// null.
        /// </summary>
        int _parent = -1;
        int _index = -1;

        internal ServerDirectory(System.Data.DataRow row)
        {
            if (Convert.ToBoolean(row["isDirectory"]))
            {
                _parent = Convert.ToInt32(row["parent"]);
                _index = Convert.ToInt32(row["index"]);
                _name = row["name"].ToString();
                _path = row["path"].ToString();
            }
        }

        #region Proterties
        internal int ParentDirectory
        {
            get { return _parent; }
        }

        internal int DirectoryIndex
        {
            get { return _index; }
        }

        internal string DirectoryName
        {
            get { return _name; }
        }

        internal string DirectoryPath
        {
            get { return _path ; }
        }
        #endregion

        internal ServerDirectory Clone()
        {
            return (ServerDirectory)this.MemberwiseClone();
        }
    }

    class ServerDirectoryList : List<ServerDirectory>
    {
        /// <summary>
        /// Returns only direct children, not deeper levels, in list order. No match gives an empty
        /// list, not null, and the entries are shared with this list, not cloned.
        /// </summary>
        internal ServerDirectoryList GetDirectories(int directoryIndex)
        {
            ServerDirectoryList lstDir = new ServerDirectoryList();
            foreach (ServerDirectory dir in this)
            {
                if (dir.ParentDirectory == directoryIndex)
                {
                    lstDir.Add(dir);
                }
            }

            return lstDir;
        }
    }
}
