using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using LORDELIX.DHTable;
using LORDELIX.TableConvLib;
using NPOI.HSSF.UserModel;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    public class TableTests
    {
        [Fact]
        public void TableEditorWritesSavesReadsDeletesAndEnumeratesRows()
        {
            using (var dir = new TestDir())
            {
                string file = dir["prices.dht"];
                using (var table = new CSimpleTableEditor())
                {
                    // The first argument is the column and the second the row, so row 0 is
                    // "Artikel", "Preis".
                    table.SetValue(0, 0, "Artikel");
                    table.SetValue(1, 0, "Preis");
                    // A tab and an umlaut inside a cell must survive save and read.
                    table.SetValue(0, 1, "Stuhl\tgrün");
                    table.SetValue(1, 1, 125);
                    table.SetValue(0, 2, "Tisch");
                    table.SetValue(1, 2, "99.5");
                    Assert.True(table.SaveFile(file));
                }

                using (var table = new CSimpleTableEditor(file))
                {
                    Assert.Equal(3, table.GetRowCount());
                    // Row 1 holds two columns.
                    Assert.Equal(2, table.GetColCount(1));
                    Assert.Equal("Stuhl\tgrün", table.GetString(0, 1));
                    Assert.Equal(125, table.GetLong(1, 1, -1));
                    Assert.Equal(99.5, table.GetDouble(1, 2, -1));
                    // Text that is not a number gives the default.
                    Assert.Equal(-1, table.GetLong(0, 2, -1));
                    // A cell outside the table gives the default.
                    Assert.Equal("-", table.GetString(5, 5, "-"));

                    // Removing row 1 shifts the rows below it up.
                    Assert.True(table.DelRow(1));
                    Assert.Equal(new[] { new[] { "Artikel", "Preis" }, new[] { "Tisch", "99.5" } }, table.ToArray());
                    Assert.True(table.Reset());
                    Assert.Equal(0, table.GetRowCount());
                }
            }
        }

        [Fact]
        public void ConverterTakesCsvThroughDhtDataTableAndSpreadsheetBackToCsvAndReadsAWorkbook()
        {
            using (var dir = new TestDir())
            {
                // "\n" line endings, ';' as separator, UTF-8.
                File.WriteAllText(dir["in.csv"], "Nr;Name\n1;Müller\n2;Schmidt\n", Encoding.UTF8);

                Assert.True(new CTableConverter(new CReadCSV(dir["in.csv"], ';', Encoding.UTF8), new CWriteDHT(dir["t.dht"])).Convert());
                var dt = new DataTable();
                Assert.True(new CTableConverter(new CReadDHT(dir["t.dht"]), new CWriteDT(dt)).Convert());
                Assert.Equal("Müller", dt.Rows[1][1]);
                Assert.True(new CTableConverter(new CReadDT(dt), new CWriteExcel(dir["t.xlsx"])).Convert());
                Assert.True(new CTableConverter(new CReadExcel(dir["t.xlsx"]), new CWriteCSV(dir["out.csv"], ';', Encoding.UTF8)).Convert());

                // The whole chain CSV → DHT → DataTable → workbook → CSV must give back the
                // original lines.
                Assert.Equal(new[] { "Nr;Name", "1;Müller", "2;Schmidt" }, File.ReadAllLines(dir["out.csv"]));

                // A workbook of a spreadsheet program (.xls), with an umlaut in its name and a row of formulas.
                var book = new HSSFWorkbook();
                var tabelle = book.CreateSheet("Tabelle1");
                // Row 0 and column 0 stay empty; the reader must keep cell positions, as
                // Rows[1][1] shows.
                tabelle.CreateRow(1).CreateCell(1).SetCellValue("Größe");
                var formulas = tabelle.CreateRow(2);
                // 30 formula cells, each LEN of "Größe" = 5. The reader must give the computed
                // value as the string "5".
                for (int c = 0; c < 30; c++)
                    formulas.CreateCell(c).SetCellFormula("LEN(B2)");
                // The file name itself contains an umlaut.
                using (var stream = File.Create(dir["Liste-ä.xls"]))
                    book.Write(stream);
                var sheet = new DataTable();
                Assert.True(new CTableConverter(new CReadExcel(dir["Liste-ä.xls"]), new CWriteDT(sheet)).Convert());
                Assert.Equal("Größe", sheet.Rows[1][1]);
                Assert.All(sheet.Rows[2].ItemArray, value => Assert.Equal("5", value));
                // Without a source the reader fails.
                Assert.False(new CTableConverter(new CReadDHT(), new CWriteDT(dt)).Convert());
            }
        }
    }
}
