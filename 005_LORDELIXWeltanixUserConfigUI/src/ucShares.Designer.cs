namespace LORDELIX.Weltanix.UserConfig.UI
{
    partial class ucShares
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid_Shares = new DevExpress.XtraGrid.GridControl();
            this.view_Shares = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_ShareGuid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_ShareFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemUserFrom = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gc_ShareType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemShareType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gc_ShareTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemUserSelect = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gc_ShareStart = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemDateSelect = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.gc_ShareEnd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_ShareFromAdmin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_ShareRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemShareDelete = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.repItemStoreSelect = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.repositoryItemGridLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnShareAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();

            ((System.ComponentModel.ISupportInitialize)(this.grid_Shares)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Shares)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemUserFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemUserSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemStoreSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEdit1View)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid_Shares
            // 
            this.grid_Shares.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_Shares.Location = new System.Drawing.Point(0, 0);
            this.grid_Shares.MainView = this.view_Shares;
            this.grid_Shares.Name = "grid_Shares";
            this.grid_Shares.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemUserSelect,
            this.repItemDateSelect,
            this.repItemShareDelete,
            this.repItemUserFrom,
            this.repItemShareType,
            this.repItemStoreSelect});
            this.grid_Shares.Size = new System.Drawing.Size(717, 391);
            this.grid_Shares.TabIndex = 7;
            this.grid_Shares.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view_Shares});
            // 
            // view_Shares
            // 
            this.view_Shares.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_ShareGuid,
            this.gc_ShareFrom,
            this.gc_ShareType,
            this.gc_ShareTo,
            this.gc_ShareStart,
            this.gc_ShareEnd,
            this.gc_ShareFromAdmin,
            this.gc_ShareRemove});
            this.view_Shares.GridControl = this.grid_Shares;
            this.view_Shares.Name = "view_Shares";
            this.view_Shares.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.view_Shares.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.view_Shares.OptionsBehavior.AutoPopulateColumns = false;
            this.view_Shares.OptionsCustomization.AllowColumnMoving = false;
            this.view_Shares.OptionsCustomization.AllowQuickHideColumns = false;
            // 
            // OptionsView
            // 
            this.view_Shares.OptionsView.ShowGroupPanel = false;
            this.view_Shares.OptionsView.ShowIndicator = false;

            this.view_Shares.Click += new System.EventHandler(this.view_Shares_Click);
            this.view_Shares.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.view_Shares_CellValueChanging);
            this.view_Shares.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.view_Shares_CustomRowCellEditForEditing);
            this.view_Shares.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.view_Shares_ShowingEditor);
            this.gc_ShareGuid.Caption = "Guid";
            this.gc_ShareGuid.FieldName = "Guid";
            this.gc_ShareGuid.Name = "gc_ShareGuid";
            this.gc_ShareGuid.OptionsColumn.AllowEdit = false;
            this.gc_ShareGuid.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareGuid.OptionsColumn.TabStop = false;
            this.gc_ShareGuid.Visible = true;
            this.gc_ShareGuid.VisibleIndex = 0;
            this.gc_ShareGuid.Width = 136;

            this.gc_ShareFrom.Caption = "ShareFrom";
            this.gc_ShareFrom.ColumnEdit = this.repItemUserFrom;
            this.gc_ShareFrom.FieldName = "UserName_From";
            this.gc_ShareFrom.Name = "gc_ShareFrom";
            this.gc_ShareFrom.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareFrom.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareFrom.OptionsColumn.AllowMove = false;
            this.gc_ShareFrom.OptionsColumn.AllowShowHide = false;
            this.gc_ShareFrom.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareFrom.Visible = true;
            this.gc_ShareFrom.VisibleIndex = 1;
            this.repItemUserFrom.AutoHeight = false;
            this.repItemUserFrom.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemUserFrom.Name = "repItemUserFrom";
            this.repItemUserFrom.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            this.gc_ShareType.Caption = "Typ";
            this.gc_ShareType.ColumnEdit = this.repItemShareType;
            this.gc_ShareType.FieldName = "ShareType";
            this.gc_ShareType.Name = "gc_ShareType";
            this.gc_ShareType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareType.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareType.OptionsColumn.AllowMove = false;
            this.gc_ShareType.OptionsColumn.AllowShowHide = false;
            this.gc_ShareType.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareType.Visible = true;
            this.gc_ShareType.VisibleIndex = 2;
            this.repItemShareType.AutoHeight = false;
            this.repItemShareType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemShareType.Name = "repItemShareType";
            this.repItemShareType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            this.gc_ShareTo.Caption = "To";
            this.gc_ShareTo.ColumnEdit = this.repItemUserSelect;
            this.gc_ShareTo.FieldName = "UserName_To";
            this.gc_ShareTo.Name = "gc_ShareTo";
            this.gc_ShareTo.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareTo.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareTo.OptionsColumn.AllowMove = false;
            this.gc_ShareTo.OptionsColumn.AllowShowHide = false;
            this.gc_ShareTo.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareTo.Visible = true;
            this.gc_ShareTo.VisibleIndex = 3;
            this.gc_ShareTo.Width = 136;
            this.repItemUserSelect.AutoHeight = false;
            this.repItemUserSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemUserSelect.Name = "repItemUserSelect";
            this.repItemUserSelect.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            this.gc_ShareStart.Caption = "ShareStart";
            this.gc_ShareStart.ColumnEdit = this.repItemDateSelect;
            this.gc_ShareStart.FieldName = "DateFrom";
            this.gc_ShareStart.Name = "gc_ShareStart";
            this.gc_ShareStart.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareStart.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareStart.OptionsColumn.AllowMove = false;
            this.gc_ShareStart.OptionsColumn.AllowShowHide = false;
            this.gc_ShareStart.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareStart.Visible = true;
            this.gc_ShareStart.VisibleIndex = 4;
            this.gc_ShareStart.Width = 136;
            this.repItemDateSelect.AutoHeight = false;
            this.repItemDateSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemDateSelect.Name = "repItemDateSelect";
            this.repItemDateSelect.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repItemDateSelect.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});

            this.gc_ShareEnd.Caption = "ShareEnd";
            this.gc_ShareEnd.ColumnEdit = this.repItemDateSelect;
            this.gc_ShareEnd.FieldName = "DateTo";
            this.gc_ShareEnd.Name = "gc_ShareEnd";
            this.gc_ShareEnd.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareEnd.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareEnd.OptionsColumn.AllowMove = false;
            this.gc_ShareEnd.OptionsColumn.AllowShowHide = false;
            this.gc_ShareEnd.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareEnd.Visible = true;
            this.gc_ShareEnd.VisibleIndex = 5;
            this.gc_ShareEnd.Width = 136;

            this.gc_ShareFromAdmin.Caption = "FromAdmin";
            this.gc_ShareFromAdmin.FieldName = "FromAdmin";
            this.gc_ShareFromAdmin.Name = "gc_ShareFromAdmin";
            this.gc_ShareFromAdmin.OptionsColumn.AllowEdit = false;
            this.gc_ShareFromAdmin.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareFromAdmin.OptionsColumn.TabStop = false;
            this.gc_ShareFromAdmin.Visible = true;
            this.gc_ShareFromAdmin.VisibleIndex = 6;
            this.gc_ShareFromAdmin.Width = 136;

            this.gc_ShareRemove.Caption = "Delete";
            this.gc_ShareRemove.ColumnEdit = this.repItemShareDelete;
            this.gc_ShareRemove.FieldName = "delete";
            this.gc_ShareRemove.MaxWidth = 40;
            this.gc_ShareRemove.MinWidth = 40;
            this.gc_ShareRemove.Name = "gc_ShareRemove";
            this.gc_ShareRemove.OptionsColumn.AllowEdit = false;
            this.gc_ShareRemove.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareRemove.OptionsColumn.AllowIncrementalSearch = false;
            this.gc_ShareRemove.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareRemove.OptionsColumn.AllowMove = false;
            this.gc_ShareRemove.OptionsColumn.AllowShowHide = false;
            this.gc_ShareRemove.OptionsColumn.AllowSize = false;
            this.gc_ShareRemove.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gc_ShareRemove.OptionsColumn.FixedWidth = true;
            this.gc_ShareRemove.OptionsColumn.ReadOnly = true;
            this.gc_ShareRemove.OptionsColumn.ShowCaption = false;
            this.gc_ShareRemove.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareRemove.OptionsColumn.TabStop = false;
            this.gc_ShareRemove.Visible = true;
            this.gc_ShareRemove.VisibleIndex = 7;
            this.gc_ShareRemove.Width = 40;
            this.repItemShareDelete.Name = "repItemShareDelete";

            this.repItemStoreSelect.AutoHeight = false;
            this.repItemStoreSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemStoreSelect.Name = "repItemStoreSelect";
            this.repItemStoreSelect.View = this.repositoryItemGridLookUpEdit1View;

            this.repositoryItemGridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.repositoryItemGridLookUpEdit1View.Name = "repositoryItemGridLookUpEdit1View";
            this.repositoryItemGridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            // 
            // OptionsView
            // 
            this.repositoryItemGridLookUpEdit1View.OptionsView.ShowGroupPanel = false;

            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.btnClose, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnShareAdd, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 391);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(717, 32);
            this.tableLayoutPanel2.TabIndex = 8;
            // 
            // btnShareAdd
            // 
            this.btnShareAdd.Location = new System.Drawing.Point(538, 3);
            this.btnShareAdd.Name = "btnShareAdd";
            this.btnShareAdd.Size = new System.Drawing.Size(75, 23);
            this.btnShareAdd.TabIndex = 0;
            this.btnShareAdd.Text = "Hinzufügen";
            this.btnShareAdd.Click += new System.EventHandler(this.btnShareAdd_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(639, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Schließen";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ucShares
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid_Shares);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "ucShares";
            this.Size = new System.Drawing.Size(717, 423);
            this.Load += new System.EventHandler(this.ucShares_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid_Shares)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Shares)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemUserFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemUserSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemStoreSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEdit1View)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl grid_Shares;
        private DevExpress.XtraGrid.Views.Grid.GridView view_Shares;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareGuid;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareTo;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemUserSelect;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareStart;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repItemDateSelect;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareEnd;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareFromAdmin;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareRemove;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repItemShareDelete;
        
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraEditors.SimpleButton btnShareAdd;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareFrom;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemUserFrom;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemShareType;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repItemStoreSelect;
        private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemGridLookUpEdit1View;
        private DevExpress.XtraEditors.SimpleButton btnClose;
    }
}
