// Stand-in for DevExpress WinForms XtraGrid (DevExpress.XtraGrid.Columns, DevExpress.XtraGrid.Views.Base and the
// event and option types of DevExpress.XtraGrid.Views.Grid): grid columns, cells, event arguments and view options,
// written from the callers in 005, 008 and 010. A GridColumn stands for one DataGridViewColumn of the view's grid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>One column of a grid view: the bound field, its caption, order and in-cell editor.</summary>
    public class GridColumn : Component
    {
        string _fieldName = string.Empty, _caption = string.Empty, _name = string.Empty;
        bool _visible;
        int _visibleIndex = -1, _width = 75, _minWidth = 20, _maxWidth;
        RepositoryItem _columnEdit, _defaultEdit;

        public GridColumn()
        {
            OptionsColumn = new OptionsColumn(this);
            OptionsFilter = new OptionsColumnFilter();
        }

        /// <summary>The view whose Columns holds this column.</summary>
        internal GridView View { get; set; }

        /// <summary>The bound DataTable column.</summary>
        public string FieldName { get { return _fieldName; } set { _fieldName = value ?? string.Empty; Changed(true); } }
        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; Changed(false); } }
        public string Name { get { return _name; } set { _name = value ?? string.Empty; } }
        public object Tag { get; set; }

        public bool Visible { get { return _visible; } set { _visible = value; Changed(true); } }

        /// <summary>The position among the shown columns; setting a position shows the column.</summary>
        public int VisibleIndex
        {
            get { return _visible ? _visibleIndex : -1; }
            set
            {
                // Only this column's index is changed. XtraGrid shifts the indices of the other
                // shown columns, but in this stub two columns can hold the same index.
                _visibleIndex = value;
                _visible = value >= 0;
                Changed(true);
            }
        }

        internal int OrderIndex { get { return _visibleIndex < 0 ? int.MaxValue : _visibleIndex; } }

        public int Width { get { return _width; } set { _width = value; Changed(true); } }
        public int MinWidth { get { return _minWidth; } set { _minWidth = value; Changed(true); } }
        public int MaxWidth { get { return _maxWidth; } set { _maxWidth = value; Changed(true); } }

        /// <summary>The position in the view's Columns.</summary>
        public int AbsoluteIndex { get { return View == null ? -1 : View.Columns.IndexOf(this); } }

        /// <summary>The in-cell editor of this column, or null for the default one.</summary>
        public RepositoryItem ColumnEdit { get { return _columnEdit; } set { _columnEdit = value; Changed(true); } }

        /// <summary>ColumnEdit, or a default editor for the bound field's type (check box for bool, date editor for dates,
        /// text otherwise). Never null.</summary>
        public RepositoryItem RealColumnEdit
        {
            get
            {
                if (_columnEdit != null) return _columnEdit;
                Type type = View == null ? null : View.GetFieldType(_fieldName);
                Type kind = type == typeof(bool) ? typeof(RepositoryItemCheckEdit)
                    : type == typeof(DateTime) ? typeof(RepositoryItemDateEdit) : typeof(RepositoryItemTextEdit);
                if (_defaultEdit == null || _defaultEdit.GetType() != kind) _defaultEdit = (RepositoryItem)Activator.CreateInstance(kind);
                return _defaultEdit;
            }
        }

        public OptionsColumn OptionsColumn { get; private set; }
        public OptionsColumnFilter OptionsFilter { get; private set; }

        /// <summary>The header text: the caption, or the field name when there is none.</summary>
        public string GetCaption()
        {
            return _caption.Length > 0 ? _caption : _fieldName;
        }

        internal void Changed(bool layout)
        {
            if (View != null) View.OnColumnChanged(this, layout);
        }

        public override string ToString() { return GetCaption(); }
    }

    public class OptionsColumn
    {
        readonly GridColumn _owner;
        bool _allowEdit = true, _readOnly, _showCaption = true;

        internal OptionsColumn(GridColumn owner)
        {
            _owner = owner;
            AllowMove = AllowShowHide = TabStop = AllowIncrementalSearch = AllowSize = true;
            ShowInCustomizationForm = ShowInExpressionEditor = true;
            AllowGroup = AllowMerge = AllowSort = DefaultBoolean.Default;
        }

        /// <summary>False keeps the cells from being edited.</summary>
        public bool AllowEdit { get { return _allowEdit; } set { _allowEdit = value; _owner.Changed(false); } }
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; _owner.Changed(false); } }
        public bool ShowCaption { get { return _showCaption; } set { _showCaption = value; _owner.Changed(false); } }
        public bool ShowInCustomizationForm { get; set; }
        public bool ShowInExpressionEditor { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowShowHide { get; set; }
        public bool TabStop { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public bool AllowSize { get; set; }
        public bool FixedWidth { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public DefaultBoolean AllowMerge { get; set; }
        public DefaultBoolean AllowSort { get; set; }
    }

    public class OptionsColumnFilter
    {
        public OptionsColumnFilter() { AllowAutoFilter = AllowFilter = true; }

        public bool AllowAutoFilter { get; set; }
        public bool AllowFilter { get; set; }
    }

    /// <summary>The columns of a grid view.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView _view;

        internal GridColumnCollection(GridView view) { _view = view; }

        public void AddRange(GridColumn[] columns)
        {
            _view.BeginColumnUpdate();
            foreach (GridColumn c in columns) Add(c);
            _view.EndColumnUpdate();
        }

        public GridColumn ColumnByName(string name)
        {
            foreach (GridColumn c in this) if (c.Name == name) return c;
            return null;
        }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (GridColumn c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = _view;
            _view.OnColumnChanged(item, true);
        }

        protected override void SetItem(int index, GridColumn item)
        {
            this[index].View = null;
            base.SetItem(index, item);
            item.View = _view;
            _view.OnColumnChanged(item, true);
        }

        protected override void RemoveItem(int index)
        {
            GridColumn c = this[index];
            base.RemoveItem(index);
            c.View = null;
            _view.OnColumnChanged(c, true);
        }

        protected override void ClearItems()
        {
            foreach (GridColumn c in this) c.View = null;
            base.ClearItems();
            _view.OnColumnChanged(null, true);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    using DevExpress.XtraGrid.Columns;

    public enum ScrollVisibility { Auto, Always, Never }

    /// <summary>A cell of a view: a row handle and a column.</summary>
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Columns;

    public enum GridMultiSelectMode { RowSelect, CellSelect }

    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        /// <summary>The editor of the cell; replace it to change the cell's editor.</summary>
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        /// <summary>The cell's colours; what the handler sets is painted.</summary>
        public AppearanceObject Appearance { get; private set; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    /// <summary>What the row indicator (the row header) shows.</summary>
    public class IndicatorObjectInfoArgs
    {
        internal IndicatorObjectInfoArgs(bool isRowIndicator) { IsRowIndicator = isRowIndicator; }

        public bool IsRowIndicator { get; private set; }
        public string DisplayText { get; set; }
    }

    public class RowIndicatorCustomDrawEventArgs : EventArgs
    {
        public RowIndicatorCustomDrawEventArgs(int rowHandle, IndicatorObjectInfoArgs info)
        {
            RowHandle = rowHandle;
            Info = info;
        }

        public int RowHandle { get; private set; }
        public IndicatorObjectInfoArgs Info { get; private set; }
    }

    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

    /// <summary>Base of the option bags: a setting that shapes the grid makes the view apply its options again.</summary>
    public abstract class ViewOptionsBase
    {
        internal GridView View;

        protected void Apply()
        {
            if (View != null) View.ApplyOptions();
        }
    }

    public class GridOptionsBehavior : ViewOptionsBase
    {
        bool _editable = true;

        public GridOptionsBehavior()
        {
            AllowAddRows = AllowDeleteRows = DefaultBoolean.Default;
            AutoPopulateColumns = true;
            CopyToClipboardWithColumnHeaders = true;
        }

        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool AutoPopulateColumns { get; set; }
        public bool CopyToClipboardWithColumnHeaders { get; set; }
        /// <summary>False makes every cell read-only.</summary>
        public bool Editable { get { return _editable; } set { _editable = value; Apply(); } }
    }

    public class GridOptionsCustomization : ViewOptionsBase
    {
        bool _allowColumnMoving = true, _allowSort = true;

        public GridOptionsCustomization() { AllowQuickHideColumns = AllowFilter = true; }

        public bool AllowColumnMoving { get { return _allowColumnMoving; } set { _allowColumnMoving = value; Apply(); } }
        public bool AllowQuickHideColumns { get; set; }
        /// <summary>False keeps the rows in the bound table's order, so row handles stay equal to row indices.</summary>
        public bool AllowSort { get { return _allowSort; } set { _allowSort = value; Apply(); } }
        public bool AllowFilter { get; set; }
    }

    public class GridOptionsMenu
    {
        public GridOptionsMenu() { EnableColumnMenu = EnableFooterMenu = EnableGroupPanelMenu = true; }

        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridOptionsSelection : ViewOptionsBase
    {
        bool _multiSelect;
        GridMultiSelectMode _multiSelectMode = GridMultiSelectMode.RowSelect;

        public GridOptionsSelection() { EnableAppearanceFocusedCell = true; }

        public bool MultiSelect { get { return _multiSelect; } set { _multiSelect = value; Apply(); } }
        public GridMultiSelectMode MultiSelectMode { get { return _multiSelectMode; } set { _multiSelectMode = value; Apply(); } }
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    public class GridOptionsView : ViewOptionsBase
    {
        bool _showIndicator = true, _enableAppearanceEvenRow, _enableAppearanceOddRow;

        public GridOptionsView() { ShowGroupPanel = true; }

        public bool ShowGroupPanel { get; set; }
        /// <summary>The row header column.</summary>
        public bool ShowIndicator { get { return _showIndicator; } set { _showIndicator = value; Apply(); } }
        public bool EnableAppearanceEvenRow { get { return _enableAppearanceEvenRow; } set { _enableAppearanceEvenRow = value; Apply(); } }
        public bool EnableAppearanceOddRow { get { return _enableAppearanceOddRow; } set { _enableAppearanceOddRow = value; Apply(); } }
        public bool ShowAutoFilterRow { get; set; }
    }

    /// <summary>The appearances of a grid view: Row is the colour of the data rows, Empty the area below them.</summary>
    public class GridViewAppearances
    {
        internal GridViewAppearances(GridView view)
        {
            Row = new AppearanceObject();
            Empty = new AppearanceObject();
            Row.Changed += delegate { view.ApplyOptions(); };
            Empty.Changed += delegate { view.ApplyOptions(); };
        }

        public AppearanceObject Row { get; private set; }
        public AppearanceObject Empty { get; private set; }
    }
}
