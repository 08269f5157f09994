using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Xunit;
using static LORDELIX.Tests.Updater011.UpdaterHost;

namespace LORDELIX.Tests.Updater011
{
    [Collection("UpdaterConfiguration")]
    public class UpdateDownloadTests : IClassFixture<UpdaterServer>, IDisposable
    {
        private readonly UpdaterServer _server;
        private readonly Dialogs _dialogs = new Dialogs();

        public UpdateDownloadTests(UpdaterServer server)
        {
            _server = server;
            UpdaterServer.PointAt(server.Server.Url);
        }

        public void Dispose()
        {
            _dialogs.Dispose();
            Core.UserIdentity = null;
            // Generated updates are removed so that downloads from one test do not show up in
            // another.
            if (Directory.Exists(Configuration.GetUpdatesDirectory()))
                Directory.Delete(Configuration.GetUpdatesDirectory(), true);
        }

        [Fact]
        public void The_update_page_lists_the_servers_versions_generates_the_update_downloads_and_starts_it_and_the_install_page_lists_it()
        {
            // The path is kept outside the first window because the second window's install list
            // is checked against it.
            string exe = null;
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                DownloadPage(main);
                var tabs = (DevExpress.XtraTab.XtraTabControl)Field(main, "xtcUpdater");
                tabs.SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)Field(main, "tpUpdateDownload");
                ucUpdateDownload page = null;
                // The page is assigned inside the condition; the wait holds until the page exists
                // and the target version has loaded.
                Assert.True(PumpUntil(() => (page = Find<ucUpdateDownload>(main, "__UPDATEDOWNLOAD__")) != null
                                            && Find<Control>(page, "m_cbUpdToVersion").Text == "1.1.0"));
                Assert.Equal("Weltanix Standard", Find<Control>(page, "m_cbUpdDistribution").Text);
                Assert.Equal("1.0.0", Find<Control>(page, "m_cbUpdFromVersion").Text);

                // Escape on the open distribution list keeps the choice
                var distribution = Find<ComboBox>(page, "m_cbUpdDistribution");
                distribution.DroppedDown = true;
                // A key-down and then a character message for Escape (char 27) reach the list
                // while it is dropped down.
                Call(distribution, "WndProc", Message.Create(distribution.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero));
                Call(distribution, "WndProc", Message.Create(distribution.Handle, 0x102, (IntPtr)27, IntPtr.Zero));
                Assert.Equal(0, distribution.SelectedIndex);

                Call(page, "m_btnDownload_Click", null, EventArgs.Empty);
                // Started reads the calls logs, so this waits until the generated update has
                // actually been run, for up to 60 seconds.
                Assert.True(PumpUntil(() => (exe = _server.Started("Weltanix-Update").FirstOrDefault()) != null, 60));
                Assert.StartsWith("Weltanix-Update", Path.GetFileName(Path.GetDirectoryName(exe)));
                // The update's folder must hold only the started file.
                Assert.Equal(new[] { exe }, Directory.GetFiles(Path.GetDirectoryName(exe)));
                Assert.True(PumpUntil(() => _dialogs.Saw("Download successful."), 30));
            }
            // A fresh main window builds its install list again from disk.
            using (var main = new frmMain(true))
            {
                main.Show();
                var rows = (DataTable)((DevExpress.XtraEditors.LookUpEdit)Field(InstallTests.InstallPage(main), "leInstall")).Properties.DataSource;
                // The entry name has the form "<distribution>-Update (KdNr: <kdnr>) <from>->
                // <to>".
                Assert.Contains(rows.Rows.Cast<DataRow>(), r => Path.GetFullPath(r["path"].ToString()) == exe && r["name"].ToString() == "Weltanix Standard-Update (KdNr: 10001) 1.0.0-> 1.1.0");
            }
        }
    }
}
