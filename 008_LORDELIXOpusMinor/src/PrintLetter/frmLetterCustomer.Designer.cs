namespace LORDELIX.Opus.Minor.PrintLetter
{
    partial class frmLetterCustomer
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.cbCustomerType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbPrintTemplate = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chk_GenerateTicket = new System.Windows.Forms.CheckBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.grid1 = new SourceGrid.Grid();
            this.sourceGridFilterDetailView1 = new LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar.SourceGridFilterDetailView();
            this.sourceGridToolBar1 = new LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar.SourceGridToolBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnDeliveryAll = new System.Windows.Forms.Button();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnDontDeliveryAll = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDistribution_Strang = new System.Windows.Forms.ComboBox();
            this.cbDistribution_Version = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chk_NoDistribution = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 276);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(899, 28);
            this.panel1.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = true;
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnClose.Location = new System.Drawing.Point(824, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 28);
            this.btnClose.TabIndex = 5;
            this.btnClose.Tag = "close";
            this.btnClose.Text = "schließen";
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = true;
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSave.Location = new System.Drawing.Point(0, 0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 26);
            this.btnSave.TabIndex = 4;
            this.btnSave.Tag = "print_t";
            this.btnSave.Text = "drucken";
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(899, 276);
            this.panel2.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 8;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbCustomerType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbPrintTemplate, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.chk_GenerateTicket, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel11, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbDistribution_Strang, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbDistribution_Version, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.label6, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.chk_NoDistribution, 7, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(899, 276);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 27);
            this.label3.TabIndex = 1;
            this.label3.Tag = "customertype";
            this.label3.Text = "Händlertyp:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbCustomerType
            // 
            this.cbCustomerType.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbCustomerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomerType.FormattingEnabled = true;
            this.cbCustomerType.Location = new System.Drawing.Point(125, 3);
            this.cbCustomerType.Name = "cbCustomerType";
            this.cbCustomerType.Size = new System.Drawing.Size(241, 21);
            this.cbCustomerType.TabIndex = 2;
            this.cbCustomerType.SelectedIndexChanged += new System.EventHandler(this.cbCustomerType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(382, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 27);
            this.label1.TabIndex = 3;
            this.label1.Tag = "printtemplate";
            this.label1.Text = "Druckvorlage:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbPrintTemplate
            // 
            this.cbPrintTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrintTemplate.FormattingEnabled = true;
            this.cbPrintTemplate.Location = new System.Drawing.Point(475, 3);
            this.cbPrintTemplate.Name = "cbPrintTemplate";
            this.cbPrintTemplate.Size = new System.Drawing.Size(260, 21);
            this.cbPrintTemplate.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(751, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 27);
            this.label2.TabIndex = 5;
            this.label2.Tag = "generateticket";
            this.label2.Text = "Ticket generieren:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chk_GenerateTicket
            // 
            this.chk_GenerateTicket.AutoSize = true;
            this.chk_GenerateTicket.Checked = true;
            this.chk_GenerateTicket.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_GenerateTicket.Dock = System.Windows.Forms.DockStyle.Left;
            this.chk_GenerateTicket.Location = new System.Drawing.Point(868, 3);
            this.chk_GenerateTicket.Name = "chk_GenerateTicket";
            this.chk_GenerateTicket.Size = new System.Drawing.Size(15, 21);
            this.chk_GenerateTicket.TabIndex = 6;
            this.chk_GenerateTicket.UseVisualStyleBackColor = true;
            // 
            // panel11
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel11, 8);
            this.panel11.Controls.Add(this.grid1);
            this.panel11.Controls.Add(this.sourceGridFilterDetailView1);
            this.panel11.Controls.Add(this.sourceGridToolBar1);
            this.panel11.Controls.Add(this.panel3);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(3, 57);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(893, 216);
            this.panel11.TabIndex = 0;
            // 
            // grid1
            // 
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.Location = new System.Drawing.Point(0, 25);
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.Size = new System.Drawing.Size(893, 144);
            this.grid1.TabIndex = 4;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            // 
            // sourceGridFilterDetailView1
            // 
            this.sourceGridFilterDetailView1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.sourceGridFilterDetailView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sourceGridFilterDetailView1.CountData_Tag = "count_data";
            this.sourceGridFilterDetailView1.CountData_Text = "Anzahl der Datensätze:";
            this.sourceGridFilterDetailView1.CountData_Value = "0";
            this.sourceGridFilterDetailView1.CountFilter_Tag = "count_data";
            this.sourceGridFilterDetailView1.CountFilter_Text = "Anzahl der Datensätze:";
            this.sourceGridFilterDetailView1.CountFilter_Value = "0";
            this.sourceGridFilterDetailView1.CountView_Tag = "count_viewdata";
            this.sourceGridFilterDetailView1.CountView_Text = "Anzahl der angezeigten Datensätze:";
            this.sourceGridFilterDetailView1.CountView_Value = "0";
            this.sourceGridFilterDetailView1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sourceGridFilterDetailView1.Location = new System.Drawing.Point(0, 169);
            this.sourceGridFilterDetailView1.Name = "sourceGridFilterDetailView1";
            this.sourceGridFilterDetailView1.Size = new System.Drawing.Size(893, 21);
            this.sourceGridFilterDetailView1.TabIndex = 6;
            // 
            // sourceGridToolBar1
            // 
            this.sourceGridToolBar1.ExportName = null;
            this.sourceGridToolBar1.FilterDetailView = this.sourceGridFilterDetailView1;
            this.sourceGridToolBar1.Grid = this.grid1;
            this.sourceGridToolBar1.Location = new System.Drawing.Point(0, 0);
            this.sourceGridToolBar1.Name = "sourceGridToolBar1";
            this.sourceGridToolBar1.ShowDefaultItems = true;
            this.sourceGridToolBar1.Size = new System.Drawing.Size(893, 25);
            this.sourceGridToolBar1.TabIndex = 5;
            this.sourceGridToolBar1.Text = "sourceGridToolBar1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnDeliveryAll);
            this.panel3.Controls.Add(this.btnSave);
            this.panel3.Controls.Add(this.panel6);
            this.panel3.Controls.Add(this.btnDontDeliveryAll);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 190);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(893, 26);
            this.panel3.TabIndex = 7;
            // 
            // btnDeliveryAll
            // 
            this.btnDeliveryAll.AutoSize = true;
            this.btnDeliveryAll.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDeliveryAll.Location = new System.Drawing.Point(693, 0);
            this.btnDeliveryAll.Name = "btnDeliveryAll";
            this.btnDeliveryAll.Size = new System.Drawing.Size(87, 26);
            this.btnDeliveryAll.TabIndex = 8;
            this.btnDeliveryAll.Tag = "select_all_t";
            this.btnDeliveryAll.Text = "alle auswählen";
            this.btnDeliveryAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeliveryAll.UseVisualStyleBackColor = true;
            this.btnDeliveryAll.Click += new System.EventHandler(this.btnDeliveryAll_Click);
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel6.Location = new System.Drawing.Point(780, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(10, 26);
            this.panel6.TabIndex = 7;
            // 
            // btnDontDeliveryAll
            // 
            this.btnDontDeliveryAll.AutoSize = true;
            this.btnDontDeliveryAll.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDontDeliveryAll.Location = new System.Drawing.Point(790, 0);
            this.btnDontDeliveryAll.Name = "btnDontDeliveryAll";
            this.btnDontDeliveryAll.Size = new System.Drawing.Size(103, 26);
            this.btnDontDeliveryAll.TabIndex = 6;
            this.btnDontDeliveryAll.Tag = "select_none_t";
            this.btnDontDeliveryAll.Text = "keinen auswählen";
            this.btnDontDeliveryAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDontDeliveryAll.UseVisualStyleBackColor = true;
            this.btnDontDeliveryAll.Click += new System.EventHandler(this.btnDontDeliveryAll_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(3, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(116, 27);
            this.label4.TabIndex = 7;
            this.label4.Tag = "dstrang";
            this.label4.Text = "Distributionsstrang:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(382, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 27);
            this.label5.TabIndex = 8;
            this.label5.Tag = "version";
            this.label5.Text = "Version:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbDistribution_Strang
            // 
            this.cbDistribution_Strang.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbDistribution_Strang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDistribution_Strang.FormattingEnabled = true;
            this.cbDistribution_Strang.Location = new System.Drawing.Point(125, 30);
            this.cbDistribution_Strang.Name = "cbDistribution_Strang";
            this.cbDistribution_Strang.Size = new System.Drawing.Size(241, 21);
            this.cbDistribution_Strang.TabIndex = 9;
            this.cbDistribution_Strang.SelectedIndexChanged += new System.EventHandler(this.cbDistribution_Strang_SelectedIndexChanged);
            // 
            // cbDistribution_Version
            // 
            this.cbDistribution_Version.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbDistribution_Version.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDistribution_Version.FormattingEnabled = true;
            this.cbDistribution_Version.Location = new System.Drawing.Point(475, 30);
            this.cbDistribution_Version.Name = "cbDistribution_Version";
            this.cbDistribution_Version.Size = new System.Drawing.Size(260, 21);
            this.cbDistribution_Version.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(751, 27);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(111, 27);
            this.label6.TabIndex = 11;
            this.label6.Tag = "nodistribution";
            this.label6.Text = "Keine Dsitribution:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chk_NoDistribution
            // 
            this.chk_NoDistribution.AutoSize = true;
            this.chk_NoDistribution.Dock = System.Windows.Forms.DockStyle.Left;
            this.chk_NoDistribution.Location = new System.Drawing.Point(868, 30);
            this.chk_NoDistribution.Name = "chk_NoDistribution";
            this.chk_NoDistribution.Size = new System.Drawing.Size(15, 21);
            this.chk_NoDistribution.TabIndex = 12;
            this.chk_NoDistribution.Tag = "";
            this.chk_NoDistribution.UseVisualStyleBackColor = true;
            this.chk_NoDistribution.CheckedChanged += new System.EventHandler(this.chk_NoDistribution_CheckedChanged);
            // 
            // frmLetterCustomer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(899, 304);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "frmLetterCustomer";
            this.Text = "frmLetterCustomer";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbCustomerType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClose;
        private SourceGrid.Grid grid1;
        private System.Windows.Forms.ComboBox cbPrintTemplate;
        private System.Windows.Forms.Button btnDeliveryAll;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnDontDeliveryAll;
        private Nucleus.Controls.SourceGridToolBar.SourceGridFilterDetailView sourceGridFilterDetailView1;
        private Nucleus.Controls.SourceGridToolBar.SourceGridToolBar sourceGridToolBar1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chk_GenerateTicket;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbDistribution_Strang;
        private System.Windows.Forms.ComboBox cbDistribution_Version;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chk_NoDistribution;
    
    }
}
