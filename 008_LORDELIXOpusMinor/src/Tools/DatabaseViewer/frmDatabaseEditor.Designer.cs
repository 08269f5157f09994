namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    partial class frmDatabaseEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.xtcSQLEditor = new DevExpress.XtraTab.XtraTabControl();
            this.tpStoredProcedures = new DevExpress.XtraTab.XtraTabPage();
            this.ucStoredProcedures1 = new ucStoredProcedures();
            this.tpSQLEditor = new DevExpress.XtraTab.XtraTabPage();
            this.ucSQLEditor1 = new ucSQLEditor();
            ((System.ComponentModel.ISupportInitialize)(this.xtcSQLEditor)).BeginInit();
            this.xtcSQLEditor.SuspendLayout();
            this.tpStoredProcedures.SuspendLayout();
            this.tpSQLEditor.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtcSQLEditor
            // 
            this.xtcSQLEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtcSQLEditor.Location = new System.Drawing.Point(0, 0);
            this.xtcSQLEditor.Name = "xtcSQLEditor";
            this.xtcSQLEditor.SelectedTabPage = this.tpStoredProcedures;
            this.xtcSQLEditor.Size = new System.Drawing.Size(956, 510);
            this.xtcSQLEditor.TabIndex = 0;
            this.xtcSQLEditor.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpStoredProcedures,
            this.tpSQLEditor});
            // 
            // tpStoredProcedures
            // 
            this.tpStoredProcedures.Controls.Add(this.ucStoredProcedures1);
            this.tpStoredProcedures.Name = "tpStoredProcedures";
            this.tpStoredProcedures.Size = new System.Drawing.Size(950, 484);
            this.tpStoredProcedures.Text = "Gespeicherte Prozeduren";
            // 
            // ucStoredProcedures1
            // 
            this.ucStoredProcedures1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucStoredProcedures1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucStoredProcedures1.Location = new System.Drawing.Point(0, 0);
            this.ucStoredProcedures1.Name = "ucStoredProcedures1";
            this.ucStoredProcedures1.Size = new System.Drawing.Size(950, 484);
            this.ucStoredProcedures1.TabIndex = 0;
            // 
            // tpSQLEditor
            // 
            this.tpSQLEditor.Controls.Add(this.ucSQLEditor1);
            this.tpSQLEditor.Name = "tpSQLEditor";
            this.tpSQLEditor.Size = new System.Drawing.Size(950, 484);
            this.tpSQLEditor.Text = "SQL Editor";
            // 
            // ucSQLEditor1
            // 
            this.ucSQLEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSQLEditor1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucSQLEditor1.Location = new System.Drawing.Point(0, 0);
            this.ucSQLEditor1.Name = "ucSQLEditor1";
            this.ucSQLEditor1.Size = new System.Drawing.Size(950, 484);
            this.ucSQLEditor1.TabIndex = 0;
            // 
            // frmDatabaseEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(956, 510);
            this.Controls.Add(this.xtcSQLEditor);
            this.Name = "frmDatabaseEditor";
            this.Text = "frmDatabaseEditor";
            ((System.ComponentModel.ISupportInitialize)(this.xtcSQLEditor)).EndInit();
            this.xtcSQLEditor.ResumeLayout(false);
            this.tpStoredProcedures.ResumeLayout(false);
            this.tpSQLEditor.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtcSQLEditor;
        private DevExpress.XtraTab.XtraTabPage tpStoredProcedures;
        private DevExpress.XtraTab.XtraTabPage tpSQLEditor;
        private ucStoredProcedures ucStoredProcedures1;
        private ucSQLEditor ucSQLEditor1;
    }
}
