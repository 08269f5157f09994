namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    partial class ucStoredProcedures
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
            this.tlStoredProcedures = new DevExpress.XtraTreeList.TreeList();
            this.tlcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.pnlData = new DevExpress.XtraEditors.PanelControl();
            this.gcResult = new DevExpress.XtraEditors.GroupControl();
            this.xtcResult = new DevExpress.XtraTab.XtraTabControl();
            this.pnlDoAction = new System.Windows.Forms.Panel();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.gcParameters = new DevExpress.XtraEditors.ExpandGroupControl();
            this.dgcData = new DevExpress.XtraGrid.GridControl();
            this.dgvData = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lblHeader = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tlStoredProcedures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlData)).BeginInit();
            this.pnlData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcResult)).BeginInit();
            this.gcResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtcResult)).BeginInit();
            this.pnlDoAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcParameters)).BeginInit();
            this.gcParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgcData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // tlStoredProcedures
            // 
            this.tlStoredProcedures.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcName});
            this.tlStoredProcedures.Dock = System.Windows.Forms.DockStyle.Left;
            this.tlStoredProcedures.Location = new System.Drawing.Point(0, 0);
            this.tlStoredProcedures.Name = "tlStoredProcedures";
            this.tlStoredProcedures.OptionsView.EnableAppearanceEvenRow = true;
            this.tlStoredProcedures.OptionsView.EnableAppearanceOddRow = true;
            this.tlStoredProcedures.OptionsView.ShowColumns = false;
            this.tlStoredProcedures.OptionsView.ShowHorzLines = false;
            this.tlStoredProcedures.OptionsView.ShowIndicator = false;
            this.tlStoredProcedures.OptionsView.ShowVertLines = false;
            this.tlStoredProcedures.Size = new System.Drawing.Size(207, 422);
            this.tlStoredProcedures.TabIndex = 0;
            this.tlStoredProcedures.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tlStoredProcedures_FocusedNodeChanged);
            // 
            // tlcName
            // 
            this.tlcName.Caption = "Name";
            this.tlcName.FieldName = "name";
            this.tlcName.Name = "tlcName";
            this.tlcName.OptionsColumn.AllowEdit = false;
            this.tlcName.OptionsColumn.ReadOnly = true;
            this.tlcName.Visible = true;
            this.tlcName.VisibleIndex = 0;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Location = new System.Drawing.Point(207, 0);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(5, 422);
            this.splitterControl1.TabIndex = 1;
            this.splitterControl1.TabStop = false;
            // 
            // pnlData
            // 
            this.pnlData.Controls.Add(this.gcResult);
            this.pnlData.Controls.Add(this.pnlDoAction);
            this.pnlData.Controls.Add(this.splitterControl2);
            this.pnlData.Controls.Add(this.gcParameters);
            this.pnlData.Controls.Add(this.lblHeader);
            this.pnlData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlData.Location = new System.Drawing.Point(212, 0);
            this.pnlData.Name = "pnlData";
            this.pnlData.Size = new System.Drawing.Size(441, 422);
            this.pnlData.TabIndex = 2;
            // 
            // gcResult
            // 
            this.gcResult.Controls.Add(this.xtcResult);
            this.gcResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcResult.Location = new System.Drawing.Point(2, 203);
            this.gcResult.Name = "gcResult";
            this.gcResult.Size = new System.Drawing.Size(437, 217);
            this.gcResult.TabIndex = 7;
            this.gcResult.Text = "Ergebnis";
            // 
            // xtcResult
            // 
            this.xtcResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtcResult.Location = new System.Drawing.Point(2, 22);
            this.xtcResult.Name = "xtcResult";
            this.xtcResult.Size = new System.Drawing.Size(433, 193);
            this.xtcResult.TabIndex = 0;
            // 
            // pnlDoAction
            // 
            this.pnlDoAction.Controls.Add(this.simpleButton1);
            this.pnlDoAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDoAction.Location = new System.Drawing.Point(2, 181);
            this.pnlDoAction.Name = "pnlDoAction";
            this.pnlDoAction.Size = new System.Drawing.Size(437, 22);
            this.pnlDoAction.TabIndex = 6;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Dock = System.Windows.Forms.DockStyle.Right;
            this.simpleButton1.Enabled = false;
            this.simpleButton1.Location = new System.Drawing.Point(362, 0);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 22);
            this.simpleButton1.TabIndex = 0;
            this.simpleButton1.Text = "Ausführen";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // splitterControl2
            // 
            this.splitterControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterControl2.Location = new System.Drawing.Point(2, 176);
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.Size = new System.Drawing.Size(437, 5);
            this.splitterControl2.TabIndex = 5;
            this.splitterControl2.TabStop = false;
            // 
            // gcParameters
            // 
            this.gcParameters.CollapsedSize = 1;
            this.gcParameters.Controls.Add(this.dgcData);
            this.gcParameters.Cursor = System.Windows.Forms.Cursors.Default;
            this.gcParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.gcParameters.ExpandedSize = 152;
            this.gcParameters.Location = new System.Drawing.Point(2, 24);
            this.gcParameters.Name = "gcParameters";
            this.gcParameters.Size = new System.Drawing.Size(437, 152);
            this.gcParameters.TabIndex = 4;
            this.gcParameters.Text = "Parameter";
            // 
            // dgcData
            // 
            this.dgcData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgcData.Location = new System.Drawing.Point(2, 22);
            this.dgcData.MainView = this.dgvData;
            this.dgcData.Name = "dgcData";
            this.dgcData.Size = new System.Drawing.Size(433, 128);
            this.dgcData.TabIndex = 1;
            this.dgcData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dgvData});
            // 
            // dgvData
            // 
            this.dgvData.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcName,
            this.gcValue});
            this.dgvData.GridControl = this.dgcData;
            this.dgvData.Name = "dgvData";
            this.dgvData.OptionsView.EnableAppearanceEvenRow = true;
            this.dgvData.OptionsView.EnableAppearanceOddRow = true;
            this.dgvData.OptionsView.ShowGroupPanel = false;
            this.dgvData.OptionsView.ShowIndicator = false;
            // 
            // gcName
            // 
            this.gcName.Caption = "Name";
            this.gcName.FieldName = "PARAMETER_NAME";
            this.gcName.Name = "gcName";
            this.gcName.OptionsColumn.AllowEdit = false;
            this.gcName.OptionsColumn.ReadOnly = true;
            this.gcName.OptionsColumn.ShowInCustomizationForm = false;
            this.gcName.OptionsColumn.ShowInExpressionEditor = false;
            this.gcName.OptionsColumn.TabStop = false;
            this.gcName.Visible = true;
            this.gcName.VisibleIndex = 0;
            // 
            // gcValue
            // 
            this.gcValue.Caption = "Wert";
            this.gcValue.FieldName = "value";
            this.gcValue.Name = "gcValue";
            this.gcValue.OptionsColumn.ShowInCustomizationForm = false;
            this.gcValue.OptionsColumn.ShowInExpressionEditor = false;
            this.gcValue.Visible = true;
            this.gcValue.VisibleIndex = 1;
            // 
            // lblHeader
            // 
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(2, 2);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(437, 22);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucStoredProcedures
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlData);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.tlStoredProcedures);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ucStoredProcedures";
            this.Size = new System.Drawing.Size(653, 422);
            this.Load += new System.EventHandler(this.ucStoredProcedures_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tlStoredProcedures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlData)).EndInit();
            this.pnlData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcResult)).EndInit();
            this.gcResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtcResult)).EndInit();
            this.pnlDoAction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcParameters)).EndInit();
            this.gcParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgcData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tlStoredProcedures;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcName;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraEditors.PanelControl pnlData;
        private System.Windows.Forms.Label lblHeader;
        private DevExpress.XtraGrid.GridControl dgcData;
        private DevExpress.XtraGrid.Views.Grid.GridView dgvData;
        private DevExpress.XtraEditors.ExpandGroupControl gcParameters;
        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraGrid.Columns.GridColumn gcValue;
        private DevExpress.XtraEditors.GroupControl gcResult;
        private System.Windows.Forms.Panel pnlDoAction;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraTab.XtraTabControl xtcResult;

    }
}
