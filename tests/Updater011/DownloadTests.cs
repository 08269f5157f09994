/*
 * Tests the updater's download page against a local server fixture, which the constructor points
 * the configuration at before every test. Each test logs on, fetches the download page and drives
 * its non-public methods through Call and Field. DownloadBehindTheTicket lets the Download flow
 * fail at the licence step, then runs the remaining steps itself: Download_Prepare builds the
 * queue, a transport fetches it on a worker thread, and Download_GenerateControlFiles writes the
 * control files. Dispose clears the user identity and the updates folder, so every test starts
 * without a logged-on user or downloaded files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Lordelix.Weltanix.Updater.Download;
using Lordelix.Weltanix.Updater.Tools;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Xunit;
using static LORDELIX.Tests.Updater011.UpdaterHost;

namespace LORDELIX.Tests.Updater011
{
    [Collection("UpdaterConfiguration")]
    public class DownloadTests : IClassFixture<UpdaterServer>, IDisposable
    {
        private readonly UpdaterServer _server;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own dialog watcher, and
        /// Dispose stops it.
        /// </summary>
        private readonly Dialogs _dialogs = new Dialogs();

        public DownloadTests(UpdaterServer server)
        {
            _server = server;
            // Repeated for each test, so the configuration points at this fixture's server before
            // a test starts.
            UpdaterServer.PointAt(server.Server.Url);
        }

        public void Dispose()
        {
            _dialogs.Dispose();
            // Ends the logon, so the next test has to log on again.
            Core.UserIdentity = null;
            if (Directory.Exists(Configuration.GetUpdatesDirectory()))
                Directory.Delete(Configuration.GetUpdatesDirectory(), true);
        }

        /// <summary>
        /// Asks for the download of a version as the Download button does; the licence stand-in refuses
        /// the ticket, so the updater stops there. Then the steps behind the ticket run through the
        /// page's own methods: the queue, its transport, the control files and setup.ini.
        /// </summary>
        internal static string DownloadBehindTheTicket(ucDownload page, int dversion, bool webService)
        {
            ((DevExpress.XtraEditors.LookUpEdit)Field(page, "leVersion")).EditValue = dversion;
            // Assert.Throws also fails if no exception comes, so this confirms the run stops at
            // the ticket.
            Assert.Throws<ArgumentNullException>(() => Call(page, "Download_ReadData"));

            // The two folders go in as one array and are read back from it below, so the paths the
            // queue was prepared for are the ones the transport gets.
            var dirs = new object[] { Configuration.GetUpdatesDirectory(), Path.Combine(Environment.GetEnvironmentVariable("temp"), "FP_Updater") };
            var queue = (Queue<DownloadFile>)Call(page, "Download_Prepare", dirs);
            string updateDir = (string)dirs[0], tempDir = (string)dirs[1];
            cIDownload transport = webService ? (cIDownload)new Download_WebService() : new Download_Http();
            // The transport is never cancelled, always hears 0 progress and ignores its progress
            // and text updates.
            transport.OnGetCancelDownload += () => false;
            transport.OnGetProgressValue += name => 0;
            transport.OnSetProgressValue += (name, value) => { };
            transport.OnSetProgressMax += (name, value) => { };
            transport.OnSetText += (name, text) => { };
            // As in the updater, the transport runs on a worker thread while the window goes on.
            bool error = true;
            // error starts as true, so the assertion below fails unless Download_Do ran to the end
            // and returned false.
            var worker = new System.Threading.Thread(() => error = transport.Download_Do(queue, ref updateDir, ref tempDir));
            worker.Start();
            // Waits, with a limit of 120, for the worker to end while window messages keep being
            // handled.
            Assert.True(PumpUntil(() => !worker.IsAlive, 120));
            Assert.False(error);
            // The control files are written into the folder the transport returned, after all
            // files have arrived.
            Call(page, "Download_GenerateControlFiles", new object[] { updateDir });
            return updateDir;
        }

        [Fact]
        public void The_download_page_loads_distributions_versions_and_licence()
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                ucDownload page = DownloadPage(main);
                Assert.Equal("Weltanix Standard", ((Control)Field(page, "leDistribution")).Text);
                Assert.Equal("1.0.0", ((Control)Field(page, "leVersion")).Text);
                // The licence choice starts at 0.
                Assert.Equal(0, Convert.ToInt32(((DevExpress.XtraEditors.LookUpEdit)Field(page, "leLicense")).EditValue));
            }
        }

        [Fact]
        public void Download_stops_at_the_refused_licence_ticket_with_the_clients_message()
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                ucDownload page = DownloadPage(main);
                // Runs the worker body directly on the test thread, with no sender.
                Call(page, "BWDownload_DoWork", null, new DoWorkEventArgs(null));
                Assert.True(_dialogs.Saw(Configuration.LanguageTexts.GetText("AccessDenied")));
                Assert.True(_dialogs.Saw("Err116"));
                // No setup.ini exists anywhere below the updates folder, if that folder exists at
                // all.
                Assert.False(Directory.Exists(Configuration.GetUpdatesDirectory())
                             && Directory.GetFiles(Configuration.GetUpdatesDirectory(), "setup.ini", SearchOption.AllDirectories).Any());
            }
        }

        [Fact]
        public void Http_download_without_a_length_goes_on_while_bytes_come_within_the_timeout()
        {
            // Port 0 lets the system pick a free port, which is read back for the URL.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port + "/";
            try
            {
                // 15 bytes, one each 100 ms, with no length: the percentage stays 0 for 1.5 s
                var server = new System.Threading.Thread(() =>
                {
                    using (var socket = listener.AcceptSocket())
                    {
                        byte[] request = new byte[4096];
                        socket.Receive(request);
                        // An HTTP/1.0 reply with no Content-Length, so the body ends only when the
                        // connection closes.
                        socket.Send(System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nConnection: close\r\n\r\n"));
                        for (int i = 0; i < 15; i++)
                        {
                            socket.Send(new byte[] { 65 });
                            // Bytes arrive 100 ms apart, below the 500 ms timeout, while the whole
                            // body takes 1.5 s, three times the timeout.
                            System.Threading.Thread.Sleep(100);
                        }
                        socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    }
                });
                server.Start();
                string file = Path.Combine(Path.GetTempPath(), "slow_" + Guid.NewGuid().ToString("N"));
                AsyncCompletedEventArgs done = null;
                long received = 0;
                using (var client = new ExtendedWebClient { Timeout = 500 })
                {
                    client.DownloadFileCompleted += (s, e) => done = e;
                    client.DownloadProgressChanged += (s, e) => received = e.BytesReceived;
                    // started on a worker thread, as Download_Http is
                    System.Threading.Tasks.Task.Run(() => client.DownloadFileAsync(new Uri(url), file)).Wait();
                    // Pumps messages until the completion event has come, with a limit of 20.
                    Assert.True(PumpUntil(() => done != null, 20));
                }
                server.Join();
                Assert.False(done.Cancelled);
                // All 15 bytes were reported and written, so the client did not stop after 500 ms.
                Assert.Equal(15, received);
                Assert.Equal(15, new FileInfo(file).Length);
                File.Delete(file);
            }
            finally
            {
                // Stops the listener even if an assertion failed.
                listener.Stop();
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Behind_the_ticket_the_queue_comes_over_both_transports_with_control_files_and_setup_starts(bool webService)
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                // Fetches version 101 over the transport this case selects.
                string updateDir = DownloadBehindTheTicket(DownloadPage(main), 101, webService);

                Assert.True(File.Exists(Path.Combine(updateDir, "WeltanixSetup.exe")));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(updateDir, "data", "distribution"), "*.zip"));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(updateDir, "data", "manufacturer"), "*.zip"));
                Assert.True(File.Exists(Path.Combine(updateDir, "data", "tools", "ManufacturerDependencies.dat")));
                using (var zip = new ZipFile(Path.Combine(updateDir, "data", "manufacturer", "opus_dealerdata.zip")))
                {
                    Assert.NotNull(zip.GetEntry("opus_dealerinfo.dht"));
                    Assert.NotNull(zip.GetEntry("opus_dversion.dht"));
                    // The licence entry in the manufacturer archive is empty.
                    Assert.Equal(0, zip.GetEntry("weltanix.dhlic").Size);
                }
                Assert.Contains("[Version]", File.ReadAllText(Path.Combine(updateDir, "setup.ini")));

                Call(main, "Download_OnStartSetup", updateDir);
                // The fixture records the setup programs it saw start; the check compares full
                // paths, so the setup that started is the one in this update folder.
                Assert.True(PumpUntil(() => _server.Started("WeltanixSetup").Contains(Path.GetFullPath(Path.Combine(updateDir, "WeltanixSetup.exe")))));
            }
        }
    }
}
