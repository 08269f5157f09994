/*
 * Packs lists of files into one archive through the ZipLib compressor, using either ZIP or LZMA
 * format. The format is fixed when the object is built, and the archive extension is derived from
 * it at the same time. The array overloads of CreateZip check their input, then send the work to
 * an on-disk or an in-RAM helper, and turn any exception into false. A root folder stored by
 * SetCommonRootFolder is handed to the compressor only on the on-disk path. The dictionary
 * overload always packs as LZMA. FilesInDirectory supplies full paths of one directory's top-level
 * files.
 */
using System.Collections.Generic;
using System.IO;

namespace LORDELIX.Opus.Nucleus.Zip
{
    /// <summary>
    /// Comprimierungsuklasse
    /// </summary>
    public class Compress
    {
        /// <summary>
        /// Type der Zip Comperssion aus der LZMA.DLL
        /// </summary>
        public LORDELIX.ZipLib.General.CompressionType CompressType { get; private set; }

        /// <summary>
        /// Aus welchem ROot soll ich Pressen
        /// </summary>
        string m_CommonRootFolder = "";

        public string ZipfileExtension { get; private set; }

        /// <summary>
        /// Comprimierung mit dem LZMA Format
        /// </summary>
        public Compress()
        {
            CompressType = LORDELIX.ZipLib.General.CompressionType.LZMA;
            LORDELIX.ZipLib.General.ZipExtension ze = new LORDELIX.ZipLib.General.ZipExtension();
            ZipfileExtension = ze.GetExtension(CompressType);
        }

        /// <summary>
        /// Comprimierung nach gewünsch.
        /// </summary>
        /// <param name="useZip">falls false==> LZMA</param>
        public Compress(bool useZip)
        {
            if (useZip)
            {
                CompressType = LORDELIX.ZipLib.General.CompressionType.ZIP;
            }
            else
            {
                CompressType = LORDELIX.ZipLib.General.CompressionType.LZMA;
            }

            LORDELIX.ZipLib.General.ZipExtension ze = new LORDELIX.ZipLib.General.ZipExtension();
            ZipfileExtension = ze.GetExtension(CompressType);
        }

        /// <summary>
        /// Definiert das Root Verzeichnis auf dem die Filenamen basieren
        /// </summary>
        /// <param name="sCommonRootFolder">absoulte FilePath</param>
        public void SetCommonRootFolder(string sCommonRootFolder)
        {
            m_CommonRootFolder = sCommonRootFolder;
        }
        /// <summary>
        /// Passes a single false flag, so this overload always takes the on-disk path.
        /// </summary>
        public bool CreateZip(string[] files, string archivePath)
        {
            return CreateZip(files, archivePath, new bool[] { false });
        }
        /// <summary>
        /// Only the first flag counts. An empty params array leaves bGenRam false, so the call goes
        /// to the on-disk path.
        /// </summary>
        public bool CreateZip(string[] files, string archivePath, params bool[] generateInRAM)
        {
            bool bGenRam = false;

            // Empty input counts as success: no files, or a null or empty archive path, returns
            // true without packing. A null files array throws here, because Length is read before
            // the try.
            if (files.Length == 0 ||
                string.IsNullOrEmpty(archivePath))
            {
                return true; // es gibt nichts zu packen, also OK
            }
            if (generateInRAM.Length > 0)
            {
                bGenRam = generateInRAM[0];
            }


            bool bRet = false;
            // Every exception from either helper is swallowed here, so callers only ever see true
            // or false.
            try
            {
                if (bGenRam)
                {
                    bRet = CreateInRam(files, archivePath);
                }
                else
                {
                    bRet = CreateOnDisk(files, archivePath);
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        private bool CreateOnDisk(string[] files, string archivePath)
        {
            bool bReturn = false;

            LORDELIX.ZipLib.ICompression compression = new LORDELIX.ZipLib.LZMA.Compress(this.CompressType, true);
            // Only a non-empty root is copied, so an empty field leaves the compressor's
            // CommonRootFolder as it was. The in-RAM helper does not set it at all.
            if (!string.IsNullOrEmpty(m_CommonRootFolder))
            {
                compression.CommonRootFolder = m_CommonRootFolder;
            }
            try
            {
                compression.ZipFiles(files, archivePath);
                bReturn = true;
            }
            catch (System.Exception)
            {
                bReturn = false;
                // The rethrown exception is caught by CreateZip, which reports it as false.
                throw;
            }
            return bReturn;
        }

        private bool CreateInRam(string[] files, string archivePath)
        {
            bool bReturn = false;

            LORDELIX.ZipLib.ICompression compression = new LORDELIX.ZipLib.LZMA.Compress(this.CompressType, true);
            try
            {
                compression.ZipFiles(files, archivePath);
                bReturn = true;
            }
            catch (System.Exception)
            {
                // The in-RAM helper swallows the exception itself rather than rethrowing it.
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Function to compress a file or multiple files using 7zip
        /// 
        /// files      - all files with absolute path
        /// archivePath  - absolute path and filename where compressed file should be created
        /// </summary>
        public bool CreateZip(Dictionary<string, string> files, string archivePath)
        {
            bool bReturn = false;
            // Unlike the array overloads, empty or null input gives false here, not true.
            if (files == null || files.Count <= 0 || archivePath == null)
            {
                return bReturn;
            }

            LORDELIX.ZipLib.ICompression compression = new LORDELIX.ZipLib.LZMA.Compress(LORDELIX.ZipLib.General.CompressionType.LZMA, true);
            try
            {
                // Only the dictionary keys are used, as the file list; the values are ignored. The
                // type is fixed at LZMA, whatever CompressType holds.
                compression.ZipFiles(new List<string>(files.Keys).ToArray(), archivePath);
                bReturn = true;
            }
            catch (System.Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }

        public string[] FilesInDirectory(string dirPath)
        {
            // Lists only the top-level files, because GetFiles with no search option does not
            // descend into subfolders. A missing directory throws DirectoryNotFoundException.
            DirectoryInfo dir = new DirectoryInfo(dirPath);
            var files = dir.GetFiles();

            // An empty directory yields null rather than a zero-length array, so callers must
            // check for null.
            if (files.Length == 0)
            {
                return null;
            }
            string[] sFilenames = new string[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                sFilenames[i] = files[i].FullName;
            }
            return sFilenames;
        }
    }
}
