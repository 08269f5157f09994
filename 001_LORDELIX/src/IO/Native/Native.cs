using System;
using System.Runtime.InteropServices;

namespace LORDELIX.IO.Native
{
    // The values are those of Win32 and of their System.IO namesakes, so a cast between the two
    // keeps the meaning.

    public enum FileAccess
    {
        /// <summary>
        /// Also equal to System.IO.FileAccess, so the two can be cast.
        /// </summary>
        Read = 1,
        Write = 2,
        ReadWrite = 3
    }

    [Flags]
    public enum FileShare
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3,
        Delete = 4
    }

    public enum FileMode
    {
        CreateNew = 1,
        Create = 2,
        Open = 3,
        OpenOrCreate = 4,
        Truncate = 5,
        Append = 6
    }

    /// <summary>
    /// Backed by uint because WriteThrough, 0x80000000, is above int.MaxValue.
    /// </summary>
    [Flags]
    public enum FileOptions : uint
    {
        None = 0,
        Encrypted = 0x4000,
        DeleteOnClose = 0x04000000,
        SequentialScan = 0x08000000,
        RandomAccess = 0x10000000,
        Asynchronous = 0x40000000,
        WriteThrough = 0x80000000
    }

    [Flags]
    public enum FileAttributes
    {
        ReadOnly = 0x1,
        Hidden = 0x2,
        System = 0x4,
        Directory = 0x10,
        Archive = 0x20,
        Device = 0x40,
        Normal = 0x80,
        Temporary = 0x100,
        SparseFile = 0x200,
        ReparsePoint = 0x400,
        Compressed = 0x800,
        Offline = 0x1000,
        NotContentIndexed = 0x2000,
        Encrypted = 0x4000
    }

    /// <summary>
    /// Order matters: Directory.GetFiles casts 0 and 1 to System.IO.SearchOption.
    /// </summary>
    public enum SearchOption
    {
        TopDirectoryOnly,
        AllDirectories
    }

    /// <summary>
    /// One entry of a directory listing, as FindFirstFileW/FindNextFileW describe it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WIN32_FIND_DATAW
    {
        /// <summary>
        /// Field order and the Unicode sequential layout must match the native struct, or
        /// marshalling shifts every later field.
        /// </summary>
        public FileAttributes dwFileAttributes;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public uint dwReserved0;
        public uint dwReserved1;
        /// <summary>
        /// 260 characters is MAX_PATH. The size of the entry is nFileSizeHigh * 2^32 +
        /// nFileSizeLow.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string cFileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string cAlternateFileName;
    }
}
