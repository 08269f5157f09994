namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    partial class ucSQLEditor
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
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.gcSQLText = new DevExpress.XtraEditors.ExpandGroupControl();
            this.txtSQLText = new System.Windows.Forms.RichTextBox();
            this.pnlDoAction = new System.Windows.Forms.Panel();
            this.btnExecute = new DevExpress.XtraEditors.SimpleButton();
            this.gcResult = new DevExpress.XtraEditors.GroupControl();
            this.xtcResult = new DevExpress.XtraTab.XtraTabControl();
            ((System.ComponentModel.ISupportInitialize)(this.gcSQLText)).BeginInit();
            this.gcSQLText.SuspendLayout();
            this.pnlDoAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcResult)).BeginInit();
            this.gcResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtcResult)).BeginInit();
            this.SuspendLayout();
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterControl1.Location = new System.Drawing.Point(0, 192);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(849, 5);
            this.splitterControl1.TabIndex = 1;
            this.splitterControl1.TabStop = false;
            // 
            // gcSQLText
            // 
            this.gcSQLText.Controls.Add(this.txtSQLText);
            this.gcSQLText.Cursor = System.Windows.Forms.Cursors.Hand;
            this.gcSQLText.Dock = System.Windows.Forms.DockStyle.Top;
            this.gcSQLText.ExpandedSize = 192;
            this.gcSQLText.Location = new System.Drawing.Point(0, 0);
            this.gcSQLText.Name = "gcSQLText";
            this.gcSQLText.Size = new System.Drawing.Size(849, 192);
            this.gcSQLText.TabIndex = 0;
            this.gcSQLText.Text = "SQLEditor";
            // 
            // txtSQLText
            // 
            this.txtSQLText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSQLText.Location = new System.Drawing.Point(2, 22);
            this.txtSQLText.Name = "txtSQLText";
            this.txtSQLText.Size = new System.Drawing.Size(845, 168);
            this.txtSQLText.TabIndex = 0;
            this.txtSQLText.Text = "";
            this.txtSQLText.TextChanged += new System.EventHandler(this.txtSQLText_TextChanged);
            this.txtSQLText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSQLText_KeyDown);
            this.txtSQLText.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtSQLText_PreviewKeyDown);
            // 
            // pnlDoAction
            // 
            this.pnlDoAction.Controls.Add(this.btnExecute);
            this.pnlDoAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDoAction.Location = new System.Drawing.Point(0, 197);
            this.pnlDoAction.Name = "pnlDoAction";
            this.pnlDoAction.Size = new System.Drawing.Size(849, 22);
            this.pnlDoAction.TabIndex = 7;
            // 
            // btnExecute
            // 
            this.btnExecute.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnExecute.Enabled = false;
            this.btnExecute.Location = new System.Drawing.Point(774, 0);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(75, 22);
            this.btnExecute.TabIndex = 0;
            this.btnExecute.Text = "Ausführen";
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // gcResult
            // 
            this.gcResult.Controls.Add(this.xtcResult);
            this.gcResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcResult.Location = new System.Drawing.Point(0, 219);
            this.gcResult.Name = "gcResult";
            this.gcResult.Size = new System.Drawing.Size(849, 250);
            this.gcResult.TabIndex = 8;
            this.gcResult.Text = "Ergebnis";
            // 
            // xtcResult
            // 
            this.xtcResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtcResult.Location = new System.Drawing.Point(2, 22);
            this.xtcResult.Name = "xtcResult";
            this.xtcResult.Size = new System.Drawing.Size(845, 226);
            this.xtcResult.TabIndex = 0;
            // 
            // ucSQLEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gcResult);
            this.Controls.Add(this.pnlDoAction);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.gcSQLText);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ucSQLEditor";
            this.Size = new System.Drawing.Size(849, 469);
            this.Load += new System.EventHandler(this.ucSQLEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gcSQLText)).EndInit();
            this.gcSQLText.ResumeLayout(false);
            this.pnlDoAction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcResult)).EndInit();
            this.gcResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtcResult)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ExpandGroupControl gcSQLText;
        private System.Windows.Forms.RichTextBox txtSQLText;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private System.Windows.Forms.Panel pnlDoAction;
        private DevExpress.XtraEditors.SimpleButton btnExecute;
        private DevExpress.XtraEditors.GroupControl gcResult;
        private DevExpress.XtraTab.XtraTabControl xtcResult;
    }
}
