// Stand-in for DevExpress WinForms (DevExpress.XtraEditors editors and DevExpress.XtraEditors.Registrator): TextEdit,
// ComboBoxEdit, LookUpEdit, CheckEdit, DateEdit, PictureEdit, the progress bars and CheckedListBoxControl, each over the
// nearest WinForms control and driven by its repository item ("Properties"); written from the callers in 005, 008,
// 010, 011 and 013.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>An editor name with the repository item kind its editors get.</summary>
    public partial class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType)
        {
            Name = name;
            EditorType = editorType;
            PropertiesType = propertiesType;
        }

        public string Name { get; private set; }
        public Type EditorType { get; private set; }
        public Type PropertiesType { get; private set; }
    }

    /// <summary>The registered editors; an editor creates its Properties from the entry of its EditorTypeName.</summary>
    public partial class EditorRegistrationInfo
    {
        static readonly EditorRegistrationInfo _default = new EditorRegistrationInfo();

        public static EditorRegistrationInfo Default { get { return _default; } }

        /// <summary>
        /// This stub's Default starts with no editors, so CreateRepositoryItem gives null until a
        /// caller adds one. DevExpress fills Default with its own editors.
        /// </summary>
        public EditorRegistrationInfo() { Editors = new List<EditorClassInfo>(); }

        public List<EditorClassInfo> Editors { get; private set; }

        /// <summary>A new repository item of the kind registered under the name, or null.</summary>
        public RepositoryItem CreateRepositoryItem(string editorTypeName)
        {
            EditorClassInfo info = Editors.Find(e => e.Name == editorTypeName);
            return info == null ? null : (RepositoryItem)Activator.CreateInstance(info.PropertiesType);
        }
    }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Registrator;

    /// <summary>A text box; Properties.PasswordChar masks it, Properties.ReadOnly locks it.</summary>
    public partial class TextEdit : TextBox
    {
        readonly RepositoryItemTextEdit _properties;

        public TextEdit()
        {
            _properties = EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName) as RepositoryItemTextEdit
                          ?? new RepositoryItemTextEdit();
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += delegate { OnPropertiesChanged(); };
        }

        /// <summary>The registered name of this editor kind.</summary>
        public virtual string EditorTypeName { get { return "TextEdit"; } }

        public RepositoryItemTextEdit Properties { get { return _properties; } }

        /// <summary>
        /// Only PasswordChar and ReadOnly reach the box in this stub. Mask.EditMask does not limit
        /// what is typed, unlike DevExpress, whose TextEdit enforces the mask on input.
        /// </summary>
        protected virtual void OnPropertiesChanged()
        {
            PasswordChar = _properties.PasswordChar;
            ReadOnly = _properties.ReadOnly;
        }

        /// <summary>The object that tells accessibility clients the editor's state.</summary>
        protected virtual BaseAccessible CreateAccessibleInstance()
        {
            return new TextAccessible(_properties);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new EditAccessibleObject(this, CreateAccessibleInstance());
        }

        class EditAccessibleObject : ControlAccessibleObject
        {
            readonly BaseAccessible _accessible;

            public EditAccessibleObject(Control owner, BaseAccessible accessible) : base(owner) { _accessible = accessible; }

            public override AccessibleStates State { get { return _accessible.QueryState(); } }
        }
    }

    /// <summary>A combo box over Properties.Items; DisableTextEditor lets the user only pick.</summary>
    public partial class ComboBoxEdit : ComboBox
    {
        readonly RepositoryItemComboBox _properties = new RepositoryItemComboBox();
        object _editValue;
        bool _refilling;

        public ComboBoxEdit()
        {
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += delegate { ApplyProperties(); };
        }

        public RepositoryItemComboBox Properties { get { return _properties; } }

        /// <summary>The chosen item, or the value given when no item equals it.</summary>
        public object EditValue
        {
            get { return SelectedIndex >= 0 ? SelectedItem : _editValue; }
            set
            {
                _editValue = value;
                SelectByValue();
            }
        }

        /// <summary>Shows the settings and refills the list; the selection events fire only if the chosen item changed.</summary>
        void ApplyProperties()
        {
            object selected = SelectedIndex >= 0 ? SelectedItem : null;
            int index = SelectedIndex;
            _refilling = true;
            try
            {
                DropDownStyle = _properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                Sorted = _properties.Sorted;
                BeginUpdate();
                try
                {
                    Items.Clear();
                    foreach (object o in _properties.Items) Items.Add(o);
                }
                finally { EndUpdate(); }
                if (selected != null && Items.Contains(selected)) SelectedItem = selected;
                else SelectByValue();
            }
            finally { _refilling = false; }
            if (SelectedIndex != index || (SelectedIndex >= 0 && !Equals(SelectedItem, selected))) OnSelectedIndexChanged(EventArgs.Empty);
        }

        void SelectByValue()
        {
            if (_editValue == null) return;
            for (int i = 0; i < Items.Count; i++)
            {
                ComboBoxItem cbi = Items[i] as ComboBoxItem;
                if (Equals(Items[i], _editValue) || (cbi != null && Equals(cbi.Value, _editValue)))
                {
                    SelectedIndex = i;
                    return;
                }
            }
            if (DropDownStyle == ComboBoxStyle.DropDown) Text = _editValue.ToString();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (_refilling) return;
            if (SelectedIndex >= 0) _editValue = SelectedItem;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (_properties.ReadOnly) BeginInvoke((MethodInvoker)delegate { DroppedDown = false; });
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (_properties.ReadOnly && e.KeyCode != Keys.Tab) e.SuppressKeyPress = e.Handled = true;
            // Mono's combo drops its selection on the Escape character (the text stays); Escape keeps the choice
            if (e.KeyCode == Keys.Escape) e.SuppressKeyPress = true;
            base.OnKeyDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!_properties.ReadOnly) base.OnMouseWheel(e);
        }
    }

    /// <summary>A pick list over the rows of Properties.DataSource: it shows DisplayMember, EditValue is ValueMember.</summary>
    public partial class LookUpEdit : ComboBox
    {
        readonly RepositoryItemLookUpEdit _properties = new RepositoryItemLookUpEdit();
        readonly List<object> _keys = new List<object>();
        object _editValue;
        bool _filling;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += delegate { FillRows(); };
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemLookUpEdit Properties { get { return _properties; } }

        /// <summary>The ValueMember value of the chosen row; setting it chooses the row with that value.</summary>
        public object EditValue
        {
            get { return _editValue; }
            set
            {
                if (RepositoryItemLookUpEditBase.KeysEqual(_editValue, value) && (_editValue == null) == (value == null)) return;
                _editValue = value;
                SelectByValue();
                OnEditValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>The DisplayMember text of the chosen row.</summary>
        public override string Text
        {
            get { return _properties.GetDisplayText(_editValue); }
            set { base.Text = value; }
        }

        protected virtual void OnEditValueChanged(EventArgs e)
        {
            if (EditValueChanged != null) EditValueChanged(this, e);
        }

        /// <summary>
        /// Only the display field is listed in this stub. Columns serve only to sort, and
        /// ShowHeader and ShowFooter are not read, unlike DevExpress, whose drop-down shows each
        /// column under a header.
        /// </summary>
        void FillRows()
        {
            DataView rows = _properties.GetRows();
            _filling = true;
            BeginUpdate();
            try
            {
                Items.Clear();
                _keys.Clear();
                if (rows != null)
                {
                    DataView view = new DataView(rows.Table, rows.RowFilter, _properties.SortExpression.Length > 0 ? _properties.SortExpression : rows.Sort, rows.RowStateFilter);
                    string display = _properties.DisplayMember.Length > 0 ? _properties.DisplayMember : _properties.ValueMember;
                    string key = _properties.ValueMember.Length > 0 ? _properties.ValueMember : display;
                    if (display.Length > 0 && view.Table.Columns.Contains(display) && view.Table.Columns.Contains(key))
                    {
                        foreach (DataRowView row in view)
                        {
                            Items.Add(Convert.ToString(row[display]));
                            _keys.Add(row[key]);
                        }
                    }
                }
                MaxDropDownItems = Math.Max(1, Math.Min(100, _properties.DropDownRows));
                SelectByValue();
            }
            finally
            {
                EndUpdate();
                _filling = false;
            }
        }

        void SelectByValue()
        {
            bool filling = _filling;
            _filling = true;
            try { SelectedIndex = _keys.FindIndex(k => RepositoryItemLookUpEditBase.KeysEqual(k, _editValue)); }
            finally { _filling = filling; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (_filling || SelectedIndex < 0 || _properties.ReadOnly) return;
            object key = _keys[SelectedIndex];
            if (RepositoryItemLookUpEditBase.KeysEqual(key, _editValue)) return;
            _editValue = key;
            OnEditValueChanged(EventArgs.Empty);
        }
    }

    /// <summary>A check box whose caption is Properties.Caption and whose EditValue maps to ValueChecked/ValueUnchecked.</summary>
    public partial class CheckEdit : CheckBox
    {
        readonly RepositoryItemCheckEdit _properties = new RepositoryItemCheckEdit();
        bool _syncing;

        public CheckEdit()
        {
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += delegate { ApplyProperties(); };
        }

        public RepositoryItemCheckEdit Properties { get { return _properties; } }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (_syncing) return;
                _syncing = true;
                try { _properties.Caption = value; }
                finally { _syncing = false; }
            }
        }

        /// <summary>The value the box state stands for (ValueChecked, ValueUnchecked or ValueGrayed).</summary>
        public object EditValue
        {
            get { return _properties.ValueFromCheckState(CheckState); }
            set { CheckState = _properties.CheckStateFromValue(value); }
        }

        void ApplyProperties()
        {
            if (!_syncing)
            {
                _syncing = true;
                try { base.Text = _properties.Caption; }
                finally { _syncing = false; }
            }
            AutoSize = _properties.AutoWidth;
            if (_properties.Appearance.Options.UseForeColor) ForeColor = _properties.Appearance.ForeColor;
            AutoCheck = !_properties.ReadOnly;
        }
    }

    /// <summary>A date and time picker shown in the format of Properties.Mask.EditMask (e.g. "g").</summary>
    public partial class DateEdit : DateTimePicker
    {
        readonly RepositoryItemDateEdit _properties = new RepositoryItemDateEdit();
        bool _isNull;

        public DateEdit()
        {
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += delegate { ApplyProperties(); };
            ApplyProperties();
        }

        public RepositoryItemDateEdit Properties { get { return _properties; } }

        /// <summary>The chosen date and time, or DateTime.MinValue when no date is chosen.</summary>
        public DateTime DateTime { get { return _isNull ? DateTime.MinValue : Value; } set { EditValue = value; } }

        public object EditValue
        {
            get { return _isNull ? null : (object)Value; }
            set
            {
                _isNull = value == null || value == DBNull.Value;
                if (!_isNull) Value = Convert.ToDateTime(value);
                ApplyProperties();
            }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            _isNull = false;
            ApplyProperties();
            base.OnValueChanged(e);
        }

        void ApplyProperties()
        {
            Format = DateTimePickerFormat.Custom;
            CustomFormat = _isNull ? " " : ToCustomPattern(_properties.DisplayFormatString);
        }

        /// <summary>A standard one-letter date format ("g", "d") as the current culture's pattern.</summary>
        static string ToCustomPattern(string format)
        {
            if (format.Length != 1) return format;
            try { return CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns(format[0])[0]; }
            catch (ArgumentException) { return format; }
        }
    }

    /// <summary>An image box; EditValue is the image shown.</summary>
    public partial class PictureEdit : PictureBox
    {
        readonly RepositoryItemPictureEdit _properties = new RepositoryItemPictureEdit();

        public PictureEdit()
        {
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += delegate { ApplyProperties(); };
        }

        public RepositoryItemPictureEdit Properties { get { return _properties; } }

        public object EditValue { get { return Image; } set { Image = value as Image; } }

        /// <summary>
        /// ShowMenu is never read in this stub, so no context menu appears. DevExpress's
        /// PictureEdit shows its cut, copy, paste, load and save menu when ShowMenu is true.
        /// </summary>
        void ApplyProperties()
        {
            switch (_properties.SizeMode)
            {
                case PictureSizeMode.Stretch: SizeMode = PictureBoxSizeMode.StretchImage; break;
                case PictureSizeMode.Zoom:
                case PictureSizeMode.Squeeze: SizeMode = PictureBoxSizeMode.Zoom; break;
                default: SizeMode = PictureBoxSizeMode.Normal; break;
            }
            BorderStyle = _properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;
            if (_properties.Appearance.Options.UseBackColor) BackColor = _properties.Appearance.BackColor;
            SetStyle(ControlStyles.Selectable, _properties.AllowFocused);
        }
    }

    /// <summary>The common base of the progress bars; EditValue is the position.</summary>
    public partial class ProgressBarBaseControl : ProgressBar
    {
        public virtual object EditValue { get { return Value; } set { Value = Convert.ToInt32(value); } }
    }

    /// <summary>A progress bar between Properties.Minimum and Maximum; EditValue is the position as a boxed Int32.</summary>
    public partial class ProgressBarControl : ProgressBarBaseControl
    {
        readonly RepositoryItemProgressBar _properties = new RepositoryItemProgressBar();

        public ProgressBarControl()
        {
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += delegate { ApplyProperties(); };
            ApplyProperties();
        }

        public RepositoryItemProgressBar Properties { get { return _properties; } }

        public override object EditValue
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToInt32(value))); }
        }

        /// <summary>
        /// PercentView is never read in this stub, so no text is drawn on the bar. DevExpress's bar
        /// shows the position as a percentage when PercentView is true.
        /// </summary>
        void ApplyProperties()
        {
            int position = Value;
            Minimum = Math.Min(_properties.Minimum, _properties.Maximum);
            Maximum = _properties.Maximum;
            Step = _properties.Step;
            Style = _properties.ProgressViewStyle == ProgressViewStyle.Solid ? ProgressBarStyle.Continuous : ProgressBarStyle.Blocks;
            Value = Math.Max(Minimum, Math.Min(Maximum, position));
        }
    }

    /// <summary>A progress bar that runs without a position, to show that work goes on.</summary>
    public partial class MarqueeProgressBarControl : ProgressBar
    {
        readonly RepositoryItemMarqueeProgressBar _properties = new RepositoryItemMarqueeProgressBar();

        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            _properties.OwnerEdit = this;
        }

        public RepositoryItemMarqueeProgressBar Properties { get { return _properties; } }
    }

    /// <summary>A checked list whose items carry a value, a text and their own enabled state; disabled items keep their check.</summary>
    public partial class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        readonly CheckedListBoxItemCollection _items;
        bool _syncing;

        public CheckedListBoxControl() { _items = new CheckedListBoxItemCollection(this); }

        public new event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;

        public new CheckedListBoxItemCollection Items { get { return _items; } }

        /// <summary>The items that are checked now.</summary>
        public new IEnumerable<CheckedListBoxItem> CheckedItems
        {
            get
            {
                List<CheckedListBoxItem> list = new List<CheckedListBoxItem>();
                foreach (CheckedListBoxItem item in _items)
                    if (item.CheckState == CheckState.Checked) list.Add(item);
                return list;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        internal ListBox.ObjectCollection BaseItems { get { return base.Items; } }

        internal void SetState(int index, CheckState state)
        {
            _syncing = true;
            try { SetItemCheckState(index, state); }
            finally { _syncing = false; }
        }

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (_syncing || ice.Index < 0 || ice.Index >= base.Items.Count) return;
            CheckedListBoxItem item = (CheckedListBoxItem)base.Items[ice.Index];
            if (!item.Enabled)
            {
                ice.NewValue = ice.CurrentValue;
                return;
            }
            item.CheckState = ice.NewValue;
            if (ItemCheck != null) ItemCheck(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= base.Items.Count || ((CheckedListBoxItem)base.Items[e.Index]).Enabled) return;
            int box = e.Bounds.Height;
            Rectangle text = new Rectangle(e.Bounds.X + box, e.Bounds.Y, e.Bounds.Width - box, e.Bounds.Height);
            using (SolidBrush back = new SolidBrush(BackColor)) e.Graphics.FillRectangle(back, text);
            TextRenderer.DrawText(e.Graphics, base.Items[e.Index].ToString(), Font, text, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }

    public partial class CheckedListBoxItemCollection : IEnumerable<CheckedListBoxItem>
    {
        readonly CheckedListBoxControl _owner;

        internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { _owner = owner; }

        public int Count { get { return _owner.BaseItems.Count; } }

        public CheckedListBoxItem this[int index] { get { return (CheckedListBoxItem)_owner.BaseItems[index]; } }

        public int Add(object value, string description, CheckState checkState, bool enabled)
        {
            int index = _owner.BaseItems.Add(new CheckedListBoxItem(value, description, checkState, enabled));
            _owner.SetState(index, checkState);
            return index;
        }

        public void Clear() { _owner.BaseItems.Clear(); }

        public IEnumerator<CheckedListBoxItem> GetEnumerator()
        {
            foreach (object o in _owner.BaseItems) yield return (CheckedListBoxItem)o;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
