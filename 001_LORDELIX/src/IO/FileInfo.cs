namespace LORDELIX.IO
{
    public class FileInfo : FileSystemInfo
    {
        public FileInfo(string file) : base(file) { }

        /// <summary>
        /// False when the file does not exist or could not be deleted.
        /// </summary>
        public override bool Delete()
        {
            if (!Exists)
                return false;
            System.IO.File.Delete(Helpers.GetLongWin32Path(_sFullName));
            return !Exists;
        }

        public override bool Exists
        {
            get { return System.IO.File.Exists(Helpers.GetLongWin32Path(_sFullName)); }
        }
    }
}
