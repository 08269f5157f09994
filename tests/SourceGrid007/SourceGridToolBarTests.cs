/*
 * Drives SourceGridToolBar on a real WinForms window holding a twelve-row customer grid, running
 * each test body on its own STA thread. Window builds the grid, attaches the toolbar and the
 * filter count view, shows the form, and starts a 100 ms UI timer that answers modal dialogs
 * opened by toolbar clicks. Message boxes are recorded and closed with their first button, and any
 * other dialog is handed to the test's Answer callback. Run executes the body, asserts that no
 * message came up, and rethrows a failure on the xunit thread. The tests click buttons and
 * drop-down items, then check visible rows, the three counts and exported files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar;
using Xunit;

namespace LORDELIX.Tests.SourceGrid007
{
    /// <summary>
    /// 007's SourceGridToolBar in a window over a grid of twelve customers (Nr, Name, Ort, Aktiv):
    /// row r lives in Berlin, Hamburg, Köln or München by r % 4 and is active when r % 3 == 0.
    /// </summary>
    public class SourceGridToolBarTests
    {
        /// <summary>
        /// Cities[r % 4] gives rows 4, 8 and 12 Berlin; 1, 5 and 9 Hamburg; 2, 6 and 10 Köln; and
        /// 3, 7 and 11 München.
        /// </summary>
        static readonly string[] Cities = { "Berlin", "Hamburg", "Köln", "München" };

        sealed class Window : IDisposable
        {
            public readonly Form Form = new Form { Width = 760, Height = 360 };
            public readonly SourceGrid.Grid Grid = new SourceGrid.Grid { Dock = DockStyle.Fill };
            public readonly SourceGridFilterDetailView Counts = new SourceGridFilterDetailView { Dock = DockStyle.Bottom };
            public readonly SourceGridToolBar Bar = new SourceGridToolBar { Dock = DockStyle.Top };
            /// <summary>Texts of message boxes that came up (and were closed).</summary>
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// A WinForms timer ticks on the UI thread inside a modal dialog's own message loop, so
            /// it can answer dialogs while PerformClick is still blocked.
            /// </summary>
            readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
            /// <summary>
            /// The timer keeps ticking while a dialog closes, so each form is recorded here and
            /// handled only once.
            /// </summary>
            readonly HashSet<Form> _answered = new HashSet<Form>();
            /// <summary>Fills in the next modal dialog other than a message box.</summary>
            public Action<Form> Answer;

            public Window()
            {
                string[] captions = { "Nr", "Name", "Ort", "Aktiv" };
                // Thirteen rows are one fixed header row plus twelve customers, numbered 1 to 12.
                Grid.Redim(13, 4);
                Grid.FixedRows = 1;
                for (int c = 0; c < 4; c++)
                    Grid[0, c] = new SourceGrid.Cells.ColumnHeader(captions[c]);
                for (int r = 1; r < 13; r++)
                {
                    Grid[r, 0] = new SourceGrid.Cells.Cell(r);
                    Grid[r, 1] = new SourceGrid.Cells.Cell("Kunde " + r);
                    Grid[r, 2] = new SourceGrid.Cells.Cell(Cities[r % 4]);
                    // Rows 3, 6, 9 and 12 are active.
                    Grid[r, 3] = new SourceGrid.Cells.CheckBox(null, r % 3 == 0);
                }
                Bar.FilterDetailView = Counts;
                Bar.ShowDefaultItems = true;
                Bar.Grid = Grid;
                Form.Controls.AddRange(new Control[] { Grid, Counts, Bar });
                Form.Show();
                // DoEvents lets the shown window be created and laid out before the timer and the
                // test body run.
                Application.DoEvents();
                _timer.Tick += AnswerDialogs;
                _timer.Start();
            }

            void AnswerDialogs(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Add comes last, so only modal, visible forms are recorded, and a form
                    // already in the set is skipped.
                    if (!form.Modal || !form.Visible || !_answered.Add(form))
                        continue;
                    // Message boxes are recognised by the name of their form type.
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        // The texts of all controls are joined so the message appears in the
                        // assertion output of Run.
                        Messages.Add(string.Join(" ", All(form).Select(c => c.Text)));
                        All(form).OfType<Button>().First().PerformClick();
                    }
                    else
                    {
                        // A failure here would end in the message loop: it is noted and the dialog closed.
                        try { Answer(form); }
                        catch (Exception error) { Messages.Add(error.ToString()); form.Close(); }
                    }
                }
            }

            /// <summary>
            /// Depth-first: each child is yielded before its own descendants.
            /// </summary>
            public static IEnumerable<Control> All(Control root)
            {
                foreach (Control child in root.Controls)
                    foreach (Control c in new[] { child }.Concat(All(child)))
                        yield return c;
            }

            public void Click(ToolStripDropDownItem parent, string item)
            {
                // The drop-down items are looked up by their Name, such as tsE_CSV.
                parent.DropDownItems[item].PerformClick();
            }

            public int[] VisibleRows
            {
                // Rows 1 to 12 are checked, so the header row 0 never counts.
                get { return Enumerable.Range(1, 12).Where(r => Grid.Rows[r].Visible).ToArray(); }
            }

            public string[] CountTexts
            {
                // The order is data, filtered, shown: after filtering for Berlin they read 12, 9
                // and 3.
                get { return new[] { Counts.CountData_Value, Counts.CountFilter_Value, Counts.CountView_Value }.Select(Convert.ToString).ToArray(); }
            }

            public void Dispose()
            {
                // The timer goes first so that no tick touches a disposed form.
                _timer.Dispose();
                Form.Dispose();
            }
        }

        /// <summary>Runs the body on a thread of its own, as a WinForms program's main thread.</summary>
        static void Run(Action<Window> body)
        {
            Exception error = null;
            // Any exception is caught on the thread and carried out in error, because an exception
            // on a foreign thread would not reach xunit.
            Thread thread = new Thread(() =>
            {
                try
                {
                    using (Window w = new Window())
                    {
                        body(w);
                        // Checking Messages inside the thread makes an unexpected message box or a
                        // failing Answer fail the test.
                        Assert.Empty(w.Messages);
                    }
                }
                catch (Exception e) { error = e; }
            });
            // WinForms controls and the common dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // The original exception is kept as the inner exception for the stack trace.
            if (error != null)
                throw new Exception(error.Message, error);
        }

        [Fact]
        public void Search_FocusesTheNextCellHoldingTheText()
        {
            Run(w =>
            {
                // The lower-case text must still find Berlin: the first match is row 4 in column 2
                // (Ort), and the next click moves to row 8.
                w.Bar.TextField_Search.Text = "berlin";
                w.Bar.Button_Search.PerformClick();
                Assert.Equal(new SourceGrid.Position(4, 2), w.Grid.Selection.ActivePosition);
                w.Bar.Button_Search.PerformClick();
                Assert.Equal(new SourceGrid.Position(8, 2), w.Grid.Selection.ActivePosition);
            });
        }

        [Fact]
        public void Filter_HidesRowsWithoutTheText_AndCountsDataFilteredShown()
        {
            Run(w =>
            {
                // Before any filter, all 12 rows are data and shown, and none are filtered out.
                Assert.Equal(new[] { "12", "0", "12" }, w.CountTexts);
                w.Bar.TextField_Search.Text = "Berlin";
                w.Bar.Button_Filter.PerformClick();
                Assert.Equal(new[] { 4, 8, 12 }, w.VisibleRows);
                Assert.Equal(new[] { "12", "9", "3" }, w.CountTexts);
            });
        }

        [Fact]
        public void FilterWithEmptyText_ShowsAllRowsAgain()
        {
            Run(w =>
            {
                w.Bar.TextField_Search.Text = "Köln";
                w.Bar.Button_Filter.PerformClick();
                Assert.Equal(new[] { 2, 6, 10 }, w.VisibleRows);
                w.Bar.TextField_Search.Text = "";
                w.Bar.Button_Filter.PerformClick();
                // An empty filter text shows every row again and sets the filtered count back to
                // 0.
                Assert.Equal(Enumerable.Range(1, 12), w.VisibleRows);
                Assert.Equal(new[] { "12", "0", "12" }, w.CountTexts);
            });
        }

        [Fact]
        public void ExtendedFilter_KeepsRowsWithEveryChosenColumnValue_UntilReset()
        {
            Run(w =>
            {
                List<string> offered = null;
                // The filter dialog lists one column per row from row 1, with the column name in
                // cell 1, so offered index 0 is dialog row 1, hence the + 1. For Ort and Aktiv the
                // value goes into cell 3 and cell 2 is ticked.
                w.Answer = form =>
                {
                    SourceGrid.Grid filter = (SourceGrid.Grid)form.Controls.Find("dgvFilter", true)[0];
                    offered = Enumerable.Range(1, filter.Rows.Count - 1).Select(r => filter[r, 1].Value.ToString()).ToList();
                    int ort = offered.IndexOf("Ort") + 1, aktiv = offered.IndexOf("Aktiv") + 1;
                    filter[ort, 3].Value = "Hamburg";
                    filter[ort, 2].Value = true;
                    filter[aktiv, 3].Value = true;
                    filter[aktiv, 2].Value = true;
                    ((Button)form.Controls.Find("btnOk", true)[0]).PerformClick();
                };
                w.Click(w.Bar.Button_ExtendedFilter, "tsExpandedFilter_Set");
                Assert.Equal(new[] { "Nr", "Name", "Ort", "Aktiv" }, offered);
                // Hamburg rows are 1, 5 and 9, and active rows are 3, 6, 9 and 12, so only row 9
                // meets both, leaving 11 filtered out and 1 shown.
                Assert.Equal(new[] { 9 }, w.VisibleRows);
                Assert.Equal(new[] { "12", "11", "1" }, w.CountTexts);

                // the filter and its columns are written as XML and read back
                var set = (ExtendedFilter)w.Bar.GetType().GetProperty("ExtendedFilter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(w.Bar);
                // The values come back in column order, Ort then Aktiv.
                ExtendedFilter read = ExtendedFilter._Deserialze(set.Serialize());
                Assert.Equal(new object[] { "Hamburg", true }, read.Columns.Select(c => c.Value).ToArray());
                Assert.Equal("Ort", ExtendedFilter.Column._Deserialze(set.Columns[0].Serialize()).Name);

                // Reset clears the extended filter and shows all twelve rows again.
                w.Click(w.Bar.Button_ExtendedFilter, "tsExpandedFilter_Reset");
                Assert.Equal(Enumerable.Range(1, 12), w.VisibleRows);
            });
        }

        [Fact]
        public void Export_WritesTheShownRowsAsCsvHtmlAndPicture()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sourcegrid007");
            Directory.CreateDirectory(dir);
            // The save dialog shows the desktop folder when its last folder is gone; it must exist (see UI010's Dialogs).
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            string csv = Path.Combine(dir, "kunden.csv"), html = Path.Combine(dir, "kunden.html"), jpg = Path.Combine(dir, "kunden.jpg");
            // Old output files are removed first so that files from an earlier run cannot satisfy
            // the assertions.
            foreach (string file in new[] { csv, html, jpg })
                File.Delete(file);
            Run(w =>
            {
                w.Bar.ExportName = "kunden";
                w.Bar.TextField_Search.Text = "Berlin";
                w.Bar.Button_Filter.PerformClick();
                // Answer is replaced before each click, so every save dialog gets the path of its
                // own export.
                foreach (var export in new[] { Tuple.Create("tsE_CSV", csv), Tuple.Create("tsE_HTML", html), Tuple.Create("tsE_Image", jpg) })
                {
                    // The save dialog gets the file name typed in and is confirmed.
                    w.Answer = form =>
                    {
                        // The name field is found as a combo box already holding the ExportName
                        // text, and it is overwritten with the full target path.
                        foreach (ComboBox box in Window.All(form).OfType<ComboBox>().Where(c => c.Text.StartsWith("kunden")))
                            box.Text = export.Item2;
                        Window.All(form).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    };
                    w.Click(w.Bar.Button_Export, export.Item1);
                }
                // Only the three Berlin rows shown by the filter are written, and row 12 is True
                // because 12 % 3 == 0.
                Assert.Equal(new[] { "Nr,Name,Ort,Aktiv", "4,Kunde 4,Berlin,False", "8,Kunde 8,Berlin,False", "12,Kunde 12,Berlin,True" }, File.ReadAllLines(csv));
                string page = File.ReadAllText(html);
                Assert.Contains("<tr><th>Nr</th><th>Name</th><th>Ort</th><th>Aktiv</th></tr>", page);
                Assert.Contains("<td>Kunde 8</td>", page);
                // Hidden rows are left out of the page, so no Hamburg row appears.
                Assert.DoesNotContain("Hamburg", page);
                using (Image picture = Image.FromFile(jpg))
                {
                    Assert.Equal(ImageFormat.Jpeg, picture.RawFormat);
                    // The picture is as wide as the four columns together and as high as the
                    // header row plus the three shown rows.
                    Assert.Equal(Enumerable.Range(0, 4).Sum(c => w.Grid.Columns[c].Width), picture.Width);
                    Assert.Equal(new[] { 0, 4, 8, 12 }.Sum(r => w.Grid.Rows[r].Height), picture.Height);
                }
            });
        }
    }
}
