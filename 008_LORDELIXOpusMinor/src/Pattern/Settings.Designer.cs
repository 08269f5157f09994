namespace LORDELIX.Opus.Minor.Pattern
{
    partial class Settings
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
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
            this.lblDatagridHeader = new System.Windows.Forms.Label();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.pnlDatagridButtons = new System.Windows.Forms.Panel();
            this.btnChange = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblGuid_Current = new System.Windows.Forms.Label();
            this.lblGuid_Text = new System.Windows.Forms.Label();
            this.pnlData = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.pnlDatagridButtons.SuspendLayout();
            this.gbSettings.SuspendLayout();
            this.pnlData.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDatagridHeader
            // 
            this.lblDatagridHeader.AutoSize = true;
            this.lblDatagridHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDatagridHeader.Location = new System.Drawing.Point(12, 21);
            this.lblDatagridHeader.Name = "lblDatagridHeader";
            this.lblDatagridHeader.Size = new System.Drawing.Size(98, 13);
            this.lblDatagridHeader.TabIndex = 0;
            this.lblDatagridHeader.Text = "DataGridHeader";
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;
            this.dgvData.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 0);
            this.dgvData.MultiSelect = false;
            this.dgvData.Name = "dgvData";
            this.dgvData.ReadOnly = true;
            this.dgvData.RowHeadersVisible = false;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.Size = new System.Drawing.Size(299, 299);
            this.dgvData.TabIndex = 0;
            this.dgvData.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellDoubleClick);
            this.dgvData.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_RowEnter);
            this.dgvData.Sorted += new System.EventHandler(this.dgvData_Sorted);
            this.dgvData.SizeChanged += new System.EventHandler(this.dgvData_SizeChanged);
            // 
            // pnlDatagridButtons
            // 
            this.pnlDatagridButtons.AutoSize = true;
            this.pnlDatagridButtons.Controls.Add(this.btnChange);
            this.pnlDatagridButtons.Controls.Add(this.btnAdd);
            this.pnlDatagridButtons.Controls.Add(this.btnDelete);
            this.pnlDatagridButtons.Location = new System.Drawing.Point(317, 146);
            this.pnlDatagridButtons.Name = "pnlDatagridButtons";
            this.pnlDatagridButtons.Size = new System.Drawing.Size(96, 100);
            this.pnlDatagridButtons.TabIndex = 7;
            // 
            // btnChange
            // 
            this.btnChange.AutoSize = true;
            this.btnChange.Enabled = false;
            this.btnChange.Image = ((System.Drawing.Image)(resources.GetObject("btnChange.Image")));
            this.btnChange.Location = new System.Drawing.Point(3, 3);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(90, 23);
            this.btnChange.TabIndex = 1;
            this.btnChange.Tag = "change";
            this.btnChange.Text = "Bearbeiten";
            this.btnChange.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Location = new System.Drawing.Point(3, 32);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Tag = "add";
            this.btnAdd.Text = "Hinzufügen";
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.AutoSize = true;
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.Location = new System.Drawing.Point(3, 74);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Tag = "delete";
            this.btnDelete.Text = "Entfernen";
            this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDelete.UseVisualStyleBackColor = true;
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.btnCancel);
            this.gbSettings.Controls.Add(this.btnSave);
            this.gbSettings.Controls.Add(this.lblGuid_Current);
            this.gbSettings.Controls.Add(this.lblGuid_Text);
            this.gbSettings.Location = new System.Drawing.Point(441, 125);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(362, 149);
            this.gbSettings.TabIndex = 8;
            this.gbSettings.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.Enabled = false;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new System.Drawing.Point(270, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Tag = "cancel";
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = true;
            this.btnSave.Enabled = false;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.Location = new System.Drawing.Point(9, 120);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(86, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Tag = "save";
            this.btnSave.Text = "Speichern";
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // lblGuid_Current
            // 
            this.lblGuid_Current.AutoSize = true;
            this.lblGuid_Current.Location = new System.Drawing.Point(101, 21);
            this.lblGuid_Current.Name = "lblGuid_Current";
            this.lblGuid_Current.Size = new System.Drawing.Size(79, 13);
            this.lblGuid_Current.TabIndex = 1;
            this.lblGuid_Current.Text = "lblGuid_Current";
            // 
            // lblGuid_Text
            // 
            this.lblGuid_Text.AutoSize = true;
            this.lblGuid_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGuid_Text.Location = new System.Drawing.Point(6, 21);
            this.lblGuid_Text.Name = "lblGuid_Text";
            this.lblGuid_Text.Size = new System.Drawing.Size(78, 13);
            this.lblGuid_Text.TabIndex = 0;
            this.lblGuid_Text.Tag = "id";
            this.lblGuid_Text.Text = "lblGuid_Text";
            // 
            // pnlData
            // 
            this.pnlData.Controls.Add(this.dgvData);
            this.pnlData.Location = new System.Drawing.Point(12, 37);
            this.pnlData.Name = "pnlData";
            this.pnlData.Size = new System.Drawing.Size(299, 299);
            this.pnlData.TabIndex = 9;
            // 
            // Settings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(840, 348);
            this.Controls.Add(this.pnlData);
            this.Controls.Add(this.gbSettings);
            this.Controls.Add(this.pnlDatagridButtons);
            this.Controls.Add(this.lblDatagridHeader);
            this.Name = "Settings";
            this.Text = " ";
            this.Resize += new System.EventHandler(this.Settings_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.pnlDatagridButtons.ResumeLayout(false);
            this.pnlDatagridButtons.PerformLayout();
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.pnlData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
