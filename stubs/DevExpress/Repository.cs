// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Repository and DevExpress.XtraEditors.Mask): the settings
// objects behind each editor ("Properties") and the in-cell editors of the grid, written from the callers in 005, 008,
// 010 and 011. An editor control listens to PropertiesChanged and shows the settings; the grid reads them per cell.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>The edit mask of a text editor; for dates a .NET date format string such as "g".</summary>
    public partial class MaskProperties
    {
        internal event EventHandler Changed;
        string _editMask = string.Empty;
        bool _useMaskAsDisplayFormat;

        public string EditMask { get { return _editMask; } set { _editMask = value ?? string.Empty; OnChanged(); } }
        public bool UseMaskAsDisplayFormat { get { return _useMaskAsDisplayFormat; } set { _useMaskAsDisplayFormat = value; OnChanged(); } }

        void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of one editor kind; shared by an editor control or by the cells of a grid column.</summary>
    public partial class RepositoryItem : Component, ISupportInitialize, ICloneable
    {
        bool _readOnly, _enabled = true;
        int _initLock;
        BorderStyles _borderStyle = BorderStyles.Default;

        public RepositoryItem()
        {
            Name = string.Empty;
            AutoHeight = true;
            Appearance = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel();
            DisplayFormat = new FormatInfo();
            EditFormat = new FormatInfo();
            Appearance.Changed += delegate { OnPropertiesChanged(); };
        }

        /// <summary>Raised when a setting that changes the shown editor is set.</summary>
        public event EventHandler PropertiesChanged;

        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; OnPropertiesChanged(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; OnPropertiesChanged(); } }
        public AppearanceObject Appearance { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public BorderStyles BorderStyle { get { return _borderStyle; } set { _borderStyle = value; OnPropertiesChanged(); } }
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo EditFormat { get; private set; }

        /// <summary>The registered editor name this item belongs to.</summary>
        public virtual string EditorTypeName { get { return string.Empty; } }

        /// <summary>The editor control that owns these settings, or null for a grid column's item.</summary>
        public Control OwnerEdit { get; internal set; }

        /// <summary>The text shown for a value.</summary>
        public virtual string GetDisplayText(object value)
        {
            return DisplayFormat.GetDisplayText(value);
        }

        public virtual void BeginInit() { _initLock++; }

        public virtual void EndInit()
        {
            if (_initLock > 0 && --_initLock == 0) OnPropertiesChanged();
        }

        public virtual object Clone()
        {
            RepositoryItem item = (RepositoryItem)Activator.CreateInstance(GetType());
            item.Assign(this);
            return item;
        }

        /// <summary>Copies the settings of another item of the same kind.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            Name = item.Name;
            AutoHeight = item.AutoHeight;
            _readOnly = item.ReadOnly;
            _enabled = item.Enabled;
            _borderStyle = item.BorderStyle;
            DisplayFormat.FormatString = item.DisplayFormat.FormatString;
            DisplayFormat.FormatType = item.DisplayFormat.FormatType;
            EditFormat.FormatString = item.EditFormat.FormatString;
            EditFormat.FormatType = item.EditFormat.FormatType;
        }

        protected internal void OnPropertiesChanged()
        {
            if (_initLock == 0 && PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty);
        }
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        char _passwordChar;

        public RepositoryItemTextEdit()
        {
            Mask = new MaskProperties();
            Mask.Changed += delegate { OnPropertiesChanged(); };
        }

        public override string EditorTypeName { get { return "TextEdit"; } }

        /// <summary>The character shown instead of each typed one; '\0' shows the text.</summary>
        public char PasswordChar { get { return _passwordChar; } set { _passwordChar = value; OnPropertiesChanged(); } }

        public MaskProperties Mask { get; private set; }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemTextEdit source = item as RepositoryItemTextEdit;
            if (source == null) return;
            _passwordChar = source.PasswordChar;
            Mask.EditMask = source.Mask.EditMask;
            Mask.UseMaskAsDisplayFormat = source.Mask.UseMaskAsDisplayFormat;
        }
    }

    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles _textEditStyle = TextEditStyles.Standard;

        public RepositoryItemButtonEdit() { Buttons = new EditorButtonCollection(); }

        public override string EditorTypeName { get { return "ButtonEdit"; } }

        public EditorButtonCollection Buttons { get; private set; }

        /// <summary>DisableTextEditor lets the user only pick, not type.</summary>
        public TextEditStyles TextEditStyle { get { return _textEditStyle; } set { _textEditStyle = value; OnPropertiesChanged(); } }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemButtonEdit source = item as RepositoryItemButtonEdit;
            if (source == null) return;
            _textEditStyle = source.TextEditStyle;
            foreach (EditorButton b in source.Buttons) Buttons.Add(new EditorButton(b.Kind));
        }
    }

    public partial class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        bool _sorted;

        public RepositoryItemComboBox()
        {
            Items = new ComboBoxItemCollection();
            Items.CollectionChanged += delegate { OnPropertiesChanged(); };
        }

        public override string EditorTypeName { get { return "ComboBoxEdit"; } }

        public ComboBoxItemCollection Items { get; private set; }

        public bool Sorted { get { return _sorted; } set { _sorted = value; OnPropertiesChanged(); } }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemComboBox source = item as RepositoryItemComboBox;
            if (source == null) return;
            _sorted = source.Sorted;
            foreach (object o in source.Items) Items.Add(o);
        }
    }

    /// <summary>The time part of a date editor's drop-down.</summary>
    public partial class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public override string EditorTypeName { get { return "TimeEdit"; } }
    }

    public partial class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemDateEdit()
        {
            VistaTimeProperties = new RepositoryItemTimeEdit();
            DisplayFormat.FormatType = FormatType.DateTime;
            DisplayFormat.FormatString = "d";
            EditFormat.FormatType = FormatType.DateTime;
            EditFormat.FormatString = "d";
        }

        public override string EditorTypeName { get { return "DateEdit"; } }

        public RepositoryItemTimeEdit VistaTimeProperties { get; private set; }

        /// <summary>The .NET format a date is shown with: the edit mask when it is also the display format.</summary>
        public string DisplayFormatString
        {
            get
            {
                if (Mask.UseMaskAsDisplayFormat && Mask.EditMask.Length > 0) return Mask.EditMask;
                return string.IsNullOrEmpty(DisplayFormat.FormatString) ? "d" : DisplayFormat.FormatString;
            }
        }

        public override string GetDisplayText(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString(DisplayFormatString);
            return base.GetDisplayText(value);
        }
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        object _valueChecked = true, _valueUnchecked = false;
        string _caption = string.Empty;
        bool _autoWidth;
        StyleIndeterminate _nullStyle = StyleIndeterminate.Grayed;

        public override string EditorTypeName { get { return "CheckEdit"; } }

        /// <summary>Raised when the user toggles a box; the sender is the toggled CheckEdit.</summary>
        public event EventHandler CheckedChanged;

        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; OnPropertiesChanged(); } }
        public bool AutoWidth { get { return _autoWidth; } set { _autoWidth = value; OnPropertiesChanged(); } }
        public StyleIndeterminate NullStyle { get { return _nullStyle; } set { _nullStyle = value; OnPropertiesChanged(); } }

        /// <summary>The value a checked box stands for.</summary>
        public object ValueChecked { get { return _valueChecked; } set { _valueChecked = value; OnPropertiesChanged(); } }
        /// <summary>The value an unchecked box stands for.</summary>
        public object ValueUnchecked { get { return _valueUnchecked; } set { _valueUnchecked = value; OnPropertiesChanged(); } }

        /// <summary>The box state a stored value means.</summary>
        public CheckState CheckStateFromValue(object value)
        {
            if (ValuesEqual(value, _valueChecked)) return CheckState.Checked;
            if (ValuesEqual(value, _valueUnchecked)) return CheckState.Unchecked;
            if (value == null || value == DBNull.Value)
                return _nullStyle == StyleIndeterminate.Unchecked ? CheckState.Unchecked : CheckState.Indeterminate;
            return CheckState.Indeterminate;
        }

        /// <summary>The value stored for a box state.</summary>
        public object ValueFromCheckState(CheckState state)
        {
            switch (state)
            {
                case CheckState.Checked: return _valueChecked;
                case CheckState.Unchecked: return _valueUnchecked;
                default: return null;
            }
        }

        /// <summary>Raises CheckedChanged for the editor the user toggled.</summary>
        public void RaiseCheckedChanged(object editor)
        {
            if (CheckedChanged != null) CheckedChanged(editor, EventArgs.Empty);
        }

        public override string GetDisplayText(object value)
        {
            return CheckStateFromValue(value).ToString();
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemCheckEdit source = item as RepositoryItemCheckEdit;
            if (source == null) return;
            _caption = source.Caption;
            _autoWidth = source.AutoWidth;
            _nullStyle = source.NullStyle;
            _valueChecked = source.ValueChecked;
            _valueUnchecked = source.ValueUnchecked;
        }

        static bool ValuesEqual(object value, object expected)
        {
            if (Equals(value, expected)) return true;
            if (value == null || value == DBNull.Value || expected == null) return false;
            return string.Equals(Convert.ToString(value), Convert.ToString(expected), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>A drop-down whose rows come from a table: it shows DisplayMember and stands for ValueMember.</summary>
    public partial class RepositoryItemLookUpEditBase : RepositoryItemButtonEdit
    {
        object _dataSource;
        string _displayMember = string.Empty, _valueMember = string.Empty, _nullText = string.Empty;

        public object DataSource { get { return _dataSource; } set { _dataSource = value; OnDataSourceChanged(); OnPropertiesChanged(); } }
        public string DisplayMember { get { return _displayMember; } set { _displayMember = value ?? string.Empty; OnPropertiesChanged(); } }
        public string ValueMember { get { return _valueMember; } set { _valueMember = value ?? string.Empty; OnPropertiesChanged(); } }
        public string NullText { get { return _nullText; } set { _nullText = value ?? string.Empty; OnPropertiesChanged(); } }

        /// <summary>The bound rows in their current order.</summary>
        public DataView GetRows()
        {
            DataTable table = _dataSource as DataTable;
            if (table != null) return table.DefaultView;
            return _dataSource as DataView;
        }

        /// <summary>The row whose ValueMember equals the value, or null.</summary>
        public DataRowView GetRowByKeyValue(object keyValue)
        {
            DataView rows = GetRows();
            if (rows == null || keyValue == null || keyValue == DBNull.Value) return null;
            string member = ValueMember.Length > 0 ? ValueMember : DisplayMember;
            foreach (DataRowView row in rows)
                if (KeysEqual(row[member], keyValue)) return row;
            return null;
        }

        public object GetDisplayValueByKeyValue(object keyValue)
        {
            DataRowView row = GetRowByKeyValue(keyValue);
            if (row == null) return null;
            return DisplayMember.Length > 0 ? row[DisplayMember] : row[ValueMember];
        }

        public override string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return NullText;
            object display = GetDisplayValueByKeyValue(value);
            return display == null ? NullText : Convert.ToString(display);
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemLookUpEditBase source = item as RepositoryItemLookUpEditBase;
            if (source == null) return;
            _dataSource = source.DataSource;
            _displayMember = source.DisplayMember;
            _valueMember = source.ValueMember;
            _nullText = source.NullText;
        }

        protected virtual void OnDataSourceChanged() { }

        internal static bool KeysEqual(object a, object b)
        {
            if (Equals(a, b)) return true;
            if (a == null || b == null || a == DBNull.Value || b == DBNull.Value) return false;
            return string.Equals(Convert.ToString(a), Convert.ToString(b), StringComparison.Ordinal);
        }
    }

    public partial class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        int _dropDownRows = 7, _sortColumnIndex;
        bool _showHeader = true, _showFooter = true;

        public RepositoryItemLookUpEdit()
        {
            Columns = new LookUpColumnInfoCollection();
            Columns.CollectionChanged += delegate { OnPropertiesChanged(); };
        }

        public override string EditorTypeName { get { return "LookUpEdit"; } }

        /// <summary>The fields shown in the drop-down.</summary>
        public LookUpColumnInfoCollection Columns { get; private set; }
        public int DropDownRows { get { return _dropDownRows; } set { _dropDownRows = value; OnPropertiesChanged(); } }
        public bool ShowHeader { get { return _showHeader; } set { _showHeader = value; OnPropertiesChanged(); } }
        public bool ShowFooter { get { return _showFooter; } set { _showFooter = value; OnPropertiesChanged(); } }
        /// <summary>The column whose SortOrder orders the drop-down.</summary>
        public int SortColumnIndex { get { return _sortColumnIndex; } set { _sortColumnIndex = value; OnPropertiesChanged(); } }

        /// <summary>The sort expression of the drop-down rows, from the SortColumnIndex column's SortOrder.</summary>
        public string SortExpression
        {
            get
            {
                if (_sortColumnIndex < 0 || _sortColumnIndex >= Columns.Count) return string.Empty;
                LookUpColumnInfo col = Columns[_sortColumnIndex];
                if (col.SortOrder == ColumnSortOrder.None || string.IsNullOrEmpty(col.FieldName)) return string.Empty;
                return "[" + col.FieldName + "]" + (col.SortOrder == ColumnSortOrder.Descending ? " DESC" : " ASC");
            }
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemLookUpEdit source = item as RepositoryItemLookUpEdit;
            if (source == null) return;
            _dropDownRows = source.DropDownRows;
            _showHeader = source.ShowHeader;
            _showFooter = source.ShowFooter;
            _sortColumnIndex = source.SortColumnIndex;
            foreach (LookUpColumnInfo c in source.Columns) Columns.Add(new LookUpColumnInfo(c.FieldName) { SortOrder = c.SortOrder });
        }
    }

    /// <summary>A lookup whose drop-down is a grid view with one column per field of the bound table.</summary>
    public partial class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        public override string EditorTypeName { get { return "GridLookUpEdit"; } }
    }

    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
        bool _allowFocused = true, _showMenu = true;
        PictureSizeMode _sizeMode = PictureSizeMode.Clip;

        public override string EditorTypeName { get { return "PictureEdit"; } }

        public bool AllowFocused { get { return _allowFocused; } set { _allowFocused = value; OnPropertiesChanged(); } }
        public bool ShowMenu { get { return _showMenu; } set { _showMenu = value; OnPropertiesChanged(); } }
        public PictureSizeMode SizeMode { get { return _sizeMode; } set { _sizeMode = value; OnPropertiesChanged(); } }
    }

    public partial class RepositoryItemProgressBar : RepositoryItem
    {
        int _minimum, _maximum = 100, _step = 10;
        bool _percentView;
        ProgressViewStyle _progressViewStyle = ProgressViewStyle.Broken;

        public override string EditorTypeName { get { return "ProgressBarControl"; } }

        public int Minimum { get { return _minimum; } set { _minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get { return _maximum; } set { _maximum = value; OnPropertiesChanged(); } }
        public int Step { get { return _step; } set { _step = value; OnPropertiesChanged(); } }
        public bool PercentView { get { return _percentView; } set { _percentView = value; OnPropertiesChanged(); } }
        public ProgressViewStyle ProgressViewStyle { get { return _progressViewStyle; } set { _progressViewStyle = value; OnPropertiesChanged(); } }
    }

    public partial class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        public override string EditorTypeName { get { return "MarqueeProgressBarControl"; } }
    }
}
