using System.IO;
using System.Linq;
using System.Reflection;
using LORDELIX.ZipLib.General;
using LORDELIX.ZipLib.LZMA;
using Xunit;

namespace LORDELIX.Tests.Zip014
{
    public class LzmaTests
    {
        [Theory]
        [InlineData(CompressionType.LZMA, "7z")]
        [InlineData(CompressionType.ZIP, "PK")]
        public void FilesArePackedBelowTheCommonRootAndUnpacked(CompressionType type, string magic)
        {
            using (var s = new Sample())
            {
                // CommonRootFolder is cut off the file paths, so entries are stored as "a.txt" and
                // "sub/b.txt".
                var compress = new Compress("7z.dll", type) { CommonRootFolder = s.Src() };
                compress.ZipFiles(s.Files, s["pack.zip"]);
                // The first bytes of the archive tell the format apart: "7z" or "PK".
                Assert.StartsWith(magic, File.ReadAllText(s["pack.zip"]));

                var decompress = new Decompress("7z.dll", type);
                // Entry order is not fixed, so names are sorted before comparing.
                Assert.Equal(new[] { "a.txt", "sub/b.txt" }, decompress.GetZipContent(s["pack.zip"]).Select(t => t.Item1).OrderBy(n => n));
                decompress.UnzipAbsolut(s["pack.zip"], s["out"]);
                Assert.Equal(Sample.Tree(s.Src()), Sample.Tree(s["out"]));
            }
        }

        [Fact]
        public void FolderIsPackedAndChosenEntriesAreExtracted()
        {
            using (var s = new Sample())
            {
                new Compress("7z.dll", CompressionType.SevenZip).ZipFolder(s.Src(), s["folder.zip"]);

                var decompress = new Decompress("7z.dll", CompressionType.SevenZip);
                Directory.CreateDirectory(s["one"]);
                decompress.ExtractFilesFromZip(new[] { "a.txt" }, s["one"], s["folder.zip"]);
                Assert.Equal(new[] { "a.txt=Stuhl 42" }, Sample.Tree(s["one"]));

                string assemblyDir = Path.GetDirectoryName(typeof(Decompress).Assembly.Location);
                // UnzipRelative takes a path relative to the assembly folder; the trailing "/"
                // makes MakeRelativeUri treat that folder as a directory, and unescaping turns
                // escaped characters back into plain ones.
                string relative = System.Uri.UnescapeDataString(new System.Uri(assemblyDir + "/").MakeRelativeUri(new System.Uri(s["folder.zip"])).ToString());
                decompress.UnzipRelative(relative, s["all"]);
                Assert.Equal(Sample.Tree(s.Src()), Sample.Tree(s["all"]));
            }
        }

        [Fact]
        public void ArchiveEntriesAreListed()
        {
            using (var s = new Sample())
            {
                new Compress("7z.dll", CompressionType.Zip).ZipFolder(s.Src(), s["list.zip"]);

                var attributes = new ZipAttributes(s["list.zip"]);
                // ArchiveName is the file name without its extension.
                Assert.Equal("list", attributes.ArchiveName);
                Assert.Equal(new FileInfo(s["list.zip"]).Length, attributes.PhysicalSize);
                Assert.Equal(attributes.PhysicalSize, attributes.Size);
                Assert.Equal(2, attributes.GetZipFileCount());
                long sizeB = new FileInfo(s.Src("sub", "b.txt")).Length;
                // a.txt holds "Stuhl 42", 8 bytes; b.txt is measured on disk, since its byte count
                // depends on how the umlauts are encoded.
                Assert.Equal(8 + sizeB, attributes.GetZipRealSize());
                Assert.Contains("  File=sub/b.txt", attributes.ToString());

                var iterator = new SevenZipIterator("7z.dll");
                iterator.Read(s["list.zip"]);
                // Exactly two entries follow, then GetNext returns null; their order is not fixed,
                // so they are sorted by name.
                var entries = new[] { iterator.GetNext(), iterator.GetNext() }.OrderBy(e => e.Name).ToArray();
                Assert.Null(iterator.GetNext());
                Assert.Equal(new[] { "a.txt", "sub/b.txt" }, entries.Select(e => e.Name));
                Assert.Equal(new[] { 8, sizeB }, entries.Select(e => e.Size));
                Assert.Equal(0x6E41D3A6L, entries[0].Crc);
                // Both times are formatted the same way and compared only down to the second.
                Assert.Equal(File.GetLastWriteTime(s.Src("a.txt")).ToString("yyyy-MM-dd HH:mm:ss"), entries[0].LastChangeTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
    }
}
