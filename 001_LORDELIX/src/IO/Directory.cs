namespace LORDELIX.IO
{
    /// <summary>
    /// Mirrors System.IO.Directory, but every path goes through GetLongWin32Path and listed paths
    /// come back in normal form.
    /// </summary>
    public static class Directory
    {
        public static bool Exists(string path)
        {
            return System.IO.Directory.Exists(Helpers.GetLongWin32Path(path));
        }

        public static DirectoryInfo CreateDirectory(string path)
        {
            System.IO.Directory.CreateDirectory(Helpers.GetLongWin32Path(path));
            // The DirectoryInfo keeps the path as given, not its long form.
            return new DirectoryInfo(path);
        }

        public static string[] GetFiles(string path)
        {
            return GetFiles(path, "*", Native.SearchOption.TopDirectoryOnly);
        }

        public static string[] GetFiles(string path, string searchPattern, Native.SearchOption searchOption)
        {
            // The cast holds because both SearchOption enums number their members alike.
            return Normal(System.IO.Directory.GetFiles(Helpers.GetLongWin32Path(path), searchPattern, (System.IO.SearchOption)searchOption));
        }

        public static string[] GetDirectories(string path)
        {
            return Normal(System.IO.Directory.GetDirectories(Helpers.GetLongWin32Path(path)));
        }

        public static void Delete(string path)
        {
            Delete(path, false);
        }

        public static void Delete(string path, bool recursive)
        {
            System.IO.Directory.Delete(Helpers.GetLongWin32Path(path), recursive);
        }

        public static void Move(string source, string destination)
        {
            System.IO.Directory.Move(Helpers.GetLongWin32Path(source), Helpers.GetLongWin32Path(destination));
        }

        /// <summary>
        /// Null for a root.
        /// </summary>
        public static DirectoryInfo GetParent(string path)
        {
            // The trailing separator is trimmed first, so "C:\a\b\" is taken as "C:\a\b" and
            // yields "C:\a".
            string parent = Path.GetDirectoryName(System.IO.Path.GetFullPath(Path.GetNormalPath(path).TrimEnd(Path.DirectorySeparatorChar)));
            return parent == null ? null : new DirectoryInfo(parent);
        }

        private static string[] Normal(string[] paths)
        {
            // Converts in place and returns the same array.
            for (int i = 0; i < paths.Length; i++)
                paths[i] = Helpers.GetNormal(paths[i]);
            return paths;
        }
    }
}
