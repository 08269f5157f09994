using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Lordelix.Weltanix.Updater;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Hash;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Xunit;
using static LORDELIX.Tests.Updater011.UpdaterHost;

namespace LORDELIX.Tests.Updater011
{
    [Collection("UpdaterConfiguration")]
    public class SelfUpdateTests : IClassFixture<UpdaterServer>, IDisposable
    {
        private readonly UpdaterServer _server;
        /// <summary>
        /// The updater's own folder; the manifest and OpusUpdater.exe are written here.
        /// </summary>
        private readonly string _app = Configuration._ApplicationPath;
        private readonly string _serverUpdate;

        public SelfUpdateTests(UpdaterServer server)
        {
            _server = server;
            UpdaterServer.PointAt(server.Server.Url);
            _serverUpdate = Path.Combine(server.Server.Work, "files", "service", "update");
        }

        public void Dispose()
        {
            // Removes what the tests write into the updater's folder, so each test starts without
            // a local manifest.
            foreach (string file in new[] { "md5", "OpusUpdater.exe" })
                File.Delete(Path.Combine(_app, file));
            Program.CloseProgram = false;
            // Points the updater at this fixture's server again, since the configuration is
            // shared.
            UpdaterServer.PointAt(_server.Server.Url);
        }

        /// <summary>The local manifest as the server's, with the checksum of one file changed (null: none).</summary>
        private void WriteLocalManifest(string changedFile)
        {
            // The local manifest is generated over the server's update folder, so both sides start
            // equal.
            var md5 = new Md5 { Directory = _serverUpdate, Output = Path.Combine(_app, "md5") };
            md5.GenerateFile();
            if (changedFile == null)
                return;
            var local = (Md5Result)Md5Result._Deserialze(File.ReadAllText(md5.Output));
            // "0" is never a real checksum, so this one file compares as changed.
            local.Files.First(f => f.Name == changedFile).CheckSum = "0";
            File.WriteAllText(md5.Output, local.Serialize());
        }

        [Fact]
        public void Md5Creator_writes_the_manifest_and_a_difference_starts_OpusUpdater_and_ends_the_updater()
        {
            // The program's layout: Md5Creator under data/ beside the updater; the server's update folder holds the same data/.
            Directory.CreateDirectory(Path.Combine(_app, "data"));
            Directory.CreateDirectory(Path.Combine(_serverUpdate, "data"));
            foreach (string file in new[] { "Md5Creator.exe", "LORDELIX.Hash.dll" })
            {
                File.Copy(Path.Combine(_app, file), Path.Combine(_app, "data", file), true);
                File.Copy(Path.Combine(_app, file), Path.Combine(_serverUpdate, "data", file), true);
            }
            // Without a local manifest, the splash has to write one, which the test checks.
            File.Delete(Path.Combine(_app, "md5"));

            // Mono gives an exe's base directory a trailing separator, the test host none: the splash runs as in the exe.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            string appBase = setup.ApplicationBase;
            // Trimmed first so the base ends with exactly one separator, whether the host gave one
            // or not.
            setup.ApplicationBase = appBase.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var splash = new frmSplash(false);
            try
            {
                splash.Show();
                Assert.True(PumpUntil(() => splash.IsDisposed, 60));
            }
            finally
            {
                // Restored even if the splash fails, so later tests see the host's value.
                setup.ApplicationBase = appBase;
            }

            Assert.True(File.Exists(Path.Combine(_app, "md5")));
            Assert.True(Program.CloseProgram);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_serverUpdate, "OpusUpdater.exe")), File.ReadAllBytes(Path.Combine(_app, "OpusUpdater.exe")));
            string log = Path.Combine(_server.Server.Work, "OpusUpdater.calls.log");
            string differenceFile = null;
            // The log's last tab-separated field is the path of the difference file handed to
            // OpusUpdater.
            Assert.True(PumpUntil(() => File.Exists(log) && (differenceFile = File.ReadAllText(log).Split('\t').Last().Trim()).Length > 0, 30));
            Assert.Contains("LordelixWeltanixUpdater.exe", File.ReadAllText(differenceFile));
            // The same data/ on both sides is paired, so none of its files is handed on as changed or deleted.
            var data = ((Md5Result)Md5Result._Deserialze(File.ReadAllText(differenceFile))).Directories.Where(d => d.Name.Trim('/', '\\') == "data").ToList();
            // Names are compared without separators, which either side may add around a directory
            // name.
            Assert.Single(data);
            Assert.DoesNotContain(data[0].Files, f => f.Changed || f.Deleted);
        }

        [Fact]
        public void Equal_manifests_go_on()
        {
            WriteLocalManifest(null);
            // No differences give null, and the updater goes on.
            Assert.Null(Call(typeof(frmSplash), "CheckForUpdates"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void A_changed_OpusUpdater_is_fetched_over_the_web_service_and_transfer_page(bool webService)
        {
            WriteLocalManifest("OpusUpdater.exe");
            // Selects the transport that fetches the changed file.
            Configuration.OtherInformation._useWebServiceDownload = webService;
            var difference = (string)Call(typeof(frmSplash), "CheckForUpdates");
            Assert.Contains("OpusUpdater.exe", difference);

            var splash = new frmSplash(true);
            var rest = (Md5Result)Md5Result._Deserialze((string)Call(splash, "UpdateUpdater", difference, splash));
            // Once the updater itself is fetched, no file is left to hand on.
            Assert.True(rest.Files == null || rest.Files.Count == 0);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_serverUpdate, "OpusUpdater.exe")), File.ReadAllBytes(Path.Combine(_app, "OpusUpdater.exe")));
            splash.Dispose();
        }
    }
}
