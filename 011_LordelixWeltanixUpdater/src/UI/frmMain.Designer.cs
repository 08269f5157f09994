namespace Lordelix.Weltanix.Updater.UI
{
    partial class frmMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.xtcUpdater = new DevExpress.XtraTab.XtraTabControl();
            this.tpDownload = new DevExpress.XtraTab.XtraTabPage();
            this.tpInstall = new DevExpress.XtraTab.XtraTabPage();
            this.tpUpdateDownload = new DevExpress.XtraTab.XtraTabPage();
            this.pnlDownload = new DevExpress.XtraEditors.PanelControl();
            this.pnlInstall = new DevExpress.XtraEditors.PanelControl();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.pnlUpdateDownload = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtcUpdater)).BeginInit();
            this.xtcUpdater.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDownload)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlUpdateDownload)).BeginInit();
            this.SuspendLayout();
            // 
            // xtcUpdater
            // 
            this.xtcUpdater.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.xtcUpdater.Appearance.Options.UseFont = true;
            this.xtcUpdater.AppearancePage.Header.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.xtcUpdater.AppearancePage.Header.Options.UseFont = true;
            this.xtcUpdater.AppearancePage.HeaderActive.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.xtcUpdater.AppearancePage.HeaderActive.Options.UseFont = true;
            this.xtcUpdater.AppearancePage.HeaderDisabled.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.xtcUpdater.AppearancePage.HeaderDisabled.Options.UseFont = true;
            this.xtcUpdater.AppearancePage.HeaderHotTracked.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.xtcUpdater.AppearancePage.HeaderHotTracked.Options.UseFont = true;
            this.xtcUpdater.AppearancePage.PageClient.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.xtcUpdater.AppearancePage.PageClient.Options.UseFont = true;
            this.xtcUpdater.Dock = System.Windows.Forms.DockStyle.Left;
            this.xtcUpdater.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.xtcUpdater.Location = new System.Drawing.Point(0, 0);
            this.xtcUpdater.Name = "xtcUpdater";
            this.xtcUpdater.SelectedTabPage = this.tpDownload;
            this.xtcUpdater.Size = new System.Drawing.Size(24, 462);
            this.xtcUpdater.TabIndex = 0;
            this.xtcUpdater.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpDownload,
            this.tpInstall,
            this.tpUpdateDownload});
            this.xtcUpdater.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtcUpdater_SelectedPageChanged);
            // 
            // tpDownload
            // 
            this.tpDownload.Name = "tpDownload";
            this.tpDownload.Size = new System.Drawing.Size(0, 456);
            this.tpDownload.Text = "Download";
            // 
            // tpInstall
            // 
            this.tpInstall.Name = "tpInstall";
            this.tpInstall.Size = new System.Drawing.Size(0, 456);
            this.tpInstall.Text = "Installation";
            // 
            // tpUpdateDownload
            // 
            this.tpUpdateDownload.Name = "tpUpdateDownload";
            this.tpUpdateDownload.Size = new System.Drawing.Size(0, 456);
            this.tpUpdateDownload.Text = "Update-Download";
            // 
            // pnlDownload
            // 
            this.pnlDownload.Appearance.BackColor = System.Drawing.Color.FromArgb(131, 131, 131);
            this.pnlDownload.Appearance.BackColor2 = System.Drawing.Color.FromArgb(66, 66, 66);
            this.pnlDownload.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.pnlDownload.Appearance.Options.UseBackColor = true;
            this.pnlDownload.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlDownload.Location = new System.Drawing.Point(349, 250);
            this.pnlDownload.LookAndFeel.SkinName = "Black";
            this.pnlDownload.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlDownload.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlDownload.Name = "pnlDownload";
            this.pnlDownload.Size = new System.Drawing.Size(145, 72);
            this.pnlDownload.TabIndex = 1;
            this.pnlDownload.Visible = false;
            // 
            // pnlInstall
            // 
            this.pnlInstall.Appearance.BackColor = System.Drawing.Color.FromArgb(131, 131, 131);
            this.pnlInstall.Appearance.BackColor2 = System.Drawing.Color.FromArgb(66, 66, 66);
            this.pnlInstall.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this.pnlInstall.Appearance.Options.UseBackColor = true;
            this.pnlInstall.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlInstall.Location = new System.Drawing.Point(513, 250);
            this.pnlInstall.LookAndFeel.SkinName = "Black";
            this.pnlInstall.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlInstall.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlInstall.Name = "pnlInstall";
            this.pnlInstall.Size = new System.Drawing.Size(145, 72);
            this.pnlInstall.TabIndex = 2;
            this.pnlInstall.Visible = false;
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "DevExpress Dark Style";
            // 
            // pnlUpdateDownload
            // 
            this.pnlUpdateDownload.Appearance.BackColor = System.Drawing.Color.FromArgb(131, 131, 131);
            this.pnlUpdateDownload.Appearance.BackColor2 = System.Drawing.Color.FromArgb(66, 66, 66);
            this.pnlUpdateDownload.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this.pnlUpdateDownload.Appearance.Options.UseBackColor = true;
            this.pnlUpdateDownload.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlUpdateDownload.Location = new System.Drawing.Point(349, 341);
            this.pnlUpdateDownload.LookAndFeel.SkinName = "Black";
            this.pnlUpdateDownload.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlUpdateDownload.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlUpdateDownload.Name = "pnlUpdateDownload";
            this.pnlUpdateDownload.Size = new System.Drawing.Size(145, 72);
            this.pnlUpdateDownload.TabIndex = 3;
            this.pnlUpdateDownload.Visible = false;
            // 
            // frmMain
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
            this.Appearance.BackColor2 = System.Drawing.Color.FromArgb(131, 131, 131);
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 462);
            this.Controls.Add(this.pnlUpdateDownload);
            this.Controls.Add(this.pnlInstall);
            this.Controls.Add(this.pnlDownload);
            this.Controls.Add(this.xtcUpdater);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "DevExpress Dark Style";
            this.MinimumSize = new System.Drawing.Size(660, 400);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WeltaNix Updater";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.xtcUpdater)).EndInit();
            this.xtcUpdater.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlDownload)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlUpdateDownload)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtcUpdater;
        private DevExpress.XtraTab.XtraTabPage tpDownload;
        private DevExpress.XtraTab.XtraTabPage tpInstall;
        private DevExpress.XtraEditors.PanelControl pnlDownload;
        private DevExpress.XtraEditors.PanelControl pnlInstall;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraTab.XtraTabPage tpUpdateDownload;
        private DevExpress.XtraEditors.PanelControl pnlUpdateDownload;
    }
}
