namespace LORDELIX.Weltanix.UserConfig.UI
{
    partial class ucUser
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.grid_Data = new DevExpress.XtraGrid.GridControl();
            this.view_Data = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_Guid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Username = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_NameFirst = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_NameLast = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Active = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlConfig = new System.Windows.Forms.Panel();
            this.gcSettings = new DevExpress.XtraEditors.GroupControl();
            this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
            this.chkShowPass = new System.Windows.Forms.CheckBox();
            this.lblGuid_Name = new System.Windows.Forms.Label();
            this.lblGuid = new DevExpress.XtraEditors.LabelControl();
            this.txtUsername = new DevExpress.XtraEditors.TextEdit();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblName_User = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblName_First = new System.Windows.Forms.Label();
            this.lblName_Last = new System.Windows.Forms.Label();
            this.txtName_First = new DevExpress.XtraEditors.TextEdit();
            this.txtName_Last = new DevExpress.XtraEditors.TextEdit();
            this.tcSettings = new DevExpress.XtraTab.XtraTabControl();
            this.tpGroup_Rights = new DevExpress.XtraTab.XtraTabPage();
            this.tlpGroups_Rights = new System.Windows.Forms.TableLayoutPanel();
            this.gcRights = new DevExpress.XtraEditors.GroupControl();
            this.clbRights = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.gcGroups = new DevExpress.XtraEditors.GroupControl();
            this.clbGroups = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.tpStores = new DevExpress.XtraTab.XtraTabPage();
            this.ucSettings_Stores = new ucStores();
            this.tpSection = new DevExpress.XtraTab.XtraTabPage();
            this.ucSettings_StoreSections = new ucStoreSections();
            this.tpShares = new DevExpress.XtraTab.XtraTabPage();
            this.grid_Shares = new DevExpress.XtraGrid.GridControl();
            this.view_Shares = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_ShareGuid = new DevExpress.XtraGrid.Columns.GridColumn();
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
            this.chkActive = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangePass = new System.Windows.Forms.CheckBox();
            this.txtPasswordTTL = new System.Windows.Forms.TextBox();
            this.lblPasswordTTL = new System.Windows.Forms.Label();
            this.lblLastLoginDate = new System.Windows.Forms.Label();
            this.lblUserCreationDate = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnChange = new DevExpress.XtraEditors.SimpleButton();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.lblLastChangeDate = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grid_Data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Data)).BeginInit();
            this.pnlConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcSettings)).BeginInit();
            this.gcSettings.SuspendLayout();
            this.tlpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName_First.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName_Last.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcSettings)).BeginInit();
            this.tcSettings.SuspendLayout();
            this.tpGroup_Rights.SuspendLayout();
            this.tlpGroups_Rights.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcRights)).BeginInit();
            this.gcRights.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clbRights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcGroups)).BeginInit();
            this.gcGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clbGroups)).BeginInit();
            this.tpStores.SuspendLayout();
            this.tpSection.SuspendLayout();
            this.tpShares.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid_Shares)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Shares)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemUserSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemStoreSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEdit1View)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkActive.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterControl1.Location = new System.Drawing.Point(0, 174);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(968, 5);
            this.splitterControl1.TabIndex = 5;
            this.splitterControl1.TabStop = false;
            // 
            // grid_Data
            // 
            this.grid_Data.Dock = System.Windows.Forms.DockStyle.Top;
            this.grid_Data.Location = new System.Drawing.Point(0, 0);
            this.grid_Data.MainView = this.view_Data;
            this.grid_Data.Name = "grid_Data";
            this.grid_Data.Size = new System.Drawing.Size(968, 174);
            this.grid_Data.TabIndex = 4;
            this.grid_Data.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view_Data});
            // 
            // view_Data
            // 
            this.view_Data.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Guid,
            this.gc_Username,
            this.gc_NameFirst,
            this.gc_NameLast,
            this.gc_Active});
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
            // gc_Username
            // 
            this.gc_Username.Caption = "Username";
            this.gc_Username.FieldName = "Username";
            this.gc_Username.Name = "gc_Username";
            this.gc_Username.OptionsColumn.AllowEdit = false;
            this.gc_Username.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Username.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Username.OptionsColumn.AllowMove = false;
            this.gc_Username.OptionsColumn.AllowShowHide = false;
            this.gc_Username.OptionsColumn.ReadOnly = true;
            this.gc_Username.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Username.OptionsColumn.TabStop = false;
            this.gc_Username.Visible = true;
            this.gc_Username.VisibleIndex = 1;
            // 
            // gc_NameFirst
            // 
            this.gc_NameFirst.Caption = "NameFirst";
            this.gc_NameFirst.FieldName = "Name_First";
            this.gc_NameFirst.Name = "gc_NameFirst";
            this.gc_NameFirst.OptionsColumn.AllowEdit = false;
            this.gc_NameFirst.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_NameFirst.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_NameFirst.OptionsColumn.AllowMove = false;
            this.gc_NameFirst.OptionsColumn.AllowShowHide = false;
            this.gc_NameFirst.OptionsColumn.ReadOnly = true;
            this.gc_NameFirst.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_NameFirst.OptionsColumn.TabStop = false;
            this.gc_NameFirst.Visible = true;
            this.gc_NameFirst.VisibleIndex = 2;
            // 
            // gc_NameLast
            // 
            this.gc_NameLast.Caption = "NameLast";
            this.gc_NameLast.FieldName = "Name_Last";
            this.gc_NameLast.Name = "gc_NameLast";
            this.gc_NameLast.OptionsColumn.AllowEdit = false;
            this.gc_NameLast.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_NameLast.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_NameLast.OptionsColumn.AllowMove = false;
            this.gc_NameLast.OptionsColumn.AllowShowHide = false;
            this.gc_NameLast.OptionsColumn.ReadOnly = true;
            this.gc_NameLast.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_NameLast.OptionsColumn.TabStop = false;
            this.gc_NameLast.Visible = true;
            this.gc_NameLast.VisibleIndex = 3;
            // 
            // gc_Active
            // 
            this.gc_Active.Caption = "Active";
            this.gc_Active.FieldName = "Active";
            this.gc_Active.Name = "gc_Active";
            this.gc_Active.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Active.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Active.OptionsColumn.AllowMove = false;
            this.gc_Active.OptionsColumn.AllowShowHide = false;
            this.gc_Active.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Active.OptionsColumn.TabStop = false;
            this.gc_Active.Visible = true;
            this.gc_Active.VisibleIndex = 4;
            // 
            // pnlConfig
            // 
            this.pnlConfig.Controls.Add(this.gcSettings);
            this.pnlConfig.Controls.Add(this.tlpButtons);
            this.pnlConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConfig.Location = new System.Drawing.Point(0, 179);
            this.pnlConfig.Name = "pnlConfig";
            this.pnlConfig.Size = new System.Drawing.Size(968, 439);
            this.pnlConfig.TabIndex = 6;
            // 
            // gcSettings
            // 
            this.gcSettings.Controls.Add(this.tlpSettings);
            this.gcSettings.Controls.Add(this.tableLayoutPanel1);
            this.gcSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcSettings.Location = new System.Drawing.Point(0, 34);
            this.gcSettings.Name = "gcSettings";
            this.gcSettings.Size = new System.Drawing.Size(968, 405);
            this.gcSettings.TabIndex = 5;
            this.gcSettings.Text = "Einstellungen";
            // 
            // tlpSettings
            // 
            this.tlpSettings.ColumnCount = 6;
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 224F));
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSettings.Controls.Add(this.chkShowPass, 3, 2);
            this.tlpSettings.Controls.Add(this.lblGuid_Name, 0, 0);
            this.tlpSettings.Controls.Add(this.lblGuid, 1, 0);
            this.tlpSettings.Controls.Add(this.txtUsername, 1, 1);
            this.tlpSettings.Controls.Add(this.txtPassword, 3, 1);
            this.tlpSettings.Controls.Add(this.lblName_User, 0, 1);
            this.tlpSettings.Controls.Add(this.lblPassword, 2, 1);
            this.tlpSettings.Controls.Add(this.lblName_First, 0, 4);
            this.tlpSettings.Controls.Add(this.lblName_Last, 2, 4);
            this.tlpSettings.Controls.Add(this.txtName_First, 1, 4);
            this.tlpSettings.Controls.Add(this.txtName_Last, 3, 4);
            this.tlpSettings.Controls.Add(this.tcSettings, 0, 6);
            this.tlpSettings.Controls.Add(this.chkActive, 1, 5);
            this.tlpSettings.Controls.Add(this.chkChangePass, 4, 2);
            this.tlpSettings.Controls.Add(this.txtPasswordTTL, 5, 1);
            this.tlpSettings.Controls.Add(this.lblPasswordTTL, 4, 1);
            this.tlpSettings.Controls.Add(this.lblLastLoginDate, 5, 4);
            this.tlpSettings.Controls.Add(this.lblUserCreationDate, 4, 4);
            this.tlpSettings.Controls.Add(this.lblLastChangeDate, 4, 5);
            this.tlpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSettings.Location = new System.Drawing.Point(2, 21);
            this.tlpSettings.Name = "tlpSettings";
            this.tlpSettings.RowCount = 7;
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSettings.Size = new System.Drawing.Size(964, 353);
            this.tlpSettings.TabIndex = 0;
            this.tlpSettings.Paint += new System.Windows.Forms.PaintEventHandler(this.tlpSettings_Paint);
            // 
            // chkShowPass
            // 
            this.chkShowPass.AutoSize = true;
            this.chkShowPass.Location = new System.Drawing.Point(383, 48);
            this.chkShowPass.Name = "chkShowPass";
            this.chkShowPass.Size = new System.Drawing.Size(162, 17);
            this.chkShowPass.TabIndex = 20;
            this.chkShowPass.Text = "Zeichen im Klartext anzeigen";
            this.chkShowPass.UseVisualStyleBackColor = true;
            this.chkShowPass.CheckedChanged += new System.EventHandler(this.chkShowPass_CheckedChanged);
            // 
            // lblGuid_Name
            // 
            this.lblGuid_Name.AutoSize = true;
            this.lblGuid_Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGuid_Name.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGuid_Name.Location = new System.Drawing.Point(3, 0);
            this.lblGuid_Name.Name = "lblGuid_Name";
            this.lblGuid_Name.Size = new System.Drawing.Size(93, 19);
            this.lblGuid_Name.TabIndex = 7;
            this.lblGuid_Name.Text = "Guid:";
            this.lblGuid_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGuid
            // 
            this.lblGuid.Location = new System.Drawing.Point(102, 3);
            this.lblGuid.Name = "lblGuid";
            this.lblGuid.Size = new System.Drawing.Size(20, 13);
            this.lblGuid.TabIndex = 1;
            this.lblGuid.Text = "guid";
            // 
            // txtUsername
            // 
            this.txtUsername.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtUsername.Location = new System.Drawing.Point(102, 22);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(200, 20);
            this.txtUsername.TabIndex = 3;
            this.txtUsername.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            // 
            // txtPassword
            // 
            this.txtPassword.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtPassword.Location = new System.Drawing.Point(383, 22);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(200, 20);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblName_User
            // 
            this.lblName_User.AutoSize = true;
            this.lblName_User.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName_User.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName_User.Location = new System.Drawing.Point(3, 19);
            this.lblName_User.Name = "lblName_User";
            this.lblName_User.Size = new System.Drawing.Size(93, 26);
            this.lblName_User.TabIndex = 6;
            this.lblName_User.Text = "Benutzername:";
            this.lblName_User.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPassword.Location = new System.Drawing.Point(308, 19);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(69, 26);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Passwort:";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName_First
            // 
            this.lblName_First.AutoSize = true;
            this.lblName_First.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName_First.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName_First.Location = new System.Drawing.Point(3, 78);
            this.lblName_First.Name = "lblName_First";
            this.lblName_First.Size = new System.Drawing.Size(93, 26);
            this.lblName_First.TabIndex = 12;
            this.lblName_First.Text = "Vorname:";
            this.lblName_First.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName_Last
            // 
            this.lblName_Last.AutoSize = true;
            this.lblName_Last.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName_Last.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName_Last.Location = new System.Drawing.Point(308, 78);
            this.lblName_Last.Name = "lblName_Last";
            this.lblName_Last.Size = new System.Drawing.Size(69, 26);
            this.lblName_Last.TabIndex = 13;
            this.lblName_Last.Text = "Nachname:";
            this.lblName_Last.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtName_First
            // 
            this.txtName_First.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtName_First.Location = new System.Drawing.Point(102, 81);
            this.txtName_First.Name = "txtName_First";
            this.txtName_First.Size = new System.Drawing.Size(200, 20);
            this.txtName_First.TabIndex = 15;
            this.txtName_First.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            // 
            // txtName_Last
            // 
            this.txtName_Last.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtName_Last.Location = new System.Drawing.Point(383, 81);
            this.txtName_Last.Name = "txtName_Last";
            this.txtName_Last.Size = new System.Drawing.Size(200, 20);
            this.txtName_Last.TabIndex = 16;
            this.txtName_Last.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            // 
            // tcSettings
            // 
            this.tlpSettings.SetColumnSpan(this.tcSettings, 6);
            this.tcSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcSettings.Location = new System.Drawing.Point(3, 132);
            this.tcSettings.Name = "tcSettings";
            this.tcSettings.SelectedTabPage = this.tpGroup_Rights;
            this.tcSettings.Size = new System.Drawing.Size(958, 218);
            this.tcSettings.TabIndex = 18;
            this.tcSettings.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpGroup_Rights,
            this.tpStores,
            this.tpSection,
            this.tpShares});
            // 
            // tpGroup_Rights
            // 
            this.tpGroup_Rights.Controls.Add(this.tlpGroups_Rights);
            this.tpGroup_Rights.Name = "tpGroup_Rights";
            this.tpGroup_Rights.Size = new System.Drawing.Size(952, 190);
            this.tpGroup_Rights.Text = "Gruppen/Benutzerrechte";
            // 
            // tlpGroups_Rights
            // 
            this.tlpGroups_Rights.ColumnCount = 2;
            this.tlpGroups_Rights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGroups_Rights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGroups_Rights.Controls.Add(this.gcRights, 1, 0);
            this.tlpGroups_Rights.Controls.Add(this.gcGroups, 0, 0);
            this.tlpGroups_Rights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGroups_Rights.Location = new System.Drawing.Point(0, 0);
            this.tlpGroups_Rights.Name = "tlpGroups_Rights";
            this.tlpGroups_Rights.RowCount = 1;
            this.tlpGroups_Rights.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGroups_Rights.Size = new System.Drawing.Size(952, 190);
            this.tlpGroups_Rights.TabIndex = 0;
            // 
            // gcRights
            // 
            this.gcRights.Controls.Add(this.clbRights);
            this.gcRights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcRights.Location = new System.Drawing.Point(479, 3);
            this.gcRights.Name = "gcRights";
            this.gcRights.Size = new System.Drawing.Size(470, 184);
            this.gcRights.TabIndex = 1;
            this.gcRights.Text = "Benutzerrechte";
            // 
            // clbRights
            // 
            this.clbRights.CheckOnClick = true;
            this.clbRights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbRights.Location = new System.Drawing.Point(2, 21);
            this.clbRights.Name = "clbRights";
            this.clbRights.Size = new System.Drawing.Size(466, 161);
            this.clbRights.TabIndex = 1;
            // 
            // gcGroups
            // 
            this.gcGroups.Controls.Add(this.clbGroups);
            this.gcGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcGroups.Location = new System.Drawing.Point(3, 3);
            this.gcGroups.Name = "gcGroups";
            this.gcGroups.Size = new System.Drawing.Size(470, 184);
            this.gcGroups.TabIndex = 0;
            this.gcGroups.Text = "Gruppenzuweisung";
            // 
            // clbGroups
            // 
            this.clbGroups.CheckOnClick = true;
            this.clbGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbGroups.Location = new System.Drawing.Point(2, 21);
            this.clbGroups.Name = "clbGroups";
            this.clbGroups.Size = new System.Drawing.Size(466, 161);
            this.clbGroups.TabIndex = 0;
            this.clbGroups.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbGroups_ItemCheck);
            // 
            // tpStores
            // 
            this.tpStores.Controls.Add(this.ucSettings_Stores);
            this.tpStores.Name = "tpStores";
            this.tpStores.Size = new System.Drawing.Size(952, 190);
            this.tpStores.Text = "Filialen";
            // 
            // ucSettings_Stores
            // 
            this.ucSettings_Stores.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSettings_Stores.Location = new System.Drawing.Point(0, 0);
            this.ucSettings_Stores.Name = "ucSettings_Stores";
            this.ucSettings_Stores.Size = new System.Drawing.Size(952, 190);
            this.ucSettings_Stores.TabIndex = 0;
            // 
            // tpSection
            // 
            this.tpSection.Controls.Add(this.ucSettings_StoreSections);
            this.tpSection.Name = "tpSection";
            this.tpSection.Size = new System.Drawing.Size(952, 190);
            this.tpSection.Text = "Abteilungen";
            // 
            // ucSettings_StoreSections
            // 
            this.ucSettings_StoreSections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSettings_StoreSections.Location = new System.Drawing.Point(0, 0);
            this.ucSettings_StoreSections.Name = "ucSettings_StoreSections";
            this.ucSettings_StoreSections.Size = new System.Drawing.Size(952, 190);
            this.ucSettings_StoreSections.TabIndex = 0;
            // 
            // tpShares
            // 
            this.tpShares.Controls.Add(this.grid_Shares);
            this.tpShares.Controls.Add(this.tableLayoutPanel2);
            this.tpShares.Name = "tpShares";
            this.tpShares.Size = new System.Drawing.Size(952, 190);
            this.tpShares.Text = "Freigaben";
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
            this.repItemShareType,
            this.repItemStoreSelect});
            this.grid_Shares.Size = new System.Drawing.Size(952, 156);
            this.grid_Shares.TabIndex = 5;
            this.grid_Shares.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view_Shares});
            // 
            // view_Shares
            // 
            this.view_Shares.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_ShareGuid,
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
            this.view_Shares.OptionsView.ShowGroupPanel = false;
            this.view_Shares.OptionsView.ShowIndicator = false;
            this.view_Shares.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.view_Shares_CustomRowCellEditForEditing);
            this.view_Shares.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.view_Shares_CellValueChanging);
            this.view_Shares.Click += new System.EventHandler(this.view_Shares_Click);
            // 
            // gc_ShareGuid
            // 
            this.gc_ShareGuid.Caption = "Guid";
            this.gc_ShareGuid.FieldName = "Guid";
            this.gc_ShareGuid.Name = "gc_ShareGuid";
            this.gc_ShareGuid.OptionsColumn.AllowEdit = false;
            this.gc_ShareGuid.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareGuid.OptionsColumn.TabStop = false;
            this.gc_ShareGuid.Visible = true;
            this.gc_ShareGuid.VisibleIndex = 0;
            this.gc_ShareGuid.Width = 136;
            // 
            // gc_ShareType
            // 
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
            this.gc_ShareType.VisibleIndex = 1;
            // 
            // repItemShareType
            // 
            this.repItemShareType.AutoHeight = false;
            this.repItemShareType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemShareType.Name = "repItemShareType";
            this.repItemShareType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gc_ShareTo
            // 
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
            this.gc_ShareTo.VisibleIndex = 2;
            this.gc_ShareTo.Width = 136;
            // 
            // repItemUserSelect
            // 
            this.repItemUserSelect.AutoHeight = false;
            this.repItemUserSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemUserSelect.Name = "repItemUserSelect";
            this.repItemUserSelect.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gc_ShareStart
            // 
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
            this.gc_ShareStart.VisibleIndex = 3;
            this.gc_ShareStart.Width = 136;
            // 
            // repItemDateSelect
            // 
            this.repItemDateSelect.AutoHeight = false;
            this.repItemDateSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemDateSelect.Name = "repItemDateSelect";
            this.repItemDateSelect.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repItemDateSelect.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // gc_ShareEnd
            // 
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
            this.gc_ShareEnd.VisibleIndex = 4;
            this.gc_ShareEnd.Width = 136;
            // 
            // gc_ShareFromAdmin
            // 
            this.gc_ShareFromAdmin.Caption = "FromAdmin";
            this.gc_ShareFromAdmin.FieldName = "FromAdmin";
            this.gc_ShareFromAdmin.Name = "gc_ShareFromAdmin";
            this.gc_ShareFromAdmin.OptionsColumn.AllowEdit = false;
            this.gc_ShareFromAdmin.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_ShareFromAdmin.OptionsColumn.TabStop = false;
            this.gc_ShareFromAdmin.Visible = true;
            this.gc_ShareFromAdmin.VisibleIndex = 5;
            this.gc_ShareFromAdmin.Width = 136;
            // 
            // gc_ShareRemove
            // 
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
            this.gc_ShareRemove.VisibleIndex = 6;
            this.gc_ShareRemove.Width = 40;
            // 
            // repItemShareDelete
            // 
            this.repItemShareDelete.Name = "repItemShareDelete";
            // 
            // repItemStoreSelect
            // 
            this.repItemStoreSelect.AutoHeight = false;
            this.repItemStoreSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repItemStoreSelect.Name = "repItemStoreSelect";
            this.repItemStoreSelect.View = this.repositoryItemGridLookUpEdit1View;
            // 
            // repositoryItemGridLookUpEdit1View
            // 
            this.repositoryItemGridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.repositoryItemGridLookUpEdit1View.Name = "repositoryItemGridLookUpEdit1View";
            this.repositoryItemGridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.repositoryItemGridLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.btnShareAdd, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 156);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(952, 34);
            this.tableLayoutPanel2.TabIndex = 6;
            // 
            // btnShareAdd
            // 
            this.btnShareAdd.Location = new System.Drawing.Point(874, 3);
            this.btnShareAdd.Name = "btnShareAdd";
            this.btnShareAdd.Size = new System.Drawing.Size(75, 23);
            this.btnShareAdd.TabIndex = 0;
            this.btnShareAdd.Text = "Hinzufügen";
            this.btnShareAdd.Click += new System.EventHandler(this.btnShareAdd_Click);
            // 
            // chkActive
            // 
            this.tlpSettings.SetColumnSpan(this.chkActive, 3);
            this.chkActive.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkActive.Location = new System.Drawing.Point(102, 107);
            this.chkActive.Name = "chkActive";
            this.chkActive.Properties.AutoWidth = true;
            this.chkActive.Properties.Caption = "Benutzer ist aktiv";
            this.chkActive.Size = new System.Drawing.Size(106, 19);
            this.chkActive.TabIndex = 19;
            // 
            // chkChangePass
            // 
            this.chkChangePass.AutoSize = true;
            this.chkChangePass.Location = new System.Drawing.Point(589, 48);
            this.chkChangePass.Name = "chkChangePass";
            this.chkChangePass.Size = new System.Drawing.Size(161, 17);
            this.chkChangePass.TabIndex = 21;
            this.chkChangePass.Text = "Passwort nach Login ändern";
            this.chkChangePass.UseVisualStyleBackColor = true;
            // 
            // txtPasswordTTL
            // 
            this.txtPasswordTTL.Location = new System.Drawing.Point(813, 22);
            this.txtPasswordTTL.Name = "txtPasswordTTL";
            this.txtPasswordTTL.Size = new System.Drawing.Size(38, 20);
            this.txtPasswordTTL.TabIndex = 22;
            // 
            // lblPasswordTTL
            // 
            this.lblPasswordTTL.AutoSize = true;
            this.lblPasswordTTL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPasswordTTL.Location = new System.Drawing.Point(589, 26);
            this.lblPasswordTTL.Margin = new System.Windows.Forms.Padding(3, 7, 0, 0);
            this.lblPasswordTTL.Name = "lblPasswordTTL";
            this.lblPasswordTTL.Size = new System.Drawing.Size(220, 13);
            this.lblPasswordTTL.TabIndex = 23;
            this.lblPasswordTTL.Text = "Passwort-Gültigkeitsdauer (in Tagen):";
            // 
            // lblLastLoginDate
            // 
            this.lblLastLoginDate.AutoSize = true;
            this.lblLastLoginDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLastLoginDate.Location = new System.Drawing.Point(813, 85);
            this.lblLastLoginDate.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.lblLastLoginDate.Name = "lblLastLoginDate";
            this.lblLastLoginDate.Size = new System.Drawing.Size(103, 13);
            this.lblLastLoginDate.TabIndex = 25;
            this.lblLastLoginDate.Text = "letzt Anmeldung:";
            this.lblLastLoginDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUserCreationDate
            // 
            this.lblUserCreationDate.AutoSize = true;
            this.lblUserCreationDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserCreationDate.Location = new System.Drawing.Point(589, 85);
            this.lblUserCreationDate.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.lblUserCreationDate.Name = "lblUserCreationDate";
            this.lblUserCreationDate.Size = new System.Drawing.Size(81, 13);
            this.lblUserCreationDate.TabIndex = 24;
            this.lblUserCreationDate.Text = "angelegt am:";
            this.lblUserCreationDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 374);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(964, 29);
            this.tableLayoutPanel1.TabIndex = 19;
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(886, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOk.Location = new System.Drawing.Point(785, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Übernehmen";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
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
            this.tlpButtons.Size = new System.Drawing.Size(968, 34);
            this.tlpButtons.TabIndex = 4;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(728, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Hinzufügen";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnChange
            // 
            this.btnChange.Enabled = false;
            this.btnChange.Location = new System.Drawing.Point(809, 3);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(75, 23);
            this.btnChange.TabIndex = 1;
            this.btnChange.Text = "Bearbeiten";
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(890, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Löschen";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // lblLastChangeDate
            // 
            this.lblLastChangeDate.AutoSize = true;
            this.lblLastChangeDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLastChangeDate.Location = new System.Drawing.Point(589, 111);
            this.lblLastChangeDate.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.lblLastChangeDate.Name = "lblLastChangeDate";
            this.lblLastChangeDate.Size = new System.Drawing.Size(125, 13);
            this.lblLastChangeDate.TabIndex = 26;
            this.lblLastChangeDate.Text = "letzte Änderung am: ";
            // 
            // ucUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlConfig);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.grid_Data);
            this.Name = "ucUser";
            this.Size = new System.Drawing.Size(968, 618);
            this.Load += new System.EventHandler(this.ucUser_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid_Data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Data)).EndInit();
            this.pnlConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcSettings)).EndInit();
            this.gcSettings.ResumeLayout(false);
            this.tlpSettings.ResumeLayout(false);
            this.tlpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName_First.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName_Last.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcSettings)).EndInit();
            this.tcSettings.ResumeLayout(false);
            this.tpGroup_Rights.ResumeLayout(false);
            this.tlpGroups_Rights.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcRights)).EndInit();
            this.gcRights.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clbRights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcGroups)).EndInit();
            this.gcGroups.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clbGroups)).EndInit();
            this.tpStores.ResumeLayout(false);
            this.tpSection.ResumeLayout(false);
            this.tpShares.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid_Shares)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Shares)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemUserSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDateSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemShareDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemStoreSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEdit1View)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkActive.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tlpButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraGrid.GridControl grid_Data;
        private DevExpress.XtraGrid.Views.Grid.GridView view_Data;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Guid;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Username;
        private DevExpress.XtraGrid.Columns.GridColumn gc_NameFirst;
        private DevExpress.XtraGrid.Columns.GridColumn gc_NameLast;
        private System.Windows.Forms.Panel pnlConfig;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnChange;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private DevExpress.XtraEditors.GroupControl gcSettings;
        private System.Windows.Forms.TableLayoutPanel tlpSettings;
        private DevExpress.XtraEditors.LabelControl lblGuid;
        private DevExpress.XtraEditors.TextEdit txtUsername;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblGuid_Name;
        private System.Windows.Forms.Label lblName_User;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblName_First;
        private System.Windows.Forms.Label lblName_Last;
        private DevExpress.XtraEditors.TextEdit txtName_First;
        private DevExpress.XtraEditors.TextEdit txtName_Last;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraTab.XtraTabControl tcSettings;
        private DevExpress.XtraTab.XtraTabPage tpGroup_Rights;
        private DevExpress.XtraTab.XtraTabPage tpShares;
        private System.Windows.Forms.TableLayoutPanel tlpGroups_Rights;
        private DevExpress.XtraEditors.GroupControl gcRights;
        private DevExpress.XtraEditors.GroupControl gcGroups;
        private DevExpress.XtraEditors.CheckedListBoxControl clbGroups;
        private DevExpress.XtraEditors.CheckedListBoxControl clbRights;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Active;
        private DevExpress.XtraEditors.CheckEdit chkActive;
        private DevExpress.XtraGrid.GridControl grid_Shares;
        private DevExpress.XtraGrid.Views.Grid.GridView view_Shares;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareGuid;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareTo;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareFromAdmin;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareStart;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareEnd;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareRemove;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraEditors.SimpleButton btnShareAdd;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemUserSelect;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repItemDateSelect;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repItemShareDelete;
        private DevExpress.XtraGrid.Columns.GridColumn gc_ShareType;
        private DevExpress.XtraTab.XtraTabPage tpStores;
        private ucStores ucSettings_Stores;
        private DevExpress.XtraTab.XtraTabPage tpSection;
        private ucStoreSections ucSettings_StoreSections;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemShareType;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repItemStoreSelect;
        private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemGridLookUpEdit1View;
        private System.Windows.Forms.CheckBox chkShowPass;
        private System.Windows.Forms.CheckBox chkChangePass;
        private System.Windows.Forms.TextBox txtPasswordTTL;
        private System.Windows.Forms.Label lblPasswordTTL;
        private System.Windows.Forms.Label lblUserCreationDate;
        private System.Windows.Forms.Label lblLastLoginDate;
        private System.Windows.Forms.Label lblLastChangeDate;
    }
}
