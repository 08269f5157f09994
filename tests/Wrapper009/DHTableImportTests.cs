using System.IO;
using LORDELIX.TableImport_Wrapper;
using NPOI.XSSF.UserModel;
using Xunit;

namespace LORDELIX.Tests.Wrapper009
{
    public class DHTableImportTests
    {
        [Fact]
        public void WritesSpreadsheetAndReadsItBack()
        {
            // The umlaut in the file name and the tab, euro sign and umlauts in cells check that
            // text passes unchanged through writing and reading.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + "-Größe.xlsx");
            var writer = new DHTableImport();
            writer.CreateData(false);
            // SetString and GetString take the column first and the row second.
            writer.SetString(0, 0, "Name");
            writer.SetString(1, 0, "Preis €");
            writer.SetString(0, 1, "Stuhl\tgrün");
            writer.SetString(1, 1, "12,50");
            writer.SaveFile(file);
            writer.Reset();
            using (var stream = File.OpenRead(file))
                Assert.Equal("Stuhl\tgrün", new XSSFWorkbook(stream).GetSheetAt(0).GetRow(1).GetCell(0).StringCellValue);

            var reader = new DHTableImport();
            reader.ReadFile(file);
            File.Delete(file);
            Assert.Equal(2, reader.GetRowCount());
            Assert.Equal(2, reader.GetColCount());
            Assert.Equal("Preis €", reader.GetString(1, 0, "-"));
            Assert.Equal("Stuhl\tgrün", reader.GetString(0, 1, "-"));
            // FindRow searches one column and returns the row index, or -1 when nothing matches.
            Assert.Equal(1, reader.FindRow("12,50", 1));
            Assert.Equal(-1, reader.FindRow("fehlt", 1));
            // A column outside the table gives the default text.
            Assert.Equal("-", reader.GetString(2, 1, "-"));
        }
    }
}
