using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using LORDELIX.Opus.Minor.Tools.DatabaseViewer;
using LORDELIX.Tests.OpusServer;
using LORDELIX.UI.DHDevExpress.GridFilter;
using Microsoft.Win32;
using Xunit;

namespace LORDELIX.Tests.OpusMinor008
{
    /// <summary>
    /// Shares the OpusServer fixture, and with it the static Host state, with the other classes of
    /// that collection; xunit does not run them in parallel.
    /// </summary>
    [Collection("OpusServer")]
    public class DatabaseViewerTests
    {
        const string DebugKey = @"HKEY_CURRENT_USER\Software\DH_Software\Debug";

        public DatabaseViewerTests(OpusServerFixture server)
        {
            // Signing in again before each test also clears the recorded tool tips and sounds.
            Host.SignIn(server, "admin", "secret-admin", 10000, 1, true);
        }

        /// <summary>The grid of the first result tab, once it is there.</summary>
        private static DataTable Result(XtraTabControl tabs)
        {
            // Results arrive in the background; on timeout the tool tips shown so far go into the
            // failure message.
            Assert.True(Host.Pump(() => tabs.TabPages.Count > 0), string.Join(" | ", Host.ToolTips));
            ucResult result = tabs.TabPages[0].Controls.OfType<ucResult>().Single();
            GridControl grid = Host.Field<DevExpress.XtraEditors.PanelControl>(result, "pnlData").Controls.OfType<GridControl>().Single();
            // The filter bar must be bound to the very grid that shows the result.
            Assert.Same(grid, Host.Field<FilterBar>(result, "fbFilter").GridControl);
            return (DataTable)grid.DataSource;
        }

        [Fact]
        public void DatabaseEditor_RunsAProcedureWithItsParameterAndAStatement_EachResultInAGridWithTheFilterBar()
        {
            // With OpusSqlDirect at 1 the editor has a second tab for free SQL; with 0 it has only
            // one, as checked at the end.
            Registry.SetValue(DebugKey, "OpusSqlDirect", 1);
            Host.Ui(() =>
            {
                var form = new frmDatabaseEditor();
                form.Show();
                var procedures = Host.Field<ucStoredProcedures>(form, "ucStoredProcedures1");
                TreeList tree = Host.Field<TreeList>(procedures, "tlStoredProcedures");
                // The procedure list loads in the background; the server is expected to offer
                // three.
                Assert.True(Host.Pump(() => tree.Nodes.Count == 3));

                tree.FocusedNode = tree.Nodes.Single(n => n.GetDisplayText(Host.Field<DevExpress.XtraTreeList.Columns.TreeListColumn>(procedures, "tlcName")) == "s_DealersByCountry");
                // The condition never holds, so this is a 200 ms wait that keeps messages flowing
                // while the parameter grid loads.
                Host.Pump(() => false, 200);
                var parameters = (DataTable)Host.Field<GridControl>(procedures, "dgcData").DataSource;
                Assert.Equal("@country", parameters.Rows[0]["PARAMETER_NAME"]);
                // With @country set to 2 only dealer 10002 is expected.
                parameters.Rows[0]["value"] = "2";
                Host.Call(procedures, "simpleButton1_Click", procedures, EventArgs.Empty);
                DataTable dealers = Result(Host.Field<XtraTabControl>(procedures, "xtcResult"));
                Assert.Equal(new[] { 10002 }, dealers.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["kdnr_dh"])));

                var pages = Host.Field<XtraTabControl>(form, "xtcSQLEditor");
                Assert.Equal(2, pages.TabPages.Count);
                // The second tab is selected first and given time to load before its editor is
                // used.
                pages.SelectedTabPage = pages.TabPages[1];
                var editor = Host.Field<ucSQLEditor>(form, "ucSQLEditor1");
                Host.Pump(() => false, 200);
                Host.Field<RichTextBox>(editor, "txtSQLText").Text = "select land from tbCountry order by guid";
                Host.Call(editor, "btnExecute_Click", editor, EventArgs.Empty);
                DataTable countries = Result(Host.Field<XtraTabControl>(editor, "xtcResult"));
                Assert.Equal(new[] { "Deutschland", "Oesterreich" }, countries.Rows.Cast<DataRow>().Select(r => r["land"].ToString()));
                form.Close();

                Registry.SetValue(DebugKey, "OpusSqlDirect", 0);
                var plain = new frmDatabaseEditor();
                Assert.Equal(1, Host.Field<XtraTabControl>(plain, "xtcSQLEditor").TabPages.Count);
                plain.Dispose();
            });
        }

        [Fact]
        public void SqlEditor_ColoursKeywordsFromItsKeywordList_AndShowsAServerError()
        {
            Host.Ui(() =>
            {
                var editor = new ucSQLEditor();
                var form = new Form();
                form.Controls.Add(editor);
                form.Show();
                RichTextBox text = Host.Field<RichTextBox>(editor, "txtSQLText");
                // SELECT must come out blue and the comment slate gray; the unknown table makes
                // the server report an error.
                text.Text = "SELECT x FROM tbNoSuchTable -- all";
                text.Select(0, 6);
                Assert.Equal(System.Drawing.Color.Blue, text.SelectionColor);
                text.Select(text.Text.IndexOf("-- all"), 6);
                Assert.Equal(System.Drawing.Color.SlateGray, text.SelectionColor);

                Host.Call(editor, "btnExecute_Click", editor, EventArgs.Empty);
                // Done when the button is enabled again and the error has arrived as a tool tip;
                // no result tab may be made.
                Assert.True(Host.Pump(() => Host.Field<Button>(editor, "btnExecute").Enabled && Host.ToolTips.Count > 0));
                Assert.Empty(Host.Field<XtraTabControl>(editor, "xtcResult").TabPages);
                form.Close();
            });
            // Read after Ui has returned; the single tool tip names the unknown table.
            Assert.Contains("tbNoSuchTable", Host.ToolTips.Single());
        }
    }
}
