using System;
using System.Data;
using LORDELIX.DHTable;
using LORDELIX.TableConvLib;
using LORDELIX.Texts.Encoding;

namespace LORDELIX.UI.DHEditor
{
    /// <summary>
    /// Reads and writes the editor's tables. Columns are named "0", "1", ... as paste and
    /// "add column" expect; every cell is a string.
    /// </summary>
    public class DHEditor_Controller
    {
        /// <summary>
        /// Marks a DHExcelTools comment row: its first cell starts with this text.
        /// </summary>
        private const string CommentMarker = "//";

        /// <summary>
        /// Reads a .dht file. Rows may differ in length; the table gets as many columns as the
        /// longest row, shorter rows are filled with empty cells.
        /// </summary>
        public DataTable LoadFile(string path)
        {
            DataTable tbl = CreateTable();
            using (CSimpleTableEditor editor = new CSimpleTableEditor(path))
            {
                int rows = editor.GetRowCount();
                for (int row = 0; row < rows; row++)
                {
                    int cols = editor.GetColCount(row);
                    while (tbl.Columns.Count < cols)
                        tbl.Columns.Add(tbl.Columns.Count.ToString());
                    DataRow dataRow = tbl.NewRow();
                    for (int col = 0; col < tbl.Columns.Count; col++)
                        dataRow[col] = col < cols ? editor.GetString(col, row, "") : "";
                    tbl.Rows.Add(dataRow);
                }
            }
            return tbl;
        }

        /// <summary>
        /// An empty table with one column "0".
        /// </summary>
        public DataTable CreateTable()
        {
            DataTable tbl = new DataTable();
            tbl.Columns.Add("0");
            return tbl;
        }

        /// <summary>
        /// Writes the table as .dht. With ncr the table is the translated view, so each cell is
        /// encoded back to NCR before it is written.
        /// </summary>
        public void SaveFile(string path, DataTable tbl, bool ncr)
        {
            DataTable output = tbl.Copy();
            if (ncr)
            {
                foreach (DataRow row in output.Rows)
                    foreach (DataColumn col in output.Columns)
                        if (row[col] != DBNull.Value)
                            row[col] = CNCRConverter.String2NCR(row[col].ToString());
            }

            if (output.Rows.Count == 0)
            {
                // The converter refuses an empty table; an empty table is an empty file.
                using (CSimpleTableEditor editor = new CSimpleTableEditor())
                    editor.SaveFile(path);
                return;
            }

            CTableConverter converter = new CTableConverter(new CReadDT(output), new CWriteDHT(path));
            if (!converter.Convert())
                throw new System.IO.IOException("Couldn't save \"" + path + "\"");
        }

        /// <summary>
        /// A copy of the table with every NCR reference (&amp;#228;) turned into its character.
        /// </summary>
        public DataTable TranslateTable(DataTable tbl)
        {
            DataTable translated = tbl.Copy();
            foreach (DataRow row in translated.Rows)
                foreach (DataColumn col in translated.Columns)
                    if (row[col] != DBNull.Value)
                        row[col] = CNCRConverter.NCR2String(row[col].ToString());
            translated.AcceptChanges();
            return translated;
        }

        /// <summary>
        /// Reads a spreadsheet through the table import into Tables[0]. With ignoreComments the
        /// DHExcelTools comment rows are left out.
        /// </summary>
        public DataSet ImportExcel(string path, bool ignoreComments)
        {
            DataTable tbl = new DataTable();
            CTableConverter converter = new CTableConverter(new CReadExcel(path), new CWriteDT(tbl));
            if (!converter.Convert())
                throw new System.IO.IOException("Couldn't import \"" + path + "\"");

            if (ignoreComments && tbl.Columns.Count > 0)
            {
                for (int i = tbl.Rows.Count - 1; i >= 0; i--)
                    if (tbl.Rows[i][0].ToString().StartsWith(CommentMarker))
                        tbl.Rows.RemoveAt(i);
            }
            tbl.AcceptChanges();

            DataSet ds = new DataSet();
            ds.Tables.Add(tbl);
            return ds;
        }
    }
}
