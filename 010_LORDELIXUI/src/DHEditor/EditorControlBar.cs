/*
 * A toolbar user control for a grid editor: it builds a DevExpress bar with File and Edit submenus
 * and a set of row, column, compare, export and NCR tool buttons, and it places a grid filter bar
 * on the same top row. Initialize runs from each constructor. It creates the items with either
 * built-in captions or texts looked up in a data file beside the entry assembly, gives each item a
 * fixed Name, and routes every click through one handler. That handler raises OnButtonClick with
 * the clicked item's Name, so hosts react to strings such as "save" or "addRow". After setup,
 * ButtonsEnabled and AllowComparance change which items are available, and NCREncoding exposes the
 * pressed state of the NCR button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LORDELIX.UI.DHDevExpress.GridFilter;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using System.Security.Cryptography;
using LORDELIX.Texts;
using System.Reflection;
using System.IO;


namespace LORDELIX.UI.DHEditor
{
    //===============================================================================
    //=== class 'EditorControlBar'
    //===============================================================================
    public class EditorControlBar : UserControl
    {
        //===========================================================================
        //=== Public Member Variables(Properties)
        //===========================================================================
        public bool ButtonsEnabled
        { 
            get
            {
                return _buttonsEnabled;
            }
            set
            {
                // The field only records the value; the getter returns whatever was last assigned,
                // and true before any assignment.
                _buttonsEnabled = value;
                // true enables the whole bar and shows the filter bar. false hides the filter bar
                // and disables every item except the File submenu with New and Load, so a user can
                // still start or open a document.
                if (value)
                {   //==== activate all items in subitems and editor bar
                    this.Name = "this";
                    this.Enabled = true;
                    this.filterBar1.Visible = true;
                    this.filterBar1.BackColor = Color.White;
                    this.filterBar1.BackColor2 = Color.FromArgb(244, 245, 248);
                    this._subMenuEdit.Enabled = true;
                    this._subMenuFile.Enabled = true;
                    this._buttonNew.Enabled = true;
                    this._buttonLoad.Enabled = true;
                    this._buttonCopy.Enabled = true;
                    this._buttonCut.Enabled = true;
                    this._buttonPaste.Enabled = true;
                    this._buttonSave.Enabled = true;
                    this._buttonSaveAs.Enabled = true;
                    this._toolAddRow.Enabled = true;
                    this._toolDeleteRow.Enabled = true;
                    this._toolAddColumn.Enabled = true;
                    this._toolDeleteColumn.Enabled = true;
                    this._toolCompare.Enabled = true;
                    this._toolExport.Enabled = true;
                    this._toolNCR.Enabled = true;
                }
                else
                {   //==== deactivate all items in subitems and editor bar
                    // The control itself stays enabled in this branch; disabling it would also
                    // make the File submenu items unusable.
                    this.Enabled = true;
                    this.filterBar1.Visible = false;
                    this.filterBar1.BackColor = Color.White;
                    this.filterBar1.BackColor2 = Color.FromArgb(244, 245, 248);
                    this._subMenuEdit.Enabled = false;
                    this._subMenuFile.Enabled = true;
                    this._buttonNew.Enabled = true;
                    this._buttonLoad.Enabled = true;
                    this._buttonCopy.Enabled = false;
                    this._buttonCut.Enabled = false;
                    this._buttonPaste.Enabled = false;
                    this._buttonSave.Enabled = false;
                    this._buttonSaveAs.Enabled = false;
                    this._toolAddRow.Enabled = false;
                    this._toolDeleteRow.Enabled = false;
                    this._toolAddColumn.Enabled = false;
                    this._toolDeleteColumn.Enabled = false;
                    this._toolCompare.Enabled = false;
                    this._toolExport.Enabled = false;
                    this._toolNCR.Enabled = false;
                }
            }
        }
        public bool NCREncoding
        {
            get
            {
                // Reads the check state of the NCR item. Initialize makes it a check button that
                // starts pressed, so this is true until the user toggles it or the setter clears
                // it.
                return _toolNCR.Down;
            }
            set
            {
                // Valid only after Initialize has created the item; each constructor guarantees
                // that.
                _toolNCR.Down = value;
            }
        }

        /// <summary>
        /// Backing value for ButtonsEnabled; the setter does the actual enabling, so this field
        /// alone changes nothing on screen.
        /// </summary>
        private bool _buttonsEnabled = true;


        //===========================================================================
        //=== Contructors
        //===========================================================================
        public EditorControlBar()
        {
            // InitializeComponent must run first, because Initialize adds links to bar1 and
            // reparents filterBar1, both of which are created there.
            this.InitializeComponent();
            // The parameterless constructor uses the built-in English captions and never reads the
            // texts file.
            this.Initialize("standalone");
        }
        public EditorControlBar(String languageKey)
        {
            this.InitializeComponent();
            // Any key other than "standalone" triggers a lookup in the texts file. A null key also
            // takes that path, because String.Compare ranks null below every string.
            this.Initialize(languageKey);
        }


        //===========================================================================
        //=== properties
        //===========================================================================
        public GridControl GridControl
        {
            get
            {
                // Passes straight through to the filter bar, which does the filtering and
                // searching for this control. It stays null until set, as configured in
                // InitializeComponent.
                return filterBar1.GridControl;
            }
            set
            {
                filterBar1.GridControl = value;
            }
        }


        
        //===========================================================================
        //=== public methods
        //===========================================================================
        public void Initialize(String languageKey)
        {   
            // A fresh image list on every call keeps the indices used below fixed. The first six
            // images fill 0 to 5 before the menu glyphs are read, and the seven tool images added
            // later fill 6 to 12.
            this._imglist = new ImageList();
            this._imglist.ColorDepth = ColorDepth.Depth32Bit;
            this._imglist.ImageSize = new Size(20, 20);
            this._imglist.Images.Add("new",Resources._new);
            this._imglist.Images.Add("save", Resources.save);
            this._imglist.Images.Add("load", Resources.load);
            this._imglist.Images.Add("copy", Resources.copy);
            this._imglist.Images.Add("cut", Resources.cut);
            this._imglist.Images.Add("paste", Resources.paste);
            this.bar1.DockStyle = BarDockStyle.Top;
            this.bar1.DockRow = 0;
            // A second call (DHEditor_UI with a language key) replaces the items of the first.
            this.bar1.ClearLinks();

            // Case-sensitive comparison: only the exact string "standalone" selects the built-in
            // captions.
            if (String.Compare(languageKey,"standalone")==0)
            {
                //==== menu items
                this._subMenuFile = new DevExpress.XtraBars.BarSubItem(this.barManager1,"File");
                this._subMenuEdit = new DevExpress.XtraBars.BarSubItem(this.barManager1, "Edit");

                //==== file-menu items
                this._buttonNew = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "New");
                this._buttonSave = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Save");
                this._buttonSaveAs = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Save as");
                this._buttonLoad = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Load");

                //==== edit-menu items
                this._buttonCopy = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Copy");
                this._buttonCut = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Cut");
                this._buttonPaste = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Paste");

                //==== editor-menu items
                this._toolAddRow = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Add Row");
                this._toolDeleteRow = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Delete");
                this._toolAddColumn = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Add Column");
                this._toolDeleteColumn = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Delete Column");
                this._toolCompare = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Compare");
                this._toolExport = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Export");
                this._toolNCR = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "NCR Konvertierung aktivieren");
            }
            else
            {
                //==== load language
                FileInfo executablePath = new FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location); 
                // The texts file is expected at data\texts.dht below the directory of the entry
                // assembly. For example, an executable in a folder X reads X\data\texts.dht.
                if(File.Exists(String.Format("{0}\\data\\texts.dht",executablePath.DirectoryName)))
                {
                    TextLoader textLoader = new TextLoader(languageKey,String.Format("{0}\\data\\texts.dht",executablePath.DirectoryName));
                    // LoadTexts is called with true before any lookup. Each caption then comes
                    // from GetLanguageText with a fixed key such as "e_file".
                    textLoader.LoadTexts(true);
                    //==== menu items
                    this._subMenuFile = new DevExpress.XtraBars.BarSubItem(this.barManager1,textLoader.GetLanguageText("e_file"));
                    this._subMenuEdit = new DevExpress.XtraBars.BarSubItem(this.barManager1, textLoader.GetLanguageText("e_edit"));

                    //==== file-menu items
                    this._buttonNew = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_new"));
                    this._buttonSave = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_save"));
                    this._buttonSaveAs = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_save_as"));
                    this._buttonLoad = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_load"));

                    //==== edit-menu items
                    this._buttonCopy = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_copy"));
                    this._buttonCut = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_cut"));
                    this._buttonPaste = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_paste"));

                    //==== editor-menu items
                    this._toolAddRow = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_row_add"));
                    this._toolDeleteRow = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_row_del"));
                    this._toolAddColumn = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_column_add"));
                    this._toolDeleteColumn = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_column_del"));
                    this._toolCompare = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_compare"));
                    this._toolExport = new DevExpress.XtraBars.BarButtonItem(this.barManager1, textLoader.GetLanguageText("e_export"));
                    // The NCR caption is a fixed string in both branches and is not taken from the
                    // texts file.
                    this._toolNCR = new DevExpress.XtraBars.BarButtonItem(this.barManager1, "Activate NCR converting");
                }
                else
                {
                    MessageBox.Show("Couldn't find Langauge texts.\r\nSetting default values", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Falls back by rerunning the whole method with the built-in captions. The
                    // return that follows is required: the nested call has already done all the
                    // remaining setup, and continuing would add every link, image and click
                    // handler a second time.
                    this.Initialize("standalone");
                    return;
                }
            }
            //==== set button images
            this._buttonNew.Glyph = (Image)this._imglist.Images[0];
            this._buttonSave.Glyph = (Image)this._imglist.Images[1];
            this._buttonSaveAs.Glyph = (Image)this._imglist.Images[1];
            this._buttonLoad.Glyph = (Image)this._imglist.Images[2];
            this._buttonCopy.Glyph = (Image)this._imglist.Images[3];
            this._buttonCut.Glyph = (Image)this._imglist.Images[4];
            this._buttonPaste.Glyph = (Image)this._imglist.Images[5];

            // Check style lets the NCR button stay pressed. It starts pressed, so NCREncoding
            // reads true after every Initialize.
            this._toolNCR.ButtonStyle = BarButtonStyle.Check;
            this._toolNCR.Down = true;



            //==== add file-menu items
            this._subMenuFile.AddItems(new BarItem[] { this._buttonNew, this._buttonLoad, this._buttonSave, this._buttonSaveAs });
            //==== add edit menu items
            this._subMenuEdit.AddItems(new BarItem[] { this._buttonCopy, this._buttonCut, this._buttonPaste });
            //==== add menu to bar
            this.bar1.AddItems(new BarItem[] { this._subMenuFile, this._subMenuEdit});

            //==== set images for commands
            this._imglist.Images.Add("addrow", Resources.row_add);
            this._imglist.Images.Add("deleterow", Resources.row_delete);
            this._imglist.Images.Add("addcolumn", Resources.column_add);
            this._imglist.Images.Add("deetecolumn", Resources.column_delete);
            this._imglist.Images.Add("compare", Resources.copy);
            this._imglist.Images.Add("export", Resources.export);
            this._imglist.Images.Add("ncr", Resources.ncr);

            // Each index matches one Add call above; inserting or reordering an Add shifts every
            // later glyph.
            this._toolAddRow.Glyph = (Image)this._imglist.Images[6];
            this._toolDeleteRow.Glyph = (Image)this._imglist.Images[7];
            this._toolAddColumn.Glyph = (Image)this._imglist.Images[8];
            this._toolDeleteColumn.Glyph = (Image)this._imglist.Images[9];
            this._toolCompare.Glyph = (Image)this._imglist.Images[10];
            this._toolExport.Glyph = (Image)this._imglist.Images[11];
            this._toolNCR.Glyph = (Image)this._imglist.Images[12];

            //==== add editor buttons to bar
            this.bar1.AddItems(new BarItem[]{this._toolAddRow,this._toolDeleteRow,this._toolAddColumn,this._toolDeleteColumn,this._toolCompare, this._toolExport,this._toolNCR});

            //==== set names for identification
            //=== file menu
            this._buttonNew.Name = "new";
            this._buttonSave.Name = "save";
            this._buttonSaveAs.Name = "saveas";
            this._buttonLoad.Name = "load";
            //=== edit menu
            this._buttonCopy.Name = "copy";
            this._buttonCut.Name = "cut";
            this._buttonPaste.Name = "paste";
            //=== editor tools
            this._toolAddRow.Name = "addRow";
            this._toolDeleteRow.Name = "deleteRow";
            this._toolAddColumn.Name = "addColumn";
            this._toolDeleteColumn.Name = "deleteColumn";
            this._toolCompare.Name = "compare";
            this._toolExport.Name = "export";
            this._toolNCR.Name = "ncr";

            //==== set itemclick events
            this._buttonNew.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._buttonSave.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._buttonSaveAs.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._buttonLoad.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._buttonCopy.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._buttonCut.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._buttonPaste.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._toolAddRow.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._toolDeleteRow.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._toolAddColumn.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._toolDeleteColumn.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._toolCompare.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._toolExport.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);
            this._toolNCR.ItemClick += new ItemClickEventHandler(EditorControlBar_Click);

            //==== add filterbar
            this.filterBar1.Top = 4;
            int itemWidth = 0;
            foreach(BarItemLink link in bar1.ItemLinks)
            {
                itemWidth += 36;
            }
            this.filterBar1.Left = itemWidth + bar1.BarItemHorzIndent + bar1.Offset;
            // Adding the filter bar to the top dock control moves it out of this control's own
            // Controls, where InitializeComponent put it, so it sits on the toolbar row. Top and
            // Left are therefore relative to that dock control.
            this.barDockControlTop.Controls.Add(this.filterBar1);
            this.filterBar1.BackColor = Color.White;
            this.filterBar1.BackColor2 = Color.FromArgb(244, 245, 248);
            this.filterBar1.Margin = new Padding(0, 4, 0, 0);
            this.filterBar1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }

        public void ResetFilter()
        {
            // Delegates to the filter bar, so a host can clear the grid filter without access to
            // filterBar1.
            this.filterBar1.ResetFilter();
        }

        public void AllowComparance(bool compare)
        {
            // Only the Compare button is affected. A later ButtonsEnabled assignment overrides
            // this, so call this method after ButtonsEnabled when both are used.
            if (compare)
            {
                this._toolCompare.Enabled = true;
            }
            else
            {
                this._toolCompare.Enabled = false;
            }
        }

        //===========================================================================
        //=== public delegates
        //===========================================================================
        public delegate void ButtonHandler(String buttonName);


        //===========================================================================
        //=== private events
        //===========================================================================
        private event ButtonHandler _ButtonClick;

        //===========================================================================
        //=== public events
        //===========================================================================
        public event ButtonHandler OnButtonClick 
        {
            // The public event forwards subscriptions to the private one, so only this class can
            // raise it.
            add
            {
                _ButtonClick += value;
            }

            remove
            {
                _ButtonClick -= value;
            }
        }

        //===========================================================================
        //=== private methods
        //===========================================================================
        private void EditorControlBar_Click(object sender, ItemClickEventArgs e)
        {
            //==== get link of given button ==> identifying string of button
            String command;
            // The item's Name, set in Initialize, is the command string. Captions may be
            // translated, so they are not used.
            command = e.Item.Name;

            //==== raising "ButtonClick" if eventhandler is found
            EditorControlBar.ButtonHandler _eventHandler = _ButtonClick;
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null reference. With no subscribers, the click is
            // simply ignored.
            if(_eventHandler != null)
                _eventHandler(command);
        }


        
        
        
        
        
        
        
        
        
        
        //===========================================================================
        //=== Autogenerated Code
        //===========================================================================
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent with the components container, so Dispose releases it
        /// along with that container. Every runtime item in Initialize is registered with it.
        /// </summary>
        private BarManager barManager1;
        /// <summary>
        /// Registered with the manager in InitializeComponent, but Initialize never links it to
        /// bar1.
        /// </summary>
        private BarButtonItem barButtonItem1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem barButtonItem2;
        /// <summary>
        /// The single toolbar. Initialize clears its links and refills them on each call.
        /// </summary>
        private Bar bar1;
        /// <summary>
        /// Created in InitializeComponent and reparented onto the top dock control by Initialize.
        /// </summary>
        private LORDELIX.UI.DHDevExpress.GridFilter.FilterBar filterBar1;
        /// <summary>
        /// Rebuilt by each Initialize call; glyphs are read from it by index, not by key.
        /// </summary>
        private ImageList _imglist;
        private BarSubItem _subMenuEdit;
        private BarSubItem _subMenuFile;
        private BarButtonItem _buttonNew;
        private BarButtonItem _buttonLoad;
        private BarButtonItem _buttonCopy;
        private BarButtonItem _buttonCut;
        private BarButtonItem _buttonPaste;
        private BarButtonItem _buttonSave;
        private BarButtonItem _buttonSaveAs;
        private BarButtonItem _toolAddRow;
        private BarButtonItem _toolDeleteRow;
        private BarButtonItem _toolAddColumn;
        private BarButtonItem _toolDeleteColumn;
        /// <summary>
        /// Toggled both by AllowComparance and by ButtonsEnabled; whichever runs last decides its
        /// state.
        /// </summary>
        private BarButtonItem _toolCompare;
        private BarButtonItem _toolExport;
        /// <summary>
        /// A check button whose Down state backs NCREncoding; clicking it also raises OnButtonClick
        /// with "ncr".
        /// </summary>
        private BarButtonItem _toolNCR;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources in components are released only when disposing is true;
            // base.Dispose handles the rest of the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            LORDELIX.UI.DHDevExpress.GridFilter.FilterBarButtonStyle filterbarbuttonstyle2 = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBarButtonStyle();
            LORDELIX.UI.DHDevExpress.GridFilter.ExportModes exportmodes2 = new LORDELIX.UI.DHDevExpress.GridFilter.ExportModes();
            LORDELIX.UI.DHDevExpress.GridFilter.FilterBarImages filterbarimages2 = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBarImages();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorControlBar));
            LORDELIX.UI.DHDevExpress.GridFilter.Messages messages2 = new LORDELIX.UI.DHDevExpress.GridFilter.Messages();
            LORDELIX.UI.DHDevExpress.GridFilter.FilterBarTexts filterbartexts2 = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBarTexts();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.filterBar1 = new LORDELIX.UI.DHDevExpress.GridFilter.FilterBar();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barButtonItem2});
            this.barManager1.MaxItemId = 9;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 2";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.FloatLocation = new System.Drawing.Point(52, 136);
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 2";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(917, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 44);
            this.barDockControlBottom.Size = new System.Drawing.Size(917, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 15);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(917, 29);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 15);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Datei";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Edit";
            this.barButtonItem2.Id = 3;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // filterBar1
            // 
            this.filterBar1.AllowExport = false;
            this.filterBar1.AllowExtendedFilter = true;
            this.filterBar1.AllowReset = true;
            this.filterBar1.AllowSearch = true;
            this.filterBar1.AutoSize = true;
            this.filterBar1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(221)))), ((int)(((byte)(207)))));
            this.filterBar1.ButtonStyle = filterbarbuttonstyle2;
            this.filterBar1.ExportModes = exportmodes2;
            this.filterBar1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterBar1.GridControl = null;
            filterbarimages2.Export = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export")));
            filterbarimages2.Export_Excel = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Excel")));
            filterbarimages2.Export_Excel2007 = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Excel2007")));
            filterbarimages2.Export_Html = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Html")));
            filterbarimages2.Export_Pdf = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Pdf")));
            filterbarimages2.Export_Rtf = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Rtf")));
            filterbarimages2.Export_Text = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Export_Text")));
            filterbarimages2.ExtendedFilter = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter")));
            filterbarimages2.ExtendedFilter_ButtonClose = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter_ButtonClose")));
            filterbarimages2.ExtendedFilter_ButtonFilter = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter_ButtonFilter")));
            filterbarimages2.ExtendedFilter_ButtonReset = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.ExtendedFilter_ButtonReset")));
            filterbarimages2.Filter = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Filter")));
            filterbarimages2.Reset = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Reset")));
            filterbarimages2.Search = ((System.Drawing.Image)(resources.GetObject("filterBarImages1.Search")));
            this.filterBar1.Images = filterbarimages2;
            this.filterBar1.Location = new System.Drawing.Point(342, 0);
            this.filterBar1.Margin = new System.Windows.Forms.Padding(0);
            this.filterBar1.Messages = messages2;
            this.filterBar1.Name = "filterBar1";
            this.filterBar1.Size = new System.Drawing.Size(572, 26);
            this.filterBar1.TabIndex = 4;
            filterbartexts2.Reset = "";
            this.filterBar1.Texts = filterbartexts2;
            // 
            // EditorControlBar
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filterBar1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "EditorControlBar";
            this.Size = new System.Drawing.Size(917, 44);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
