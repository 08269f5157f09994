namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    partial class FilterResultBar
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblAll_Count = new System.Windows.Forms.Label();
            this.lblFilter_Text = new System.Windows.Forms.Label();
            this.lblAll_Text = new System.Windows.Forms.Label();
            this.lblFilter_Count = new System.Windows.Forms.Label();
            this.lblView_Text = new System.Windows.Forms.Label();
            this.lblView_Count = new System.Windows.Forms.Label();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 8;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblAll_Count, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblFilter_Text, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblAll_Text, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblFilter_Count, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblView_Text, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblView_Count, 6, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(609, 20);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblAll_Count
            // 
            this.lblAll_Count.AutoSize = true;
            this.lblAll_Count.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAll_Count.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAll_Count.Location = new System.Drawing.Point(84, 0);
            this.lblAll_Count.Name = "lblAll_Count";
            this.lblAll_Count.Size = new System.Drawing.Size(14, 20);
            this.lblAll_Count.TabIndex = 2;
            this.lblAll_Count.Text = "0";
            this.lblAll_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFilter_Text
            // 
            this.lblFilter_Text.AutoSize = true;
            this.lblFilter_Text.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFilter_Text.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilter_Text.Location = new System.Drawing.Point(104, 0);
            this.lblFilter_Text.Name = "lblFilter_Text";
            this.lblFilter_Text.Size = new System.Drawing.Size(57, 20);
            this.lblFilter_Text.TabIndex = 1;
            this.lblFilter_Text.Text = "Gefiltert:";
            this.lblFilter_Text.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAll_Text
            // 
            this.lblAll_Text.AutoSize = true;
            this.lblAll_Text.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAll_Text.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAll_Text.Location = new System.Drawing.Point(3, 0);
            this.lblAll_Text.Name = "lblAll_Text";
            this.lblAll_Text.Size = new System.Drawing.Size(75, 20);
            this.lblAll_Text.TabIndex = 0;
            this.lblAll_Text.Text = "Datensätze:";
            this.lblAll_Text.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFilter_Count
            // 
            this.lblFilter_Count.AutoSize = true;
            this.lblFilter_Count.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFilter_Count.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilter_Count.Location = new System.Drawing.Point(167, 0);
            this.lblFilter_Count.Name = "lblFilter_Count";
            this.lblFilter_Count.Size = new System.Drawing.Size(14, 20);
            this.lblFilter_Count.TabIndex = 3;
            this.lblFilter_Count.Text = "0";
            this.lblFilter_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblView_Text
            // 
            this.lblView_Text.AutoSize = true;
            this.lblView_Text.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblView_Text.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblView_Text.Location = new System.Drawing.Point(187, 0);
            this.lblView_Text.Name = "lblView_Text";
            this.lblView_Text.Size = new System.Drawing.Size(67, 20);
            this.lblView_Text.TabIndex = 4;
            this.lblView_Text.Text = "Angezeigt:";
            this.lblView_Text.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblView_Count
            // 
            this.lblView_Count.AutoSize = true;
            this.lblView_Count.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblView_Count.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblView_Count.Location = new System.Drawing.Point(260, 0);
            this.lblView_Count.Name = "lblView_Count";
            this.lblView_Count.Size = new System.Drawing.Size(14, 20);
            this.lblView_Count.TabIndex = 5;
            this.lblView_Count.Text = "0";
            this.lblView_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(249)))), ((int)(((byte)(241)))));
            this.panelControl1.Appearance.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(221)))), ((int)(((byte)(207)))));
            this.panelControl1.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.Controls.Add(this.tableLayoutPanel1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.panelControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl1.Margin = new System.Windows.Forms.Padding(0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(615, 26);
            this.panelControl1.TabIndex = 1;
            // 
            // FilterResultBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FilterResultBar";
            this.Size = new System.Drawing.Size(615, 26);
            this.Load += new System.EventHandler(this.FilterResultBar_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblAll_Count;
        private System.Windows.Forms.Label lblFilter_Text;
        private System.Windows.Forms.Label lblAll_Text;
        private System.Windows.Forms.Label lblFilter_Count;
        private System.Windows.Forms.Label lblView_Text;
        private System.Windows.Forms.Label lblView_Count;
        private DevExpress.XtraEditors.PanelControl panelControl1;
    }
}
