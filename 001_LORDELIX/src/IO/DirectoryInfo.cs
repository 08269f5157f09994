/*
 * Represents one directory by the full path held in the base field _sFullName, and passes that
 * path to the project's Directory, Path and Helpers types for each operation. Nothing is cached:
 * Exists, Name and Root are recomputed from the path on every read.
 */
using System;
using System.Web;
using System.Security;
using System.Security.AccessControl;
using Microsoft.Win32.SafeHandles;
using LORDELIX.IO.Native;
using LORDELIX.Logging;
namespace LORDELIX.IO
{
    public class DirectoryInfo : FileSystemInfo
    {
        public DirectoryInfo(string dir) : base(dir) { }
        /// <summary>
        /// Takes a WIN32_FIND_DATAW record along with the path and hands both to the base
        /// constructor.
        /// </summary>
        public DirectoryInfo(string file, WIN32_FIND_DATAW structFindData) : base(file, structFindData) { }
 

        public void Create()
        {
            Directory.CreateDirectory(_sFullName);
        }

        /// <summary>
        /// The override deletes without recursion, through the same helper call as Delete(false);
        /// Delete(true) passes recursive as true.
        /// </summary>
        public override bool Delete()
        {
            return Helpers.DeleteDirectory(_sFullName, false);
        }

        public bool Delete(bool recursive)
        {
            return Helpers.DeleteDirectory(_sFullName, recursive);
        }

        public DirectorySecurity GetAccessControl()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The parameterless overload uses the pattern *.*, as GetFiles does.
        /// </summary>
        public DirectoryInfo[] GetDirectories()
        {
            return Helpers.FindDirectoriesInfos(_sFullName, "*.*");
        }

        public DirectoryInfo[] GetDirectories(string searchPattern)
        {
            return Helpers.FindDirectoriesInfos(_sFullName, searchPattern);
        }

        public DirectoryInfo[] GetDirectories(string searchPattern, SearchOption searchOption)
        {
            if (searchOption == SearchOption.TopDirectoryOnly)
                return Helpers.FindDirectoriesInfos(_sFullName, searchPattern);

            else
                throw new Exception("The method or operation is not implemented.");
        }

        public FileInfo[] GetFiles()
        {
            return Helpers.FindFilesInfos(_sFullName, "*.*");
        }

        public FileSystemInfo[] GetFileSystemInfos()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public FileSystemInfo[] GetFileSystemInfos(string searchPattern)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool MoveTo(string destination)
        {
            return Helpers.MoveFile(_sFullName, destination);
        }

        public void SetAccessControl(DirectorySecurity directorysecurity)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public override bool Exists
        {
            get
            {
                return Directory.Exists(_sFullName);
            }
        }

        public override string Name
        {
            // Takes the last segment of the full path and passes it through Path.GetNormalPath.
            get { return Path.GetNormalPath(Path.GetFileName(_sFullName)); }
        }

        public DirectoryInfo Parent
        {
            get
            { 
                // Each read creates a new DirectoryInfo for the containing path and does not check
                // that the path exists.
                return new DirectoryInfo(Path.GetDirectoryName(_sFullName));
            }
        }


        public string Root
        {
            get
            {
                return Path.GetPathRoot(_sFullName);
            }
        }
    }
}
