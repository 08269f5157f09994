// Stand-in for DevExpress WinForms XtraGrid (DevExpress.XtraGrid.Views.Base.BaseView and
// DevExpress.XtraGrid.Views.Grid.GridView), written from the callers in 005, 008 and 010. The view drives the
// DataGridView of its GridControl: it binds a DataView of the bound table, keeps the focused row handle (the index of a
// row in that DataView), builds the grid's columns from its GridColumns, chooses each cell's editor from the column's
// repository item and the CustomRowCellEdit events, and shows combo, lookup and date editors over the cell.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a GridControl's data.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl _gridControl;

        public string Name { get; set; }

        /// <summary>The grid this view belongs to; a grid without a main view takes this one.</summary>
        public GridControl GridControl
        {
            get { return _gridControl; }
            set
            {
                _gridControl = value;
                if (value != null && value.MainView == null) value.MainView = this;
            }
        }

        internal void SetGridControl(GridControl grid) { _gridControl = grid; }

        internal abstract void Attach(DataGridView grid);
        internal abstract void Detach();
        internal abstract void Bind(DataTable table);
        internal abstract void OnEndUpdate();

        public abstract void BeginInit();
        public abstract void EndInit();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>A table view: rows of the bound table, one cell per shown column.</summary>
    public partial class GridView : BaseView
    {
        internal const int InvalidRowHandle = int.MinValue;

        DataGridView _grid;
        DataTable _table;
        DataView _data;
        int _focused = InvalidRowHandle, _initLock, _columnLock, _indicatorWidth = -1, _rowHeight = -1;
        GridColumn _focusedColumn;
        bool _layoutPending, _syncing, _flushScheduled, _wasCurrentOnMouseDown, _openQueued;
        ScrollVisibility _vertScrollVisibility = ScrollVisibility.Auto;
        HashSet<CellKey> _pendingSelection;
        static int _styleDepth;

        // the editor shown over a cell
        Control _editor;
        DataRow _editRow;
        GridColumn _editColumn;
        int _editRowHandle;
        object _editValue;
        bool _editDirty;
        TextBox _editTextBox;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            Appearance = new GridViewAppearances(this);
            OptionsBehavior = new GridOptionsBehavior { View = this };
            OptionsCustomization = new GridOptionsCustomization { View = this };
            OptionsMenu = new GridOptionsMenu();
            OptionsSelection = new GridOptionsSelection { View = this };
            OptionsView = new GridOptionsView { View = this };
            FocusRectStyle = DrawFocusRectStyle.CellFocus;
        }

        #region events
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        /// <summary>Raised while a cell editor changes its value, before the value is written into the row.</summary>
        public event CellValueChangedEventHandler CellValueChanging;
        /// <summary>Raised for each cell before it is shown: the handler may pick another editor.</summary>
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        /// <summary>Raised before a cell's editor opens: the handler may pick another editor.</summary>
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        /// <summary>Raised before a cell's editor opens; Cancel keeps it closed.</summary>
        public event CancelEventHandler ShowingEditor;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;
        #endregion

        #region settings
        public GridColumnCollection Columns { get; private set; }
        public GridViewAppearances Appearance { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        /// <summary>The requested row height; rows never get lower than their text.</summary>
        public int RowHeight { get { return _rowHeight; } set { _rowHeight = value; ApplyOptions(); } }
        /// <summary>The width of the row indicator (row header) column.</summary>
        public int IndicatorWidth { get { return _indicatorWidth; } set { _indicatorWidth = value; ApplyOptions(); } }
        public ScrollVisibility VertScrollVisibility { get { return _vertScrollVisibility; } set { _vertScrollVisibility = value; ApplyOptions(); } }
        #endregion

        #region rows and focus
        /// <summary>The number of data rows.</summary>
        public int RowCount { get { return _data == null ? 0 : _data.Count; } }

        /// <summary>The handle (row index in the view) of the focused row; negative when no row is focused.</summary>
        public int FocusedRowHandle
        {
            get { return _focused; }
            set
            {
                if (value >= 0 && value >= RowCount)
                {
                    if (RowCount == 0) return;
                    value = RowCount - 1;
                }
                SetFocused(value, false);
            }
        }

        /// <summary>The column of the focused cell.</summary>
        public GridColumn FocusedColumn
        {
            get
            {
                if (_focusedColumn != null && Columns.Contains(_focusedColumn)) return _focusedColumn;
                foreach (GridColumn c in VisibleColumns()) return c;
                return Columns.Count > 0 ? Columns[0] : null;
            }
            set { SetFocusedColumn(value); }
        }

        /// <summary>The bound row of a row handle, or null for a handle without a data row.</summary>
        public DataRow GetDataRow(int rowHandle)
        {
            if (_data == null || rowHandle < 0 || rowHandle >= _data.Count) return null;
            return _data[rowHandle].Row;
        }

        public void MovePrev() { if (_focused > 0) SetFocused(_focused - 1, false); }

        public void MoveNext()
        {
            if (RowCount == 0) return;
            if (_focused < 0) SetFocused(0, false);
            else if (_focused < RowCount - 1) SetFocused(_focused + 1, false);
        }

        public void MoveLast() { if (RowCount > 0) SetFocused(RowCount - 1, false); }

        /// <summary>Scrolls the grid so the row is the first one shown.</summary>
        public void MakeRowVisible(int rowHandle)
        {
            if (_grid == null || rowHandle < 0 || rowHandle >= _grid.Rows.Count) return;
            // DevExpress scrolls only as far as needed to bring the row into view and leaves an
            // already visible row where it is. This stub always makes the row the first one shown,
            // and ignores a handle it cannot scroll to.
            try { _grid.FirstDisplayedScrollingRowIndex = rowHandle; }
            catch (InvalidOperationException) { }
        }

        /// <summary>Repaints the rows after their values were changed in the table.</summary>
        public void RefreshData()
        {
            // DevExpress's RefreshData reloads the rows from the data source. This stub only
            // repaints, so the rows shown are those the bound DataView already holds.
            if (_grid != null) _grid.Invalidate();
        }

        /// <summary>Appends a row to the bound table and focuses it.</summary>
        public void AddNewRow()
        {
            if (_table == null) return;
            PostEditor();
            // In DevExpress the added row stays in the new item row under its own negative handle
            // until it is posted, and InitNewRow is raised for it. This stub adds the row to the
            // table at once and focuses its index in the data view, so it is never a pending new
            // row.
            DataRow row = _table.NewRow();
            _table.Rows.Add(row);
            for (int i = RowCount - 1; i >= 0; i--)
            {
                if (_data[i].Row != row) continue;
                SetFocused(i, false);
                break;
            }
        }

        /// <summary>Removes the rows of the selected cells (or the focused row) from the bound table.</summary>
        public void DeleteSelectedRows()
        {
            CloseEditor(false);
            // the grid's own text edit is dropped (Mono's CancelEdit leaves edit mode without CellEndEdit)
            if (_grid != null && _grid.IsCurrentCellInEditMode && _grid.CancelEdit()) Grid_CellEndEdit(_grid, null);
            List<DataRow> rows = new List<DataRow>();
            foreach (GridCell cell in GetSelectedCells())
            {
                DataRow row = GetDataRow(cell.RowHandle);
                if (row != null && !rows.Contains(row)) rows.Add(row);
            }
            if (rows.Count == 0 && GetDataRow(_focused) != null) rows.Add(GetDataRow(_focused));
            foreach (DataRow row in rows)
                if (row.RowState != DataRowState.Detached) row.Table.Rows.Remove(row);
        }

        /// <summary>Writes the open cell editor's value into the row and ends the row's edit.</summary>
        public void PostEditor()
        {
            CloseEditor(true);
            if (_grid == null) return;
            if (_grid.IsCurrentCellInEditMode) _grid.EndEdit();
            if (_data != null && _grid.BindingContext != null)
            {
                try { _grid.BindingContext[_data].EndCurrentEdit(); }
                catch (Exception) { }
            }
        }

        /// <summary>Closes the open cell editor, writing its value into the row.</summary>
        public void CloseEditor() { CloseEditor(true); }

        /// <summary>Ends the focused row's edit, so its values reach the bound table.</summary>
        public bool UpdateCurrentRow() { PostEditor(); return true; }

        void SetFocused(int handle, bool fromGrid)
        {
            if (handle == _focused) return;
            int prev = _focused;
            _focused = handle;
            if (!fromGrid) PushFocus();
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(prev, handle));
        }

        /// <summary>Moves the grid's current cell to the focused row.</summary>
        void PushFocus()
        {
            if (_grid == null || _data == null || _grid.Rows.Count != _data.Count || _grid.Columns.Count == 0) return;
            if (_focused < 0 || _focused >= _grid.Rows.Count) return;
            if (_grid.CurrentCell != null && _grid.CurrentCell.RowIndex == _focused) return;
            int column = _grid.CurrentCell != null ? _grid.CurrentCell.ColumnIndex : FirstDisplayedColumn();
            if (column < 0) return;
            _syncing = true;
            try { _grid.CurrentCell = _grid[column, _focused]; }
            catch (InvalidOperationException) { }
            finally { _syncing = false; }
        }

        int FirstDisplayedColumn()
        {
            DataGridViewColumn c = _grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            return c == null ? -1 : c.Index;
        }
        #endregion

        #region cell values
        /// <summary>The text the cell shows.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            DataRow row = GetDataRow(rowHandle);
            if (row == null || column == null) return string.Empty;
            return GetCellItem(rowHandle, column, false).GetDisplayText(GetValue(row, column));
        }

        public string GetFocusedRowCellDisplayText(GridColumn column)
        {
            return GetRowCellDisplayText(_focused, column);
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null) return;
            // DevExpress raises CellValueChanged after SetRowCellValue. This stub has no such
            // event, and a value that cannot be converted to the field's type is dropped without
            // notice.
            PostValue(GetDataRow(rowHandle), column.FieldName, value);
        }

        /// <summary>Writes a value into the focused row's field; a field the table lacks is ignored.</summary>
        public void SetFocusedRowCellValue(string fieldName, object value)
        {
            PostValue(GetDataRow(_focused), fieldName, value);
        }

        static object GetValue(DataRow row, GridColumn column)
        {
            if (row == null || !row.Table.Columns.Contains(column.FieldName)) return null;
            return row[column.FieldName];
        }

        static void PostValue(DataRow row, string fieldName, object value)
        {
            if (row == null || row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted) return;
            if (string.IsNullOrEmpty(fieldName) || !row.Table.Columns.Contains(fieldName)) return;
            DataColumn column = row.Table.Columns[fieldName];
            object converted;
            if (!TryConvert(value, column.DataType, out converted)) return;
            if (Equals(row[column], converted)) return;
            row[column] = converted;
        }

        static bool TryConvert(object value, Type type, out object converted)
        {
            converted = DBNull.Value;
            if (value == null || value == DBNull.Value) return true;
            if (type == typeof(object) || type.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }
            string text = value as string;
            if (text != null && text.Length == 0) return true;
            try
            {
                converted = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception) { return false; }
        }

        internal Type GetFieldType(string fieldName)
        {
            if (_table == null || string.IsNullOrEmpty(fieldName) || !_table.Columns.Contains(fieldName)) return null;
            return _table.Columns[fieldName].DataType;
        }

        /// <summary>The editor of one cell: the column's editor, as the CustomRowCellEdit handlers change it.</summary>
        internal RepositoryItem GetCellItem(int rowHandle, GridColumn column, bool forEditing)
        {
            RepositoryItem item = column.RealColumnEdit;
            if (item != column.ColumnEdit)
            {
                // the column's default editor starts every cell unchanged, whatever a handler set on it before
                item.ReadOnly = false;
                item.Enabled = true;
            }
            CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(rowHandle, column, item);
            if (CustomRowCellEdit != null) CustomRowCellEdit(this, e);
            if (forEditing && CustomRowCellEditForEditing != null) CustomRowCellEditForEditing(this, e);
            return e.RepositoryItem ?? new RepositoryItemTextEdit();
        }
        #endregion

        #region selection
        struct CellKey
        {
            public readonly int Row;
            public readonly GridColumn Column;

            public CellKey(int row, GridColumn column)
            {
                Row = row;
                Column = column;
            }
        }

        /// <summary>The selected cells, row by row and, within a row, in column order.</summary>
        public GridCell[] GetSelectedCells()
        {
            List<CellKey> keys = new List<CellKey>(_pendingSelection ?? CurrentSelection());
            if (keys.Count == 0 && (_grid == null || _grid.Rows.Count == 0) && GetDataRow(_focused) != null && FocusedColumn != null)
                keys.Add(new CellKey(_focused, FocusedColumn));
            keys.Sort(delegate(CellKey a, CellKey b)
            {
                int c = a.Row.CompareTo(b.Row);
                return c != 0 ? c : DisplayIndex(a.Column).CompareTo(DisplayIndex(b.Column));
            });
            GridCell[] cells = new GridCell[keys.Count];
            for (int i = 0; i < keys.Count; i++) cells[i] = new GridCell(keys[i].Row, keys[i].Column);
            return cells;
        }

        public bool IsCellSelected(int rowHandle, GridColumn column)
        {
            if (_pendingSelection != null) return _pendingSelection.Contains(new CellKey(rowHandle, column));
            DataGridViewCell cell = FindCell(rowHandle, column);
            return cell != null && cell.Selected;
        }

        public void SelectCell(int rowHandle, GridColumn column)
        {
            if (_styleDepth > 0 && _grid != null && _grid.IsHandleCreated)
            {
                if (_pendingSelection == null) _pendingSelection = CurrentSelection();
                _pendingSelection.Add(new CellKey(rowHandle, column));
                ScheduleSelection();
                return;
            }
            DataGridViewCell cell = FindCell(rowHandle, column);
            if (cell != null) cell.Selected = true;
        }

        public void ClearSelection()
        {
            if (_styleDepth > 0 && _grid != null && _grid.IsHandleCreated)
            {
                _pendingSelection = new HashSet<CellKey>();
                ScheduleSelection();
                return;
            }
            if (_grid != null) _grid.ClearSelection();
        }

        HashSet<CellKey> CurrentSelection()
        {
            HashSet<CellKey> keys = new HashSet<CellKey>();
            if (_grid == null) return keys;
            foreach (DataGridViewCell cell in _grid.SelectedCells)
            {
                GridColumn column = _grid.Columns[cell.ColumnIndex].Tag as GridColumn;
                if (column != null && cell.RowIndex >= 0) keys.Add(new CellKey(cell.RowIndex, column));
            }
            return keys;
        }

        // Selection changes asked for while a cell is being styled are applied after painting, and only when they differ
        // from the grid's selection, so a RowCellStyle handler that selects cells does not repaint the grid forever.
        void ScheduleSelection()
        {
            if (_flushScheduled) return;
            _flushScheduled = true;
            _grid.BeginInvoke((MethodInvoker)FlushSelection);
        }

        void FlushSelection()
        {
            _flushScheduled = false;
            HashSet<CellKey> wanted = _pendingSelection;
            _pendingSelection = null;
            if (wanted == null || _grid == null) return;
            HashSet<CellKey> current = CurrentSelection();
            if (current.SetEquals(wanted)) return;
            foreach (CellKey key in current)
                if (!wanted.Contains(key)) FindCell(key.Row, key.Column).Selected = false;
            foreach (CellKey key in wanted)
            {
                DataGridViewCell cell = FindCell(key.Row, key.Column);
                if (cell != null && !current.Contains(key)) cell.Selected = true;
            }
        }

        DataGridViewCell FindCell(int rowHandle, GridColumn column)
        {
            if (_grid == null || rowHandle < 0 || rowHandle >= _grid.Rows.Count) return null;
            DataGridViewColumn c = FindGridColumn(column);
            return c == null ? null : _grid[c.Index, rowHandle];
        }

        DataGridViewColumn FindGridColumn(GridColumn column)
        {
            if (_grid == null || column == null) return null;
            foreach (DataGridViewColumn c in _grid.Columns) if (c.Tag == column) return c;
            return null;
        }

        int DisplayIndex(GridColumn column)
        {
            DataGridViewColumn c = FindGridColumn(column);
            return c != null ? c.DisplayIndex : Columns.IndexOf(column);
        }
        #endregion

        #region columns
        /// <summary>Replaces the columns by one shown column per field of the bound table.</summary>
        public void PopulateColumns()
        {
            PopulateColumns(_table);
        }

        /// <summary>Replaces the columns by one shown column per field of the table (a DataSet gives its first table).</summary>
        internal void PopulateColumns(object source)
        {
            DataTable table = source as DataTable;
            DataSet set = source as DataSet;
            if (table == null && set != null && set.Tables.Count > 0) table = set.Tables[0];
            BeginColumnUpdate();
            Columns.Clear();
            if (table != null)
            {
                int i = 0;
                foreach (DataColumn dc in table.Columns)
                    Columns.Add(new GridColumn { FieldName = dc.ColumnName, Name = dc.ColumnName, Caption = dc.Caption, VisibleIndex = i++ });
            }
            EndColumnUpdate();
        }

        internal IEnumerable<GridColumn> VisibleColumns()
        {
            List<GridColumn> shown = new List<GridColumn>();
            foreach (GridColumn c in Columns) if (c.Visible) shown.Add(c);
            shown.Sort(delegate(GridColumn a, GridColumn b)
            {
                int c = a.OrderIndex.CompareTo(b.OrderIndex);
                return c != 0 ? c : Columns.IndexOf(a).CompareTo(Columns.IndexOf(b));
            });
            return shown;
        }

        internal void BeginColumnUpdate() { _columnLock++; }

        internal void EndColumnUpdate()
        {
            if (_columnLock > 0 && --_columnLock == 0 && _layoutPending) BuildGridColumns();
        }

        internal void OnColumnChanged(GridColumn column, bool layout)
        {
            if (layout)
            {
                BuildGridColumns();
                return;
            }
            DataGridViewColumn c = FindGridColumn(column);
            if (c != null) c.HeaderText = column.OptionsColumn.ShowCaption ? column.GetCaption() : string.Empty;
            if (_grid != null) _grid.Invalidate();
        }

        bool Locked
        {
            get { return _initLock > 0 || _columnLock > 0 || (GridControl != null && GridControl.UpdateLocked); }
        }

        /// <summary>Makes the grid's columns from the shown GridColumns and binds them to the table.</summary>
        void BuildGridColumns()
        {
            if (_grid == null) return;
            if (Locked)
            {
                _layoutPending = true;
                return;
            }
            _layoutPending = false;
            CloseEditor(false);
            _syncing = true;
            try
            {
                _grid.DataSource = null;
                _grid.Columns.Clear();
                foreach (GridColumn column in VisibleColumns())
                {
                    Type type = GetFieldType(column.FieldName);
                    DataGridViewColumn c;
                    if (column.ColumnEdit is RepositoryItemPictureEdit || (type != null && typeof(Image).IsAssignableFrom(type)))
                    {
                        c = new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom };
                        c.DefaultCellStyle.NullValue = null;
                    }
                    else c = new DataGridViewTextBoxColumn();
                    c.DataPropertyName = column.FieldName;
                    c.Name = column.Name.Length > 0 ? column.Name : column.FieldName;
                    c.HeaderText = column.OptionsColumn.ShowCaption ? column.GetCaption() : string.Empty;
                    c.Tag = column;
                    c.MinimumWidth = Math.Max(2, column.MinWidth);
                    int width = column.MaxWidth > 0 ? Math.Min(column.Width, column.MaxWidth) : column.Width;
                    c.Width = Math.Max(c.MinimumWidth, width);
                    if (column.OptionsColumn.FixedWidth) c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    else c.FillWeight = Math.Max(1, width);
                    _grid.Columns.Add(c);
                }
                _grid.DataSource = _data;
            }
            finally { _syncing = false; }
            ApplyOptions();
            PushFocus();
        }
        #endregion

        #region binding
        internal override void Attach(DataGridView grid)
        {
            _grid = grid;
            _grid.CurrentCellChanged += Grid_CurrentCellChanged;
            _grid.CellBeginEdit += Grid_CellBeginEdit;
            _grid.CellEndEdit += Grid_CellEndEdit;
            _grid.EditingControlShowing += Grid_EditingControlShowing;
            _grid.CellFormatting += Grid_CellFormatting;
            _grid.CellPainting += Grid_CellPainting;
            _grid.CellMouseDown += Grid_CellMouseDown;
            _grid.CellClick += Grid_CellClick;
            _grid.MouseUp += Grid_MouseUp;
            _grid.DataBindingComplete += Grid_DataBindingComplete;
            _grid.DataError += Grid_DataError;
            _grid.Scroll += Grid_Scroll;
            _grid.KeyDown += Grid_KeyDown;
            _grid.Click += Grid_Click;
            _grid.DoubleClick += Grid_DoubleClick;
            BuildGridColumns();
        }

        internal override void Detach()
        {
            if (_grid == null) return;
            CloseEditor(false);
            _grid.CurrentCellChanged -= Grid_CurrentCellChanged;
            _grid.CellBeginEdit -= Grid_CellBeginEdit;
            _grid.CellEndEdit -= Grid_CellEndEdit;
            _grid.EditingControlShowing -= Grid_EditingControlShowing;
            _grid.CellFormatting -= Grid_CellFormatting;
            _grid.CellPainting -= Grid_CellPainting;
            _grid.CellMouseDown -= Grid_CellMouseDown;
            _grid.CellClick -= Grid_CellClick;
            _grid.MouseUp -= Grid_MouseUp;
            _grid.DataBindingComplete -= Grid_DataBindingComplete;
            _grid.DataError -= Grid_DataError;
            _grid.Scroll -= Grid_Scroll;
            _grid.KeyDown -= Grid_KeyDown;
            _grid.Click -= Grid_Click;
            _grid.DoubleClick -= Grid_DoubleClick;
            _grid.DataSource = null;
            _grid.Columns.Clear();
            _grid = null;
        }

        /// <summary>Shows the rows of a table (null shows none); a view without columns gets one per field.</summary>
        internal override void Bind(DataTable table)
        {
            CloseEditor(false);
            if (_data != null) _data.ListChanged -= Data_ListChanged;
            _table = table;
            _data = table == null ? null : new DataView(table);
            if (_data != null && !string.IsNullOrEmpty(_activeFilter)) _data.RowFilter = _activeFilter;
            if (table != null && Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns) PopulateColumns(table);
            else BuildGridColumns();
            // subscribed after the grid bound the view, so the grid has its rows when the focus is checked
            if (_data != null) _data.ListChanged += Data_ListChanged;
            SetFocused(RowCount > 0 ? 0 : InvalidRowHandle, false);
            PushFocus();
        }

        internal override void OnEndUpdate()
        {
            if (_layoutPending) BuildGridColumns();
            if (_grid != null) _grid.Invalidate();
        }

        void Data_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.PropertyDescriptorChanged) return;
            int count = RowCount;
            if (count == 0) SetFocused(InvalidRowHandle, false);
            else if (_focused < 0) SetFocused(0, false);
            else if (_focused >= count) SetFocused(count - 1, false);
        }

        public override void BeginInit() { _initLock++; }

        public override void EndInit()
        {
            if (_initLock > 0 && --_initLock == 0)
            {
                if (_layoutPending) BuildGridColumns();
                ApplyOptions();
            }
        }

        /// <summary>Applies the options and appearances to the grid.</summary>
        internal void ApplyOptions()
        {
            if (_grid == null) return;
            _grid.AutoGenerateColumns = false;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.RowHeadersVisible = OptionsView.ShowIndicator;
            if (_indicatorWidth > 0) _grid.RowHeadersWidth = Math.Max(4, _indicatorWidth);
            _grid.MultiSelect = OptionsSelection.MultiSelect;
            _grid.SelectionMode = OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                ? DataGridViewSelectionMode.RowHeaderSelect : DataGridViewSelectionMode.FullRowSelect;
            _grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            foreach (DataGridViewColumn c in _grid.Columns)
            {
                GridColumn column = c.Tag as GridColumn;
                if (column == null) continue;
                c.SortMode = OptionsCustomization.AllowSort && column.OptionsColumn.AllowSort != DefaultBoolean.False
                    ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            }
            // Always gives the same scroll bars as Auto in this stub. DataGridView shows a scroll
            // bar only when the rows overflow, while DevExpress keeps the vertical bar shown for
            // Always.
            _grid.ScrollBars = _vertScrollVisibility == ScrollVisibility.Never ? ScrollBars.Horizontal : ScrollBars.Both;
            if (_rowHeight > 0) _grid.RowTemplate.Height = Math.Max(_rowHeight, _grid.Font.Height + 6);
            _grid.DefaultCellStyle.BackColor = Appearance.Row.Options.UseBackColor && !Appearance.Row.BackColor.IsEmpty
                ? Appearance.Row.BackColor : SystemColors.Window;
            _grid.AlternatingRowsDefaultCellStyle.BackColor = OptionsView.EnableAppearanceEvenRow || OptionsView.EnableAppearanceOddRow
                ? ControlPaint.Light(SystemColors.Control, 0.5f) : Color.Empty;
            _grid.BackgroundColor = Appearance.Empty.Options.UseBackColor && !Appearance.Empty.BackColor.IsEmpty
                ? Appearance.Empty.BackColor : SystemColors.Window;
            _grid.Invalidate();
        }
        #endregion

        #region grid events
        void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (_grid.CurrentCell == null) return;
            GridColumn column = _grid.Columns[_grid.CurrentCell.ColumnIndex].Tag as GridColumn;
            if (column != null) _focusedColumn = column;
            if (_syncing || _data == null || _grid.Rows.Count != _data.Count) return;
            SetFocused(_grid.CurrentCell.RowIndex, true);
        }

        void Grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            PushFocus();
        }

        void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            e.Cancel = false;
        }

        void Grid_Scroll(object sender, ScrollEventArgs e) { CloseEditor(true); }

        void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null) KeyDown(this, e);
        }

        void Grid_Click(object sender, EventArgs e) { if (Click != null) Click(this, e); }

        void Grid_DoubleClick(object sender, EventArgs e) { if (DoubleClick != null) DoubleClick(this, e); }

        void Grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            _wasCurrentOnMouseDown = _grid.CurrentCell != null && _grid.CurrentCell.RowIndex == e.RowIndex && _grid.CurrentCell.ColumnIndex == e.ColumnIndex;
        }

        /// <summary>A plain click on a row's header focuses that row (Mono raises no cell event for it); Ctrl and Shift clicks are left to the grid's selection.</summary>
        void Grid_MouseUp(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = _grid.HitTest(e.X, e.Y);
            if (e.Button != MouseButtons.Left || hit.Type != DataGridViewHitTestType.RowHeader || hit.RowIndex < 0) return;
            if ((Control.ModifierKeys & (Keys.Control | Keys.Shift)) != Keys.None) return;
            SetFocused(hit.RowIndex, false);
        }

        /// <summary>A click opens the cell's editor (with multi-selection only on the already focused cell).</summary>
        void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || _openQueued) return;
            if (OptionsSelection.MultiSelect && !_wasCurrentOnMouseDown) return;
            OpenEditor(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>A text cell the user starts typing in is edited by the grid; the other editors open over the cell.</summary>
        void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (_editRow != null) return;
            e.Cancel = true;
            if (_editor != null) return;
            RepositoryItem item = PrepareEditor(e.RowIndex, e.ColumnIndex);
            if (item == null) return;
            if (!(item is RepositoryItemCheckEdit) && !IsDropDown(item))
            {
                e.Cancel = false;
                return;
            }
            EndEditState();
            int row = e.RowIndex, column = e.ColumnIndex;
            // the click that started this edit opens nothing more (a check box toggles once)
            _openQueued = true;
            _grid.BeginInvoke((MethodInvoker)delegate { _openQueued = false; if (_grid != null) OpenEditor(row, column); });
        }

        void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            _editTextBox = e.Control as TextBox;
            if (_editTextBox != null) _editTextBox.TextChanged += EditTextBox_TextChanged;
        }

        void EditTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_editColumn != null && CellValueChanging != null)
                CellValueChanging(this, new CellValueChangedEventArgs(_editRowHandle, _editColumn, _editTextBox.Text));
        }

        void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (_editTextBox != null) _editTextBox.TextChanged -= EditTextBox_TextChanged;
            _editTextBox = null;
            if (_editor == null) EndEditState();
        }

        void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridColumn column = _grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null) return;
            if (!(_grid.Columns[e.ColumnIndex] is DataGridViewImageColumn))
            {
                RepositoryItem item = GetCellItem(e.RowIndex, column, false);
                e.Value = item is RepositoryItemCheckEdit ? string.Empty : item.GetDisplayText(e.Value);
                e.FormattingApplied = true;
            }
            if (RowCellStyle == null) return;
            AppearanceObject appearance = new AppearanceObject();
            _styleDepth++;
            try { RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance)); }
            finally { _styleDepth--; }
            if (appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty)
            {
                e.CellStyle.BackColor = appearance.BackColor;
                e.CellStyle.SelectionBackColor = appearance.BackColor;
                e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            }
            if (appearance.Options.UseForeColor && !appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
        }

        /// <summary>Paints check boxes for check editors and the row indicator text of CustomDrawRowIndicator.</summary>
        void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (e.ColumnIndex < 0)
            {
                if (CustomDrawRowIndicator == null) return;
                IndicatorObjectInfoArgs info = new IndicatorObjectInfoArgs(true);
                CustomDrawRowIndicator(this, new RowIndicatorCustomDrawEventArgs(e.RowIndex, info));
                if (info.DisplayText == null) return;
                e.PaintBackground(e.ClipBounds, false);
                TextRenderer.DrawText(e.Graphics, info.DisplayText, e.CellStyle.Font, e.CellBounds, e.CellStyle.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.EndEllipsis);
                e.Handled = true;
                return;
            }
            GridColumn column = _grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null || _grid.Columns[e.ColumnIndex] is DataGridViewImageColumn) return;
            RepositoryItemCheckEdit check = GetCellItem(e.RowIndex, column, false) as RepositoryItemCheckEdit;
            if (check == null) return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            CheckState state = check.CheckStateFromValue(GetValue(GetDataRow(e.RowIndex), column));
            Rectangle box = new Rectangle(e.CellBounds.X + (e.CellBounds.Width - 13) / 2, e.CellBounds.Y + (e.CellBounds.Height - 13) / 2, 13, 13);
            ButtonState look = state == CheckState.Unchecked ? ButtonState.Normal
                : state == CheckState.Checked ? ButtonState.Checked : ButtonState.Checked | ButtonState.Inactive;
            if (!check.Enabled) look |= ButtonState.Inactive;
            ControlPaint.DrawCheckBox(e.Graphics, box, look | ButtonState.Flat);
            e.Handled = true;
        }
        #endregion

        #region editors
        bool CanEdit(GridColumn column)
        {
            return OptionsBehavior.Editable && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;
        }

        /// <summary>Opens the editor of a cell: toggles a check box, shows a drop-down or date editor over the cell,
        /// or lets the grid edit the text.</summary>
        void OpenEditor(int rowIndex, int columnIndex)
        {
            if (_editor != null || _grid.IsCurrentCellInEditMode) return;
            RepositoryItem item = PrepareEditor(rowIndex, columnIndex);
            if (item == null) return;
            DataRow row = _editRow;
            GridColumn column = _editColumn;
            RepositoryItemCheckEdit check = item as RepositoryItemCheckEdit;
            if (check != null)
            {
                bool isChecked = check.CheckStateFromValue(GetValue(row, column)) == CheckState.Checked;
                object value = isChecked ? check.ValueUnchecked : check.ValueChecked;
                if (CellValueChanging != null) CellValueChanging(this, new CellValueChangedEventArgs(rowIndex, column, value));
                check.RaiseCheckedChanged(new CheckEdit { Checked = !isChecked });
                PostValue(row, column.FieldName, value);
                EndEditState();
                if (_grid != null && rowIndex < _grid.Rows.Count) _grid.InvalidateCell(columnIndex, rowIndex);
                return;
            }
            if (IsDropDown(item))
            {
                ShowEditor(item, GetValue(row, column), _grid.GetCellDisplayRectangle(columnIndex, rowIndex, false));
                return;
            }
            if (_grid.CurrentCell == null || _grid.CurrentCell.RowIndex != rowIndex || _grid.CurrentCell.ColumnIndex != columnIndex)
                _grid.CurrentCell = _grid[columnIndex, rowIndex];
            if (!_grid.BeginEdit(true)) EndEditState();
        }

        static bool IsDropDown(RepositoryItem item)
        {
            return item is RepositoryItemComboBox || item is RepositoryItemLookUpEditBase || item is RepositoryItemDateEdit;
        }

        /// <summary>Checks that a cell may be edited (column and view options, ShowingEditor, the editor's Enabled and
        /// ReadOnly) and returns its editor, or null.</summary>
        RepositoryItem PrepareEditor(int rowIndex, int columnIndex)
        {
            GridColumn column = _grid.Columns[columnIndex].Tag as GridColumn;
            DataRow row = GetDataRow(rowIndex);
            if (column == null || row == null) return null;
            if (!CanEdit(column) || _grid.Columns[columnIndex] is DataGridViewImageColumn) return null;
            if (rowIndex != _focused) SetFocused(rowIndex, false);
            if (ShowingEditor != null)
            {
                CancelEventArgs cancel = new CancelEventArgs();
                ShowingEditor(this, cancel);
                if (cancel.Cancel) return null;
            }
            RepositoryItem item = GetCellItem(rowIndex, column, true);
            if (!item.Enabled || item.ReadOnly || item is RepositoryItemPictureEdit) return null;
            _editRow = row;
            _editColumn = column;
            _editRowHandle = rowIndex;
            _editDirty = false;
            return item;
        }

        void EndEditState()
        {
            _editRow = null;
            _editColumn = null;
            _editDirty = false;
        }

        sealed class ListEntry
        {
            public object Value;
            public string Text;
            public override string ToString() { return Text; }
        }

        void ShowEditor(RepositoryItem item, object value, Rectangle bounds)
        {
            Control editor;
            RepositoryItemDateEdit dateItem = item as RepositoryItemDateEdit;
            if (dateItem != null)
            {
                DateTimePicker picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, ShowCheckBox = true };
                picker.CustomFormat = DatePattern(dateItem.EditFormat.FormatString);
                if (value is DateTime) picker.Value = (DateTime)value;
                picker.Checked = value is DateTime;
                picker.ValueChanged += delegate { OnEditorValue(picker.Checked ? (object)picker.Value : null); };
                editor = picker;
            }
            else
            {
                ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                foreach (ListEntry entry in ListEntries(item)) combo.Items.Add(entry);
                string current = item.GetDisplayText(value);
                for (int i = 0; i < combo.Items.Count; i++)
                {
                    ListEntry entry = (ListEntry)combo.Items[i];
                    if (Equals(entry.Value, value) || entry.Text == current || Convert.ToString(entry.Value) == Convert.ToString(value))
                    {
                        combo.SelectedIndex = i;
                        break;
                    }
                }
                combo.SelectionChangeCommitted += delegate
                {
                    ListEntry entry = combo.SelectedItem as ListEntry;
                    if (entry != null) OnEditorValue(entry.Value);
                };
                combo.DropDownClosed += delegate { if (_editor == combo) _grid.BeginInvoke((MethodInvoker)delegate { CloseEditor(true); }); };
                editor = combo;
            }
            editor.Bounds = bounds;
            editor.Font = _grid.Font;
            editor.KeyDown += delegate(object s, KeyEventArgs k)
            {
                if (k.KeyCode == Keys.Enter) CloseEditor(true);
                else if (k.KeyCode == Keys.Escape) CloseEditor(false);
            };
            editor.Leave += delegate { CloseEditor(true); };
            _editor = editor;
            _grid.Controls.Add(editor);
            editor.Focus();
            ComboBox shown = editor as ComboBox;
            if (shown != null && shown.IsHandleCreated) shown.DroppedDown = true;
        }

        /// <summary>The entries of a drop-down: combo items (value = the item's value), or the lookup's rows
        /// (value = ValueMember, text = the fields of the lookup's columns or grid view).</summary>
        static List<ListEntry> ListEntries(RepositoryItem item)
        {
            List<ListEntry> entries = new List<ListEntry>();
            RepositoryItemComboBox combo = item as RepositoryItemComboBox;
            if (combo != null)
            {
                foreach (object o in combo.Items)
                {
                    ComboBoxItem ci = o as ComboBoxItem;
                    entries.Add(new ListEntry { Value = ci != null ? ci.Value : o, Text = Convert.ToString(o) });
                }
                return entries;
            }
            RepositoryItemLookUpEditBase lookup = (RepositoryItemLookUpEditBase)item;
            DataView rows = lookup.GetRows();
            if (rows == null) return entries;
            List<string> fields = new List<string>();
            RepositoryItemLookUpEdit plain = item as RepositoryItemLookUpEdit;
            RepositoryItemGridLookUpEdit grid = item as RepositoryItemGridLookUpEdit;
            if (plain != null) foreach (LookUpColumnInfo c in plain.Columns) fields.Add(c.FieldName);
            else if (grid != null) foreach (GridColumn c in grid.View.VisibleColumns()) fields.Add(c.FieldName);
            if (fields.Count == 0) foreach (DataColumn c in rows.Table.Columns) fields.Add(c.ColumnName);
            string display = lookup.DisplayMember.Length > 0 ? lookup.DisplayMember : lookup.ValueMember;
            fields.Remove(display);
            fields.Insert(0, display);
            foreach (DataRowView row in rows)
            {
                List<string> texts = new List<string>();
                foreach (string f in fields) if (rows.Table.Columns.Contains(f)) texts.Add(Convert.ToString(row[f]));
                object key = lookup.ValueMember.Length > 0 && rows.Table.Columns.Contains(lookup.ValueMember) ? row[lookup.ValueMember] : row[display];
                // DevExpress lookups show their columns in a drop-down table. This stub flattens
                // each row into one combo text, with the display field first and the others joined
                // by " | ".
                entries.Add(new ListEntry { Value = key, Text = string.Join(" | ", texts.ToArray()) });
            }
            return entries;
        }

        /// <summary>The .NET custom date pattern of a format string such as "g" (short date and time).</summary>
        static string DatePattern(string format)
        {
            DateTimeFormatInfo f = CultureInfo.CurrentCulture.DateTimeFormat;
            switch (format)
            {
                case "":
                case null:
                case "d": return f.ShortDatePattern;
                case "D": return f.LongDatePattern;
                case "g": return f.ShortDatePattern + " " + f.ShortTimePattern;
                case "G": return f.ShortDatePattern + " " + f.LongTimePattern;
                case "t": return f.ShortTimePattern;
                case "T": return f.LongTimePattern;
                case "f": return f.LongDatePattern + " " + f.ShortTimePattern;
                case "F": return f.FullDateTimePattern;
                default: return format;
            }
        }

        void OnEditorValue(object value)
        {
            if (_editColumn == null) return;
            _editValue = value;
            _editDirty = true;
            if (CellValueChanging != null) CellValueChanging(this, new CellValueChangedEventArgs(_editRowHandle, _editColumn, value));
        }

        /// <summary>Closes the editor shown over a cell, writing its value into the row when asked and changed.</summary>
        void CloseEditor(bool post)
        {
            if (_editor == null) return;
            Control editor = _editor;
            _editor = null;
            // Mono's DateTimePicker raises no ValueChanged for its check box: a changed tick is taken from the picker here
            DateTimePicker picker = editor as DateTimePicker;
            if (post && picker != null && picker.Checked != ((_editDirty ? _editValue : GetValue(_editRow, _editColumn)) is DateTime))
                OnEditorValue(picker.Checked ? (object)picker.Value : null);
            if (post && _editDirty) PostValue(_editRow, _editColumn.FieldName, _editValue);
            EndEditState();
            editor.Visible = false;
            if (_grid != null && _grid.IsHandleCreated)
                _grid.BeginInvoke((MethodInvoker)delegate { editor.Dispose(); });
            else editor.Dispose();
            if (_grid != null)
            {
                _grid.Invalidate();
                if (_grid.CanFocus) _grid.Focus();
            }
        }
        #endregion
    }
}
