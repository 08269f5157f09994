#region

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

#endregion

namespace LORDELIX.Opus.Nucleus.Tools
{
    public class FileCheckSum
    {
        /// <summary>
        /// Used as the FileStream buffer size: 1048576 = 1024 × 1024 bytes.
        /// </summary>
        private static readonly int _iBufferSize = 1048576; // read in 1 MB chunks

        public enum CheckSumType:int
        {
            MD5 = 0,
            SHA1 = 1,
            SHA256 = 2
        }

        /// <summary>
        /// Returns the SHA-256 digest as uppercase hex. BitConverter yields "AB-01-…", and removing
        /// the dashes leaves 64 characters for the 32 bytes. The MD5 and SHA-1 methods produce
        /// lowercase hex instead.
        /// </summary>
        public static string GetCheckSum(string file)
        {
            if (File.Exists(file) == false)
                return null;

            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, _iBufferSize))
            {
                var sha = new SHA256Managed();
                var checkSum = sha.ComputeHash(fs);
                return BitConverter.ToString(checkSum).Replace("-", String.Empty);
            }
        }

        public static string GetCheckSum_MD5(string file)
        {
            using (var md5 = MD5.Create())
            {
                if (File.Exists(file) == false)
                    return null;

                StringBuilder checkSum = new StringBuilder();
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, _iBufferSize))
                {
                    // "x2" writes two hex digits per byte, so the 16-byte MD5 digest becomes 32
                    // characters.
                    foreach (byte b in md5.ComputeHash(fs))
                        checkSum.Append(b.ToString("x2").ToLower());
                    fs.Close();
                }

                return checkSum.ToString();
            }
        }

        public static string GetCheckSum_SHA1(string file)
        {
            using (var sha1 = SHA1.Create())
            {
                if (File.Exists(file) == false)
                    return null;

                StringBuilder checkSum = new StringBuilder();
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, _iBufferSize))
                {
                    // The 20-byte SHA-1 digest becomes 40 lowercase hex characters.
                    foreach (byte b in sha1.ComputeHash(fs))
                        checkSum.Append(b.ToString("x2").ToLower());
                    fs.Close();
                }

                return checkSum.ToString();
            }
        }

        public static string GetCheckSum(string file, CheckSumType ccType)
        {
            switch (ccType)
            {
                case CheckSumType.MD5:
                    return GetCheckSum_MD5(file);
                case CheckSumType.SHA1:
                    return GetCheckSum_SHA1(file);
                case CheckSumType.SHA256:
                    return GetCheckSum(file);
                // Reached only for an int cast to CheckSumType that matches none of the three
                // members.
                default:
                    return null;
            }
        }

        static object _FileLock = new object();
        public static string TryGetCachedCheckSum(string sFile, CheckSumType ccType)
        {
            // For example, "data.bin" with SHA1 gives the cache file name "data.bin.SHA1.crc".
            string sCachFile = String.Format("{0}.{1}.crc", sFile, ccType.ToString());
            string sReturn = null;

            try
            {
                // The cache is used only when it is strictly newer than the source. Any error
                // while checking or reading it is swallowed, and the code falls through to
                // recompute.
                if (System.IO.File.Exists(sCachFile) && System.IO.File.GetLastWriteTime(sFile) < System.IO.File.GetLastWriteTime(sCachFile))
                {
                    return System.IO.File.ReadAllText(sCachFile);
                }
            }
            catch (Exception)
            {
            }

            sReturn = GetCheckSum(sFile, ccType);

            // The lock serializes cache writes within this process. Deleting before appending
            // leaves the file holding only the new checksum.
            lock (_FileLock)
            {
                try
                {
                    System.IO.File.Delete(sCachFile);
                    System.IO.File.AppendAllText(sCachFile, sReturn);
                }
                catch (Exception)
                {
                    System.IO.File.Delete(sCachFile);
                }
            }

            return sReturn;
        }
    }
}
