using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Opus.Minor.PrintLetter;
using LORDELIX.Tests.OpusServer;
using Xunit;

namespace LORDELIX.Tests.OpusMinor008
{
    [Collection("OpusServer")]
    public class PrintLetterTests
    {
        private readonly OpusServerFixture _server;

        public PrintLetterTests(OpusServerFixture server)
        {
            _server = server;
            Host.SignIn(server, "admin", "secret-admin", 10000, 1, true);
        }

        [Fact]
        public void LetterCustomer_LoadsDealersTemplatesAndLinesAndMakesAPrintJobForTheTickedDealers()
        {
            Host.Ui(() =>
            {
                var form = new frmLetterCustomer();
                form.Show();
                var grid = Host.Field<SourceGrid.Grid>(form, "grid1");
                // Dealers and distribution versions load in the background; a header row plus two
                // dealers gives RowsCount 3.
                Assert.True(Host.Pump(() => grid.RowsCount == 3 && Host.Field<ComboBox>(form, "cbDistribution_Version").Items.Count > 0));
                Assert.Equal("10001", grid[1, 0].Value.ToString());
                Assert.Equal("Anschreiben.docx", Host.Field<ComboBox>(form, "cbPrintTemplate").Text);
                Assert.Equal("Weltanix Standard", Host.Field<ComboBox>(form, "cbDistribution_Strang").Text);

                Host.Call(form, "btnSave_Click", form, EventArgs.Empty); // nothing ticked yet: no job
                // Ticks every dealer, so the second save makes one job each for 10001 and 10002.
                Host.Call(form, "btnDeliveryAll_Click", form, EventArgs.Empty);
                Host.Call(form, "btnSave_Click", form, EventArgs.Empty);
                form.Close();
            });

            // Only jobs with this stateIdent come from this letter; the customer letter prints
            // with type Printer.
            DataTable jobs = Host.Sql("select customer, template, printType from tbPrintJobs where stateIdent = '6D65C938-B5ED-4f26-B478-A32917110774' order by customer");
            Assert.Equal(new[] { 10001, 10002 }, jobs.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["customer"])));
            Assert.All(jobs.Rows.Cast<DataRow>(), r => Assert.Equal("Printer", r["printType"]));
            Assert.Contains(Host.ToolTips, t => t.Contains("Der Job wurde für 2 Händler erzeugt."));
        }

        [Fact]
        public void LetterPayment_SendsAContractJobWithTheContractTemplate()
        {
            // Host.Sql reads Tables[0], so the insert is followed by a select that returns one.
            Host.Sql("insert into tbPaymentDue values (10001, @p0); select customer from tbPaymentDue", "8b56f78d-e2b0-4ebc-86a4-0cc18cb1054d"); // the contract dealer is due for a bill too
            Host.Ui(() =>
            {
                var form = new frmLetterPayment();
                form.Show();
                var grid = Host.Field<SourceGrid.Grid>(form, "dgvData");
                Assert.True(Host.Pump(() => grid.RowsCount > 1));
                Assert.Equal("Vertrag.docx", Host.Field<ComboBox>(form, "cbPrintTemplate").Text);

                // Ticks column 7 of row 1 through the form's own value-changed handler, as a click
                // would.
                new frmLetterPayment.CheckBoxCell_ValueChangedEvent(form).OnClick(new SourceGrid.CellContext(grid, new SourceGrid.Position(1, 7), grid[1, 7]), EventArgs.Empty);
                Host.Call(form, "btnSave_Click", form, EventArgs.Empty);
                form.Close();
            });

            DataTable jobs = Host.Sql("select customer, template, printType from tbPrintJobs where stateIdent = 'e3892c5d-1de9-4bd0-9e24-6e6febf1026a'");
            Assert.Equal("Vertrag.docx", jobs.Rows.Cast<DataRow>().Select(r => r["template"].ToString()).Distinct().Single());
            Assert.Equal("CONTRACT", jobs.Rows.Cast<DataRow>().Select(r => r["printType"].ToString()).Distinct().Single());
            // Tool tips are recorded as type, caption and message: type 1 with the contract
            // caption naming the template.
            Assert.Contains(Host.ToolTips, t => t.StartsWith("1 Drucken des Vertrages Vertrag.docx"));
            Assert.Equal(new[] { 10001 }, jobs.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["customer"])));
            Assert.Contains(Host.ToolTips, t => t.Contains("Der Job wurde für 1 Händler erzeugt."));
        }

        [Fact]
        public void BarcodeScan_LogsEachKindAndCreatesItsTicket_AMalformedCodeIsRefused()
        {
            Host.Ui(() =>
            {
                var form = new frmBarcode_Scan();
                form.Show();
                var box = Host.Field<TextBox>(form, "txtBarcode");
                var grid = Host.Field<SourceGrid.Grid>(form, "dgvData");
                // Sounds in order: A to D success, E 1 scan, E 2 success, then an error each for
                // the plain text and for F 7.
                foreach (string code in new[] { "A r 10001", "B z 10002", "C v 10001", "D 0 10002", "E 1 10001", "E 2 10001", "not a code", "F 7 10001" })
                {
                    box.Text = code;
                    Host.Call(form, "txtBarcode_KeyUp", box, new KeyEventArgs(Keys.Return));
                }
                // Header plus five logged scans, E 1 not among them; the newest, E 2, is in row 1.
                Assert.Equal(1 + 5, grid.RowsCount);
                Assert.Equal("E 2 10001", grid[1, 1].Value);
                form.Close();
            });

            Assert.Equal(new[] { "barcode_success", "barcode_success", "barcode_success", "barcode_success", "barcode_scan", "barcode_success", "barcode_error", "barcode_error" }, Host.Sounds);
            // One Automatic ticket per logged scan, in the order they were made.
            DataTable tickets = Host.Sql("select ident, kdnr from tbTickets where kind = 'Automatic' order by guid");
            Assert.Equal(new[] { "248fa698-e8d8-49a2-bd02-142699e7f816", "9a9dcf54-084b-4fee-80d1-e585bc2e4e03", "f7148daa-fe24-4c58-bda8-3ab87dda3bbb",
                "f26a38f9-6357-4437-84e1-e34231e5b2ad", "ff776877-e769-4d12-80fa-79d7f0a0cee5" }, tickets.Rows.Cast<DataRow>().Select(r => r["ident"].ToString()));
        }
    }
}
