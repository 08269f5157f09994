/*
 * Lets a user browse and manage server directories through a web service, with a list of shares, a
 * directory tree for the chosen share and a file list for the chosen directory. LoadData asks the
 * service for directory rights and fills the share list. Selecting a share makes
 * lvDirectories_SelectedIndexChanged build the tree from a flat directory table, and selecting a
 * tree node makes tvServerDirectories_AfterSelect fetch that directory's files. Most server
 * actions build a request with Request.Make, send it through CallService, then decompress the
 * reply and either compare it with "True" or read it as an XML DataSet whose first table named
 * Error signals failure. Transfers run in an frmFileTransfer embedded in the file pane, and
 * navigation stays disabled until FileTranferClosed restores it, while the flags _fLoad and
 * _fDirectory are shared by the handlers to mute selection events during reloads and to tell menu
 * actions whether they act on the tree or on the files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using LORDELIX.Opus.Nucleus.WebService;
using static LORDELIX.Opus.Nucleus.Coding;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    /// <summary>
    /// User-Control für den ServerExplorer.
    /// </summary>
    public partial class ucServerExplorer : UserControl
    {
        /// <summary>
        /// WebService.
        /// </summary>
        private LORDELIX.Opus.Nucleus.WebService.Service _webService;
        /// <summary>
        /// Liste der Serververzeichnisse.
        /// </summary>
        private ServerDirectoryList _sdl = new ServerDirectoryList();
        /// <summary>
        /// Formular für die Darstellung des ServerExplorer.
        /// </summary>
        private Form _parent;
        /// <summary>
        /// flag, wenn DAten gerade geladen werden.
        /// </summary>
        private bool _fLoad;
        /// <summary>
        /// flag, ob die ServerDirectories angesprochen werden.
        /// </summary>
        private bool _fDirectory;
        /// <summary>
        /// BenutzerID.
        /// </summary>
        private string _userID;
        /// <summary>
        /// Gruppenrechteliste.
        /// </summary>
        private DirectoryRightList _drl = new DirectoryRightList();
        /// <summary>
        /// Basisverzeichnid der Downloads.
        /// </summary>
        private string _downloadRootFolder = Core.ApplicationPath;
        /// <summary>
        /// Flag, ob die Serverfreigaben angezeigt werden sollen.
        /// </summary>
        private bool _loadShares = true;
        /// <summary>
        /// Liste der am Server geöffneten Dateien.
        /// </summary>
        private TransferFileList _viewFileList;
        /// <summary>
        /// Verzeichnis, welches initial geladen werden soll.
        /// </summary>
        private string _initialDirectory;

        /// <summary>
        /// Event beim Ende des Upload.
        /// </summary>
        public event Delegate_UploadReady OnUploadReady;
        /// <summary>
        /// Event beim Ende des Download.
        /// </summary>
        public event Delegate_DownloadReady OnDownloadReady;

        #region " Events, delegates "

        /// <summary>
        /// Event beim Ende des Upload.
        /// </summary>
        /// <param name="files">hochgeladene Dateien.</param>
        public delegate void Delegate_UploadReady(string[] files);
        /// <summary>
        /// Event beim Ende des Download.
        /// </summary>
        /// <param name="files">Heruntergeladene Dateien.</param>
        public delegate void Delegate_DownloadReady(string[] files);

        /// <summary>
        /// Delegate für den Zugriff auf lokale Controls.
        /// </summary>
        /// <param name="o">Objekt über welche das Delegate aufgerufen wurde.</param>
        private delegate void FileTranferClosedCallback(params object[] o);

        #endregion " Events, delegates "

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public ucServerExplorer()
        {
            // InitializeComponent must run before Initialize, which adds images to il_images and
            // sets menu item images on controls the designer code creates. This constructor leaves
            // _webService null until _WebService is set; with no service, LoadData adds no shares
            // and still returns true.
            InitializeComponent();

            Initialize();
        }

        /// <summary>
        /// Ueberladener Konstruktor.
        /// </summary>
        /// <param name="webService)">WebService-Objekt.</param>
        public ucServerExplorer(LORDELIX.Opus.Nucleus.WebService.Service webService)
        {
            InitializeComponent();

            _webService = webService;

            Initialize();
        }

        /// <summary>
        /// Ueberladener Konstruktor.
        /// </summary>
        /// <param name="webService)">WebService-Objekt.</param>
        /// <param name="loadShares">Flag, ob die Freigaben geladen werden sollen.</param>
        public ucServerExplorer(LORDELIX.Opus.Nucleus.WebService.Service webService, bool loadShares)
        {
            InitializeComponent();

            _webService = webService;
            // LoadData reads this flag: true fetches the share list from the rights request, false
            // shows only InitialDirectory as a single Root entry.
            _loadShares = loadShares;

            Initialize();
        }

        /// <summary>
        /// Initialisiert das UserControl.
        /// </summary>
        private void Initialize()
        {
            // The keys added here are the ImageKey values used by the tree and both lists; the
            // designer sets the tree's ImageIndex to 0, which is the server image added first.
            il_images.Images.Add("server", ImgLib.Images.png.PNG.server);
            il_images.Images.Add("folder", ImgLib.Images.png.PNG.folder);
            il_images.Images.Add("folder_select", ImgLib.Images.png.PNG.folder_file);

            // These file icons are picked by extension in tvServerDirectories_AfterSelect.
            il_images.Images.Add("file_unknown", ImgLib.Images.png.PNG.file_white);
            il_images.Images.Add("file_text", ImgLib.Images.png.PNG.file_text);
            il_images.Images.Add("file_office", ImgLib.Images.png.PNG.file_office);
            il_images.Images.Add("file_compressed", ImgLib.Images.png.PNG.file_compressed);

            ts_SF_CreateDirectory.Image = ImgLib.Images.png.PNG.folder_add;
            ts_SF_Download.Image = ImgLib.Images.png.PNG.download_disk_small;
            ts_SF_Refresh.Image = ImgLib.Images.png.PNG.change;
            ts_SF_Horizontal.Image = ImgLib.Images.png.PNG.window_split_ver;
            ts_SF_Vertical.Image = ImgLib.Images.png.PNG.window_split_hor;
            ts_SF_View.Image = ImgLib.Images.png.PNG.window;
            ts_SF_Settings.Image = ImgLib.Images.png.PNG.page_gear;
            ts_SF_Open.Image = ImgLib.Images.png.PNG.page_go;
            ts_SF_Upload.Image = ImgLib.Images.png.PNG.server_from_client;

            // The designer starts spc_Server horizontal, so only the switch to vertical is offered
            // at first; the two view handlers then swap which of the items is visible.
            ts_SF_Horizontal.Visible = false;

            btn_Close.Image = ImgLib.Images.png.PNG.stop;
        }

        /// <summary>
        /// WebService-Objekt für die Kommunikation mit dem Server.
        /// </summary>
        [Description("WebService-Objekt für die Kommunikation mit dem Server.")]
        public LORDELIX.Opus.Nucleus.WebService.Service _WebService
        {
            // Write-only; it replaces any service passed to a constructor and is the object
            // btn_Close_Click disposes.
            set { _webService = value; }
        }

        /// <summary>
        /// Die für den Aufruf des WebService verwendete BenutzerID.
        /// </summary>
        [Description("Die für den Aufruf des WebService verwendete BenutzerID.")]
        public string _ServerUserID
        {
            // This value is sent as the first argument of every Request.Make call in the control
            // and is not checked here.
            set { _userID = value; }
        }

        /// <summary>
        /// Übergeordnetes Formular.
        /// </summary>
        [Description("Übergeordnetes Formular.")]
        public Form _Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Flag, ob die Serverfreigaben angezeigt werden sollen.
        /// </summary>
        [Description("Flag, ob die Serverfreigaben angezeigt werden sollen.")]
        public bool ShowShares
        {
            // Showing shares means the left panel of splitContainer2 is not collapsed; LoadData
            // briefly expands a collapsed panel to select the first share.
            get { return !splitContainer2.Panel1Collapsed; }
            set { splitContainer2.Panel1Collapsed = !value; }
        }

        /// <summary>
        /// Flag, ob die Freigaben geladen werden sollen.
        /// </summary>
        [Description("Flag, ob die Freigaben geladen werden sollen.")]
        public bool LoadShares
        {
            get { return _loadShares; }
            set { _loadShares = value; }
        }

        /// <summary>
        /// Das Verzeichnis, welches beim Laden direkt angezeigt werden soll. (Nur in Verbindung mit LoadShares = false)
        /// </summary>
        [Description("Das Verzeichnis, welches beim Laden direkt angezeigt werden soll. (Nur in Verbindung mit LoadShares = false)")]
        public string InitialDirectory
        {
            // Used only when LoadShares is false; a null or empty value leaves the share list
            // empty.
            get { return _initialDirectory; }
            set { _initialDirectory = value; }
        }

        /// <summary>
        /// Aktives Verzeichnis am Server.
        /// </summary>
        public string ActiveDirectory
        {
            get
            {
                string directoryPath = null;

                try
                {
                    // A missing selection or an empty tree throws here, and the catch below
                    // swallows it, so the property returns null in those cases.
                    ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                    // The root node holds the share path and a child node's path is appended to
                    // it; for example root "D:\share" with node "docs" gives "D:\share\docs",
                    // while selecting the root gives "D:\share".
                    if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
                    {
                        directoryPath = (((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath) + System.IO.Path.DirectorySeparatorChar + tn.DirectoryPath;
                    }
                    else
                    {
                        directoryPath = tn.DirectoryPath;
                    }
                }
                catch { }

                return directoryPath;
            }
        }

        /// <summary>
        /// Erzeugt einen XmlReader, der keine externen Entitäten auflöst.
        /// </summary>
        /// <param name="reader">Zu lesender Text.</param>
        /// <returns>XmlReader.</returns>
        private static XmlReader CreateSafeXmlReader(TextReader reader)
        {
            // DTDs in the reply are skipped and no resolver is set, so reading a server reply
            // fetches no external references.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;

            return XmlReader.Create(reader, settings);
        }

        /// <summary>
        /// Ersetzt das letzte Vorkommen von oldValue in text durch newValue.
        /// </summary>
        private static string ReplaceLast(string text, string oldValue, string newValue)
        {
            // Ordinal search matches case exactly; with no match the text is returned unchanged.
            // Example: "a\old\old" with "old" and "new" finds the last "old" at index 6 and yields
            // "a\old\new".
            int index = text.LastIndexOf(oldValue, StringComparison.Ordinal);
            if (index < 0)
            {
                return text;
            }

            return text.Remove(index, oldValue.Length).Insert(index, newValue);
        }

        /// <summary>
        /// Prüft, ob der Benutzer Schreibrechte auf die aktive Freigabe hat.
        /// </summary>
        private bool CanWriteActiveShare()
        {
            // Admins may write everywhere. Otherwise the right is looked up by the root node's
            // path, the share directory, so every node in one tree gets the same answer; an empty
            // tree means no share is loaded and gives false.
            if (Core.User.IsAdmin)
            {
                return true;
            }

            if (tvServerDirectories.Nodes.Count == 0)
            {
                return false;
            }

            DirectoryRight dr = _drl.GetDirectoryRights(((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath);
            return dr != null && dr._CanWrite;
        }

        /// <summary>
        /// Initialisiert und lädt die Daten aus der WebService.
        /// </summary>
        public bool LoadData(params int[] selectedDirectory)
        {
            // _fLoad stays true while the share list is cleared and refilled, so
            // lvDirectories_SelectedIndexChanged and tvServerDirectories_AfterSelect ignore the
            // events this raises; every early return below resets it first.
            _fLoad = true;

            //Serveruser suchen
            //wenn gefunden dann alle Rechte auf alle Verzeichnisse

            _drl.Clear();
            // The rights list is cleared together with the share items, because later write checks
            // look rights up in _drl by share path and must not find entries from a previous load.
            lvDirectories.Items.Clear();
            bool fIsAdmin = false;

            try
            {
                //Rechteliste abfragen
                if (_webService != null)
                {
                    if (_loadShares)
                    {
                        string request = null;

                        // Admins send an empty argument list and get every share; other users send
                        // their own Guid and get only their rows with separate read and write
                        // values.
                        if (Core.User.IsAdmin)
                        {
                            request = Request.Make(_userID, Nucleus.Core.Request.MainType.Rights.ToString(), Nucleus.Core.Request.Type.DirectoryRights.ToString(), new string[0]);
                            fIsAdmin = true;
                        }
                        else
                        {
                            request = Request.Make(_userID, Nucleus.Core.Request.MainType.Rights.ToString(), Nucleus.Core.Request.Type.DirectoryRights.ToString(), new string[1] { Core.User._Guid.ToString() });
                        }

                        // A null reply, an error reply or a missing DataSet each end the load with
                        // false; only the error case shows a message to the user.
                        object o = _webService.CallService(ServiceMethods.Request, new object[] { request });

                        if (o == null)
                        {
                            _fLoad = false;

                            return false;
                        }

                        // The reply is decompressed again for each check and each read rather than
                        // once.
                        if (Response.IsError(Compress.DeCompressData(o.ToString())))
                        {
                            Nucleus.Core.Show_Error(Response.Get_Error(Compress.DeCompressData(o.ToString())).Message, Core.GetLoadedText("error_t"));
                            _fLoad = false;

                            return false;
                        }

                        DataSet ds = Response.Get_DataSet(Compress.DeCompressData(o.ToString()));
                        if (ds == null)
                        {
                            _fLoad = false;

                            return false;
                        }

                        // One array is reused for every share item, and only the cell at
                        // col_DirName.Index is filled.
                        string[] itemArray = new string[1];
                        //für den Admin das Root-Verzeichnis hinzufügen
                        if (Core.User.IsAdmin)
                        {
                            // Admins get an extra first entry whose Tag is a marker instead of a
                            // share path; being at index 0, it is the entry selected by default
                            // below.
                            itemArray[col_DirName.Index] = "Serviceverzeichnis";
                            ListViewItem item = new ListViewItem(itemArray);
                            item.Tag = "%service%";
                            item.ImageKey = "folder";
                            lvDirectories.Items.Add(item);
                        }

                        // Rows must carry name, directory, read and write columns; for admins the
                        // read and write columns are not read and both rights are set to 1.
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            if (!fIsAdmin)
                            {
                                _drl.Add(row["name"].ToString(), row["directory"].ToString(), Convert.ToInt32(row["read"]), Convert.ToInt32(row["write"]));
                            }
                            else
                            {
                                _drl.Add(row["name"].ToString(), row["directory"].ToString(), 1, 1);
                            }
                        }

                        // Only shares with read rights become visible entries, but shares without
                        // them stay in _drl, where write checks can still find them by path.
                        foreach (DirectoryRight dr in _drl)
                        {
                            if (dr._CanRead)
                            {
                                itemArray[col_DirName.Index] = dr._Name;
                                ListViewItem item = new ListViewItem(itemArray);
                                item.Tag = dr._Directory;
                                item.ImageKey = "folder";
                                lvDirectories.Items.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(_initialDirectory))
                        {
                            //das initial-Verzeichnis hinzufügen
                            string[] ia = new string[1];
                            // Without loaded shares the initial directory becomes the only entry,
                            // and its Tag is the path used as the tree's root.
                            ia[col_DirName.Index] = "Root";
                            ListViewItem it = new ListViewItem(ia);
                            it.Tag = _initialDirectory;
                            it.ImageKey = "folder";
                            lvDirectories.Items.Add(it);
                        }
                    }
                }
            }
            catch
            {
                _fLoad = false;

                return false;
            }

            // _fLoad is cleared before selecting, so the selection changes below do run
            // lvDirectories_SelectedIndexChanged and build the tree.
            _fLoad = false;

            try
            {
                // When indexes are passed, index 1 is selected first and index 0 last;
                // RefreshAndSelectTreeNode passes the same index twice, so that share ends up
                // selected. With a single index, reading index 1 throws and the catch below skips
                // the selection.
                if (selectedDirectory.Length > 0)
                {
                    lvDirectories.Items[selectedDirectory[1]].Selected = true;
                    lvDirectories.Items[selectedDirectory[0]].Selected = true;
                }
                else if (splitContainer2.Panel1Collapsed)
                {
                    // With the share panel collapsed it is expanded at zero width for the
                    // selection, the handler is also called directly, and the panel is collapsed
                    // again, so the first share's tree loads while the list stays hidden.
                    splitContainer2.SplitterDistance = 0;
                    splitContainer2.Panel1Collapsed = false;

                    lvDirectories.Items[0].Selected = true;
                    lvDirectories.Items[0].Selected = true;
                    lvDirectories_SelectedIndexChanged(lvDirectories, new EventArgs());

                    splitContainer2.Panel1Collapsed = true;
                }
                else
                {
                    // An empty share list makes Items[0] throw; the catch swallows it and the
                    // method still returns true with an empty tree.
                    lvDirectories.Items[0].Selected = true;
                    lvDirectories.Items[0].Selected = true;
                }
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Rekursives Hinzufügen von Unterverzeichnissen.
        /// </summary>
        /// <param name="directoryIndex">übergeordneter Verzeichnisindex (vom Nodeparent der Tag ist).</param>
        /// <param name="node">siehe directoryIndex.</param>
        private void AddSubDirectories(int directoryIndex, ref ucServerExplorerTreeNode node)
        {
            // Schleife über alle zu directoryIndex gehörenden Unterverzeichnissen. 
            foreach (ServerDirectory sd in _sdl.GetDirectories(directoryIndex))
            {
                // Each child becomes a node whose Name drops spaces, for example "My Files" gives
                // "MyFiles", whose Tag is its DirectoryIndex and whose DirectoryPath comes from
                // the server row.
                ucServerExplorerTreeNode treeNode = new ucServerExplorerTreeNode();

                treeNode.Name = sd.DirectoryName.Replace(" ", "");
                treeNode.Text = sd.DirectoryName;

                treeNode.Tag = sd.DirectoryIndex;
                treeNode.ImageKey = "folder";
                treeNode.SelectedImageKey = "folder_select";

                treeNode.DirectoryPath = sd.DirectoryPath;
                
                // Unterverzeichnisse einfügen. rekursiv. 
                AddSubDirectories(sd.DirectoryIndex, ref treeNode);

                // The child's own subtree is filled before it is attached; the recursion ends at
                // directories for which GetDirectories returns nothing.
                node.Nodes.Add(treeNode);
            }
        }

        /// <summary>
        /// Baum/Node wurde angewählt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvServerDirectories_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Ignored while _fLoad is set; once it is cleared, a programmatic selection also runs
            // this handler and fetches the files.
            if (_fLoad)
            {
                return;
            }

            // Four cells for the name, size, created and changed columns; the same array is reused
            // for every row.
            string[] item = new string[4];
            //Tag für den Ordner
            lvServerFiles.Items.Clear();

            ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

            // A node without a path has no files to list, so the list is disabled and left empty.
            if (tn.DirectoryPath == null)
            {
                lvServerFiles.Enabled = false;

                return;
            }

            lvServerFiles.Enabled = true;

            // The request sends the literal "2", the share path from the root node and the
            // selected node's path as separate arguments.
            string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), new string[] { "2", ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath, tn.DirectoryPath });

            object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

            // A null reply leaves the list empty without any message.
            if (o == null)
            {
                return;
            }

            StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));

            DataSet ds = new DataSet();
            ds.ReadXml(CreateSafeXmlReader(sr));
            sr.Close();

            // Failures come back as a first table named Error with an Exception column; after
            // showing it, LoadData runs with no arguments, which reloads the shares and selects
            // the first entry again.
            if (ds.Tables[0].TableName == "Error")
            {
                MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LoadData();

                return;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // The raw size is divided by 1024 until it is at most 1024, counting steps in i.
                // Example: 3500000 becomes 3417.97 with i 2, then 3.34 with i 3, shown as "3.34
                // GB" in the current culture's number format; 512 stays "512 KB", and exactly 1024
                // stays "1024 KB" because the test is strict.
                double size = Convert.ToDouble(row["size"]);

                int i = 1;
                while (size > 1024)
                {
                    size /= 1024f;
                    i++;
                }

                size = Math.Round(size, 2);

                item[0] = row["name"].ToString();
                item[1] = size.ToString();
                // Only three units are mapped, so a value needing a fourth division gets no unit
                // text at all.
                switch (i)
                {
                    case 1:
                        item[1] += " KB";
                        break;
                    case 2:
                        item[1] += " MB";
                        break;
                    case 3:
                        item[1] += " GB";
                        break;
                }

                // Created and changed dates use a fixed day, month, year, hour and minute pattern,
                // and the row values must convert to DateTime or the handler throws.
                item[2] = Convert.ToDateTime(row["created"]).ToString("dd.MM.yyyy HH:mm");
                item[3] = Convert.ToDateTime(row["changed"]).ToString("dd.MM.yyyy HH:mm");

                ListViewItem lvi = new ListViewItem(item);

                // Extensions are compared exactly, case included, so ".ZIP" or ".Txt" fall through
                // to the unknown file icon.
                string test = row["extension"].ToString();
                if (test == ".zip")
                {
                    lvi.ImageKey = "file_compressed";
                }
                else if (test == ".doc" || test == ".docx" || test == ".xls" || test == ".xlsx")
                {
                    lvi.ImageKey = "file_office";
                }
                else if (test == ".txt" || test == ".log")
                {
                    lvi.ImageKey = "file_text";
                }
                else
                {
                    lvi.ImageKey = "file_unknown";
                }

                lvServerFiles.Items.Add(lvi);
            }
        }

        /// <summary>
        /// ServerDirectory wurde aktiviert.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvServerDirectories_Enter(object sender, EventArgs e)
        {
            // Entering the tree switches the shared context menu to directory wording and icons;
            // lvServerFiles_Enter switches it back to file wording.
            ts_SF_Delete.Text = "Verzeichnis &löschen";
            ts_SF_Delete.Image = ImgLib.Images.png.PNG.folder_delete;
            ts_SF_Rename.Text = "Verzeichnis &umbenennen";
            ts_SF_Refresh.Text = "Verzeichnisansicht aktualisie&ren";
            ts_SF_Rename.Image = ImgLib.Images.png.PNG.folder_edit;

            ts_SF_Upload.Visible = false;
            ts_SF_Open.Visible = false;
            ts_SF_Sepperator3.Visible = false;
            ts_SF_Settings.Visible = false;
            ts_SF_Download.Visible = true;
            ts_SF_Sepperator2.Visible = false;
            // _fDirectory tells Delete, Rename and Refresh to act on the selected tree node
            // instead of on the selected files.
            _fDirectory = true;

            //haben wir die Rechte um zu löschen/umzubenennen, etc.
            //wenn kein Serveradmin
            if (!Core.User.IsAdmin)
            {
                // Non-admins without a rights entry for the share lose every write action; admins
                // keep whatever visibility was set before, and cmenu_ServerFiles_Opening adjusts
                // it again when the menu opens.
                DirectoryRight dr = _drl.GetDirectoryRights(((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath);
                if (dr == null)
                {
                    ts_SF_CreateDirectory.Visible = false;
                    ts_SF_Delete.Visible = false;
                    ts_SF_Rename.Visible = false;
                    ts_SF_Sepperator1.Visible = false;
                }
                else
                {
                    ts_SF_Delete.Visible = dr._CanWrite;
                    ts_SF_Rename.Visible = dr._CanWrite;
                    ts_SF_CreateDirectory.Visible = dr._CanWrite;
                    ts_SF_Sepperator1.Visible = dr._CanWrite;
                }
            }
        }

        /// <summary>
        /// lvServerFiles wurde aktiviert (Focus).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvServerFiles_Enter(object sender, EventArgs e)
        {
            ts_SF_Delete.Text = "Datei &löschen";
            ts_SF_Delete.Image = ImgLib.Images.png.PNG.page_delete;
            ts_SF_Rename.Text = "Datei &umbenennen";
            ts_SF_Refresh.Text = "Dateiansicht aktualisie&ren";
            ts_SF_Rename.Image = ImgLib.Images.png.PNG.page_edit;

            ts_SF_Upload.Visible = true;
            ts_SF_Open.Visible = true;
            ts_SF_Settings.Visible = true;
            ts_SF_Download.Visible = true;
            ts_SF_Sepperator2.Visible = true;
            ts_SF_Sepperator3.Visible = true;
            // False makes Delete, Rename and Refresh work on the selected files of the current
            // node.
            _fDirectory = false;

            //haben wir die Rechte um Datein zu löschen, umzubenennen, etc.
            //wenn kein Serveradmin
            if (!Core.User.IsAdmin)
            {
                // Rights are looked up by the root node's path, so the tree must hold a root node
                // before the file list can take focus without throwing.
                DirectoryRight dr = _drl.GetDirectoryRights(((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath);
                if (dr == null)
                {
                    ts_SF_Upload.Visible = false;
                    ts_SF_Delete.Visible = false;
                    ts_SF_Download.Visible = false;
                    ts_SF_Rename.Visible = false;
                    ts_SF_Sepperator1.Visible = false;
                    ts_SF_Sepperator3.Visible = false;
                    ts_SF_Settings.Visible = false;
                    // Without a rights entry even download and properties are hidden, leaving
                    // separator 2 visible above the view and refresh items.
                    ts_SF_Sepperator2.Visible = true;
                    ts_SF_CreateDirectory.Visible = false;
                }
                else
                {
                    ts_SF_Sepperator3.Visible = dr._CanWrite;
                    ts_SF_Upload.Visible = dr._CanWrite;
                    ts_SF_Delete.Visible = dr._CanWrite;
                    ts_SF_Rename.Visible = dr._CanWrite;
                    ts_SF_CreateDirectory.Visible = dr._CanWrite;
                }
            }
        }

        /// <summary>
        /// Selektiertes Serververzeichnis hat gewechselt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvDirectories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoad)
            {
                return;
            }

            // Switching from one share to another first raises this event with no selection; that
            // call returns here and the next one does the work.
            if (lvDirectories.SelectedItems.Count == 0)
            {
                return;
            }

            // The tree, the file list and the flat directory list are all rebuilt from the server
            // for the newly selected share.
            tvServerDirectories.Nodes.Clear();
            lvServerFiles.Items.Clear();
            _sdl.Clear();

            try
            {
                _fLoad = false;

                ucServerExplorerTreeNode RootNode = new ucServerExplorerTreeNode();

                // This Name is the marker that Delete and Rename check to refuse acting on the
                // root, and the key used below to expand it.
                RootNode.Name = "<__Server__>";
                RootNode.Text = Core.GetLoadedText("server_t") + " - " + lvDirectories.SelectedItems[0].SubItems[col_DirName.Index].Text;
                RootNode.ImageKey = "server";
                RootNode.SelectedImageKey = "server";
                // The root's DirectoryPath is the share directory from the item's Tag; later
                // requests send it as the share argument.
                RootNode.DirectoryPath = lvDirectories.SelectedItems[0].Tag.ToString();

                if (_webService != null)
                {
                    // The request sends the literal "1" and the share directory; the reply is a
                    // flat table of directories that ServerDirectory parses row by row.
                    string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), new string[] { "1", lvDirectories.SelectedItems[0].Tag.ToString() });

                    object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

                    // Null and error replies return before the root node is added, so the tree
                    // stays empty.
                    if (o == null)
                    {
                        _fLoad = false;

                        return;
                    }

                    StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));

                    DataSet ds = new DataSet();
                    ds.ReadXml(CreateSafeXmlReader(sr));
                    sr.Close();

                    if (ds.Tables[0].TableName == "Error")
                    {
                        MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return;
                    }

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        ServerDirectory sd = new ServerDirectory(row);

                        // Rows without a directory name are not added to _sdl.
                        if (sd.DirectoryName != null)
                        {
                            _sdl.Add(sd.Clone());
                        }
                    }

                    // Index 0 yields the top-level directories; each gets a node built the same
                    // way as in AddSubDirectories and is then filled by it.
                    foreach (ServerDirectory sd in _sdl.GetDirectories(0))
                    {
                        ucServerExplorerTreeNode treeNode = new ucServerExplorerTreeNode();

                        treeNode.Name = sd.DirectoryName.Replace(" ", "");
                        treeNode.Text = sd.DirectoryName;

                        treeNode.Tag = sd.DirectoryIndex;
                        treeNode.ImageKey = "folder";
                        treeNode.SelectedImageKey = "folder_select";

                        treeNode.DirectoryPath = sd.DirectoryPath;

                        AddSubDirectories(sd.DirectoryIndex, ref treeNode);

                        RootNode.Nodes.Add(treeNode);
                    }
                }

                tvServerDirectories.Nodes.Add(RootNode);
                // The list is disabled first; setting SelectedNode next raises AfterSelect, which
                // enables the list again and loads the root's files when the root has a path.
                lvServerFiles.Enabled = false;

                tvServerDirectories.SelectedNode = RootNode;
                if (RootNode.Nodes.Count > 0)
                {
                    // Expanding by Name finds the root just added; without subdirectories it stays
                    // collapsed.
                    tvServerDirectories.Nodes[RootNode.Name].Expand();
                }
            }
            catch { _fLoad = false; return; }

            _fLoad = false;
        } // lvDirectories_SelectedIndexChanged

        /// <summary>
        /// Löschen ausgelöst.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Delete_Click(object sender, EventArgs e)
        {
            DialogResult dr;

            //Directory wurde selektiert
            if (_fDirectory)
            {
                // In directory mode the selected tree node is deleted, and the root node,
                // recognised by its Name, is never sent.
                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                //RootNode?
                if (tn.Name == "<__Server__>")
                {
                    return;
                }

                //Verzeichnis soll wirklich gelöscht werden?
                dr = Nucleus.Core.Show_Question("Soll das Verzeichnis '" + tn.Text + "' wirklich samt Inhalt gelöscht werden?", "Verzeichnis löschen?");
                if (dr == DialogResult.Yes)
                {
                    // The arguments are the literal "8", the share path and the node's path; on
                    // success the reply is the text of true, otherwise it is read as XML.
                    string[] itemArray = new string[3];
                    itemArray[0] = "8"; // 8 = DeleteDirectory
                    itemArray[1] = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath;
                    itemArray[2] = tn.DirectoryPath;

                    string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), itemArray);

                    object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

                    if (o == null)
                    {
                        return;
                    }

                    // Success means the reply is exactly "True"; a different reply that is not an
                    // Error table is ignored without a message and leaves the tree unchanged.
                    if (Compress.DeCompressData(o.ToString()) != true.ToString())
                    {
                        StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));
                        DataSet ds = new DataSet();
                        ds.ReadXml(CreateSafeXmlReader(sr));
                        sr.Close();

                        if (ds.Tables[0].TableName == "Error")
                        {
                            MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        // Only the node is removed locally, without reloading the tree from the
                        // server.
                        tvServerDirectories.Nodes.Remove(tn);
                        tvServerDirectories.Refresh();

                        return;
                    }
                }
            }
            else //File wurde selektiert.
            {
                //es muss eine Datei ausgewählt sein.
                if (lvServerFiles.SelectedItems.Count == 0)
                {
                    return;
                }

                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                //Datei soll wirklich gelöscht werden?
                if (lvServerFiles.SelectedItems.Count == 1)
                {
                    // One selected file is named in the question, several are counted; both texts
                    // come from the loaded language texts.
                    dr = Nucleus.Core.Show_Question(Core.GetLoadedText("qst_delfile", lvServerFiles.SelectedItems[0].SubItems[colS_FileName.Index].Text), Core.GetLoadedText("qst_title_delfile"));
                }
                else
                {
                    dr = Nucleus.Core.Show_Question(Core.GetLoadedText("qst_delfiles", lvServerFiles.SelectedItems.Count.ToString()), Core.GetLoadedText("qst_title_delfiles"));
                }
                if (dr == DialogResult.Yes)
                {
                    //Es werden alle angewählten Files gelöscht.
                    string[] itemArray = new string[lvServerFiles.SelectedItems.Count + 2];
                    // The array holds the literal "3", the share path and one entry per selected
                    // file, so its length is the selection count plus 2.
                    itemArray[0] = "3"; // 3 = Delete
                    itemArray[1] = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath;
                    for (int i = 0; i < lvServerFiles.SelectedItems.Count; i++)
                    {
                        // Files in a subdirectory get the node path in front, for example node
                        // "docs" and file "a.txt" give "docs" plus separator plus "a.txt"; in the
                        // share root only the bare name is sent.
                        if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
                        {
                            itemArray[i + 2] = tn.DirectoryPath + Path.DirectorySeparatorChar + lvServerFiles.SelectedItems[i].SubItems[colS_FileName.Index].Text;
                        }
                        else
                        {
                            itemArray[i + 2] = lvServerFiles.SelectedItems[i].SubItems[colS_FileName.Index].Text;
                        }
                    }

                    string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), itemArray);

                    object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

                    if (o == null)
                    {
                        return;
                    }

                    if (Compress.DeCompressData(o.ToString()) != true.ToString())
                    {
                        StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));
                        DataSet ds = new DataSet();
                        ds.ReadXml(CreateSafeXmlReader(sr));
                        sr.Close();

                        if (ds.Tables[0].TableName == "Error")
                        {
                            MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        // After a successful delete the file list is fetched again for the same
                        // node.
                        tvServerDirectories_AfterSelect(sender, new TreeViewEventArgs(tn));
                    }
                }
            }
        }

        /// <summary>
        /// Umbenennen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Rename_Click(object sender, EventArgs e)
        {
            //Directory wurde selektiert
            if (_fDirectory)
            {
                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                //RootNode?
                if (tn.Name == "<__Server__>")
                {
                    return;
                }

                // frmRenameFile opens with the current name; a cancel or a null name ends the
                // rename without any request.
                frmRenameFile rf = new frmRenameFile(tn.Text, true);
                if (rf.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                if (rf._FileName == null)
                {
                    return;
                }

                string[] itemArray = new string[4];
                // The arguments are the literal "7", the share path, the old node path and the new
                // path built below.
                itemArray[0] = "7"; // 7 = RenameDirectory
                itemArray[1] = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath;
                itemArray[2] = tn.DirectoryPath;
                // The new path is formed by putting the new name in place of the last occurrence
                // of the node text inside the old path.
                itemArray[3] = ReplaceLast(tn.DirectoryPath, tn.Text, rf._FileName);

                string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), itemArray);

                object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

                if (o == null)
                {
                    return;
                }

                if (Compress.DeCompressData(o.ToString()) != true.ToString())
                {
                    StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));
                    DataSet ds = new DataSet();
                    ds.ReadXml(CreateSafeXmlReader(sr));
                    sr.Close();

                    if (ds.Tables[0].TableName == "Error")
                    {
                        MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    // The node takes its new path before the reload, so RefreshAndSelectTreeNode
                    // can find and reselect the renamed directory by that path.
                    tn.DirectoryPath = itemArray[3];
                    RefreshAndSelectTreeNode(tn);
                }
            }
            else //File wurde selektiert.
            {
                //es muss eine Datei ausgewählt sein.
                if (lvServerFiles.SelectedItems.Count == 0)
                {
                    return;
                }

                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                //Es werden alle angewählten Files umbenannt.
                foreach (ListViewItem item in lvServerFiles.SelectedItems)
                {
                    // Each selected file gets its own dialog, and cancelled or empty entries are
                    // skipped.
                    frmRenameFile rf = new frmRenameFile(item.SubItems[colS_FileName.Index].Text, false);
                    if (rf.ShowDialog() == DialogResult.OK)
                    {
                        if (rf._FileName != null)
                        {
                            string oldFileName = item.SubItems[colS_FileName.Index].Text;
                            string newFileName = rf._FileName;

                            // In a subdirectory both names get the node path in front, for example
                            // "a.txt" renamed to "b.txt" in node "docs" sends "docs" plus
                            // separator plus each name; in the share root the bare names are sent.
                            if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
                            {
                                oldFileName = tn.DirectoryPath + Path.DirectorySeparatorChar + oldFileName;
                                newFileName = tn.DirectoryPath + Path.DirectorySeparatorChar + newFileName;
                            }

                            string[] itemArray = new string[4];
                            itemArray[0] = "4"; // 4 = Rename
                            itemArray[1] = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath;
                            itemArray[2] = oldFileName;
                            itemArray[3] = newFileName;

                            string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), itemArray);

                            object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

                            // A null reply returns at once and skips the refresh below; an Error
                            // reply stops the remaining renames but the list is still refreshed.
                            if (o == null)
                            {
                                return;
                            }

                            if (Compress.DeCompressData(o.ToString()) != true.ToString())
                            {
                                StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));
                                DataSet ds = new DataSet();
                                ds.ReadXml(CreateSafeXmlReader(sr));
                                sr.Close();

                                if (ds.Tables[0].TableName == "Error")
                                {
                                    MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                }
                            }
                        }
                    }
                }

                // The list is reloaded once after all renames, so every change shows together.
                tvServerDirectories_AfterSelect(sender, new TreeViewEventArgs(tn));
            }
        }

        /// <summary>
        /// Settings wurde aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Settings_Click(object sender, EventArgs e)
        {
            if (lvServerFiles.SelectedItems.Count == 0)
            {
                return;
            }

            // Only the first selected file is queried, however many are selected.
            string fileName = lvServerFiles.SelectedItems[0].SubItems[colS_FileName.Index].Text;

            ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

            if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
            {
                fileName = tn.DirectoryPath + Path.DirectorySeparatorChar + fileName;
            }

            //Datein ermitteln
            string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), new string[] { "5", ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath, fileName });

            object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

            if (o == null)
            {
                return;
            }

            StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));

            DataSet ds = new DataSet();
            ds.ReadXml(CreateSafeXmlReader(sr));
            sr.Close();

            if (ds.Tables[0].TableName == "Error")
            {
                MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The whole reply DataSet goes to frmFileInfo for display.
            frmFileInfo fi = new frmFileInfo(ds);
            fi.ShowDialog();
        }

        /// <summary>
        /// Neues Verzeichnis anlegen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_CreateDirectory_Click(object sender, EventArgs e)
        {
            // The rename dialog is reused with no starting name to ask for the new directory's
            // name.
            frmRenameFile rf = new frmRenameFile(null, true);
            if (rf.ShowDialog() == DialogResult.OK && rf._FileName != null)
            {
                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;
                string[] itemArray = new string[3];
                itemArray[0] = "6"; // 6 = CreateDirectory
                itemArray[1] = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath;
                // Under the root only the name is sent; under another node it gets the node path
                // in front, as for files.
                if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
                {
                    itemArray[2] = tn.DirectoryPath + Path.DirectorySeparatorChar + rf._FileName;
                }
                else
                {
                    itemArray[2] = rf._FileName;
                }

                string request = Request.Make(_userID, Nucleus.Core.Request.MainType.Server.ToString(), Nucleus.Core.Request.Type.Get.ToString(), itemArray);

                object o = _webService.CallService(ServiceMethods.ServerInformation, new object[] { request });

                if (o == null)
                {
                    return;
                }

                // Only an Error table stops here; any other reply, successful or not, goes on to
                // add the node.
                if (Compress.DeCompressData(o.ToString()) != true.ToString())
                {
                    StringReader sr = new StringReader(Compress.DeCompressData(o.ToString()));
                    DataSet ds = new DataSet();
                    ds.ReadXml(CreateSafeXmlReader(sr));
                    sr.Close();

                    if (ds.Tables[0].TableName == "Error")
                    {
                        MessageBox.Show(ds.Tables[0].Rows[0]["Exception"].ToString() + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                ucServerExplorerTreeNode treeNode = new ucServerExplorerTreeNode();

                treeNode.Name = rf._FileName.Replace(" ", "");
                treeNode.Text = rf._FileName;

                // The tag is the parent's tag plus 1000000; the root has no tag and
                // Convert.ToInt32 turns null into 0, so a directory under the root gets 1000000
                // and one under a node tagged 12 gets 1000012.
                treeNode.Tag = 1000000 + Convert.ToInt32(tn.Tag);
                treeNode.ImageKey = "folder";
                treeNode.SelectedImageKey = "folder_select";

                treeNode.DirectoryPath = tn.DirectoryPath + Path.DirectorySeparatorChar + rf._FileName;

                tn.Nodes.Add(treeNode);
                // The reload rebuilds the whole tree from the server and reselects the parent tn
                // by path, so the locally added node is replaced by the server's own.
                RefreshAndSelectTreeNode(tn);
            }
        }

        /// <summary>
        /// Download von Daten.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Download_Click(object sender, EventArgs e)
        {
            //Es wurde ausgewält?
            if (lvServerFiles.SelectedItems.Count > 0)
            {
                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                // The dialog starts in the last chosen download folder, which is the application
                // path until a download has been made.
                fbd.Description = "Bitte wählen Sie das Verzeichnis aus, in dem die herunterzuladenen Dateien gespeichert werden sollen.";
                fbd.SelectedPath = _downloadRootFolder;

                // Any result other than Cancel counts as confirmation; the chosen folder is kept
                // for the next download and as the upload dialog's start folder.
                if (fbd.ShowDialog() != DialogResult.Cancel)
                {
                    _downloadRootFolder = fbd.SelectedPath;

                    TransferFileList fileList = new TransferFileList();

                    foreach (ListViewItem lvi in lvServerFiles.SelectedItems)
                    {
                        // Transfer entries hold only the file names; the directory travels
                        // separately in tempPath.
                        fileList.Add(new TransferFile(lvi.SubItems[colS_FileName.Index].Text));
                    }

                    string tempPath = null;
                    // tempPath is the full server path: the share path alone for the root, or
                    // share path, separator and node path for a subdirectory.
                    if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
                    {
                        tempPath = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath + Path.DirectorySeparatorChar + tn.DirectoryPath;
                    }
                    else
                    {
                        tempPath = tn.DirectoryPath;
                    }

                    //öffne Filetransfer zum herunterladen der Datein.
                    frmFileTransfer ft = new frmFileTransfer(fileList, this, tempPath, false, fbd.SelectedPath);
                    // A Form can only be placed inside a control once TopLevel is false; it then
                    // fills the file pane in place of the hidden lvServerFiles and its label.
                    ft.TopLevel = false;
                    ft.TopMost = false;
                    ft.Parent = spc_Server.Panel2;
                    ft.Dock = DockStyle.Fill;
                    label2.Visible = false;
                    lvServerFiles.Visible = false;
                    // Navigation and closing stay disabled until FileTranferClosed turns them back
                    // on.
                    lvDirectories.Enabled = false;
                    tvServerDirectories.Enabled = false;
                    btn_Close.Enabled = false;
                    ft.Show();
                }
            }
        }

        /// <summary>
        /// Datei wurde herunter geladen und es sollen Dateien geöffnet werden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Open_Click(object sender, EventArgs e)
        {
            if (lvServerFiles.SelectedItems.Count < 1)
            {
                return;
            }

            //Temp-Verzeichnis prüfen oder erstellen
            string path = Core.ApplicationPath + Path.DirectorySeparatorChar + "temp";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            //öffne Filetransfer zum herunterladen der Datein.
            //es wird ins Temp-Verzeichnis heruntergeladen und dann geöffnet
            TransferFileList fileList = new TransferFileList();

            foreach (ListViewItem lvi in lvServerFiles.SelectedItems)
            {
                fileList.Add(new TransferFile(lvi.SubItems[colS_FileName.Index].Text));
            }

            ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

            string tempPath = null;
            if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
            {
                tempPath = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath + Path.DirectorySeparatorChar + tn.DirectoryPath;
            }
            else
            {
                tempPath = tn.DirectoryPath;
            }

            frmFileTransfer ft = new frmFileTransfer(fileList, this, tempPath, false, path);
            ft.TopLevel = false;
            ft.TopMost = false;
            ft.Parent = spc_Server.Panel2;
            ft.Dock = DockStyle.Fill;
            label2.Visible = false;
            lvServerFiles.Visible = false;
            lvDirectories.Enabled = false;
            tvServerDirectories.Enabled = false;
            btn_Close.Enabled = false;
            // The stored copy lets FileTranferClosed start each downloaded file from the temp
            // folder once the transfer ends; plain downloads leave _viewFileList null.
            _viewFileList = fileList.Clone();
            ft.Show();
        }

        /// <summary>
        /// Vertikale Ansicht (SplitPanel).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Vertical_Click(object sender, EventArgs e)
        {
            // Only one of the two view items is visible at a time, the one switching to the other
            // orientation.
            ts_SF_Vertical.Visible = false;
            ts_SF_Horizontal.Visible = true;
            spc_Server.Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Horizontale Ansicht (SplitPanel).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Horizontal_Click(object sender, EventArgs e)
        {
            ts_SF_Vertical.Visible = true;
            ts_SF_Horizontal.Visible = false;
            spc_Server.Orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// Aktualisieren der Datsei- oder Verzeichnisansicht.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Refresh_Click(object sender, EventArgs e)
        {
            //Directory wurde selektiert
            if (_fDirectory)
            {
                // In directory mode the whole share is reloaded and the same node reselected by
                // path.
                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                RefreshAndSelectTreeNode(tn);
            }
            else //File wurde selektiert.
            {
                // In file mode only the selected node's file list is fetched again.
                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                tvServerDirectories_AfterSelect(this, new TreeViewEventArgs(tn));
            }
        }

        /// <summary>
        /// Dateiupload.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts_SF_Upload_Click(object sender, EventArgs e)
        {
            //Dateien zum upload auswählen
            OpenFileDialog ofd = new OpenFileDialog();
            // The upload dialog starts in the last download folder, which is the application path
            // until a download has been made.
            ofd.InitialDirectory = _downloadRootFolder;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                TransferFileList fileList = new TransferFileList();
                ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

                TransferFile tf;
                foreach (string file in ofd.FileNames)
                {
                    // Entries whose TransferFile has no name are dropped; if none remain the user
                    // is told and nothing is transferred.
                    tf = new TransferFile(file);
                    if (tf._Name != null)
                    {
                        fileList.Add(tf.Clone());
                    }
                }

                if (fileList.Count == 0)
                {
                    Nucleus.Core.Show_Information("Es wurden keine Dateien für den Upload gefunden.", "Keine Daten vorhanden.");
                    return;
                }

                string tempPath = null;
                // As for downloads, the target is the share path alone for the root or the share
                // path joined with the node path.
                if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
                {
                    tempPath = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath + Path.DirectorySeparatorChar + tn.DirectoryPath;
                }
                else
                {
                    tempPath = tn.DirectoryPath;
                }

                //öffne Filetransfer zum hochladen der Datein.
                frmFileTransfer ft = new frmFileTransfer(fileList, this, Convert.ToString((int)Server.Directory) + "_" + tempPath, true);
                ft.TopLevel = false;
                ft.TopMost = false;
                ft.Parent = spc_Server.Panel2;
                ft.Dock = DockStyle.Fill;
                label2.Visible = false;
                lvServerFiles.Visible = false;
                tvServerDirectories.Enabled = false;
                lvDirectories.Enabled = false;
                btn_Close.Enabled = false;
                ft.Show();
            }
        }

        /// <summary>
        /// Drag-over.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvServerFiles_DragEnter(object sender, DragEventArgs e)
        {
            // Only dropped files are accepted, and only as a copy; non-admins need write rights on
            // the current share, otherwise the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                //wenn nicht administrator muss darf nur eingestellte Rechte machen.
                if (!Core.User.IsAdmin)
                {
                    DirectoryRight dr = _drl.GetDirectoryRights(((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath);
                    if (dr != null && dr._CanWrite)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Datei wurde in lv gedroped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvServerFiles_DragDrop(object sender, DragEventArgs e)
        {
            // The drop data is cast to DataObject so GetFileDropList can be used, and the files go
            // to the directory of the selected tree node.
            DataObject d = (System.Windows.Forms.DataObject)e.Data;
            ucServerExplorerTreeNode tn = (ucServerExplorerTreeNode)tvServerDirectories.SelectedNode;

            //Dateien zum upload verarbeiten
            TransferFileList fileList = new TransferFileList();

            TransferFile tf;
            foreach (string file in d.GetFileDropList())
            {
                tf = new TransferFile(file);
                // As for uploads from the dialog, files without a TransferFile name are left out,
                // and an empty result only shows a notice.
                if (tf._Name != null)
                {
                    fileList.Add(tf.Clone());
                }
            }

            //not datein
            if (fileList.Count == 0)
            {
                Nucleus.Core.Show_Information("Es wurden keine Dateien für den Upload gefunden.", "Keine Daten vorhanden.");
                return;
            }

            string tempPath = null;
            if (tn.DirectoryPath != ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath)
            {
                tempPath = ((ucServerExplorerTreeNode)tvServerDirectories.Nodes[0]).DirectoryPath + Path.DirectorySeparatorChar + tn.DirectoryPath;
            }
            else
            {
                tempPath = tn.DirectoryPath;
            }

            //öffne Filetransfer zum hochladen der Datein.
            frmFileTransfer ft = new frmFileTransfer(fileList, this, Convert.ToString((int)Server.Directory) + "_" + tempPath, true);
            ft.TopLevel = false;
            ft.TopMost = false;
            ft.Parent = spc_Server.Panel2;
            ft.Dock = DockStyle.Fill;
            label2.Visible = false;
            lvServerFiles.Visible = false;
            tvServerDirectories.Enabled = false;
            lvDirectories.Enabled = false;
            btn_Close.Enabled = false;
            ft.Show();
        }

        /// <summary>
        /// Filetransfer wurde geschlossen.
        /// </summary>
        /// <param name="info"></param>
        internal void FileTranferClosed(params object[] info)
        {
            // The call may come from another thread; it is then replayed on the UI thread, with
            // info wrapped in an array so it arrives as the same params array.
            if (this.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                FileTranferClosedCallback d = new FileTranferClosedCallback(FileTranferClosed);
                this.Invoke(d, new object[] { info });
            }
            else
            {
                try
                {
                    // info[0] must be the frmFileTransfer that finished; a missing or different
                    // object makes ft null, the access throws and the catch skips both events
                    // while the UI is still restored.
                    frmFileTransfer ft = info[0] as frmFileTransfer;

                    //für OnUpload Event
                    if (ft.IsUpload)
                    {
                        //wenn das Uploadevent aufgerufen wird
                        if (OnUploadReady != null)
                        {
                            // Upload and download listeners receive the transferred files from
                            // ft.Files; with no listener nothing is raised.
                            OnUploadReady(ft.Files);
                        }

                    }
                    else //für OnDownload Event
                    {
                        //wenn das Downloadevent aufgerufen wird
                        if (OnDownloadReady != null)
                        {
                            OnDownloadReady(ft.Files);
                        }
                    }
                }
                catch { }

                // These lines undo what the transfer handlers disabled or hid before showing the
                // transfer form.
                label2.Visible = true;
                lvServerFiles.Visible = true;
                lvServerFiles.Enabled = true;
                tvServerDirectories.Enabled = true;
                lvDirectories.Enabled = true;
                // The file list is reloaded for the current node so uploaded or removed files show
                // up.
                tvServerDirectories_AfterSelect(this, new TreeViewEventArgs(tvServerDirectories.SelectedNode));
                btn_Close.Enabled = true;

                //Garbage kollektieren.
                GC.WaitForPendingFinalizers();
                // Pending finalizers are waited for first, then a full collection is forced.
                GC.Collect();

                //Öffne Dateien wenn angegeben.
                if (_viewFileList != null)
                {
                    foreach (TransferFile tf in _viewFileList)
                    {
                        // Each file is started by its name under the application's temp folder,
                        // where ts_SF_Open_Click sent the download.
                        Process p = new Process();
                        p.StartInfo.FileName = Core.ApplicationPath + System.IO.Path.DirectorySeparatorChar + "temp" + System.IO.Path.DirectorySeparatorChar + tf._Name;
                        p.Start();
                    }
                }

                // Cleared so that a later plain download does not open these files again.
                _viewFileList = null;
            }
        }

        /// <summary>
        /// Schließen-Button wurde angeklickt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Close_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from disposing, including a null service, is swallowed so the
                // parent form still closes.
                _webService.Dispose();
            }
            catch { }

            // Without a _Parent form the button does nothing more; the designer also hides the
            // panel holding it.
            if (_parent != null)
            {
                _parent.Close();
            }
        }

        /// <summary>
        /// Aktuelles Directory neu laden und dieses im Baum selektieren.
        /// </summary>
        /// <param name="nodeToSelect"></param>
        private void RefreshAndSelectTreeNode(ucServerExplorerTreeNode nodeToSelect)
        {
            // Passing the current share index twice makes LoadData reselect that share, which
            // rebuilds the tree through lvDirectories_SelectedIndexChanged; a share must be
            // selected, or SelectedItems[0] throws.
            LoadData(lvDirectories.SelectedItems[0].Index, lvDirectories.SelectedItems[0].Index);

            // Nodes are matched by DirectoryPath only, so nodeToSelect may belong to the tree that
            // was just discarded.
            foreach (ucServerExplorerTreeNode tn in tvServerDirectories.Nodes)
            {
                if (tn.DirectoryPath == nodeToSelect.DirectoryPath)
                {
                    tvServerDirectories.SelectedNode = tn;
                }
                else if (tn.Nodes.Count > 0)
                {
                    // The loop stops once a descendant matches, and the top node is then expanded
                    // as well.
                    if (SelectTreeNode(tn, nodeToSelect))
                    {
                        tn.Expand();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Selektiert den Baumknoten searchNode in den unter-Knoten des parentNode, rekursiv.
        /// </summary>
        /// <param name="parentNode">Eltern-Knoten</param>
        /// <param name="searchNode">Zu suchender Knoten.</param>
        /// <returns>ein Knoten gefunden und es wurde durchgeführt.</returns>
        private bool SelectTreeNode(ucServerExplorerTreeNode parentNode, ucServerExplorerTreeNode searchNode)
        {
            // Depth-first search; on the way back each ancestor is expanded so the found node is
            // visible.
            foreach (ucServerExplorerTreeNode tn in parentNode.Nodes)
            {
                if (tn.DirectoryPath == searchNode.DirectoryPath)
                {
                    tvServerDirectories.SelectedNode = tn;
                    tn.Expand();

                    return true;
                }
                else if (tn.Nodes.Count > 0)
                {
                    if (SelectTreeNode(tn, searchNode))
                    {
                        tn.Expand();

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Node wurde angeklickt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvServerDirectories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only non-left clicks are handled, so a right click moves the selection to the node
            // the context menu will act on.
            if (e.Button != MouseButtons.Left)
            {
                tvServerDirectories.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// Kontextmenü wird angezeigt. Aktivitäten automatisch deaktivieren.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmenu_ServerFiles_Opening(object sender, CancelEventArgs e)
        {
            // The menu follows whichever view has focus; if neither has it, the state from the
            // last Enter handler is kept.
            if (tvServerDirectories.Focused)
            {
                if (tvServerDirectories.SelectedNode == null)
                {
                    e.Cancel = true;
                    return;
                }

                // Create, delete and rename follow the write right of the whole share, checked
                // once per item.
                ts_SF_CreateDirectory.Visible = CanWriteActiveShare();
                // The root node is the share itself and is never offered for delete or rename.
                if (tvServerDirectories.SelectedNode == tvServerDirectories.Nodes[0])
                {
                    ts_SF_Delete.Visible = false;
                    ts_SF_Rename.Visible = false;
                }
                else
                {
                    ts_SF_Delete.Visible = CanWriteActiveShare();
                    ts_SF_Rename.Visible = CanWriteActiveShare();
                }
                // Download is hidden for directories here, though tvServerDirectories_Enter showed
                // it.
                ts_SF_Download.Visible = false;
            }
            else if (lvServerFiles.Focused)
            {
                // With no files selected, every file action and creating a directory are hidden;
                // upload, view and refresh keep their earlier state.
                if (lvServerFiles.SelectedItems.Count == 0)
                {
                    ts_SF_Download.Visible = false;
                    ts_SF_Open.Visible = false;
                    ts_SF_Delete.Visible = false;
                    ts_SF_CreateDirectory.Visible = false;
                    ts_SF_Rename.Visible = false;
                    ts_SF_Sepperator1.Visible = false;
                    ts_SF_Sepperator3.Visible = false;
                    ts_SF_Settings.Visible = false;
                }
                else
                {
                    ts_SF_Download.Visible = true;
                    ts_SF_Open.Visible = true;
                    ts_SF_Delete.Visible = CanWriteActiveShare();
                    // Creating a directory is never offered from the file list.
                    ts_SF_CreateDirectory.Visible = false;
                    ts_SF_Rename.Visible = CanWriteActiveShare();
                    ts_SF_Sepperator1.Visible = true;
                    ts_SF_Sepperator3.Visible = true;
                    ts_SF_Settings.Visible = true;
                }
            }
        }
    }
}
