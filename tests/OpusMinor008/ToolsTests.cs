using System;
using System.Data;
using System.IO;
using System.Text;
using LORDELIX.Opus.Minor.Tools;
using LORDELIX.Opus.Nucleus;
using Xunit;

namespace LORDELIX.Tests.OpusMinor008
{
    public class ToolsTests
    {
        static string NewDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tools008_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void LanguageTextTable_IsWrittenAndReadBackPerLanguage_AlsoByTheTableEditorsTextLoader()
        {
            var texts = new DataTable();
            texts.Columns.Add("key");
            texts.Columns.Add("lng_1");
            texts.Columns.Add("lng_2");
            texts.Rows.Add("e_file", "File", "Datei");
            // A DBNull text is read back as "" (asserted below), not as null.
            texts.Rows.Add("e_save", "Save", DBNull.Value);
            string dir = NewDir();

            new DHTables().GenerateLanguageTextTable(dir, texts);

            // Language 2 is the column lng_2.
            var german = new DHTables().GetLanguageTextFromTable(Path.Combine(dir, "texts.dht"), 2);
            Assert.Equal("Datei", german["e_file"]);
            Assert.Equal("", german["e_save"]);
            Assert.Equal("Save", new DHTables().GetLanguageTextFromTable(Path.Combine(dir, "texts.dht"), 1)["e_save"]);
            // A language without a column yields an empty table rather than an exception.
            Assert.Empty(new DHTables().GetLanguageTextFromTable(Path.Combine(dir, "texts.dht"), 3));
            var editorTexts = new LORDELIX.Texts.TextLoader("2", Path.Combine(dir, "texts.dht"));
            Assert.True(editorTexts.LoadTexts(false));
            Assert.Equal("Datei", editorTexts.GetLanguageText("e_file"));
        }

        [Fact]
        public void SetupInformation_WritesVersionSetupKeysInChunksAndRegistry()
        {
            var keys = new DataTable();
            keys.Columns.Add("key");
            keys.Columns.Add("keyValue");
            keys.Columns.Add("setup", typeof(int));
            // Keys are stored compressed. Only rows with setup = 1 are written, so supportmail
            // never appears in the file.
            keys.Rows.Add("productname", Coding.Compress.CompressData("Weltanix"), 1);
            // 60000 characters are split into "shoplogo" with 50000 and "shoplogo_1" with the
            // remaining 10000.
            keys.Rows.Add("shoplogo", Coding.Compress.CompressData(new string('x', 60000)), 1);
            keys.Rows.Add("supportmail", Coding.Compress.CompressData("support@opus.invalid"), 0);
            var registry = new DataTable();
            registry.Columns.Add("regName");
            registry.Columns.Add("regValue");
            registry.Rows.Add("InstallDir", @"C:\Weltanix");
            string file = Path.Combine(NewDir(), "setup.ini");

            // The booleans are written as 1/0: Media=1, Manager=0, Customer=1.
            Assert.True(SetupInformation.Write(file, "1.2.0", 2019, true, "Weltanix Standard", false, 3, true, keys, registry));

            // Read with Encoding.Default, the encoding the Base64 values below are built from.
            string[] lines = File.ReadAllLines(file, Encoding.Default);
            Assert.Equal(new[] { "[Version]", "Version=1.2.0", "Studio=2019", "Media=1", "Name=Weltanix Standard", "Type=3", "Manager=0", "Customer=1", "[SetupInformation]" },
                new ArraySegment<string>(lines, 0, 9));
            Assert.Equal("productname=" + Convert.ToBase64String(Encoding.Default.GetBytes("Weltanix")), lines[9]);
            Assert.Equal("shoplogo=" + new string('x', 50000), lines[10]);
            Assert.Equal("shoplogo_1=" + new string('x', 10000), lines[11]);
            Assert.Equal(new[] { "[Registry]", "InstallDir=" + Convert.ToBase64String(Encoding.Default.GetBytes(@"C:\Weltanix")) }, new ArraySegment<string>(lines, 12, 2));
            var broken = new DataTable();
            broken.Columns.Add("regName");
            broken.Rows.Add("InstallDir");
            // A registry table without a regValue column makes Write return false rather than
            // throw.
            Assert.False(SetupInformation.Write(file, "1.2.0", 2019, true, null, false, 3, true, keys, broken));
        }
    }
}
