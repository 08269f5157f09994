using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORDELIX.UI.DHDevExpress.GridFilter;
using Xunit;

namespace LORDELIX.Tests.UI010
{
    /// <summary>
    /// The filter bar over a grid with five people, and its result bar.
    /// </summary>
    [Collection("UI010")]
    public class FilterBarTests
    {
        /// <summary>
        /// Names "Anna", "Hans" and "Jana" hold "an", and ages 31 occur twice.
        /// </summary>
        sealed class Setup
        {
            public Form Form;
            public GridControl Grid;
            public GridView View;
            public FilterBar Bar;
            public FilterResultBar Result;

            public Setup()
            {
                DataTable people = new DataTable();
                people.Columns.Add("Name", typeof(string));
                people.Columns.Add("Age", typeof(int));
                people.Columns.Add("Active", typeof(bool));
                people.Rows.Add("Anna", 31, true);
                people.Rows.Add("Bert", 45, false);
                people.Rows.Add("Hans", 31, true);
                people.Rows.Add("Jana", 27, false);
                people.Rows.Add("Otto", 60, true);

                Grid = new GridControl { Dock = DockStyle.Fill };
                View = new GridView();
                Grid.MainView = View;
                Grid.DataSource = people;
                Bar = new FilterBar { Dock = DockStyle.Top };
                Result = new FilterResultBar { Dock = DockStyle.Bottom };
                Panel panel = new Panel();
                panel.Controls.Add(Grid);
                panel.Controls.Add(Bar);
                panel.Controls.Add(Result);
                Form = Ui.Show(panel, 900, 400);
                Bar.GridControl = Grid;
                Result.FilterBar = Bar;
            }

            public void Click(string text)
            {
                Ui.Find<SimpleButton>(Bar, b => b.Text == text).PerformClick();
                // Pumping lets the messages a click posts be handled before the test checks the
                // result.
                Ui.Pump(100);
            }

            public string Count(string label)
            {
                return Ui.Find<Label>(Result, l => l.Name == label).Text;
            }
        }

        [Fact]
        public void Search_FocusesTheNextMatch_AndSaysSoWhenNothingMatches()
        {
            Ui.Run(() =>
            {
                Setup s = new Setup();
                s.View.FocusedRowHandle = 0;
                s.Bar.InputText = "an";
                s.Click(s.Bar.Texts.Search);
                // The search starts after the focused row 0, so the first match is row 2 and the
                // next one is row 3.
                Assert.Equal(2, s.View.FocusedRowHandle);
                s.Click(s.Bar.Texts.Search);
                Assert.Equal(3, s.View.FocusedRowHandle);
                Assert.Equal("Name", s.View.FocusedColumn.FieldName);

                using (Dialogs dialogs = new Dialogs())
                {
                    s.Bar.InputText = "zzz";
                    s.Click(s.Bar.Texts.Search);
                    // When nothing matches, exactly one dialog opens, with NotFoundCaption as its
                    // caption.
                    Assert.Equal(new[] { s.Bar.Messages.NotFoundCaption }, dialogs.Captions);
                }
                s.Form.Dispose();
            });
        }

        [Fact]
        public void Filter_ShowsMatchingRows_ResultBarCounts_AndResetShowsAll()
        {
            Ui.Run(() =>
            {
                Setup s = new Setup();
                s.Bar.InputText = "an";
                s.Click(s.Bar.Texts.Filter);
                Assert.Equal(new[] { "Anna", "Hans", "Jana" }, Enumerable.Range(0, s.View.RowCount).Select(r => s.View.GetDataRow(r)["Name"]).ToArray());
                // Of 5 rows, 2 are filtered away and 3 are shown.
                Assert.Equal(new[] { "5", "2", "3" }, new[] { s.Count("lblAll_Count"), s.Count("lblFilter_Count"), s.Count("lblView_Count") });

                // a number finds the rows whose number column holds it
                s.Bar.InputText = "31";
                s.Click(s.Bar.Texts.Filter);
                // "31" matches the two rows whose Age is 31.
                Assert.Equal(2, s.View.RowCount);

                s.Bar.ResetFilter();
                Assert.Equal(5, s.View.RowCount);
                // ResetFilter also empties the input.
                Assert.Equal("", s.Bar.InputText);
                Assert.Equal(new[] { "5", "0", "5" }, new[] { s.Count("lblAll_Count"), s.Count("lblFilter_Count"), s.Count("lblView_Count") });
                s.Form.Dispose();
            });
        }

        [Fact]
        public void ExtendedFilter_ShowsRowsWithTheChosenColumnValues()
        {
            Ui.Run(() =>
            {
                Setup s = new Setup();
                s.Click(s.Bar.Texts.ExtendedFilter);
                ucExtendedFilter panel = Application.OpenForms.Cast<Form>().SelectMany(f => Ui.All(f)).OfType<ucExtendedFilter>().Single();
                DataTable values = (DataTable)Ui.Find<GridControl>(panel).DataSource;
                DataRow age = values.Select("fieldname = 'Age'").Single();
                // The row for the Age column is switched on with "1", and its value is given as
                // text.
                age["active"] = "1";
                age["value"] = "31";
                Ui.Find<CheckEdit>(panel).Checked = true;
                Ui.Find<SimpleButton>(panel, b => b.Text == s.Bar.Texts.ExtendedFilter_ButtonFilter).PerformClick();
                Ui.Pump(100);

                Assert.Equal(new[] { "Anna", "Hans" }, Enumerable.Range(0, s.View.RowCount).Select(r => s.View.GetDataRow(r)["Name"]).ToArray());
                // the input then filters within the extended filter's rows
                s.Bar.InputText = "ha";
                s.Click(s.Bar.Texts.Filter);
                // "ha" within the rows Anna and Hans leaves only Hans, so the input filter
                // combines with the extended filter.
                Assert.Equal(1, s.View.RowCount);
                s.Form.Dispose();
            });
        }

        [Fact]
        public void Export_WritesEveryAllowedFormat_WithCheckValuesAsText()
        {
            Ui.Run(() =>
            {
                Setup s = new Setup();
                s.Bar.ExportModes = new ExportModes { AllowExcel2007 = true, AllowPdf = true, AllowRtf = true, AllowText = true };
                string dir = Path.Combine(Path.GetTempPath(), "ui010_export");
                Directory.CreateDirectory(dir);
                // The xls and html formats are exported even though ExportModes sets no flag for
                // them.
                foreach (string format in new[] { "xls", "xlsx", "html", "pdf", "rtf", "txt" })
                {
                    string file = Path.Combine(dir, "people." + format);
                    File.Delete(file);
                    using (Dialogs dialogs = new Dialogs())
                    {
                        Assert.True(s.Bar.Export(format, file));
                        Assert.Equal(new[] { s.Bar.Messages.ExportSuccessCaption }, dialogs.Captions);
                    }
                    Assert.True(new FileInfo(file).Length > 0, format);
                }
                string text = File.ReadAllText(Path.Combine(dir, "people.txt"));
                // The bool column Active is written as "Ja" or "Nein" in the text export.
                Assert.Contains("Ja", text);
                Assert.Contains("Nein", text);
                s.Form.Dispose();
            });
        }

        [Fact]
        public void ExtraButton_IsPlacedByBefore_AndItsClickIsReported()
        {
            Ui.Run(() =>
            {
                Setup s = new Setup();
                ExtraButton clicked = null;
                ExtraButton print = new ExtraButton("Drucken", true);
                s.Bar.ExtraButtons.OnButtonClick += b => clicked = b;
                s.Bar.ExtraButtons.Add(print);
                s.Bar.ExtraButtons.Add(new ExtraButton("Hilfe", false));
                Ui.Pump(100);

                SimpleButton before = Ui.Find<SimpleButton>(s.Bar, b => b.Text == "Drucken");
                SimpleButton after = Ui.Find<SimpleButton>(s.Bar, b => b.Text == "Hilfe");
                TextEdit input = Ui.Find<TextEdit>(s.Bar);
                // The flag true puts a button before the input and false puts it after.
                Assert.True(before.Right <= input.Left && after.Left > input.Right);
                before.PerformClick();
                Assert.Same(print, clicked);
                s.Form.Dispose();
            });
        }
    }
}
