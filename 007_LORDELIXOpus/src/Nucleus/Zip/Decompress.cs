/*
 * Unpacks archives, or lists what they contain, through the ZipLib decompressor backed by 7z.dll.
 * Extraction first guesses the format from the file's first two bytes. If that attempt throws, it
 * retries as ZIP and then as LZMA, and it reports failure only when all three attempts fail. A new
 * decompressor is made for each attempt. The listing overload always opens the archive as ZIP and
 * turns the entry pairs into a two-column array.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LORDELIX.Opus.Nucleus.Zip
{
    /// <summary>
    /// Klasse um Zip-Files zu decompressen
    /// </summary>
    public class Decompress
    {
        /// <summary>
        /// Wraps the three-argument overload, drops the error text and returns the same result.
        /// </summary>
        public static bool ReadZip(string archivePath, string outputPath)
        {
            string error;
            var ret = ReadZip(archivePath, outputPath, out error);

            if (!ret)
            {
                return ret;
            }

            return true;
        }
        

        /// <summary>
        /// On success sError stays empty. When all three attempts fail, the message joins only the
        /// auto-detect and ZIP exception texts; the LZMA attempt's exception is not included.
        /// </summary>
        public static bool ReadZip(string archivePath, string outputPath, out string sError)
        {
            sError = string.Empty;
            try
            {
                // When detection gives Unknown, that value is still passed on. Only a thrown
                // exception starts the ZIP and LZMA fallbacks.
                ReadZipWithType(archivePath, outputPath, GetCompressionType(archivePath));
            }
            catch (System.Exception exAutoDetect)
            {
                try
                {
                    ReadZipWithType(archivePath, outputPath, LORDELIX.ZipLib.General.CompressionType.ZIP);
                }
                catch (System.Exception exZip)
                {
                    try
                    {
                        ReadZipWithType(archivePath, outputPath, LORDELIX.ZipLib.General.CompressionType.LZMA);
                    }
                    catch (System.Exception)
                    {
                        sError = string.Format("Zip Exception: {0}{1}7Zip Exception: {2}", exAutoDetect.Message, Environment.NewLine, exZip.Message);
                        return false;
                    }
                }
            }

            return true;
        }

        private static LORDELIX.ZipLib.General.CompressionType GetCompressionType(string archivePath)
        {
            byte[] peek = new byte[2];

            try
            {
                using (FileStream fs = new FileStream(archivePath, FileMode.Open, FileAccess.Read))
                {
                    var l = fs.Read(peek, 0, peek.Length);
                    fs.Close();

                    // A file shorter than two bytes cannot be classified and yields Unknown.
                    if (l != peek.Length)
                    {
                        return LORDELIX.ZipLib.General.CompressionType.Unknown;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Only access denial maps to Unknown here. A missing file or another IO error
                // throws out to ReadZip, which then runs the fallbacks.
                return LORDELIX.ZipLib.General.CompressionType.Unknown;
            }

            // Each byte is compared with a char: a file starting with "7z" is read as LZMA, one
            // starting with "PK" as ZIP, and anything else is Unknown.
            if (peek[0] == '7' && peek[1] == 'z')
            {
                return LORDELIX.ZipLib.General.CompressionType.LZMA;
            }
            else if (peek[0] == 'P' && peek[1] == 'K')
            {
                return LORDELIX.ZipLib.General.CompressionType.ZIP;
            }
            return LORDELIX.ZipLib.General.CompressionType.Unknown;
        }

        private static void ReadZipWithType(string archivePath, string outputPath, LORDELIX.ZipLib.General.CompressionType compression)
        {
            LORDELIX.ZipLib.IDecompression decompression = new LORDELIX.ZipLib.LZMA.Decompress("7z.dll", compression, true);
            decompression.UnzipAbsolut(archivePath, outputPath);
        }

        public static string[,] ReadZip(string archivePath)
        {
            List<Tuple<string, string>> ColorUnzippath = null;
            try
            {
                LORDELIX.ZipLib.IDecompression decompression = new LORDELIX.ZipLib.LZMA.Decompress("7z.dll", LORDELIX.ZipLib.General.CompressionType.ZIP, false);
                ColorUnzippath = decompression.GetZipContent(archivePath);
            }
            catch
            { throw; }


            string[,] returnString = null;
            // Each Item1/Item2 pair becomes row i, columns 0 and 1; for example, three entries
            // give a 3×2 array. An empty listing returns null, not an empty array.
            if (ColorUnzippath.Count > 0)
            {
                returnString = new string[ColorUnzippath.Count, 2];
                for (int i = 0; i < ColorUnzippath.Count; i++)
                {
                    returnString[i, 0] = ColorUnzippath[i].Item1;
                    returnString[i, 1] = ColorUnzippath[i].Item2;
                }
            }

            return returnString;
        }
    }
}
