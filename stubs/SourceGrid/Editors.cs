// Stand-in for SourceGrid 4's editors (SourceGrid.Cells.Editors) and DevAge's DevAgeComboBox,
// written from the callers listed in Grid.cs. An editor says whether and when a cell may be changed
// (EnableEdit, EditableMode) and, for text and lists, shows its control over the cell while editing.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace SourceGrid.Cells.Editors
{
    /// <summary>
    /// The editor of a cell whose values are of ValueType. This base has no control of its own: a
    /// bool editor on a check box cell lets clicks change the value.
    /// </summary>
    public class EditorBase
    {
        private bool _hooked;

        public EditorBase(Type type)
        {
            ValueType = type ?? typeof(object);
            EnableEdit = true;
            EditableMode = EditableMode.DoubleClick | EditableMode.F2Key | EditableMode.AnyKey;
        }

        public Type ValueType { get; }

        /// <summary>False makes the cell read-only.</summary>
        public bool EnableEdit { get; set; }

        public EditableMode EditableMode { get; set; }

        /// <summary>The control shown over the cell while editing, or null.</summary>
        internal virtual Control EditControl => null;

        internal virtual void SetEditValue(object value, string typed)
        {
        }

        internal virtual bool TryGetEditValue(out object value)
        {
            value = null;
            return false;
        }

        /// <summary>Wires the edit control to the grid once: Enter commits, Escape cancels, leaving commits.</summary>
        internal void Hook(Grid grid)
        {
            if (_hooked) return;
            _hooked = true;
            Control control = EditControl;
            control.KeyDown += (s, e) =>
            {
                if (!grid.IsEditing(control)) return;
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) { grid.EndEdit(true); e.Handled = true; }
                else if (e.KeyCode == Keys.Escape) { grid.EndEdit(false); e.Handled = true; }
            };
            control.Leave += (s, e) => { if (grid.IsEditing(control)) grid.EndEdit(true); };
            HookMore(grid, control);
        }

        protected virtual void HookMore(Grid grid, Control control)
        {
        }

        /// <summary>Turns edited text or an item into ValueType; empty text is no value for other types than string.</summary>
        protected object ConvertToValueType(object value)
        {
            if (value == null || ValueType.IsInstanceOfType(value)) return value;
            if (value is string text && text.Length == 0) return ValueType == typeof(string) ? text : null;
            TypeConverter converter = TypeDescriptor.GetConverter(ValueType);
            if (converter.CanConvertFrom(value.GetType())) return converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
            return Convert.ChangeType(value, ValueType, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>Free text typed into a text box over the cell.</summary>
    public class TextBox : EditorBase
    {
        private System.Windows.Forms.TextBox _control;

        public TextBox(Type type) : base(type)
        {
        }

        internal override Control EditControl => _control ?? (_control = new System.Windows.Forms.TextBox { BorderStyle = BorderStyle.FixedSingle, Visible = false });

        internal override void SetEditValue(object value, string typed)
        {
            System.Windows.Forms.TextBox box = (System.Windows.Forms.TextBox)EditControl;
            if (typed != null)
            {
                box.Text = typed;
                box.SelectionStart = box.Text.Length;
            }
            else
            {
                box.Text = value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
                box.SelectAll();
            }
        }

        internal override bool TryGetEditValue(out object value)
        {
            try
            {
                value = ConvertToValueType(((System.Windows.Forms.TextBox)EditControl).Text);
                return true;
            }
            catch (Exception)
            {
                // Text that does not convert leaves the cell as it was.
                value = null;
                return false;
            }
        }
    }

    /// <summary>A choice from a drop-down list over the cell; the list comes from standard values or a data source.</summary>
    public class ComboBox : EditorBase
    {
        private DevAge.Windows.Forms.DevAgeComboBox _control;

        public ComboBox(Type type) : base(type)
        {
        }

        /// <summary>The list holds standardValues; exclusive allows only those (no free text).</summary>
        public ComboBox(Type type, ICollection standardValues, bool exclusive) : base(type)
        {
            if (standardValues != null)
                foreach (object item in standardValues) Control.Items.Add(item);
            Control.DropDownStyle = exclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        public DevAge.Windows.Forms.DevAgeComboBox Control => _control ?? (_control = new DevAge.Windows.Forms.DevAgeComboBox { Visible = false });

        internal override Control EditControl => Control;

        private bool Bound => Control.DataSource != null && !string.IsNullOrEmpty(Control.ValueMember);

        internal override void SetEditValue(object value, string typed)
        {
            // Nothing is chosen for an empty cell, so opening the list does not count as a choice.
            if (value == null) return;
            if (Bound)
            {
                if (!Equals(Control.SelectedValue, value)) Control.SelectedValue = value;
                return;
            }
            int index = Control.FindStringExact(Convert.ToString(value, CultureInfo.CurrentCulture));
            if (index >= 0 && index != Control.SelectedIndex) Control.SelectedIndex = index;
            else if (index < 0 && Control.DropDownStyle != ComboBoxStyle.DropDownList) Control.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal override bool TryGetEditValue(out object value)
        {
            try
            {
                if (Bound) value = Control.SelectedValue;
                else if (Control.SelectedIndex >= 0) value = ConvertToValueType(Control.SelectedItem?.ToString());
                else if (Control.DropDownStyle != ComboBoxStyle.DropDownList) value = ConvertToValueType(Control.Text);
                else { value = null; return false; }
                return true;
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
        }

        /// <summary>Picking an item from the list commits it.</summary>
        protected override void HookMore(Grid grid, Control control)
        {
            Control.SelectionChangeCommitted += (s, e) =>
            {
                if (grid.IsEditing(control) && grid.IsHandleCreated)
                    grid.BeginInvoke((Action)(() => { if (grid.IsEditing(control)) grid.EndEdit(true); }));
            };
        }
    }
}

namespace DevAge.Windows.Forms
{
    /// <summary>The combo box of SourceGrid's combo box editor; callers use it as a plain ComboBox.</summary>
    public class DevAgeComboBox : ComboBox
    {
    }
}
