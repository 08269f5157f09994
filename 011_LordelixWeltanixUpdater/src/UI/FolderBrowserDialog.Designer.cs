namespace Lordelix.Weltanix.Updater.UI
{
    partial class FolderBrowserDialog
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlControls = new DevExpress.XtraEditors.PanelControl();
            this.tvDirectories = new DevExpress.XtraTreeList.TreeList();
            this.tlcPath = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.editable = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.pnlHeader = new DevExpress.XtraEditors.PanelControl();
            this.lblHeader = new System.Windows.Forms.Label();
            this.tlpDoAction = new System.Windows.Forms.TableLayoutPanel();
            this.chkDoAction = new DevExpress.XtraEditors.CheckEdit();
            this.lblDoAction = new System.Windows.Forms.Label();
            this.lblParams = new System.Windows.Forms.Label();
            this.tbParams = new System.Windows.Forms.TextBox();
            this.pnlButtons = new DevExpress.XtraEditors.PanelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnNewDirectory = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.pnlControls)).BeginInit();
            this.pnlControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvDirectories)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeader)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.tlpDoAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDoAction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlControls
            // 
            this.pnlControls.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.pnlControls.Appearance.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
            this.pnlControls.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this.pnlControls.Appearance.Options.UseBackColor = true;
            this.pnlControls.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlControls.Controls.Add(this.tvDirectories);
            this.pnlControls.Controls.Add(this.pnlHeader);
            this.pnlControls.Controls.Add(this.tlpDoAction);
            this.pnlControls.Controls.Add(this.pnlButtons);
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlControls.LookAndFeel.SkinName = "Black";
            this.pnlControls.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlControls.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlControls.Location = new System.Drawing.Point(0, 0);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new System.Drawing.Size(403, 343);
            this.pnlControls.TabIndex = 3;
            // 
            // tvDirectories
            // 
            this.tvDirectories.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcPath,
            this.tlcName,
            this.editable});
            this.tvDirectories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvDirectories.Location = new System.Drawing.Point(0, 25);
            this.tvDirectories.Name = "tvDirectories";
            this.tvDirectories.OptionsBehavior.PopulateServiceColumns = true;
            this.tvDirectories.OptionsMenu.EnableColumnMenu = false;
            this.tvDirectories.OptionsView.EnableAppearanceEvenRow = true;
            this.tvDirectories.OptionsView.EnableAppearanceOddRow = true;
            this.tvDirectories.OptionsView.ShowColumns = false;
            this.tvDirectories.OptionsView.ShowIndicator = false;
            this.tvDirectories.Size = new System.Drawing.Size(403, 266);
            this.tvDirectories.TabIndex = 4;
            this.tvDirectories.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tvDirectories_FocusedNodeChanged);
            this.tvDirectories.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tvDirectories_CellValueChanged);
            // 
            // tlcPath
            // 
            this.tlcPath.Caption = "Drive";
            this.tlcPath.FieldName = "path";
            this.tlcPath.Name = "tlcPath";
            // 
            // tlcName
            // 
            this.tlcName.Caption = "Path";
            this.tlcName.FieldName = "name";
            this.tlcName.Name = "tlcName";
            this.tlcName.OptionsColumn.AllowEdit = false;
            this.tlcName.OptionsColumn.AllowMove = false;
            this.tlcName.OptionsColumn.AllowSort = false;
            this.tlcName.OptionsColumn.ReadOnly = true;
            this.tlcName.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcName.Visible = true;
            this.tlcName.VisibleIndex = 0;
            // 
            // editable
            // 
            this.editable.Caption = "CanEdit";
            this.editable.FieldName = "editable";
            this.editable.Name = "editable";
            // 
            // pnlHeader
            // 
            this.pnlHeader.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeader.Appearance.Options.UseBackColor = true;
            this.pnlHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(403, 25);
            this.pnlHeader.TabIndex = 3;
            // 
            // lblHeader
            // 
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeader.Font = new System.Drawing.Font("Segoe UI", 9.25F, System.Drawing.FontStyle.Bold);
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(403, 25);
            this.lblHeader.TabIndex = 2;
            this.lblHeader.Text = "HeaderText";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpDoAction
            // 
            this.tlpDoAction.BackColor = System.Drawing.Color.Transparent;
            this.tlpDoAction.ColumnCount = 4;
            this.tlpDoAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDoAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpDoAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 67F));
            this.tlpDoAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 145F));
            this.tlpDoAction.Controls.Add(this.chkDoAction, 0, 0);
            this.tlpDoAction.Controls.Add(this.lblDoAction, 1, 0);
            this.tlpDoAction.Controls.Add(this.lblParams, 2, 0);
            this.tlpDoAction.Controls.Add(this.tbParams, 3, 0);
            this.tlpDoAction.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpDoAction.Location = new System.Drawing.Point(0, 291);
            this.tlpDoAction.Name = "tlpDoAction";
            this.tlpDoAction.RowCount = 1;
            this.tlpDoAction.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDoAction.Size = new System.Drawing.Size(403, 26);
            this.tlpDoAction.TabIndex = 2;
            // 
            // chkDoAction
            // 
            this.chkDoAction.Location = new System.Drawing.Point(3, 4);
            this.chkDoAction.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.chkDoAction.Name = "chkDoAction";
            this.chkDoAction.Properties.Caption = "";
            this.chkDoAction.Size = new System.Drawing.Size(23, 19);
            this.chkDoAction.TabIndex = 0;
            this.chkDoAction.CheckedChanged += new System.EventHandler(this.chkDoAction_CheckedChanged);
            // 
            // lblDoAction
            // 
            this.lblDoAction.AutoSize = true;
            this.lblDoAction.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblDoAction.Location = new System.Drawing.Point(32, 0);
            this.lblDoAction.Name = "lblDoAction";
            this.lblDoAction.Size = new System.Drawing.Size(75, 26);
            this.lblDoAction.TabIndex = 1;
            this.lblDoAction.Text = "DoActionText";
            this.lblDoAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblParams
            // 
            this.lblParams.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblParams.AutoSize = true;
            this.lblParams.Location = new System.Drawing.Point(205, 6);
            this.lblParams.Name = "lblParams";
            this.lblParams.Size = new System.Drawing.Size(38, 13);
            this.lblParams.TabIndex = 3;
            this.lblParams.Text = "label1";
            this.lblParams.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbParams
            // 
            this.tbParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbParams.Location = new System.Drawing.Point(264, 3);
            this.tbParams.Name = "tbParams";
            this.tbParams.Size = new System.Drawing.Size(136, 22);
            this.tbParams.TabIndex = 2;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlButtons.Appearance.Options.UseBackColor = true;
            this.pnlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlButtons.Controls.Add(this.tableLayoutPanel1);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.pnlButtons.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlButtons.Location = new System.Drawing.Point(0, 317);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(403, 26);
            this.pnlButtons.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnNewDirectory, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(403, 26);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 20);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(214, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(85, 20);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnNewDirectory
            // 
            this.btnNewDirectory.Location = new System.Drawing.Point(3, 3);
            this.btnNewDirectory.Name = "btnNewDirectory";
            this.btnNewDirectory.Size = new System.Drawing.Size(158, 20);
            this.btnNewDirectory.TabIndex = 0;
            this.btnNewDirectory.Text = "Neues Verzeichnis";
            this.btnNewDirectory.Visible = false;
            this.btnNewDirectory.Click += new System.EventHandler(this.btnNewDirectory_Click);
            // 
            // FolderBrowserDialog
            // 
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(403, 343);
            this.Controls.Add(this.pnlControls);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolderBrowserDialog";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.FolderBrowserDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pnlControls)).EndInit();
            this.pnlControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tvDirectories)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeader)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.tlpDoAction.ResumeLayout(false);
            this.tlpDoAction.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDoAction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.PanelControl pnlControls;      
        private DevExpress.XtraTreeList.TreeList tvDirectories;
        private DevExpress.XtraEditors.PanelControl pnlHeader;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.TableLayoutPanel tlpDoAction;
        private DevExpress.XtraEditors.CheckEdit chkDoAction;
        private System.Windows.Forms.Label lblDoAction;
        private DevExpress.XtraEditors.PanelControl pnlButtons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnNewDirectory;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPath;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn editable;
        private System.Windows.Forms.TextBox tbParams;
        private System.Windows.Forms.Label lblParams;
    }
}
