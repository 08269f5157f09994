/*
 * A user control that shows per-country delivery times for one manufacturer, with a manufacturer
 * picker above a country grid. It is kept in step with DeliverytimeModel through that model's
 * static events: the model pushes the available manufacturers, the current manufacturer and the
 * country list, and the control rebinds the combo box or the grid. User actions travel back out
 * through this class's own static events. Picking a manufacturer raises ManufacturerChange, and
 * confirming the edit dialog after a double-click raises CountryChange. Because these events are
 * static, every subscriber hears every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LORDELIX.Opus.DeliveryTimeObjects;


namespace LORDELIX.Opus.DeliveryTimeSettings.tabControls
{
    public class ucCountryTimes : BasisTabControl
    {
        /// <summary>
        /// Delegate zum ändern des Manufacturers
        /// </summary>
        /// <param name="manuID"></param>
        public delegate void ManufacturerChangeHandler(int manuID);

        /// <summary>zum ändern des Manufacturers.
        /// </summary>
        public static event ManufacturerChangeHandler ManufacturerChange;

        /// <summary>
        /// Delegate zum ändern der Country Lieferzeiten
        /// </summary>
        /// <param name="index"></param>
        /// <param name="country"></param>
        /// <param name="time"></param>
        /// <param name="type"></param>
        public delegate void CountryChangeHandler(int index, string country, int time, int type);

        /// <summary>Ändern der Country Lieferzeiten
        /// </summary>
        public static event CountryChangeHandler CountryChange;


        // Fields...
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox cbManufacturer;
        private System.Windows.Forms.BindingSource dataChangeHandlerBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        /// <summary>
        /// The grid is read-only, so the double-click dialog is the only way a row's values are
        /// edited.
        /// </summary>
        private DTGridView dgvCountrys;

        /// <summary>Initialisieren der Komponente für die Anzeige der Ländereinstellungen
        /// </summary>
        public ucCountryTimes()
        {
            InitializeComponent();

            // This handler is removed again in Dispose.
            this.Load += new System.EventHandler(this.tabControl_Load);

            // The model's events are static and keep a reference to this control. Dispose must
            // unsubscribe these three handlers, or a disposed control would stay reachable and
            // keep receiving updates.
            DeliverytimeModel.CountryChange += new DeliverytimeModel.CountryChangeHandler(DeliverytimeController_CountryChange);
            DeliverytimeModel.AvailableManufacturersChange += new DeliverytimeModel.AvailableManufacturersChangeHandler(DeliverytimeModel_AvailableManufacturersChange);
            DeliverytimeModel.CurrentManufacturerChange += new DeliverytimeModel.CurrentManufacturerChangeHandler(DeliverytimeModel_CurrentManufacturerChange);

            // This is set before any data source exists, so the first bound dictionary already
            // shows each entry's Value and uses its Key as the selected value.
            SetDisplayMember();
        }

        private void DeliverytimeModel_CurrentManufacturerChange(int currentManufacturer, int time, int type)
        {
            // This selects the entry whose Key equals the id. If the index actually changes,
            // SelectedIndexChanged fires and ManufacturerChange is raised with the same id.
            cbManufacturer.SelectedValue = currentManufacturer;
        }

        private void DeliverytimeModel_AvailableManufacturersChange(Dictionary<int, string> manufacturers)
        {
            if (manufacturers != null)
            {
                // A fresh BindingSource wraps the dictionary, so each entry is exposed as a
                // KeyValuePair with Key and Value properties.
                BindingSource bs = new BindingSource();
                bs.DataSource = manufacturers;
                bs.DataMember = null;
                // The previous list position is carried over, so the selection stays at the same
                // index. For example, if the third entry was selected, the refreshed list starts
                // at position 2.
                if (cbManufacturer.DataSource != null)
                {
                    bs.Position = ((BindingSource)cbManufacturer.DataSource).Position;
                }
                cbManufacturer.DataSource = bs;
            }

            // This runs even when the list is null, so the Key and Value mapping is always in
            // place.
            SetDisplayMember();
        }

        private void SetDisplayMember()
        {
            if (String.IsNullOrEmpty(cbManufacturer.DisplayMember))
            {
                cbManufacturer.DisplayMember = "Value";
            }
            if (String.IsNullOrEmpty(cbManufacturer.ValueMember))
            {
                cbManufacturer.ValueMember = "Key";
            }
        }

        // Methods...

        /// <summary>DeliverytimeController benachtetigt, Daten wurden geändert
        /// </summary>
        /// <param name="countryList"></param>
        private void DeliverytimeController_CountryChange(DeliveryTimeList<CountryData> countryList)
        {
            // The model's country list is handed to the grid, which builds its columns from it.
            dgvCountrys.DataList(countryList);

            // Headers are set only when the grid has at least three columns. The first two get
            // localized texts and the third is left blank.
            if (dgvCountrys.Columns.Count > 2)
            {
                dgvCountrys.Columns[0].HeaderText = DeliverytimeModel.Instanz().GetText("country_t");
                dgvCountrys.Columns[1].HeaderText = DeliverytimeModel.Instanz().GetText("deliverytime");
                dgvCountrys.Columns[2].HeaderText = "";
            }
        }


        /// <summary>Spalte geändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgCountryDeliveryTime_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
        }

        private void LastColumnComboSelectionChanged(object sender, EventArgs e)
        {
        }

        private void cbManufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ManufacturerChange != null)
            {
                // If SelectedValue is null or not an integer, TryParse fails and selected stays 0.
                // For example, null becomes the empty string through Convert.ToString and yields
                // 0, which is then raised as the manufacturer id.
                int selected = 0;

                Int32.TryParse(Convert.ToString(cbManufacturer.SelectedValue), out selected);

                ManufacturerChange(selected);
            }
        }

        /// <summary>Doppelklick in der Country Lieferzeiten-Tabelle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvCountrys_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on a column header reports RowIndex -1, so it opens no dialog.
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridViewRow row = dgvCountrys.Rows[e.RowIndex];

            try
            {
                // The cells are read by column name, so the grid's column names must be exactly
                // Land, DeliveryTime and Type_DeliveryTime. If a name is missing or Land is null,
                // the exception is caught below and the double-click does nothing.
                object value = row.Cells["Land"].Value;
                object zeit = row.Cells["DeliveryTime"].Value;
                object typ = row.Cells["Type_DeliveryTime"].Value;

                string country = value.ToString();
                // Convert.ToInt32 turns a null cell into 0, so an empty time or type opens the
                // dialog with 0.
                int time = Convert.ToInt32(zeit);
                int type = Convert.ToInt32(typ);

                // The dialog is pre-filled with the row's current values and a localized label.
                // The using block disposes it once it closes.
                using (LORDELIX.Opus.DeliveryTimeSettings.AddTimeEntry.AddTimeForm dlg = 
                    new LORDELIX.Opus.DeliveryTimeSettings.AddTimeEntry.AddTimeForm(country, time, type, true, DeliverytimeModel.Instanz().GetText("country_t")))
                {

                    DialogResult dr = dlg.ShowDialog();

                    // Cancelling leaves the row unchanged and raises nothing. On OK, the row index
                    // and the edited values are raised to subscribers.
                    if (dr == DialogResult.OK)
                    {
                        country = Convert.ToString(dlg.ValueName);
                        time = dlg.Time;
                        type = dlg.Type;

                        if (CountryChange != null)
                        {
                            CountryChange(e.RowIndex, country, time, type);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void ucCountryTimes_Load(object sender, EventArgs e)
        {

        }

        #region Dispose

        /// <summary>
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit dispose, not when called
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Unsubscribing runs whatever the disposing flag is. A new delegate with the same
            // target and method removes the one added in the constructor.
            Load -= new System.EventHandler(this.tabControl_Load);

            DeliverytimeModel.CountryChange -= new DeliverytimeModel.CountryChangeHandler(DeliverytimeController_CountryChange);
            DeliverytimeModel.AvailableManufacturersChange -= new DeliverytimeModel.AvailableManufacturersChangeHandler(DeliverytimeModel_AvailableManufacturersChange);
            DeliverytimeModel.CurrentManufacturerChange -= new DeliverytimeModel.CurrentManufacturerChangeHandler(DeliverytimeModel_CurrentManufacturerChange);
            

            base.Dispose(disposing);
        }

        #endregion

        // Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify the contents
        /// of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cbManufacturer = new System.Windows.Forms.ComboBox();
            this.dgvCountrys = new DTGridView();
            this.dataChangeHandlerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCountrys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataChangeHandlerBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.87697F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 86.12303F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.tableLayoutPanel1.Controls.Add(this.cbManufacturer, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgvCountrys, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(859, 415);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // cbManufacturer
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cbManufacturer, 2);
            this.cbManufacturer.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbManufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbManufacturer.FormattingEnabled = true;
            this.cbManufacturer.Location = new System.Drawing.Point(3, 3);
            this.cbManufacturer.Name = "cbManufacturer";
            this.cbManufacturer.Size = new System.Drawing.Size(445, 21);
            this.cbManufacturer.TabIndex = 0;
            this.cbManufacturer.SelectedIndexChanged += new System.EventHandler(this.cbManufacturer_SelectedIndexChanged);
            // 
            // dgvCountrys
            // 
            this.dgvCountrys.AllowUserToAddRows = false;
            this.dgvCountrys.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            this.dgvCountrys.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCountrys.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCountrys.BackgroundColor = System.Drawing.Color.White;
            this.dgvCountrys.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tableLayoutPanel1.SetColumnSpan(this.dgvCountrys, 3);
            this.dgvCountrys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCountrys.Location = new System.Drawing.Point(3, 33);
            this.dgvCountrys.Name = "dgvCountrys";
            this.dgvCountrys.ReadOnly = true;
            this.tableLayoutPanel1.SetRowSpan(this.dgvCountrys, 2);
            this.dgvCountrys.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Empty;
            this.dgvCountrys.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCountrys.Size = new System.Drawing.Size(853, 379);
            this.dgvCountrys.TabIndex = 2;
            this.dgvCountrys.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCountrys_CellDoubleClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Target";
            this.dataGridViewTextBoxColumn1.HeaderText = "Target";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // ucCountryTimes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucCountryTimes";
            this.Size = new System.Drawing.Size(859, 415);
            this.Load += new System.EventHandler(this.ucCountryTimes_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCountrys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataChangeHandlerBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
