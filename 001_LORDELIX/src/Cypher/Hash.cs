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
            SHA256 = 2
        }

        //#######################################################################
        public static string EncryptMessage(string message, string pwd, HashAlgorithm hashAlg)
        {
            try
            {
                var mEncriptor = new TripleDESCryptoServiceProvider();
                mEncriptor.IV = new byte[8];
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(pwd, new byte[0]);
                mEncriptor.Key = pdb.CryptDeriveKey("RC2", hashAlg.ToString(), 128, new byte[8]);
                MemoryStream encripted = new MemoryStream(message.Length * 2);
                var enc = new CryptoStream(encripted, mEncriptor.CreateEncryptor(), CryptoStreamMode.Write);
                byte[] raw = Encoding.UTF8.GetBytes(message);
                enc.Write(raw, 0, raw.Length);
                enc.FlushFinalBlock();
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
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[0]);
                mEncriptor.Key = pdb.CryptDeriveKey("RC2", hashAlg.ToString(), 128, new byte[8]);
                byte[] rawBytes = Convert.FromBase64String(encryptedBase64);
                MemoryStream decripted = new MemoryStream(encryptedBase64.Length);
                var dec = new CryptoStream(decripted, mEncriptor.CreateDecryptor(), CryptoStreamMode.Write);
                dec.Write(rawBytes, 0, rawBytes.Length);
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
        public static string GetHashFromString(string s, HashAlgorithm hashAlg)
        {
            try
            {
                return FormsAuthentication.HashPasswordForStoringInConfigFile(s, hashAlg.ToString());
            }
            catch
            {
                return null;
            }
        }

    }
}
