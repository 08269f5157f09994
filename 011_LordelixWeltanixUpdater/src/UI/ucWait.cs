/*
 * Shows a loading picture with a localized caption, centred in a black control. The constructor
 * replaces the designer text, widens the picture when the label is wider and centres both
 * horizontally.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Config = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;

namespace Lordelix.Weltanix.Updater.UI
{
    public class ucWait : UserControl
    {
        #region Declarations
        private System.ComponentModel.IContainer components;
        private PictureEdit peLoading;
        private LabelControl lblLoading;
        private TableLayoutPanel tlpLayout;
        private Panel loadPanel;
        #endregion Declarations
        #region Init
        public ucWait()
        {
            InitializeComponent();

            lblLoading.Text = Config.LanguageTexts.GetText("loaddata_t", "Loading data...");
            // For example a label 250 wide against the 221-wide picture widens it to 500; with
            // Width 225 and picture 221, integer division gives Left 112 - 110 = 2.
            if (lblLoading.Width > peLoading.Width)
            {
                peLoading.Width = lblLoading.Width * 2;
            }

            peLoading.Left = this.Width / 2 - peLoading.Width / 2;
            lblLoading.Left = this.Width / 2 - lblLoading.Width / 2;
            this.BackColor = Color.Transparent;
        }
        #endregion
        #region Designer generierter Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.peLoading = new DevExpress.XtraEditors.PictureEdit();
            this.lblLoading = new DevExpress.XtraEditors.LabelControl();
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.loadPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.peLoading.Properties)).BeginInit();
            this.tlpLayout.SuspendLayout();
            this.loadPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // peLoading
            // 
            this.peLoading.EditValue = Lordelix.Weltanix.Updater.Properties.Resources.loading15;
            this.peLoading.Location = new System.Drawing.Point(0, 42);
            this.peLoading.Name = "peLoading";
            this.peLoading.Properties.AllowFocused = false;
            this.peLoading.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.peLoading.Properties.Appearance.Options.UseBackColor = true;
            this.peLoading.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peLoading.Properties.LookAndFeel.SkinName = "Black";
            this.peLoading.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.peLoading.Properties.ShowMenu = false;
            this.peLoading.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.peLoading.Size = new System.Drawing.Size(221, 20);
            this.peLoading.TabIndex = 0;
            // 
            // lblLoading
            // 
            this.lblLoading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblLoading.Appearance.ForeColor = System.Drawing.Color.White;
            this.lblLoading.Location = new System.Drawing.Point(39, 18);
            this.lblLoading.LookAndFeel.SkinName = "Black";
            this.lblLoading.LookAndFeel.UseDefaultLookAndFeel = false;
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(127, 13);
            this.lblLoading.TabIndex = 1;
            this.lblLoading.Text = "Daten werden geladen...";
            // 
            // tlpLayout
            // 
            this.tlpLayout.ColumnCount = 3;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLayout.Controls.Add(this.loadPanel, 1, 1);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 3;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 43.18182F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 56.81818F));
            this.tlpLayout.Size = new System.Drawing.Size(225, 115);
            this.tlpLayout.TabIndex = 2;
            // 
            // loadPanel
            // 
            this.loadPanel.Controls.Add(this.peLoading);
            this.loadPanel.Controls.Add(this.lblLoading);
            this.loadPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loadPanel.Location = new System.Drawing.Point(3, 6);
            this.loadPanel.Name = "loadPanel";
            this.loadPanel.Size = new System.Drawing.Size(220, 100);
            this.loadPanel.TabIndex = 3;
            // 
            // ucWait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.CausesValidation = false;
            this.Controls.Add(this.tlpLayout);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ucWait";
            this.Size = new System.Drawing.Size(225, 115);
            ((System.ComponentModel.ISupportInitialize)(this.peLoading.Properties)).EndInit();
            this.tlpLayout.ResumeLayout(false);
            this.loadPanel.ResumeLayout(false);
            this.loadPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
