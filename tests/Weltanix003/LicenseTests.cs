using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using LORDELIX.DHTable;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.Licensing;
using Xunit;

namespace LORDELIX.Tests.Weltanix003
{
    [Collection("Weltanix003 paths")]
    public class LicenseTests
    {
        static string DealerFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "lic_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var table = new CSimpleTableEditor())
            {
                table.SetValue(0, 0, "HAUSADRESSE");
                table.SetValue(1, 0, "4711");
                table.SetValue(14, 0, "1");
                table.SetValue(15, 0, "1");
                table.SetValue(0, 1, "HERSTELLERVERSION");
                table.SetValue(1, 1, "0");
                Assert.True(table.SaveFile(Path.Combine(dir, "opus_dealerinfo.dht")));
            }
            using (var table = new CSimpleTableEditor())
            {
                table.SetValue(0, 0, "DISTRIBUTION");
                table.SetValue(6, 0, "1");
                Assert.True(table.SaveFile(Path.Combine(dir, "opus_dversion.dht")));
            }
            return dir;
        }

        static string KeyXml(RSAParameters parameters)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(RSAParameters)).Serialize(writer, parameters);
            return writer.ToString();
        }

        static CLicenseFile.LicenseState StateOf(string dir, string publicKey)
        {
            var licence = new CLicenseFile();
            licence.SetPath(dir);
            licence.SetPublicKey(publicKey);
            // No licence in these tests is valid; only the reported state differs.
            Assert.False(licence.IsLicenseValid());
            return licence.GetLicenseState();
        }

        [Fact]
        public void CDealerInfoHelper_reads_customer_number_and_flags()
        {
            var dir = DealerFolder();
            var dealer = Path.Combine(dir, "opus_dealerinfo.dht");
            Assert.Equal(4711, CDealerInfoHelper.GetCustomerNumber(dealer));
            Assert.True(CDealerInfoHelper.IsAdm(dealer));
            Assert.False(CDealerInfoHelper.IsManufacturer(dealer));
            Assert.False(CDealerInfoHelper.IsEvaluationVersion(dealer));
            Assert.True(CDealerInfoHelper.IsCustomerVersion(Path.Combine(dir, "opus_dversion.dht")));
            // A missing file gives customer number 0.
            Assert.Equal(0, CDealerInfoHelper.GetCustomerNumber(Path.Combine(dir, "missing.dht")));
        }

        [Fact]
        public void Licence_check_refuses_missing_unsigned_and_foreign_licences()
        {
            // Cleared so paths cached by other tests do not decide where the licence is looked
            // for.
            CConfigurationPaths.CleanUpPathes();
            var dir = DealerFolder();
            Assert.Equal(CLicenseFile.LicenseState.NoLicenseFile, StateOf(dir, null));

            // Text not written by the licence writer: its content cannot be read back.
            File.WriteAllText(Path.Combine(dir, "weltanix.dhlic"), "1V" + Convert.ToBase64String(new byte[48]));
            Assert.Equal(CLicenseFile.LicenseState.InternalError, StateOf(dir, null));

            // Written and signed with a key that is not the one the check is given.
            using (var signer = new RSACryptoServiceProvider(1024))
            using (var other = new RSACryptoServiceProvider(1024))
            {
                // Signed with the private parameters of signer.
                var text = CLicenseFile.GetLicenseFileAsText(KeyXml(signer.ExportParameters(true)), DateTime.Today, DateTime.Today.AddYears(1), 4711, "Muster Kitchens", "Lindau");
                Assert.StartsWith("1V", text);
                Assert.NotEmpty(Convert.FromBase64String(text.Substring(2)));
                File.WriteAllText(Path.Combine(dir, "weltanix.dhlic"), text);
                // Checked with the public key of a different key pair.
                Assert.Equal(CLicenseFile.LicenseState.InvalidSignature, StateOf(dir, KeyXml(other.ExportParameters(false))));
            }
        }

        [Fact]
        public void Start_date_cipher_derives_its_key_as_001s_Hash_and_decrypts_back()
        {
            string encrypted = LORDELIX.Weltanix.Cryptography.CCryptHelper.EncryptStringDES("13.12.2026", "pass");
            // The DES helper gives the same text as Hash.EncryptMessage with the same password.
            Assert.Equal(LORDELIX.Cypher.Hash.EncryptMessage("13.12.2026", "pass"), encrypted);
            Assert.Equal("13.12.2026", LORDELIX.Weltanix.Cryptography.CCryptHelper.DecryptStringDES(encrypted, "pass"));
        }

        [Fact]
        public void CheckLicense_refuses_expired_and_incomplete_licence_data()
        {
            var licence = new CLicenseFile { m_iKdNr = 4711, m_tCreationDate = new DateTime(2025, 1, 1), m_tStartDate = new DateTime(2025, 1, 1), m_tEndDate = new DateTime(2025, 12, 31) };
            // End date before the checked date: expired.
            Assert.Equal(CLicenseFile.LicenseState.LicenseExpired, licence.CheckLicense(new DateTime(2026, 6, 1)));
            licence.m_iKdNr = 0;
            // Within its dates, but customer number 0 makes the licence invalid.
            Assert.Equal(CLicenseFile.LicenseState.LicenseInvalid, licence.CheckLicense(new DateTime(2025, 6, 1)));
            // No dates set: invalid as well.
            Assert.Equal(CLicenseFile.LicenseState.LicenseInvalid, new CLicenseFile { m_iKdNr = 4711 }.CheckLicense(new DateTime(2025, 6, 1)));
        }
    }
}
