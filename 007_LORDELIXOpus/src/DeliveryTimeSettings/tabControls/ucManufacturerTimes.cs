/*
 * A WinForms user control for editing one manufacturer's delivery time and type, and a grid of
 * per-program delivery times. It fills its combo boxes and grid from the static events of
 * DeliverytimeModel, and reads texts and manufacturer data from the singleton returned by
 * Instanz(). User edits are not written into the model. They are raised as this class's static
 * events or passed to _controller to add programs or load them from a folder. The model
 * subscriptions made in the constructor are removed in Dispose.
 */
using LORDELIX.Opus.DeliveryTimeObjects;
using LORDELIX.Opus.DeliveryTimeSettings.AddTimeEntry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LORDELIX.Opus.DeliveryTimeSettings.tabControls
{
    /// <summary>
    /// The four events declared below are static, so subscribers receive raises from every instance
    /// of this control, independent of any single instance's lifetime.
    /// </summary>
    public class ucManufacturerTimes : BasisTabControl
    {
        #region Felder

        #endregion Felder

        #region Konstruktoren

        public ucManufacturerTimes()
        {
            InitializeComponent();

            // Attaches the base class handler tabControl_Load, which Dispose detaches.
            // InitializeComponent separately wires ucManufacturerTimes_Load, so both run when the
            // control loads.
            base.Load += tabControl_Load;

            // Placeholder shown in silver until clicked. The Click and Leave handlers rebuild and
            // compare this same literal, so every copy must stay identical.
            string manuTime = "";
            {
                manuTime = "[Please enter delivery time]";
            }

            this.tbManufacturerDeliverytime.ForeColor = Color.Silver;
            this.tbManufacturerDeliverytime.Text = manuTime;

            // These model events are static, so each subscription keeps this control reachable
            // until Dispose removes it.
            DeliverytimeModel.AvailableManufacturersChange += this.DeliverytimeModel_AvailableManufacturersChange;
            DeliverytimeModel.ProgramChange += this.DeliverytimeModel_ProgramChange;
            DeliverytimeModel.CurrentManufacturerChange += this.DeliverytimeModel_CurrentManufacturerChange;
            DeliverytimeModel.TypeChange += this.DeliverytimeModel_TypeChange;

            // Binds type names now if the singleton already has them, otherwise the combo waits
            // for TypeChange. A dictionary bound through a BindingSource yields KeyValuePair
            // items, which is why the members are "Key" and "Value".
            var m = DeliverytimeModel.Instanz();
            if (m != null && m.TypeNames != null)
            {
                var b = new BindingSource();
                b.DataSource = m.TypeNames;
                b.DataMember = null;

                this.cbDeliverytimeType.DataSource = b;
                this.SetManufacturerDisplayMember();
                this.SetTypenameDisplayMember();
            }
        }

        #endregion Konstruktoren

        public delegate void ManufacturerChangeHandler(int manuID);

        /// <summary>
        /// Raised with the selected manufacturer's ID, or 0 when nothing is selected or the value
        /// does not parse as an int.
        /// </summary>
        public static event ManufacturerChangeHandler ManufacturerChange;

        public static event ProgramChangeHandler ProgramChange;

        /// <summary>
        /// Carries the grid row index plus the values confirmed in the edit dialog.
        /// </summary>
        public delegate void ProgramChangeHandler(int index, string program, int time, int type);

        public static event ManufacturerTimeChangeHandler ManufacturerTimeChange;

        /// <summary>
        /// Raised on Leave, on Enter and on a type change, each time with the parsed box text and
        /// selected type.
        /// </summary>
        public delegate void ManufacturerTimeChangeHandler(int time, int type);

        /// <summary>
        /// Carries the index of the selected grid row before any reselection changes which row is
        /// selected.
        /// </summary>
        public delegate void ProgramTimeRemoveHandler(int index);

        public static event ProgramTimeRemoveHandler ProgramTimeRemove;

        #region Methoden

        private void DeliverytimeModel_TypeChange(Dictionary<int, string> types)
        {
            // Unbinding first means a null dictionary leaves the combo without a data source, not
            // with stale entries.
            this.cbDeliverytimeType.DataSource = null;
            if (types != null)
            {
                var b = new BindingSource();
                b.DataSource = types;
                b.DataMember = null;

                this.cbDeliverytimeType.DataSource = b;
                this.SetTypenameDisplayMember();
            }
        }

        /// <summary>
        /// Assigning SelectedValue can raise the combos' SelectedIndexChanged handlers, which in
        /// turn raise ManufacturerChange and ManufacturerTimeChange. The text is written without
        /// changing ForeColor.
        /// </summary>
        private void DeliverytimeModel_CurrentManufacturerChange(int currentManufacturer, int time, int type)
        {
            this.cbManufacturer.SelectedValue = currentManufacturer;
            this.tbManufacturerDeliverytime.Text = time.ToString();
            this.cbDeliverytimeType.SelectedValue = type;
        }

        private void DeliverytimeModel_ProgramChange(DeliveryTimeList<ProgramData> programs)
        {
            // An empty list triggers a prompt to load programs. Only Yes followed by OK in the
            // folder dialog hands the path to _controller.InitializePrograms. Any other answer
            // clears the grid.
            if (programs.Count() <= 0)
            {
                if (MessageBox.Show(DeliverytimeModel.Instanz().GetText("wantLoadPrograms"), DeliverytimeModel.Instanz().GetText("ProgramCreate"), MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    var m = new FolderBrowserDialog();
                    m.Description = DeliverytimeModel.Instanz().GetText("selectManufacturer");

                    if (m.ShowDialog().Equals(DialogResult.OK))
                    {
                        _controller.InitializePrograms(m.SelectedPath);
                    }
                    else
                    {
                        this.dgvPrograms.DataList(null);
                    }
                }
                else
                {
                    this.dgvPrograms.DataList(null);
                }
            }
            else
            {
                this.dgvPrograms.DataList(programs);
            }

            // Headers depend on column order: 0 is program, 1 is delivery time, and 2 is left
            // blank. With two or fewer columns, the headers stay as DataList generated them.
            if (this.dgvPrograms.Columns.Count > 2)
            {
                this.dgvPrograms.Columns[0].HeaderText = DeliverytimeModel.Instanz().GetText("program");
                this.dgvPrograms.Columns[1].HeaderText = DeliverytimeModel.Instanz().GetText("deliverytime");
                this.dgvPrograms.Columns[2].HeaderText = "";
            }
        }

        private void SetTypenameDisplayMember()
        {
            this.cbDeliverytimeType.ValueMember = "Key";
            this.cbDeliverytimeType.DisplayMember = "Value";
        }

        private void DeliverytimeModel_AvailableManufacturersChange(Dictionary<int, string> manufacturers)
        {
            if (manufacturers != null)
            {
                var b = new BindingSource();
                b.DataSource = manufacturers;
                b.DataMember = null;
                // Copies the old list position, so a refresh keeps the same index, not the same
                // key. Example: position 3 stays 3 even if a new manufacturer is inserted before
                // it. The cast holds because this class only ever assigns BindingSources here.
                if (this.cbManufacturer.DataSource != null)
                {
                    b.Position = ((BindingSource)this.cbManufacturer.DataSource).Position;
                }

                this.cbManufacturer.DataSource = b;
            }

            // Runs even for a null dictionary, leaving the existing binding untouched.
            this.SetManufacturerDisplayMember();
        }

        private void SetManufacturerDisplayMember()
        {
            // Fills each member only when it is empty, so repeated calls never overwrite a member
            // that is already set.
            if (string.IsNullOrEmpty(this.cbManufacturer.DisplayMember))
            {
                this.cbManufacturer.DisplayMember = "Value";
            }
            if (string.IsNullOrEmpty(this.cbManufacturer.ValueMember))
            {
                this.cbManufacturer.ValueMember = "Key";
            }
        }

        private void tbManufacturerDeliverytime_Click(object sender, EventArgs e)
        {
            string manuTime = "";
            {
                manuTime = "[Please enter delivery time]";
            }
            // Clears only the placeholder, so clicking into a real value keeps it. Focus by
            // keyboard does not clear it.
            if (this.tbManufacturerDeliverytime.Text.Equals(manuTime))
            {
                this.tbManufacturerDeliverytime.ForeColor = Color.Black;
                this.tbManufacturerDeliverytime.Text = "";
            }
        }

        private void tbManufacturerDeliverytime_Leave(object sender, EventArgs e)
        {
            // An empty box gets the placeholder back and the event still fires. Parsing the
            // placeholder fails, so time is 0, giving ManufacturerTimeChange(0, type).
            if (string.IsNullOrEmpty(this.tbManufacturerDeliverytime.Text))
            {
                string manuTime = "";
                {
                    manuTime = "[Please enter delivery time]";
                }

                this.tbManufacturerDeliverytime.ForeColor = Color.Silver;
                this.tbManufacturerDeliverytime.Text = manuTime;
                if (ManufacturerTimeChange != null)
                {
                    int time = 0;
                    int type = 0;
                    int.TryParse(this.tbManufacturerDeliverytime.Text, out time);
                    if (this.cbDeliverytimeType.SelectedValue != null)
                    {
                        // SelectedValue is the bound Key; with no selection, type stays 0.
                        var s = (this.cbDeliverytimeType.SelectedValue.ToString());
                        int.TryParse(s, out type);
                    }

                    ManufacturerTimeChange(time, type);
                }
            }
            else
            {
                if (ManufacturerTimeChange != null)
                {
                    int time = 0;
                    int type = 0;
                    // Unparsable text gives time 0. Example: text "14" with type key 2 selected
                    // raises (14, 2).
                    int.TryParse(this.tbManufacturerDeliverytime.Text, out time);
                    if (this.cbDeliverytimeType.SelectedValue != null)
                    {
                        var s = (this.cbDeliverytimeType.SelectedValue.ToString());
                        int.TryParse(s, out type);
                    }

                    ManufacturerTimeChange(time, type);
                }
            }
        }

        private void cbManufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            int manuID = 0;
            if (this.cbManufacturer.SelectedValue != null)
            {
                int.TryParse(this.cbManufacturer.SelectedValue.ToString(), out manuID);
            }
            // ManufacturerChange fires before the fields are refreshed below.
            if (ManufacturerChange != null)
            {
                ManufacturerChange(manuID);
            }

            {
                // The first entry with a matching ID wins. With no match, the box keeps its
                // previous text and colour.
                foreach (var manu in DeliverytimeModel.Instanz().ListManufacturerData)
                {
                    if (manu.ID.Equals(manuID))
                    {
                        this.tbManufacturerDeliverytime.ForeColor = Color.Black;
                        // The time is written before the type, so the ManufacturerTimeChange
                        // raised by the type combo's handler sees the new time.
                        this.tbManufacturerDeliverytime.Text = manu.DeliveryTime.ToString();
                        this.cbDeliverytimeType.SelectedValue = manu.Type_DeliveryTime;
                        this.cbDeliverytimeType.SelectedText = this.cbDeliverytimeType.Text;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Will be executed when the button "add" is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btAdd_Click(object sender, EventArgs e)
        {
            // Only an OK result reaches _controller.AddProgram. This handler does not update the
            // grid itself.
            using (var t = new AddTimeForm(DeliverytimeModel.Instanz().GetText("program")))
            {
                DialogResult dr = t.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    string pName = t.ValueName;
                    int pTime = t.Time;
                    int pType = t.Type;

                    _controller.AddProgram(pName, pTime, pType);
                }
            }
        }

        /// <summary>
        /// Wird ausgeführt, wenn im DataGridView der Programme auf eine Zelle doppelt geklickt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvPrograms_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the column header arrive with RowIndex -1.
            if (e.RowIndex < 0)
            {
                return;
            }

            var dr = this.dgvPrograms.Rows[e.RowIndex];
            try
            {
                // Needs columns named exactly "Program", "DeliveryTime" and "Type_DeliveryTime". A
                // missing column or a null program name throws, and the empty catch then ends the
                // handler silently.
                var pNameO = dr.Cells["Program"].Value;
                var pDelTimeO = dr.Cells["DeliveryTime"].Value;
                var pDelTypeO = dr.Cells["Type_DeliveryTime"].Value;
                string pName = pNameO.ToString();
                int pDelTime = Convert.ToInt32(pDelTimeO);
                int pDelType = Convert.ToInt32(pDelTypeO);
                using (var t = new AddTimeForm(pName, pDelTime, pDelType, DeliverytimeModel.Instanz().GetText("program")))
                {
                    DialogResult dr2 = t.ShowDialog();
                    if (dr2 == DialogResult.OK)
                    {
                        pName = t.ValueName;
                        pDelTime = t.Time;
                        pDelType = t.Type;

                        if (ProgramChange != null)
                        {
                            // Passes the grid row index, so the receiver must map that row to its
                            // own list position.
                            ProgramChange(e.RowIndex, pName, pDelTime, pDelType);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        private void tbManufacturerDeliverytime_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the same values as Leave, but without restoring the placeholder.
            if (e.KeyCode.Equals(Keys.Enter))
            {
                if (ManufacturerTimeChange != null)
                {
                    int time = 0;
                    int type = 0;
                    int.TryParse(this.tbManufacturerDeliverytime.Text, out time);
                    if (this.cbDeliverytimeType.SelectedValue != null)
                    {
                        var s = (this.cbDeliverytimeType.SelectedValue.ToString());
                        int.TryParse(s, out type);
                    }

                    ManufacturerTimeChange(time, type);
                }
            }
        }

        /// <summary>
        /// May also run when the combo is rebound to a new data source, raising
        /// ManufacturerTimeChange with whatever the box holds.
        /// </summary>
        private void cbDeliverytimeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ManufacturerTimeChange != null)
            {
                int time = 0;
                int type = 0;
                int.TryParse(this.tbManufacturerDeliverytime.Text, out time);
                if (this.cbDeliverytimeType.SelectedValue != null)
                {
                    var s = (this.cbDeliverytimeType.SelectedValue.ToString());
                    int.TryParse(s, out type);
                }

                ManufacturerTimeChange(time, type);
            }
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so rows[0] is the only selected row.
            var rows = this.dgvPrograms.SelectedRows;
            if (rows.Count > 0)
            {
                int Index = rows[0].Index;
                // Moves the selection up one row before raising removal with the original index.
                // Example: removing row 3 selects row 2, then raises ProgramTimeRemove(3). Row 0
                // keeps its selection.
                if (Index > 0)
                {
                    this.dgvPrograms.Rows[Index - 1].Selected = true;
                }

                if (ProgramTimeRemove != null)
                {
                    ProgramTimeRemove(Index);
                }
            }
        }

        private void ucManufacturerTimes_Load(object sender, EventArgs e)
        {
            this.btAdd.Text = DeliverytimeModel.Instanz().GetText("add");
            this.btRemove.Text = DeliverytimeModel.Instanz().GetText("delete");
            // The label joins the localized "deliverytime" and "manufacturer_t" texts with a
            // single space.
            this.lblDeliveryTime.Text = string.Format("{0} {1}", DeliverytimeModel.Instanz().GetText("deliverytime"), DeliverytimeModel.Instanz().GetText("manufacturer_t"));
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The static model events are detached whether or not disposing is true. Without this,
            // a disposed control would still receive them.
            base.Load -= this.tabControl_Load;
            DeliverytimeModel.AvailableManufacturersChange -= this.DeliverytimeModel_AvailableManufacturersChange;
            DeliverytimeModel.ProgramChange -= this.DeliverytimeModel_ProgramChange;
            DeliverytimeModel.CurrentManufacturerChange -= this.DeliverytimeModel_CurrentManufacturerChange;
            DeliverytimeModel.TypeChange -= this.DeliverytimeModel_TypeChange;
            base.Dispose(disposing);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox cbManufacturer;
        private System.Windows.Forms.Label lblDeliveryTime;
        private System.Windows.Forms.ComboBox cbDeliverytimeType;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btAdd;
        /// <summary>
        /// AllowSpace is false, and the handlers still use TryParse, so text that is not a number
        /// becomes 0.
        /// </summary>
        private NumericTextBox tbManufacturerDeliverytime;
        private DTGridView dgvPrograms;

        /// <summary>
        /// Row 0 holds the manufacturer combo, label, time box and type combo; row 1 holds the grid
        /// across all five columns; row 2 holds the add and remove buttons. The type combo's
        /// design-time items apply only until a data source is bound.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btRemove = new System.Windows.Forms.Button();
            this.cbManufacturer = new System.Windows.Forms.ComboBox();
            this.lblDeliveryTime = new System.Windows.Forms.Label();
            this.btAdd = new System.Windows.Forms.Button();
            this.cbDeliverytimeType = new System.Windows.Forms.ComboBox();
            this.tbManufacturerDeliverytime = new LORDELIX.Opus.DeliveryTimeSettings.tabControls.NumericTextBox();
            this.dgvPrograms = new LORDELIX.Opus.DeliveryTimeSettings.tabControls.DTGridView();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPrograms)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22.93578F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 77.06422F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 213F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 206F));
            this.tableLayoutPanel1.Controls.Add(this.btRemove, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbManufacturer, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblDeliveryTime, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btAdd, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbDeliverytimeType, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbManufacturerDeliverytime, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgvPrograms, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(928, 506);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // btRemove
            // 
            this.btRemove.Location = new System.Drawing.Point(85, 477);
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new System.Drawing.Size(90, 20);
            this.btRemove.TabIndex = 6;
            this.btRemove.Text = "[Remove]";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // cbManufacturer
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cbManufacturer, 2);
            this.cbManufacturer.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbManufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbManufacturer.FormattingEnabled = true;
            this.cbManufacturer.Location = new System.Drawing.Point(3, 3);
            this.cbManufacturer.Name = "cbManufacturer";
            this.cbManufacturer.Size = new System.Drawing.Size(244, 21);
            this.cbManufacturer.TabIndex = 0;
            this.cbManufacturer.SelectedIndexChanged += new System.EventHandler(this.cbManufacturer_SelectedIndexChanged);
            // 
            // lblDeliveryTime
            // 
            this.lblDeliveryTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDeliveryTime.AutoSize = true;
            this.lblDeliveryTime.Location = new System.Drawing.Point(363, 6);
            this.lblDeliveryTime.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.lblDeliveryTime.Name = "lblDeliveryTime";
            this.lblDeliveryTime.Size = new System.Drawing.Size(142, 13);
            this.lblDeliveryTime.TabIndex = 3;
            this.lblDeliveryTime.Text = "[Manufacturer Deliverytime] :";
            // 
            // btAdd
            // 
            this.btAdd.Location = new System.Drawing.Point(3, 477);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(76, 20);
            this.btAdd.TabIndex = 5;
            this.btAdd.Text = "[add]";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // cbDeliverytimeType
            // 
            this.cbDeliverytimeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDeliverytimeType.FormattingEnabled = true;
            this.cbDeliverytimeType.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.cbDeliverytimeType.Location = new System.Drawing.Point(724, 3);
            this.cbDeliverytimeType.Name = "cbDeliverytimeType";
            this.cbDeliverytimeType.Size = new System.Drawing.Size(112, 21);
            this.cbDeliverytimeType.TabIndex = 4;
            this.cbDeliverytimeType.SelectedIndexChanged += new System.EventHandler(this.cbDeliverytimeType_SelectedIndexChanged);
            // 
            // tbManufacturerDeliverytime
            // 
            this.tbManufacturerDeliverytime.AllowSpace = false;
            this.tbManufacturerDeliverytime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbManufacturerDeliverytime.Location = new System.Drawing.Point(511, 3);
            this.tbManufacturerDeliverytime.Name = "tbManufacturerDeliverytime";
            this.tbManufacturerDeliverytime.Size = new System.Drawing.Size(207, 20);
            this.tbManufacturerDeliverytime.TabIndex = 7;
            this.tbManufacturerDeliverytime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbManufacturerDeliverytime.Click += new System.EventHandler(this.tbManufacturerDeliverytime_Click);
            this.tbManufacturerDeliverytime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbManufacturerDeliverytime_KeyDown);
            this.tbManufacturerDeliverytime.Leave += new System.EventHandler(this.tbManufacturerDeliverytime_Leave);
            // 
            // dgvPrograms
            // 
            this.dgvPrograms.AllowUserToAddRows = false;
            this.dgvPrograms.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            this.dgvPrograms.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvPrograms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvPrograms.BackgroundColor = System.Drawing.Color.White;
            this.dgvPrograms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tableLayoutPanel1.SetColumnSpan(this.dgvPrograms, 5);
            this.dgvPrograms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPrograms.Location = new System.Drawing.Point(3, 33);
            this.dgvPrograms.MultiSelect = false;
            this.dgvPrograms.Name = "dgvPrograms";
            this.dgvPrograms.ReadOnly = true;
            this.dgvPrograms.RowHeadersVisible = false;
            this.dgvPrograms.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Empty;
            this.dgvPrograms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPrograms.Size = new System.Drawing.Size(922, 438);
            this.dgvPrograms.TabIndex = 8;
            this.dgvPrograms.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPrograms_CellDoubleClick);
            // 
            // ucManufacturerTimes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucManufacturerTimes";
            this.Size = new System.Drawing.Size(928, 506);
            this.Load += new System.EventHandler(this.ucManufacturerTimes_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPrograms)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Methoden
    }
}
