using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Lordelix.Weltanix.Updater.Tools;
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
        private readonly UpdaterServer _server;
        private readonly Dialogs _dialogs = new Dialogs();
        /// <summary>
        /// A fresh name per test instance, so copies from other runs never collide; Dispose removes
        /// it.
        /// </summary>
        private readonly string _target = Path.Combine(Path.GetTempPath(), "Updater011Copy_" + Guid.NewGuid().ToString("N"));

        public InstallTests(UpdaterServer server)
        {
            _server = server;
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

        /// <summary>
        /// Logs on once and downloads each version through the same page; the directories come back
        /// in the order of the versions given.
        /// </summary>
        private static string[] Download(params int[] dversions)
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                ucDownload page = DownloadPage(main);
                return dversions.Select(v => DownloadTests.DownloadBehindTheTicket(page, v, false)).ToArray();
            }
        }

        /// <summary>
        /// The tab is selected before the page is looked up, as a user would open it.
        /// </summary>
        internal static ucInstall InstallPage(frmMain main)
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
                // Full paths are compared because a listed path and the returned one may differ in
                // form, for example relative against absolute.
                Assert.Contains(rows.Rows.Cast<DataRow>(), r => Path.GetFullPath(r["path"].ToString()) == Path.GetFullPath(dir));
                // The list's own value is used, so the selection matches its key exactly.
                list.EditValue = rows.Rows.Cast<DataRow>().First(r => Path.GetFullPath(r["path"].ToString()) == Path.GetFullPath(dir))["path"];

                Call(page, "btnDelete_Click", null, EventArgs.Empty);
                Assert.False(Directory.Exists(dir));
            }
        }

        [Fact]
        public void Install_starts_the_setup_of_the_chosen_version()
        {
            string dir = Download(101).Single();
            // No using here: installing closes the main window, as the last assertion checks.
            var main = new frmMain(true);
            main.Show();
            ucInstall page = InstallPage(main);
            ((DevExpress.XtraEditors.LookUpEdit)Field(page, "leInstall")).EditValue = dir;
            Call(page, "btnInstall_Click", null, EventArgs.Empty);
            Assert.True(PumpUntil(() => _server.Started("WeltanixSetup").Contains(Path.GetFullPath(Path.Combine(dir, "WeltanixSetup.exe")))));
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
                // The copy runs modal dialogs that block the call; a Windows Forms timer still
                // ticks inside their message loop and answers them.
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
                            // Setting DialogResult on a modal form closes it and returns from the
                            // dialog.
                            folders.DialogResult = DialogResult.OK;
                        }
                        // The copy window is closed only once its work is done.
                        if (form is frmCopyInstallation && form.Visible && !(bool)Field(form, "_isWorking"))
                            form.Close();
                    }
                };
                answer.Start();
                Call(page, "btnCopy_Click", null, EventArgs.Empty);
                // Stopped at once so it does not act on forms of later steps.
                answer.Stop();

                // The file name is the listed name with spaces as underscores and ':' and '>'
                // dropped; "Weltanix Standard 1.0.0" gives "Weltanix_Standard_1.0.0".
                string name = ((Control)Field(page, "leInstall")).Text.Replace(" ", "_").Replace(":", "").Replace(">", "");
                if (oneFile)
                    Assert.True(File.Exists(Path.Combine(_target, name + ".exe")));
                else
                    Assert.True(File.Exists(Path.Combine(_target, name, "WeltanixSetup.exe")));
            }
        }

        /// <summary>Both buttons of the page's update section over two versions of one distribution, through the progress dialog.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Create_update_builds_the_update_folder_or_the_single_zip_from_two_versions(bool oneZip)
        {
            // The match at index 1 must be found even though a partial match begins at index 0.
            Assert.Equal(1, CreateFPUpdate.FindBytes(new byte[] { 1, 1, 2 }, new byte[] { 1, 2 }));
            // dirs[0] holds version 101, the source; dirs[1] holds 102, the target.
            string[] dirs = Download(101, 102);
            // One install page listens for created updates, as in the updater; the pages of earlier tests' windows leave.
            typeof(CreateFPUpdate).GetField("_updateHandler", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            using (var main = new frmMain(true))
            {
                main.Show();
                ucInstall page = InstallPage(main);
                ((DevExpress.XtraEditors.LookUpEdit)Field(page, "le_UpdateSource")).EditValue = dirs[0];
                ((DevExpress.XtraEditors.LookUpEdit)Field(page, "le_UpdateTarget")).EditValue = dirs[1];
                var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (s, e) =>
                {
                    // Copied first, because handling a dialog may close it and change OpenForms
                    // during the loop.
                    foreach (CreateUpdateDialog dialog in Application.OpenForms.OfType<CreateUpdateDialog>().ToList())
                    {
                        // The dialog starts its work when it is activated; Xvfb has no window manager that activates it.
                        if (!(bool)Field(dialog, "_bIsStarted"))
                            Call(dialog, "OnActivated", EventArgs.Empty);
                        else if (((Control)Field(dialog, "_btn_CancelCreateUpdate")).Text == "Close")
                            Call(dialog, "btn_CancelCreateUpdate_Click", null, EventArgs.Empty);
                    }
                };
                answer.Start();
                Call(page, oneZip ? "btn_CreateSingleZipFile_Click" : "btn_CreateUpdate_Click", null, EventArgs.Empty);
                answer.Stop();

                // Exactly one update folder for customer 10001 must have been created.
                string update = Directory.GetDirectories(Configuration.GetUpdatesDirectory(), "Update-10001-*").Single();
                // This file is present in the source version only, so the update must list it for
                // deletion.
                string deleted = "manufacturer\\alpha\\6f1c2a10-0111-4000-8000-000000000005.txt";
                if (oneZip)
                {
                    Assert.Contains(deleted, File.ReadAllLines(Path.Combine(update, "FilesToDelete.dat")));
                    using (var zip = new ZipFile(Directory.GetFiles(update, "*.zip").Single()))
                    {
                        // The start page is found by its name's end, since its folder inside the
                        // archive is not fixed here.
                        ZipEntry start = zip.Cast<ZipEntry>().Single(entry => entry.Name.EndsWith("app.html"));
                        string html = new StreamReader(zip.GetInputStream(start)).ReadToEnd();
                        Assert.Contains("clsid:6f1c2a10-0041-4000-8000-00000000a941", html);
                        Assert.Contains("add102.zip", html);
                        Assert.NotNull(zip.GetEntry("projects/tables/opus_dversion.dht"));
                    }
                    return;
                }
                // components.txt holds a single line: the component name, a space, then its
                // archive name.
                string[] component = File.ReadAllLines(Path.Combine(update, "data", "manufacturer", "components.txt")).Single().Split(' ');
                Assert.Equal("alpha", component[0]);
                using (var zip = new ZipFile(Path.Combine(update, "data", "manufacturer", component[1] + ".zip")))
                    Assert.Equal("6f1c2a10-0112-4000-8000-000000000005.txt", zip.Cast<ZipEntry>().Single().Name);
                Assert.Contains(deleted, File.ReadAllLines(Path.Combine(update, "data", "tools", "FilesToDelete.dat")));
                // The source version's name, then the customer number.
                Assert.Equal(new[] { "Weltanix Standard 1.0.0", "10001" }, File.ReadAllLines(Path.Combine(update, "data", "tools", "UpdateFromVersion.dat")));
                Assert.True(File.Exists(Path.Combine(update, "data", "manufacturer", "opus_dealerdata.zip")));
                Assert.True(File.Exists(Path.Combine(update, "setup.ini")));
                // The page lists the new update among the installable ones.
                var rows = (DataTable)((DevExpress.XtraEditors.LookUpEdit)Field(page, "leInstall")).Properties.DataSource;
                Assert.Contains(rows.Rows.Cast<DataRow>(), r => r["name"].ToString().StartsWith("Update (KdNr: 10001) Weltanix Standard 1.0.0-> "));
            }
        }

        [Fact]
        public void Create_update_refuses_a_target_that_is_not_a_higher_version()
        {
            string dir = Download(101).Single();
            using (var main = new frmMain(true))
            {
                main.Show();
                ucInstall page = InstallPage(main);
                ((DevExpress.XtraEditors.LookUpEdit)Field(page, "le_UpdateSource")).EditValue = dir;
                ((DevExpress.XtraEditors.LookUpEdit)Field(page, "le_UpdateTarget")).EditValue = dir;
                Call(page, "btn_CreateUpdate_Click", null, EventArgs.Empty);
                Assert.True(_dialogs.Saw("An Update has to be created with a higher Version."));
                // A refused request leaves no update folder behind.
                Assert.Empty(Directory.GetDirectories(Configuration.GetUpdatesDirectory(), "Update-*"));
            }
        }
    }
}
