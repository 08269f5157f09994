// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Controls and the editor enums of DevExpress.XtraEditors):
// editor buttons, combo and lookup item collections, checked list items and the check event, written from the callers
// in 005, 008, 010 and 011.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.Data;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo, DropDown, Ellipsis, Delete, OK, Close }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum StyleIndeterminate { Unchecked, Inactive, Grayed }

    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }

    public enum ProgressViewStyle { Broken, Solid }

    /// <summary>A button shown at the right of an editor (the drop-down arrow of a combo).</summary>
    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; set; }
    }

    public partial class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton b in buttons) Add(b);
        }
    }

    /// <summary>A combo entry wrapping a value; shown and compared as that value.</summary>
    public partial class ComboBoxItem
    {
        public ComboBoxItem(object value) { Value = value; }

        public object Value { get; set; }

        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
    }

    /// <summary>The items of a combo editor; <see cref="CollectionChanged"/> lets the shown list follow.</summary>
    public partial class ComboBoxItemCollection : Collection<object>
    {
        int _updating;

        internal event EventHandler CollectionChanged;

        public new int Add(object item)
        {
            base.Add(item);
            return Count - 1;
        }

        public void AddRange(object[] items)
        {
            BeginUpdate();
            try { foreach (object o in items) base.Add(o); }
            finally { EndUpdate(); }
        }

        /// <summary>The index of the item itself, or of the ComboBoxItem whose value equals it.</summary>
        public new int IndexOf(object item)
        {
            for (int i = 0; i < Count; i++)
            {
                object o = this[i];
                ComboBoxItem cbi = o as ComboBoxItem;
                if (Equals(o, item) || (cbi != null && Equals(cbi.Value, item))) return i;
            }
            return -1;
        }

        public void BeginUpdate() { _updating++; }

        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0) OnChanged();
        }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        void OnChanged()
        {
            if (_updating == 0 && CollectionChanged != null) CollectionChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>A column of a lookup drop-down: the field of the bound table it shows.</summary>
    public partial class LookUpColumnInfo
    {
        public LookUpColumnInfo() : this(string.Empty) { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }

        ColumnSortOrder _sortOrder = ColumnSortOrder.None;

        internal event EventHandler Changed;

        public string FieldName { get; set; }

        /// <summary>The order of the drop-down rows when this is the SortColumnIndex column.</summary>
        public ColumnSortOrder SortOrder
        {
            get { return _sortOrder; }
            set
            {
                _sortOrder = value;
                if (Changed != null) Changed(this, EventArgs.Empty);
            }
        }
    }

    public partial class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        internal event EventHandler CollectionChanged;

        protected override void InsertItem(int index, LookUpColumnInfo item)
        {
            base.InsertItem(index, item);
            item.Changed += OnItemChanged;
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= OnItemChanged;
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (LookUpColumnInfo item in this) item.Changed -= OnItemChanged;
            base.ClearItems();
            OnChanged();
        }

        void OnItemChanged(object sender, EventArgs e) { OnChanged(); }

        void OnChanged()
        {
            if (CollectionChanged != null) CollectionChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>An entry of a CheckedListBoxControl with its own enabled state.</summary>
    public partial class CheckedListBoxItem
    {
        public CheckedListBoxItem() : this(null, null, CheckState.Unchecked, true) { }

        public CheckedListBoxItem(object value, string description, CheckState checkState, bool enabled)
        {
            Value = value;
            Description = description;
            CheckState = checkState;
            Enabled = enabled;
        }

        public object Value { get; set; }
        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; }

        public override string ToString() { return Description ?? (Value == null ? string.Empty : Value.ToString()); }
    }

    public partial class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; private set; }
        public CheckState State { get; private set; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
}
