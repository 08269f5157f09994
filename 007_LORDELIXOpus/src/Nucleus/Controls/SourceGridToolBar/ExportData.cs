/*
 * Lets the user export a SourceGrid grid to an HTML, CSV or JPEG file. Each export method first
 * asks GetExportPath for a target file through a save dialog. It stops without writing when that
 * returns null, and otherwise writes the file. Any exception is reported through Core.Show_Error
 * rather than rethrown. GetExportPath also stores the chosen path in a static field that all calls
 * share.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar
{
    internal class ExportData
    {
        /// <summary>
        /// Holds the path accepted in the last save dialog; being static, it is shared by every
        /// export and overwritten each time a dialog is confirmed.
        /// </summary>
        static string _outputFile;

        internal static void ExportHTML(SourceGrid.Grid dgvData, string tablename)
        {
            try
            {
                // The table name loses its extension to form the suggested file name, e.g.
                // "Kunden.xml" becomes "Kunden" and the dialog proposes "Kunden.html".
                string _fileName = GetExportPath(Path.GetFileNameWithoutExtension(tablename), "html");
                if (_fileName == null)
                    return;
                // FileMode.Create replaces an existing file of the same name instead of appending
                // to it.
                using (FileStream stream = new FileStream(_fileName, FileMode.Create, FileAccess.Write))
                {
                    SourceGrid.Exporter.HTML exporter = new SourceGrid.Exporter.HTML(SourceGrid.Exporter.ExportHTMLMode.All, Path.GetTempPath(), "", stream);
                    exporter.Export(dgvData);
                    stream.Close();
                }
            }
            catch (Exception e)
            {
               Core.Show_Error(e.Message, "Error");
            }
        }

        internal static void ExportCSV(SourceGrid.Grid dgvData, string tablename)
        {
            try
            {
                string _fileName = GetExportPath(Path.GetFileNameWithoutExtension(tablename), "csv");
                if (_fileName == null)
                    return;
                // The false argument overwrites rather than appends; Encoding.Default is the
                // system's default code page, not UTF-8.
                using (StreamWriter stream = new StreamWriter(_fileName, false, System.Text.Encoding.Default))
                {
                    SourceGrid.Exporter.CSV exporter = new SourceGrid.Exporter.CSV();
                    exporter.Export(dgvData, stream);
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                Core.Show_Error(e.Message, "Error");
            }
        }

        internal static void ExportIMAGE(SourceGrid.Grid dgvData, string tablename)
        {
            try
            {
                string _fileName = GetExportPath(Path.GetFileNameWithoutExtension(tablename), "jpg");
                if (_fileName == null)
                    return;
                SourceGrid.Exporter.Image exporter = new SourceGrid.Exporter.Image();
                // The whole grid, CompleteRange, is rendered into one bitmap that is disposed
                // after saving; the data is written as JPEG whatever extension the user typed.
                using (Bitmap img = exporter.Export(dgvData, dgvData.CompleteRange))
                    img.Save(_fileName, ImageFormat.Jpeg);
            }
            catch (Exception e)
            {
                Core.Show_Error(e.Message, "Error");
            }
        }

        internal static string GetExportPath(string fileName, string filter)
        {
            SaveFileDialog importFileDialog = new SaveFileDialog();
            // The extension doubles as the filter label and pattern, e.g. "csv" gives "csv|*.csv".
            importFileDialog.Filter = filter + "|*." + filter;
            if (fileName != null && fileName.Length > 0)
                importFileDialog.FileName = fileName + "." + filter;
            importFileDialog.Title = "Bitte wählen Sie die Zieldatei.";
            // Any dialog result other than Cancel is treated as a chosen file.
            if (importFileDialog.ShowDialog() != DialogResult.Cancel)
            {
                _outputFile = importFileDialog.FileName;
                return importFileDialog.FileName;
            }
            else
            {
                return null;
            }
        }
    }
}
