namespace LORDELIX.IO
{
    public static class Path
    {
        public static readonly char DirectorySeparatorChar = System.IO.Path.DirectorySeparatorChar;

        public static string Combine(params string[] paths)
        {
            return System.IO.Path.Combine(paths);
        }

        public static string GetFileName(string path)
        {
            return System.IO.Path.GetFileName(path);
        }

        public static string GetDirectoryName(string path)
        {
            return System.IO.Path.GetDirectoryName(path);
        }

        public static string GetFileNameWithoutExtension(string path)
        {
            return System.IO.Path.GetFileNameWithoutExtension(path);
        }

        public static string GetExtension(string path)
        {
            return System.IO.Path.GetExtension(path);
        }

        public static string GetPathRoot(string path)
        {
            return System.IO.Path.GetPathRoot(path);
        }

        public static string GetTempPath()
        {
            return System.IO.Path.GetTempPath();
        }

        public static bool IsPathRooted(string path)
        {
            return System.IO.Path.IsPathRooted(path);
        }

        /// <summary>
        /// The path without a \\?\ or \\?\UNC\ prefix.
        /// </summary>
        public static string GetNormalPath(string path)
        {
            return Helpers.GetNormal(path);
        }

        /// <summary>
        /// The full path of an existing file or folder. System.IO knows no 8.3 names, so this is the
        /// long name, as GetShortPathName gives on volumes without short names.
        /// </summary>
        public static string GetShortPath(string path)
        {
            if (!Helpers.PathExists(Helpers.GetLongWin32Path(path)))
                throw new System.IO.FileNotFoundException("Path not found", path);
            return GetNormalPath(System.IO.Path.GetFullPath(Helpers.GetLongWin32Path(path)));
        }
    }
}
