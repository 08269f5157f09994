/*
 * Hosts tabbed grid editors for DHT files and imported Excel sheets, with a toolbar, drag-and-drop
 * opening, a side-by-side compare view and reload prompts when an open file changes on disk.
 * Toolbar button names arrive in OneButtonClick, which dispatches to row and column edits,
 * clipboard actions, load, save, export, compare and the NCR toggle. Every page this control adds
 * is a DHEditor_XtraTabPage; an editor page holds its GridControl at Controls[0] and keeps its
 * source table in _tblCurrentData. FillTable opens a file and gives each file name one
 * FileSystemWatcher, and OnChanged uses SelfSaveClicked and SaveCounter to tell the control's own
 * writes from outside ones. Compare writes differing cells into _cells, which
 * compareView1_RowCellStyle paints, and paste keeps _clipboardCopy and _controlValue so a repeated
 * paste can reuse the last pasted block.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.Collections.Generic;
using LORDELIX.UI.NotificationWindow;
using DevExpress.XtraEditors;
using System.IO;
using System.Reflection;
using System.Drawing;



namespace LORDELIX.UI.DHEditor
{
    public partial class DHEditor_UI : DevExpress.XtraEditors.XtraUserControl
    {
        #region Member
        /// <summary>
        /// Folder of the first module of the executing assembly, so it is the folder holding this
        /// assembly's file rather than the process's working directory.
        /// </summary>
        public string AppPath
        {
            get
            {
                // For a single-file assembly modules[0] is the assembly file itself, and its full
                // path minus the file name gives the folder.
                Module[] modules = Assembly.GetExecutingAssembly().GetModules();
                return Path.GetDirectoryName(modules[0].FullyQualifiedName);
            }
        }
        /// <summary>
        /// Does the file work for this control: LoadFile, SaveFile, CreateTable, ImportExcel and
        /// TranslateTable all go through it. Both constructors create it.
        /// </summary>
        private DHEditor_Controller _controller;
        /// <summary>
        /// Holds ParentWorkingDirectory, the path "save" writes to, and CheckString, the name given
        /// to the compare page so that OneButtonClick can tell that page apart from editor pages.
        /// </summary>
        private DHEditor_Model _model;

        /// <summary>
        /// The last block written into a grid by editExistingRowsByCopy; paste falls back to it
        /// when the clipboard is empty or still holds _controlValue.
        /// </summary>
        private string _clipboardCopy = "";
        /// <summary>
        /// The text editExistingRowsByCopy puts back on the clipboard after a paste. Finding
        /// exactly this text on the clipboard means nothing new was copied, so paste uses
        /// _clipboardCopy instead.
        /// </summary>
        private string _controlValue = "";
        /// <summary>
        /// True once a tab has been created or loaded. OneButtonClick offers its full set of
        /// actions only while it is true, FillTable starts a fresh watcher list while it is false,
        /// and closing the last tab sets it back to false.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Holds the grid chosen by the first "compare" click until the second click picks
        /// _secondPage; both are set back to null after Compare runs.
        /// </summary>
        private GridControl _firstPage;
        private GridControl _secondPage;

        /// <summary>
        /// Split container of the open compare page, or null when there is none. The cell painter,
        /// the scroll handler, the resize handler and the tab close handler all check it.
        /// </summary>
        private SplitContainerControl _splitContainerControl1;
        /// <summary>
        /// Cells Compare marked as different, as (row index, column object) pairs. Both compare
        /// passes add to it, so a pair can be listed twice; lookups only use Contains. Closing the
        /// compare tab empties it.
        /// </summary>
        private List<KeyValuePair<int, GridColumn>> _cells = new List<KeyValuePair<int,GridColumn>>();

        /// <summary>
        /// The watcher created last; _watcherList holds every watcher, one per file name filter.
        /// </summary>
        private FileSystemWatcher _watcher;
        private List<FileSystemWatcher> _watcherList = new List<FileSystemWatcher>();
        /// <summary>
        /// Counts Changed events between prompts; see OnChanged for the full cycle.
        /// </summary>
        private int _saveCounter;
        /// <summary>
        /// Set to true just before this control writes a file, so the Changed events caused by its
        /// own write do not ask for a reload.
        /// </summary>
        public bool SelfSaveClicked
        {
            get { return _selfSaveClicked; }
            set { _selfSaveClicked = value; }
        }
        /// <summary>
        /// Public, like SelfSaveClicked, because OnChanged reaches both through the watcher's
        /// SynchronizingObject instead of through this.
        /// </summary>
        public int SaveCounter
        {
            get { return _saveCounter; }
            set { _saveCounter = value; }
        }
        private bool _selfSaveClicked;
        #endregion

        #region Constructors
        /**
         * DEFAULT CONSTRUCTOR
         **/
        public DHEditor_UI()
        {
            // Runs first, because editorControlBar1 is only created inside InitializeComponent.
            InitializeComponent();

            this._controller = new DHEditor_Controller();
            this._model = new DHEditor_Model();
            editorControlBar1.OnButtonClick += new EditorControlBar.ButtonHandler(OneButtonClick);

            // Toolbar buttons stay off until a page with a grid is selected; SelectedPageChanged
            // turns them on.
            editorControlBar1.ButtonsEnabled = false;
        }
        /**
         * LANG-CONSTRUCTOR
         **/
        public DHEditor_UI(string languageKey)
        {
            InitializeComponent();

            // The language key goes to the toolbar before the click handler is attached; apart
            // from this call the two constructors do the same work.
            this.editorControlBar1.Initialize(languageKey);
            this._controller = new DHEditor_Controller();
            this._model = new DHEditor_Model();
            editorControlBar1.OnButtonClick += new EditorControlBar.ButtonHandler(OneButtonClick);

            editorControlBar1.ButtonsEnabled = false;
        }


        #endregion

        #region Methods

        /// <summary>
        /// Opens a file in a new tab and starts watching it. The table is loaded through the
        /// controller before the extension is checked, and only the DHT branch uses it; an Excel
        /// file goes through import instead.
        /// </summary>
        public void FillTable(string path)
        {
            System.Data.DataTable tbl = this._controller.LoadFile(path);
            // Trace for "C:\data\app-txt-de.dht": index is the position of the last separator,
            // filename drops the last four characters (".dht") and gives "app-txt-de", and
            // spftname keeps the extension, "app-txt-de.dht".
            int index = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            string filename = path.Substring(index + 1, path.Length - index - 5);
            string spftname = path.Substring(index + 1, path.Length - 1 - index);
            string[] fileExtentionSplit = spftname.Split('.');
            // Exactly one dot is required; a name with no dot or with two or more dots opens no
            // tab here, though the path and the watcher below are still set.
            if (fileExtentionSplit.Length > 1 && fileExtentionSplit.Length < 3)
            {
                // The extension is lowercased first, so ".XLS" and ".DHT" match as well.
                if (fileExtentionSplit[1].ToLower().Equals("xls"))
                {
                    // Yes imports the sheet while ignoring comments and No keeps them; closing the
                    // box without an answer imports nothing.
                    DialogResult result = MessageBox.Show("Möchten sie die DHExcelTools Kommentare Ignorieren ?", "Kommentare ignorieren", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        import(path, true);
                    }
                    else if (result == DialogResult.No)
                    {
                        import(path, false);
                    }
                }
                else if (fileExtentionSplit[1].ToLower().Equals("dht"))
                {
                    // The tab's name and text are the file name without extension, and its tooltip
                    // is the full path, which SelectedPageChanged later copies back into
                    // ParentWorkingDirectory.
                    createNewGridView(tbl, filename, path);
                }
            }
            // Makes "save" write back to this same file.
            this._model.ParentWorkingDirectory = path;

            // directory keeps its trailing separator; filter is the bare file name with its
            // extension, so the watcher reacts to this one file only.
            string directory = path.Remove(path.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
            string filter = path.Substring(path.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

            // On the first open, or after the last tab was closed, the watcher list starts empty
            // again.
            if (!_initialized)
                _watcherList = new List<FileSystemWatcher>();

            bool filterIsUsed = false;

            // A filter holds only the file name, so files with the same name in different folders
            // share one watcher and the second one gets none.
            foreach (var fsw in _watcherList)
            {
                if (fsw.Filter.Equals(filter))
                    filterIsUsed = true;
            }

            if (!filterIsUsed)
            {
                this._watcher = new System.IO.FileSystemWatcher(directory);
                // Only writes to the file count; renames, deletes and attribute changes raise no
                // event.
                this._watcher.NotifyFilter = NotifyFilters.LastWrite;
                this._watcher.Filter = filter;

                this._watcher.Changed += new FileSystemEventHandler(OnChanged);

                this._watcher.EnableRaisingEvents = true;
                // With the control as SynchronizingObject the Changed event runs on the UI thread,
                // where OnChanged can show dialogs and touch the tabs, and OnChanged reads this
                // control back from it.
                this._watcher.SynchronizingObject = this;
                this._watcherList.Add(this._watcher);
            }

            this._initialized = true;
        }

        /// <summary>
        /// Blocks re-entry: while the MessageBox below is open, further Changed events marshalled
        /// to the UI thread can run, and with wait set they return at once.
        /// </summary>
        private bool wait;
        /// <summary>
        /// Works as a cycle over Changed events. With SaveCounter 0 an event only moves it to 1.
        /// With SaveCounter 1 and no own save pending, the next event asks for a reload and resets
        /// the counter to 0. With an own save pending, that event clears SelfSaveClicked and resets
        /// the counter, so it asks nothing. An outside write that raises two events therefore
        /// prompts once, on the second event.
        /// </summary>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            if (!wait)
            {
                wait = true;

                FileSystemWatcher fsw = source as FileSystemWatcher;
                // The handler was attached with this control as SynchronizingObject, so ED is this
                // same control.
                DHEditor_UI ED = fsw.SynchronizingObject as DHEditor_UI;
                if (!ED.SelfSaveClicked && ED.SaveCounter == 1)
                {
                    string resText = String.Format("The File: {0} has been changed, do you want to reload it ?",
                                                   e.FullPath);
                    DialogResult resQuest = MessageBox.Show(resText, "File changed", MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Question);
                    if (resQuest == DialogResult.Yes)
                    {
                        // Trace: "C:\data\app-txt-de.dht" gives "app-txt-de", which matches the
                        // Name createNewGridView gave the tab. Imported tabs are named "Import",
                        // so a change to the source Excel file finds no matching tab here.
                        var filename = e.FullPath.Substring(e.FullPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                        filename = filename.Remove(filename.LastIndexOf('.'));
                        DHEditor_XtraTabPage visualTab = null;

                        // Every page is cast to DHEditor_XtraTabPage; if several pages have the
                        // same name, the last match wins.
                        foreach (DHEditor_XtraTabPage tabPage in ED.xtraTabPagefirst.TabPages)
                        {
                            if (tabPage.Name.Equals(filename))
                                visualTab = tabPage;
                        }

                        if (visualTab != null)
                        {
                            // Replaces the tab's source table and selects that tab, because
                            // ReloadCurrentGrid rebinds the selected tab.
                            visualTab._tblCurrentData = this._controller.LoadFile(e.FullPath);
                            ED.xtraTabPagefirst.SelectedTabPage = visualTab;
                            ReloadCurrentGrid();
                        }
                        else
                        {
                            MessageBox.Show("DHEditor wasn't able to load the file...", "File load error",
                                         MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }

                    }
                    // The counter goes back to 0 whether the user answered Yes or No.
                    ED.SaveCounter = 0;
                }
                else if (ED.SaveCounter == 0)
                {
                    ED.SaveCounter = 1;
                }
                else
                {
                    ED.SelfSaveClicked = false;
                    ED.SaveCounter = 0;
                }
                wait = false;
            }
        }
        
        /// <summary>
        /// Runs the toolbar action named by name; it is also called by Ctrl+S, by SaveFromOutside
        /// and by itself when the user retries a rejected file name. The full set of actions needs
        /// an open tab that is not the compare page (whose Name is CheckString); otherwise only
        /// "new" and "load" do anything.
        /// </summary>
        private void OneButtonClick(string name)
        {
            if (_initialized && this.xtraTabPagefirst.SelectedTabPage != null &&
                String.Compare(this.xtraTabPagefirst.SelectedTabPage.Name, this._model.CheckString) != 0)
            {
                // One dialog serves "save", "saveas" and "export"; "export" replaces its filter
                // before showing it.
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                // An editor page holds its grid at Controls[0], bound to a DataTable. On an NCR
                // page that table is the one TranslateTable returned, not _tblCurrentData, so
                // saves and edits below act on the displayed table.
                GridControl gridCon = (GridControl)this.xtraTabPagefirst.SelectedTabPage.Controls[0];
                DataTable tbl = (DataTable)gridCon.DataSource;
                GridView grdView = (GridView)gridCon.MainView;
                // A grid with no data source gets an empty table from the controller, so the row
                // and column actions below have a table to check.
                if (tbl == null)
                    tbl = _controller.CreateTable();
                // The selection is read before any action changes the grid; "copy" and "cut" use
                // it.
                GridCell[] selectedCells = grdView.GetSelectedCells();
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = ".dht";
                saveFileDialog.Filter = "DHT Files (*.dht)|*.dht";
                saveFileDialog.AddExtension = true;
                // This cast holds because every page this control adds is a DHEditor_XtraTabPage.
                DHEditor_XtraTabPage visualTab = (DHEditor_XtraTabPage)this.xtraTabPagefirst.SelectedTabPage;
                switch (name)
                {
                    case "addRow":
                        grdView.AddNewRow();
                        break;
                    case "deleteRow":
                        // An empty table skips the delete and leaves the focus where it is.
                        if (tbl.Rows.Count > 0)
                        {
                            grdView.DeleteSelectedRows();
                            // After the delete, focus is moved back one row and then forward one
                            // row, which leaves it on an existing row near the deleted ones.
                            if (grdView.FocusedRowHandle < grdView.RowCount + 1)
                            {
                                grdView.MovePrev();
                                grdView.MoveNext();
                            }
                            else
                            {
                                grdView.MoveNext();
                            }
                        }
                        break;
                    case "addColumn":
                        {
                            // Column names are decimal numbers, and the smallest unused one is
                            // taken: with "0", "1" and "3" present the new column is "2". paste
                            // relies on such names to find columns by their position.
                            int i = 0;
                            while (tbl.Columns.Contains(string.Format("{0}", i)))
                            {
                                i++;
                            }
                            tbl.Columns.Add(string.Format("{0}", i));

                            // The view does not pick up the new DataTable column on its own, so
                            // its columns are cleared and built again from the data source.
                            gridCon.DataSource = tbl;
                            grdView.Columns.Clear();
                            grdView.PopulateColumns();
                        }
                        break;
                    case "deleteColumn":
                        // Removes the whole column behind each selected cell. Several selected
                        // cells in one column try to remove it again; the DataColumnCollection
                        // throws when a column is missing, and the empty catch skips those tries.
                        if (tbl.Columns.Count > 0)
                        {
                            // BeginUpdate and EndUpdate wrap the removals, so the grid redraws
                            // once at the end.
                            gridCon.BeginUpdate();
                            GridCell[] gridCells = grdView.GetSelectedCells();

                            foreach (GridCell gridCell in gridCells)
                            {
                                try
                                {
                                    tbl.Columns.Remove(gridCell.Column.FieldName);
                                }
                                catch
                                {
                                }
                            }
                            gridCon.DataSource = tbl;
                            grdView.Columns.Clear();
                            grdView.PopulateColumns();
                            gridCon.EndUpdate();
                        }
                        break;
                    case "new":
                        // Commits any open cell edit on the current tab before the new tab opens.
                        // The empty working directory makes a later "save" ask for a file name.
                        grdView.PostEditor();
                        this._initialized = true;
                        this._model.ParentWorkingDirectory = "";
                        createNewGridView(_controller.CreateTable(), "New", "");
                        break;
                    case "save":

                        // Commits the cell being edited into the table, otherwise its last typed
                        // value would not be saved.
                        grdView.PostEditor();

                        // The path comes from load, from FillTable or from the selected tab's
                        // tooltip; the flag is set before SaveFile so that OnChanged recognises
                        // the write.
                        if (!String.IsNullOrEmpty(this._model.ParentWorkingDirectory))
                        {
                            this._selfSaveClicked = true;
                            this._controller.SaveFile(this._model.ParentWorkingDirectory, tbl, visualTab._bNCREncodingIsActive);
                        }
                        else
                        {
                            DialogResult result = saveFileDialog.ShowDialog();
                            if (result != DialogResult.Cancel)
                            {
                                // The extension is the text after the last dot and is compared
                                // case-sensitively, so "table.dht" passes while "table.DHT" or
                                // "table.txt" leads to the retry box. Because of DefaultExt and
                                // AddExtension, a name typed without extension gets ".dht".
                                int extensionIndex = saveFileDialog.FileName.LastIndexOf('.');
                                string extension = saveFileDialog.FileName.Substring(extensionIndex + 1,
                                                                                     saveFileDialog.FileName.Length - extensionIndex - 1);
                                if (String.Compare(extension, "dht") == 0)
                                {
                                    this._selfSaveClicked = true;
                                    // The chosen path is not stored in ParentWorkingDirectory, so
                                    // the next "save" on this tab asks for a name again.
                                    this._controller.SaveFile(saveFileDialog.FileName, tbl, visualTab._bNCREncodingIsActive);
                                }
                                else
                                {
                                    DialogResult result2 = MessageBox.Show("Sie haben ein falsches Format angegeben",
                                                                           "Format Fehler", MessageBoxButtons.RetryCancel,
                                                                           MessageBoxIcon.Stop);
                                    // Retry runs "save" again, which shows the save dialog again
                                    // while the working directory is still empty.
                                    if (result2 == DialogResult.Retry)
                                        this.OneButtonClick(name);
                                }
                            }
                        }
                        break;
                    case "load":
                        grdView.PostEditor();
                        OpenFileDialog opendialog = new OpenFileDialog();
                        opendialog.Filter = "DHT Files (*.dht)|*.dht|Excel (*.xls)|*.xls";
                        if (opendialog.ShowDialog() == DialogResult.OK)
                        {
                            string path = opendialog.FileName;
                            // The path is stored before the file type is checked, so an imported
                            // sheet also leaves its path as the save target.
                            this._model.ParentWorkingDirectory = path;
                            opendialog.Dispose();

                            int extensionIndex = opendialog.FileName.LastIndexOf('.');
                            string extension = opendialog.FileName.Substring(extensionIndex + 1,
                                                                             opendialog.FileName.Length - extensionIndex - 1);
                            // "xls" and "xlsx" are compared case-sensitively and go to import;
                            // every other name goes to FillTable, which checks the lowercased
                            // extension again and opens nothing for types it does not know.
                            if (String.Compare(extension, "xlsx") == 0 || String.Compare(extension, "xls") == 0)
                            {
                                DialogResult result = MessageBox.Show("Möchten sie die DHExcelTools Kommentare Ignorieren ?", "Kommentare ignorieren", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if (result == DialogResult.Yes)
                                {
                                    import(opendialog.FileName, true);
                                }
                                else if (result == DialogResult.No)
                                {
                                    import(opendialog.FileName, false);
                                }
                            }
                            else
                            {
                                FillTable(path);
                            }
                            this._initialized = true;
                        }
                        break;
                    case "copy":
                        {
                            // Joins the selected cells into tab-separated lines in the order
                            // GetSelectedCells gives them. Trace: cells (row 0: 1, 2) and (row 1:
                            // 3) give "1\t2\t", then "1\t2\r\n" when the row changes, then
                            // "1\t2\r\n3\t", and finally "1\t2\r\n3". Display text is copied, so
                            // the values appear as formatted in the grid.
                            bool flag = true;
                            int rowHandle = 0;
                            string erg = "";
                            foreach (GridCell cell in selectedCells)
                            {
                                if (flag)
                                {
                                    flag = false;
                                    rowHandle = cell.RowHandle;
                                }
                                else if (rowHandle != cell.RowHandle)
                                {
                                    rowHandle = cell.RowHandle;
                                    // When the row changes, the trailing tab of the previous row
                                    // is replaced by CRLF, so "a\tb\t" followed by a new row gives
                                    // "a\tb\r\n".
                                    erg = erg.Remove(erg.Length - 1);
                                    erg = string.Format("{0}\r\n", erg);
                                }
                                erg = string.Format("{0}{1}\t", erg, grdView.GetRowCellDisplayText(cell.RowHandle, cell.Column));
                            }
                            // The last row's trailing tab goes too, so a paste of the block ends
                            // with its last value.
                            if (erg.EndsWith("\t"))
                                erg = erg.Remove(erg.Length - 1);
                            // No cell, or one empty cell, copies no text.
                            if (erg.Length > 0)
                                Clipboard.SetText(erg, TextDataFormat.UnicodeText);
                            else
                                Clipboard.Clear();
                        }
                        break;
                    case "cut":
                        {
                            // Builds the same text as "copy" and blanks each cell right after
                            // reading it.
                            bool flag = true;
                            int rowHandle = 0;
                            string erg = "";
                            foreach (GridCell cell in selectedCells)
                            {
                                if (flag)
                                {
                                    flag = false;
                                    rowHandle = cell.RowHandle;
                                }
                                else if (rowHandle != cell.RowHandle)
                                {
                                    rowHandle = cell.RowHandle;
                                    erg = erg.Remove(erg.Length - 1);
                                    erg = string.Format("{0}\r\n", erg);
                                }

                                erg = string.Format("{0}{1}\t", erg, grdView.GetRowCellDisplayText(cell.RowHandle, cell.Column));
                                grdView.SetRowCellValue(cell.RowHandle, cell.Column, "");
                            }
                            if (erg.EndsWith("\t"))
                                erg = erg.Remove(erg.Length - 1);
                            // Unlike "copy", the text goes in through SetDataObject, even when it
                            // is empty.
                            Clipboard.SetDataObject(erg);
                        }
                        break;
                    case "paste":
                        paste();
                        break;
                    // Always asks for a file name, even when the tab already has a path. After the
                    // save or retry step, the tab's text and tooltip follow the chosen path:
                    // "C:\t\x.dht" shows as "x". The tooltip becomes ParentWorkingDirectory the
                    // next time the tab is selected.
                    case "saveas":
                        grdView.PostEditor();
                        DialogResult res = saveFileDialog.ShowDialog();
                        if (res != DialogResult.Cancel)
                        {
                            int extensionIndex = saveFileDialog.FileName.LastIndexOf('.');
                            string extension = saveFileDialog.FileName.Substring(extensionIndex + 1,
                                                                                 saveFileDialog.FileName.Length - extensionIndex - 1);
                            if (String.Compare(extension, "dht") == 0)
                            {
                                this._selfSaveClicked = true;
                                this._controller.SaveFile(saveFileDialog.FileName, tbl, visualTab._bNCREncodingIsActive);
                            }
                            else
                            {
                                DialogResult result = MessageBox.Show("Sie haben ein falsches Format angegeben",
                                                                       "Format Fehler", MessageBoxButtons.RetryCancel,
                                                                       MessageBoxIcon.Stop);
                                if (result == DialogResult.Retry)
                                {
                                    OneButtonClick(name);
                                }
                            }
                            var index = saveFileDialog.FileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                            var name2 = saveFileDialog.FileName.Substring(index + 1, saveFileDialog.FileName.Length - index - 5);
                            this.xtraTabPagefirst.SelectedTabPage.Text = name2;
                            xtraTabPagefirst.SelectedTabPage.Tooltip = saveFileDialog.FileName;
                        }
                        break;
                    case "compare":
                        // Compare takes two clicks: the first stores the selected grid and shows a
                        // notice, the second uses the grid selected then, which may be the same
                        // one, and clears both slots. The compare page itself cannot be picked,
                        // because it fails the outer check.
                        if (_firstPage == null)
                        {
                            _firstPage = (GridControl)this.xtraTabPagefirst.SelectedTabPage.Controls[0];

                            MiniNotification mini = new MiniNotification("Compare",
                                                                         string.Format( "Table {0} will be compared",
                                                                                        this.xtraTabPagefirst.SelectedTabPage.Text));
                            mini.ShowNotification(false, null);
                        }
                        else
                        {
                            if (_firstPage != null && _secondPage == null)
                            {
                                _secondPage = (GridControl)this.xtraTabPagefirst.SelectedTabPage.Controls[0];
                                Compare(_firstPage, _secondPage);
                                this._firstPage = null;
                                this._secondPage = null;
                            }

                        }
                        break;
                    case "export":
                        grdView.PostEditor();
                        // The file type chosen in the filter only fixes the extension; Export
                        // picks the format from that extension.
                        saveFileDialog.Filter = "Excel (*.xls)|*.xls|PDF(*.pdf)|*.pdf| RTF(*.rtf)|*.rtf";
                        DialogResult result1 = saveFileDialog.ShowDialog();
                        if (result1 != DialogResult.Cancel)
                        {
                            this.Export(saveFileDialog.FileName);
                        }
                        break;
                    case "ncr":
                        // Copies the toolbar's NCR state onto the tab; ReloadCurrentGrid then
                        // binds the translated or the raw table.
                        visualTab._bNCREncodingIsActive = this.editorControlBar1.NCREncoding;
                        ReloadCurrentGrid();
                        break;
                }
            }
            else
            {
                // Reached with no tab open, before any tab was created, or while the compare page
                // is selected; every other action name is ignored here.
                switch (name)
                {
                    case "new":
                        this._initialized = true;
                        this._model.ParentWorkingDirectory = "";
                        createNewGridView(_controller.CreateTable(), "New", "");
                        break;
                    case "load":
                        // Same as "load" above, but without PostEditor, since there may be no grid
                        // to commit.
                        OpenFileDialog opendialog = new OpenFileDialog();
                        opendialog.Filter = "DHT Files (*.dht)|*.dht|Excel (*.xls)|*.xls";
                        if (opendialog.ShowDialog() == DialogResult.OK)
                        {
                            string path = opendialog.FileName;
                            this._model.ParentWorkingDirectory = path;
                            opendialog.Dispose();

                            int extensionIndex = opendialog.FileName.LastIndexOf('.');
                            string extension = opendialog.FileName.Substring(extensionIndex + 1,
                                                                                opendialog.FileName.Length - extensionIndex - 1);
                            if (String.Compare(extension, "xlsx") == 0 || String.Compare(extension, "xls") == 0)
                            {
                                DialogResult result = MessageBox.Show("Möchten sie die DHExcelTools Kommentare Ignorieren ?", "Kommentare ignorieren", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if (result == DialogResult.Yes)
                                {
                                    import(opendialog.FileName, true);
                                }
                                else if (result == DialogResult.No)
                                {
                                    import(opendialog.FileName, false);
                                }
                            }
                            else
                            {
                                FillTable(path);
                            }
                            this._initialized = true;
                        }


                        break;


                }
            }
        }

        /// <summary>
        /// Shows two grids side by side on a new page and marks their differing cells. The copies
        /// are bound to the same DataTable objects as the originals, so edits made in the compare
        /// view change the source tabs' tables.
        /// </summary>
        private void Compare(GridControl one, GridControl two)
        {
            GridControl newGridControl = CopyGrid(one);
            GridControl newGridControl2 = CopyGrid(two);

            GridView grdView1 = (GridView) newGridControl.MainView;


            GridView grdView2 = (GridView) newGridControl2.MainView;

            // The same painter serves both grids. Keys in _cells hold column objects, so left-pass
            // entries match only cells of grdView1 and right-pass entries only cells of grdView2.
            grdView1.RowCellStyle += new RowCellStyleEventHandler(compareView1_RowCellStyle);

            grdView2.RowCellStyle += new RowCellStyleEventHandler(compareView1_RowCellStyle);


            DHEditor_XtraTabPage compPage = new DHEditor_XtraTabPage();

            _splitContainerControl1 = new SplitContainerControl();
            _splitContainerControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this._splitContainerControl1.Dock = DockStyle.Fill;
            this._splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this._splitContainerControl1.Name = "splitContainerControl1";
            this._splitContainerControl1.Panel1.Controls.Add(newGridControl);
            this._splitContainerControl1.Panel1.Text = "Left";
            this._splitContainerControl1.Panel2.Controls.Add(newGridControl2);
            this._splitContainerControl1.Panel2.Text = "Right";
            this._splitContainerControl1.Size = new System.Drawing.Size(723, 633);
            // Starts the splitter in the middle of the control's width; DHEditor_UI_Resize keeps
            // it there.
            this._splitContainerControl1.SplitterPosition = this.Width/2;
            this._splitContainerControl1.TabIndex = 0;
            this._splitContainerControl1.Text = "splitContainerControl1";


            compPage.Controls.Add(this._splitContainerControl1);
            // Naming the page CheckString makes OneButtonClick treat it as the compare page; the
            // "Compare" text is what the header close handler checks.
            compPage.Name = this._model.CheckString;
            compPage.Size = new System.Drawing.Size(528, 384);
            compPage.Text = "Compare";

            // On selection, SelectedPageChanged finds a split container rather than a GridControl
            // at Controls[0] and turns off the toolbar buttons.
            this.xtraTabPagefirst.TabPages.Add(compPage);
            this.xtraTabPagefirst.SelectedTabPage = compPage;

            // tbl2 belongs to the left grid and tbl1 to the right one, so sL and sR below are left
            // and right rows.
            DataTable tbl2 = (DataTable)newGridControl.DataSource;
            DataTable tbl1 = (DataTable)newGridControl2.DataSource;

            // Left pass, by row and column position: a value that differs, or a position the right
            // row lacks, marks left column z of row i. A left row with no right row at all is
            // marked whole. Trace: left 3 rows, right 2 rows, so left row 2 is painted in every
            // column.
            int maxRows = tbl2.Rows.Count;
            int maxRows2 = tbl1.Rows.Count;

            for (int i = 0; i < maxRows; i++)
            {
                if (maxRows2 > i)
                {
                    object[] sL = tbl2.Rows[i].ItemArray;
                    object[] sR = tbl1.Rows[i].ItemArray;
                    int z = 0;
                    foreach (var o in sL)
                    {
                        if (sR.Length > z)
                        {
                            // Values are compared with object.Equals, so "1" as a string and 1 as
                            // a number differ, while two DBNull values are equal.
                            if (!sR[z].Equals(o))
                            {
                                KeyValuePair<int, GridColumn> kvp = new KeyValuePair<int, GridColumn>(i, grdView1.Columns[z]);
                                _cells.Add(kvp);
                            }
                        }
                        else
                        {
                            KeyValuePair<int, GridColumn> kvp = new KeyValuePair<int, GridColumn>(i, grdView1.Columns[z]);
                            _cells.Add(kvp);
                        }
                        z++;
                    }
                }
                else
                {
                    foreach (GridColumn gridColumn in grdView1.Columns)
                    {
                        KeyValuePair<int, GridColumn> kvp = new KeyValuePair<int, GridColumn>(i, gridColumn);
                        _cells.Add(kvp);
                    }
                }
            }

            // Mirror pass for the right grid, so each side paints only its own cells.
            for (int i = 0; i < maxRows2; i++)
            {
                if (maxRows > i)
                {
                    object[] sR = tbl1.Rows[i].ItemArray;
                    object[] sL = tbl2.Rows[i].ItemArray;
                    int z = 0;
                    foreach (var o in sR)
                    {
                        if (sL.Length > z)
                        {
                            if (!sL[z].Equals(o))
                            {
                                KeyValuePair<int, GridColumn> kvp = new KeyValuePair<int, GridColumn>(i, grdView2.Columns[z]);
                                _cells.Add(kvp);
                            }
                        }
                        else
                        {
                            KeyValuePair<int, GridColumn> kvp = new KeyValuePair<int, GridColumn>(i, grdView2.Columns[z]);
                            _cells.Add(kvp);
                        }
                        z++;
                    }
                }
                else
                {
                    foreach (GridColumn gridColumn in grdView2.Columns)
                    {
                        KeyValuePair<int, GridColumn> kvp = new KeyValuePair<int, GridColumn>(i, gridColumn);
                        _cells.Add(kvp);
                    }
                }
            }
            // Each panel gets its own scrollbar after its grid, so Controls[0] is the grid and
            // Controls[1] the bar, which is the layout vScrollBar1_Scroll reads.
            DevExpress.XtraEditors.VScrollBar vScrollBar1 = new DevExpress.XtraEditors.VScrollBar();
            _splitContainerControl1.Panel1.Controls.Add(vScrollBar1);
            vScrollBar1.Anchor = AnchorStyles.Right;
            vScrollBar1.Dock = DockStyle.Right;
            vScrollBar1.Location = new System.Drawing.Point(355, 0);
            vScrollBar1.Name = "bar";
            vScrollBar1.Size = new System.Drawing.Size(17, 629);
            vScrollBar1.TabIndex = 1;
            vScrollBar1.Scroll += new ScrollEventHandler(vScrollBar1_Scroll);

            DevExpress.XtraEditors.VScrollBar vScrollBar2 = new DevExpress.XtraEditors.VScrollBar();
            _splitContainerControl1.Panel2.Controls.Add(vScrollBar2);
            vScrollBar2.Anchor = AnchorStyles.Right;
            vScrollBar2.Dock = DockStyle.Right;
            vScrollBar2.Location = new System.Drawing.Point(355, 0);
            vScrollBar2.Name = "bar2";
            vScrollBar2.Size = new System.Drawing.Size(17, 629);
            vScrollBar2.TabIndex = 2;
            vScrollBar2.Scroll += new ScrollEventHandler(vScrollBar1_Scroll);


            // Each bar's Maximum is its table's row count plus 8; the scroll handler subtracts 9
            // to get the last row it can still scroll to.
            vScrollBar2.Maximum = maxRows2 + 8;
            vScrollBar1.Maximum = maxRows + 8;

            // With their own vertical scrollbars hidden, the grids scroll only through the two
            // bars, which keep them in step.
            grdView1.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            grdView2.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;


        }

        /// <summary>
        /// Pastes into the selected tab at the focused column. The clipboard text is chosen in this
        /// order: an empty clipboard falls back to _clipboardCopy, clipboard text equal to
        /// _controlValue is replaced by _clipboardCopy, and with both empty nothing is pasted.
        /// Trace: pasting "a\tb" leaves "a" on the clipboard and in _controlValue, so a second
        /// Ctrl+V pastes "a\tb" again.
        /// </summary>
        private void paste()
        {
            GridControl gridCon = (GridControl)this.xtraTabPagefirst.SelectedTabPage.Controls[0];
            DataTable tbl = (DataTable)gridCon.DataSource;
            GridView grdView = (GridView)gridCon.MainView;
            string stringToPaste = Clipboard.GetText(TextDataFormat.UnicodeText);

            if ((String.IsNullOrEmpty(stringToPaste)) && (!String.IsNullOrEmpty(_clipboardCopy)))
            {
                stringToPaste = _clipboardCopy;
            }
            else if (stringToPaste.Equals(_controlValue))
            {
                stringToPaste = _clipboardCopy;
            }
            else if ((String.IsNullOrEmpty(stringToPaste)) && (String.IsNullOrEmpty(_clipboardCopy)))
            {
                return;
            }
            // The start column is the focused column's position; editExistingRowsByCopy looks
            // columns up by a field name equal to that number, which matches columns named "0",
            // "1" and so on, as addColumn names them.
            int i = grdView.FocusedColumn.AbsoluteIndex;

            editExistingRowsByCopy(stringToPaste, i);
        }

        /// <summary>
        /// Backs the Delete and Backspace keys: it blanks every selected cell and keeps the rows
        /// and columns.
        /// </summary>
        private void delete()
        {
            GridControl gridCon = (GridControl)this.xtraTabPagefirst.SelectedTabPage.Controls[0];

            GridView grdView = (GridView)gridCon.MainView;

            GridCell[] gridCells = grdView.GetSelectedCells();

            foreach (GridCell gridCell in gridCells)
            {
                grdView.SetRowCellValue(gridCell.RowHandle, gridCell.Column, "");
            }


        }

        /// <summary>
        /// Writes tab-separated text into the grid from column index onward, starting at the
        /// focused row. Text with "\r" is split into rows: a leading "\n" is trimmed off each piece
        /// and empty pieces, such as the one after a trailing CRLF, are skipped. Each row fills the
        /// fields named index, index+1 and so on, then focus moves to the next row.
        /// </summary>
        private void editExistingRowsByCopy(string str, int index)
        {
            GridControl gridCon = (GridControl)this.xtraTabPagefirst.SelectedTabPage.Controls[0];
            DataTable tbl = (DataTable)gridCon.DataSource;
            GridView grdView = (GridView)gridCon.MainView;

            if (str.Contains("\r"))
            {
                string[] rows = str.Split('\r');
                // Set when MoveNext found no next row, or when the table has no rows at all.
                bool atEnd = grdView.RowCount == 0;

                foreach (string row in rows)
                {
                    
                    string mRow = "";
                    int mIndex = index;
                    
                    if (row.Contains("\n"))
                    {
                        mRow = row.TrimStart('\n');
                    }
                    else
                    {
                        mRow = row;
                    }
                    // Trace for "1\t2\r\n3\t4" with focus on row 4, the last of five, at column 0:
                    // row 4 gets "0"=1 and "1"=2, MoveNext stays on row 4 so atEnd is set, then a
                    // sixth row is added and gets 3 and 4.
                    if (mRow.Length > 0)
                    {
                        // Past the last row a new row is added first, so a paste that runs past the
                        // end of the table grows it.
                        if (atEnd)
                        {
                            grdView.AddNewRow();
                            grdView.MoveLast();
                        }

                        string[] columns = mRow.Split('\t');
                        
                        foreach (string str2 in columns)
                        {
                            grdView.SetFocusedRowCellValue(string.Format("{0}", mIndex), str2);
                            mIndex++;

                        }
                        int writtenRow = grdView.FocusedRowHandle;
                        grdView.MoveNext();
                        atEnd = grdView.FocusedRowHandle == writtenRow;
                        grdView.PopulateColumns();

                    }

                }
            }
            else
            {
                // A line without "\r" fills cells across the focused row only; a tab-free string
                // fills a single cell.
                string[] columns = str.Split('\t');

                // The single-line branch writes into the focused row only, and adds a row only to an
                // empty table, such as a new one.
                if (grdView.RowCount == 0)
                {
                    grdView.AddNewRow();
                    grdView.MoveLast();
                }
                DataRow tblRow = tbl.Rows[grdView.FocusedRowHandle];

                foreach (string str2 in columns)
                {
                    grdView.SetFocusedRowCellValue(string.Format("{0}", index), str2);
                    index++;
                }
            }

            // Binds the same table again so the grid shows the edits made through the view.
            gridCon.DataSource = tbl;
            
            // Clipboard.SetText throws on empty text, so an empty focused cell is stored as a
            // single space. The focused cell's text is then both on the clipboard and in
            // _controlValue, which lets paste recognise that nothing new was copied.
            _clipboardCopy = str;
            Clipboard.Clear();
            
            _controlValue = grdView.GetFocusedRowCellDisplayText(grdView.FocusedColumn);
            if (String.IsNullOrEmpty(_controlValue))
                _controlValue = " ";
            Clipboard.SetText(_controlValue);
        }

        /// <summary>
        /// Creates an editor tab around a new grid bound to table, named and titled filename, with
        /// toolTip as its file path. The grid uses multi-cell selection, the key handler,
        /// zero-based row numbers and the shared cell painter.
        /// </summary>
        private void createNewGridView(DataTable table, string filename, string toolTip)
        {
            GridControl gridCon = new GridControl();
            GridView grdView = new DevExpress.XtraGrid.Views.Grid.GridView();

            #region EditorGridControl
            gridCon.Dock = System.Windows.Forms.DockStyle.Fill;
            gridCon.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            gridCon.Location = new System.Drawing.Point(3, 44);
            gridCon.MainView = grdView;
            gridCon.Name = "Editor2";
            gridCon.Size = new System.Drawing.Size(534, 420);
            gridCon.TabIndex = 0;
            gridCon.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {grdView});
            grdView.Appearance.Row.BackColor = Color.White;
            grdView.Appearance.Row.Options.UseBackColor = true;
            grdView.GridControl = gridCon;
            grdView.Name = "EditorGridView2";
            grdView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            grdView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            grdView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            grdView.OptionsSelection.MultiSelect = true;
            grdView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            grdView.OptionsView.EnableAppearanceEvenRow = true;
            grdView.OptionsView.ShowAutoFilterRow = false;
            grdView.OptionsView.ShowGroupPanel = false;
            // Ctrl+V, Delete, Backspace and Ctrl+S are handled only on editor grids; the compare
            // copies do not get this handler.
            grdView.KeyDown += new KeyEventHandler(EditorGridView_KeyDown);
            grdView.RowHeight = 5;
            grdView.CustomDrawRowIndicator += EditorGridView2_CustomDrawRowIndicator;
            

            // The row indicator widens with the row count so the numbers fit: 1500 rows give 70,
            // 250 give 60 and 40 give 40.
            if (table.Rows.Count > 999)
                grdView.IndicatorWidth = 70;
            else if (table.Rows.Count > 99)
                grdView.IndicatorWidth = 60;
            else
                grdView.IndicatorWidth = 40;
            #endregion


            DHEditor_XtraTabPage visualTab = new DHEditor_XtraTabPage();

            visualTab.AllowDrop = true;

            visualTab.DragDrop += new DragEventHandler(All_DragDrop);
            visualTab.DragOver += new DragEventHandler(All_DragOver);


            visualTab.Controls.Add(gridCon);
            // The Name is what OnChanged matches against a changed file's name, and the Text is
            // what the close handler matches against a watcher's filter.
            visualTab.Name = filename;
            visualTab.Size = new System.Drawing.Size(528, 384);
            visualTab.Text = filename;
            // NCR handling is on for file names containing one of the three markers, such as
            // "app-txt-de"; then the grid shows TranslateTable's result while _tblCurrentData
            // keeps the loaded table.
            if (filename.Contains("app-txt-") || filename.Contains("global-txt-") || filename.Contains("extended-txt-"))
                visualTab._bNCREncodingIsActive = true;
            else
                visualTab._bNCREncodingIsActive = false;
            visualTab._tblCurrentData = table;
            if (visualTab._bNCREncodingIsActive)
                gridCon.DataSource = _controller.TranslateTable(table);
            else
                gridCon.DataSource = table;
        
            // The tooltip is set before the page is selected, so SelectedPageChanged copies this
            // path into ParentWorkingDirectory; a "New" tab gets an empty path.
            this.xtraTabPagefirst.TabPages.Add(visualTab);
            visualTab.Tooltip = toolTip;
            this.xtraTabPagefirst.SelectedTabPage = visualTab;
            // Paints selected cells silver, and while a compare page is open it also mirrors the
            // selection there.
            grdView.RowCellStyle += new RowCellStyleEventHandler(compareView1_RowCellStyle);
        }

        /// <summary>
        /// Binds the selected tab's grid to its _tblCurrentData again, translated when NCR is on,
        /// and rebuilds the columns. OnChanged and the "ncr" action depend on this always starting
        /// from _tblCurrentData.
        /// </summary>
        private void ReloadCurrentGrid()
        {
            DHEditor_XtraTabPage _tabPage = (DHEditor_XtraTabPage)this.xtraTabPagefirst.SelectedTabPage;

            if (_tabPage._bNCREncodingIsActive)
                ((GridControl)_tabPage.Controls[0]).DataSource = _controller.TranslateTable(_tabPage._tblCurrentData);
            else
                ((GridControl)_tabPage.Controls[0]).DataSource = _tabPage._tblCurrentData;
            GridControl gridControl = (GridControl)_tabPage.Controls[0];
            gridControl.RefreshDataSource();
            ((GridView)gridControl.MainView).Columns.Clear();
            ((GridView)gridControl.MainView).PopulateColumns();
        }

        /// <summary>
        /// Exports the selected tab's grid view, so the output holds the displayed values,
        /// translated ones on an NCR tab. The extension after the last dot is matched
        /// case-sensitively, and any other extension only shows the error box.
        /// </summary>
        private void Export(string filename)
        {
            GridControl gridCon = (GridControl)this.xtraTabPagefirst.SelectedTabPage.Controls[0];

            int index = filename.LastIndexOf('.');
            string extension = filename.Substring(index + 1, filename.Length - index - 1);

            if (String.Compare(extension, "pdf") == 0)
            {
                gridCon.ExportToPdf(filename);
            }
            else if (String.Compare(extension, "xls") == 0)
            {
                gridCon.ExportToXls(filename);
            }
            else if (String.Compare(extension, "rtf") == 0)
            {

                gridCon.ExportToRtf(filename);
            }
            else
            {
                MessageBox.Show("Sie haben ein falsches Format angegeben", "Format Fehler",
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Makes a new grid on the same DataTable with the editor look, but with no key handler and
        /// no painter; Compare attaches the painter. Sorting and filtering are off, so row handle i
        /// stays on data row i, which the row indices in _cells depend on.
        /// </summary>
        private GridControl CopyGrid(GridControl gridCon)
        {
            DataTable tbl = (DataTable)gridCon.DataSource;

            GridControl newGridControl = new GridControl();
            GridView grdView = new DevExpress.XtraGrid.Views.Grid.GridView();

            newGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            newGridControl.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            newGridControl.Location = new System.Drawing.Point(3, 44);
            newGridControl.MainView = grdView;
            newGridControl.Name = "Editor2";
            newGridControl.Size = new System.Drawing.Size(534, 420);
            newGridControl.TabIndex = 0;
            newGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { grdView });

            newGridControl.DataSource = tbl;

            grdView.Appearance.Row.BackColor = Color.White;
            grdView.Appearance.Row.Options.UseBackColor = true;
            grdView.GridControl = newGridControl;
            grdView.Name = "EditorGridView2";
            grdView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            grdView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            grdView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            grdView.OptionsSelection.MultiSelect = true;
            grdView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            grdView.OptionsView.EnableAppearanceEvenRow = true;
            grdView.OptionsView.ShowAutoFilterRow = false;
            grdView.OptionsView.ShowGroupPanel = false;
            grdView.RowHeight = 5;
            grdView.CustomDrawRowIndicator += EditorGridView2_CustomDrawRowIndicator;

            // Same row count widths as createNewGridView: 70 above 999 rows, 60 above 99, 40
            // otherwise.
            if (tbl.Rows.Count > 999)
                grdView.IndicatorWidth = 70;
            else if (tbl.Rows.Count > 99)
                grdView.IndicatorWidth = 60;
            else
                grdView.IndicatorWidth = 40;

            grdView.OptionsCustomization.AllowSort = false;
            grdView.OptionsCustomization.AllowFilter = false;

            return newGridControl;
        }

        /// <summary>
        /// Only the first table of the imported DataSet is shown, in a tab named "Import" whose
        /// tooltip is the sheet's path. Any failure in the import or the tab setup ends in the
        /// message box.
        /// </summary>
        public void import(string path, bool ignoreComments)
        {
            try
            {
                DataSet ds = _controller.ImportExcel(path, ignoreComments);
                createNewGridView(ds.Tables[0], "Import", path);
            }
            catch
            {
                MessageBox.Show("Wasnt able to load;" + path, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Paints each cell as it is drawn: salmon when its (row, column) pair is in _cells, then
        /// silver when it is selected, so a selected difference shows silver.
        /// </summary>
        private void compareView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView grdView = sender as GridView;

            int rowHandle = e.RowHandle;

            GridColumn column = e.Column;
            KeyValuePair<int, GridColumn> kvp = new KeyValuePair<int, GridColumn>(rowHandle, column);

            if (_cells.Contains(kvp))
            {
                e.Appearance.BackColor = Color.Salmon;
            }

            int i = 0;
            foreach (GridCell gridCell in grdView.GetSelectedCells())
            {
                if (gridCell.Column == column && gridCell.RowHandle == rowHandle)
                {
                    e.Appearance.BackColor = Color.Silver;
                }
                i++;
            }

            // While a compare page exists, selecting a cell in one grid clears the selection in
            // both panel grids, including the one being drawn, and selects the cell with the same
            // row and column name in each. Every grid painted by this handler takes part, editor
            // tabs included.
            if (this._splitContainerControl1 != null)
            {
                foreach (SplitGroupPanel splitGroupPanel in this._splitContainerControl1.Controls)
                {
                    // Each panel's grid sits at Controls[0], ahead of its scrollbar.
                    GridControl gridControl1 = (GridControl)splitGroupPanel.Controls[0];
                    GridView g1 = (GridView)gridControl1.MainView;

                    if (grdView.IsCellSelected(rowHandle, column))
                    {
                        g1.ClearSelection();
                        if (g1.Columns.Count > column.AbsoluteIndex)
                        {

                            GridColumn myColumn = g1.Columns.ColumnByName(column.Name);
                            g1.SelectCell(rowHandle, myColumn);
                            e.Appearance.BackColor = Color.Silver;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ctrl+V pastes, Delete and Backspace blank all selected cells, and Ctrl+S goes through
        /// the toolbar's "save" path.
        /// </summary>
        private void EditorGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.V && e.Modifiers == Keys.Control)
            {
                paste();
            }
            else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                delete();
            }
            else if (e.KeyCode == Keys.S && e.Modifiers == Keys.Control)
            {
                this.OneButtonClick("save");
            }
        }

        /// <summary>
        /// Shows the row handle in the indicator, so the first row reads "0" rather than 1;
        /// negative handles, such as the new item row, keep the default text.
        /// </summary>
        void EditorGridView2_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView gridView = (GridView)sender;

            int rowhandle = e.RowHandle;

            if (e.Info.IsRowIndicator && rowhandle >= 0)
            {
                e.Info.DisplayText = rowhandle.ToString();
            }
        }

        /// <summary>
        /// Closes the selected page. A compare page first has its grids, bars, split container and
        /// controls disposed and _cells emptied. Then the watcher whose filter, minus its
        /// extension, equals the page text is detached and disposed, and the page itself is
        /// disposed.
        /// </summary>
        private void xtraTabPagefirst_HeaderButtonClick(object sender, DevExpress.XtraTab.ViewInfo.HeaderButtonEventArgs e)
        {
            if (this._splitContainerControl1 != null)
            {
                // The compare page is recognised by its text, not by its Name.
                if (this.xtraTabPagefirst.SelectedTabPage.Text == "Compare")
                {

                    foreach (Control control in this._splitContainerControl1.Panel1.Controls)
                    {
                        control.Dispose();
                    }
                    foreach (Control control in this._splitContainerControl1.Panel2.Controls)
                    {
                        control.Dispose();
                    }
                    this._splitContainerControl1.Dispose();
                    _splitContainerControl1 = null;
                    foreach (Control control in this.xtraTabPagefirst.SelectedTabPage.Controls)
                    {
                        this.xtraTabPagefirst.SelectedTabPage.Controls.Remove(control);
                        control.Dispose();
                    }

                    _cells.Clear();

                }
            }

            {
                FileSystemWatcher temp = null;

                foreach (FileSystemWatcher watcher in _watcherList)
                {
                    // A filter such as "app-txt-de.dht" becomes "app-txt-de" to match the tab
                    // text; a tab renamed by "saveas" or opened by import matches no watcher and
                    // keeps its watcher.
                    int index = watcher.Filter.LastIndexOf(".");
                    string fileName = watcher.Filter.Remove(index);

                    if (fileName.Equals(this.xtraTabPagefirst.SelectedTabPage.Text))
                    {
                        temp = watcher;
                        break;
                    }
                }
                if (temp != null)
                {
                    _watcherList.Remove(temp);
                    temp.Changed -= new FileSystemEventHandler(OnChanged);
                    temp.EnableRaisingEvents = false;
                    temp.SynchronizingObject = null;
                    temp.Dispose();
                }
           
                if (this.xtraTabPagefirst.SelectedTabPage != null)
                {
                    this.xtraTabPagefirst.SelectedTabPage.Dispose();
                }

                // With no pages left, the watcher list is emptied and the control is uninitialised
                // again, so the next open starts a fresh list.
                if (this.xtraTabPagefirst.TabPages.Count <= 0)
                {
                    _watcherList.Clear();
                    _initialized = false;
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// Scrolls both compare grids together from either bar. When the target row is beyond the
        /// other grid's range, that grid stays on its row Maximum - 9. Trace: left 20 rows (Maximum
        /// 28), right 10 rows (Maximum 18); left bar at 12 puts the left grid on row 12 and the
        /// right grid on row 9, its last row.
        /// </summary>
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            int value = e.NewValue;
            GridControl gridControl1 = _splitContainerControl1.Panel1.Controls[0] as GridControl;
            GridView gridView1 = gridControl1.MainView as GridView;
            GridControl gridControl2 = _splitContainerControl1.Panel2.Controls[0] as GridControl;
            GridView gridView2 = gridControl2.MainView as GridView;

            // Controls[1] is each panel's scrollbar because Compare adds it after the grid.
            DevExpress.XtraEditors.VScrollBar bar1 = _splitContainerControl1.Panel1.Controls[1] as DevExpress.XtraEditors.VScrollBar;
            DevExpress.XtraEditors.VScrollBar bar2 = _splitContainerControl1.Panel2.Controls[1] as DevExpress.XtraEditors.VScrollBar;

            if (bar1.Equals(sender))
            {
                if (bar2.Maximum > e.NewValue + 9)
                {
                    gridView1.MakeRowVisible(value);
                    gridView2.MakeRowVisible(value);
                    bar2.Value = bar1.Value;
                }
                else
                {
                    gridView2.MakeRowVisible(bar2.Maximum - 9);
                    gridView1.MakeRowVisible(value);
                    bar2.Value = bar1.Value;
                }

            }

            if (bar2.Equals(sender))
            {
                if (bar1.Maximum > e.NewValue + 9)
                {
                    gridView1.MakeRowVisible(value);
                    gridView2.MakeRowVisible(value);
                    bar1.Value = bar2.Value;
                }
                else
                {
                    gridView1.MakeRowVisible(bar1.Maximum - 9);
                    gridView2.MakeRowVisible(value);
                    bar1.Value = bar2.Value;
                }

            }
        }

        /// <summary>
        /// Points the toolbar at the grid of the newly selected page. Only a page with a
        /// GridControl at Controls[0] turns the buttons on, so the compare page turns them off.
        /// </summary>
        private void xtraTabPagefirst_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            this.editorControlBar1.ResetFilter();
            this.editorControlBar1.GridControl = null;
            try
            {
                GridControl gridCon = e.Page.Controls[0] as GridControl;
                this.editorControlBar1.GridControl = gridCon;


                if (gridCon != null)
                {
                    this.editorControlBar1.ButtonsEnabled = true;
                }
                else
                {
                    this.editorControlBar1.ButtonsEnabled = false;
                }

                // The selected tab's tooltip becomes the save path, so "save" writes to the file
                // of whichever tab is selected, and "New" tabs have an empty path.
                this._model.ParentWorkingDirectory =
                    this.xtraTabPagefirst.SelectedTabPage.Tooltip;
            }
            catch
            {
                this.editorControlBar1.GridControl = null;
                this.editorControlBar1.ButtonsEnabled = false;
            }
            // Every page added to this tab control has to be a DHEditor_XtraTabPage. With no page
            // left, NCR encoding is off.
            editorControlBar1.NCREncoding = e.Page != null && ((DHEditor_XtraTabPage)e.Page)._bNCREncodingIsActive;
        }

        /// <summary>
        /// Keeps the compare splitter in the middle when the control is resized.
        /// </summary>
        private void DHEditor_UI_Resize(object sender, EventArgs e)
        {
            if (this != null && this._splitContainerControl1 != null)
            {
                this._splitContainerControl1.SplitterPosition = this.Width / 2;
            }
        }

        private void All_DragOver(object sender, DragEventArgs e)
        {
            // Every drag is accepted here; the drop handler ignores data that is no file list and
            // filters files by extension.
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Each dropped file ending in ".xls" or ".dht", in any letter case, goes through
        /// FillTable, so several files open as several tabs and each Excel file asks its own
        /// comments question.
        /// </summary>
        private void All_DragDrop(object sender, DragEventArgs e)
        {
            string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Text and other data that is no file list opens nothing.
            if (fileList == null)
                return;

            foreach (string file in fileList)
            {
                if (file.ToLower().EndsWith(".xls") || file.ToLower().EndsWith(".dht"))
                {
                    FillTable(file);
                }
            }
        }
        #endregion

        /// <summary>
        /// Lets a host trigger a save; it follows the same path as the toolbar's save and does
        /// nothing unless an editor tab is selected.
        /// </summary>
        public void SaveFromOutside()
        {
            OneButtonClick("save");
        }
    }
}
