namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    partial class ucServerExplorer
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmenu_ServerFiles = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ts_SF_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Rename = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_CreateDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Upload = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Sepperator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ts_SF_Download = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Sepperator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ts_SF_Settings = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Sepperator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ts_SF_View = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Vertical = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Horizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_SF_Refresh = new System.Windows.Forms.ToolStripMenuItem();
            this.il_images = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_Close = new System.Windows.Forms.Button();
            this.spc_Server = new System.Windows.Forms.SplitContainer();
            this.tvServerDirectories = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.lvServerFiles = new System.Windows.Forms.ListView();
            this.colS_FileName = new System.Windows.Forms.ColumnHeader();
            this.colS_FileSize = new System.Windows.Forms.ColumnHeader();
            this.colS_FileCreated = new System.Windows.Forms.ColumnHeader();
            this.colS_FileChanged = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.lvDirectories = new System.Windows.Forms.ListView();
            this.col_DirName = new System.Windows.Forms.ColumnHeader();
            this.lblDirectories = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.cmenu_ServerFiles.SuspendLayout();
            this.panel1.SuspendLayout();
            this.spc_Server.Panel1.SuspendLayout();
            this.spc_Server.Panel2.SuspendLayout();
            this.spc_Server.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmenu_ServerFiles
            // 
            this.cmenu_ServerFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_SF_Delete,
            this.ts_SF_Rename,
            this.ts_SF_CreateDirectory,
            this.ts_SF_Upload,
            this.ts_SF_Sepperator3,
            this.ts_SF_Download,
            this.ts_SF_Open,
            this.ts_SF_Sepperator1,
            this.ts_SF_Settings,
            this.ts_SF_Sepperator2,
            this.ts_SF_View,
            this.ts_SF_Refresh});
            this.cmenu_ServerFiles.Name = "cmenu_ServerFiles";
            this.cmenu_ServerFiles.Size = new System.Drawing.Size(208, 242);
            this.cmenu_ServerFiles.Opening += new System.ComponentModel.CancelEventHandler(this.cmenu_ServerFiles_Opening);
            // 
            // ts_SF_Delete
            // 
            this.ts_SF_Delete.Name = "ts_SF_Delete";
            this.ts_SF_Delete.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_Delete.Tag = "delete";
            this.ts_SF_Delete.Text = "Löschen";
            this.ts_SF_Delete.Click += new System.EventHandler(this.ts_SF_Delete_Click);
            // 
            // ts_SF_Rename
            // 
            this.ts_SF_Rename.Name = "ts_SF_Rename";
            this.ts_SF_Rename.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_Rename.Tag = "rename_t";
            this.ts_SF_Rename.Text = "Umbenennen";
            this.ts_SF_Rename.Click += new System.EventHandler(this.ts_SF_Rename_Click);
            // 
            // ts_SF_CreateDirectory
            // 
            this.ts_SF_CreateDirectory.Name = "ts_SF_CreateDirectory";
            this.ts_SF_CreateDirectory.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_CreateDirectory.Tag = "createdirectory_t";
            this.ts_SF_CreateDirectory.Text = "Verzeichnis anlegen";
            this.ts_SF_CreateDirectory.Click += new System.EventHandler(this.ts_SF_CreateDirectory_Click);
            // 
            // ts_SF_Upload
            // 
            this.ts_SF_Upload.Name = "ts_SF_Upload";
            this.ts_SF_Upload.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_Upload.Tag = "upload_t";
            this.ts_SF_Upload.Text = "Hochladen";
            this.ts_SF_Upload.Click += new System.EventHandler(this.ts_SF_Upload_Click);
            // 
            // ts_SF_Sepperator3
            // 
            this.ts_SF_Sepperator3.Name = "ts_SF_Sepperator3";
            this.ts_SF_Sepperator3.Size = new System.Drawing.Size(204, 6);
            // 
            // ts_SF_Download
            // 
            this.ts_SF_Download.Name = "ts_SF_Download";
            this.ts_SF_Download.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_Download.Tag = "download_t";
            this.ts_SF_Download.Text = "Herunterladen";
            this.ts_SF_Download.Click += new System.EventHandler(this.ts_SF_Download_Click);
            // 
            // ts_SF_Open
            // 
            this.ts_SF_Open.Name = "ts_SF_Open";
            this.ts_SF_Open.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_Open.Tag = "downloadandopen_t";
            this.ts_SF_Open.Text = "Herunterladen und Öffen";
            this.ts_SF_Open.Click += new System.EventHandler(this.ts_SF_Open_Click);
            // 
            // ts_SF_Sepperator1
            // 
            this.ts_SF_Sepperator1.Name = "ts_SF_Sepperator1";
            this.ts_SF_Sepperator1.Size = new System.Drawing.Size(204, 6);
            // 
            // ts_SF_Settings
            // 
            this.ts_SF_Settings.Name = "ts_SF_Settings";
            this.ts_SF_Settings.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_Settings.Tag = "filesettings_t";
            this.ts_SF_Settings.Text = "Eigenschaften";
            this.ts_SF_Settings.Click += new System.EventHandler(this.ts_SF_Settings_Click);
            // 
            // ts_SF_Sepperator2
            // 
            this.ts_SF_Sepperator2.Name = "ts_SF_Sepperator2";
            this.ts_SF_Sepperator2.Size = new System.Drawing.Size(204, 6);
            // 
            // ts_SF_View
            // 
            this.ts_SF_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_SF_Vertical,
            this.ts_SF_Horizontal});
            this.ts_SF_View.Name = "ts_SF_View";
            this.ts_SF_View.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_View.Tag = "view_t";
            this.ts_SF_View.Text = "Ansicht";
            // 
            // ts_SF_Vertical
            // 
            this.ts_SF_Vertical.Name = "ts_SF_Vertical";
            this.ts_SF_Vertical.Size = new System.Drawing.Size(129, 22);
            this.ts_SF_Vertical.Tag = "vertical_t";
            this.ts_SF_Vertical.Text = "Vertikal";
            this.ts_SF_Vertical.Click += new System.EventHandler(this.ts_SF_Vertical_Click);
            // 
            // ts_SF_Horizontal
            // 
            this.ts_SF_Horizontal.Name = "ts_SF_Horizontal";
            this.ts_SF_Horizontal.Size = new System.Drawing.Size(129, 22);
            this.ts_SF_Horizontal.Tag = "horizontal_t";
            this.ts_SF_Horizontal.Text = "Horizontal";
            this.ts_SF_Horizontal.Click += new System.EventHandler(this.ts_SF_Horizontal_Click);
            // 
            // ts_SF_Refresh
            // 
            this.ts_SF_Refresh.Name = "ts_SF_Refresh";
            this.ts_SF_Refresh.Size = new System.Drawing.Size(207, 22);
            this.ts_SF_Refresh.Tag = "refresh_t";
            this.ts_SF_Refresh.Text = "Aktualisieren";
            this.ts_SF_Refresh.Click += new System.EventHandler(this.ts_SF_Refresh_Click);
            // 
            // il_images
            // 
            this.il_images.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.il_images.ImageSize = new System.Drawing.Size(16, 16);
            this.il_images.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_Close);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 374);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(680, 26);
            this.panel1.TabIndex = 3;
            this.panel1.Visible = false;
            // 
            // btn_Close
            // 
            this.btn_Close.AutoSize = true;
            this.btn_Close.Dock = System.Windows.Forms.DockStyle.Right;
            this.btn_Close.Location = new System.Drawing.Point(605, 0);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(75, 26);
            this.btn_Close.TabIndex = 1;
            this.btn_Close.Tag = "close";
            this.btn_Close.Text = "schließen";
            this.btn_Close.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btn_Close.UseVisualStyleBackColor = true;
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // spc_Server
            // 
            this.spc_Server.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Server.Location = new System.Drawing.Point(0, 0);
            this.spc_Server.Name = "spc_Server";
            this.spc_Server.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Server.Panel1
            // 
            this.spc_Server.Panel1.Controls.Add(this.tvServerDirectories);
            this.spc_Server.Panel1.Controls.Add(this.label1);
            // 
            // spc_Server.Panel2
            // 
            this.spc_Server.Panel2.Controls.Add(this.lvServerFiles);
            this.spc_Server.Panel2.Controls.Add(this.label2);
            this.spc_Server.Size = new System.Drawing.Size(522, 374);
            this.spc_Server.SplitterDistance = 159;
            this.spc_Server.TabIndex = 4;
            // 
            // tvServerDirectories
            // 
            this.tvServerDirectories.ContextMenuStrip = this.cmenu_ServerFiles;
            this.tvServerDirectories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvServerDirectories.HideSelection = false;
            this.tvServerDirectories.ImageIndex = 0;
            this.tvServerDirectories.ImageList = this.il_images;
            this.tvServerDirectories.Location = new System.Drawing.Point(0, 13);
            this.tvServerDirectories.Name = "tvServerDirectories";
            this.tvServerDirectories.SelectedImageIndex = 0;
            this.tvServerDirectories.Size = new System.Drawing.Size(522, 146);
            this.tvServerDirectories.TabIndex = 2;
            this.tvServerDirectories.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvServerDirectories_AfterSelect);
            this.tvServerDirectories.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvServerDirectories_NodeMouseClick);
            this.tvServerDirectories.Enter += new System.EventHandler(this.tvServerDirectories_Enter);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(522, 13);
            this.label1.TabIndex = 3;
            this.label1.Tag = "directories_t";
            this.label1.Text = "Verzeichnisse";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lvServerFiles
            // 
            this.lvServerFiles.AllowDrop = true;
            this.lvServerFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colS_FileName,
            this.colS_FileSize,
            this.colS_FileCreated,
            this.colS_FileChanged});
            this.lvServerFiles.ContextMenuStrip = this.cmenu_ServerFiles;
            this.lvServerFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvServerFiles.FullRowSelect = true;
            this.lvServerFiles.HideSelection = false;
            this.lvServerFiles.Location = new System.Drawing.Point(0, 13);
            this.lvServerFiles.Name = "lvServerFiles";
            this.lvServerFiles.Size = new System.Drawing.Size(522, 198);
            this.lvServerFiles.SmallImageList = this.il_images;
            this.lvServerFiles.TabIndex = 0;
            this.lvServerFiles.UseCompatibleStateImageBehavior = false;
            this.lvServerFiles.View = System.Windows.Forms.View.Details;
            this.lvServerFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvServerFiles_DragDrop);
            this.lvServerFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvServerFiles_DragEnter);
            this.lvServerFiles.Enter += new System.EventHandler(this.lvServerFiles_Enter);
            // 
            // colS_FileName
            // 
            this.colS_FileName.Tag = "name_t";
            this.colS_FileName.Text = "Name";
            this.colS_FileName.Width = 200;
            // 
            // colS_FileSize
            // 
            this.colS_FileSize.Tag = "size_t";
            this.colS_FileSize.Text = "Größe";
            this.colS_FileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colS_FileSize.Width = 100;
            // 
            // colS_FileCreated
            // 
            this.colS_FileCreated.Tag = "createdate_t";
            this.colS_FileCreated.Text = "Erstellt am";
            this.colS_FileCreated.Width = 100;
            // 
            // colS_FileChanged
            // 
            this.colS_FileChanged.Tag = "changedate_t";
            this.colS_FileChanged.Text = "Änderungsdatum";
            this.colS_FileChanged.Width = 100;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(522, 13);
            this.label2.TabIndex = 4;
            this.label2.Tag = "files_t";
            this.label2.Text = "Dateien";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lvDirectories
            // 
            this.lvDirectories.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_DirName});
            this.lvDirectories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDirectories.FullRowSelect = true;
            this.lvDirectories.HideSelection = false;
            this.lvDirectories.Location = new System.Drawing.Point(0, 13);
            this.lvDirectories.Name = "lvDirectories";
            this.lvDirectories.Size = new System.Drawing.Size(154, 361);
            this.lvDirectories.SmallImageList = this.il_images;
            this.lvDirectories.TabIndex = 1;
            this.lvDirectories.UseCompatibleStateImageBehavior = false;
            this.lvDirectories.View = System.Windows.Forms.View.Details;
            this.lvDirectories.SelectedIndexChanged += new System.EventHandler(this.lvDirectories_SelectedIndexChanged);
            // 
            // col_DirName
            // 
            this.col_DirName.Tag = "directory_t";
            this.col_DirName.Text = "Verzeichnis";
            this.col_DirName.Width = 150;
            // 
            // lblDirectories
            // 
            this.lblDirectories.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDirectories.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblDirectories.Location = new System.Drawing.Point(0, 0);
            this.lblDirectories.Name = "lblDirectories";
            this.lblDirectories.Size = new System.Drawing.Size(154, 13);
            this.lblDirectories.TabIndex = 0;
            this.lblDirectories.Tag = "serverlink_t";
            this.lblDirectories.Text = "Serverfreigabe";
            this.lblDirectories.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.lvDirectories);
            this.splitContainer2.Panel1.Controls.Add(this.lblDirectories);
            this.splitContainer2.Panel1MinSize = 0;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.spc_Server);
            this.splitContainer2.Size = new System.Drawing.Size(680, 374);
            this.splitContainer2.SplitterDistance = 154;
            this.splitContainer2.TabIndex = 5;
            // 
            // ucServerExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.panel1);
            this.Name = "ucServerExplorer";
            this.Size = new System.Drawing.Size(680, 400);
            this.cmenu_ServerFiles.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.spc_Server.Panel1.ResumeLayout(false);
            this.spc_Server.Panel2.ResumeLayout(false);
            this.spc_Server.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList il_images;
        private System.Windows.Forms.ContextMenuStrip cmenu_ServerFiles;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Delete;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Rename;
        private System.Windows.Forms.ToolStripSeparator ts_SF_Sepperator1;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Settings;
        private System.Windows.Forms.ToolStripSeparator ts_SF_Sepperator2;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_View;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Vertical;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Horizontal;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer spc_Server;
        private System.Windows.Forms.ListView lvServerFiles;
        private System.Windows.Forms.ColumnHeader colS_FileName;
        private System.Windows.Forms.ColumnHeader colS_FileSize;
        private System.Windows.Forms.ColumnHeader colS_FileCreated;
        private System.Windows.Forms.ColumnHeader colS_FileChanged;
        private System.Windows.Forms.Button btn_Close;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_CreateDirectory;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Download;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Refresh;
        private System.Windows.Forms.ListView lvDirectories;
        private System.Windows.Forms.Label lblDirectories;
        private System.Windows.Forms.ColumnHeader col_DirName;
        private System.Windows.Forms.TreeView tvServerDirectories;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Open;
        private System.Windows.Forms.ToolStripMenuItem ts_SF_Upload;
        private System.Windows.Forms.ToolStripSeparator ts_SF_Sepperator3;
    }
}
