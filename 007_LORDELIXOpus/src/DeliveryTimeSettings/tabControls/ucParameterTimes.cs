/*
 * Shows the delivery-time parameters of the selected manufacturer in a read-only grid, with a
 * manufacturer combo box and add and delete buttons. Data arrives through the static
 * DeliverytimeModel events that the constructor subscribes to: the manufacturer list fills the
 * combo box, the current manufacturer selects an entry, and each new parameter list rebinds the
 * grid. User actions go out mostly through this class's static events (manufacturer change, edit,
 * remove). Adding a row calls the controller directly. The designer Dispose unsubscribes the model
 * events, so the model does not keep calling a disposed control.
 */
using System;
using System.Windows.Forms;
using LORDELIX.Opus.DeliveryTimeObjects;
using LORDELIX.Opus.DeliveryTimeSettings.AddTimeEntry;

namespace LORDELIX.Opus.DeliveryTimeSettings.tabControls
{
    public partial class ucParameterTimes : BasisTabControl
    {
        public delegate void ManufacturerChangeHandler(int manuID);
        public delegate void ParameterChangeHandler(int index, string program, int time, int type, string parameter, string key);
        public delegate void ParameterRemoveHandler(int index);

        /// <summary>
        /// These events are static, so each subscriber hears raises from every instance of this
        /// control, and any row index carries no hint of which instance sent it.
        /// </summary>
        public static event ManufacturerChangeHandler ManufacturerChange;
        public static event ParameterChangeHandler ParameterChange;
        public static event ParameterRemoveHandler ParameterRemove;

        public ucParameterTimes()
        {
            InitializeComponent();

            Load += new System.EventHandler(this.tabControl_Load);

            // The model events are static and hold a reference to this instance; the matching
            // unsubscribe in Dispose is what lets a closed tab stop receiving updates.
            DeliverytimeModel.AvailableManufacturersChange += DeliverytimeModel_AvailableManufacturersChange;
            DeliverytimeModel.CurrentManufacturerChange += DeliverytimeModel_CurrentManufacturerChange;
            DeliverytimeModel.ParamsChange += DeliverytimeModel_ParamsChange;

            // Set before any data source is bound, so the combo box shows the dictionary's Value
            // and returns its Key from SelectedValue.
            SetDisplayMember();
        }

        private void DeliverytimeModel_ParamsChange(DeliveryTimeList<ParameterData> parameters)
        {
            // Header texts are set after the rebind, so every new parameter list gets the
            // translated headers again.
            dgvParameter.DataList(parameters);

            if (dgvParameter.Columns.Count > 3)
            {
                dgvParameter.Columns[0].HeaderText = DeliverytimeModel.Instanz().GetText("program");

                dgvParameter.Columns[3].HeaderText = DeliverytimeModel.Instanz().GetText("deliverytime");

                dgvParameter.Columns[4].HeaderText = "";
            }
        }

        private void DeliverytimeModel_CurrentManufacturerChange(int currentManufacturer, int time, int type)
        {
            // Time and type are ignored here; changing the selection can raise
            // SelectedIndexChanged and with it ManufacturerChange.
            cbManufacturer.SelectedValue = currentManufacturer;
        }

        private void DeliverytimeModel_AvailableManufacturersChange(System.Collections.Generic.Dictionary<int, string> manufacturers)
        {
            if (manufacturers != null)
            {
                System.Windows.Forms.BindingSource source = new System.Windows.Forms.BindingSource();
                source.DataSource = manufacturers;
                source.DataMember = null;

                // The previous position is an index, not a key: if the third entry was selected,
                // the third entry of the new list is selected, whichever manufacturer that is.
                if (cbManufacturer.DataSource != null)
                {
                    source.Position = ((System.Windows.Forms.BindingSource)cbManufacturer.DataSource).Position;
                }

                cbManufacturer.DataSource = source;
            }

            // Also runs when manufacturers is null, and only fills the members if they are empty.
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

        /// <summary>
        /// Removes nothing itself; the row goes away only if a ParameterRemove subscriber removes
        /// it and the model sends a new list.
        /// </summary>
        private void btDeleteRow_Click(object sender, System.EventArgs e)
        {
            var selRows = dgvParameter.SelectedRows;
            if (selRows.Count > 0)
            {
                var idx = selRows[0].Index;
                if (idx > 0)
                {
                    // The row above is selected before the remove is raised, so a neighbour stays
                    // selected. Example: deleting row 3 selects row 2, then raises
                    // ParameterRemove(3). Deleting row 0 changes no selection.
                    dgvParameter.Rows[idx - 1].Selected = true;
                }
                if (ParameterRemove != null)
                {
                    ParameterRemove(idx);
                }
            }
        }

        private void cbManufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ManufacturerChange != null)
            {
                int id = 0;
                // If SelectedValue is null or not an integer, TryParse leaves id at 0, so
                // subscribers then receive 0.
                int.TryParse(Convert.ToString(cbManufacturer.SelectedValue),out id);
                ManufacturerChange(id);
            }
        }

        private void dgvParameter_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header gives RowIndex -1.
            if (e.RowIndex < 0)
            {
                return;
            }
            var row = dgvParameter.Rows[e.RowIndex];
            // Any exception, such as a missing column or a null cell value on ToString, ends the
            // handler without a message or a dialog.
            try
            {
                var Program = row.Cells["Program"].Value;
                var DeliveryTime = row.Cells["DeliveryTime"].Value;
                var Type_DeliveryTime = row.Cells["Type_DeliveryTime"].Value;
                var Key = row.Cells["Key"].Value;
                var Parameter = row.Cells["Parameter"].Value;

                var program = Program.ToString();
                var deliverytime = Convert.ToInt32(DeliveryTime);
                var type = Convert.ToInt32(Type_DeliveryTime);
                var key = Key.ToString();
                var parameter = Parameter.ToString();

                using (AddParameterForm paraForm = new AddParameterForm(program, deliverytime, type, parameter, key))
                {
                    var res = paraForm.ShowDialog();
                    if (res == System.Windows.Forms.DialogResult.OK)
                    {
                        program = paraForm.ValueName;
                        deliverytime = paraForm.Time;
                        type = paraForm.Type;
                        parameter = paraForm.Parameter;
                        key = paraForm.Key;

                        if (ParameterChange != null)
                        {
                            // The grid row index is passed as the list index. The argument order
                            // here is parameter, then key. AddParameter below takes key, then
                            // parameter.
                            ParameterChange(e.RowIndex, program, deliverytime, type, parameter, key);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void btAddRow_Click(object sender, EventArgs e)
        {
            using (AddParameterForm paraForm = new AddParameterForm())
            {
                var res = paraForm.ShowDialog();
                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    string program = paraForm.ValueName;
                    int deliverytime = paraForm.Time;
                    int type = paraForm.Type;
                    string parameter = paraForm.Parameter;
                    string key = paraForm.Key;

                    // Unlike edit and delete, adding goes straight to the controller and raises no
                    // event.
                    _controller.AddParameter(program, deliverytime, type, key, parameter);
                }
            }
        }

        private void ucParameterTimes_Load(object sender, System.EventArgs e)
        {
            // translate...
            btAddRow.Text = DeliverytimeModel.Instanz().GetText("add");
            btDeleteRow.Text = DeliverytimeModel.Instanz().GetText("delete");
            _pleaseEnter = DeliverytimeModel.Instanz().GetText("enterdeliverytime");
        }
    }
}
