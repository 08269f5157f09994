using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Opus.Minor.Tools.ServerExplorer;
using LORDELIX.Tests.OpusServer;
using Xunit;

namespace LORDELIX.Tests.OpusMinor008
{
    /// <summary>
    /// Every class in the "OpusServer" collection shares one server fixture, and xUnit runs them
    /// one after another. Files and rows left behind by one test are therefore still there for the
    /// next.
    /// </summary>
    [Collection("OpusServer")]
    public class ServerExplorerTests
    {
        private readonly OpusServerFixture _server;
        private readonly string _upload;

        public ServerExplorerTests(OpusServerFixture server)
        {
            _server = server;
            // Files written straight into this folder appear in the "Upload" share of the server
            // run by the fixture.
            _upload = Path.Combine(server.Work, "files", "shares", "upload");
        }

        /// <summary>The explorer as the host places it: in a form, for the signed-in user, shares loaded.</summary>
        private ucServerExplorer Open(out Form form)
        {
            // The rights shown follow Host.Uid, so Host.SignIn must run before Open.
            var explorer = new ucServerExplorer(_server.NewService()) { _ServerUserID = Host.Uid, Dock = DockStyle.Fill };
            form = new Form { Width = 900, Height = 600 };
            form.Controls.Add(explorer);
            explorer._Parent = form;
            // LoadData must succeed before the form is shown, or there are no shares to select.
            Assert.True(explorer.LoadData());
            form.Show();
            // The condition never holds, so messages are pumped for the whole wait and the list
            // and tree can fill.
            Host.Pump(() => false, 300);
            return explorer;
        }

        private static ListView Files(ucServerExplorer explorer)
        {
            // The control is looked up by its field name, so renaming a designer field breaks
            // these helpers.
            return Host.Field<ListView>(explorer, "lvServerFiles");
        }

        private static string[] FileNames(ucServerExplorer explorer)
        {
            return Files(explorer).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        private static void Select(ucServerExplorer explorer, string share)
        {
            ListView shares = Host.Field<ListView>(explorer, "lvDirectories");
            shares.SelectedItems.Clear();
            // Single throws if the share is missing or listed twice. Clearing the selection first
            // keeps exactly one share selected.
            shares.Items.Cast<ListViewItem>().Single(i => i.Text == share).Selected = true;
            Host.Pump(() => false, 300);
        }

        /// <summary>Answers the next modal dialog of type T (found among the open forms) once it shows.</summary>
        private static void Answer(Func<Form, bool> isDialog, Action<Form> answer)
        {
            // A modal dialog blocks the call that opens it, so this must be set up before that
            // call. The timer ticks inside the dialog's own message loop and finds it there.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Visible skips forms that have been created but not shown yet.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && isDialog(f));
                if (dialog == null)
                    return;
                // The timer is stopped before answering, so the same dialog is never answered
                // twice and later dialogs are left alone.
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// The same name dialog also asks for the name of a new folder.
        /// </summary>
        private static void Rename(string name)
        {
            Answer(f => f is frmRenameFile, f =>
            {
                Host.Field<TextBox>(f, "txtName").Text = name;
                Host.Field<Button>(f, "btnOk").PerformClick();
            });
        }

        private static void Yes()
        {
            // Message boxes are matched by type name among the open forms. The "&" mnemonic is
            // stripped before the Yes button is compared.
            Answer(f => f.GetType().Name == "MessageBoxForm", f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick());
        }

        [Fact]
        public void Explorer_ListsTheSharesOfTheUsersRights_TheFolderTreeAndTheFiles()
        {
            Host.SignIn(_server, "dealer", "secret-dealer", 10001, 2, false);
            Directory.CreateDirectory(Path.Combine(_upload, "docs", "2026"));
            File.WriteAllText(Path.Combine(_upload, "readme.txt"), "hello");
            File.SetLastWriteTime(Path.Combine(_upload, "readme.txt"), new DateTime(2026, 5, 17, 20, 10, 0));
            Host.Ui(() =>
            {
                Form form;
                ucServerExplorer explorer = Open(out form);
                ListView shares = Host.Field<ListView>(explorer, "lvDirectories");
                // The dealer sees both shares in this order. As the rest of this test shows, only
                // "Upload" allows upload and delete.
                Assert.Equal(new[] { "Vorlagen", "Upload" }, shares.Items.Cast<ListViewItem>().Select(i => i.Text));

                Select(explorer, "Upload");
                TreeView tree = Host.Field<TreeView>(explorer, "tvServerDirectories");
                // The share is the root node, and its folders are nested below it.
                Assert.Equal("docs", tree.Nodes[0].Nodes[0].Text);
                Assert.Equal("2026", tree.Nodes[0].Nodes[0].Nodes[0].Text);
                Assert.Contains("readme.txt", FileNames(explorer));
                // The fixed write time gives a known text in column 3.
                Assert.Equal("17.05.2026 20:10", Files(explorer).Items.Cast<ListViewItem>().Single(i => i.Text == "readme.txt").SubItems[3].Text);
                // Enter is called directly because it sets which menu items are available for the
                // current share.
                Host.Call(explorer, "lvServerFiles_Enter", explorer, EventArgs.Empty);
                Assert.True(Host.Field<ToolStripMenuItem>(explorer, "ts_SF_Upload").Available);

                Select(explorer, "Vorlagen");
                Host.Call(explorer, "lvServerFiles_Enter", explorer, EventArgs.Empty);
                // On "Vorlagen" the dealer gets neither upload nor delete.
                Assert.False(Host.Field<ToolStripMenuItem>(explorer, "ts_SF_Upload").Available);
                Assert.False(Host.Field<ToolStripMenuItem>(explorer, "ts_SF_Delete").Available);
                form.Close();
            });
        }

        [Fact]
        public void Explorer_CreatesRenamesAndDeletesFoldersAndFiles_AndShowsFileProperties()
        {
            // The admin signs in so that folders and files in "Upload" can be changed.
            Host.SignIn(_server, "admin", "secret-admin", 10000, 1, true);
            File.WriteAllText(Path.Combine(_upload, "old.txt"), "properties");
            File.WriteAllText(Path.Combine(_upload, "gone.txt"), "x");
            string shown = null;
            Host.Ui(() =>
            {
                Form form;
                ucServerExplorer explorer = Open(out form);
                Select(explorer, "Upload");
                TreeView tree = Host.Field<TreeView>(explorer, "tvServerDirectories");
                // After Enter on the tree, the menu actions work on folders rather than files.
                Host.Call(explorer, "tvServerDirectories_Enter", explorer, EventArgs.Empty);

                // Armed before the click because the name dialog is modal.
                Rename("letters");
                Host.Call(explorer, "ts_SF_CreateDirectory_Click", explorer, EventArgs.Empty);
                Assert.True(Directory.Exists(Path.Combine(_upload, "letters")));

                // The tree is rebuilt after the change, so the node is looked up again by its
                // text.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "letters");
                Rename("mail");
                Host.Call(explorer, "ts_SF_Rename_Click", explorer, EventArgs.Empty);
                Assert.True(Directory.Exists(Path.Combine(_upload, "mail")));

                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "mail");
                Yes();
                Host.Call(explorer, "ts_SF_Delete_Click", explorer, EventArgs.Empty);
                Assert.False(Directory.Exists(Path.Combine(_upload, "mail")));

                // Selecting the share root reloads the file list. The pump waits until old.txt is
                // listed.
                tree.SelectedNode = tree.Nodes[0];
                Host.Pump(() => FileNames(explorer).Contains("old.txt"));
                // Switches the menu actions from folders to files.
                Host.Call(explorer, "lvServerFiles_Enter", explorer, EventArgs.Empty);
                ListView files = Files(explorer);
                files.Items.Cast<ListViewItem>().Single(i => i.Text == "old.txt").Selected = true;
                Rename("new.txt");
                Host.Call(explorer, "ts_SF_Rename_Click", explorer, EventArgs.Empty);
                Assert.Contains("new.txt", FileNames(explorer));

                // Setting Selected only adds to the selection, so it is cleared first to act on
                // one file.
                files.SelectedItems.Clear();
                files.Items.Cast<ListViewItem>().Single(i => i.Text == "new.txt").Selected = true;
                Answer(f => f is frmFileInfo, f =>
                {
                    DataGridView grid = f.Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<DataGridView>().Single();
                    // The text is only captured inside the tick. It is checked after Host.Ui so
                    // that no assertion throws inside the dialog's loop.
                    shown = string.Join(";", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value));
                    f.Close();
                });
                Host.Call(explorer, "ts_SF_Settings_Click", explorer, EventArgs.Empty);

                files.SelectedItems.Clear();
                files.Items.Cast<ListViewItem>().Single(i => i.Text == "gone.txt").Selected = true;
                Yes();
                Host.Call(explorer, "ts_SF_Delete_Click", explorer, EventArgs.Empty);
                Assert.DoesNotContain("gone.txt", FileNames(explorer));
                form.Close();
            });
            // Size=10 is the byte length of "properties".
            Assert.Contains("Name=new.txt;Size=10;", shown);
            Assert.False(File.Exists(Path.Combine(_upload, "gone.txt")));
        }

        [Fact]
        public void Explorer_UploadsADroppedFileAndDownloadsItInChunks()
        {
            Host.SignIn(_server, "dealer", "secret-dealer", 10001, 2, false);
            string local = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "explorer_" + Guid.NewGuid().ToString("N"))).FullName;
            // The seeded random gives the same bytes on every run, so a failure can be reproduced.
            var content = new byte[100000];
            new Random(3).NextBytes(content);
            File.WriteAllBytes(Path.Combine(local, "catalogue.bin"), content);
            string[] uploaded = null;
            Host.Ui(() =>
            {
                Form form;
                ucServerExplorer explorer = Open(out form);
                explorer.OnUploadReady += files => uploaded = files;
                Select(explorer, "Upload");

                var data = new DataObject();
                var drop = new System.Collections.Specialized.StringCollection { Path.Combine(local, "catalogue.bin") };
                data.SetFileDropList(drop);
                // The drop handler is called directly with a file drop list in place of a real
                // drag.
                Host.Call(explorer, "lvServerFiles_DragDrop", explorer, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // Waits for both the upload event and the refreshed listing, since either may come
                // later.
                Assert.True(Host.Pump(() => uploaded != null && FileNames(explorer).Contains("catalogue.bin")));

                string target = Directory.CreateDirectory(Path.Combine(local, "download")).FullName;
                var list = new TransferFileList { new TransferFile("catalogue.bin") };
                // As a non-top-level form it can be hosted inside the test form.
                var transfer = new frmFileTransfer(list, explorer, "upload", false, target) { TopLevel = false };
                bool closed = false;
                transfer.OnClosed += t => closed = true;
                form.Controls.Add(transfer);
                transfer.Show();
                // The transfer signals that it has finished only through OnClosed.
                Assert.True(Host.Pump(() => closed));
                form.Close();
            });
            Assert.Equal(new[] { Path.Combine(local, "catalogue.bin") }, uploaded);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(_upload, "catalogue.bin")));
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(local, "download", "catalogue.bin")));
            Assert.Contains(Host.ToolTips, t => t.StartsWith("1 Upload beendet"));
        }
    }
}
