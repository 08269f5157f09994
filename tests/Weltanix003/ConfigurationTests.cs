using System;
using System.IO;
using LORDELIX.DHTable;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.Base;
using Microsoft.Win32;
using Xunit;

namespace LORDELIX.Tests.Weltanix003
{
    [Collection("Weltanix003 paths")]
    public class ConfigurationTests
    {
        [Fact]
        public void CConfigurationPaths_reads_application_dht_xml_and_registry()
        {
            var root = Path.Combine(Path.GetTempPath(), "cp_" + Guid.NewGuid().ToString("N"));
            var bin = Path.Combine(root, "manufacturer", "_global", "_global", "bin");
            Directory.CreateDirectory(bin);
            // A registry key unique to this run, deleted in the finally block.
            var regFolder = @"Software\WeltaNixTest_" + Guid.NewGuid().ToString("N");
            using (var table = new CSimpleTableEditor())
            {
                table.SetValue(0, 0, regFolder);
                table.SetValue(1, 0, "Weltanix Test");
                table.SetValue(2, 0, "/tmp");
                Assert.True(table.SaveFile(Path.Combine(bin, "application.dht")));
            }
            Directory.CreateDirectory(Path.Combine(root, "projects", "config"));
            File.WriteAllText(Path.Combine(root, "projects", "config", "configuration.xml"),
                "<Root><Configuration><ShopName value=\"Lindau\" /></Configuration></Root>");
            try
            {
                // Clears paths read before, so values of other tests do not leak in.
                CConfigurationPaths.CleanUpPathes();
                CConfigurationPaths._GetPathes(bin);
                Assert.Equal("Weltanix Test", CConfigurationPaths._GetValue("_applicationtitle_"));
                Assert.Equal(regFolder, CConfigurationPaths._GetValue("_regfolder_"));
                Assert.Equal("Lindau", CConfigurationPaths._GetValue("ShopName"));
                Assert.Equal(Path.Combine(root, "projects"), CConfigurationPaths._GetValue("pathproject"));
                // The user key is created with its defaults, and later values are read on each call.
                Assert.Equal("de", CConfigurationPaths._GetValue("LanguageLast"));
                // Set after the first read, so the next assert shows values come from the registry
                // on each call.
                Registry.CurrentUser.CreateSubKey(regFolder).SetValue("ManufacturerLast", "Factory One");
                Assert.Equal("Factory One", CConfigurationPaths._GetValue("ManufacturerLast"));
                Assert.Equal("none", CConfigurationPaths._GetValue("missing", "none"));
            }
            finally
            {
                CConfigurationPaths.CleanUpPathes();
                Registry.CurrentUser.DeleteSubKeyTree(regFolder, false);
            }
        }

        [Fact]
        public void Quadladug_helpers_hash_encode_connect_and_move()
        {
            // cbf43926 is the standard CRC-32 check value for "123456789".
            Assert.Equal("cbf43926", Quadladug.CRC32.CRC32OfString("123456789"));
            var crc = new Quadladug.CRC32();
            var digits = System.Text.Encoding.ASCII.GetBytes("123456789");
            // Hashed in blocks of 4 and 5 bytes, the result equals the one-shot value.
            crc.TransformBlock(digits, 0, 4, null, 0);
            crc.TransformFinalBlock(digits, 4, 5);
            Assert.Equal("cbf43926", BitConverter.ToString(crc.Hash).Replace("-", "").ToLowerInvariant());
            Assert.Equal("YQ==", Quadladug.GetBase64String("a"));
            Assert.Equal("Küche", Quadladug.GetStringFromBase64(Quadladug.GetBase64String("Küche")));
            // A file path becomes the data source unchanged.
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/data/UserConfig.mdb", Quadladug.MakeConnectionString("/data/UserConfig.mdb", false));
            // A folder gets index.idx appended.
            Assert.EndsWith("/data/index.idx", Quadladug.MakeConnectionString("/data", false));
            Assert.NotEmpty(Quadladug.DATABASEFILE);

            var dir = Path.Combine(Path.GetTempPath(), "mv_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "src", "sub"));
            Directory.CreateDirectory(Path.Combine(dir, "dst", "sub"));
            File.WriteAllText(Path.Combine(dir, "src", "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "src", "sub", "b.txt"), "b");
            File.WriteAllText(Path.Combine(dir, "dst", "sub", "c.txt"), "c");
            // The move merges into dst: c.txt already there is kept, b.txt joins it in sub, and
            // src is removed.
            Quadladug.Move_Directory(Path.Combine(dir, "src"), Path.Combine(dir, "dst"));
            Assert.False(Directory.Exists(Path.Combine(dir, "src")));
            Assert.Equal("a", File.ReadAllText(Path.Combine(dir, "dst", "a.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "dst", "sub", "b.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "dst", "sub", "c.txt")));
        }
    }
}
