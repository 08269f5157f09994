/*
 * Builds and unpacks archives. Compress writes standard zip files through System.IO.Compression
 * and can keep folder paths relative to a common root. ZipCompress hands files to LZMA.Compress
 * and reports any failure to an IInfoWriter; its FilesInDirectory gathers a folder tree into a map
 * of file paths. DecompressComponent first tries to unpack an archive as 7z and then retries as
 * Zip, printing progress at a fixed console column. During an update run it also sets
 * Uninstall.exe aside for the length of the extraction.
 */
using System;
using LORDELIX.ZipLib.LZMA;
using System.IO.Compression;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using LORDELIX.Extensions;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Management;
using LORDELIX.ZipLib.General;
using System.IO;
using LORDELIX.ZipLib.STD;
namespace LORDELIX.ZipLib.STD
{
    /// <summary>
    /// Writes archives with System.IO.Compression. Every method first creates the destination's
    /// parent folder, because archive creation does not create missing directories.
    /// </summary>
    public class Compress : ICompression
    {
        /// <summary>
        /// Path prefix that ZipFiles removes from each file's folder, so that entries keep
        /// subfolder paths below it. When it is null or empty, entries hold only the bare file
        /// name.
        /// </summary>
        public string CommonRootFolder { get; set; }

        public bool IgnoreFileExistance { get; set; }

        public event EventHandler<CompressEventArgs> ProgressChanged;

        public event EventHandler CompressFinished;
     

        /// <summary>
        /// With includeBaseDirectory set to true, the source folder's own name becomes the first
        /// part of each entry path; for example, source C:\data\logs gives entries like logs/a.txt.
        /// </summary>
        public void ZipFolder(string absoluteSource, string absoluteDestination)
        {
            var dstPath = Path.GetDirectoryName(absoluteDestination);

            if (!Directory.Exists(dstPath))
            {
                Directory.CreateDirectory(dstPath);
            }

            //
            // Zip-Compress a directory
            //
            System.IO.Compression.ZipFile.CreateFromDirectory(absoluteSource, absoluteDestination, CompressionLevel.Optimal, true);
        }

        /// <summary>
        /// Update mode extends an archive that already exists or creates it if absent. A file
        /// listed twice becomes two entries with the same name, which ZipArchive accepts.
        /// </summary>
        public void ZipFiles(string[] files, string absoluteDestination)
        {
            var dstPath = Path.GetDirectoryName(absoluteDestination);

            if (!Directory.Exists(dstPath))
            {
                Directory.CreateDirectory(dstPath);
            }

            using (var outFile = System.IO.Compression.ZipFile.Open(absoluteDestination, ZipArchiveMode.Update))
            {

                // Sorting by path length, shortest first, tends to put files in shallower folders,
                // and their folder entries, ahead of deeper ones; OrderBy keeps the input order
                // for paths of equal length.
                var orderedEnumeration = files.OrderBy(s => s.Length);

                foreach (var file in orderedEnumeration)
                {
                    var fileName = Path.GetFileName(file);
                    var folderName = Path.GetDirectoryName(file).AppendPathSeperatorIfNeeded();
                    // Reads the attributes of the file's containing folder, not of the file, so
                    // the Directory check below is made on that folder.
                    var attributes = File.GetAttributes(folderName);

                    if (!string.IsNullOrEmpty(CommonRootFolder))
                    {
                        // Replace removes every occurrence of the root, not just a leading one.
                        // For example, with root C:\src\ and folderName C:\src\lib\, this gives
                        // lib\ and the entry lib\a.dll.
                        var newFileName = folderName.Replace(CommonRootFolder, "");
                        // A file directly in the root leaves an empty string here, so no folder
                        // entry is written and Path.Combine returns just the file name.
                        if (!string.IsNullOrEmpty(newFileName))

                        {
                            if (attributes.HasFlag(FileAttributes.Directory))
                            {
                                // Adds an empty entry whose name ends with a separator; this runs
                                // once per file, so a folder with several files gets a repeated
                                // folder entry.
                                outFile.CreateEntry(newFileName.AppendPathSeperatorIfNeeded());

                            }

                        }
                        var targetFile = Path.Combine(newFileName, fileName);

                        outFile.CreateEntryFromFile(file, targetFile);
                    }
                    else
                    {
                        // Without a root, files with the same name from different folders end up
                        // as entries with identical names.
                        outFile.CreateEntryFromFile(file, fileName);
                    }


                }

            }
        }

        /// <summary>
        /// Adds one file under its bare name; Update mode appends it to an archive that already
        /// exists.
        /// </summary>
        public void ZipFile(string fileName, string absoluteDestination)
        {
            var dstPath = Path.GetDirectoryName(absoluteDestination);

            if (!Directory.Exists(dstPath))
            {
                Directory.CreateDirectory(dstPath);
            }

            using (var outFile = System.IO.Compression.ZipFile.Open(absoluteDestination, ZipArchiveMode.Update))
            {
                var file = Path.GetFileName(fileName);
                outFile.CreateEntryFromFile(fileName, file);
            }
        }

        /// <summary>
        /// The parent folder is created on the caller's thread, so errors there throw at once;
        /// errors from the archiving itself come back through the returned Task.
        /// </summary>
        public Task ZipFolderAsync(string absoluteSource, string absoluteDestination)
        {
            var dstPath = Path.GetDirectoryName(absoluteDestination);

            if (!Directory.Exists(dstPath))
            {
                Directory.CreateDirectory(dstPath);
            }

            return Task.Run(() => { ZipFolder(absoluteSource, absoluteDestination); });
        }

        /// <summary>
        /// Works the same way as ZipFolderAsync: the folder check runs here, then ZipFiles runs on
        /// the thread pool and checks again.
        /// </summary>
        public Task ZipFilesAsync(string[] files, string absoluteDestination)
        {
            var dstPath = Path.GetDirectoryName(absoluteDestination);

            if (!Directory.Exists(dstPath))
            {
                Directory.CreateDirectory(dstPath);
            }

            return Task.Run(() => { ZipFiles(files, absoluteDestination); });
        }
    }


}
namespace LORDELIX.ZipLib
{
    public class ZipCompress
    {
        /// <summary>
        /// A static level shared by every caller in the process; it starts at 9.
        /// </summary>
        static int _level = 9;

        /// <summary>
        /// The setter clamps to 0..9; for example, -3 stores 0, 12 stores 9 and 5 stores 5.
        /// </summary>
        public static int _CompressionRate
        {
            get { return _level; }
            set
            {
                if (value >= 0 && value <= 9)
                {
                    _level = value;
                }
                else
                {
                    if (value < 0)
                    {
                        _level = 0;
                    }
                    else
                    {
                        if (value > 9)
                        {
                            _level = 9;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Console column where CalculatePercent writes; nothing in this class assigns it, so it
        /// stays 0.
        /// </summary>
        static int _cursorLeft = 0;

        /// <summary>
        /// A buffer created lazily by GetByteBuffer and kept for the lifetime of the process.
        /// </summary>
        static byte[] m_Buffer;


        /// <summary>
        /// Wraps the single file in a one-element array for ZipFiles. Any exception is turned into
        /// a message to workItem and a false return, so workItem must be non-null when an error
        /// occurs, or the catch block itself throws NullReferenceException.
        /// </summary>
        public static bool CreateZip(string file, string archivePath, bool addToExistingArchive2, LORDELIX.ZipLib.General.IInfoWriter workItem)
        {
            try
            {
                LORDELIX.IO.FileInfo fi = new LORDELIX.IO.FileInfo(file);
                long origsize = fi.Length;

                ICompression compress = new LZMA.Compress(LORDELIX.ZipLib.General.CompressionType.Zip, true);

                string[] filesToCompress = { file };
                compress.ZipFiles(filesToCompress, archivePath);
            }
            catch (Exception ex)
            {
                workItem.WriteInfo(ex.Message);

                return false;
            }

            return true;
        }

        #region Help Functions

        /// <summary>
        /// After the first call it hands back the same 4096-byte array each time instead of
        /// allocating a new one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static byte[] GetByteBuffer()
        {
            if (m_Buffer != null)
                return m_Buffer;
            m_Buffer = new byte[4096];
            return m_Buffer;
        }

        /// <summary>
        /// An empty dictionary or an empty archive path returns true with no work done. Only the
        /// keys, which are full file paths, are passed on, in the dictionary's enumeration order. A
        /// null dictionary throws before the try block.
        /// </summary>
        public static bool CreateZip(Dictionary<string, string> files, string archivePath, bool addToExistingArchive2, LORDELIX.ZipLib.General.IInfoWriter workItem)
        {
            if (files.Count == 0 || string.IsNullOrEmpty(archivePath)) return true;

            try
            {
                ICompression compress = new LZMA.Compress(LORDELIX.ZipLib.General.CompressionType.Zip, true);


                string[] filesToCompress = files.Keys.ToArray();
                compress.ZipFiles(filesToCompress, archivePath);
            }
            catch (Exception ex)
            {
                workItem.WriteInfo(ex.Message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps each full file path to its folder relative to directory. For example, with
        /// directory C:\in, C:\in\a.txt maps to an empty string and C:\in\sub\x.txt maps to sub.
        /// </summary>
        public static Dictionary<string, string> FilesInDirectory(string directory, bool recursive)
        {
            Dictionary<string, string> files = new Dictionary<string, string>();

            GetFilesInDirectory(directory, directory, recursive, ref files);

            return files;
        }

        /// <summary>
        /// Walks the tree depth-first and fills the same dictionary through every recursive call;
        /// the null check lets a caller pass no dictionary.
        /// </summary>
        private static void GetFilesInDirectory(string mainDirectory, string directory, bool recursive, ref Dictionary<string, string> foundFiles)
        {
            if (foundFiles == null)
                foundFiles = new Dictionary<string, string>();

            string[] diFiles = LORDELIX.IO.Directory.GetFiles(directory);

            foreach (string f in diFiles)
            {
                // Files at the top level are detected with a case-insensitive comparison. Replace
                // with null removes the root, leaving an empty string.
                if (string.Compare(mainDirectory, directory, true) == 0)
                {
                    foundFiles.Add(f, directory.Replace(mainDirectory, null));
                }
                else
                {
                    // In subfolders the root and the separator after it are removed, so the stored
                    // value has no leading separator.
                    foundFiles.Add(f, directory.Replace(mainDirectory + IO.Path.DirectorySeparatorChar, null));
                }
            }
            if (recursive)
            {
                string[] dirs = LORDELIX.IO.Directory.GetDirectories(directory);
                foreach (string dir in dirs)
                {
                    GetFilesInDirectory(mainDirectory, dir, recursive, ref foundFiles);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns worked/full*100 rounded with Math.Round's default to-even rule; for example, 50
        /// of 200 gives 25 and 1 of 8 gives 12.5, which becomes 12. A worked size of 0 returns 0
        /// before dividing. A full size of 0 with a nonzero worked size gives infinity, and
        /// Convert.ToInt32 throws on it.
        /// </summary>
        private static int CalculatePercent(long fullSize, long workedSize, LORDELIX.ZipLib.General.IInfoWriter workItem)
        {
            int result = 0;

            double dblFullSize = fullSize;
            double dblWorkedSize = workedSize;

            double percent = 0;

            if (workedSize == 0) return result;

            percent = (dblWorkedSize / dblFullSize) * 100;
            result = Convert.ToInt32(Math.Round(percent));
            if (workItem != null)
            {
                // workItem never receives 100 or more and gets 99 instead, while the console and
                // the return value show the full rounded figure.
                if (Math.Round(percent) >= 100)
                {
                    workItem.WriteInfo("99");
                }
                else
                {
                    workItem.WriteInfo(result.ToString());
                }

            }
            Console.CursorLeft = _cursorLeft;
            // Padding to three characters overwrites any longer number printed before; for
            // example, 100 followed by 7 shows 7 and two spaces.
            Console.Write(result.ToString().PadRight(3, ' '));
            return result;
        }
    }

    public class DecompressComponent
    {
        /// <summary>
        /// Shared by every instance; DecompressSingleThread sets it, and the progress handler and
        /// status messages write at that column.
        /// </summary>
        private static int _cursorLeft = 0;

        private static string AppPath
        {
            get
            {
                var modules = System.Reflection.Assembly.GetExecutingAssembly().GetModules();
                return IO.Path.GetDirectoryName(modules[0].FullyQualifiedName);
            }
        }

        /// <summary>
        /// Loads 7z.dll from path, attaches the console progress handler and extracts the archive.
        /// The caller's culture is restored only after a successful extraction; a throw skips that
        /// step, and the caller's catch block handles it.
        /// </summary>
        private void Decompress_Zip_By_Type(string path, LORDELIX.ZipLib.General.CompressionType compressiontype, string archivePath, string outputPath, LORDELIX.ZipLib.General.IInfoWriter workItem, System.Globalization.CultureInfo cc)
        {
            LORDELIX.ZipLib.LZMA.Decompress decompress = new LORDELIX.ZipLib.LZMA.Decompress(LORDELIX.IO.Path.Combine(path, "7z.dll"), compressiontype, false);
            decompress.ProgressChanged += new EventHandler<DecompressEventArgs>(decompress_ProgressChanged);
            decompress.UnzipAbsolut(archivePath, outputPath);
            if (workItem != null)
            {
                workItem.WriteInfo("ready");
            }
            else
            {
                Console.CursorLeft = _cursorLeft;
                Console.Write("ready");
            }
            Thread.CurrentThread.CurrentCulture = cc;
        }

        /// <summary>
        /// Runs with the thread culture set to de-DE. It tries 7z first, and any exception in that
        /// try block, including one from the console writes or MoveUninstaller, leads to a retry as
        /// Zip. It returns true if either attempt succeeds, and it writes error or -1 only when
        /// both fail.
        /// </summary>
        public bool DecompressSingleThread(string archivePath, string outputPath, LORDELIX.ZipLib.General.IInfoWriter workItem)
        {
            bool skip = false;

            // Captured before the switch so that every path can put the caller's culture back.
            var cc = System.Globalization.CultureInfo.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
            string path = System.AppDomain.CurrentDomain.BaseDirectory;

            // The presence of FilesToDelete.dat in the base directory marks this run as an update,
            // which turns on the handling of the uninstaller.
            var isUpdate = LORDELIX.IO.File.Exists(String.Format("{0}{1}FilesToDelete.dat", path, LORDELIX.IO.Path.DirectorySeparatorChar));

            try
            {
                Console.Write(LORDELIX.IO.Path.GetFileName(archivePath) + " ");
                // The number is placed one column after the name and its space; for example,
                // data.7z is 7 characters, so progress starts at column 8.
                _cursorLeft = LORDELIX.IO.Path.GetFileName(archivePath).Length + 1;

                MoveUninstaller(outputPath, isUpdate);

                Decompress_Zip_By_Type(path, LORDELIX.ZipLib.General.CompressionType.SevenZip, archivePath, outputPath, workItem, cc);
                skip = true;

            }
            catch (Exception)
            {
                try
                {
                    Decompress_Zip_By_Type(path, LORDELIX.ZipLib.General.CompressionType.Zip, archivePath, outputPath, workItem, cc);
                    skip = true;

                }
                catch (Exception)
                {
                    if (workItem != null)
                    {
                        workItem.WriteInfo("error");
                    }
                    else
                    {
                        Console.CursorLeft = _cursorLeft;
                        Console.Write("-1");
                    }
                    Thread.CurrentThread.CurrentCulture = cc;
                }
            }
            finally
            {
                // If extraction left an Uninstall.exe in place, the copy that was set aside is
                // deleted; otherwise the copy is moved back. Errors are swallowed, so this cleanup
                // never replaces the result.
                if (isUpdate)
                {
                    var uninstallerPath = String.Format("{0}{1}_global{1}bin{1}Uninstall.exe", outputPath, LORDELIX.IO.Path.DirectorySeparatorChar);
                    if (LORDELIX.IO.File.Exists(uninstallerPath))
                    {
                        try
                        {
                            LORDELIX.IO.File.Delete(uninstallerPath + "_");
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        if (LORDELIX.IO.File.Exists(uninstallerPath + "_"))
                        {
                            try
                            {
                                LORDELIX.IO.File.Move(uninstallerPath + "_", uninstallerPath);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            return skip;
        }

        /// <summary>
        /// Renames the uninstaller with a trailing underscore, so the old copy sits aside during
        /// extraction; if the move fails, extraction still goes ahead.
        /// </summary>
        private static void MoveUninstaller(string outputPath, bool isUpdate)
        {
            if (isUpdate)
            {
                var uninstallerPath = String.Format("{0}{1}_global{1}bin{1}Uninstall.exe", outputPath, LORDELIX.IO.Path.DirectorySeparatorChar);
                if (LORDELIX.IO.File.Exists(uninstallerPath))
                {
                    try
                    {

                        LORDELIX.IO.File.Move(uninstallerPath, uninstallerPath + "_");

                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Progress always goes to the console, even when a workItem is supplied.
        /// </summary>
        private static void decompress_ProgressChanged(object sender, DecompressEventArgs e)
        {
            WriteProgressToConsole(e.Progress);
        }

        private static void WriteProgressToConsole(int result)
        {
            Console.CursorLeft = _cursorLeft;
            Console.Write(result.ToString().PadRight(3, ' '));
        }

        /// <summary>
        /// Calls to this method are removed when the build does not define DEBUG.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        static void WriteDebugMessage(string message)
        {
        }
    }
}
namespace LORDELIX.ZipLib
{
    /// <summary>
    /// Declares loading an archive by path and then fetching ZipEntry items one after another or by
    /// index.
    /// </summary>
    public interface ICompressedIterator
    {
        void Read(string path);

        ZipEntry GetNext();

        ZipEntry this[int key] { get; }
    }

    /// <summary>
    /// The contract that Compress above implements and that ZipCompress uses through LZMA.Compress.
    /// </summary>
    public interface ICompression
    {
        string CommonRootFolder { get; set; }
        bool IgnoreFileExistance { get; set; }
        event EventHandler<CompressEventArgs> ProgressChanged;

        event EventHandler CompressFinished;

        void ZipFolder(string absoluteSource, string absoluteDestination);

        void ZipFiles(string[] files, string absoluteDestination);

        void ZipFile(string fileName, string absoluteDestination);

        Task ZipFolderAsync(string absoluteSource, string absoluteDestination);

        Task ZipFilesAsync(string[] files, string absoluteDestination);
    }

    /// <summary>
    /// The contract for extraction; DecompressComponent calls UnzipAbsolut on LZMA.Decompress and
    /// listens to its ProgressChanged event.
    /// </summary>
    public interface IDecompression
    {
        event EventHandler<DecompressEventArgs> ProgressChanged;
        event EventHandler DecompressFinished;

        void UnzipRelative(string relativePathToArchive, string absoluteDestination);
        void UnzipAbsolut(string absolutePathToArchive, string absoluteDestination);

        Task UnzipAsync(string relativePathToArchive, string absoluteDestination);

        List<Tuple<string, string>> GetZipContent(string absolutePathToArchive);
    }

}
namespace LORDELIX.ZipLib.General
{
    /// <summary>
    /// The aliases share values, so LZMA equals SevenZip, ZIP equals Zip and Unknown equals None,
    /// and comparisons cannot tell them apart.
    /// </summary>
    public enum CompressionType
    {
        None,
        SevenZip,
        Zip,
        LZMA = SevenZip,
        ZIP = Zip,
        Unknown = None,
    }

    /// <summary>
    /// Receives status text: percentages, 99, ready, error or exception messages; the code shown
    /// never checks the returned bool.
    /// </summary>
    public interface IInfoWriter
    {
        bool WriteInfo(string info);
    }
}
