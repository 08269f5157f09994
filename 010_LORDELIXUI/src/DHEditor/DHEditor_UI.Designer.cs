namespace LORDELIX.UI.DHEditor
{
    partial class DHEditor_UI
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
            _clipboardCopy = "";
            _controlValue = "";
            _initialized = false;

            try
            {
                base.Controls.Clear();
                editorControlBar1.OnButtonClick -= new EditorControlBar.ButtonHandler(OneButtonClick);
            }
            catch
            {
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                tableLayoutPanel1.Dispose();
                Editor.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.editorControlBar1 = new LORDELIX.UI.DHEditor.EditorControlBar();
            this.Editor = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.xtraTabPagefirst = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Editor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabPagefirst)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AllowDrop = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.editorControlBar1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.xtraTabPagefirst, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1085, 457);
            this.tableLayoutPanel1.TabIndex = 1;
            this.tableLayoutPanel1.DragDrop += new System.Windows.Forms.DragEventHandler(this.All_DragDrop);
            this.tableLayoutPanel1.DragOver += new System.Windows.Forms.DragEventHandler(this.All_DragOver);
            // 
            // editorControlBar1
            // 
            this.editorControlBar1.AllowDrop = true;
            this.editorControlBar1.ButtonsEnabled = true;
            this.editorControlBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorControlBar1.GridControl = this.Editor;
            this.editorControlBar1.Location = new System.Drawing.Point(3, 3);
            this.editorControlBar1.MinimumSize = new System.Drawing.Size(917, 40);
            this.editorControlBar1.Name = "editorControlBar1";
            this.editorControlBar1.Size = new System.Drawing.Size(1079, 40);
            this.editorControlBar1.TabIndex = 1;
            this.editorControlBar1.DragDrop += new System.Windows.Forms.DragEventHandler(this.All_DragDrop);
            this.editorControlBar1.DragOver += new System.Windows.Forms.DragEventHandler(this.All_DragOver);
            // 
            // Editor
            // 
            this.Editor.AllowDrop = true;
            this.Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // Editor
            // 
            this.Editor.EmbeddedNavigator.AllowDrop = true;
            this.Editor.EmbeddedNavigator.DragDrop += new System.Windows.Forms.DragEventHandler(this.All_DragDrop);
            this.Editor.EmbeddedNavigator.DragOver += new System.Windows.Forms.DragEventHandler(this.All_DragOver);
            this.Editor.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Editor.Location = new System.Drawing.Point(0, 0);
            this.Editor.MainView = this.gridView1;
            this.Editor.Name = "Editor";
            this.Editor.Size = new System.Drawing.Size(528, 384);
            this.Editor.TabIndex = 0;
            this.Editor.DragDrop += new System.Windows.Forms.DragEventHandler(this.All_DragDrop);
            this.Editor.DragOver += new System.Windows.Forms.DragEventHandler(this.All_DragOver);
            this.Editor.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.Editor;
            this.gridView1.Name = "gridView1";
            // 
            // xtraTabPagefirst
            // 
            this.xtraTabPagefirst.AllowDrop = true;
            this.xtraTabPagefirst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabPagefirst.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this.xtraTabPagefirst.HeaderButtons = DevExpress.XtraTab.TabButtons.Close;
            this.xtraTabPagefirst.HeaderButtonsShowMode = DevExpress.XtraTab.TabButtonShowMode.WhenNeeded;
            this.xtraTabPagefirst.Location = new System.Drawing.Point(3, 43);
            this.xtraTabPagefirst.Name = "xtraTabPagefirst";
            this.xtraTabPagefirst.Size = new System.Drawing.Size(1079, 411);
            this.xtraTabPagefirst.TabIndex = 2;
            this.xtraTabPagefirst.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabPagefirst_SelectedPageChanged);
            this.xtraTabPagefirst.HeaderButtonClick += new DevExpress.XtraTab.ViewInfo.HeaderButtonEventHandler(this.xtraTabPagefirst_HeaderButtonClick);
            this.xtraTabPagefirst.DragDrop += new System.Windows.Forms.DragEventHandler(this.All_DragDrop);
            this.xtraTabPagefirst.DragOver += new System.Windows.Forms.DragEventHandler(this.All_DragOver);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.AllowDrop = true;
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(528, 384);
            // 
            // DHEditor_UI
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(917, 0);
            this.Name = "DHEditor_UI";
            this.Size = new System.Drawing.Size(1085, 457);
            this.Resize += new System.EventHandler(this.DHEditor_UI_Resize);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Editor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabPagefirst)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private EditorControlBar editorControlBar1;
        private DevExpress.XtraTab.XtraTabControl xtraTabPagefirst;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraGrid.GridControl Editor;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

  
    }
}
