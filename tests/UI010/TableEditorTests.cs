/*
 * Drives the table editor control end to end. Each test writes small DHT tables into one temporary
 * folder through CSimpleTableEditor, runs the editor on an STA thread through Ui.Run, and clicks
 * toolbar items by their captions. It then checks the bound DataTable, the clipboard, files on
 * disk or painted pixels. The nested Editor wrapper always reads the grid of the selected tab, so
 * its Grid, View and Table follow whichever tab the last click or load made current. File and
 * message dialogs are answered by a Dialogs object, which has to be alive around the call that
 * opens them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using LORDELIX.DHTable;
using LORDELIX.TableConvLib;
using LORDELIX.Texts;
using LORDELIX.UI.DHEditor;
using Xunit;

namespace LORDELIX.Tests.UI010
{
    /// <summary>
    /// The DHT table editor in a window, driven through its toolbar.
    /// </summary>
    [Collection("UI010")]
    public class TableEditorTests
    {
        /// <summary>
        /// Every test reads and writes its files here by fixed names, so a test overwrites what an
        /// earlier test left; tests of one xUnit collection run one after another.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "ui010_editor");

        /// <summary>
        /// rows[r][c] goes to column c of row r, because SetValue takes the column first;
        /// WriteTable("x.dht", {"a","b"}, {"c","d"}) gives a row a,b over a row c,d. Rows may
        /// differ in length. The old file is deleted first, so the saved file holds only these
        /// cells, and the full path is returned.
        /// </summary>
        static string WriteTable(string name, params string[][] rows)
        {
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, name);
            File.Delete(path);
            using (CSimpleTableEditor table = new CSimpleTableEditor())
            {
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        table.SetValue(c, r, rows[r][c]);
                table.SaveFile(path);
            }
            return path;
        }

        /// <summary>
        /// The outer array holds rows and the inner one holds cells, so ReadTable(path)[0] is the
        /// first row.
        /// </summary>
        static string[][] ReadTable(string path)
        {
            using (CSimpleTableEditor table = new CSimpleTableEditor(path))
                return table.ToArray();
        }

        /// <summary>
        /// Hosts one editor in its own shown form. The grid properties are evaluated on each
        /// access, so they reflect the tab selected at that moment.
        /// </summary>
        sealed class Editor : IDisposable
        {
            public readonly DHEditor_UI UI = new DHEditor_UI();
            public readonly Form Form;
            /// <summary>
            /// Ui.Show docks the editor into a new form, shows it and handles messages briefly, so
            /// handles exist before any control is looked up.
            /// </summary>
            public Editor() { Form = Ui.Show(UI); }
            public XtraTabControl Tabs { get { return Ui.Find<XtraTabControl>(UI); } }
            /// <summary>
            /// The selected tab page's first child is taken to be its grid, so this throws when no
            /// tab is open.
            /// </summary>
            public GridControl Grid { get { return (GridControl)Tabs.SelectedTabPage.Controls[0]; } }
            public GridView View { get { return (GridView)Grid.MainView; } }
            public DataTable Table { get { return (DataTable)Grid.DataSource; } }
            public void Click(string caption) { Ui.ClickItem(UI, caption); }
            /// <summary>A mouse click on a cell of the grid (column -1: the row's header).</summary>
            public void ClickCell(int col, int row)
            {
                // The mouse position is the centre of the cell's display rectangle inside the
                // DataGridView that lives in the grid control; for column -1 that is the row
                // header.
                DataGridView grid = Ui.Find<DataGridView>(Grid);
                Rectangle cell = grid.GetCellDisplayRectangle(col, row, false);
                MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                // The protected handlers are invoked by reflection, so the grid reacts as to a
                // real click without any input device.
                Ui.Call(grid, "OnMouseDown", at);
                Ui.Call(grid, "OnMouseUp", at);
                // Lets the editor or selection change that the click starts settle before the next
                // step.
                Ui.Pump(100);
            }
            /// <summary>
            /// Takes the row first, unlike ClickCell, which takes the column first. A DBNull cell
            /// reads as "".
            /// </summary>
            public string Cell(int row, int col) { return Table.Rows[row][col].ToString(); }
            /// <summary>
            /// Disposing the form disposes the docked editor with it.
            /// </summary>
            public void Dispose() { Form.Dispose(); }
        }

        [Fact]
        public void OpenDht_ByLoadAndByDragAndDrop_ShowsEachTableInATab()
        {
            // A 2×2 table and a 1×1 table, written before the UI thread starts.
            string first = WriteTable("first.dht", new[] { "a", "b" }, new[] { "c", "d" });
            string second = WriteTable("second.dht", new[] { "x" });
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    // The Load dialog receives the first path.
                    using (new Dialogs(first))
                        e.Click("Load");
                    // The tab is named after the file, without its extension.
                    Assert.Equal("first", e.Tabs.SelectedTabPage.Text);
                    // Cells flattened row by row: a,b from row 0, then c,d from row 1.
                    Assert.Equal(new[] { "a", "b", "c", "d" }, e.Table.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).Select(o => o.ToString()).ToArray());

                    // One drop carries the second table and a .txt name next to it.
                    DataObject files = new DataObject(DataFormats.FileDrop, new[] { second, Path.Combine(Dir, "notes.txt") });
                    Ui.Call(e.Tabs, "OnDragDrop", new DragEventArgs(files, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
                    // dropped text opens nothing
                    Ui.Call(e.Tabs, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.UnicodeText, "x"), 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
                    // Two tabs in all, first and second, so neither the .txt name nor the dropped
                    // text added a tab.
                    Assert.Equal(2, e.Tabs.TabPages.Count);
                    // The dropped table's tab becomes the selected one, so Table now reads its
                    // single cell.
                    Assert.Equal("x", e.Cell(0, 0));
                }
            });
        }

        [Fact]
        public void NewTable_AddAndDeleteRowsAndColumns()
        {
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                using (Editor other = new Editor())
                {
                    // Counted before the click, so any tab the click added to the wrong editor
                    // would show up.
                    int otherTabs = other.Tabs.TabPages.Count;
                    e.Click("New");
                    Assert.Equal("New", e.Tabs.SelectedTabPage.Text);
                    // a click in one editor's bar leaves the other editor alone
                    Assert.Equal(otherTabs, other.Tabs.TabPages.Count);
                    e.Click("Add Row");
                    e.Click("Add Row");
                    e.Click("Add Row");
                    e.Click("Add Column");
                    Assert.Equal(3, e.Table.Rows.Count);
                    // Columns are named by their index as text.
                    Assert.Equal(new[] { "0", "1" }, e.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());

                    e.View.ClearSelection();
                    // Selects row 1 of column "1", so Delete Column acts on that column.
                    e.View.SelectCell(1, e.View.Columns.ColumnByFieldName("1"));
                    e.Click("Delete Column");
                    Assert.Equal(new[] { "0" }, e.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
                    // Column 0 becomes a, b, c in rows 0 to 2.
                    for (int r = 0; r < 3; r++)
                        e.Table.Rows[r][0] = "abc"[r].ToString();

                    // a click opens the cell's text editor; Delete removes its row and changes no other
                    e.ClickCell(0, 0);
                    e.Click("Delete");
                    // Row 0 ("a") is gone; b and c moved up to rows 0 and 1.
                    Assert.Equal(new[] { "b", "c" }, new[] { e.Cell(0, 0), e.Cell(1, 0) });
                    // a click on a row's header selects that row
                    e.ClickCell(-1, 0);
                    e.Click("Delete");
                    Assert.Equal("c", e.Cell(0, 0));
                    // Only c remains after the header click and Delete.
                    Assert.Equal(1, e.Table.Rows.Count);
                    // Ctrl and Shift clicks on row headers add to the selection, and Delete removes every selected row
                    for (int r = 1; r < 6; r++)
                    {
                        // Five rounds append rows 1 to 5 and fill them with "cdefgh"[r], so column
                        // 0 reads c,d,e,f,g,h.
                        e.Click("Add Row");
                        e.Table.Rows[r][0] = "cdefgh"[r].ToString();
                    }
                    // A header click on row 0 (c) and a Ctrl click on row 2 (e) select those two
                    // rows only.
                    e.ClickCell(-1, 0);
                    Ui.Holding(Keys.ControlKey, () => e.ClickCell(-1, 2));
                    e.Click("Delete");
                    // Deleting c and e leaves d,f,g,h.
                    Assert.Equal("dfgh", string.Concat(e.Table.Rows.Cast<DataRow>().Select(r => r[0])));
                    // Row 1 (f) plus a Shift click on row 3 (h) selects the range f,g,h.
                    e.ClickCell(-1, 1);
                    Ui.Holding(Keys.ShiftKey, () => e.ClickCell(-1, 3));
                    e.Click("Delete");
                    // Deleting that range leaves only d.
                    Assert.Equal("d", string.Concat(e.Table.Rows.Cast<DataRow>().Select(r => r[0])));
                }
            });
        }

        [Fact]
        public void CopyCutAndPaste_MoveCellBlocksAsTabSeparatedText()
        {
            // The third row is empty and serves as a paste target.
            string path = WriteTable("clip.dht", new[] { "a", "b" }, new[] { "c", "d" }, new[] { "", "" });
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    // FillTable loads a path directly, with no dialog.
                    e.UI.FillTable(path);
                    e.View.ClearSelection();
                    e.View.SelectCell(0, e.View.Columns[0]);
                    e.View.SelectCell(0, e.View.Columns[1]);
                    e.Click("Copy");
                    // Cells of one row are joined by a tab.
                    Assert.Equal("a\tb", Clipboard.GetText());

                    e.View.ClearSelection();
                    e.View.SelectCell(1, e.View.Columns[0]);
                    e.View.SelectCell(1, e.View.Columns[1]);
                    e.Click("Cut");
                    // Cut empties the cells it copied.
                    Assert.Equal(new[] { "", "" }, new[] { e.Cell(1, 0), e.Cell(1, 1) });
                    Assert.Equal("c\td", Clipboard.GetText());

                    // a click on another row's header focuses that row, so the paste lands there
                    Clipboard.SetText("x\ty");
                    e.ClickCell(0, 0);
                    e.ClickCell(-1, 2);
                    e.Click("Paste");
                    // The two pasted values fill columns 0 and 1 of row 2.
                    Assert.Equal(new[] { "x", "y" }, new[] { e.Cell(2, 0), e.Cell(2, 1) });

                    // a copied cell pasted before another changes only its own cell
                    e.View.ClearSelection();
                    // The cell copied here holds "y" (row 2, column 1).
                    e.View.SelectCell(2, e.View.Columns[1]);
                    e.Click("Copy");
                    e.ClickCell(0, 1);
                    e.ClickCell(-1, 0);
                    e.Click("Paste");
                    // "y" lands in column 0 of the focused row 0, replacing "a", while "b" in
                    // column 1 stays.
                    Assert.Equal(new[] { "y", "b" }, new[] { e.Cell(0, 0), e.Cell(0, 1) });

                    // lines pasted on the last row start there and grow the table
                    Clipboard.SetText("p\r\nq");
                    e.ClickCell(0, 0);
                    e.ClickCell(-1, 2);
                    e.Click("Paste");
                    Assert.Equal(new[] { "p", "q" }, new[] { e.Cell(2, 0), e.Cell(3, 0) });
                    // p overwrote row 2 and q needed a fourth row.
                    Assert.Equal(4, e.Table.Rows.Count);

                    // a new table without rows takes a pasted value in a new row
                    e.Click("New");
                    // The New tab has no rows yet.
                    Clipboard.SetText("z");
                    e.Click("Paste");
                    Assert.Equal("z", e.Cell(0, 0));

                    // a copy of no cell leaves no text
                    e.View.ClearSelection();
                    e.Click("Copy");
                    // Clipboard.GetText returns "" when no text was put there.
                    Assert.Equal("", Clipboard.GetText());
                }
            });
        }

        [Fact]
        public void SaveAndSaveAs_WriteTheTable()
        {
            string path = WriteTable("save.dht", new[] { "a", "b" });
            string copy = Path.Combine(Dir, "saved_as.dht");
            File.Delete(copy);
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    e.UI.FillTable(path);
                    // The value is set through the view, so the edit reaches the bound table the
                    // way a user edit would.
                    e.View.SetRowCellValue(0, e.View.Columns[1], "changed");
                    e.Click("Save");
                    // Save writes back to the path the table came from.
                    Assert.Equal(new[] { "a", "changed" }, ReadTable(path)[0]);

                    // The Save as dialog receives the second path.
                    using (new Dialogs(copy))
                        e.Click("Save as");
                    Assert.Equal(new[] { "a", "changed" }, ReadTable(copy)[0]);
                    // After Save as, the tab carries the new file name.
                    Assert.Equal("saved_as", e.Tabs.SelectedTabPage.Text);
                }
            });
        }

        [Fact]
        public void ImportSpreadsheet_LeavesOutCommentRowsWhenAsked()
        {
            string sheet = Path.Combine(Dir, "sheet.xls");
            // The first row starts with the comment marker that the import can leave out; the two
            // rows below it are data.
            string table = WriteTable("sheet.dht", new[] { "// DHExcelTools comment", "" }, new[] { "1", "one" }, new[] { "2", "two" });
            // Converts the DHT into a spreadsheet, and Convert reports success with true.
            Assert.True(new CTableConverter(new CReadDHT(table), new CWriteExcel(sheet)).Convert());
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    // Loading a spreadsheet asks a question; "Yes" leaves out the comment row.
                    using (Dialogs dialogs = new Dialogs { Answer = "Yes" })
                        e.UI.FillTable(sheet);
                    Assert.Equal("Import", e.Tabs.SelectedTabPage.Text);
                    // Only the data rows 1/one and 2/two remain, in the tab named "Import".
                    Assert.Equal(new[] { "1", "one", "2", "two" }, e.Table.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).Select(o => o.ToString()).ToArray());

                    using (Dialogs dialogs = new Dialogs { Answer = "No" })
                        e.UI.FillTable(sheet);
                    // With "No" the comment row is kept: 3 rows.
                    Assert.Equal(3, e.Table.Rows.Count);
                }
            });
        }

        [Fact]
        public void Export_WritesTheShownTable_WhichTheEditorOpens()
        {
            string path = WriteTable("export.dht", new[] { "a", "b" });
            string xls = Path.Combine(Dir, "export.xls");
            string pdf = Path.Combine(Dir, "export.pdf");
            File.Delete(xls);
            File.Delete(pdf);
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    e.UI.FillTable(path);
                    // Each Export opens a save dialog, answered here with a different file name.
                    using (new Dialogs(xls))
                        e.Click("Export");
                    using (new Dialogs(pdf))
                        e.Click("Export");
                    // The editor opens the workbook it exported: the caption row, then the rows.
                    using (new Dialogs { Answer = "No" })
                        e.UI.FillTable(xls);
                    // Flattened, the column captions "0","1" come first as a row of their own,
                    // then a,b.
                    Assert.Equal(new[] { "0", "1", "a", "b" }, e.Table.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).Select(o => o.ToString()).ToArray());
                    // A PDF file begins with the %PDF header.
                    Assert.StartsWith("%PDF", File.ReadAllText(pdf));
                }
            });
        }

        [Fact]
        public void NcrToggle_ShowsTextTablesTranslated_AndSavesThemEncoded()
        {
            // The text is stored as numeric character references.
            string path = WriteTable("app-txt-de.dht", new[] { "key", "Gr&#246;&#223;e" });
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    e.UI.FillTable(path);
                    // The editor shows the references as characters.
                    Assert.Equal("Größe", e.Cell(0, 1));
                    e.Click("Save");
                    // Saving turns the characters back into references on disk.
                    Assert.Equal("Gr&#246;&#223;e", ReadTable(path)[0][1]);

                    // Clicking this toggle switches the display to the stored form, as the next
                    // check shows.
                    e.Click("NCR Konvertierung aktivieren");
                    Ui.Pump(100);
                    Assert.Equal("Gr&#246;&#223;e", e.Cell(0, 1));
                }
            });
        }

        [Fact]
        public void Compare_MarksTheDifferingCells()
        {
            string left = WriteTable("left.dht", new[] { "a", "b" }, new[] { "c", "d" });
            string right = WriteTable("right.dht", new[] { "a", "B" }, new[] { "c", "d" });
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    // The first Compare takes the left table and the second takes the right one;
                    // the result opens in a tab named "Compare".
                    e.UI.FillTable(left);
                    e.Click("Compare");
                    e.UI.FillTable(right);
                    e.Click("Compare");
                    Assert.Equal("Compare", e.Tabs.SelectedTabPage.Text);
                    // Gives the comparison time to paint before the pixels are read.
                    Ui.Pump(300);

                    // the cell that differs is painted salmon on both sides, the others are not
                    SplitContainerControl split = Ui.Find<SplitContainerControl>(e.Tabs.SelectedTabPage);
                    foreach (DataGridView grid in Ui.All(split).OfType<DataGridView>())
                    {
                        using (Bitmap shot = new Bitmap(grid.Width, grid.Height))
                        {
                            // Renders the grid into a bitmap so cell colours can be read back.
                            grid.DrawToBitmap(shot, new Rectangle(Point.Empty, grid.Size));
                            Func<int, int, Color> center = (r, c) =>
                            {
                                Rectangle cell = grid.GetCellDisplayRectangle(c, r, false);
                                // Samples 4 pixels inside the cell's right edge, at half its
                                // height.
                                return shot.GetPixel(cell.Right - 4, cell.Y + cell.Height / 2);
                            };
                            // Row 0, column 1 holds b on one side and B on the other, so the
                            // comparison tells case apart.
                            Assert.Equal(Color.Salmon.ToArgb(), center(0, 1).ToArgb());
                            // Row 1, column 1 is d on both sides and is not marked.
                            Assert.NotEqual(Color.Salmon.ToArgb(), center(1, 1).ToArgb());
                        }
                    }
                }
            });
        }

        [Fact]
        public void FileChangedOnDisk_OffersAReload()
        {
            string path = WriteTable("watched.dht", new[] { "old" });
            Ui.Run(() =>
            {
                // "Yes" answers the reload question the changed file brings up.
                using (Editor e = new Editor())
                using (Dialogs dialogs = new Dialogs { Answer = "Yes" })
                {
                    e.UI.FillTable(path);
                    // Waits before the first change, so the change comes after the table was
                    // loaded.
                    Ui.Pump(300);
                    // Up to three rewrites, each followed by as much as 1.5 s of waiting for the
                    // reload; the loop stops as soon as the cell reads "new", and each new write
                    // gives the editor another change to see.
                    for (int i = 0; i < 3 && !Ui.Pump(1500, () => e.Cell(0, 0) == "new"); i++)
                        WriteTable("watched.dht", new[] { "new" });
                    Assert.Equal("new", e.Cell(0, 0));
                    // The message box caption the Dialogs object recorded.
                    Assert.Contains("File changed", dialogs.Captions);
                }
            });
        }

        [Fact]
        public void ClosingTabs_RemovesThemAndDisablesTheTools()
        {
            string path = WriteTable("close.dht", new[] { "a" });
            Ui.Run(() =>
            {
                using (Editor e = new Editor())
                {
                    e.Click("New");
                    e.UI.FillTable(path);
                    // The New tab and the loaded table.
                    Assert.Equal(2, e.Tabs.TabPages.Count);
                    // The first pass expects 1 tab left and the second expects 0.
                    for (int left = 1; left >= 0; left--)
                    {
                        Rectangle tab = e.Tabs.GetTabRect(e.Tabs.SelectedIndex);
                        // A mouse-up 9 pixels inside the right end of the selected tab's header
                        // closes that tab, as the count check below shows.
                        Ui.Call(e.Tabs, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, tab.Right - 9, tab.Top + tab.Height / 2, 0));
                        Ui.Pump(200);
                        Assert.Equal(left, e.Tabs.TabPages.Count);
                    }
                    // With no tab left, the tool buttons are off.
                    Assert.False(Ui.Find<EditorControlBar>(e.UI).ButtonsEnabled);
                }
            });
        }

        [Fact]
        public void TextLoader_ReadsTheLanguageColumnOfATextTable()
        {
            // Row 0 names the columns. The second row has German and English texts, and the third
            // has a reference-encoded text and an empty English cell.
            string path = WriteTable("texts.dht", new[] { "key", "lng_1", "lng_2" }, new[] { "e_file", "Datei", "File" }, new[] { "e_new", "&#220;bersicht", "" });
            // "1" and "lng_2" both select a language column, as the reads below show.
            TextLoader german = new TextLoader("1", path);
            Assert.True(german.LoadTexts(true));
            Assert.Equal("Datei", german.GetLanguageText("e_file"));
            // Character references are turned into characters on load.
            Assert.Equal("Übersicht", german.GetLanguageText("e_new"));

            TextLoader english = new TextLoader("lng_2", path);
            english.LoadTexts(true);
            Assert.Equal("File", english.GetLanguageText("e_file"));
            // An empty text cell yields the key itself.
            Assert.Equal("e_new", english.GetLanguageText("e_new"));
            // No column matches "9", so loading fails.
            Assert.False(new TextLoader("9", path).LoadTexts(true));
        }
    }
}
