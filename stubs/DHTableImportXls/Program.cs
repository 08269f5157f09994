// Part of the stand-in for the native DHTableImport.DLL (stubs/native/DHTableImport.c), which starts it with mono
// for .xls and .xlsx files:
//   DHTableImportXls.exe read <workbook> <table>        the first sheet's cells as text into <table>
//   DHTableImportXls.exe write <table> <workbook> xls|xlsx   <table>'s cells as text into a new workbook
// <table> is the native stand-ins' plain format (stubs/native/table.h): UTF-8, one row a line, tab-separated cells,
// with \t \n \r \\ escapes. Workbooks are read and written by NPOI; exit code 0 on success, else 1.
using System;
using System.IO;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SpreadsheetStandIn;

namespace DHTableImportXls
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			try
			{
				if (args.Length == 3 && args[0] == "read")
					Read(args[1], args[2]);
				else if (args.Length == 4 && args[0] == "write")
					Write(args[1], args[2], args[3] == "xls");
				else
				{
					Console.Error.WriteLine("usage: DHTableImportXls read <workbook> <table> | write <table> <workbook> xls|xlsx");
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}

		private static void Read(string workbook, string table)
		{
			IWorkbook book;
			using (FileStream file = File.OpenRead(workbook))
				book = WorkbookFactory.Create(file);
			ISheet sheet = book.GetSheetAt(0);
			DataFormatter format = new DataFormatter();
			IFormulaEvaluator evaluator = FinalCells.Evaluator(book);
			StringBuilder text = new StringBuilder();
			for (int r = 0; r <= sheet.LastRowNum; r++)
			{
				IRow row = sheet.GetRow(r);
				for (int c = 0; row != null && c < row.LastCellNum; c++)
				{
					if (c > 0)
						text.Append('\t');
					ICell cell = row.GetCell(c);
					string value = cell == null ? "" : format.FormatCellValue(cell, evaluator);
					text.Append(value.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"));
				}
				text.Append('\n');
			}
			File.WriteAllText(table, text.ToString(), new UTF8Encoding(false));
		}

		private static void Write(string table, string workbook, bool xls)
		{
			IWorkbook book = xls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
			ISheet sheet = book.CreateSheet("Sheet1");
			string[] lines = File.ReadAllText(table, Encoding.UTF8).Split('\n');
			for (int r = 0; r < lines.Length - 1; r++)
			{
				IRow row = sheet.CreateRow(r);
				string[] cells = lines[r].Length == 0 ? new string[0] : lines[r].Split('\t');
				for (int c = 0; c < cells.Length; c++)
					row.CreateCell(c).SetCellValue(Unescape(cells[c]));
			}
			using (FileStream file = File.Create(workbook))
				book.Write(file);
		}

		private static string Unescape(string cell)
		{
			StringBuilder value = new StringBuilder();
			for (int i = 0; i < cell.Length; i++)
			{
				char c = cell[i];
				if (c == '\\' && i + 1 < cell.Length)
				{
					c = cell[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				value.Append(c);
			}
			return value.ToString();
		}
	}
}
