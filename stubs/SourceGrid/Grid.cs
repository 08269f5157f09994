// Stand-in for SourceGrid 4 (with DevAge), the cell-addressed grid control, which can't be had here.
// Written from its callers: 007 Nucleus/Controls/SourceGridToolBar (SourceGridToolBar, frmSetExtendedFilter,
// ExportData) and 008 PrintLetter/frmLetterCustomer, frmLetterPayment, frmBarcode_Scan and
// Pattern/SubForm/frmSelectManufacturerInfo. Only what they call is here.
// This file: the Grid control itself (drawn by hand, with fixed header rows and columns, scroll bars,
// row and column visibility, selection and focus, sorting by column header, auto-size, in-cell editors
// and click controllers), Position, Range, CellContext and the enums.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SourceGrid
{
    /// <summary>A cell address; Row and Column are -1 for "no cell".</summary>
    public struct Position
    {
        public static readonly Position Empty = new Position(-1, -1);

        public Position(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }
        public int Column { get; }

        public override bool Equals(object obj) => obj is Position p && p.Row == Row && p.Column == Column;
        public override int GetHashCode() => Row * 7919 + Column;
        public override string ToString() => Row + ";" + Column;
    }

    /// <summary>A block of cells from Start to End, both included.</summary>
    public struct Range
    {
        public Range(int startRow, int startColumn, int endRow, int endColumn)
        {
            Start = new Position(Math.Min(startRow, endRow), Math.Min(startColumn, endColumn));
            End = new Position(Math.Max(startRow, endRow), Math.Max(startColumn, endColumn));
        }

        public Position Start { get; }
        public Position End { get; }
    }

    [Flags]
    public enum AutoSizeMode
    {
        None = 0,
        /// <summary>Columns.AutoSize fits the column to its contents.</summary>
        EnableAutoSize = 1,
        /// <summary>Columns.StretchToFit shares the free width among these columns.</summary>
        EnableStretch = 2,
    }

    [Flags]
    public enum EditableMode
    {
        None = 0,
        /// <summary>The editor opens when the cell becomes the active cell.</summary>
        Focus = 1,
        SingleClick = 2,
        DoubleClick = 4,
        /// <summary>Typing a character opens the editor with that character.</summary>
        AnyKey = 8,
        F2Key = 16,
    }

    /// <summary>How the grid keeps its cells; cells are kept per row here.</summary>
    public enum CellOptimizeMode
    {
        ForRows,
    }

    public enum GridSelectionMode
    {
        /// <summary>Only the active cell is highlighted.</summary>
        Cell,
        /// <summary>The whole row of the active cell is highlighted.</summary>
        Row,
    }

    /// <summary>A cell with its grid and position, handed to the controllers.</summary>
    public class CellContext
    {
        public CellContext(Grid grid, Position position, Cells.Cell cell)
        {
            Grid = grid;
            Position = position;
            Cell = cell;
        }

        public Grid Grid { get; }
        public Position Position { get; }
        public Cells.Cell Cell { get; }

        public object Value
        {
            get => Cell.Value;
            set => Cell.Value = value;
        }
    }

    /// <summary>One row: its cells, height and visibility.</summary>
    public class RowInfo
    {
        private readonly Grid _grid;
        private bool _visible = true;
        private int _height;
        internal Cells.Cell[] Cells;

        internal RowInfo(Grid grid, int columns)
        {
            _grid = grid;
            _height = grid.DefaultRowHeight;
            Cells = new Cells.Cell[columns];
        }

        public int Index { get; internal set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                _grid.StructureChanged();
            }
        }

        public int Height
        {
            get => _height;
            set
            {
                _height = Math.Max(0, value);
                _grid.StructureChanged();
            }
        }
    }

    /// <summary>One column: width, visibility, auto-size mode and a free Tag.</summary>
    public class ColumnInfo
    {
        private readonly Grid _grid;
        private bool _visible = true;
        private int _width = 80;

        internal ColumnInfo(Grid grid)
        {
            _grid = grid;
            AutoSizeMode = AutoSizeMode.EnableAutoSize | AutoSizeMode.EnableStretch;
        }

        public int Index { get; internal set; }

        public object Tag { get; set; }

        public AutoSizeMode AutoSizeMode { get; set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                _grid.StructureChanged();
            }
        }

        public int Width
        {
            get => _width;
            set
            {
                _width = Math.Max(0, value);
                _grid.StructureChanged();
            }
        }
    }

    public class RowInfoCollection
    {
        private readonly Grid _grid;

        internal RowInfoCollection(Grid grid) => _grid = grid;

        public int Count => _grid.RowList.Count;

        public RowInfo this[int index] => _grid.RowList[index];

        /// <summary>Inserts an empty row at index; the rows from there move down.</summary>
        public void Insert(int index) => _grid.InsertRow(index);

        public void Remove(int index) => _grid.RemoveRow(index);

        public void Clear() => _grid.Redim(0, _grid.ColumnsCount);
    }

    public class ColumnInfoCollection
    {
        private readonly Grid _grid;

        internal ColumnInfoCollection(Grid grid) => _grid = grid;

        public int Count => _grid.ColumnList.Count;

        public ColumnInfo this[int index] => _grid.ColumnList[index];

        public void Clear() => _grid.Redim(_grid.RowsCount, 0);

        /// <summary>
        /// Fits each auto-size column to the widest cell of all rows, then stretches the stretch
        /// columns over the free width. With useRowHeight the rows also take the height of their
        /// tallest cell.
        /// </summary>
        public void AutoSize(bool useRowHeight) => _grid.AutoSizeColumns(false, useRowHeight);

        /// <summary>Like AutoSize, measuring only the rows that are shown.</summary>
        public void AutoSizeView() => _grid.AutoSizeColumns(true, false);

        /// <summary>Shares the free width of the grid among the visible stretch columns.</summary>
        public void StretchToFit() => _grid.StretchColumns();
    }

    /// <summary>
    /// A grid of cells addressed as grid[row, column]. The first FixedRows rows and FixedColumns
    /// columns stay in place while the rest scrolls. Cells are drawn by their View; clicks go to
    /// their controllers; an Editor lets the user change the value in place.
    /// </summary>
    public class Grid : Control
    {
        internal readonly List<RowInfo> RowList = new List<RowInfo>();
        internal readonly List<ColumnInfo> ColumnList = new List<ColumnInfo>();
        private readonly VScrollBar _vScroll = new VScrollBar();
        private readonly HScrollBar _hScroll = new HScrollBar();
        private int _fixedRows, _fixedColumns;
        private bool _layoutDirty = true;
        private string _toolTipText = "";
        private ToolTip _toolTip;
        private Position _mouseDownPosition = Position.Empty;

        private int _sortColumn = -1;
        private bool _sortAscending;

        private Control _editControl;
        private Cells.Editors.EditorBase _editEditor;
        private Cells.Cell _editCell;
        private bool _endingEdit;

        public Grid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Rows = new RowInfoCollection(this);
            Columns = new ColumnInfoCollection(this);
            Selection = new global::SourceGrid.Selection.SelectionBase(this);
            EnableSort = true;
            _vScroll.Visible = false;
            _hScroll.Visible = false;
            _vScroll.Scroll += (s, e) => { EndEdit(true); Invalidate(); };
            _hScroll.Scroll += (s, e) => { EndEdit(true); Invalidate(); };
            Controls.Add(_vScroll);
            Controls.Add(_hScroll);
        }

        #region structure

        public RowInfoCollection Rows { get; }
        public ColumnInfoCollection Columns { get; }
        public global::SourceGrid.Selection.SelectionBase Selection { get; }

        public int RowsCount => RowList.Count;
        public int ColumnsCount => ColumnList.Count;

        /// <summary>
        /// This stub stores the mode but never reads it, and cells are always kept per row. In
        /// SourceGrid the mode decides how the grid stores its cells.
        /// </summary>
        public CellOptimizeMode OptimizeMode { get; set; }
        public GridSelectionMode SelectionMode { get; set; }

        /// <summary>A click on a column header cell sorts the rows below the fixed rows by that column.</summary>
        public bool EnableSort { get; set; }

        public string ToolTipText
        {
            get => _toolTipText;
            set
            {
                _toolTipText = value ?? "";
                if (_toolTip == null && _toolTipText.Length == 0) return;
                if (_toolTip == null) _toolTip = new ToolTip();
                _toolTip.SetToolTip(this, _toolTipText);
            }
        }

        public int FixedRows
        {
            get => _fixedRows;
            set { _fixedRows = Math.Max(0, value); StructureChanged(); }
        }

        public int FixedColumns
        {
            get => _fixedColumns;
            set { _fixedColumns = Math.Max(0, value); StructureChanged(); }
        }

        /// <summary>The whole grid, for the exporters.</summary>
        public Range CompleteRange => new Range(0, 0, RowList.Count - 1, ColumnList.Count - 1);

        internal int DefaultRowHeight => Math.Max(20, Font.Height + 6);

        public Cells.Cell this[int row, int column]
        {
            get => RowList[row].Cells[column];
            set
            {
                RowInfo rowInfo = RowList[row];
                if (column < 0 || column >= ColumnList.Count) throw new ArgumentOutOfRangeException(nameof(column));
                Cells.Cell old = rowInfo.Cells[column];
                if (old == value) return;
                if (old != null) old.Detach();
                if (value != null)
                {
                    // A cell lives at one place only: it leaves its old place first.
                    if (value.Grid != null) value.Grid.RowList[value.Row.Index].Cells[value.Column] = null;
                    value.Attach(this, rowInfo, column);
                }
                rowInfo.Cells[column] = value;
                Invalidate();
            }
        }

        /// <summary>Sets the number of rows and columns, keeping the cells that still fit.</summary>
        public void Redim(int rows, int columns)
        {
            if (rows < 0) throw new ArgumentOutOfRangeException(nameof(rows));
            if (columns < 0) throw new ArgumentOutOfRangeException(nameof(columns));
            EndEdit(false);
            while (ColumnList.Count > columns) ColumnList.RemoveAt(ColumnList.Count - 1);
            while (ColumnList.Count < columns) ColumnList.Add(new ColumnInfo(this));
            while (RowList.Count > rows)
            {
                DetachCells(RowList[RowList.Count - 1], 0);
                RowList.RemoveAt(RowList.Count - 1);
            }
            foreach (RowInfo row in RowList)
            {
                if (row.Cells.Length == columns) continue;
                DetachCells(row, columns);
                Array.Resize(ref row.Cells, columns);
            }
            while (RowList.Count < rows) RowList.Add(new RowInfo(this, columns));
            if (_sortColumn >= columns) _sortColumn = -1;
            Renumber();
            Position active = Selection.ActivePosition;
            if (active.Row >= rows || active.Column >= columns) Selection.SetActive(Position.Empty);
            StructureChanged();
        }

        internal void InsertRow(int index)
        {
            if (index < 0 || index > RowList.Count) throw new ArgumentOutOfRangeException(nameof(index));
            EndEdit(true);
            RowList.Insert(index, new RowInfo(this, ColumnList.Count));
            Renumber();
            Position active = Selection.ActivePosition;
            if (active.Row >= index) Selection.SetActive(new Position(active.Row + 1, active.Column));
            StructureChanged();
        }

        internal void RemoveRow(int index)
        {
            RowInfo row = RowList[index];
            EndEdit(true);
            DetachCells(row, 0);
            RowList.RemoveAt(index);
            Renumber();
            Position active = Selection.ActivePosition;
            if (active.Row == index) Selection.SetActive(Position.Empty);
            else if (active.Row > index) Selection.SetActive(new Position(active.Row - 1, active.Column));
            StructureChanged();
        }

        private static void DetachCells(RowInfo row, int fromColumn)
        {
            for (int c = fromColumn; c < row.Cells.Length; c++)
                if (row.Cells[c] != null) row.Cells[c].Detach();
        }

        private void Renumber()
        {
            for (int i = 0; i < RowList.Count; i++) RowList[i].Index = i;
            for (int i = 0; i < ColumnList.Count; i++) ColumnList[i].Index = i;
        }

        internal void StructureChanged()
        {
            _layoutDirty = true;
            Invalidate();
        }

        #endregion

        #region geometry

        private int FixedRowCount => Math.Min(_fixedRows, RowList.Count);
        private int FixedColumnCount => Math.Min(_fixedColumns, ColumnList.Count);
        private int RowHeightShown(int row) => RowList[row].Visible ? RowList[row].Height : 0;
        private int ColumnWidthShown(int column) => ColumnList[column].Visible ? ColumnList[column].Width : 0;

        private int SumRows(int from, int to)
        {
            int sum = 0;
            for (int i = from; i < to; i++) sum += RowHeightShown(i);
            return sum;
        }

        private int SumColumns(int from, int to)
        {
            int sum = 0;
            for (int i = from; i < to; i++) sum += ColumnWidthShown(i);
            return sum;
        }

        private int VOffset => _vScroll.Visible ? _vScroll.Value : 0;
        private int HOffset => _hScroll.Visible ? _hScroll.Value : 0;

        /// <summary>The client area less the scroll bars.</summary>
        private Rectangle CellsArea
        {
            get
            {
                EnsureLayout();
                Size size = ClientSize;
                return new Rectangle(0, 0,
                    Math.Max(0, size.Width - (_vScroll.Visible ? _vScroll.Width : 0)),
                    Math.Max(0, size.Height - (_hScroll.Visible ? _hScroll.Height : 0)));
            }
        }

        private void EnsureLayout()
        {
            if (!_layoutDirty) return;
            _layoutDirty = false;
            int fixedHeight = SumRows(0, FixedRowCount), fixedWidth = SumColumns(0, FixedColumnCount);
            int bodyHeight = SumRows(FixedRowCount, RowList.Count), bodyWidth = SumColumns(FixedColumnCount, ColumnList.Count);
            Size size = ClientSize;
            bool needV = false, needH = false;
            for (int pass = 0; pass < 2; pass++)
            {
                int width = size.Width - (needV ? _vScroll.Width : 0), height = size.Height - (needH ? _hScroll.Height : 0);
                needV = fixedHeight + bodyHeight > height;
                needH = fixedWidth + bodyWidth > width;
            }
            int viewWidth = Math.Max(1, size.Width - (needV ? _vScroll.Width : 0) - fixedWidth);
            int viewHeight = Math.Max(1, size.Height - (needH ? _hScroll.Height : 0) - fixedHeight);
            SetScroll(_vScroll, needV, bodyHeight, viewHeight, DefaultRowHeight);
            SetScroll(_hScroll, needH, bodyWidth, viewWidth, 20);
            _vScroll.SetBounds(size.Width - _vScroll.Width, 0, _vScroll.Width, Math.Max(0, size.Height - (needH ? _hScroll.Height : 0)));
            _hScroll.SetBounds(0, size.Height - _hScroll.Height, Math.Max(0, size.Width - (needV ? _vScroll.Width : 0)), _hScroll.Height);
        }

        private static void SetScroll(ScrollBar bar, bool needed, int content, int view, int step)
        {
            if (!needed)
            {
                bar.Value = 0;
                bar.Visible = false;
                return;
            }
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, content - 1);
            bar.LargeChange = Math.Max(1, view);
            bar.SmallChange = step;
            bar.Value = Math.Max(0, Math.Min(bar.Value, content - view));
            bar.Visible = true;
        }

        private static void ScrollTo(ScrollBar bar, int value)
        {
            bar.Value = Math.Max(0, Math.Min(value, bar.Maximum - bar.LargeChange + 1));
        }

        /// <summary>The cell under a point of the client area, or Position.Empty.</summary>
        internal Position HitTest(Point point)
        {
            Rectangle area = CellsArea;
            if (!area.Contains(point)) return Position.Empty;
            int fixedHeight = SumRows(0, FixedRowCount), fixedWidth = SumColumns(0, FixedColumnCount);
            int row = point.Y < fixedHeight
                ? Find(point.Y, 0, FixedRowCount, RowHeightShown)
                : Find(point.Y - fixedHeight + VOffset, FixedRowCount, RowList.Count, RowHeightShown);
            int column = point.X < fixedWidth
                ? Find(point.X, 0, FixedColumnCount, ColumnWidthShown)
                : Find(point.X - fixedWidth + HOffset, FixedColumnCount, ColumnList.Count, ColumnWidthShown);
            return row < 0 || column < 0 ? Position.Empty : new Position(row, column);
        }

        private static int Find(int offset, int from, int to, Func<int, int> size)
        {
            int start = 0;
            for (int i = from; i < to; i++)
            {
                int s = size(i);
                if (s > 0 && offset >= start && offset < start + s) return i;
                start += s;
            }
            return -1;
        }

        /// <summary>Where a cell is drawn in the client area now (empty when hidden).</summary>
        internal Rectangle GetCellRectangle(Position position)
        {
            Rectangle area = CellsArea;
            int row = position.Row, column = position.Column;
            if (row < 0 || row >= RowList.Count || column < 0 || column >= ColumnList.Count) return Rectangle.Empty;
            if (RowHeightShown(row) == 0 || ColumnWidthShown(column) == 0) return Rectangle.Empty;
            int fixedHeight = SumRows(0, FixedRowCount), fixedWidth = SumColumns(0, FixedColumnCount);
            int y = row < FixedRowCount ? SumRows(0, row) : fixedHeight + SumRows(FixedRowCount, row) - VOffset;
            int x = column < FixedColumnCount ? SumColumns(0, column) : fixedWidth + SumColumns(FixedColumnCount, column) - HOffset;
            return Rectangle.Intersect(new Rectangle(x, y, ColumnWidthShown(column), RowHeightShown(row)), area);
        }

        /// <summary>Scrolls so that the cell is shown.</summary>
        internal void ScrollIntoView(Position position)
        {
            Rectangle area = CellsArea;
            if (position.Row >= FixedRowCount && position.Row < RowList.Count && _vScroll.Visible)
            {
                int top = SumRows(FixedRowCount, position.Row), height = RowHeightShown(position.Row);
                int view = area.Height - SumRows(0, FixedRowCount);
                if (top < _vScroll.Value) ScrollTo(_vScroll, top);
                else if (top + height > _vScroll.Value + view) ScrollTo(_vScroll, top + height - view);
            }
            if (position.Column >= FixedColumnCount && position.Column < ColumnList.Count && _hScroll.Visible)
            {
                int left = SumColumns(FixedColumnCount, position.Column), width = ColumnWidthShown(position.Column);
                int view = area.Width - SumColumns(0, FixedColumnCount);
                if (left < _hScroll.Value) ScrollTo(_hScroll, left);
                else if (left + width > _hScroll.Value + view) ScrollTo(_hScroll, left + width - view);
            }
            Invalidate();
        }

        #endregion

        #region painting

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            EndEdit(true);
            StructureChanged();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            StructureChanged();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle area = CellsArea;
            using (SolidBrush back = new SolidBrush(BackColor)) g.FillRectangle(back, ClientRectangle);
            int fixedHeight = SumRows(0, FixedRowCount), fixedWidth = SumColumns(0, FixedColumnCount);
            int bodyX = area.X + fixedWidth - HOffset, bodyY = area.Y + fixedHeight - VOffset;
            int fr = FixedRowCount, fc = FixedColumnCount, rows = RowList.Count, columns = ColumnList.Count;
            PaintBlock(g, fr, rows, fc, columns, bodyX, bodyY, Rectangle.FromLTRB(area.X + fixedWidth, area.Y + fixedHeight, area.Right, area.Bottom), false);
            PaintBlock(g, fr, rows, 0, fc, area.X, bodyY, Rectangle.FromLTRB(area.X, area.Y + fixedHeight, area.X + fixedWidth, area.Bottom), false);
            PaintBlock(g, 0, fr, fc, columns, bodyX, area.Y, Rectangle.FromLTRB(area.X + fixedWidth, area.Y, area.Right, area.Y + fixedHeight), false);
            PaintBlock(g, 0, fr, 0, fc, area.X, area.Y, Rectangle.FromLTRB(area.X, area.Y, area.X + fixedWidth, area.Y + fixedHeight), false);
            g.ResetClip();
            if (_vScroll.Visible && _hScroll.Visible)
                g.FillRectangle(SystemBrushes.Control, _vScroll.Left, _hScroll.Top, _vScroll.Width, _hScroll.Height);
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        /// <summary>Draws rows r0..r1-1 and columns c0..c1-1 from (x0, y0), inside clip.</summary>
        internal void PaintBlock(Graphics g, int r0, int r1, int c0, int c1, int x0, int y0, Rectangle clip, bool forExport)
        {
            if (clip.Width <= 0 || clip.Height <= 0) return;
            g.SetClip(clip);
            Position active = Selection.ActivePosition;
            int y = y0;
            for (int r = r0; r < r1 && y < clip.Bottom; r++)
            {
                int height = RowHeightShown(r);
                if (height == 0) continue;
                if (y + height > clip.Top)
                {
                    int x = x0;
                    for (int c = c0; c < c1 && x < clip.Right; c++)
                    {
                        int width = ColumnWidthShown(c);
                        if (width == 0) continue;
                        if (x + width > clip.Left)
                        {
                            Rectangle rect = new Rectangle(x, y, width, height);
                            bool selected = !forExport && active.Row == r && r >= FixedRowCount && c >= FixedColumnCount &&
                                            (SelectionMode == GridSelectionMode.Row || active.Column == c);
                            DrawCell(g, r, c, rect, selected);
                            if (!forExport && active.Row == r && active.Column == c && Focused)
                                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(rect, -1, -1));
                        }
                        x += width;
                    }
                }
                y += height;
            }
        }

        private void DrawCell(Graphics g, int row, int column, Rectangle rect, bool selected)
        {
            Cells.Cell cell = RowList[row].Cells[column];
            if (cell == null)
            {
                using (SolidBrush back = new SolidBrush(BackColor)) g.FillRectangle(back, rect);
                Cells.Views.ViewBase.DrawGridLines(g, rect);
                return;
            }
            (cell.View ?? cell.DefaultView).Draw(g, rect, cell, selected, Font);
            int direction = cell is Cells.ColumnHeader ? SortDirection(column) : 0;
            if (direction == 0 || rect.Width < 20) return;
            int cx = rect.Right - 9, cy = rect.Top + rect.Height / 2;
            Point[] arrow = direction > 0
                ? new[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
                : new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
            g.FillPolygon(SystemBrushes.ControlDarkDark, arrow);
        }

        /// <summary>Size of the rows r0..r1 and columns c0..c1 that are shown, for the image export.</summary>
        internal Size MeasureBlock(Range range)
        {
            return new Size(SumColumns(range.Start.Column, range.End.Column + 1), SumRows(range.Start.Row, range.End.Row + 1));
        }

        /// <summary>1 or -1 when the rows are sorted by this column, else 0.</summary>
        internal int SortDirection(int column) => column == _sortColumn ? (_sortAscending ? 1 : -1) : 0;

        #endregion

        #region sizing

        internal void AutoSizeColumns(bool shownRowsOnly, bool rowHeights)
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                for (int c = 0; c < ColumnList.Count; c++)
                {
                    if ((ColumnList[c].AutoSizeMode & AutoSizeMode.EnableAutoSize) == 0) continue;
                    int width = 0;
                    foreach (RowInfo row in RowList)
                    {
                        Cells.Cell cell = row.Cells[c];
                        if (cell == null || (shownRowsOnly && !row.Visible)) continue;
                        width = Math.Max(width, (cell.View ?? cell.DefaultView).Measure(g, cell, Font).Width);
                    }
                    if (width > 0) ColumnList[c].Width = width;
                }
                if (rowHeights)
                {
                    foreach (RowInfo row in RowList)
                    {
                        int height = DefaultRowHeight;
                        foreach (Cells.Cell cell in row.Cells)
                            if (cell != null) height = Math.Max(height, (cell.View ?? cell.DefaultView).Measure(g, cell, Font).Height);
                        row.Height = height;
                    }
                }
            }
            StretchColumns();
        }

        internal void StretchColumns()
        {
            List<ColumnInfo> stretch = ColumnList.Where(c => c.Visible && (c.AutoSizeMode & AutoSizeMode.EnableStretch) != 0).ToList();
            if (stretch.Count == 0) return;
            _layoutDirty = true;
            int free = CellsArea.Width - SumColumns(0, ColumnList.Count);
            if (free <= 0) return;
            int share = free / stretch.Count;
            for (int i = 0; i < stretch.Count; i++)
                stretch[i].Width += share + (i == stretch.Count - 1 ? free - share * stretch.Count : 0);
            StructureChanged();
        }

        #endregion

        #region sorting

        /// <summary>Sorts the rows below the fixed rows by a column; a second call on the same column reverses the order.</summary>
        internal void SortByColumn(int column)
        {
            EndEdit(true);
            bool ascending = !(_sortColumn == column && _sortAscending);
            int first = FixedRowCount;
            List<RowInfo> data = RowList.GetRange(first, RowList.Count - first);
            Cells.Models.ValueComparer comparer = new Cells.Models.ValueComparer();
            List<RowInfo> sorted = ascending
                ? data.OrderBy(r => r.Cells[column]?.Value, comparer).ToList()
                : data.OrderByDescending(r => r.Cells[column]?.Value, comparer).ToList();
            Position active = Selection.ActivePosition;
            RowInfo activeRow = active.Row >= 0 && active.Row < RowList.Count ? RowList[active.Row] : null;
            RowList.RemoveRange(first, data.Count);
            RowList.InsertRange(first, sorted);
            Renumber();
            if (activeRow != null) Selection.SetActive(new Position(activeRow.Index, active.Column));
            _sortColumn = column;
            _sortAscending = ascending;
            StructureChanged();
        }

        #endregion

        #region mouse and keys

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _mouseDownPosition = Position.Empty;
            if (e.Button != MouseButtons.Left) return;
            EndEdit(true);
            Position position = HitTest(e.Location);
            if (position.Row < 0) return;
            Focus();
            _mouseDownPosition = position;
            Cells.Cell cell = this[position.Row, position.Column];
            if (position.Row < FixedRowCount)
            {
                if (EnableSort && cell is Cells.ColumnHeader header && header.AutomaticSortEnabled && RowList.Count > FixedRowCount)
                    SortByColumn(position.Column);
                return;
            }
            Selection.FocusFromUser(position);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || _mouseDownPosition.Row < FixedRowCount) return;
            Position position = HitTest(e.Location);
            if (!position.Equals(_mouseDownPosition)) return;
            _mouseDownPosition = Position.Empty;
            Cells.Cell cell = this[position.Row, position.Column];
            if (cell == null) return;
            ClickCell(position);
            if (cell.Editor != null && (cell.Editor.EditableMode & EditableMode.SingleClick) != 0 && _editCell != cell) BeginEdit(position, null);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Position position = HitTest(e.Location);
            if (position.Row < FixedRowCount) return;
            Cells.Cell cell = this[position.Row, position.Column];
            if (cell?.Editor != null && (cell.Editor.EditableMode & EditableMode.DoubleClick) != 0) BeginEdit(position, null);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!_vScroll.Visible) return;
            EndEdit(true);
            ScrollTo(_vScroll, _vScroll.Value - e.Delta / 120 * 3 * DefaultRowHeight);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Position active = Selection.ActivePosition;
            switch (e.KeyCode)
            {
                case Keys.Up: Move(active, -1, 0); break;
                case Keys.Down: Move(active, 1, 0); break;
                case Keys.Left: Move(active, 0, -1); break;
                case Keys.Right: Move(active, 0, 1); break;
                case Keys.PageUp: Move(active, -Math.Max(1, CellsArea.Height / DefaultRowHeight), 0); break;
                case Keys.PageDown: Move(active, Math.Max(1, CellsArea.Height / DefaultRowHeight), 0); break;
                case Keys.Space:
                    if (active.Row >= 0 && this[active.Row, active.Column] is Cells.CheckBox) ClickCell(active);
                    break;
                case Keys.F2:
                    if (active.Row >= 0 && this[active.Row, active.Column]?.Editor is Cells.Editors.EditorBase editor &&
                        (editor.EditableMode & EditableMode.F2Key) != 0)
                        BeginEdit(active, null);
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            Position active = Selection.ActivePosition;
            if (char.IsControl(e.KeyChar) || e.KeyChar == ' ' || active.Row < 0) return;
            Cells.Cell cell = this[active.Row, active.Column];
            if (cell?.Editor is Cells.Editors.TextBox && (cell.Editor.EditableMode & EditableMode.AnyKey) != 0)
            {
                BeginEdit(active, e.KeyChar.ToString());
                e.Handled = true;
            }
        }

        /// <summary>Moves the active cell by rows/columns, stepping over hidden ones, inside the data area.</summary>
        private void Move(Position from, int rows, int columns)
        {
            if (RowList.Count <= FixedRowCount || ColumnList.Count <= FixedColumnCount) return;
            int row = from.Row < 0 ? FixedRowCount : from.Row, column = from.Column < 0 ? FixedColumnCount : from.Column;
            row = Step(row, rows, FixedRowCount, RowList.Count, i => RowList[i].Visible);
            column = Step(column, columns, FixedColumnCount, ColumnList.Count, i => ColumnList[i].Visible);
            Selection.FocusFromUser(new Position(row, column));
        }

        private static int Step(int index, int delta, int min, int count, Func<int, bool> shown)
        {
            int direction = Math.Sign(delta), result = index;
            for (int i = index + direction, moved = 0; direction != 0 && i >= min && i < count && moved < Math.Abs(delta); i += direction)
                if (shown(i)) { result = i; moved++; }
            return Math.Max(min, Math.Min(result, count - 1));
        }

        /// <summary>
        /// A click on a cell: its controllers' OnClick. A check box cell without a check box
        /// controller flips its own value when its editor allows; with one, the controller decides.
        /// </summary>
        internal void ClickCell(Position position)
        {
            Cells.Cell cell = this[position.Row, position.Column];
            if (cell == null) return;
            CellContext context = new CellContext(this, position, cell);
            bool checkBoxController = false;
            foreach (Cells.Controllers.ControllerBase controller in cell.Controllers.ToArray())
            {
                controller.OnClick(context, EventArgs.Empty);
                checkBoxController |= controller is Cells.Controllers.CheckBox;
            }
            if (!checkBoxController && cell is Cells.CheckBox && (cell.Editor == null || cell.Editor.EnableEdit))
                cell.Value = !Convert.ToBoolean(cell.Value);
        }

        #endregion

        #region editing

        /// <summary>Opens the cell's editor over the cell; typed starts a text editor with that text.</summary>
        internal bool BeginEdit(Position position, string typed)
        {
            EndEdit(true);
            Cells.Cell cell = this[position.Row, position.Column];
            Cells.Editors.EditorBase editor = cell?.Editor;
            if (editor == null || !editor.EnableEdit) return false;
            Control control = editor.EditControl;
            if (control == null) return false;
            ScrollIntoView(position);
            Rectangle bounds = GetCellRectangle(position);
            if (bounds.IsEmpty) return false;
            _editCell = cell;
            _editEditor = editor;
            _editControl = control;
            if (control.Parent != this) Controls.Add(control);
            editor.Hook(this);
            control.Bounds = bounds;
            editor.SetEditValue(cell.Value, typed);
            control.Visible = true;
            control.BringToFront();
            control.Focus();
            return true;
        }

        /// <summary>Closes the open editor; with commit its value becomes the cell's value.</summary>
        internal void EndEdit(bool commit)
        {
            if (_editControl == null || _endingEdit) return;
            _endingEdit = true;
            try
            {
                Control control = _editControl;
                Cells.Cell cell = _editCell;
                if (commit && _editEditor.TryGetEditValue(out object value) && cell.Grid == this) cell.Value = value;
                _editControl = null;
                _editEditor = null;
                _editCell = null;
                bool hadFocus = control.ContainsFocus;
                control.Visible = false;
                if (hadFocus) Focus();
            }
            finally
            {
                _endingEdit = false;
                Invalidate();
            }
        }

        internal bool IsEditing(Control control) => _editControl != null && _editControl == control;

        #endregion
    }
}

namespace SourceGrid.Selection
{
    /// <summary>The active cell of a grid.</summary>
    public class SelectionBase
    {
        /// <summary>
        /// This stub keeps only the active cell and has no selected ranges. SourceGrid's selection
        /// can also hold ranges of selected cells.
        /// </summary>
        private readonly Grid _grid;
        private Position _active = Position.Empty;

        internal SelectionBase(Grid grid) => _grid = grid;

        public Position ActivePosition => _active;

        /// <summary>Makes a cell the active one and scrolls it into view; Position.Empty clears it.</summary>
        public bool Focus(Position position, bool resetSelection)
        {
            // resetSelection is ignored in this stub. In SourceGrid it clears the cells selected
            // before, and this stub has no other selected cells to clear.
            if (position.Row < 0 || position.Column < 0)
            {
                _grid.EndEdit(true);
                SetActive(Position.Empty);
                return true;
            }
            if (position.Row >= _grid.RowsCount || position.Column >= _grid.ColumnsCount) return false;
            _grid.EndEdit(true);
            SetActive(position);
            _grid.ScrollIntoView(position);
            return true;
        }

        /// <summary>Focus from a click or key: an editor in Focus mode opens at once.</summary>
        internal void FocusFromUser(Position position)
        {
            if (!Focus(position, true)) return;
            Cells.Cell cell = _grid[position.Row, position.Column];
            if (cell?.Editor != null && (cell.Editor.EditableMode & EditableMode.Focus) != 0) _grid.BeginEdit(position, null);
        }

        internal void SetActive(Position position)
        {
            _active = position;
            _grid.Invalidate();
        }
    }
}
