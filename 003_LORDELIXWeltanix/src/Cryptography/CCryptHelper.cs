using System;
using System.Text;

namespace LORDELIX.Weltanix.Cryptography
{
    public class CCryptHelper
    {
        /// <summary>
        /// mit DES verschluesseln
        /// </summary>
        /// <param name="sPlainString">Klartext</param>
        /// <param name="sPass">Passwort</param>
        /// <returns>verschluesselter String Base64 codiert</returns>
        public static string  EncryptStringDES(string sPlainString, string sPass)
        {
            // Encryption and decryption must use the same key derivation and IV, otherwise the
            // output cannot be decrypted. The 16-byte MD5 value makes this two-key Triple DES.
            System.Security.Cryptography.TripleDESCryptoServiceProvider dtCSP = new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            //Requires an initialization vector, so we set 
            //       the IV to an 8-byte array filled with nulls
            dtCSP.IV = new byte[8];

            //Derive the secret key from the passphrase: the 128-bit key CryptDeriveKey("RC2", "MD5", 128, iv)
            //       gets from CAPI is the MD5 of the UTF-8 passphrase (as 001's Hash; Mono's CryptDeriveKey throws)
            dtCSP.Key = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(sPass));

            //Encrypt the string
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(sPlainString.Length * 2);
            System.Security.Cryptography.CryptoStream encryptor =
               new System.Security.Cryptography.CryptoStream(memStream,dtCSP.CreateEncryptor(), 
                    System.Security.Cryptography.CryptoStreamMode.Write);

            // Padding always adds bytes. An empty string yields one 8-byte block, i.e. 12 Base64
            // characters, and 10 UTF-8 bytes give 16.
            byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(sPlainString);

            encryptor.Write(plainBytes, 0, plainBytes.Length);
            encryptor.FlushFinalBlock();

            //Reset the Position of the Stream
            byte[] binaryData = new byte[memStream.Length];
            memStream.Position = 0;
            // Must be read before Close, since closing the CryptoStream also closes memStream.
            memStream.Read(binaryData, 0, (int)memStream.Length);
            encryptor.Close();

            // und Ihn per Base64 codieren
            return System.Convert.ToBase64String(binaryData);
        }
        /// <summary>
        /// DES zu entschluesseln
        /// </summary>
        /// <param name="sEncryptedBase64">verschluesselter String</param>
        /// <param name="sPass">Passwort</param>
        /// <returns></returns>
        public static string DecryptStringDES(string sEncryptedBase64, string sPass)
        {
            System.Security.Cryptography.TripleDESCryptoServiceProvider dtCSP = new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            //Requires an initialization vector, so we set 
            //       the IV to an 8-byte array filled with nulls
            dtCSP.IV = new byte[8];

            //Derive the secret key from the passphrase: the 128-bit key CryptDeriveKey("RC2", "MD5", 128, iv)
            //       gets from CAPI is the MD5 of the UTF-8 passphrase (as 001's Hash; Mono's CryptDeriveKey throws)
            dtCSP.Key = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(sPass));

            // Packe es aus
            byte[] binaryData = System.Convert.FromBase64String(sEncryptedBase64);

            //Decrypt the binary data into memory
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(sEncryptedBase64.Length);
            System.Security.Cryptography.CryptoStream encryptor =
               new System.Security.Cryptography.CryptoStream(memStream, dtCSP.CreateDecryptor(), 
                 System.Security.Cryptography.CryptoStreamMode.Write);

            encryptor.Write(binaryData, 0, binaryData.Length);
            // With a wrong password, the padding check here usually throws CryptographicException.
            // Malformed Base64 already throws earlier, in FromBase64String.
            encryptor.FlushFinalBlock();

            //Decrypt the memStream.ToArray as the string
            byte[] plainBytes = new byte[memStream.Length];
            memStream.Position = 0;
            memStream.Read(plainBytes, 0, (int)memStream.Length);
            encryptor.Close();

            return System.Text.Encoding.UTF8.GetString(plainBytes);
        }


    }

}
