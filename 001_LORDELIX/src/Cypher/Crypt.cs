/*
 * Wraps AES, RSA and per-user data protection behind helpers that take and return strings. The AES
 * pair uses ASCII text, base64 ciphertext and a key supplied by the caller. The RSA methods take
 * keys as XML strings and use a single-byte ANSI encoding between text and bytes. The LocalMachine
 * pair uses the Windows data protection API for the current user, with UTF-8 text and base64
 * output. The AES and LocalMachine methods report a failed conversion by returning an empty string
 * or null; the AES length check and the RSA methods throw instead.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;

namespace LORDELIX.Cypher
{
    public class Crypt
    {
        /// <summary>
        /// The ANSI code page that Encoding.Default is on Windows (1252 for German and English);
        /// Mono's Encoding.Default is UTF-8, which cannot carry the encrypted bytes as a string.
        /// </summary>
        private static readonly Encoding AnsiEncoding = Encoding.Default.IsSingleByte ? Encoding.Default : Encoding.GetEncoding(1252);

        //###########################################################################################
        public static string AESEncrypt(string cipher_text, string pass, string iv = "poiuztgdewahvdly")
        {
            AesCryptoServiceProvider myAes = new AesCryptoServiceProvider();

            // The lengths count characters, and ASCII gives one byte each. A 32-character pass is
            // therefore a 256-bit key and a 16-character iv fills one AES block; any other length
            // throws before the try.
            if ((pass.Length == 32) && (iv.Length == 16))
            {
                myAes.Key = Encoding.ASCII.GetBytes(pass);
                myAes.IV = Encoding.ASCII.GetBytes(iv);
            }
            else
                throw new Exception("The lenght of the password must be 32 and the lenght of the iv must be 16.");

            byte[] crypt_char = new Byte[0];

            try
            {
                // Non-ASCII characters become '?' here, so only ASCII text survives a round trip.
                // With the default CBC mode and PKCS7 padding, 5 bytes pad to 16, which gives a
                // 24-character base64 result.
                byte[] plainMessage = Encoding.ASCII.GetBytes(cipher_text);
                ICryptoTransform encryptor = myAes.CreateEncryptor();
                crypt_char = encryptor.TransformFinalBlock(plainMessage, 0, plainMessage.Length);
                return Convert.ToBase64String(crypt_char);

            }
            catch (Exception)
            {

            }
            // Any failure inside the try is swallowed and reported as an empty string.
            return "";
        }

        //###########################################################################################
        public static string AESDecrypt(string encryptedString, string pass, string iv = "poiuztgdewahvdly")
        {
            AesCryptoServiceProvider myAes = new AesCryptoServiceProvider();
            if ((pass.Length == 32) && (iv.Length == 16))
            {
                myAes.Key = Encoding.ASCII.GetBytes(pass);
                myAes.IV = Encoding.ASCII.GetBytes(iv);
            }
            else
                throw new Exception("The lenght of the password must be 32 and the lenght of the iv must be 16.");

            ICryptoTransform decryptor = myAes.CreateDecryptor();

            try
            {

                // Invalid base64 or a padding error ends in the catch and gives an empty string.
                byte[] encryptedClassArray = Convert.FromBase64String(encryptedString);
                byte[] decrypted = decryptor.TransformFinalBlock(encryptedClassArray, 0, encryptedClassArray.Length);
                return Encoding.ASCII.GetString(decrypted);
            }
            catch (Exception)
            {
            }
            return "";
        }

        //###########################################################################################
        public static string RSAEncryptToString(string encryptionString, string publicKey)
        {
            var encryptedBytes = RSAEncrypt(encryptionString, publicKey);
            // Each encrypted byte becomes one character of the single-byte encoding.
            // RSADecrypt(string) turns it back into bytes with the same encoding.
            return AnsiEncoding.GetString(encryptedBytes);
        }

        //###########################################################################################
        public static byte[] RSAEncrypt(string encryptionString, string publicKey)
        {

            byte[] bytesToBeEncrypted = AnsiEncoding.GetBytes(encryptionString);
            byte[] encryptedBytes;
            CspParameters cp = new CspParameters();
            cp.KeyContainerName = "two";
            using (var provider = new RSACryptoServiceProvider(cp))
            {
                // FromXmlString loads the given public key into the provider, which is all Encrypt
                // needs.
                provider.FromXmlString(publicKey);
                // fOAEP false selects PKCS#1 v1.5 padding. This limits the input to the key size
                // in bytes minus 11, for example 245 bytes for a 2048-bit key; longer input
                // throws.
                encryptedBytes = provider.Encrypt(bytesToBeEncrypted, false);
            }

            return encryptedBytes;
        }
        //###########################################################################################
        public static string RSADecrypt(string decryptString, string privateKey)
        {
            // The string must carry the ciphertext as one character per byte, as
            // RSAEncryptToString produces it.
            byte[] bytesToBeEncrypted = AnsiEncoding.GetBytes(decryptString);
            return RSADecrypt(bytesToBeEncrypted, privateKey);

        }
        //###########################################################################################
        public static string RSADecrypt(byte[] dataToEncrypt, string privateKey)
        {
            byte[] decryptBytes;

            CspParameters cp = new CspParameters();
            cp.KeyContainerName = "three";
            using (var provider = new RSACryptoServiceProvider(cp))
            {
                // The XML must include the private key parts. Decrypt also uses PKCS#1 v1.5
                // padding to match RSAEncrypt.
                provider.FromXmlString(privateKey);
                decryptBytes = provider.Decrypt(dataToEncrypt, false);
            }
            // The decrypted bytes are read with the same ANSI encoding that RSAEncrypt used to
            // turn the plaintext into bytes.
            return AnsiEncoding.GetString(decryptBytes);
        }

        //#######################################################################
        public static string LocalMachineDeCrypt(string text)
        {
            try
            {
                byte[] base64decoded = Convert.FromBase64String(text);
                // CurrentUser scope means only the Windows user account that protected the data
                // can unprotect it. No extra entropy is used, so it must also be null when
                // protecting.
                byte[] encrypted = ProtectedData.Unprotect(base64decoded, null,
                                      DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(encrypted);
            }
            catch
            {
                // Null input, invalid base64 or data protected by another user all give null here.
                return null;
            }
        }

        //#######################################################################
        public static string LocalMachineEncrypt(string text)
        {
            try
            {
                // A null text throws here and is reported as null, like any protection failure.
                var textarray = Encoding.UTF8.GetBytes(text);
                byte[] encrypted = ProtectedData.Protect(textarray, null,
                                          DataProtectionScope.CurrentUser);
                return Convert.ToBase64String(encrypted);
            }
            catch
            {
                return null;
            }
        }

    }
    //#######################################################################

}
