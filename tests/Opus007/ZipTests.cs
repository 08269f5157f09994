/*
 * Round-trips files through Nucleus.Zip: Compress packs two files in both of its modes and
 * Decompress unpacks them again. SvenZip packs a manufacturer folder under a filter file of IN and
 * EX regular-expression lines, and the result is unpacked with ZipLib's 7-Zip decompressor to
 * check which files went in. The filter file is written beside the test assembly, and the finally
 * block removes it, and removes the packer's outputPath.txt note only when the test created it.
 */
using System;
using System.IO;
using System.Linq;
using LORDELIX.Opus.Nucleus.Zip;
using Xunit;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// Nucleus.Zip over 014 and the 7za packer.
    /// </summary>
    public class ZipTests
    {
        [Fact]
        public void Compress_CreateZip_IsReadBackByDecompress()
        {
            using (TempDir dir = new TempDir())
            {
                string a = dir.File("src/setup.ini", "[setup]");
                string b = dir.File("src/data/table.dht", "1\t2");
                foreach (bool useZip in new[] { true, false })
                {
                    Compress compress = new Compress(useZip);
                    // The common root makes entry names relative to src, which is why table.dht is
                    // found under target/data after unpacking.
                    compress.SetCommonRootFolder(Path.Combine(dir.Path, "src"));
                    // Each mode writes its own archive, named by the mode plus the extension that
                    // Compress reports for that mode.
                    string archive = Path.Combine(dir.Path, (useZip ? "zip" : "lzma") + compress.ZipfileExtension);
                    Assert.True(compress.CreateZip(new[] { a, b }, archive));

                    string target = Path.Combine(dir.Path, "out" + useZip);
                    string error;
                    // The error text from ReadZip is used as the assertion message on failure.
                    Assert.True(Decompress.ReadZip(archive, target, out error), error);
                    Assert.Equal("1\t2", File.ReadAllText(Path.Combine(target, "data", "table.dht")));
                }
                // The overload taking only a path lists the entries of the zip-mode archive from
                // the loop as rows, with the entry name in column 0.
                string[,] entries = Decompress.ReadZip(Path.Combine(dir.Path, "zip" + new Compress(true).ZipfileExtension));
                Assert.Contains("setup.ini", Enumerable.Range(0, entries.GetLength(0)).Select(i => entries[i, 0]));
            }
        }

        [Fact]
        public void SvenZip_PacksTheManufacturerFolderByItsFilter()
        {
            // The filter file is looked up beside the program and 7za.exe is started from the
            // current folder: both are the test's output folder. Zip also notes the output path in
            // outputPath.txt at the drive root.
            string filter = "FW_" + Guid.NewGuid().ToString("N");
            string conf = Path.Combine(Path.GetDirectoryName(typeof(SvenZip).Assembly.Location), filter + ".conf");
            // IN keeps .dht and .ini files and EX drops names containing old or MAINT, so
            // old_b.dht is excluded and readme.txt matches no IN line.
            File.WriteAllText(conf, "IN .*\\.dht$\r\nIN .*\\.ini$\r\nEX .*old.*\r\nEX .*MAINT.*\r\n");
            string note = Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "outputPath.txt");
            // Whether the note existed before is remembered so that finally only deletes a note
            // this test created.
            bool noted = File.Exists(note);
            try
            {
                using (TempDir dir = new TempDir())
                {
                    dir.File("Meyer/tables/a.dht", "a");
                    dir.File("Meyer/tables/old_b.dht", "b");
                    dir.File("Meyer/setup.ini", "c");
                    dir.File("Meyer/readme.txt", "d");
                    SvenZip zip = new SvenZip(dir.Path, "Meyer", filter);
                    Assert.True(zip.Zip(dir.Path));
                    Assert.StartsWith("SZ_Meyer_" + filter + "_", zip.OutputFileName);

                    string target = Path.Combine(dir.Path, "unpacked");
                    // The pack is opened with ZipLib's LZMA decompressor in SevenZip mode through
                    // 7z.dll.
                    new LORDELIX.ZipLib.LZMA.Decompress("7z.dll", LORDELIX.ZipLib.General.CompressionType.SevenZip).UnzipAbsolut(Path.Combine(dir.Path, zip.OutputFileName), target);
                    // The target prefix plus one separator is cut off to leave paths relative to
                    // the unpack folder.
                    string[] packed = Directory.GetFiles(target, "*", SearchOption.AllDirectories).Select(f => f.Substring(target.Length + 1)).OrderBy(n => n).ToArray();
                    Assert.Equal(new[] { "setup.ini", Path.Combine("tables", "a.dht") }, packed);

                    // a pack that the packer cannot write is reported as failed
                    Assert.Throws<InvalidOperationException>(() => new SvenZip(dir.Path, "Meyer", filter).Zip(Path.Combine(dir.Path, "Meyer", "setup.ini")));
                }
            }
            finally
            {
                // The filter file beside the assembly is removed even when an assertion failed.
                File.Delete(conf);
                if (!noted)
                    File.Delete(note);
            }
        }
    }
}
