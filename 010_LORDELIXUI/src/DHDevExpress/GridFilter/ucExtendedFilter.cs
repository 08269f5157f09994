/*
 * Lists the columns of a host grid as rows of an editable filter table, each holding a field name,
 * caption, an "active" flag kept as the strings "1"/"0", a value and the column's data type name.
 * Setting GridControl or OnlyVisibleColumns reruns ShowFilterItems, which pulls rows through the
 * OnGetDataSource callback and fills _editors with a per-field editor. The two CustomRowCellEdit
 * handlers hand that editor to the value cell. FilterValues returns only the rows marked active,
 * and Ok and Cancel report back through OnClose while Reset clears the table in place. The button
 * text and image setters resize the buttons through CalculateSize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    public partial class ucExtendedFilter : UserControl
    {
        /// <summary>
        /// The returned object must be a DataSet, looked up by the grid's DataMember, or a
        /// DataTable. Any other type fails the cast in ShowFilterItems and leaves the panel empty.
        /// </summary>
        internal delegate object Delegate_OnGetDataSource();
        /// <summary>
        /// The flag is true only when Ok is clicked while the "active" checkbox is checked. Cancel
        /// always passes false.
        /// </summary>
        internal delegate void Delegate_OnClose(bool filter);

        /// <summary>
        /// ShowFilterItems returns early without a handler, so attach this before setting
        /// GridControl or OnlyVisibleColumns.
        /// </summary>
        internal event Delegate_OnGetDataSource OnGetDataSource;
        internal event Delegate_OnClose        OnClose;

        #region Declarations

        /// <summary>
        /// When true, columns hidden in the host grid get no filter row.
        /// </summary>
        bool                                                  _onlyVisibleColumns = true;
        GridControl                                           _control            = null;
        bool                                                  _showIcons          = true;
        /// <summary>
        /// Holds the value-cell editor per field name, filled by ShowFilterItems and read by both
        /// CustomRowCellEdit handlers. Fields without an entry keep the value column's default
        /// editor.
        /// </summary>
        Dictionary<string, RepositoryItem>                    _editors            = new Dictionary<string, RepositoryItem>();

        #endregion

        #region Constructor

        public ucExtendedFilter()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigning a grid rebuilds the whole filter list at once, which discards any values
        /// already entered.
        /// </summary>
        internal GridControl GridControl
        {
            get { return _control; }
            set
            {
                _control = value;
                ShowFilterItems();
            }
        }
        /// <summary>
        /// Changing this also rebuilds the list from scratch.
        /// </summary>
        internal bool OnlyVisibleColumns
        {
            get { return _onlyVisibleColumns; }
            set
            {
                _onlyVisibleColumns = value;
                ShowFilterItems();
            }
        }
        /// <summary>
        /// Clone copies only the schema of the filter table, and each row whose active flag is the
        /// string "1" is then copied column by column. For example, rows flagged "1", "0", "1" give
        /// a two-row table with all five columns, including fieldname and dataType.
        /// </summary>
        internal DataTable FilterValues
        {
            get 
            {
                DataTable newDt = ((DataTable)this.dgcExFilter.DataSource).Clone();
                DataRow[] selRows = ((DataTable)this.dgcExFilter.DataSource).Select("active='1'");
                foreach (DataRow row in selRows)
                {
                    DataRow newRow = newDt.NewRow();
                    foreach (DataColumn col in newDt.Columns)
                    {
                        newRow[col.ColumnName] = row[col.ColumnName];
                    }
                    newDt.Rows.Add(newRow);
                }
                return newDt;
            }
        }
        internal string ColumnText_Column
        {
            set { this.gcColumnName.Caption = value; }
        }
        internal string ColumnText_Active
        {
            set { this.gcActive.Caption = value; }
        }
        internal string ColumnText_Value
        {
            set { this.gcValue.Caption = value; }
        }
        internal string IsActiveText
        {
            set { this.chkExFilterActive.Text = value; }
        }
        internal string ButtonFilter_Text
        {
            // Each text or image change resizes the button through CalculateSize.
            set { this.btnOk.Text = value; CalculateSize(); }
        }
        internal Image ButtonFilter_Image
        {
            set 
            { 
                // An image is stored only if icons are enabled when it is set. Turning ShowIcons
                // back on later does not bring back an image that was dropped, so set ShowIcons
                // before the images.
                this.btnOk.Image = _showIcons ? value : null;
                CalculateSize();
            }
        }
        internal string ButtonReset_Text
        {
            set { this.btnReset.Text = value; CalculateSize(); }
        }
        internal Image ButtonReset_Image
        {
            set
            {
                this.btnReset.Image = _showIcons ? value : null;
                CalculateSize();
            }
        }
        internal string ButtonClose_Text
        {
            set { this.btnCancel.Text = value; CalculateSize(); }
        }
        internal Image ButtonClose_Image
        {
            set
            {
                this.btnCancel.Image = _showIcons ? value : null;
                CalculateSize();
            }
        }
        /// <summary>
        /// Turning icons off clears all three button images. Turning them on leaves the current
        /// images as they are.
        /// </summary>
        internal bool ShowIcons
        {
            set
            {
                this._showIcons = value;
                if (!this._showIcons)
                {
                    this.btnCancel.Image = null;
                    this.btnOk.Image = null;
                    this.btnReset.Image = null;
                }
                CalculateSize();
            }
        }
        #endregion

        #region Control

        /// <summary>
        /// Sets every row to inactive and clears its value, but leaves the "active" checkbox
        /// unchanged and raises no OnClose.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            DataTable dataSource = this.dgcExFilter.DataSource as DataTable;
            if (dataSource == null)
                return;
            foreach (DataRow row in dataSource.Rows)
            {
                row["active"] = "0";
                row["value"] = null;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (OnClose != null)
                OnClose(false);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (OnClose != null)
                OnClose(this.chkExFilterActive.Checked);
        }

        #endregion

        #region Funktionen

        /// <summary>
        /// The old editors and data source are cleared before any early return, so each failed step
        /// below leaves an empty panel.
        /// </summary>
        void ShowFilterItems()
        {
            this._editors.Clear();
            this.dgcExFilter.DataSource = null;

            if (_control == null || _control.DataSource == null)
                return;

            // Only a GridView as the default view is supported. Other view types produce no filter
            // rows.
            GridView gridView = _control.DefaultView as GridView;
            if (gridView == null)
                return;

            if (OnGetDataSource == null)
                return;

            DataTable dt;
            object dataSource = OnGetDataSource();
            if (dataSource == null)
                return;
            // A DataSet, typed or not, is looked up by the grid's DataMember. Any other source is
            // cast to DataTable, and if that cast or the table lookup throws, the panel stays
            // empty. Working on a copy keeps the value scan below away from the host's data.
            if (dataSource is DataSet)
            {
                try
                {
                    dt = ((DataSet)dataSource).Tables[_control.DataMember].Copy();
                }
                catch
                {
                    return;
                }
            }
            else
            {
                try
                {
                    dt = ((DataTable)dataSource).Copy();
                }
                catch
                {
                    return;
                }
            }

            // The "active" column stores "0"/"1" as strings to match the
            // ValueChecked/ValueUnchecked of the designer's check editor. The dataType column gets
            // the full type name, such as "System.DateTime".
            DataTable exFilterDt = new DataTable();
            exFilterDt.Columns.Add("fieldname",  typeof(string));
            exFilterDt.Columns.Add("columnname", typeof(string));
            exFilterDt.Columns.Add("active",     typeof(string));
            exFilterDt.Columns.Add("value",      typeof(Object));
            exFilterDt.Columns.Add("dataType",   typeof(string));

            // One table is reused for every column and cleared per column. This is why the lookup
            // editor below receives a Copy of it rather than the table itself.
            DataTable comboDt = new DataTable();
            comboDt.Columns.Add("value", typeof(string));

            // A column is skipped if it has no field name, if it is hidden while
            // OnlyVisibleColumns is set, or if the copied source table lacks that field.
            foreach (GridColumn col in gridView.Columns)
            {
                if (string.IsNullOrEmpty(col.FieldName))
                    continue;
                if (OnlyVisibleColumns && col.Visible == false)
                    continue;
                if (!dt.Columns.Contains(col.FieldName))
                    continue;
                comboDt.Clear();
                DataRow row = exFilterDt.NewRow();
                row["fieldname"]  = col.FieldName;
                row["columnname"] = col.GetCaption();
                row["active"]     = "0";
                row["dataType"]   = dt.Columns[col.FieldName].DataType.ToString();

                // The clone serves only as a null test. Without a real editor, the row gets no
                // _editors entry. The branches below compare exact types, so a subclass of one of
                // these editors falls through to the plain text editor.
                RepositoryItem item = col.RealColumnEdit.Clone() as RepositoryItem;
                if (item == null)
                {
                    row["value"] = null;
                    exFilterDt.Rows.Add(row);
                }
                else if (col.RealColumnEdit.GetType() == typeof(RepositoryItemCheckEdit))
                {
                    // Builds a fresh check editor whose checked and unchecked values are the
                    // string forms of the grid's own. The row starts at the grid's unchecked
                    // value.
                    item = new RepositoryItemCheckEdit();
                    RepositoryItemCheckEdit clone = item as RepositoryItemCheckEdit;
                    RepositoryItemCheckEdit real  = col.RealColumnEdit as RepositoryItemCheckEdit;
                    clone.NullStyle      = StyleIndeterminate.Unchecked;
                    clone.ValueChecked   = real.ValueChecked.ToString();
                    clone.ValueUnchecked = real.ValueUnchecked.ToString();
                    row["value"] = real.ValueUnchecked;
                    exFilterDt.Rows.Add(row);
                    this._editors.Add(col.FieldName, clone);
                }
                else if (col.RealColumnEdit.GetType() == typeof(RepositoryItemTextEdit))
                {
                    // Collects the distinct non-null values of the column. Up to 50 of them become
                    // a dropdown. At the 51st, a plain text editor is registered and the scan
                    // stops. A column with no values also gets a plain text editor.
                    item = new RepositoryItemTextEdit();

                    row["value"] = null;
                    exFilterDt.Rows.Add(row);

                    int counter = 0;
                    foreach(DataRow valueRow in dt.Rows)
                    {
                        // Values are compared by their string form, with single quotes doubled so
                        // that a value containing an apostrophe still matches its own row in
                        // Select. For example, "A", "B", "A" and null give two entries, "A" and
                        // "B".
                        if (valueRow[col.FieldName] != DBNull.Value && comboDt.Select("value='" + valueRow[col.FieldName].ToString().Replace("'", "''") + "'").Length == 0)
                        {
                            DataRow comboRow = comboDt.NewRow();
                            comboRow["value"] = valueRow[col.FieldName];
                            comboDt.Rows.Add(comboRow);
                            counter++;
                            if (counter > 50)
                            {
                                this._editors.Add(col.FieldName, item);
                                break;
                            }
                        }
                    }

                    if (counter == 0)
                    {
                        this._editors.Add(col.FieldName, item);
                    }
                    else if (counter <= 50)
                    {
                        item                            = new RepositoryItemLookUpEdit();
                        RepositoryItemLookUpEdit clone  = item as RepositoryItemLookUpEdit;
                        clone.DataSource                = comboDt.Copy();
                        // Shows at most 7 rows without scrolling. With 3 distinct values, the
                        // dropdown is 3 rows tall.
                        clone.DropDownRows              = comboDt.Rows.Count < 7 ? comboDt.Rows.Count : 7;
                        clone.ShowFooter                = false;
                        clone.ShowHeader                = false;
                        clone.NullText                  = string.Empty;
                        clone.DisplayMember             = "value";
                        clone.ValueMember               = "value";
                        clone.Columns.Add(new LookUpColumnInfo("value"));
                        this._editors.Add(col.FieldName, clone);
                    }
                }
                else if (col.RealColumnEdit.GetType() == typeof(RepositoryItemLookUpEdit))
                {
                    // The new lookup shares the source editor's DataSource object instead of
                    // copying it. It copies the display and value members, the row count and only
                    // the field names of the lookup columns.
                    item                             = new RepositoryItemLookUpEdit();
                    RepositoryItemLookUpEdit clone   = item as RepositoryItemLookUpEdit;
                    RepositoryItemLookUpEdit source  = col.RealColumnEdit as RepositoryItemLookUpEdit;
                    clone.DataSource                 = source.DataSource;
                    clone.DisplayMember              = source.DisplayMember;
                    clone.ValueMember                = source.ValueMember;
                    clone.DropDownRows               = source.DropDownRows;
                    foreach(LookUpColumnInfo lookUpCol in source.Columns)
                    {
                        clone.Columns.Add(new LookUpColumnInfo(lookUpCol.FieldName));
                    }
                    clone.ShowHeader                 = false;
                    clone.ShowFooter                 = false;
                    clone.NullText                   = string.Empty;
                    row["value"]                     = null;
                    exFilterDt.Rows.Add(row);
                    this._editors.Add(col.FieldName, clone);
                }
                else if (col.RealColumnEdit.GetType() == typeof(RepositoryItemDateEdit))
                {
                    // Date columns get a plain date editor. The grid's editor settings are not
                    // carried over.
                    item = new RepositoryItemDateEdit();
                    row["value"] = null;
                    exFilterDt.Rows.Add(row);
                    this._editors.Add(col.FieldName, item);
                }
                else
                {
                    // Any other editor type falls back to free text entry.
                    item = new RepositoryItemTextEdit();
                    row["value"] = null;
                    exFilterDt.Rows.Add(row);
                    this._editors.Add(col.FieldName, item);
                }
            }

            this.dgcExFilter.DataSource = exFilterDt;
            // Allows 22 pixels per filter row plus the button, the checkbox and a margin of 10,
            // capped at 350. For example, 5 rows with a 20-pixel button and a 19-pixel checkbox
            // give 110 + 20 + 19 + 10 = 159.
            Height = exFilterDt.Rows.Count * 22 + this.btnOk.Height + this.chkExFilterActive.Height + 10;
            if (Height > 350)
                Height = 350;
        }

        #endregion

        #region DevExpress

        /// <summary>
        /// Supplies the display editor for value cells only, looked up by the row's field name.
        /// </summary>
        private void dgvExFilter_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            DataRow filterRow = this.dgvExFilter.GetDataRow(e.RowHandle);
            if (filterRow == null)
                return;
            if (e.Column != this.gcValue)
                return;

            if (_editors.ContainsKey(filterRow["fieldname"].ToString()) == false)
                return;

            e.RepositoryItem = _editors[filterRow["fieldname"].ToString()];
        }
        /// <summary>
        /// The editor used for typing is the same instance stored in _editors. It is enabled and
        /// writable only while the row's active flag converts to 1.
        /// </summary>
        private void dgvExFilter_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            DataRow filterRow = this.dgvExFilter.GetDataRow(e.RowHandle);
            if (filterRow == null)
                return;
            if (e.Column != this.gcValue)
                return;

            if (_editors.ContainsKey(filterRow["fieldname"].ToString()) == false)
                return;

            e.RepositoryItem            = _editors[filterRow["fieldname"].ToString()];
            e.RepositoryItem.Enabled    = Convert.ToInt32(filterRow["active"]) == 1;
            e.RepositoryItem.ReadOnly   = !(Convert.ToInt32(filterRow["active"]) == 1);
        }

        #endregion

        /// <summary>
        /// Applies the same rule to all three buttons. With text, the width is the measured text
        /// width plus 60, and an image adds its width minus 20. For example, text 40 pixels wide
        /// with a 16-pixel image gives 40 + 60 + 16 − 20 = 96. Without text, the width is 50, or
        /// the image width plus 10.
        /// </summary>
        private void CalculateSize()
        {
            if (string.IsNullOrEmpty(this.btnOk.Text))
            {
                this.btnOk.Width = btnOk.Image == null ? 50 : btnOk.Image.Width + (int)10;
            }
            else
            {
                System.Drawing.Graphics graphics = this.CreateGraphics();
                SizeF textSize = graphics.MeasureString(this.btnOk.Text, this.btnOk.Font);
                this.btnOk.Width = Convert.ToInt32(textSize.Width) + 50 + (int)10;
                if (btnOk.Image != null)
                    this.btnOk.Width += this.btnOk.Image.Width - 20;
            }

            if (string.IsNullOrEmpty(this.btnReset.Text))
            {
                this.btnReset.Width = btnReset.Image == null ? 50 : btnReset.Image.Width + (int)10;
            }
            else
            {
                System.Drawing.Graphics graphics = this.CreateGraphics();
                SizeF textSize = graphics.MeasureString(this.btnReset.Text, this.btnReset.Font);
                this.btnReset.Width = Convert.ToInt32(textSize.Width) + 50 + (int)10;
                if (btnReset.Image != null)
                    this.btnReset.Width += this.btnReset.Image.Width - 20;
            }

            if (string.IsNullOrEmpty(this.btnCancel.Text))
            {
                this.btnCancel.Width = btnCancel.Image == null ? 50 : btnCancel.Image.Width + (int)10;
            }
            else
            {
                System.Drawing.Graphics graphics = this.CreateGraphics();
                SizeF textSize = graphics.MeasureString(this.btnCancel.Text, this.btnCancel.Font);
                this.btnCancel.Width = Convert.ToInt32(textSize.Width) + 50 + (int)10;
                if (btnCancel.Image != null)
                    this.btnCancel.Width += this.btnCancel.Image.Width - 20;
            }
        }

        /// <summary>
        /// Takes the current skin's Control colour for the background and the empty grid area. This
        /// replaces the gradient colour set in the designer.
        /// </summary>
        private void ucExtendedFilter_Load(object sender, EventArgs e)
        {
            DevExpress.Skins.Skin currentSkin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
            Color controlTextColor = currentSkin.Colors[DevExpress.Skins.CommonColors.ControlText];
            Color controlColor = currentSkin.Colors[DevExpress.Skins.CommonColors.Control];

            this.BackColor = controlColor; 
            this.dgvExFilter.Appearance.Empty.BackColor = controlColor;
        }
    }
}
