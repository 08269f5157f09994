using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using Lordelix.Weltanix.Updater;
using Lordelix.Weltanix.Updater.Tools;
using LORDELIX.IO;

namespace Lordelix.Weltanix.Updater.UI
{
    partial class ucDownload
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
            this.pnlLoginData = new DevExpress.XtraEditors.PanelControl();
            this.btnOwnData = new DevExpress.XtraEditors.SimpleButton();
            this.btnLogOff = new DevExpress.XtraEditors.SimpleButton();
            this.lblLoginUser = new System.Windows.Forms.Label();
            this.lblDistribution = new System.Windows.Forms.Label();
            this.leDistribution = new DevExpress.XtraEditors.LookUpEdit();
            this.lblVersion = new System.Windows.Forms.Label();
            this.leVersion = new DevExpress.XtraEditors.LookUpEdit();
            this.lblLicense = new System.Windows.Forms.Label();
            this.leLicense = new DevExpress.XtraEditors.LookUpEdit();
            this.chkInstallAfterDownload = new DevExpress.XtraEditors.CheckEdit();
            this.lblInstallAfterDowload = new System.Windows.Forms.Label();
            this.btnDownload = new DevExpress.XtraEditors.SimpleButton();
            this.pnlDownload = new DevExpress.XtraEditors.PanelControl();
            this.btnCancelDownload = new DevExpress.XtraEditors.SimpleButton();
            this.lblFileCurrentValue = new DevExpress.XtraEditors.LabelControl();
            this.pbcFileCurrent = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblFileCurrent = new DevExpress.XtraEditors.LabelControl();
            this.pbcFiles = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblFiles = new DevExpress.XtraEditors.LabelControl();
            this.pnlWhite3 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.dteActivateDownloadOnTime = new DevExpress.XtraEditors.DateEdit();
            this.lblActivateDownloadOnTime = new System.Windows.Forms.Label();
            this.chkActivateDownloadOnTime = new DevExpress.XtraEditors.CheckEdit();
            this.lblIfHomeVersion = new System.Windows.Forms.Label();
            this.pnlWhite2 = new DevExpress.XtraEditors.PanelControl();
            this.pnlWhite1 = new DevExpress.XtraEditors.PanelControl();
            this.pnlVersionInfo = new DevExpress.XtraEditors.XtraScrollableControl();
            this.pnlAbortDownload = new System.Windows.Forms.Panel();
            this.ucCancelDownload = new ucCancelDownload();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLoginData)).BeginInit();
            this.pnlLoginData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leDistribution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leLicense.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInstallAfterDownload.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDownload)).BeginInit();
            this.pnlDownload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbcFileCurrent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbcFiles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dteActivateDownloadOnTime.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteActivateDownloadOnTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkActivateDownloadOnTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite1)).BeginInit();
            this.pnlVersionInfo.SuspendLayout();
            this.pnlAbortDownload.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLoginData
            // 
            this.pnlLoginData.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlLoginData.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.pnlLoginData.Appearance.Options.UseBackColor = true;
            this.pnlLoginData.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlLoginData.Controls.Add(this.btnOwnData);
            this.pnlLoginData.Controls.Add(this.btnLogOff);
            this.pnlLoginData.Controls.Add(this.lblLoginUser);
            this.pnlLoginData.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLoginData.Location = new System.Drawing.Point(0, 0);
            this.pnlLoginData.LookAndFeel.SkinName = "Black";
            this.pnlLoginData.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.pnlLoginData.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlLoginData.LookAndFeel.UseWindowsXPTheme = true;
            this.pnlLoginData.Name = "pnlLoginData";
            this.pnlLoginData.Size = new System.Drawing.Size(715, 22);
            this.pnlLoginData.TabIndex = 0;
            // 
            // btnOwnData
            // 
            this.btnOwnData.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOwnData.Location = new System.Drawing.Point(537, 0);
            this.btnOwnData.Name = "btnOwnData";
            this.btnOwnData.Size = new System.Drawing.Size(178, 22);
            this.btnOwnData.TabIndex = 2;
            this.btnOwnData.Text = "Eigene Daten ändern";
            this.btnOwnData.Click += new System.EventHandler(this.btnOwnData_Click);
            // 
            // btnLogOff
            // 
            this.btnLogOff.Location = new System.Drawing.Point(142, 0);
            this.btnLogOff.Name = "btnLogOff";
            this.btnLogOff.Size = new System.Drawing.Size(106, 21);
            this.btnLogOff.TabIndex = 1;
            this.btnLogOff.Text = "Abmelden";
            this.btnLogOff.Click += new System.EventHandler(this.btnLogOff_Click);
            // 
            // lblLoginUser
            // 
            this.lblLoginUser.AutoSize = true;
            this.lblLoginUser.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoginUser.ForeColor = System.Drawing.Color.White;
            this.lblLoginUser.Location = new System.Drawing.Point(3, 4);
            this.lblLoginUser.Name = "lblLoginUser";
            this.lblLoginUser.Size = new System.Drawing.Size(133, 13);
            this.lblLoginUser.TabIndex = 0;
            this.lblLoginUser.Text = "Angemeldeter Benutzer:";
            // 
            // lblDistribution
            // 
            this.lblDistribution.AutoSize = true;
            this.lblDistribution.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDistribution.ForeColor = System.Drawing.Color.White;
            this.lblDistribution.Location = new System.Drawing.Point(3, 15);
            this.lblDistribution.Name = "lblDistribution";
            this.lblDistribution.Size = new System.Drawing.Size(72, 13);
            this.lblDistribution.TabIndex = 1;
            this.lblDistribution.Text = "Distribution:";
            this.lblDistribution.Click += new System.EventHandler(this.lblDistribution_Click);
            // 
            // leDistribution
            // 
            this.leDistribution.Location = new System.Drawing.Point(81, 12);
            this.leDistribution.Name = "leDistribution";
            this.leDistribution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.leDistribution.Properties.NullText = "";
            this.leDistribution.Size = new System.Drawing.Size(246, 20);
            this.leDistribution.TabIndex = 2;
            this.leDistribution.EditValueChanged += new System.EventHandler(this.leDistribution_EditValueChanged);
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Location = new System.Drawing.Point(333, 15);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(48, 13);
            this.lblVersion.TabIndex = 3;
            this.lblVersion.Text = "Version:";
            // 
            // leVersion
            // 
            this.leVersion.Location = new System.Drawing.Point(388, 12);
            this.leVersion.Name = "leVersion";
            this.leVersion.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.leVersion.Properties.NullText = "";
            this.leVersion.Size = new System.Drawing.Size(246, 20);
            this.leVersion.TabIndex = 4;
            this.leVersion.EditValueChanged += new System.EventHandler(this.leVersion_EditValueChanged);
            // 
            // lblLicense
            // 
            this.lblLicense.AutoSize = true;
            this.lblLicense.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicense.ForeColor = System.Drawing.Color.White;
            this.lblLicense.Location = new System.Drawing.Point(3, 41);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(48, 13);
            this.lblLicense.TabIndex = 5;
            this.lblLicense.Text = "Version:";
            // 
            // leLicense
            // 
            this.leLicense.Location = new System.Drawing.Point(81, 38);
            this.leLicense.Name = "leLicense";
            this.leLicense.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.leLicense.Properties.NullText = "";
            this.leLicense.Size = new System.Drawing.Size(246, 20);
            this.leLicense.TabIndex = 6;
            this.leLicense.EditValueChanged += new System.EventHandler(this.leLicense_EditValueChanged);
            // 
            // chkInstallAfterDownload
            // 
            this.chkInstallAfterDownload.EditValue = true;
            this.chkInstallAfterDownload.Location = new System.Drawing.Point(383, 38);
            this.chkInstallAfterDownload.Name = "chkInstallAfterDownload";
            this.chkInstallAfterDownload.Properties.Appearance.ForeColor = System.Drawing.Color.White;
            this.chkInstallAfterDownload.Properties.Appearance.Options.UseForeColor = true;
            this.chkInstallAfterDownload.Properties.Caption = "";
            this.chkInstallAfterDownload.Size = new System.Drawing.Size(20, 19);
            this.chkInstallAfterDownload.TabIndex = 7;
            // 
            // lblInstallAfterDowload
            // 
            this.lblInstallAfterDowload.AutoSize = true;
            this.lblInstallAfterDowload.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstallAfterDowload.ForeColor = System.Drawing.Color.White;
            this.lblInstallAfterDowload.Location = new System.Drawing.Point(404, 39);
            this.lblInstallAfterDowload.Name = "lblInstallAfterDowload";
            this.lblInstallAfterDowload.Size = new System.Drawing.Size(225, 13);
            this.lblInstallAfterDowload.TabIndex = 8;
            this.lblInstallAfterDowload.Text = "Setup nach dem Herunterladen ausführen";
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(529, 70);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(105, 23);
            this.btnDownload.TabIndex = 9;
            this.btnDownload.Text = "Herunterladen";
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // pnlDownload
            // 
            this.pnlDownload.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlDownload.Appearance.Options.UseBackColor = true;
            this.pnlDownload.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlDownload.Controls.Add(this.btnCancelDownload);
            this.pnlDownload.Controls.Add(this.lblFileCurrentValue);
            this.pnlDownload.Controls.Add(this.pbcFileCurrent);
            this.pnlDownload.Controls.Add(this.lblFileCurrent);
            this.pnlDownload.Controls.Add(this.pbcFiles);
            this.pnlDownload.Controls.Add(this.lblFiles);
            this.pnlDownload.Controls.Add(this.pnlWhite3);
            this.pnlDownload.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlDownload.Location = new System.Drawing.Point(0, 329);
            this.pnlDownload.Name = "pnlDownload";
            this.pnlDownload.Size = new System.Drawing.Size(715, 92);
            this.pnlDownload.TabIndex = 10;
            this.pnlDownload.Visible = false;
            // 
            // btnCancelDownload
            // 
            this.btnCancelDownload.Location = new System.Drawing.Point(536, 67);
            this.btnCancelDownload.Name = "btnCancelDownload";
            this.btnCancelDownload.Size = new System.Drawing.Size(178, 22);
            this.btnCancelDownload.TabIndex = 10;
            this.btnCancelDownload.Text = "Download abbrechen";
            this.btnCancelDownload.Click += new System.EventHandler(this.btnCancelDownload_Click);
            // 
            // lblFileCurrentValue
            // 
            this.lblFileCurrentValue.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblFileCurrentValue.Appearance.ForeColor = System.Drawing.Color.White;
            this.lblFileCurrentValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFileCurrentValue.Location = new System.Drawing.Point(0, 63);
            this.lblFileCurrentValue.LookAndFeel.SkinName = "Black";
            this.lblFileCurrentValue.LookAndFeel.UseDefaultLookAndFeel = false;
            this.lblFileCurrentValue.Name = "lblFileCurrentValue";
            this.lblFileCurrentValue.Size = new System.Drawing.Size(4, 13);
            this.lblFileCurrentValue.TabIndex = 4;
            this.lblFileCurrentValue.Text = "-";
            // 
            // pbcFileCurrent
            // 
            this.pbcFileCurrent.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbcFileCurrent.Location = new System.Drawing.Point(0, 45);
            this.pbcFileCurrent.Name = "pbcFileCurrent";
            this.pbcFileCurrent.Properties.PercentView = false;
            this.pbcFileCurrent.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.pbcFileCurrent.Size = new System.Drawing.Size(715, 18);
            this.pbcFileCurrent.TabIndex = 3;
            // 
            // lblFileCurrent
            // 
            this.lblFileCurrent.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblFileCurrent.Appearance.ForeColor = System.Drawing.Color.White;
            this.lblFileCurrent.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblFileCurrent.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblFileCurrent.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFileCurrent.Location = new System.Drawing.Point(0, 32);
            this.lblFileCurrent.LookAndFeel.SkinName = "Black";
            this.lblFileCurrent.LookAndFeel.UseDefaultLookAndFeel = false;
            this.lblFileCurrent.Name = "lblFileCurrent";
            this.lblFileCurrent.Size = new System.Drawing.Size(715, 13);
            this.lblFileCurrent.TabIndex = 2;
            this.lblFileCurrent.Text = "lblFileCurrent";
            // 
            // pbcFiles
            // 
            this.pbcFiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbcFiles.Location = new System.Drawing.Point(0, 14);
            this.pbcFiles.Name = "pbcFiles";
            this.pbcFiles.Properties.PercentView = false;
            this.pbcFiles.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.pbcFiles.Size = new System.Drawing.Size(715, 18);
            this.pbcFiles.TabIndex = 1;
            // 
            // lblFiles
            // 
            this.lblFiles.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblFiles.Appearance.ForeColor = System.Drawing.Color.White;
            this.lblFiles.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblFiles.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblFiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFiles.Location = new System.Drawing.Point(0, 1);
            this.lblFiles.LookAndFeel.SkinName = "Black";
            this.lblFiles.LookAndFeel.UseDefaultLookAndFeel = false;
            this.lblFiles.Name = "lblFiles";
            this.lblFiles.Size = new System.Drawing.Size(715, 13);
            this.lblFiles.TabIndex = 0;
            this.lblFiles.Text = "lblFiles";
            // 
            // pnlWhite3
            // 
            this.pnlWhite3.Appearance.BackColor = System.Drawing.Color.White;
            this.pnlWhite3.Appearance.Options.UseBackColor = true;
            this.pnlWhite3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlWhite3.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlWhite3.Location = new System.Drawing.Point(0, 0);
            this.pnlWhite3.Name = "pnlWhite3";
            this.pnlWhite3.Size = new System.Drawing.Size(715, 1);
            this.pnlWhite3.TabIndex = 11;
            this.pnlWhite3.Visible = false;
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.dteActivateDownloadOnTime);
            this.panelControl1.Controls.Add(this.lblActivateDownloadOnTime);
            this.panelControl1.Controls.Add(this.chkActivateDownloadOnTime);
            this.panelControl1.Controls.Add(this.lblIfHomeVersion);
            this.panelControl1.Controls.Add(this.pnlWhite2);
            this.panelControl1.Controls.Add(this.pnlWhite1);
            this.panelControl1.Controls.Add(this.lblDistribution);
            this.panelControl1.Controls.Add(this.lblLicense);
            this.panelControl1.Controls.Add(this.leDistribution);
            this.panelControl1.Controls.Add(this.btnDownload);
            this.panelControl1.Controls.Add(this.leLicense);
            this.panelControl1.Controls.Add(this.lblInstallAfterDowload);
            this.panelControl1.Controls.Add(this.lblVersion);
            this.panelControl1.Controls.Add(this.chkInstallAfterDownload);
            this.panelControl1.Controls.Add(this.leVersion);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 22);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(715, 100);
            this.panelControl1.TabIndex = 12;
            // 
            // dteActivateDownloadOnTime
            // 
            this.dteActivateDownloadOnTime.EditValue = null;
            this.dteActivateDownloadOnTime.Enabled = false;
            this.dteActivateDownloadOnTime.Location = new System.Drawing.Point(216, 73);
            this.dteActivateDownloadOnTime.Name = "dteActivateDownloadOnTime";
            this.dteActivateDownloadOnTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dteActivateDownloadOnTime.Properties.Mask.EditMask = "g";
            this.dteActivateDownloadOnTime.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.dteActivateDownloadOnTime.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dteActivateDownloadOnTime.Size = new System.Drawing.Size(138, 20);
            this.dteActivateDownloadOnTime.TabIndex = 18;
            this.dteActivateDownloadOnTime.Visible = false;
            // 
            // lblActivateDownloadOnTime
            // 
            this.lblActivateDownloadOnTime.AutoSize = true;
            this.lblActivateDownloadOnTime.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActivateDownloadOnTime.ForeColor = System.Drawing.Color.White;
            this.lblActivateDownloadOnTime.Location = new System.Drawing.Point(23, 77);
            this.lblActivateDownloadOnTime.Name = "lblActivateDownloadOnTime";
            this.lblActivateDownloadOnTime.Size = new System.Drawing.Size(187, 13);
            this.lblActivateDownloadOnTime.TabIndex = 15;
            this.lblActivateDownloadOnTime.Text = "Zeitpunkt für Download festlegen.";
            this.lblActivateDownloadOnTime.Visible = false;
            // 
            // chkActivateDownloadOnTime
            // 
            this.chkActivateDownloadOnTime.Location = new System.Drawing.Point(4, 75);
            this.chkActivateDownloadOnTime.Name = "chkActivateDownloadOnTime";
            this.chkActivateDownloadOnTime.Properties.Appearance.ForeColor = System.Drawing.Color.White;
            this.chkActivateDownloadOnTime.Properties.Appearance.Options.UseForeColor = true;
            this.chkActivateDownloadOnTime.Properties.Caption = "";
            this.chkActivateDownloadOnTime.Size = new System.Drawing.Size(20, 19);
            this.chkActivateDownloadOnTime.TabIndex = 14;
            this.chkActivateDownloadOnTime.CheckedChanged += new System.EventHandler(this.chkActivateDownloadOnTime_CheckedChanged);
            // 
            // lblIfHomeVersion
            // 
            this.lblIfHomeVersion.AutoSize = true;
            this.lblIfHomeVersion.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIfHomeVersion.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblIfHomeVersion.Location = new System.Drawing.Point(81, 65);
            this.lblIfHomeVersion.Name = "lblIfHomeVersion";
            this.lblIfHomeVersion.Size = new System.Drawing.Size(0, 25);
            this.lblIfHomeVersion.TabIndex = 13;
            // 
            // pnlWhite2
            // 
            this.pnlWhite2.Appearance.BackColor = System.Drawing.Color.White;
            this.pnlWhite2.Appearance.Options.UseBackColor = true;
            this.pnlWhite2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlWhite2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlWhite2.Location = new System.Drawing.Point(0, 99);
            this.pnlWhite2.Name = "pnlWhite2";
            this.pnlWhite2.Size = new System.Drawing.Size(715, 1);
            this.pnlWhite2.TabIndex = 12;
            this.pnlWhite2.Visible = false;
            // 
            // pnlWhite1
            // 
            this.pnlWhite1.Appearance.BackColor = System.Drawing.Color.White;
            this.pnlWhite1.Appearance.Options.UseBackColor = true;
            this.pnlWhite1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlWhite1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlWhite1.Location = new System.Drawing.Point(0, 0);
            this.pnlWhite1.Name = "pnlWhite1";
            this.pnlWhite1.Size = new System.Drawing.Size(715, 1);
            this.pnlWhite1.TabIndex = 10;
            this.pnlWhite1.Visible = false;
            // 
            // pnlVersionInfo
            // 
            this.pnlVersionInfo.Controls.Add(this.pnlAbortDownload);
            this.pnlVersionInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlVersionInfo.Location = new System.Drawing.Point(0, 122);
            this.pnlVersionInfo.Name = "pnlVersionInfo";
            this.pnlVersionInfo.Size = new System.Drawing.Size(715, 207);
            this.pnlVersionInfo.TabIndex = 13;
            // 
            // pnlAbortDownload
            // 
            this.pnlAbortDownload.Controls.Add(this.ucCancelDownload);
            this.pnlAbortDownload.Location = new System.Drawing.Point(218, 17);
            this.pnlAbortDownload.Name = "pnlAbortDownload";
            this.pnlAbortDownload.Size = new System.Drawing.Size(257, 164);
            this.pnlAbortDownload.TabIndex = 0;
            this.pnlAbortDownload.Visible = false;
            // 
            // ucCancelDownload
            // 
            this.ucCancelDownload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucCancelDownload.Location = new System.Drawing.Point(0, 0);
            this.ucCancelDownload.Name = "ucCancelDownload";
            this.ucCancelDownload.Size = new System.Drawing.Size(257, 164);
            this.ucCancelDownload.TabIndex = 0;
            this.ucCancelDownload.Visible = false;
            // 
            // ucDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.pnlVersionInfo);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.pnlDownload);
            this.Controls.Add(this.pnlLoginData);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ucDownload";
            this.Size = new System.Drawing.Size(715, 421);
            this.Load += new System.EventHandler(this.ucDownload_Load);
            this.Resize += new System.EventHandler(this.ucDownload_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pnlLoginData)).EndInit();
            this.pnlLoginData.ResumeLayout(false);
            this.pnlLoginData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leDistribution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leLicense.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInstallAfterDownload.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDownload)).EndInit();
            this.pnlDownload.ResumeLayout(false);
            this.pnlDownload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbcFileCurrent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbcFiles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dteActivateDownloadOnTime.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteActivateDownloadOnTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkActivateDownloadOnTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite1)).EndInit();
            this.pnlVersionInfo.ResumeLayout(false);
            this.pnlAbortDownload.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private PanelControl pnlLoginData;
        private SimpleButton btnOwnData;
        private SimpleButton btnLogOff;
        private Label lblLoginUser;
        private Label lblDistribution;
        private LookUpEdit leDistribution;
        private Label lblVersion;
        private LookUpEdit leVersion;
        private Label lblLicense;
        private LookUpEdit leLicense;
        private CheckEdit chkInstallAfterDownload;
        private Label lblInstallAfterDowload;
        private SimpleButton btnDownload;
        private PanelControl pnlDownload;
        private PanelControl panelControl1;
        private SimpleButton btnCancelDownload;
        private LabelControl lblFileCurrentValue;
        private ProgressBarControl pbcFileCurrent;
        private LabelControl lblFileCurrent;
        private ProgressBarControl pbcFiles;
        private LabelControl lblFiles;
        private PanelControl pnlWhite3;
        private PanelControl pnlWhite1;
        private PanelControl pnlWhite2;
        private XtraScrollableControl pnlVersionInfo;
        private Label lblIfHomeVersion;
        private Panel pnlAbortDownload;
        private ucCancelDownload ucCancelDownload;
        private Label lblActivateDownloadOnTime;
        private CheckEdit chkActivateDownloadOnTime;
        private DateEdit dteActivateDownloadOnTime;
    }
}
