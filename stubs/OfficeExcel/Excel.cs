// Stand-in for Microsoft.Office.Interop.Excel (Excel automation through COM). Excel is a host
// program that these machines lack, so this plain stand-in does Excel's part for 007
// Nucleus/Office/Excel.cs: it opens workbooks (.xls or .xlsx), reads cells and blocks of cells
// through Range.Value2, and saves them, handing on to NPOI. Only the members that file calls are
// here. There is no Excel process or window: Hwnd is 0 and Visible has nothing to show.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SpreadsheetStandIn;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
    }

    public interface _Application
    {
        bool Visible { get; set; }
        int Hwnd { get; }
        Workbooks Workbooks { get; }
        void Quit();
    }

    public interface Workbooks
    {
        int Count { get; }
        _Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad);
    }

    public interface _Workbook
    {
        object ActiveSheet { get; }
        Sheets Worksheets { get; }
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
        void Save();
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local);
    }

    public interface Sheets
    {
        int Count { get; }
        /// <summary>A sheet by its one-based number or by its name.</summary>
        object this[object Index] { get; }
    }

    public interface _Worksheet
    {
        string Name { get; }
        void Activate();
        /// <summary>All cells of the sheet; index it with one-based [row, column].</summary>
        Range Cells { get; }
        Range get_Range(object Cell1, object Cell2);
    }

    public interface Range
    {
        /// <summary>One-based [row, column] relative to the range: a Range of one cell.</summary>
        object this[object RowIndex, object ColumnIndex] { get; }
        /// <summary>
        /// One cell: its value (double for numbers and dates, string, bool, an int error code, or
        /// null when empty). Several cells: an object[,] with lower bounds 1, rows first.
        /// </summary>
        object Value2 { get; }
    }

    /// <summary>The Excel application: a list of open workbooks.</summary>
    public class ApplicationClass : _Application, Workbooks
    {
        private readonly List<WorkbookImpl> _books = new List<WorkbookImpl>();

        public bool Visible { get; set; }

        public int Hwnd => 0;

        public Workbooks Workbooks => this;

        public int Count => _books.Count;

        /// <summary>Closes every open workbook without saving, as Excel's Quit does once alerts are answered "no".</summary>
        public void Quit()
        {
            foreach (WorkbookImpl book in _books.ToArray())
                book.Close(false, Type.Missing, Type.Missing);
        }

        public _Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            string path = Path.GetFullPath(Filename);
            IWorkbook workbook;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                workbook = WorkbookFactory.Create(stream);
            WorkbookImpl book = new WorkbookImpl(this, workbook, path, IsSet(ReadOnly) && Convert.ToBoolean(ReadOnly));
            _books.Add(book);
            return book;
        }

        internal void Closed(WorkbookImpl book) => _books.Remove(book);

        internal static bool IsSet(object argument) => argument != null && !(argument is System.Reflection.Missing);
    }

    internal class WorkbookImpl : _Workbook, Sheets
    {
        private readonly ApplicationClass _app;
        private readonly IWorkbook _workbook;
        private readonly Dictionary<ISheet, WorksheetImpl> _sheets = new Dictionary<ISheet, WorksheetImpl>();
        private string _path;
        private bool _readOnly;

        internal WorkbookImpl(ApplicationClass app, IWorkbook workbook, string path, bool readOnly)
        {
            _app = app;
            _workbook = workbook;
            _path = path;
            _readOnly = readOnly;
        }

        internal IWorkbook Workbook => _workbook;

        public object ActiveSheet => Sheet(_workbook.ActiveSheetIndex);

        public Sheets Worksheets => this;

        public int Count => _workbook.NumberOfSheets;

        public object this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    int byName = _workbook.GetSheetIndex(name);
                    if (byName < 0) throw new ArgumentException("There is no sheet named '" + name + "'.", nameof(Index));
                    return Sheet(byName);
                }
                int number = Convert.ToInt32(Index);
                if (number < 1 || number > _workbook.NumberOfSheets)
                    throw new ArgumentOutOfRangeException(nameof(Index), number, "Sheets are numbered from 1 to " + _workbook.NumberOfSheets + ".");
                return Sheet(number - 1);
            }
        }

        internal WorksheetImpl Sheet(int index)
        {
            ISheet sheet = _workbook.GetSheetAt(index);
            if (!_sheets.TryGetValue(sheet, out WorksheetImpl wrapper))
                _sheets[sheet] = wrapper = new WorksheetImpl(this, sheet);
            return wrapper;
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (ApplicationClass.IsSet(SaveChanges) && Convert.ToBoolean(SaveChanges))
            {
                if (ApplicationClass.IsSet(Filename)) _path = Path.GetFullPath(Convert.ToString(Filename));
                Save();
            }
            _workbook.Close();
            _app.Closed(this);
        }

        public void Save()
        {
            if (_readOnly) throw new IOException("'" + _path + "' was opened read-only; save it under another name.");
            Write(_path);
        }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            string path = Path.GetFullPath(Convert.ToString(Filename));
            Write(path);
            _path = path;
            _readOnly = false;
        }

        /// <summary>Writes in the workbook's own format (binary .xls or OOXML .xlsx), as Excel does when no format is given.</summary>
        private void Write(string path)
        {
            string temp = path + ".tmp";
            using (FileStream stream = new FileStream(temp, FileMode.Create, FileAccess.Write))
                _workbook.Write(stream);
            if (File.Exists(path)) File.Delete(path);
            File.Move(temp, path);
        }
    }

    internal class WorksheetImpl : _Worksheet
    {
        private readonly WorkbookImpl _book;
        internal readonly ISheet Sheet;
        private IFormulaEvaluator _evaluator;

        internal WorksheetImpl(WorkbookImpl book, ISheet sheet)
        {
            _book = book;
            Sheet = sheet;
        }

        public string Name => Sheet.SheetName;

        /// <summary>NPOI's evaluator of the workbook (no cell changes through this stand-in: every cell is final).</summary>
        internal IFormulaEvaluator Evaluator
        {
            get
            {
                if (_evaluator == null)
                    _evaluator = FinalCells.Evaluator(Sheet.Workbook);
                return _evaluator;
            }
        }

        public void Activate()
        {
            int index = _book.Workbook.GetSheetIndex(Sheet);
            _book.Workbook.SetActiveSheet(index);
            _book.Workbook.SetSelectedTab(index);
        }

        public Range Cells => new RangeImpl(this, 1, 1, int.MaxValue, int.MaxValue);

        public Range get_Range(object Cell1, object Cell2)
        {
            RangeImpl first = Cell1 as RangeImpl ?? throw new ArgumentException("Pass a cell of this sheet.", nameof(Cell1));
            RangeImpl last = ApplicationClass.IsSet(Cell2) ? Cell2 as RangeImpl ?? throw new ArgumentException("Pass a cell of this sheet.", nameof(Cell2)) : first;
            if (first.Sheet != this || last.Sheet != this) throw new ArgumentException("The cells belong to another sheet.");
            return new RangeImpl(this,
                Math.Min(first.Row1, last.Row1), Math.Min(first.Column1, last.Column1),
                Math.Max(first.Row2, last.Row2), Math.Max(first.Column2, last.Column2));
        }
    }

    /// <summary>A block of cells, rows and columns one-based and inclusive.</summary>
    internal class RangeImpl : Range
    {
        internal readonly WorksheetImpl Sheet;
        internal readonly int Row1, Column1, Row2, Column2;

        internal RangeImpl(WorksheetImpl sheet, int row1, int column1, int row2, int column2)
        {
            Sheet = sheet;
            Row1 = row1; Column1 = column1; Row2 = row2; Column2 = column2;
        }

        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Row1 + Convert.ToInt32(RowIndex) - 1;
                int column = Column1 + Convert.ToInt32(ColumnIndex) - 1;
                if (row < 1 || column < 1) throw new ArgumentOutOfRangeException(nameof(RowIndex), "Rows and columns start at 1.");
                return new RangeImpl(Sheet, row, column, row, column);
            }
        }

        public object Value2
        {
            get
            {
                if (Row1 == Row2 && Column1 == Column2) return CellValue(Row1, Column1);
                int rows = Row2 - Row1 + 1, columns = Column2 - Column1 + 1;
                object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { rows, columns }, new[] { 1, 1 });
                for (int r = 1; r <= rows; r++)
                    for (int c = 1; c <= columns; c++)
                        values[r, c] = CellValue(Row1 + r - 1, Column1 + c - 1);
                return values;
            }
        }

        private object CellValue(int row, int column)
        {
            ICell cell = Sheet.Sheet.GetRow(row - 1)?.GetCell(column - 1);
            if (cell == null) return null;
            // Excel computes formulas; a workbook written without cached results has none to read.
            CellType type = cell.CellType == CellType.Formula ? Sheet.Evaluator.EvaluateFormulaCell(cell) : cell.CellType;
            switch (type)
            {
                case CellType.Numeric: return cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                case CellType.Error: return ExcelErrorCode(cell.ErrorCellValue);
                default: return null;
            }
        }

        /// <summary>Excel hands errors (#DIV/0!, #N/A …) to automation as the int CVErr codes 2000 + code, as HRESULTs.</summary>
        private static int ExcelErrorCode(byte code) => unchecked((int)0x800A07D0) + code;
    }
}
