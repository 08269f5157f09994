namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    partial class ucResult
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            LORDELIX.UI.DHDevExpress.GridFilter.FilterBarButtonStyle filterBarButtonStyle1 = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBarButtonStyle();
            LORDELIX.UI.DHDevExpress.GridFilter.ExportModes exportModes1 = new LORDELIX.UI.DHDevExpress.GridFilter.ExportModes();
            LORDELIX.UI.DHDevExpress.GridFilter.FilterBarImages filterBarImages1 = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBarImages();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucResult));
            LORDELIX.UI.DHDevExpress.GridFilter.Messages messages1 = new LORDELIX.UI.DHDevExpress.GridFilter.Messages();
            LORDELIX.UI.DHDevExpress.GridFilter.FilterBarTexts filterBarTexts1 = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBarTexts();
            this.fbFilter = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBar();
            this.pnlData = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pnlData)).BeginInit();
            this.SuspendLayout();
            // 
            // fbFilter
            // 
            this.fbFilter.AllowReset = true;
            this.fbFilter.AllowSearch = true;
            this.fbFilter.BackColor2 = System.Drawing.Color.FromArgb(230, 221, 207);
            this.fbFilter.ButtonStyle = filterBarButtonStyle1;
            this.fbFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.fbFilter.ExportModes = exportModes1;
            this.fbFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbFilter.GridControl = null;
            filterBarImages1.Export = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export")));
            filterBarImages1.Export_Excel = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Excel")));
            filterBarImages1.Export_Excel2007 = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Excel2007")));
            filterBarImages1.Export_Html = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Html")));
            filterBarImages1.Export_Pdf = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Pdf")));
            filterBarImages1.Export_Rtf = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Rtf")));
            filterBarImages1.Export_Text = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Text")));
            filterBarImages1.ExtendedFilter = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter")));
            filterBarImages1.ExtendedFilter_ButtonClose = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter_ButtonClose")));
            filterBarImages1.ExtendedFilter_ButtonFilter = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter_ButtonFilter")));
            filterBarImages1.ExtendedFilter_ButtonReset = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter_ButtonReset")));
            filterBarImages1.Filter = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Filter")));
            filterBarImages1.Reset = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Reset")));
            filterBarImages1.Search = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Search")));
            this.fbFilter.Images = filterBarImages1;
            this.fbFilter.Location = new System.Drawing.Point(0, 0);
            this.fbFilter.Margin = new System.Windows.Forms.Padding(0);
            this.fbFilter.Messages = messages1;
            this.fbFilter.Name = "fbFilter";
            this.fbFilter.Size = new System.Drawing.Size(696, 26);
            this.fbFilter.StandardAction = LORDELIX.UI.DHDevExpress.GridFilter.ActionOnReturn.Search;
            this.fbFilter.TabIndex = 0;
            filterBarTexts1.Reset = "";
            this.fbFilter.Texts = filterBarTexts1;
            // 
            // pnlData
            // 
            this.pnlData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlData.Location = new System.Drawing.Point(0, 26);
            this.pnlData.Name = "pnlData";
            this.pnlData.Size = new System.Drawing.Size(696, 245);
            this.pnlData.TabIndex = 1;
            // 
            // ucResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlData);
            this.Controls.Add(this.fbFilter);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ucResult";
            this.Size = new System.Drawing.Size(696, 271);
            ((System.ComponentModel.ISupportInitialize)(this.pnlData)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private LORDELIX.UI.DHDevExpress.GridFilter.FilterBar fbFilter;
        private DevExpress.XtraEditors.PanelControl pnlData;
    }
}
