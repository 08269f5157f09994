namespace Lordelix.Weltanix.Updater.UI
{
    partial class ucCancelDownload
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
            this.tlpDesign = new System.Windows.Forms.TableLayoutPanel();
            this.lblCancelDownload = new System.Windows.Forms.Label();
            this.marqueeAborting = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.tlpDesign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeAborting.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpDesign
            // 
            this.tlpDesign.ColumnCount = 3;
            this.tlpDesign.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpDesign.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDesign.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpDesign.Controls.Add(this.lblCancelDownload, 1, 1);
            this.tlpDesign.Controls.Add(this.marqueeAborting, 1, 2);
            this.tlpDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDesign.Location = new System.Drawing.Point(0, 0);
            this.tlpDesign.Name = "tlpDesign";
            this.tlpDesign.RowCount = 4;
            this.tlpDesign.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpDesign.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDesign.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpDesign.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpDesign.Size = new System.Drawing.Size(273, 127);
            this.tlpDesign.TabIndex = 0;
            // 
            // lblCancelDownload
            // 
            this.lblCancelDownload.AutoSize = true;
            this.lblCancelDownload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCancelDownload.Location = new System.Drawing.Point(23, 20);
            this.lblCancelDownload.Name = "lblCancelDownload";
            this.lblCancelDownload.Size = new System.Drawing.Size(227, 67);
            this.lblCancelDownload.TabIndex = 0;
            this.lblCancelDownload.Text = "Cancelling download";
            this.lblCancelDownload.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // marqueeAborting
            // 
            this.marqueeAborting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.marqueeAborting.Location = new System.Drawing.Point(23, 90);
            this.marqueeAborting.Name = "marqueeAborting";
            this.marqueeAborting.Size = new System.Drawing.Size(227, 14);
            this.marqueeAborting.TabIndex = 1;
            // 
            // ucCancelDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpDesign);
            this.Name = "ucCancelDownload";
            this.Size = new System.Drawing.Size(273, 127);
            this.tlpDesign.ResumeLayout(false);
            this.tlpDesign.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeAborting.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpDesign;
        private System.Windows.Forms.Label lblCancelDownload;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeAborting;
    }
}
