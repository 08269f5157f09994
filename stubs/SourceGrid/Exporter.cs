// Stand-in for SourceGrid 4's exporters (SourceGrid.Exporter), written from their caller, 007
// Nucleus/Controls/SourceGridToolBar/ExportData.cs: CSV text, an HTML table and a picture of the grid.
// Each writes what the grid shows: hidden rows and columns (a filter, an id column) are left out.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace SourceGrid.Exporter
{
    public enum ExportHTMLMode
    {
        /// <summary>Text, check boxes and pictures (written as PNG files beside the page's images path).</summary>
        All,
    }

    /// <summary>Comma-separated lines, one per shown row; fields with a comma, quote or line break are quoted.</summary>
    public class CSV
    {
        public void Export(Grid grid, TextWriter stream)
        {
            for (int r = 0; r < grid.RowsCount; r++)
            {
                if (!grid.Rows[r].Visible) continue;
                StringBuilder line = new StringBuilder();
                bool first = true;
                for (int c = 0; c < grid.ColumnsCount; c++)
                {
                    if (!grid.Columns[c].Visible) continue;
                    if (!first) line.Append(',');
                    first = false;
                    line.Append(Quote(Text(grid[r, c])));
                }
                stream.WriteLine(line.ToString());
            }
            stream.Flush();
        }

        internal static string Text(Cells.Cell cell)
        {
            if (cell == null || cell.Value == null || cell.Value is System.Drawing.Image) return cell is Cells.Image && cell.Tag != null ? cell.Tag.ToString() : "";
            return Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
        }

        private static string Quote(string text)
        {
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>An HTML page with one table: fixed rows as header cells (th), the rest as data cells (td).</summary>
    public class HTML
    {
        private readonly ExportHTMLMode _mode;
        private readonly string _imagesPath;
        private readonly string _imagesPrefix;
        private readonly Stream _stream;

        /// <param name="imagesPath">folder for the pictures of image cells</param>
        /// <param name="imagesPrefix">start of their file names</param>
        public HTML(ExportHTMLMode mode, string imagesPath, string imagesPrefix, Stream stream)
        {
            _mode = mode;
            _imagesPath = imagesPath;
            _imagesPrefix = imagesPrefix ?? "";
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public void Export(Grid grid)
        {
            StreamWriter writer = new StreamWriter(_stream, new UTF8Encoding(false));
            writer.WriteLine("<!DOCTYPE html>");
            writer.WriteLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(grid.Name ?? "") + "</title></head><body>");
            writer.WriteLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">");
            for (int r = 0; r < grid.RowsCount; r++)
            {
                if (!grid.Rows[r].Visible) continue;
                string tag = r < grid.FixedRows ? "th" : "td";
                writer.Write("<tr>");
                for (int c = 0; c < grid.ColumnsCount; c++)
                {
                    if (!grid.Columns[c].Visible) continue;
                    writer.Write("<" + tag + ">" + CellHtml(grid[r, c], r, c) + "</" + tag + ">");
                }
                writer.WriteLine("</tr>");
            }
            writer.WriteLine("</table>");
            writer.WriteLine("</body></html>");
            writer.Flush();
        }

        private string CellHtml(Cells.Cell cell, int row, int column)
        {
            if (cell == null) return "&nbsp;";
            if (cell is Cells.CheckBox || cell.View is Cells.Views.CheckBox)
                return "<input type=\"checkbox\" disabled" + (cell.Value is bool && (bool)cell.Value ? " checked" : "") + ">";
            if (cell.Value is System.Drawing.Image image && _mode == ExportHTMLMode.All && !string.IsNullOrEmpty(_imagesPath))
            {
                string file = Path.Combine(_imagesPath, _imagesPrefix + "cell_" + row + "_" + column + ".png");
                image.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                string alt = cell.Tag == null ? "" : WebUtility.HtmlEncode(cell.Tag.ToString());
                return "<img src=\"" + new Uri(Path.GetFullPath(file)).AbsoluteUri + "\" alt=\"" + alt + "\">";
            }
            string text = CSV.Text(cell);
            return text.Length == 0 ? "&nbsp;" : WebUtility.HtmlEncode(text).Replace("\n", "<br>");
        }
    }

    /// <summary>A picture of a range of the grid as it is drawn on screen (without selection).</summary>
    public class Image
    {
        public Bitmap Export(Grid grid, Range range)
        {
            if (range.Start.Row < 0 || range.Start.Column < 0 || range.End.Row >= grid.RowsCount || range.End.Column >= grid.ColumnsCount)
                throw new ArgumentOutOfRangeException(nameof(range), "The range is not inside the grid.");
            Size size = grid.MeasureBlock(range);
            if (size.Width <= 0 || size.Height <= 0) throw new InvalidOperationException("The grid shows no cells to export.");
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(grid.BackColor);
                grid.PaintBlock(g, range.Start.Row, range.End.Row + 1, range.Start.Column, range.End.Column + 1, 0, 0, new Rectangle(Point.Empty, size), true);
            }
            return bitmap;
        }
    }
}
