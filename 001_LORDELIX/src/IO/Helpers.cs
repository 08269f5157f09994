using System;
using System.Linq;
using Microsoft.Win32.SafeHandles;

namespace LORDELIX.IO
{
    /// <summary>
    /// The file system calls behind File, Directory and the infos, done with System.IO.
    /// </summary>
    public static class Helpers
    {
        private const string LongPathPrefix = @"\\?\";
        private const string LongUncPrefix = @"\\?\UNC\";
        private const int MaxPath = 260;

        public static SafeFileHandle CreateFile(string path, Native.FileAccess access, Native.FileShare share, Native.FileMode mode)
        {
            return CreateFile(path, access, share, mode, 0);
        }

        /// <summary>
        /// Opens the file and hands its handle to the caller, who owns it from then on.
        /// </summary>
        public static SafeFileHandle CreateFile(string path, Native.FileAccess access, Native.FileShare share, Native.FileMode mode, uint flags)
        {
            var fs = new System.IO.FileStream(GetLongWin32Path(path), (System.IO.FileMode)mode, (System.IO.FileAccess)access,
                (System.IO.FileShare)share, 4096, (System.IO.FileOptions)flags);
            // Taken over by a new SafeFileHandle; the stream lets go of it without closing it.
            var handle = new SafeFileHandle(fs.SafeFileHandle.DangerousGetHandle(), true);
            fs.SafeFileHandle.SetHandleAsInvalid();
            GC.SuppressFinalize(fs);
            return handle;
        }

        public static void CopyFile(string source, string destination, bool failIfExists)
        {
            System.IO.File.Copy(GetLongWin32Path(source), GetLongWin32Path(destination), !failIfExists);
        }

        /// <summary>
        /// Moves a file or a directory; false when it could not be moved.
        /// </summary>
        public static bool MoveFile(string source, string destination)
        {
            try
            {
                if (System.IO.Directory.Exists(GetLongWin32Path(source)))
                    System.IO.Directory.Move(GetLongWin32Path(source), GetLongWin32Path(destination));
                else
                    System.IO.File.Move(GetLongWin32Path(source), GetLongWin32Path(destination));
                return true;
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// False when the directory could not be deleted, e.g. is not empty and recursive is false.
        /// </summary>
        public static bool DeleteDirectory(string path, bool recursive)
        {
            try
            {
                System.IO.Directory.Delete(GetLongWin32Path(path), recursive);
                return true;
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static DirectoryInfo[] FindDirectoriesInfos(string path, string pattern)
        {
            return System.IO.Directory.GetDirectories(GetLongWin32Path(path), pattern)
                .Select(d => new DirectoryInfo(GetNormal(d))).ToArray();
        }

        public static FileInfo[] FindFilesInfos(string path, string pattern)
        {
            return System.IO.Directory.GetFiles(GetLongWin32Path(path), pattern)
                .Select(f => new FileInfo(GetNormal(f))).ToArray();
        }

        /// <summary>
        /// True when a file or a directory exists at the path.
        /// </summary>
        public static bool PathExists(string path)
        {
            return System.IO.File.Exists(path) || System.IO.Directory.Exists(path);
        }

        /// <summary>
        /// On Windows a rooted path of MAX_PATH or more gets the \\?\ (or \\?\UNC\) prefix;
        /// other paths are returned as given.
        /// </summary>
        public static string GetLongWin32Path(string path)
        {
            if (String.IsNullOrEmpty(path) || System.IO.Path.DirectorySeparatorChar != '\\'
                || path.StartsWith(LongPathPrefix) || path.Length < MaxPath || !System.IO.Path.IsPathRooted(path))
                return path;
            if (path.StartsWith(@"\\"))
                return LongUncPrefix + path.Substring(2);
            return LongPathPrefix + path;
        }

        internal static string GetNormal(string path)
        {
            if (path == null)
                return null;
            if (path.StartsWith(LongUncPrefix))
                return @"\\" + path.Substring(LongUncPrefix.Length);
            if (path.StartsWith(LongPathPrefix))
                return path.Substring(LongPathPrefix.Length);
            return path;
        }

        public static void EncryptFile(string path)
        {
            System.IO.File.Encrypt(GetLongWin32Path(path));
        }

        public static void DecryptFile(string path)
        {
            System.IO.File.Decrypt(GetLongWin32Path(path));
        }
    }

    /// <summary>
    /// A FileStream over a handle from Helpers.CreateFile that closes the handle when it is
    /// disposed. .NET's FileStream does so itself; Mono's leaves it open until the handle is
    /// finalized, which keeps the file locked for the next open.
    /// </summary>
    public class HandleFileStream : System.IO.FileStream
    {
        private readonly SafeFileHandle _handle;

        public HandleFileStream(SafeFileHandle handle, System.IO.FileAccess access) : base(handle, access)
        {
            _handle = handle;
        }

        public HandleFileStream(SafeFileHandle handle, System.IO.FileAccess access, int bufferSize) : base(handle, access, bufferSize)
        {
            _handle = handle;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                _handle.Dispose();
        }
    }
}
