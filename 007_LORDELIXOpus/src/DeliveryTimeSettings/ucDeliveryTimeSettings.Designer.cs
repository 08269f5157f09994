namespace LORDELIX.Opus.DeliveryTimeSettings
{
    partial class ucDeliveryTimeSettings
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
            this.tpParameter = new System.Windows.Forms.TabPage();
            this.parameterTimes = new LORDELIX.Opus.DeliveryTimeSettings.tabControls.ucParameterTimes();
            this.tpCountrys = new System.Windows.Forms.TabPage();
            this.countryTimes = new LORDELIX.Opus.DeliveryTimeSettings.tabControls.ucCountryTimes();
            this.tpManufacturer = new System.Windows.Forms.TabPage();
            this.manufacturerTimes = new LORDELIX.Opus.DeliveryTimeSettings.tabControls.ucManufacturerTimes();
            this.tcDeliveryTimeSettings = new System.Windows.Forms.TabControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btAccept = new System.Windows.Forms.Button();
            this.tpParameter.SuspendLayout();
            this.tpCountrys.SuspendLayout();
            this.tpManufacturer.SuspendLayout();
            this.tcDeliveryTimeSettings.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpParameter
            // 
            this.tpParameter.Controls.Add(this.parameterTimes);
            this.tpParameter.Location = new System.Drawing.Point(4, 32);
            this.tpParameter.Name = "tpParameter";
            this.tpParameter.Padding = new System.Windows.Forms.Padding(3);
            this.tpParameter.Size = new System.Drawing.Size(1030, 350);
            this.tpParameter.TabIndex = 3;
            this.tpParameter.Text = "[Parameters]";
            this.tpParameter.UseVisualStyleBackColor = true;
            // 
            // parameterTimes
            // 
            this.parameterTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parameterTimes.Location = new System.Drawing.Point(3, 3);
            this.parameterTimes.Name = "parameterTimes";
            this.parameterTimes.Size = new System.Drawing.Size(1024, 344);
            this.parameterTimes.TabIndex = 0;
            // 
            // tpCountrys
            // 
            this.tpCountrys.Controls.Add(this.countryTimes);
            this.tpCountrys.Location = new System.Drawing.Point(4, 32);
            this.tpCountrys.Name = "tpCountrys";
            this.tpCountrys.Padding = new System.Windows.Forms.Padding(3);
            this.tpCountrys.Size = new System.Drawing.Size(1030, 350);
            this.tpCountrys.TabIndex = 2;
            this.tpCountrys.Text = "[Countrys]";
            this.tpCountrys.UseVisualStyleBackColor = true;
            // 
            // countryTimes
            // 
            this.countryTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.countryTimes.Location = new System.Drawing.Point(3, 3);
            this.countryTimes.Name = "countryTimes";
            this.countryTimes.Size = new System.Drawing.Size(1024, 344);
            this.countryTimes.TabIndex = 0;
            // 
            // tpManufacturer
            // 
            this.tpManufacturer.Controls.Add(this.manufacturerTimes);
            this.tpManufacturer.Location = new System.Drawing.Point(4, 32);
            this.tpManufacturer.Name = "tpManufacturer";
            this.tpManufacturer.Padding = new System.Windows.Forms.Padding(3);
            this.tpManufacturer.Size = new System.Drawing.Size(1030, 350);
            this.tpManufacturer.TabIndex = 1;
            this.tpManufacturer.Text = "[Manufacturer]";
            this.tpManufacturer.UseVisualStyleBackColor = true;
            // 
            // manufacturerTimes
            // 
            this.manufacturerTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.manufacturerTimes.Location = new System.Drawing.Point(3, 3);
            this.manufacturerTimes.Name = "manufacturerTimes";
            this.manufacturerTimes.Size = new System.Drawing.Size(1024, 344);
            this.manufacturerTimes.TabIndex = 0;
            // 
            // tcDeliveryTimeSettings
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.tcDeliveryTimeSettings, 4);
            this.tcDeliveryTimeSettings.Controls.Add(this.tpManufacturer);
            this.tcDeliveryTimeSettings.Controls.Add(this.tpCountrys);
            this.tcDeliveryTimeSettings.Controls.Add(this.tpParameter);
            this.tcDeliveryTimeSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcDeliveryTimeSettings.ItemSize = new System.Drawing.Size(19, 28);
            this.tcDeliveryTimeSettings.Location = new System.Drawing.Point(3, 3);
            this.tcDeliveryTimeSettings.Multiline = true;
            this.tcDeliveryTimeSettings.Name = "tcDeliveryTimeSettings";
            this.tcDeliveryTimeSettings.SelectedIndex = 0;
            this.tcDeliveryTimeSettings.Size = new System.Drawing.Size(1038, 386);
            this.tcDeliveryTimeSettings.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tcDeliveryTimeSettings, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btAccept, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1044, 422);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(947, 395);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(90, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "[zurücksetzen]";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btAccept
            // 
            this.btAccept.Location = new System.Drawing.Point(847, 395);
            this.btAccept.Name = "btAccept";
            this.btAccept.Size = new System.Drawing.Size(90, 23);
            this.btAccept.TabIndex = 2;
            this.btAccept.Text = "[Save]";
            this.btAccept.UseVisualStyleBackColor = true;
            this.btAccept.Click += new System.EventHandler(this.btAccept_Click);
            // 
            // ucDeliveryTimeSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucDeliveryTimeSettings";
            this.Size = new System.Drawing.Size(1044, 422);
            this.Load += new System.EventHandler(this.ucDeliveryTimeSettings_Load);
            this.tpParameter.ResumeLayout(false);
            this.tpCountrys.ResumeLayout(false);
            this.tpManufacturer.ResumeLayout(false);
            this.tcDeliveryTimeSettings.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TabPage tpParameter;
        private System.Windows.Forms.TabPage tpCountrys;
        private LORDELIX.Opus.DeliveryTimeSettings.tabControls.ucCountryTimes countryTimes;
        private System.Windows.Forms.TabPage tpManufacturer;
        private LORDELIX.Opus.DeliveryTimeSettings.tabControls.ucManufacturerTimes manufacturerTimes;
        private System.Windows.Forms.TabControl tcDeliveryTimeSettings;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btAccept;
        private LORDELIX.Opus.DeliveryTimeSettings.tabControls.ucParameterTimes parameterTimes;
    }
}
