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
    /// <summary>The installation page over versions downloaded (behind the refused ticket) into ../updates.</summary>
    [Collection("UpdaterConfiguration")]
    public class InstallTests : IClassFixture<UpdaterServer>, IDisposable
    {
        private readonly Dialogs _dialogs = new Dialogs();
        private readonly string _target = Path.Combine(Path.GetTempPath(), "Updater011Copy_" + Guid.NewGuid().ToString("N"));

        public InstallTests(UpdaterServer server)
        {
            UpdaterServer.PointAt(server.Server.Url);
        }

        public void Dispose()
        {
            _dialogs.Dispose();
            Core.UserIdentity = null;
            foreach (string dir in new[] { Configuration.GetUpdatesDirectory(), _target })
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
        }

        private static string[] Download(params int[] dversions)
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                ucDownload page = DownloadPage(main);
                return dversions.Select(v => DownloadTests.DownloadBehindTheTicket(page, v, false)).ToArray();
            }
        }

        private static ucInstall InstallPage(frmMain main)
        {
            var tabs = (DevExpress.XtraTab.XtraTabControl)Field(main, "xtcUpdater");
            tabs.SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)Field(main, "tpInstall");
            return Find<ucInstall>(main, "__INSTALL__");
        }

        [Fact]
        public void The_page_lists_the_downloaded_version_installs_it_and_deletes_it()
        {
            string dir = Download(101).Single();
            using (var main = new frmMain(true))
            {
                main.Show();
                ucInstall page = InstallPage(main);
                var list = (DevExpress.XtraEditors.LookUpEdit)Field(page, "leInstall");
                var rows = (DataTable)list.Properties.DataSource;
                Assert.Contains(rows.Rows.Cast<DataRow>(), r => Path.GetFullPath(r["path"].ToString()) == Path.GetFullPath(dir));
                list.EditValue = rows.Rows.Cast<DataRow>().First(r => Path.GetFullPath(r["path"].ToString()) == Path.GetFullPath(dir))["path"];

                Call(page, "btnDelete_Click", null, EventArgs.Empty);
                Assert.False(Directory.Exists(dir));
            }
        }

        [Fact]
        public void Install_starts_the_setup_of_the_chosen_version()
        {
            string dir = Download(101).Single();
            var main = new frmMain(true);
            main.Show();
            ucInstall page = InstallPage(main);
            ((DevExpress.XtraEditors.LookUpEdit)Field(page, "leInstall")).EditValue = dir;
            Call(page, "btnInstall_Click", null, EventArgs.Empty);
            Assert.True(PumpUntil(() => File.Exists(Path.Combine(dir, "WeltanixSetup.calls.log"))));
            Assert.True(main.IsDisposed);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Copy_installation_picks_a_folder_and_copies_plain_or_as_one_executable(bool oneFile)
        {
            string dir = Download(101).Single();
            Directory.CreateDirectory(_target);
            using (var main = new frmMain(true))
            {
                main.Show();
                ucInstall page = InstallPage(main);
                ((DevExpress.XtraEditors.LookUpEdit)Field(page, "leInstall")).EditValue = dir;
                var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        var folders = form as Lordelix.Weltanix.Updater.UI.FolderBrowserDialog;
                        if (folders != null && folders.Visible)
                        {
                            folders.SelectedFolder = _target;
                            folders.DoAction = oneFile;
                            folders.DialogResult = DialogResult.OK;
                        }
                        if (form is frmCopyInstallation && form.Visible && !(bool)Field(form, "_isWorking"))
                            form.Close();
                    }
                };
                answer.Start();
                Call(page, "btnCopy_Click", null, EventArgs.Empty);
                answer.Stop();

                string name = ((Control)Field(page, "leInstall")).Text.Replace(" ", "_").Replace(":", "").Replace(">", "");
                if (oneFile)
                    Assert.True(File.Exists(Path.Combine(_target, name + ".exe")));
                else
                    Assert.True(File.Exists(Path.Combine(_target, name, "WeltanixSetup.exe")));
            }
        }
    }
}
