namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    partial class ucExtendedFilter
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tlpFilterEx = new System.Windows.Forms.TableLayoutPanel();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnReset = new DevExpress.XtraEditors.SimpleButton();
            this.dgcExFilter = new DevExpress.XtraGrid.GridControl();
            this.dgvExFilter = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcFieldName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItem_Active = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkExFilterActive = new DevExpress.XtraEditors.CheckEdit();
            this.tlpFilterEx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgcExFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvExFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItem_Active)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExFilterActive.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpFilterEx
            // 
            this.tlpFilterEx.BackColor = System.Drawing.Color.Transparent;
            this.tlpFilterEx.ColumnCount = 3;
            this.tlpFilterEx.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpFilterEx.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpFilterEx.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpFilterEx.Controls.Add(this.btnOk, 0, 2);
            this.tlpFilterEx.Controls.Add(this.btnCancel, 2, 2);
            this.tlpFilterEx.Controls.Add(this.btnReset, 1, 2);
            this.tlpFilterEx.Controls.Add(this.dgcExFilter, 0, 0);
            this.tlpFilterEx.Controls.Add(this.chkExFilterActive, 0, 1);
            this.tlpFilterEx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpFilterEx.Location = new System.Drawing.Point(0, 0);
            this.tlpFilterEx.Margin = new System.Windows.Forms.Padding(0);
            this.tlpFilterEx.Name = "tlpFilterEx";
            this.tlpFilterEx.RowCount = 3;
            this.tlpFilterEx.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpFilterEx.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFilterEx.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpFilterEx.Size = new System.Drawing.Size(452, 222);
            this.tlpFilterEx.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(1, 201);
            this.btnOk.Margin = new System.Windows.Forms.Padding(1);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 20);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Filtern";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(351, 201);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 20);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(176, 201);
            this.btnReset.Margin = new System.Windows.Forms.Padding(1);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(100, 20);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "Zurücksetzen";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // dgcExFilter
            // 
            this.tlpFilterEx.SetColumnSpan(this.dgcExFilter, 3);
            this.dgcExFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgcExFilter.Location = new System.Drawing.Point(0, 0);
            this.dgcExFilter.MainView = this.dgvExFilter;
            this.dgcExFilter.Margin = new System.Windows.Forms.Padding(0);
            this.dgcExFilter.Name = "dgcExFilter";
            this.dgcExFilter.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItem_Active});
            this.dgcExFilter.Size = new System.Drawing.Size(452, 181);
            this.dgcExFilter.TabIndex = 3;
            this.dgcExFilter.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dgvExFilter});
            // 
            // dgvExFilter
            // 
            this.dgvExFilter.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(249)))), ((int)(((byte)(241)))));
            this.dgvExFilter.Appearance.Empty.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(221)))), ((int)(((byte)(207)))));
            this.dgvExFilter.Appearance.Empty.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.dgvExFilter.Appearance.Empty.Options.UseBackColor = true;
            this.dgvExFilter.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcFieldName,
            this.gcColumnName,
            this.gcActive,
            this.gcValue});
            this.dgvExFilter.GridControl = this.dgcExFilter;
            this.dgvExFilter.Name = "dgvExFilter";
            this.dgvExFilter.OptionsMenu.EnableColumnMenu = false;
            this.dgvExFilter.OptionsMenu.EnableFooterMenu = false;
            this.dgvExFilter.OptionsMenu.EnableGroupPanelMenu = false;
            this.dgvExFilter.OptionsView.EnableAppearanceEvenRow = true;
            this.dgvExFilter.OptionsView.EnableAppearanceOddRow = true;
            this.dgvExFilter.OptionsView.ShowGroupPanel = false;
            this.dgvExFilter.OptionsView.ShowIndicator = false;
            this.dgvExFilter.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.dgvExFilter_CustomRowCellEdit);
            this.dgvExFilter.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.dgvExFilter_CustomRowCellEditForEditing);
            // 
            // gcFieldName
            // 
            this.gcFieldName.Caption = "Feldname";
            this.gcFieldName.FieldName = "fieldname";
            this.gcFieldName.Name = "gcFieldName";
            this.gcFieldName.OptionsColumn.AllowEdit = false;
            this.gcFieldName.OptionsColumn.ReadOnly = true;
            this.gcFieldName.OptionsFilter.AllowAutoFilter = false;
            this.gcFieldName.OptionsFilter.AllowFilter = false;
            // 
            // gcColumnName
            // 
            this.gcColumnName.Caption = "Spalte";
            this.gcColumnName.FieldName = "columnname";
            this.gcColumnName.Name = "gcColumnName";
            this.gcColumnName.OptionsColumn.AllowEdit = false;
            this.gcColumnName.OptionsColumn.ReadOnly = true;
            this.gcColumnName.OptionsFilter.AllowAutoFilter = false;
            this.gcColumnName.OptionsFilter.AllowFilter = false;
            this.gcColumnName.Visible = true;
            this.gcColumnName.VisibleIndex = 0;
            this.gcColumnName.Width = 179;
            // 
            // gcActive
            // 
            this.gcActive.Caption = "Aktiv";
            this.gcActive.ColumnEdit = this.repItem_Active;
            this.gcActive.FieldName = "active";
            this.gcActive.MaxWidth = 50;
            this.gcActive.MinWidth = 50;
            this.gcActive.Name = "gcActive";
            this.gcActive.OptionsFilter.AllowAutoFilter = false;
            this.gcActive.OptionsFilter.AllowFilter = false;
            this.gcActive.Visible = true;
            this.gcActive.VisibleIndex = 1;
            this.gcActive.Width = 50;
            // 
            // repItem_Active
            // 
            this.repItem_Active.AutoHeight = false;
            this.repItem_Active.Name = "repItem_Active";
            this.repItem_Active.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.repItem_Active.ValueChecked = "1";
            this.repItem_Active.ValueUnchecked = "0";
            // 
            // gcValue
            // 
            this.gcValue.Caption = "Wert";
            this.gcValue.FieldName = "value";
            this.gcValue.Name = "gcValue";
            this.gcValue.OptionsFilter.AllowAutoFilter = false;
            this.gcValue.OptionsFilter.AllowFilter = false;
            this.gcValue.Visible = true;
            this.gcValue.VisibleIndex = 2;
            this.gcValue.Width = 212;
            // 
            // chkExFilterActive
            // 
            this.chkExFilterActive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExFilterActive.Location = new System.Drawing.Point(0, 181);
            this.chkExFilterActive.Margin = new System.Windows.Forms.Padding(0);
            this.chkExFilterActive.Name = "chkExFilterActive";
            this.chkExFilterActive.Properties.Caption = "Erweiterter Filter ist aktiv";
            this.chkExFilterActive.Size = new System.Drawing.Size(175, 19);
            this.chkExFilterActive.TabIndex = 4;
            // 
            // ucExtendedFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpFilterEx);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ucExtendedFilter";
            this.Size = new System.Drawing.Size(452, 222);
            this.Load += new System.EventHandler(this.ucExtendedFilter_Load);
            this.tlpFilterEx.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgcExFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvExFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItem_Active)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExFilterActive.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpFilterEx;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnReset;
        private DevExpress.XtraGrid.GridControl dgcExFilter;
        private DevExpress.XtraGrid.Views.Grid.GridView dgvExFilter;
        private DevExpress.XtraGrid.Columns.GridColumn gcFieldName;
        private DevExpress.XtraGrid.Columns.GridColumn gcColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gcActive;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItem_Active;
        private DevExpress.XtraGrid.Columns.GridColumn gcValue;
        private DevExpress.XtraEditors.CheckEdit chkExFilterActive;
    }
}
