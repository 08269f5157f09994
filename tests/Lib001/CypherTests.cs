using System.Security.Cryptography;
using LORDELIX.Cypher;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    using Hash = LORDELIX.Cypher.Hash;

    public class CypherTests
    {
        [Fact]
        public void CryptRoundTripsAesRsaAndDpapi()
        {
            // 32 characters. The 5-character "short" key throws.
            string key = "0123456789abcdef0123456789abcdef";
            string aes = Crypt.AESEncrypt("Auftrag 4711", key);
            Assert.NotEqual("Auftrag 4711", aes);
            Assert.Equal("Auftrag 4711", Crypt.AESDecrypt(aes, key));
            // A wrong key returns "" rather than throwing.
            Assert.Equal("", Crypt.AESDecrypt(aes, "fedcba9876543210fedcba9876543210"));
            Assert.Throws<System.Exception>(() => Crypt.AESEncrypt("x", "short"));

            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                // true includes the private parameters. Encryption uses only the public key,
                // decryption the private one.
                string publicKey = rsa.ToXmlString(false), privateKey = rsa.ToXmlString(true);
                Assert.Equal("Geheim äöü", Crypt.RSADecrypt(Crypt.RSAEncrypt("Geheim äöü", publicKey), privateKey));
                // The string form carries the bytes in the ANSI code page, as on Windows.
                Assert.Equal("Kennwort", Crypt.RSADecrypt(Crypt.RSAEncryptToString("Kennwort", publicKey), privateKey));
            }

            string dpapi = Crypt.LocalMachineEncrypt("Benutzer");
            Assert.Equal("Benutzer", Crypt.LocalMachineDeCrypt(dpapi));
            // Input that is not base64 returns null.
            Assert.Null(Crypt.LocalMachineDeCrypt("kein base64"));
        }

        [Theory]
        [InlineData(Hash.HashAlgorithm.MD5)]
        [InlineData(Hash.HashAlgorithm.SHA1)]
        [InlineData(Hash.HashAlgorithm.SHA256)]
        [InlineData(Hash.HashAlgorithm.SHA512)]
        public void HashMessageRoundTripsForEachAlgorithm(Hash.HashAlgorithm algorithm)
        {
            // XML markup and umlauts must survive the round trip for every algorithm.
            string encrypted = Hash.EncryptMessage("<request id=\"7\">Grüße</request>", "key", algorithm);
            Assert.Equal("<request id=\"7\">Grüße</request>", Hash.DecryptMessage(encrypted, "key", algorithm));
            // Another password yields different text rather than an exception.
            Assert.NotEqual("<request id=\"7\">Grüße</request>", Hash.DecryptMessage(encrypted, "other", algorithm));
        }

        [Fact]
        public void HashGivesTheFrameworkResults()
        {
            // 3DES (CBC, zero IV) with the first 16 bytes of the password's hash as key, as CAPI's
            // CryptDeriveKey gives them; expected values made with openssl.
            Assert.Equal("KhHW7BuqJY7p+6EbdOn4pZ==", Hash.EncryptMessage("Hallo Welt", "secret"));
            // Encrypted with the key derived from the SHA512 hash.
            Assert.Equal("Hallo Welt", Hash.DecryptMessage("4qFarbyv20vLUYwzq4Oeor==", "secret", Hash.HashAlgorithm.SHA512));
            // Upper-case hex: 20 SHA1 bytes give 40 characters.
            Assert.Equal("5B471832015FA1C0345C6DCA049587F81D97175B", Hash.GetHashFromString("password", Hash.HashAlgorithm.SHA1));
            // 64 SHA512 bytes give 128 hex characters.
            Assert.Equal(128, Hash.GetHashFromString("password", Hash.HashAlgorithm.SHA512).Length);
            Assert.Null(Hash.GetHashFromString(null, Hash.HashAlgorithm.MD5));
            Assert.Null(Hash.DecryptMessage("no base64!", "secret", Hash.HashAlgorithm.MD5));
        }
    }
}
