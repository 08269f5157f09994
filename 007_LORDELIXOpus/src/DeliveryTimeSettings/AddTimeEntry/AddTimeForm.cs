using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LORDELIX.Opus.DeliveryTimeSettings.tabControls;

namespace LORDELIX.Opus.DeliveryTimeSettings.AddTimeEntry
{
    /// <summary>
    /// Asks for a name (program or country), a delivery time and its unit (DeliverytimeModel.TypeNames:
    /// 1 day, 2 week, 3 month). OK is only accepted with a name, a time and a unit.
    /// </summary>
    public class AddTimeForm : Form
    {
        protected TableLayoutPanel tableLayoutPanel1;
        private TextBox tbName;
        private NumericTextBox tbTime;
        private ComboBox cbType;
        private Button btOk;
        private Button btCancel;

        public AddTimeForm(string caption)
        {
            InitializeComponent(caption);
        }

        public AddTimeForm(string name, int time, int type, string caption)
            : this(name, time, type, false, caption)
        {
        }

        /// <summary>
        /// With lockName the name is shown but cannot be changed.
        /// </summary>
        public AddTimeForm(string name, int time, int type, bool lockName, string caption)
            : this(caption)
        {
            tbName.Text = name;
            tbName.ReadOnly = lockName;
            tbTime.Text = time.ToString();
            cbType.SelectedValue = type;
        }

        public string ValueName { get { return tbName.Text.Trim(); } }
        public int Time { get { return tbTime.IntValue; } }
        public int Type { get { return Convert.ToInt32(cbType.SelectedValue); } }

        private void InitializeComponent(string caption)
        {
            DeliverytimeModel model = DeliverytimeModel.Instanz();
            tableLayoutPanel1 = new TableLayoutPanel();
            tbName = new TextBox();
            tbTime = new NumericTextBox();
            cbType = new ComboBox();
            btOk = new Button();
            btCancel = new Button();

            tableLayoutPanel1.ColumnCount = 2;
            // Docked at the top and sized to its rows, so no row is stretched and each label stays beside its field.
            tableLayoutPanel1.Dock = DockStyle.Top;
            tableLayoutPanel1.AutoSize = true;
            AddRow(caption, tbName);
            AddRow(model.GetText("deliverytime"), tbTime);
            AddRow("", cbType);

            // Key 0 is "no unit" and is not offered.
            List<KeyValuePair<int, string>> types = new List<KeyValuePair<int, string>>();
            foreach (KeyValuePair<int, string> t in model.TypeNames)
            {
                if (t.Key != 0)
                    types.Add(t);
            }
            cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            // Its own binding context binds the list at once, so a unit can be chosen before the form shows.
            cbType.BindingContext = new BindingContext();
            cbType.DisplayMember = "Value";
            cbType.ValueMember = "Key";
            cbType.DataSource = types;

            btOk.Text = "OK";
            btOk.Click += new EventHandler(btOk_Click);
            btCancel.Text = model.GetText("reset_t");
            btCancel.AutoSize = true;
            btCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 35;
            buttons.Controls.Add(btCancel);
            buttons.Controls.Add(btOk);

            Text = model.GetText("deliverytime");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            AcceptButton = btOk;
            CancelButton = btCancel;
            ClientSize = new System.Drawing.Size(360, 200);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(buttons);
        }

        protected void AddRow(string label, Control control)
        {
            Label l = new Label();
            l.Text = label;
            l.AutoSize = true;
            l.Anchor = AnchorStyles.Left;
            control.Dock = DockStyle.Fill;
            tableLayoutPanel1.RowCount++;
            tableLayoutPanel1.Controls.Add(l, 0, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(control, 1, tableLayoutPanel1.RowCount - 1);
        }

        /// <summary>
        /// Checks the input of this form; subclasses add their own fields.
        /// </summary>
        protected virtual bool InputComplete()
        {
            return ValueName.Length > 0 && tbTime.Text.Length > 0 && cbType.SelectedValue != null;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            if (!InputComplete())
            {
                MessageBox.Show(this, DeliverytimeModel.Instanz().GetText("enterdeliverytime"), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
