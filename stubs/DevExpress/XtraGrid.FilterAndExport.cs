// Stand-in for DevExpress WinForms XtraGrid: the members that 008's result grid (Tools/DatabaseViewer/ucResult) needs
// through the filter bar it hosts (010's LORDELIX.UI.DHDevExpress.GridFilter.FilterBar): the view's filter string and
// focused column, and the grid's XLSX, HTML and text exports. Written from those callers.
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        string _activeFilter;

        /// <summary>
        /// The filter of the shown rows, as a DataView row filter (the expressions DevExpress criteria and DataView share:
        /// [field] LIKE '%x%', [field] = 12, IS NULL, AND/OR, parentheses); "" or null shows all rows. RowCount and the
        /// row handles then count the shown rows; the filter stays when the view is bound again.
        /// </summary>
        public string ActiveFilterString
        {
            get { return _activeFilter ?? string.Empty; }
            set
            {
                PostEditor();
                _activeFilter = value;
                if (_data != null) _data.RowFilter = value ?? string.Empty;
            }
        }

        /// <summary>Makes the column the focused one and moves the grid's current cell to it in the focused row.</summary>
        void SetFocusedColumn(GridColumn column)
        {
            _focusedColumn = column;
            if (_grid == null || column == null || _focused < 0 || _focused >= _grid.Rows.Count) return;
            foreach (DataGridViewColumn c in _grid.Columns)
            {
                if (c.Tag != column || !c.Visible) continue;
                _syncing = true;
                try { _grid.CurrentCell = _grid[c.Index, _focused]; }
                catch (System.InvalidOperationException) { }
                finally { _syncing = false; }
                return;
            }
        }
    }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        /// <summary>Writes the shown columns and rows as an Excel workbook (.xlsx).</summary>
        public void ExportToXlsx(string filePath)
        {
            GridExport.Sheet sheet = GridExport.Read(_mainView as GridView);
            XSSFWorkbook book = new XSSFWorkbook();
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
            for (int r = 0; r < sheet.Rows.Count; r++)
            {
                IRow row = page.CreateRow(r + 1);
                for (int i = 0; i < sheet.Rows[r].Length; i++)
                    row.CreateCell(i).SetCellValue(sheet.Rows[r][i] ?? string.Empty);
            }
            using (FileStream file = File.Create(filePath)) book.Write(file);
        }

        /// <summary>Writes the shown columns and rows as an HTML table.</summary>
        public void ExportToHtml(string filePath)
        {
            GridExport.Sheet sheet = GridExport.Read(_mainView as GridView);
            StringBuilder html = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\">\r\n<tr>");
            foreach (string caption in sheet.Captions) html.Append("<th>").Append(WebUtility.HtmlEncode(caption)).Append("</th>");
            html.Append("</tr>\r\n");
            foreach (string[] row in sheet.Rows)
            {
                html.Append("<tr>");
                foreach (string cell in row) html.Append("<td>").Append(WebUtility.HtmlEncode(cell ?? string.Empty)).Append("</td>");
                html.Append("</tr>\r\n");
            }
            html.Append("</table></body></html>\r\n");
            File.WriteAllText(filePath, html.ToString(), Encoding.UTF8);
        }

        /// <summary>Writes the shown columns and rows as text: the captions, then one line per row, tab-separated.</summary>
        public void ExportToText(string filePath)
        {
            GridExport.Sheet sheet = GridExport.Read(_mainView as GridView);
            StringBuilder text = new StringBuilder(string.Join("\t", sheet.Captions.ToArray())).Append("\r\n");
            foreach (string[] row in sheet.Rows) text.Append(string.Join("\t", row)).Append("\r\n");
            File.WriteAllText(filePath, text.ToString(), Encoding.UTF8);
        }
    }
}
