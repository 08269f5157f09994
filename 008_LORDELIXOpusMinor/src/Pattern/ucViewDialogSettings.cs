/*
 * Shows a settings object in two editable grids: one lists its key/value settings, the other
 * switches individual columns visible or hidden. The constructor copies the settings into two
 * DataTables that back the grids. CustomRowCellEdit chooses an editor for each row from the row's
 * stored type. Check boxes write to the settings as soon as they toggle, while text values are
 * written only when the close button is pressed, which then closes the parent popup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace LORDELIX.Opus.Minor.Pattern
{
  public class ucViewDialogSettings : UserControl
  {
    #region members
    /// <summary>
    /// Supplies every row the grids show and receives every change the user makes.
    /// </summary>
    private DialogSettings _dSettings;
    #endregion

    #region controls
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private DevExpress.XtraGrid.GridControl dgcProperties;
    private DevExpress.XtraGrid.Views.Grid.GridView dgvProperties;
    private DevExpress.XtraGrid.Columns.GridColumn gc_Key;
    private DevExpress.XtraGrid.Columns.GridColumn gc_Value;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItem_CheckEdit;
    private DevExpress.XtraEditors.SimpleButton btnClose;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraGrid.GridControl dgcColumns;
    private DevExpress.XtraGrid.Views.Grid.GridView dgvColumns;
    private DevExpress.XtraGrid.Columns.GridColumn gc_ColumnVisibleName;
    private DevExpress.XtraGrid.Columns.GridColumn gc_Visible;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemColumnVisible;
    private DevExpress.XtraGrid.Columns.GridColumn gc_Name;
    #endregion


    public ucViewDialogSettings(DialogSettings dSettings)
    {
      this.InitializeComponent();

      // Membervariable setzen
      this._dSettings = dSettings;


      // Daten für Datagrid generieren
      DataTable dataTable = new DataTable();
      dataTable.Columns.Add("key", typeof(System.String));
      dataTable.Columns.Add("name", typeof(System.String));
      dataTable.Columns.Add("value", typeof(System.String));
      // Holds a runtime Type rather than a name, so the editor choice and the close handler can
      // compare it by reference with typeof(bool).
      dataTable.Columns.Add("type", typeof(Type));
      foreach (var item in dSettings.Get_Keys())
      {
        if (String.Compare(item, "notvisiblecolumns", true) == 0) continue; // nur für interne Zwecke vorhanden (nicht für user relevant)
        var tableRow = dataTable.NewRow();
        tableRow["key"] = item;
        tableRow["name"] = dSettings.Get_VisibleName(item);
        tableRow["value"] = dSettings.Get(item);
        // The data type's name is prefixed with "System.", so String becomes System.String and
        // Boolean becomes System.Boolean; a name with no matching System type makes Type.GetType
        // return null.
        tableRow["type"] = Type.GetType(string.Concat("System.", dSettings.Get_DataType(item).ToString())); //System.String  == Read/Write-Texteingabe   System.Boolean == Read/Write true/false Select/Checkbox
        dataTable.Rows.Add(tableRow);
      }
      this.dgcProperties.DataSource = dataTable;



      { // einzelne Spalten
        DataTable dataTableColumns = new DataTable();
        dataTableColumns.Columns.Add("name", typeof(System.String));
        dataTableColumns.Columns.Add("visibleName", typeof(System.String));
        dataTableColumns.Columns.Add("visible", typeof(System.String));

        // Each row carries the internal name used as the key when writing visibility back, plus
        // the display name shown in the grid.
        foreach (string cColumn in dSettings.Column_GetNames())
        {
          DataRow rowColumn = dataTableColumns.NewRow();
          rowColumn["name"] = cColumn;
          rowColumn["visibleName"] = dSettings.Column_GetVisibleName(cColumn);
          // Stored as "1"/"0" text because the column check box uses exactly those strings as its
          // checked and unchecked values.
          rowColumn["visible"] = dSettings.Column_IsVisible(cColumn) ? "1" : "0";
          dataTableColumns.Rows.Add(rowColumn);
        }
        this.dgcColumns.DataSource = dataTableColumns;
      }
    }

    private void gridView1_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
    {
      // Negative handles are not data rows, so GetDataRow would have no row to inspect.
      if (e.RowHandle < 0)
        return;

      if (string.Compare(e.Column.FieldName, "value", true) != 0)
        return;

      DataRow dataRow = this.dgvProperties.GetDataRow(e.RowHandle);
      if (dataRow == null)
        return;

      if (dataRow["type"] == (object)typeof(bool))
        e.RepositoryItem = (RepositoryItem)this.repItem_CheckEdit;

      // The row's editor is cloned before it is set read-only, so other rows that share the same
      // editor stay editable.
      if (dataRow["key"].ToString() == "columnsorder")
      {
        e.RepositoryItem = (RepositoryItem)e.RepositoryItem.Clone();
        e.RepositoryItem.ReadOnly = true;
      }
    }

    /// <summary>
    /// Writes changed text values first. Assumes the control sits directly inside a
    /// PopupControl.Popup; any other parent makes the cast null.
    /// </summary>
    private void btnClose_Click(object sender, EventArgs e)
    {
      // Closing the active editor and committing the focused row first moves a pending edit into
      // the DataTable, so the loop reads what was typed.
      this.dgvProperties.CloseEditor();
      this.dgvProperties.UpdateCurrentRow();
      foreach (DataRow row in ((DataTable)this.dgcProperties.DataSource).Rows)
      {
        // Boolean rows were already written when toggled, and columnsorder is read-only, so both
        // are skipped here.
        if (row["type"] == (object)typeof(bool) || row["key"].ToString() == "columnsorder")
          continue;
        string key = row["key"].ToString();
        string value = row["value"].ToString();
        // A value is written only when it differs from the current setting. For example, an
        // unchanged "10" produces no Write call.
        if (value != Convert.ToString(this._dSettings.Get(key)))
          this._dSettings.Write(key, value);
      }
      (this.Parent as PopupControl.Popup).Close();
    }

    /// <summary>
    /// Writes straight to the settings on each toggle, so closing the popup needs no save step for
    /// check boxes; the row comes from the focused handle, which is the row whose checkbox was clicked.
    /// </summary>
    private void repItem_CheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      // Datenzeile
      var drv = this.dgvProperties.GetDataRow(this.dgvProperties.FocusedRowHandle);

      // Checkbox holen
      var chk = sender as DevExpress.XtraEditors.CheckEdit;

      // Wertname
      var key = drv["key"].ToString();

      // Wert in die Settings-Collection schreiben
      this._dSettings.Write(key, chk.Checked ? "1" : "0");
    }
    /// <summary>
    /// Checked means visible, so the flag is inverted for Column_MakeInvisible; the key is the
    /// row's internal name, not its display name.
    /// </summary>
    private void repItemColumnVisible_CheckedChanged(object sender, EventArgs e)
    {
      // Datenzeile
      var drv = this.dgvColumns.GetDataRow(this.dgvColumns.FocusedRowHandle);

      // Checkbox holen
      var chk = sender as DevExpress.XtraEditors.CheckEdit;

      // Wertname
      var key = drv["name"].ToString();

      // Wert in die Settings-Collection schreiben
      this._dSettings.Column_MakeInvisible(key, !chk.Checked, true);

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// The properties grid sits in row 0, the label in row 1, the columns grid fills row 2 across
    /// both columns, and the close button sits in row 3 of the right column.
    /// </summary>
    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.dgcColumns = new DevExpress.XtraGrid.GridControl();
      this.dgvColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.gc_Name = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gc_ColumnVisibleName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gc_Visible = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repItemColumnVisible = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.dgcProperties = new DevExpress.XtraGrid.GridControl();
      this.dgvProperties = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.gc_Key = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gc_Value = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repItem_CheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.btnClose = new DevExpress.XtraEditors.SimpleButton();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgcColumns)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItemColumnVisible)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgcProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgvProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItem_CheckEdit)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.Controls.Add(this.dgcColumns, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.dgcProperties, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.btnClose, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.labelControl1, 0, 1);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 4;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(569, 387);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // dgcColumns
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.dgcColumns, 2);
      this.dgcColumns.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgcColumns.Location = new System.Drawing.Point(3, 226);
      this.dgcColumns.MainView = this.dgvColumns;
      this.dgcColumns.Name = "dgcColumns";
      this.dgcColumns.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemColumnVisible});
      this.dgcColumns.Size = new System.Drawing.Size(563, 129);
      this.dgcColumns.TabIndex = 3;
      this.dgcColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dgvColumns});
      // 
      // dgvColumns
      // 
      this.dgvColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Name,
            this.gc_ColumnVisibleName,
            this.gc_Visible});
      this.dgvColumns.GridControl = this.dgcColumns;
      this.dgvColumns.Name = "dgvColumns";
      this.dgvColumns.OptionsMenu.EnableColumnMenu = false;
      this.dgvColumns.OptionsMenu.EnableGroupPanelMenu = false;
      this.dgvColumns.OptionsView.ShowGroupPanel = false;
      this.dgvColumns.OptionsView.ShowIndicator = false;
      // 
      // gc_Name
      // 
      this.gc_Name.Caption = "Name";
      this.gc_Name.FieldName = "name";
      this.gc_Name.Name = "gc_Name";
      this.gc_Name.OptionsColumn.AllowEdit = false;
      this.gc_Name.OptionsColumn.ReadOnly = true;
      // 
      // gc_ColumnVisibleName
      // 
      this.gc_ColumnVisibleName.Caption = "Spalte";
      this.gc_ColumnVisibleName.FieldName = "visibleName";
      this.gc_ColumnVisibleName.Name = "gc_ColumnVisibleName";
      this.gc_ColumnVisibleName.OptionsColumn.AllowEdit = false;
      this.gc_ColumnVisibleName.OptionsColumn.ReadOnly = true;
      this.gc_ColumnVisibleName.Visible = true;
      this.gc_ColumnVisibleName.VisibleIndex = 0;
      // 
      // gc_Visible
      // 
      this.gc_Visible.Caption = "Sichtbar";
      this.gc_Visible.ColumnEdit = this.repItemColumnVisible;
      this.gc_Visible.FieldName = "visible";
      this.gc_Visible.Name = "gc_Visible";
      this.gc_Visible.Visible = true;
      this.gc_Visible.VisibleIndex = 1;
      // 
      // repItemColumnVisible
      // 
      this.repItemColumnVisible.AutoHeight = false;
      this.repItemColumnVisible.Name = "repItemColumnVisible";
      this.repItemColumnVisible.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
      this.repItemColumnVisible.ValueChecked = "1";
      this.repItemColumnVisible.ValueUnchecked = "0";
      this.repItemColumnVisible.CheckedChanged += new System.EventHandler(this.repItemColumnVisible_CheckedChanged);
      // 
      // dgcProperties
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.dgcProperties, 2);
      this.dgcProperties.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgcProperties.Location = new System.Drawing.Point(3, 3);
      this.dgcProperties.MainView = this.dgvProperties;
      this.dgcProperties.Name = "dgcProperties";
      this.dgcProperties.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItem_CheckEdit});
      this.dgcProperties.Size = new System.Drawing.Size(563, 197);
      this.dgcProperties.TabIndex = 0;
      this.dgcProperties.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dgvProperties});
      // 
      // dgvProperties
      // 
      this.dgvProperties.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Key,
            this.gc_Value});
      this.dgvProperties.GridControl = this.dgcProperties;
      this.dgvProperties.Name = "dgvProperties";
      this.dgvProperties.OptionsMenu.EnableColumnMenu = false;
      this.dgvProperties.OptionsMenu.EnableGroupPanelMenu = false;
      this.dgvProperties.OptionsView.ShowGroupPanel = false;
      this.dgvProperties.OptionsView.ShowIndicator = false;
      this.dgvProperties.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
      // 
      // gc_Key
      // 
      this.gc_Key.Caption = "Eigenschaft";
      this.gc_Key.FieldName = "name";
      this.gc_Key.Name = "gc_Key";
      this.gc_Key.OptionsColumn.AllowEdit = false;
      this.gc_Key.OptionsColumn.ReadOnly = true;
      this.gc_Key.Visible = true;
      this.gc_Key.VisibleIndex = 0;
      // 
      // gc_Value
      // 
      this.gc_Value.Caption = "Wert";
      this.gc_Value.FieldName = "value";
      this.gc_Value.Name = "gc_Value";
      this.gc_Value.Visible = true;
      this.gc_Value.VisibleIndex = 1;
      // 
      // repItem_CheckEdit
      // 
      this.repItem_CheckEdit.AutoHeight = false;
      this.repItem_CheckEdit.Name = "repItem_CheckEdit";
      this.repItem_CheckEdit.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
      this.repItem_CheckEdit.ValueChecked = "1";
      this.repItem_CheckEdit.ValueUnchecked = "0";
      this.repItem_CheckEdit.CheckedChanged += new System.EventHandler(this.repItem_CheckEdit_CheckedChanged);
      // 
      // btnClose
      // 
      this.btnClose.Location = new System.Drawing.Point(491, 361);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 23);
      this.btnClose.TabIndex = 1;
      this.btnClose.Text = "Schließen";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // labelControl1
      // 
      this.labelControl1.Location = new System.Drawing.Point(3, 206);
      this.labelControl1.Name = "labelControl1";
      this.labelControl1.Size = new System.Drawing.Size(140, 13);
      this.labelControl1.TabIndex = 2;
      this.labelControl1.Text = "Einzelne Spalten ausblenden:";
      // 
      // ucViewDialogSettings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "ucViewDialogSettings";
      this.Size = new System.Drawing.Size(569, 387);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgcColumns)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItemColumnVisible)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgcProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgvProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repItem_CheckEdit)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
