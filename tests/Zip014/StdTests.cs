/*
 * Tests the compressor built on System.IO.Compression and the component unpacker. The first test
 * zips both the file list and the whole folder, then reads the archives back with ZipFile to check
 * entry names and one file's content. The second creates the library's non-public info file
 * through reflection, unpacks a good and a broken archive, and checks that "ready" or "error" is
 * written to that file.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using LORDELIX.ZipLib;
using LORDELIX.ZipLib.General;
using Xunit;

namespace LORDELIX.Tests.Zip014
{
    public class StdTests
    {
        [Fact]
        public void FilesAndFolderAreZippedThroughSystemIoCompression()
        {
            using (var s = new Sample())
            {
                // With the trailing separator the file entries are named relative to src.
                var compress = new ZipLib.STD.Compress { CommonRootFolder = s.Src() + Path.DirectorySeparatorChar };
                compress.ZipFiles(s.Files, s["out", "files.zip"]);
                compress.ZipFolder(s.Src(), s["out", "folder.zip"]);

                using (var files = ZipFile.OpenRead(s["out", "files.zip"]))
                using (var folder = ZipFile.OpenRead(s["out", "folder.zip"]))
                {
                    // Zipping the file list also adds a "sub/" folder entry; zipping the folder
                    // adds none and names every entry under "src/".
                    Assert.Equal(new[] { "a.txt", "sub/", "sub/b.txt" }, files.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                    Assert.Equal(new[] { "src/a.txt", "src/sub/b.txt" }, folder.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                    using (var reader = new StreamReader(files.GetEntry("sub/b.txt").Open()))
                    {
                        // The umlauts survive the round trip, so the text is stored and read with
                        // the same encoding.
                        Assert.Equal("grüße aus der Werkstatt", reader.ReadToEnd());
                    }
                }
            }
        }

        [Fact]
        public void ComponentIsUnpackedWithReadyOrErrorInTheInfoFile()
        {
            using (var s = new Sample())
            {
                // The info writer type is not public, so it is created with nonPublic set to true
                // and its FilePath is set by reflection.
                var infoType = typeof(ZipCompress).Assembly.GetType("LORDELIX.ZipLib.InfoFile");
                var info = (IInfoWriter)Activator.CreateInstance(infoType, true);
                infoType.GetProperty("FilePath").SetValue(info, s["info.txt"]);

                // FilesInDirectory searches below src (true) and its keys are the file paths; this
                // archive is built with the LZMA compressor in zip format.
                new ZipLib.LZMA.Compress("7z.dll", CompressionType.Zip) { CommonRootFolder = s.Src() }.ZipFiles(ZipCompress.FilesInDirectory(s.Src(), true).Keys.ToArray(), s["component.zip"]);

                // 7z is tried first, the zip then unpacks.
                Assert.True(new DecompressComponent().DecompressSingleThread(s["component.zip"], s["out"], info));
                Assert.Equal("ready", File.ReadAllText(s["info.txt"]));
                Assert.Equal(Sample.Tree(s.Src()), Sample.Tree(s["out"]));

                // The file begins like a zip archive but holds only text, so unpacking it fails.
                File.WriteAllText(s["broken.zip"], "PK no archive");
                Assert.False(new DecompressComponent().DecompressSingleThread(s["broken.zip"], s["out2"], info));
                Assert.Equal("error", File.ReadAllText(s["info.txt"]));

                // a file that is missing is reported to the writer
                Assert.False(ZipCompress.CreateZip(s["missing.txt"], s["missing.zip"], false, info));
                // The failure returns false but does not write "error" to the info file.
                Assert.NotEqual("error", File.ReadAllText(s["info.txt"]));
            }
        }
    }
}
