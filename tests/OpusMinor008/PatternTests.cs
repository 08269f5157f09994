using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Opus.Minor.Pattern;
using LORDELIX.Tests.OpusServer;
using Xunit;

namespace LORDELIX.Tests.OpusMinor008
{
    [Collection("OpusServer")]
    public class PatternTests
    {
        public PatternTests(OpusServerFixture server)
        {
            Host.SignIn(server, "admin", "secret-admin", 10000, 1, true);
        }

        [Fact]
        public void DialogSettings_WrittenForTheUserAreReadBackFromTheServer()
        {
            var settings = new DialogSettings("frmLetterCustomer");
            Assert.True(settings.Read());
            // Write with a key saves that one setting; Set only changes it in memory until Write()
            // sends it.
            Assert.True(settings.Write("columnsorder", "kdnr_dh|firma|print"));
            settings.Set("showpreview", "0");
            Assert.True(settings.Write());

            var again = new DialogSettings("frmLetterCustomer");
            Assert.True(again.Read());
            // columnsorder is "kdnr_dh|firma|print", so firma is at index 1.
            Assert.Equal(1, again.GetVisibleIndex("firma"));
            // The stored "0" reads as false, and the value is typed Boolean.
            Assert.False(again.GetAsBoolean("showpreview", true));
            Assert.Equal(DialogSettings.ColumnDataTypes.Boolean, again.Get_DataType("showpreview"));
            // A key that is not there gives the default.
            Assert.True(again.GetAsBoolean("nosuchkey", true));

            again.Column_Add("Firma", "Firma");
            // A last argument of true saves at once, so a fresh read sees the column hidden and,
            // further on, shown again.
            again.Column_MakeInvisible("Firma", true, true);
            var hidden = new DialogSettings("frmLetterCustomer");
            Assert.True(hidden.Read());
            hidden.Column_Add("Firma", "Firma");
            Assert.False(hidden.Column_IsVisible("Firma"));
            hidden.Column_MakeInvisible("Firma", false, true);
            var shown = new DialogSettings("frmLetterCustomer");
            Assert.True(shown.Read());
            Assert.True(shown.Column_IsVisible("Firma"));
        }

        [Fact]
        public void ViewDialogSettings_InItsPopup_ShowsAColumnAgainAndCloses()
        {
            Host.Ui(() =>
            {
                var settings = new DialogSettings("frmLetterCustomer");
                Assert.True(settings.Read());
                // Hidden without saving; the click in the popup must show it again and save, as
                // the fresh read at the end checks.
                settings.Column_MakeInvisible("fpclient", true, false);
                settings.Column_Add("fpclient", "Kunde");
                var view = new ucViewDialogSettings(settings);
                var owner = new Form();
                owner.Show();
                var popup = new PopupControl.Popup(view);
                popup.Show(owner, Point.Empty);
                Assert.True(Host.Pump(() => popup.Visible));

                // one click on the check box of the focused cell ticks it once
                var grid = Host.Field<Control>(view, "dgcColumns").Controls.OfType<DataGridView>().First();
                // Row 0, column 1 is the check box; mouse down and up land in the middle of its
                // cell.
                grid.CurrentCell = grid[1, 0];
                Rectangle box = grid.GetCellDisplayRectangle(1, 0, false);
                var click = new MouseEventArgs(MouseButtons.Left, 1, box.X + box.Width / 2, box.Y + box.Height / 2, 0);
                Host.Call(grid, "OnMouseDown", click);
                Host.Call(grid, "OnMouseUp", click);
                // Gives the grid time to take the value before the popup closes.
                Host.Pump(() => false, 300);
                Host.Call(view, "btnClose_Click", view, EventArgs.Empty);
                Assert.True(Host.Pump(() => !popup.Visible));
                owner.Close();
            });

            var again = new DialogSettings("frmLetterCustomer");
            again.Read();
            again.Column_Add("fpclient", "Kunde");
            Assert.True(again.Column_IsVisible("fpclient"));
        }
    }
}
