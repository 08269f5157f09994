/*
 * Provides password-based Triple DES encryption of UTF-8 text and hex digests of strings, with the
 * hash algorithm chosen by the nested HashAlgorithm enum. EncryptMessage and DecryptMessage derive
 * a 16-byte key by hashing the password, use a fixed IV of eight zero bytes and exchange
 * ciphertext as base64. Both sides must therefore use the same password and the same algorithm.
 * GetHashFromString reuses the same ComputeHash helper. Every public method turns any exception
 * into a null result.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;


namespace LORDELIX.Cypher
{
    //#######################################################################
    public class Hash
    {
        //#######################################################################
        public enum HashAlgorithm
        {
            MD5 = 0,
            SHA1 = 1,
            SHA256 = 2,
            SHA512 = 3
        }

        //#######################################################################
        public static string EncryptMessage(string message, string pwd, HashAlgorithm hashAlg = HashAlgorithm.MD5)
        {
            try
            {
                var mEncriptor = new TripleDESCryptoServiceProvider();
                mEncriptor.IV = new byte[8];
                // A 16-byte key selects two-key Triple DES. The key depends only on the password
                // and the algorithm.
                mEncriptor.Key = CryptDeriveKey(pwd, hashAlg);
                // The capacity is only an initial size; the stream grows as needed.
                MemoryStream encripted = new MemoryStream(message.Length * 2);
                var enc = new CryptoStream(encripted, mEncriptor.CreateEncryptor(), CryptoStreamMode.Write);
                byte[] raw = Encoding.UTF8.GetBytes(message);
                enc.Write(raw, 0, raw.Length);
                // FlushFinalBlock writes the padded last block. With the default PKCS7 padding, 3
                // bytes of UTF-8 become 8 bytes, which is 12 base64 characters.
                enc.FlushFinalBlock();
                // The stream is read back before enc.Close, because closing the CryptoStream also
                // closes the MemoryStream beneath it.
                byte[] Result = new byte[encripted.Length];
                encripted.Position = 0;
                encripted.Read(Result, 0, (System.Int32)encripted.Length);
                enc.Close();
                return Convert.ToBase64String(Result);
            }
            catch
            {
                return null;
            }
        }

        //#######################################################################
        public static string DecryptMessage(string encryptedBase64, string password, HashAlgorithm hashAlg)
        {
            try
            {
                var mEncriptor = new TripleDESCryptoServiceProvider();
                mEncriptor.IV = new byte[8];
                // hashAlg has no default here and must match the one used by EncryptMessage, or a
                // different key is derived.
                mEncriptor.Key = CryptDeriveKey(password, hashAlg);
                byte[] rawBytes = Convert.FromBase64String(encryptedBase64);
                // The base64 text is longer than the bytes it decodes to, so this initial capacity
                // is always enough.
                MemoryStream decripted = new MemoryStream(encryptedBase64.Length);
                var dec = new CryptoStream(decripted, mEncriptor.CreateDecryptor(), CryptoStreamMode.Write);
                dec.Write(rawBytes, 0, rawBytes.Length);
                // A padding mismatch throws here and ends as null.
                dec.FlushFinalBlock();
                byte[] Result = new byte[decripted.Length];
                decripted.Position = 0;
                decripted.Read(Result, 0, (System.Int32)decripted.Length);
                dec.Close();
                return Encoding.UTF8.GetString(Result);
            }
            catch
            {
                return null;
            }
        }

        //#######################################################################
        /// <summary>
        /// The 128-bit RC2 key that PasswordDeriveBytes.CryptDeriveKey("RC2", hash, 128, iv) gets
        /// from CAPI: the first 16 bytes of the hash of the UTF-8 password (salt and IV take no
        /// part). Mono's CryptDeriveKey throws, so it is computed here.
        /// </summary>
        private static byte[] CryptDeriveKey(string password, HashAlgorithm hashAlg)
        {
            byte[] key = new byte[16];
            // Each enum member yields a hash of at least 16 bytes (MD5 16, SHA1 20, SHA256 32,
            // SHA512 64), so the copy never runs short.
            Array.Copy(ComputeHash(new UTF8Encoding(false).GetBytes(password), hashAlg), key, key.Length);
            return key;
        }

        private static byte[] ComputeHash(byte[] data, HashAlgorithm hashAlg)
        {
            // The type is fully qualified because the nested HashAlgorithm enum hides the library
            // class. The enum member's name, such as SHA256, is passed as the algorithm name.
            using (var algorithm = System.Security.Cryptography.HashAlgorithm.Create(hashAlg.ToString()))
                return algorithm.ComputeHash(data);
        }

        //#######################################################################
        public static string GetHashFromString(string s, HashAlgorithm hashAlg)
        {
            try
            {
                // As FormsAuthentication.HashPasswordForStoringInConfigFile: hex (upper case) of the
                // hash of the UTF-8 bytes; Mono's knows only MD5 and SHA1.
                return BitConverter.ToString(ComputeHash(Encoding.UTF8.GetBytes(s), hashAlg)).Replace("-", "");
            }
            catch
            {
                // A null string throws in GetBytes and is returned as null.
                return null;
            }
        }

    }
}
