using System;
using LORDELIX.IO.Native;

namespace LORDELIX.IO
{
    /// <summary>
    /// Base of DirectoryInfo and FileInfo. Nothing is cached: every property asks the file system
    /// for the path in _sFullName.
    /// </summary>
    public abstract class FileSystemInfo
    {
        /// <summary>
        /// Set once, in normal form; every property below works on it.
        /// </summary>
        protected string _sFullName;

        protected FileSystemInfo(string path)
        {
            _sFullName = Path.GetNormalPath(path);
        }

        /// <summary>
        /// The find data only names the entry; its values are read again from the file system.
        /// </summary>
        protected FileSystemInfo(string path, WIN32_FIND_DATAW findData) : this(path) { }

        public abstract bool Delete();

        public abstract bool Exists { get; }

        public virtual string Name
        {
            get { return Path.GetFileName(_sFullName); }
        }

        public string FullName
        {
            get { return _sFullName; }
        }

        public long Length
        {
            // Goes through System.IO.FileInfo, so a directory or a missing path throws.
            get { return new System.IO.FileInfo(LongPath).Length; }
        }

        private string LongPath
        {
            get { return Helpers.GetLongWin32Path(_sFullName); }
        }

        private bool IsDirectory
        {
            // Asked on every set; a missing path counts as a file, and the file setter then fails.
            get { return System.IO.Directory.Exists(LongPath); }
        }

        public Native.FileAttributes Attributes
        {
            // The casts keep the meaning because Native.FileAttributes uses the same bits as
            // System.IO.FileAttributes.
            get { return (Native.FileAttributes)System.IO.File.GetAttributes(LongPath); }
            set { System.IO.File.SetAttributes(LongPath, (System.IO.FileAttributes)value); }
        }

        public DateTime CreationTime
        {
            // The local-time properties only convert to and from the UTC ones.
            get { return CreationTimeUtc.ToLocalTime(); }
            set { CreationTimeUtc = value.ToUniversalTime(); }
        }

        public DateTime CreationTimeUtc
        {
            get { return System.IO.File.GetCreationTimeUtc(LongPath); }
            set
            {
                // A directory needs the Directory setter; the File setter opens the path as a
                // file.
                if (IsDirectory) System.IO.Directory.SetCreationTimeUtc(LongPath, value);
                else System.IO.File.SetCreationTimeUtc(LongPath, value);
            }
        }

        public DateTime LastAccessTime
        {
            get { return LastAccessTimeUtc.ToLocalTime(); }
            set { LastAccessTimeUtc = value.ToUniversalTime(); }
        }

        public DateTime LastAccessTimeUtc
        {
            get { return System.IO.File.GetLastAccessTimeUtc(LongPath); }
            set
            {
                if (IsDirectory) System.IO.Directory.SetLastAccessTimeUtc(LongPath, value);
                else System.IO.File.SetLastAccessTimeUtc(LongPath, value);
            }
        }

        public DateTime LastWriteTime
        {
            get { return LastWriteTimeUtc.ToLocalTime(); }
            set { LastWriteTimeUtc = value.ToUniversalTime(); }
        }

        public DateTime LastWriteTimeUtc
        {
            get { return System.IO.File.GetLastWriteTimeUtc(LongPath); }
            set
            {
                if (IsDirectory) System.IO.Directory.SetLastWriteTimeUtc(LongPath, value);
                else System.IO.File.SetLastWriteTimeUtc(LongPath, value);
            }
        }
    }
}
