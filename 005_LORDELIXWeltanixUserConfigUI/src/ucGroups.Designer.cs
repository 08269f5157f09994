namespace LORDELIX.Weltanix.UserConfig.UI
{
    partial class ucGroups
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
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.grid_Data = new DevExpress.XtraGrid.GridControl();
            this.view_Data = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_Guid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Description = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_UserDefined = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlConfig = new System.Windows.Forms.Panel();
            this.gcSettings = new DevExpress.XtraEditors.GroupControl();
            this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
            this.lblGuid = new DevExpress.XtraEditors.LabelControl();
            this.chkGroupGlobal = new DevExpress.XtraEditors.CheckEdit();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.lblGuid_Name = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.clbGroupRights = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnChange = new DevExpress.XtraEditors.SimpleButton();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.gcRights = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.grid_Data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Data)).BeginInit();
            this.pnlConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcSettings)).BeginInit();
            this.gcSettings.SuspendLayout();
            this.tlpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkGroupGlobal.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clbGroupRights)).BeginInit();
            this.tlpButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcRights)).BeginInit();
            this.gcRights.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterControl1.Location = new System.Drawing.Point(0, 221);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(673, 6);
            this.splitterControl1.TabIndex = 3;
            this.splitterControl1.TabStop = false;
            // 
            // grid_Data
            // 
            this.grid_Data.Dock = System.Windows.Forms.DockStyle.Top;
            this.grid_Data.Location = new System.Drawing.Point(0, 0);
            this.grid_Data.MainView = this.view_Data;
            this.grid_Data.Name = "grid_Data";
            this.grid_Data.Size = new System.Drawing.Size(673, 221);
            this.grid_Data.TabIndex = 2;
            this.grid_Data.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view_Data});
            // 
            // view_Data
            // 
            this.view_Data.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Guid,
            this.gc_Name,
            this.gc_Description,
            this.gc_UserDefined});
            this.view_Data.GridControl = this.grid_Data;
            this.view_Data.Name = "view_Data";
            this.view_Data.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.view_Data.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.view_Data.OptionsBehavior.AutoPopulateColumns = false;
            this.view_Data.OptionsCustomization.AllowColumnMoving = false;
            this.view_Data.OptionsCustomization.AllowQuickHideColumns = false;
            this.view_Data.OptionsView.ShowGroupPanel = false;
            this.view_Data.OptionsView.ShowIndicator = false;
            this.view_Data.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.view_Data_FocusedRowChanged);
            this.view_Data.DoubleClick += new System.EventHandler(this.view_Data_DoubleClick);
            // 
            // gc_Guid
            // 
            this.gc_Guid.Caption = "Guid";
            this.gc_Guid.FieldName = "Guid";
            this.gc_Guid.Name = "gc_Guid";
            this.gc_Guid.OptionsColumn.AllowEdit = false;
            this.gc_Guid.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Guid.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Guid.OptionsColumn.AllowMove = false;
            this.gc_Guid.OptionsColumn.AllowShowHide = false;
            this.gc_Guid.OptionsColumn.ReadOnly = true;
            this.gc_Guid.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Guid.OptionsColumn.TabStop = false;
            this.gc_Guid.Visible = true;
            this.gc_Guid.VisibleIndex = 0;
            // 
            // gc_Name
            // 
            this.gc_Name.Caption = "Name";
            this.gc_Name.FieldName = "Name";
            this.gc_Name.Name = "gc_Name";
            this.gc_Name.OptionsColumn.AllowEdit = false;
            this.gc_Name.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Name.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Name.OptionsColumn.AllowMove = false;
            this.gc_Name.OptionsColumn.AllowShowHide = false;
            this.gc_Name.OptionsColumn.ReadOnly = true;
            this.gc_Name.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Name.OptionsColumn.TabStop = false;
            this.gc_Name.Visible = true;
            this.gc_Name.VisibleIndex = 1;
            // 
            // gc_Description
            // 
            this.gc_Description.Caption = "Description";
            this.gc_Description.FieldName = "Description";
            this.gc_Description.Name = "gc_Description";
            this.gc_Description.OptionsColumn.AllowEdit = false;
            this.gc_Description.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Description.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Description.OptionsColumn.AllowMove = false;
            this.gc_Description.OptionsColumn.AllowShowHide = false;
            this.gc_Description.OptionsColumn.ReadOnly = true;
            this.gc_Description.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Description.OptionsColumn.TabStop = false;
            this.gc_Description.Visible = true;
            this.gc_Description.VisibleIndex = 2;
            // 
            // gc_UserDefined
            // 
            this.gc_UserDefined.Caption = "UserDefined";
            this.gc_UserDefined.FieldName = "UserDefined";
            this.gc_UserDefined.Name = "gc_UserDefined";
            this.gc_UserDefined.OptionsColumn.AllowEdit = false;
            this.gc_UserDefined.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_UserDefined.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_UserDefined.OptionsColumn.AllowMove = false;
            this.gc_UserDefined.OptionsColumn.AllowShowHide = false;
            this.gc_UserDefined.OptionsColumn.ReadOnly = true;
            this.gc_UserDefined.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_UserDefined.OptionsColumn.TabStop = false;
            this.gc_UserDefined.Visible = true;
            this.gc_UserDefined.VisibleIndex = 3;
            // 
            // pnlConfig
            // 
            this.pnlConfig.AutoScroll = true;
            this.pnlConfig.Controls.Add(this.gcSettings);
            this.pnlConfig.Controls.Add(this.tlpButtons);
            this.pnlConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConfig.Location = new System.Drawing.Point(0, 227);
            this.pnlConfig.Name = "pnlConfig";
            this.pnlConfig.Size = new System.Drawing.Size(673, 417);
            this.pnlConfig.TabIndex = 5;
            // 
            // gcSettings
            // 
            this.gcSettings.Controls.Add(this.tlpSettings);
            this.gcSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcSettings.Location = new System.Drawing.Point(0, 34);
            this.gcSettings.Name = "gcSettings";
            this.gcSettings.Size = new System.Drawing.Size(673, 383);
            this.gcSettings.TabIndex = 4;
            this.gcSettings.Text = "Einstellungen";
            // 
            // tlpSettings
            // 
            this.tlpSettings.ColumnCount = 2;
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSettings.Controls.Add(this.lblGuid, 1, 0);
            this.tlpSettings.Controls.Add(this.chkGroupGlobal, 1, 1);
            this.tlpSettings.Controls.Add(this.tableLayoutPanel1, 0, 6);
            this.tlpSettings.Controls.Add(this.lblGuid_Name, 0, 0);
            this.tlpSettings.Controls.Add(this.lblName, 0, 2);
            this.tlpSettings.Controls.Add(this.lblDescription, 0, 3);
            this.tlpSettings.Controls.Add(this.gcRights, 0, 5);
            this.tlpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSettings.Location = new System.Drawing.Point(2, 22);
            this.tlpSettings.Name = "tlpSettings";
            this.tlpSettings.RowCount = 7;
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.Size = new System.Drawing.Size(669, 359);
            this.tlpSettings.TabIndex = 0;
            // 
            // lblGuid
            // 
            this.lblGuid.Location = new System.Drawing.Point(95, 3);
            this.lblGuid.Name = "lblGuid";
            this.lblGuid.Size = new System.Drawing.Size(20, 13);
            this.lblGuid.TabIndex = 1;
            this.lblGuid.Text = "guid";
            // 
            // chkGroupGlobal
            // 
            this.chkGroupGlobal.Location = new System.Drawing.Point(95, 22);
            this.chkGroupGlobal.Name = "chkGroupGlobal";
            this.chkGroupGlobal.Properties.Caption = "Globale Gruppe erstellen";
            this.chkGroupGlobal.Size = new System.Drawing.Size(158, 19);
            this.chkGroupGlobal.TabIndex = 9;
            this.chkGroupGlobal.CheckedChanged += new System.EventHandler(this.chkGroupGlobal_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tlpSettings.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 324);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(663, 32);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(585, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOk.Location = new System.Drawing.Point(484, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Übernehmen";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblGuid_Name
            // 
            this.lblGuid_Name.AutoSize = true;
            this.lblGuid_Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGuid_Name.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGuid_Name.Location = new System.Drawing.Point(3, 0);
            this.lblGuid_Name.Name = "lblGuid_Name";
            this.lblGuid_Name.Size = new System.Drawing.Size(86, 19);
            this.lblGuid_Name.TabIndex = 11;
            this.lblGuid_Name.Text = "Guid:";
            this.lblGuid_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Location = new System.Drawing.Point(3, 44);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(86, 31);
            this.lblName.TabIndex = 12;
            this.lblName.Text = "Bezeichnung:";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(3, 75);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(86, 31);
            this.lblDescription.TabIndex = 13;
            this.lblDescription.Text = "Beschreibung:";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // clbGroupRights
            // 
            this.clbGroupRights.CheckOnClick = true;
            this.clbGroupRights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbGroupRights.Location = new System.Drawing.Point(2, 22);
            this.clbGroupRights.Name = "clbGroupRights";
            this.clbGroupRights.Size = new System.Drawing.Size(659, 170);
            this.clbGroupRights.TabIndex = 0;
            // 
            // tlpButtons
            // 
            this.tlpButtons.ColumnCount = 4;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButtons.Controls.Add(this.btnAdd, 1, 0);
            this.tlpButtons.Controls.Add(this.btnChange, 2, 0);
            this.tlpButtons.Controls.Add(this.btnDelete, 3, 0);
            this.tlpButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpButtons.Location = new System.Drawing.Point(0, 0);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 2;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpButtons.Size = new System.Drawing.Size(673, 34);
            this.tlpButtons.TabIndex = 3;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(433, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Hinzufügen";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnChange
            // 
            this.btnChange.Enabled = false;
            this.btnChange.Location = new System.Drawing.Point(514, 3);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(75, 23);
            this.btnChange.TabIndex = 1;
            this.btnChange.Text = "Bearbeiten";
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(595, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Löschen";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // gcRights
            // 
            this.tlpSettings.SetColumnSpan(this.gcRights, 2);
            this.gcRights.Controls.Add(this.clbGroupRights);
            this.gcRights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcRights.Location = new System.Drawing.Point(3, 124);
            this.gcRights.Name = "gcRights";
            this.gcRights.Size = new System.Drawing.Size(663, 194);
            this.gcRights.TabIndex = 15;
            this.gcRights.Text = "Rechte";
            // 
            // ucGroups
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlConfig);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.grid_Data);
            this.Name = "ucGroups";
            this.Size = new System.Drawing.Size(673, 644);
            this.Load += new System.EventHandler(this.ucGroups_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid_Data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Data)).EndInit();
            this.pnlConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcSettings)).EndInit();
            this.gcSettings.ResumeLayout(false);
            this.tlpSettings.ResumeLayout(false);
            this.tlpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkGroupGlobal.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clbGroupRights)).EndInit();
            this.tlpButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcRights)).EndInit();
            this.gcRights.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraGrid.GridControl grid_Data;
        private DevExpress.XtraGrid.Views.Grid.GridView view_Data;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Guid;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Name;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Description;
        private DevExpress.XtraGrid.Columns.GridColumn gc_UserDefined;
        private System.Windows.Forms.Panel pnlConfig;
        private DevExpress.XtraEditors.GroupControl gcSettings;
        private System.Windows.Forms.TableLayoutPanel tlpSettings;
        private DevExpress.XtraEditors.LabelControl lblGuid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnChange;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private DevExpress.XtraEditors.CheckEdit chkGroupGlobal;
        private DevExpress.XtraEditors.CheckedListBoxControl clbGroupRights;
        private System.Windows.Forms.Label lblGuid_Name;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblDescription;
        private DevExpress.XtraEditors.GroupControl gcRights;
    }
}
