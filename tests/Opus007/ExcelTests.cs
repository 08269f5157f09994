using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using Excel = LORDELIX.Opus.Nucleus.Office.Excel;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// Office.Excel through the Excel stand-in.
    /// </summary>
    public class ExcelTests
    {
        [Fact]
        public void Excel_ReadsCellsAndSavesTheWorkbook()
        {
            using (TempDir dir = new TempDir())
            {
                string source = Path.Combine(dir.Path, "prices.xlsx");
                IWorkbook wb = new XSSFWorkbook();
                ISheet sheet = wb.CreateSheet("Preise");
                IRow row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("Artikel");
                row.CreateCell(1).SetCellValue(12.5);
                row.CreateCell(2).SetCellFormula("B1*2");
                sheet.CreateRow(1).CreateCell(0).SetCellValue("Tisch");
                using (FileStream fs = File.Create(source))
                    wb.Write(fs);

                Excel excel = new Excel();
                Assert.True(excel.Start(false));
                Assert.True(excel.Document_Open(source));
                Assert.Equal("Preise", excel.GetWorkSheetName(1));
                // Indices are 1-based. Row 1, column 2 is the cell NPOI wrote at 0,1.
                Assert.Equal("Artikel", excel.GetCellValue(1, 1, 1));
                // Numeric cells come back as double.
                Assert.Equal(12.5, excel.GetCellValue(1, 2));
                // NPOI writes the formula without a cached result; Excel gives the computed value.
                Assert.Equal(25.0, excel.GetCellValue(1, 3));
                object[,] range = excel.GetRangeValue(1, 1, 2, 2);
                // The range array is 1-based as well: [2, 1] is row 2, column 1.
                Assert.Equal("Tisch", range[2, 1]);

                string copy = Path.Combine(dir.Path, "copy.xlsx");
                Assert.True(excel.Document_Save(copy));
                // The workbook is closed without saving before the copy is reopened.
                Assert.True(excel.Document_Close(false));
                Assert.True(excel.Document_Open(copy, true, false));
                Assert.Equal("Tisch", excel.GetCellValue(2, 1));
                excel.Stop();
            }
        }
    }
}
