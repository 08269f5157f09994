/*
 * Signs and verifies strings with RSA over SHA-1. Messages are encoded as UTF-8 and signatures are
 * exchanged as Base64. SignData and VerifyData use the managed RSACryptoServiceProvider with
 * RSAParameters. VerifyDataEx performs the same check through the native CryptoAPI functions
 * declared below: it takes the public key as XML with Modulus and Exponent elements and turns it
 * into a key blob. The two structs only serve to size that blob's buffer.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO ;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

using LORDELIX.Logging;

namespace LORDELIX.Weltanix.Cryptography
{
    public class CRSASignature {

        /// <summary>
        /// Mirrors the blob header that VerifyDataEx writes field by field: two bytes, a ushort and
        /// a uint, 8 bytes by Marshal.SizeOf.
        /// </summary>
        public struct PUBLICKEYSTRUC
        {
            public byte bType;
            public byte bVersion;
            public ushort reserved;
            public UInt32 aiKeyAlg;
        }

        /// <summary>
        /// Mirrors the three uint fields written after the header, 12 bytes by Marshal.SizeOf.
        /// </summary>
        public struct RSAPUBKEY
        {
            public UInt32 magic;
            public UInt32 bitlen;
            public UInt32 pubexp;
        }

        /// <summary>
        /// Each of these functions returns false on failure. SetLastError lets VerifyDataEx fetch
        /// the code through Marshal.GetLastWin32Error and wrap it in a Win32Exception.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags); 
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptCreateHash(IntPtr hProv, uint Algid, IntPtr hKey, uint dwFlags, ref IntPtr phHash);
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptSetHashParam(IntPtr hHash, uint dwParam, byte [] pbData, uint dwFlags);
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptImportKey(IntPtr hProv , byte [] pbData, Int32 dwDataLen, IntPtr hPubKey, uint dwFlags, ref IntPtr phKey );

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CryptVerifySignature(IntPtr hHash, byte [] pbSignature, Int32 dwSigLen, IntPtr hPubKey, string sDescription, uint dwFlags);
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptDestroyKey(IntPtr hKey);
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptDestroyHash(IntPtr hHash);
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

        /// <summary>
        /// Returns null after printing the message when import or signing throws a
        /// CryptographicException; other exception types reach the caller.
        /// </summary>
        public static string SignData(string message, RSAParameters privateKey)
        {
            byte[] bytesToSign;
            
            // Create a UTF8Encoding to convert between byte array and string.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                UTF8Encoding ByteConverter = new UTF8Encoding();
                // Create byte arrays to hold original, encrypted, and decrypted data.
                byte[] originalData = ByteConverter.GetBytes(message);

                try
                {
                    // Import the private key used for signing the message
                    rsa.ImportParameters(privateKey);

                    // Sign the data, using SHA1 as the hashing algorithm 
                    bytesToSign = rsa.SignData(originalData, CryptoConfig.MapNameToOID("SHA1"));
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine(e.Message);

                    return null;
                }
                finally
                {
                    // Runs on success and failure alike, so the imported private key is not kept
                    // in a provider key container when the object is disposed.
                    rsa.PersistKeyInCsp = false;
                }
            }
            //return the signature as a base64 encoded string
            return Convert.ToBase64String(bytesToSign);
        }
        /// <summary>
        /// Any exception, including malformed Base64 in signedMessage or bad key parameters, is
        /// printed and yields false.
        /// </summary>
        public static bool VerifyData(string originalMessage, string signedMessage, RSAParameters publicKey)
        {
            bool success = false;
            CspParameters cspParams = new CspParameters();
            using (RSACryptoServiceProvider rsaAlg = new RSACryptoServiceProvider(cspParams))
            {
                try
                {
                    // Create byte arrays to hold original, encrypted, and decrypted data.
                    UTF8Encoding ByteConverter = new UTF8Encoding();
                    byte[] originalData = ByteConverter.GetBytes(originalMessage);
                    byte[] signedData = Convert.FromBase64String(signedMessage);

                    //Import the public key used to verify the signature
                    rsaAlg.ImportParameters(publicKey);

                    // Verify the data using the signature, with SHA1 as the hashing algorithm.
                    success = rsaAlg.VerifyData(originalData, CryptoConfig.MapNameToOID("SHA1"), signedData);

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    rsaAlg.PersistKeyInCsp = false;
                }
            }

            return success;
        }
        /// <summary>
        /// Returns true only when CryptVerifySignature accepts the signature. Any failure on the
        /// way is logged, shown in a MessageBox and yields false.
        /// </summary>
        public static bool VerifyDataEx(string sOriginalMessage, string sSignedMessage, string sPublicKey)
        {
            byte[] bMessage, bSignature, bModulus, bExponent, key ;
            IntPtr hProv, hHash, hKey;
            string messageText;
            uint dwProvType, dwFlags;

            bool bResult = false;
            hProv = IntPtr.Zero;
            hHash = IntPtr.Zero ;
            hKey = IntPtr.Zero;

            try
            {
                hProv = IntPtr.Zero;
                messageText = null;
                dwProvType = 1;
                dwFlags = 0xF0000000; // CRYPT_VERIFYCONTEXT;
                // A verify-only context needs no key container because only a public key is
                // imported.
                if (!CryptAcquireContext(ref hProv, messageText, null, dwProvType, dwFlags))
                {
                    throw new Exception("CryptAcquireContext error", new Win32Exception(Marshal.GetLastWin32Error()));
                }

                hHash = IntPtr.Zero;
                if (!CryptCreateHash(hProv, 0x8004, IntPtr.Zero, 0, ref hHash)) // 0x8004  CALG_SHA1
                {
                    throw new Exception("CryptCreateHash error", new Win32Exception(Marshal.GetLastWin32Error()));
                }

                UTF8Encoding ByteConverter = new UTF8Encoding();
                bMessage = ByteConverter.GetBytes(sOriginalMessage);
                // The SHA-1 digest is computed in managed code and handed to the native hash
                // object. That object was created for SHA-1, so the two must agree or verification
                // fails.
                bMessage = SHA1.Create().ComputeHash(bMessage);

                if (!(CryptSetHashParam(hHash, 0x0002, bMessage, 0)))
                {
                    throw new Exception("CryptSetHashParam error", new Win32Exception(Marshal.GetLastWin32Error()));
                }

                // Parse Public key
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(sPublicKey);
                // If either element is missing, Item(0) is null and the InnerText access throws,
                // which the catch turns into false.
                bModulus = Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus").Item(0).InnerText);
                bExponent = Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent").Item(0).InnerText);

                // Capacity is 8 + 12 + the modulus length, e.g. 276 bytes for a 256-byte modulus.
                MemoryStream ms = new MemoryStream(Marshal.SizeOf(typeof(PUBLICKEYSTRUC)) + Marshal.SizeOf(typeof(RSAPUBKEY)) + bModulus.Length);
                BinaryWriter bw = new BinaryWriter(ms);
                // Writes the header and the key fields in struct order. The bit length is the
                // modulus byte count times 8, e.g. 256 bytes gives 2048.
                bw.Write((byte)6);
                bw.Write((byte)2);
                bw.Write((ushort)0);
                bw.Write((uint)0x00002400);
                bw.Write((uint)0x31415352);
                bw.Write((uint)(bModulus.Length * 8));
                // The exponent goes into a 4-byte slot that is read little-endian. For example
                // {1,0,1} becomes {1,0,1,0}, i.e. 0x00010001 = 65537. An exponent longer than 4
                // bytes makes Array.Copy throw.
                byte[] ex = new byte[Marshal.SizeOf(typeof(uint))];
                Array.Copy(bExponent, 0, ex, 0, bExponent.Length);
                bw.Write(ex);
                // The XML modulus is big-endian while the blob expects little-endian, hence the
                // reversal.
                Array.Reverse(bModulus);
                bw.Write(bModulus);
                key = ms.ToArray();

                if (!(CryptImportKey(hProv, key, key.Length, IntPtr.Zero, 0, ref hKey)))
                {
                    throw new Exception("CryptImportKey error", new Win32Exception(Marshal.GetLastWin32Error()));
                }

                bSignature = Convert.FromBase64String(sSignedMessage);
                // The Base64 signature is big-endian as well and is reversed for the same reason.
                Array.Reverse(bSignature);

                if (CryptVerifySignature(hHash, bSignature, bSignature.Length, hKey, null, 0))
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
               string s;
                if (ex.InnerException == null)
                {
                    s = ex.Message ;
                }
                else
                {
                    s = ex.Message + @" --> " + ex.InnerException.Message ;
                }
                Logging.DhTrace.Logger.Send(s + @" " + ex.StackTrace);

                MessageBox.Show(s);
            }
            finally
            {
                // Handles are released only if they were obtained, with the provider released
                // last.
                if (hHash != IntPtr.Zero)
                {
                    CryptDestroyHash(hHash);
                }
                if (hKey != IntPtr.Zero)
                {
                    CryptDestroyKey(hKey);
                }
                if (hProv != IntPtr.Zero)
                {
                    CryptReleaseContext(hProv, 0);
                }
            }

            return bResult ;
        }

    }

}
