// Stand-in for DevExpress WinForms XtraGrid (DevExpress.XtraGrid.GridControl), written from the callers in 005, 008
// and 010. A GridControl hosts one DataGridView, which its MainView (a GridView) drives; DataSource is a DataTable, or a
// DataSet with DataMember naming the table, and is bound live. The exports write the shown columns and rows as plain
// PDF and RTF files, and as Excel workbooks through NPOI.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace DevExpress.XtraGrid
{
    public partial class GridControl : Control, ISupportInitialize
    {
        readonly DataGridView _grid;
        object _dataSource;
        string _dataMember = string.Empty;
        BaseView _mainView;
        int _initLock, _updateLock;

        public GridControl()
        {
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                BackgroundColor = SystemColors.Window,
                // its own binding context, so the grid has its rows before it is placed on a form
                BindingContext = new BindingContext()
            };
            _grid.DragEnter += delegate(object s, DragEventArgs e) { OnDragEnter(e); };
            _grid.DragOver += delegate(object s, DragEventArgs e) { OnDragOver(e); };
            _grid.DragDrop += delegate(object s, DragEventArgs e) { OnDragDrop(e); };
            Controls.Add(_grid);
            ViewCollection = new ViewRepositoryCollection();
            RepositoryItems = new GridRepositoryItemCollection();
            EmbeddedNavigator = new ControlNavigator();
            Size = new Size(400, 200);
        }

        /// <summary>A DataTable, or a DataSet whose table DataMember names (the first table when DataMember is empty).</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Rebind();
            }
        }

        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                _dataMember = value ?? string.Empty;
                Rebind();
            }
        }

        /// <summary>The view that shows the data.</summary>
        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                if (_mainView == value) return;
                if (_mainView != null) _mainView.Detach();
                _mainView = value;
                if (value != null)
                {
                    value.SetGridControl(this);
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                    value.Attach(_grid);
                }
                Rebind();
            }
        }

        public BaseView DefaultView { get { return _mainView; } }

        public ViewRepositoryCollection ViewCollection { get; private set; }
        public GridRepositoryItemCollection RepositoryItems { get; private set; }
        public ControlNavigator EmbeddedNavigator { get; private set; }

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                base.AllowDrop = value;
                _grid.AllowDrop = value;
            }
        }

        /// <summary>The table the grid shows.</summary>
        internal DataTable BoundTable
        {
            get
            {
                // Only a DataTable, a DataView or a DataSet yields a table in this stub; any other
                // source, such as a list or a BindingSource, yields none, unlike DevExpress, which
                // binds any IList or IListSource.
                DataTable table = _dataSource as DataTable;
                if (table != null) return table;
                DataView view = _dataSource as DataView;
                if (view != null) return view.Table;
                DataSet set = _dataSource as DataSet;
                if (set == null) return null;
                if (_dataMember.Length == 0) return set.Tables.Count > 0 ? set.Tables[0] : null;
                return set.Tables.Contains(_dataMember) ? set.Tables[_dataMember] : null;
            }
        }

        internal bool UpdateLocked { get { return _updateLock > 0; } }

        void Rebind()
        {
            if (_initLock > 0 || _mainView == null) return;
            _mainView.Bind(BoundTable);
        }

        /// <summary>Binds the table again, after it was replaced or changed.</summary>
        public void RefreshDataSource() { Rebind(); }

        public void BeginUpdate() { _updateLock++; }

        public void EndUpdate()
        {
            if (_updateLock > 0 && --_updateLock == 0 && _mainView != null) _mainView.OnEndUpdate();
        }

        public void BeginInit() { _initLock++; }

        public void EndInit()
        {
            if (_initLock > 0 && --_initLock == 0) Rebind();
        }

        /// <summary>Writes the shown columns and rows as a PDF document.</summary>
        public void ExportToPdf(string filePath) { GridExport.Pdf(GridExport.Read(_mainView as GridView), filePath); }

        /// <summary>Writes the shown columns and rows as an Excel 97-2003 workbook.</summary>
        public void ExportToXls(string filePath) { GridExport.Xls(GridExport.Read(_mainView as GridView), filePath); }

        /// <summary>Writes the shown columns and rows as an RTF table.</summary>
        public void ExportToRtf(string filePath) { GridExport.Rtf(GridExport.Read(_mainView as GridView), filePath); }
    }

    /// <summary>The views of a grid.</summary>
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (BaseView v in views) Add(v); }
    }

    /// <summary>The repository items a grid's columns use.</summary>
    public class GridRepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem i in items) Add(i); }
    }

    /// <summary>The record navigator of a grid; not shown.</summary>
    public class ControlNavigator : Control
    {
    }

    /// <summary>Writes what a grid view shows: the captions of the shown columns and the display text of each row.</summary>
    static class GridExport
    {
        internal sealed class Sheet
        {
            public List<string> Captions = new List<string>();
            public List<string[]> Rows = new List<string[]>();
        }

        internal static Sheet Read(GridView view)
        {
            Sheet sheet = new Sheet();
            // A main view that is not a GridView is exported here as an empty sheet, while
            // DevExpress exports the rows of its other view types too.
            if (view == null) return sheet;
            view.PostEditor();
            List<GridColumn> columns = new List<GridColumn>();
            foreach (GridColumn c in view.Columns) if (c.Visible) columns.Add(c);
            columns.Sort(delegate(GridColumn a, GridColumn b)
            {
                int c = a.OrderIndex.CompareTo(b.OrderIndex);
                return c != 0 ? c : view.Columns.IndexOf(a).CompareTo(view.Columns.IndexOf(b));
            });
            foreach (GridColumn c in columns) sheet.Captions.Add(c.GetCaption());
            for (int r = 0; r < view.RowCount; r++)
            {
                string[] cells = new string[columns.Count];
                for (int i = 0; i < columns.Count; i++) cells[i] = view.GetRowCellDisplayText(r, columns[i]);
                sheet.Rows.Add(cells);
            }
            return sheet;
        }

        #region RTF
        internal static void Rtf(Sheet sheet, string path)
        {
            StringBuilder rtf = new StringBuilder();
            rtf.Append(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Arial;}}\fs18").AppendLine();
            int width = sheet.Captions.Count == 0 ? 0 : Math.Max(600, 13800 / sheet.Captions.Count);
            RtfRow(rtf, sheet.Captions.ToArray(), width, true);
            foreach (string[] row in sheet.Rows) RtfRow(rtf, row, width, false);
            rtf.Append(@"\pard\par}");
            File.WriteAllText(path, rtf.ToString(), Encoding.ASCII);
        }

        static void RtfRow(StringBuilder rtf, string[] cells, int width, bool header)
        {
            if (cells.Length == 0) return;
            rtf.Append(@"\trowd\trgaph70");
            for (int i = 0; i < cells.Length; i++)
                rtf.Append(@"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs\cellx").Append(width * (i + 1));
            rtf.AppendLine();
            foreach (string cell in cells)
            {
                rtf.Append(@"\pard\intbl");
                rtf.Append(header ? @"{\b " : "{");
                foreach (char ch in cell ?? string.Empty)
                {
                    if (ch == '\\' || ch == '{' || ch == '}') rtf.Append('\\').Append(ch);
                    else if (ch == '\n') rtf.Append(@"\line ");
                    else if (ch == '\r') continue;
                    else if (ch < 128) rtf.Append(ch);
                    else rtf.Append(@"\u").Append((short)ch).Append('?');
                }
                rtf.Append(@"}\cell").AppendLine();
            }
            rtf.Append(@"\row").AppendLine();
        }
        #endregion

        #region PDF
        const float PageWidth = 842, PageHeight = 595, Margin = 36, FontSize = 8, LineHeight = 12;

        /// <summary>A landscape A4 PDF: a table in Helvetica, the caption row repeated on every page.</summary>
        internal static void Pdf(Sheet sheet, string path)
        {
            int perPage = (int)((PageHeight - 2 * Margin) / LineHeight) - 1;
            List<string> pages = new List<string>();
            int start = 0;
            do
            {
                int count = Math.Min(perPage, sheet.Rows.Count - start);
                pages.Add(PdfPage(sheet, start, Math.Max(0, count)));
                start += perPage;
            }
            while (start < sheet.Rows.Count);

            List<byte[]> objects = new List<byte[]>();
            Encoding ascii = Encoding.ASCII;
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++) kids.Append(5 + i * 2).Append(" 0 R ");
            objects.Add(ascii.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
            objects.Add(ascii.GetBytes("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>"));
            objects.Add(ascii.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            objects.Add(ascii.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"));
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add(ascii.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents "
                    + (6 + i * 2) + " 0 R >>"));
                byte[] content = WinAnsi(pages[i]);
                MemoryStream stream = new MemoryStream();
                byte[] head = ascii.GetBytes("<< /Length " + content.Length + " >>\nstream\n");
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
                byte[] tail = ascii.GetBytes("\nendstream");
                stream.Write(tail, 0, tail.Length);
                objects.Add(stream.ToArray());
            }

            using (FileStream file = File.Create(path))
            {
                List<long> offsets = new List<long>();
                Write(file, "%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(file.Position);
                    Write(file, (i + 1) + " 0 obj\n");
                    file.Write(objects[i], 0, objects[i].Length);
                    Write(file, "\nendobj\n");
                }
                long xref = file.Position;
                StringBuilder table = new StringBuilder();
                table.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
                foreach (long o in offsets) table.Append(o.ToString("0000000000")).Append(" 00000 n \n");
                table.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
                Write(file, table.ToString());
            }
        }

        static string PdfPage(Sheet sheet, int start, int count)
        {
            StringBuilder page = new StringBuilder();
            int columns = Math.Max(1, sheet.Captions.Count);
            float cellWidth = (PageWidth - 2 * Margin) / columns;
            int maxChars = Math.Max(1, (int)(cellWidth / (FontSize * 0.5f)) - 1);
            float y = PageHeight - Margin;
            PdfLine(page, sheet.Captions.ToArray(), "/F2", y, cellWidth, maxChars);
            page.Append("0.5 w ").Append(Num(Margin)).Append(' ').Append(Num(y - 3)).Append(" m ")
                .Append(Num(PageWidth - Margin)).Append(' ').Append(Num(y - 3)).Append(" l S\n");
            for (int r = start; r < start + count; r++)
            {
                y -= LineHeight;
                PdfLine(page, sheet.Rows[r], "/F1", y, cellWidth, maxChars);
            }
            return page.ToString();
        }

        static void PdfLine(StringBuilder page, string[] cells, string font, float y, float cellWidth, int maxChars)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                string text = (cells[i] ?? string.Empty).Replace("\r", " ").Replace("\n", " ");
                if (text.Length > maxChars) text = text.Substring(0, maxChars);
                if (text.Length == 0) continue;
                page.Append("BT ").Append(font).Append(' ').Append(Num(FontSize)).Append(" Tf ")
                    .Append(Num(Margin + i * cellWidth)).Append(' ').Append(Num(y - FontSize)).Append(" Td (");
                foreach (char ch in text)
                {
                    if (ch == '(' || ch == ')' || ch == '\\') page.Append('\\');
                    page.Append(ch);
                }
                page.Append(") Tj ET\n");
            }
        }

        static string Num(float value) { return value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>The text in the PDF's WinAnsi encoding; characters it lacks become '?'.</summary>
        static byte[] WinAnsi(string text)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                // Characters outside WinAnsi are written as '?' in this stub's PDF, while
                // DevExpress embeds fonts in its PDF export and keeps such characters.
                bytes[i] = ch == '\u20AC' ? (byte)0x80 : ch < 256 && (ch < 0x80 || ch > 0x9F) ? (byte)ch : (byte)'?';
            }
            return bytes;
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
        #endregion

        #region XLS
        /// <summary>An Excel 97-2003 workbook through NPOI: the caption row in bold, then the rows as text.</summary>
        internal static void Xls(Sheet sheet, string path)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet page = book.CreateSheet("Sheet1");
            IFont bold = book.CreateFont();
            bold.Boldweight = (short)FontBoldWeight.Bold;
            ICellStyle header = book.CreateCellStyle();
            header.SetFont(bold);
            IRow captions = page.CreateRow(0);
            for (int i = 0; i < sheet.Captions.Count; i++)
            {
                ICell cell = captions.CreateCell(i);
                cell.SetCellValue(sheet.Captions[i]);
                cell.CellStyle = header;
            }
            // an .xls sheet holds 65536 rows
            for (int r = 0; r < sheet.Rows.Count && r < 65535; r++)
            {
                IRow row = page.CreateRow(r + 1);
                string[] cells = sheet.Rows[r];
                for (int i = 0; i < cells.Length; i++)
                {
                    string text = cells[i] ?? string.Empty;
                    if (text.Length > 32767) text = text.Substring(0, 32767);
                    // Every cell goes to the workbook as text in this stub, while DevExpress
                    // writes numeric and date values as typed Excel cells.
                    row.CreateCell(i).SetCellValue(text);
                }
            }
            using (FileStream file = File.Create(path)) book.Write(file);
        }
        #endregion
    }
}
