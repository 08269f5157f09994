using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UserConfig.Objects;
using LORDELIX.Weltanix.UserConfig.UI;
using Xunit;

namespace LORDELIX.Tests.UserConfigUI005
{
    /// <summary>
    /// Tests in one xunit collection never run in parallel, so the static state they share
    /// (Core.SaveDirect, ucStores.Stores) is touched by one test at a time.
    /// </summary>
    [Collection("UserConfigUI005")]
    public class SharesTests
    {
        /// <summary>
        /// Guid of the right that NewConfig gives to alice only.
        /// </summary>
        const string RightShareUser = "3891f7e4-b631-4026-b592-a64810a11a27";

        /// <summary>Edits a share cell as the grid does: the editor opens (its list is filled), then the value changes.</summary>
        static void Edit(ucShares shares, int row, string column, object value)
        {
            GridView view = Host.Get<GridView>(shares, "view_Shares");
            GridColumn gridColumn = Host.Get<GridColumn>(shares, column);
            Host.Call(shares, "view_Shares_CustomRowCellEditForEditing", view, new CustomRowCellEditEventArgs(row, gridColumn, gridColumn.ColumnEdit));
            // List columns take the shown text ("Alice Meyer", "Bob Kern"), yet the share is read
            // back with the user's Guid.
            Host.Call(shares, "view_Shares_CellValueChanging", view, new CellValueChangedEventArgs(row, gridColumn, value));
        }

        /// <summary>Adds a share and edits it: from alice, of a type, to a target, with dates.</summary>
        static void AddShare(ucShares shares, int typeText, object to, DateTime from, DateTime until)
        {
            Host.Click(shares, "btnShareAdd_Click");
            int row = Host.Row(shares, "view_Shares", "UserFrom", "");
            Edit(shares, row, "gc_ShareFrom", "Alice Meyer");
            Edit(shares, row, "gc_ShareType", Core.GetLanguageText(typeText));
            // The target's form follows the type set just before: a user's name, "section - store"
            // text or a store number.
            Edit(shares, row, "gc_ShareTo", to);
            Edit(shares, row, "gc_ShareStart", from);
            Edit(shares, row, "gc_ShareEnd", until);
        }

        /// <summary>
        /// Alice gets store 5, the Kitchen section at 5 and the share right; bob gets none. The
        /// objects handed out are the ones written, so their Guids match what is read back.
        /// </summary>
        static string NewConfig(out User alice, out User bob, out Section kitchen)
        {
            User a = new User(null, "Alice", "Meyer", "alice", null, null, null, false);
            User b = new User(null, "Bob", "Kern", "bob", null, null, null, false);
            Section k = new Section { Name = "Kitchen" };
            string path = Host.NewConfig(config =>
            {
                k.Add_Store(5);
                k.SetStateNew();
                config.Sections.Add(k);
                a.AddStore(5);
                a.AddSection(k.Guid, 5);
                a.AddRight(RightShareUser);
                a.SetStateNew();
                b.SetStateNew();
                config.User.Add(a);
                config.User.Add(b);
            });
            alice = a;
            bob = b;
            kitchen = k;
            return path;
        }

        [Fact]
        public void Add_change_and_delete_shares_of_each_type_for_all_users()
        {
            User alice, bob;
            Section kitchen;
            string path = NewConfig(out alice, out bob, out kitchen);
            // A fixed day keeps the dates exact when they are compared after writing.
            DateTime day = new DateTime(2026, 3, 1);

            Host.Run(path, form =>
            {
                ucShares shares = Host.Page<ucShares>(form, "Shares");
                AddShare(shares, 20348, "Bob Kern", day, day.AddDays(7));
                // The section target is shown by name but is written as the section's Guid plus "
                // - 5".
                AddShare(shares, 20350, "Kitchen - 5", day, day.AddDays(14));
                // The store target is the number 5, later found in UserTo as "5".
                AddShare(shares, 20351, 5, day, day.AddDays(21));

                // change: the user share ends later
                Edit(shares, Host.Row(shares, "view_Shares", "UserTo", bob.Guid), "gc_ShareEnd", day.AddDays(30));

                // delete: a click on the delete cell of the store share
                GridView view = Host.Get<GridView>(shares, "view_Shares");
                // The delete column is found through its Tag, which holds the GridColumn object
                // itself.
                DataGridView grid = (DataGridView)Host.Get<Control>(shares, "grid_Shares").Controls.OfType<DataGridView>().First();
                int column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.Tag == Host.Get<GridColumn>(shares, "gc_ShareRemove")).Index;
                grid.CurrentCell = grid[column, Host.Row(shares, "view_Shares", "UserTo", "5")];
                // The delete asks first; the answer is set up before the click.
                Host.AnswerYes();
                Host.Click(shares, "view_Shares_Click");
                // -1: no row holds this value any more.
                Assert.Equal(-1, Host.Row(shares, "view_Shares", "UserTo", "5"));
                form.AcceptButton.PerformClick();
            });

            List<Share> read = Host.Read(path).Shares.ToList();
            // Three shares added, one deleted: two are left.
            Assert.Equal(2, read.Count);
            Share toBob = read.Single(s => s.ShareType == Share.ShareTypes.User);
            Assert.Equal(alice.Guid, toBob.UserFrom);
            Assert.Equal(bob.Guid, toBob.UserTo);
            Assert.Equal(day, toBob.DateFrom);
            Assert.Equal(day.AddDays(30), toBob.DateTo);
            Share toKitchen = read.Single(s => s.ShareType == Share.ShareTypes.Section);
            // Written form of the section share: the Guid, not the name shown in the grid.
            Assert.Equal(kitchen.Guid + " - 5", toKitchen.UserTo);
            Assert.Equal(day.AddDays(14), toKitchen.DateTo);
        }

        [Fact]
        public void One_user_administration_writes_its_shares_and_OnClose_hands_the_configuration_back()
        {
            User alice, bob;
            Section kitchen;
            string path = NewConfig(out alice, out bob, out kitchen);
            CUserConfig config = Host.Read(path);
            // Set by OnClose, the only way the control hands its configuration back.
            CUserConfig closed = null;
            DialogResult result = DialogResult.None;
            try
            {
                Exception error = null;
                // WinForms controls and the DateTimePicker need an STA thread. Exceptions are
                // caught there and rethrown on the test thread, or the test would not fail.
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        using (Form form = new Form())
                        {
                            // Given alice alone, the control fills UserFrom itself, so the new row
                            // is found by its empty UserTo.
                            ucShares shares = new ucShares(config, config.User.Get(alice.Guid), new Dictionary<int, string>()) { Dock = DockStyle.Fill };
                            shares.OnClose += (sender, userConfig, dialogResult) => { closed = userConfig; result = dialogResult; };
                            form.Controls.Add(shares);
                            form.Show();
                            Host.Pump();
                            Host.Click(shares, "btnShareAdd_Click");
                            int row = Host.Row(shares, "view_Shares", "UserTo", "");
                            Edit(shares, row, "gc_ShareTo", "Bob Kern");
                            Edit(shares, row, "gc_ShareStart", new DateTime(2026, 3, 1));
                            // the end date: a click opens the grid's date editor, its box is ticked and Enter closes it
                            DataGridView grid = Host.Get<Control>(shares, "grid_Shares").Controls.OfType<DataGridView>().First();
                            int column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.Tag == Host.Get<GridColumn>(shares, "gc_ShareEnd")).Index;
                            Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
                            // 5 pixels inside the cell, so the press lands in the end date cell
                            // and not on its border.
                            Host.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0));
                            DateTimePicker picker = grid.Controls.OfType<DateTimePicker>().Single();
                            picker.Checked = true;
                            Host.Call(picker, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                            Host.Click(shares, "btnClose_Click");
                        }
                    }
                    catch (Exception e) { error = e; }
                });
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.Start();
                thread.Join();
                // error.ToString() keeps the inner stack trace in the message.
                if (error != null) throw new Exception(error.ToString(), error);
            }
            finally
            {
                // SaveDirect is static and is reset even when the thread failed, so later tests
                // don't write each edit at once.
                Core.SaveDirect = false;
            }

            Share share = closed.Shares.Single();
            // The close button reports Cancel.
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(alice.Guid, share.UserFrom);
            Assert.Equal(bob.Guid, share.UserTo);
            Assert.False(share.FromAdmin);
            // The configuration passed in stays without shares; only the one handed back through
            // OnClose holds the new share.
            Assert.Empty(config.Shares);
            // SaveDirect: each edit was written at once.
            Share written = Host.Read(path).Shares.Single();
            Assert.Equal(bob.Guid, written.UserTo);
            Assert.Equal(new DateTime(2026, 3, 1), written.DateFrom);
            // Only the day is compared, since the picker's value carries a time of day.
            Assert.Equal(DateTime.Today, written.DateTo?.Date);
        }
    }
}
