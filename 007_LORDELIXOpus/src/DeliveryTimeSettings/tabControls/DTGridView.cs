using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LORDELIX.Opus.DeliveryTimeObjects;

namespace LORDELIX.Opus.DeliveryTimeSettings.tabControls
{
    public class DTGridView : DataGridView
    {
        public DTGridView()
        {
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            this.BackgroundColor = Color.White;
            this.ColumnHeadersVisible = true;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            
            this.ReadOnly = true;
            this.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.White;

            this.AlternatingRowsDefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.White;
        }

        public void DataList(IDeliveryTimeObject dataSource)
        {
            if (dataSource != null)
            {
                this.AutoGenerateColumns = true;

                this.DataSource = null;
                this.DataSource = dataSource;
                ToggleDropDownColumn();
            }
            else
            {
                this.DataSource = null;
            }
        }

       

        private void ToggleDropDownColumn()
        {
            DataGridViewColumn cbcToReplace = null;
            // If more than one column matched, the last match found is the one replaced.
            foreach (DataGridViewColumn col in this.Columns)
            { 
                if (col.Name.Equals("Type_DeliveryTime"))
                {
                    cbcToReplace = col;   
                }
            }

            if (cbcToReplace != null)
            {
                DeliverytimeModel available = DeliverytimeModel.Instanz();

                // The new column copies the old column's binding, name, header and visibility, but
                // it is appended, so it becomes the last column.
                this.Columns.Remove(cbcToReplace.Name);

                DataGridViewComboBoxColumn cbc = new DataGridViewComboBoxColumn();
                cbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                cbc.DataPropertyName = cbcToReplace.DataPropertyName;
                cbc.Name = cbcToReplace.Name;
                cbc.ValueType = cbcToReplace.ValueType;
                // The dictionary binds as KeyValuePair entries, so a cell value is matched against
                // Key and its Value is shown; for example, 2 displays the week text.
                cbc.ValueMember = "Key";
                cbc.DisplayMember = "Value";
                cbc.HeaderText = cbcToReplace.HeaderText;
                cbc.Visible = cbcToReplace.Visible;
                // When there are no type names, the combo column gets no item source.
                if (available != null && available.TypeNames != null)
                {
                    BindingSource cbcBindingSource = new BindingSource();
                    cbcBindingSource.DataSource = available.TypeNames; 
                    cbcBindingSource.DataMember = null;
                    cbc.DataSource = cbcBindingSource;
                }
                
                // Hides the drop-down button, so cells look like plain text.
                cbc.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                this.Columns.Add(cbc);
            }
        }

    }
}
