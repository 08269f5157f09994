/*
 * Tests the external entry points that unpack and measure manufacturer components. Component
 * builds one XML element per archive with its target folder, and the list deserialises into a
 * queue of Installables. UnpackComponents starts unpacking and returns, and the test polls
 * GetProgress until it reaches 100 or a minute passes. GetInstallationStorageSizeInMB sums the
 * unpacked sizes of archives named in a "|"-separated list.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using LORDELIX.ZipLib.External;
using LORDELIX.ZipLib.General;
using LORDELIX.ZipLib.LZMA;
using Xunit;

namespace LORDELIX.Tests.Zip014
{
    public class ZipExTests
    {
        /// <summary>
        /// The archive path goes in Component and the folder to unpack into goes in Manufacturer.
        /// </summary>
        private static string Component(string archive, string output, string name) =>
            "<InnoKeyValuePairOfStringStringString><Component>" + archive + "</Component><Manufacturer>" + output
            + "</Manufacturer><ManufacturerDisplayName>" + name + "</ManufacturerDisplayName>"
            + "<IsDistributionComponent>false</IsDistributionComponent><Position>0</Position></InnoKeyValuePairOfStringStringString>";

        [Fact]
        public void ComponentsAreUnpackedInParallelUntilProgressIs100()
        {
            using (var s = new Sample())
            {
                // 7z data in a file named .zip is recognised by its first bytes.
                new Compress("7z.dll", CompressionType.SevenZip).ZipFile(s.Src("a.txt"), s["a1.zip"]);
                // Both single-file archives unpack into outA; their file names differ, so outA
                // ends with a.txt and b.txt side by side.
                new Compress("7z.dll", CompressionType.Zip).ZipFile(s.Src("sub", "b.txt"), s["a2.zip"]);
                new Compress("7z.dll", CompressionType.SevenZip).ZipFolder(s.Src(), s["b.zip"]);
                string xml = "<ArrayOfInnoKeyValuePairOfStringStringString>"
                    + Component(s["a1.zip"], s["outA"], "Hersteller A") + Component(s["a2.zip"], s["outA"], "Hersteller A")
                    + Component(s["b.zip"], s["outB"], "Hersteller B") + "</ArrayOfInnoKeyValuePairOfStringStringString>";
                Installables installables = ZipEx.XmlDeserializeFromString(xml);
                Assert.Equal(3, installables.Length());
                // Dequeue takes the first component and the count drops from 3 to 2.
                Assert.Equal(s["a1.zip"], installables.Dequeue().Component);
                Assert.Equal(2, installables.Length());

                // The XML is passed again rather than the queue; true means the unpacking started
                // and the work goes on while the test polls.
                Assert.True(ZipEx.UnpackComponents(xml, "8"));
                var watch = Stopwatch.StartNew();
                int progress;
                // Polling every 100 ms, the loop ends at 100 or after 60 s; the assertion below
                // tells the two apart.
                while ((progress = ZipEx.GetProgress()) < 100 && watch.Elapsed.TotalSeconds < 60)
                {
                    Thread.Sleep(100);
                }

                Assert.Equal(100, progress);
                Assert.Equal(new[] { "a.txt=Stuhl 42", "b.txt=grüße aus der Werkstatt" }, Sample.Tree(s["outA"]));
                // The folder archive unpacks to the same relative paths as src, without a "src"
                // prefix.
                Assert.Equal(Sample.Tree(s.Src()), Sample.Tree(s["outB"]));
            }
        }

        [Fact]
        public void StorageSizeSumsTheUnpackedSizesPlusTenPercent()
        {
            using (var s = new Sample())
            {
                Directory.CreateDirectory(s["data", "manufacturer"]);
                File.WriteAllBytes(s["big"], new byte[2000000]);
                File.WriteAllBytes(s["small"], new byte[1000000]);
                // The archives are placed in data/manufacturer below Root, which is the folder
                // passed to the size query.
                new Compress("7z.dll", CompressionType.SevenZip).ZipFile(s["big"], s["data", "manufacturer", "alpha.zip"]);
                new Compress("7z.dll", CompressionType.Zip).ZipFile(s["small"], s["data", "manufacturer", "beta.zip"]);

                // 3,000,000 bytes + 10 % = 3.15 MB
                Assert.Equal(3, ZipEx.GetInstallationStorageSizeInMB(s.Root, "1 alpha|2 beta"));
                // a missing archive first in every worker's share leaves the others counted
                string missing = string.Concat(Enumerable.Repeat("0 missing|", Math.Max(1, Environment.ProcessorCount / 2)));
                Assert.Equal(3, ZipEx.GetInstallationStorageSizeInMB(s.Root, missing + "1 alpha|2 beta"));
            }
        }
    }
}
