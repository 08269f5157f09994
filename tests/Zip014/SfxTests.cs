using System.IO;
using System.Linq;
using System.Threading;
using LORDELIX.SevenZip;
using LORDELIX.ZipLib.General;
using LORDELIX.ZipLib.LZMA;
using Xunit;

namespace LORDELIX.Tests.Zip014
{
    public class SfxTests
    {
        [Fact]
        public void InstallerSfxStartsTheSetupAfterUnpacking()
        {
            using (var s = new Sample())
            {
                Directory.CreateDirectory(s["dist"]);
                // The output file takes the name passed last, so the folder holds only "b.txt".
                new SFXCompression().CompressExecutable(s.Src("sub", "b.txt"), s["dist"], "Weltanix", "Installieren?", "b.txt");

                Assert.Equal(new[] { "b.txt" }, Directory.GetFiles(s["dist"]).Select(Path.GetFileName));
                // The setup's configuration is stored as readable text inside the executable.
                Assert.Contains("RunProgram=\"b.txt\"", File.ReadAllText(s["dist", "b.txt"]));
                // 7z unpacks the self-extracting file directly, so the packed content can be
                // checked.
                new Decompress("7z.dll", CompressionType.SevenZip).UnzipAbsolut(s["dist", "b.txt"], s["out"]);
                Assert.Equal(new[] { "b.txt=grüße aus der Werkstatt" }, Sample.Tree(s["out"]));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ToExeBuildsASelfExtractingSetupOfTheFolder(bool oneStream)
        {
            // Compression finishes on another thread; the event signals its end, and the test
            // waits at most 60 s.
            using (var s = new Sample())
            using (var finished = new ManualResetEvent(false))
            {
                // The OPEN entry of autorun.inf names the program to start, with Params appended:
                // "Start.exe /S".
                File.WriteAllText(s.Src("autorun.inf"), "[autorun]\nOPEN=Start.exe\n");
                Directory.CreateDirectory(s["dist"]);
                var toExe = new ToExe(s.Src(), s["dist"], "Setup.exe") { Params = "/S" };
                toExe.OnCompressFinished += () => finished.Set();
                if (oneStream)
                {
                    toExe.StartCompressionEx();
                }
                else
                {
                    // cmd.exe /c copy /b: stubs/bin/cmd.exe on the PATH
                    toExe.StartCompression();
                }

                Assert.True(finished.WaitOne(60000));
                // Only Setup.exe is left in the target folder after the build.
                Assert.Equal(new[] { "Setup.exe" }, Directory.GetFiles(s["dist"]).Select(Path.GetFileName));
                Assert.Contains("RunProgram=\"Start.exe /S\"", File.ReadAllText(s["dist", "Setup.exe"]));
                new Decompress("7z.dll", CompressionType.SevenZip).UnzipAbsolut(s["dist", "Setup.exe"], s["out"]);
                Assert.Equal(Sample.Tree(s.Src()), Sample.Tree(s["out"]));

                // The same ToExe builds the setup again.
                finished.Reset();
                if (oneStream)
                {
                    toExe.StartCompressionEx();
                }
                else
                {
                    toExe.StartCompression();
                }

                Assert.True(finished.WaitOne(60000));
                // A fresh output folder shows that the second build holds the full content again.
                new Decompress("7z.dll", CompressionType.SevenZip).UnzipAbsolut(s["dist", "Setup.exe"], s["again"]);
                Assert.Equal(Sample.Tree(s.Src()), Sample.Tree(s["again"]));
            }
        }
    }
}
