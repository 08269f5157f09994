/*
 * Shows and drives a chunked file transfer between the local machine and a server folder, in
 * either the upload or the download direction. When the form loads, it fills the list box with the
 * queued names and works out the total number of chunks; for downloads it first asks the server
 * for each file's size. It then sets the overall progress bar to that count and starts a
 * TransferThread that is handed this form. The upload and download loops each take the first list
 * entry, send or fetch it chunk by chunk through the Nucleus FileTransfer classes, and remove that
 * entry afterwards, so the list box doubles as the work queue. Their UI updates go through
 * Invoke-marshalling helpers that find controls by name, and at the end each loop clears the
 * server request it set, notifies the parent and OnClosed, closes the form and stops the thread.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Opus;
using LORDELIX.Opus.Nucleus;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer {
    /// <summary>
    /// A borderless form whose transfer ends with a FormClose call; before that close, the parent's
    /// FileTranferClosed and the OnClosed event are both raised so hosts can drop their reference.
    /// </summary>
    public class frmFileTransfer : Form {

        public delegate void OnClosedDelegate(frmFileTransfer obj);
        /// <summary>
        /// Raised when loading fails (before any thread starts, and without closing the form) and
        /// again when an upload or download loop finishes; every raise checks for null subscribers
        /// first.
        /// </summary>
        public event OnClosedDelegate OnClosed;

        #region Members
        /// <summary>
        /// May be null; every call to FileTranferClosed is guarded by a null check.
        /// </summary>
        private ucServerExplorer _parent;
        /// <summary>
        /// Reset to null before each file, then replaced by the result of every chunk call and
        /// passed into the next one, so it carries per-file transfer state from chunk to chunk.
        /// </summary>
        private LORDELIX.Opus.Nucleus.FileTransfer.FileTransferInfo _transferInfo;
        /// <summary>
        /// Set from Core.WebService during a download load; each transfer method disposes any
        /// previous instance and fetches a fresh one before sending requests.
        /// </summary>
        private LORDELIX.Opus.Nucleus.WebService.Service _webService;
        /// <summary>
        /// Created only when loading found no error, so the transfer methods' final Stop call
        /// assumes Load succeeded.
        /// </summary>
        private TransferThread _tTransfer;

        /// <summary>
        /// The server folder. Uploads send it whole with every chunk, but the rename and move
        /// requests use Substring(2), so it must be at least two characters long.
        /// </summary>
        private string _transferPath;
        private string _downloadPath;
        private bool _fUpload;

        /// <summary>
        /// The initializer is replaced by the constructor argument. Downloads look files up by
        /// list-box name, and uploads use it to find an optional server-side target name.
        /// </summary>
        private TransferFileList _files = new TransferFileList();
        private bool _showToolTip = true;

        private bool _deleteFile = false;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar pbState_All;
        private System.Windows.Forms.Label lblState_All;
        private System.Windows.Forms.ProgressBar pbState_File;
        private System.Windows.Forms.Label lblState_File;
        private System.Windows.Forms.ListBox lvData;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        #endregion

        #region Constructor && Destructor
        /// <summary>
        /// Only the first element of downloadPath is used; any extras are ignored. With none given,
        /// downloads go to the application path plus the separator plus "download", for example
        /// C:\App + \ + download.
        /// </summary>
        public frmFileTransfer(TransferFileList files, ucServerExplorer parent, string transferPath, bool upload, params string[] downloadPath) {
            InitializeComponent();
            _files = files;
            _parent = parent;
            _transferPath = transferPath;

            if (downloadPath.Length > 0) {
                _downloadPath = downloadPath[0];
            } else {
                _downloadPath = Core.ApplicationPath + System.IO.Path.DirectorySeparatorChar + "download";
            }

            _fUpload = upload;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties and Events
        /// <summary>
        /// Shows or hides the header label above the file list.
        /// </summary>
        public bool Visible_Header {
            get {
                return label1.Visible;
            }
            set {
                label1.Visible = value;
            }
        }

        /// <summary>
        /// Shows or hides the list box, which still serves as the transfer queue while hidden.
        /// </summary>
        public bool Visible_FileList {
            get {
                return lvData.Visible;
            }
            set {
                lvData.Visible = value;
            }
        }

        public bool ShowToolTip {
            get {
                return _showToolTip;
            }
            set {
                _showToolTip = value;
            }
        }

        public bool DeleteFile {
            get {
                return _deleteFile;
            }
            set {
                _deleteFile = value;
            }
        }

        public bool IsUpload {
            get {
                return _fUpload;
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when the list is null or empty; otherwise it returns
        /// the _Name of each entry in list order.
        /// </summary>
        public string[] Files {
            get {
                if (_files == null || _files.Count == 0) {
                    return null;
                }

                string[] tmp = new string[_files.Count];
                for (int i = 0; i < _files.Count; i++) {
                    tmp[i] = _files[i]._Name;
                }
                return tmp;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Prepares the form for one direction and computes the overall progress maximum as a chunk
        /// count, not a byte count. Any server failure while a download is being prepared notifies
        /// the parent and OnClosed and leaves the thread unstarted.
        /// </summary>
        private void frmUpload_Load(object sender, EventArgs e) {
            bool fError = false;
            lblState_All.Text = Core.GetLoadedText(lblState_All.Tag.ToString());
            long iBytesToTransfer = 0;

            if (_fUpload) {
                // Upload

                label1.Text = Core.GetLoadedText(label1.Tag.ToString());

                foreach (TransferFile tf in _files) {
                    lvData.Items.Add(tf._Name);
                    // _Size divided by Core.UploadBytes is integer division, so Truncate has
                    // nothing left to cut; a remainder adds one more chunk. Example: 2500 bytes
                    // with a 1000-byte chunk gives 2, and the 500 left over makes 3.
                    iBytesToTransfer += (long)(Math.Truncate((double)(tf._Size / Core.UploadBytes)));
                    if (tf._Size % Core.UploadBytes != 0) {
                        iBytesToTransfer++;
                    }
                }
            } else {
                // Download
                label1.Text = Core.GetLoadedText("filetodownload_t");
                DataSet ds = new DataSet();

                // ermittle Dateigrößen
                string[] sa = new string[_files.Count + 2];
                // Slots 0 and 1 carry the request code and the server folder, and every later slot
                // holds one file, using its server name when set and its display name otherwise.
                sa[0] = "9";
                sa[1] = _transferPath;

                int i = 2;

                foreach (TransferFile tf in _files) {
                    lvData.Items.Add(tf._Name);
                    if (tf._ServerFileName != null) {
                        sa[i] = tf._ServerFileName;
                    } else {
                        sa[i] = tf._Name;
                    }

                    i++;
                }

                _webService = Core.WebService;
                // Builds a ServerInformation Get request for the current user from the array above
                // and sends it in a single call.
                string sInfo = Nucleus.Coding.Request.Make(Core.UserIdentity.ToString(), Nucleus.Core.Request.MainType.ServerInformation.ToString(), Nucleus.Core.Request.Type.Get.ToString(), sa);
                object oTemp = _webService.CallService(Nucleus.WebService.ServiceMethods.ServerInformation,
                    new object[] { sInfo });

                // No response: both listeners are told the transfer is closed and fError blocks
                // the thread from starting, but the form itself is not closed here.
                if (oTemp == null) {
                    if (_parent != null) {
                        _parent.FileTranferClosed(new object[] { this });
                    }
                    if (OnClosed != null) {
                        OnClosed(this);
                    }

                    fError = true;
                }

                if (!fError) {
                    // Serverinhalt gefunden
                    StringReader sReader = new StringReader(Nucleus.Coding.Compress.DeCompressData(oTemp.ToString()));
                    ds.ReadXml(sReader);
                    sReader.Close();

                    if (ds.Tables[0].TableName == "Error") {
                        System.Windows.Forms.MessageBox.Show(ds.Tables[0].Rows[0]["Exception"] + Environment.NewLine, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        if (_parent != null) {
                            _parent.FileTranferClosed(new object[] { this });
                        }
                        if (OnClosed != null) {
                            OnClosed(this);
                        }

                        fError = true;
                    }
                }

                if (!fError) {
                    foreach (TransferFile tf in _files) {
                        DataRow[] dra;

                        if (tf._ServerFileName != null) {
                            // Single quotes are doubled because DataTable.Select uses string
                            // literals in quotes; a name such as O'Neil becomes name='O''Neil'
                            // rather than breaking the filter.
                            dra = ds.Tables[0].Select("name='" + tf._ServerFileName.Replace("'", "''") + "'");
                        } else {
                            dra = ds.Tables[0].Select("name='" + (tf._Name ?? string.Empty).Replace("'", "''") + "'");
                        }

                        // A file missing from the server listing keeps its earlier _Size and adds
                        // no chunks to the overall total.
                        if (dra != null && dra.Length != 0) {
                            tf._Size = Convert.ToInt64(dra[0]["size"]);
                            iBytesToTransfer += (long)(Math.Truncate((double)(tf._Size / Core.UploadBytes)));
                            if (tf._Size % Core.UploadBytes != 0) {
                                iBytesToTransfer++;
                            }
                        }
                    }
                }
            }

            // Prüfung, ob der Upload/ Download ohne Fehler gestartet werden kann
            if (!fError) {
                pbState_All.Minimum = 0;
                // The maximum equals the sum of every file's chunk count; each transferred chunk
                // later steps this bar by one.
                pbState_All.Maximum = (int)iBytesToTransfer;

                _tTransfer = new TransferThread(this);
                _tTransfer._IsBackgroundThread = false;
                _tTransfer._Identifier = "tTransfer";
                _tTransfer._SleepTime = 150000;

                _tTransfer.Start();
            }
        }

        /// <summary>
        /// Each helper in this group follows one pattern: called from a non-UI thread, it
        /// re-invokes itself on the UI thread; otherwise info[0] names the target control.
        /// Controls.Find searches recursively because all controls sit inside tableLayoutPanel1,
        /// not directly on the form.
        /// </summary>
        public void ProgressBar_Step(params object[] info) {
            if (InvokeRequired) {
                ProgressbarStepCallback sec = new ProgressbarStepCallback(ProgressBar_Step);
                // info is wrapped in a new array so Invoke passes it as the delegate's single
                // params argument instead of spreading its elements as separate arguments.
                Invoke(sec, new object[] { info });
            } else {
                if (info.Length < 1)
                    return;

                Control[] control = Controls.Find(info[0].ToString(), true);
                if (control.Length > 0)
                    (control[0] as ProgressBar).PerformStep();
            }
        }

        /// <summary>
        /// Expects the control name and a new maximum; calls with fewer than two values do nothing.
        /// </summary>
        public void ProgressBar_Set(params object[] info) {
            if (InvokeRequired) {
                ProgressbarSetCallback sec = new ProgressbarSetCallback(ProgressBar_Set);
                Invoke(sec, new object[] { info });
            } else {
                if (info.Length < 2)
                    return;

                Control[] control = Controls.Find(info[0].ToString(), true);
                if (control.Length > 0) {
                    (control[0] as ProgressBar).Maximum = Convert.ToInt32(info[1]);
                }
            }
        }

        /// <summary>
        /// Sets the minimum to zero and the maximum to info[1]; the bar's current Value is not
        /// touched here.
        /// </summary>
        public void ProgressBar_Reset(params object[] info) {
            if (InvokeRequired) {
                ProgressbarResetCallback sec = new ProgressbarResetCallback(ProgressBar_Reset);
                Invoke(sec, new object[] { info });
            } else {
                if (info.Length < 2)
                    return;

                Control[] control = Controls.Find(info[0].ToString(), true);
                if (control.Length > 0) {
                    (control[0] as ProgressBar).Minimum = 0;
                    (control[0] as ProgressBar).Maximum = Convert.ToInt32(info[1]);
                }
            }
        }

        /// <summary>
        /// Expects the label name and the text; info[1] is converted with ToString, so any object
        /// can be passed.
        /// </summary>
        public void SetLabelText(params object[] info) {
            if (InvokeRequired) {
                SetLabelTextCallback sec = new SetLabelTextCallback(SetLabelText);
                Invoke(sec, new object[] { info });
            } else {
                if (info.Length < 2)
                    return;

                Control[] control = Controls.Find(info[0].ToString(), true);
                if (control.Length > 0) {
                    (control[0] as Label).Text = info[1].ToString();
                }
            }
        }

        /// <summary>
        /// info[1] goes through Convert.ToBoolean, so either a bool or a "True"/"False" string
        /// works.
        /// </summary>
        public void EnableControl(params object[] info) {
            if (InvokeRequired) {
                EnableControlCallback sec = new EnableControlCallback(EnableControl);
                Invoke(sec, new object[] { info });
            } else {
                if (info.Length < 2)
                    return;

                Control[] control = Controls.Find(info[0].ToString(), true);
                if (control.Length > 0) {
                    (control[0]).Enabled = Convert.ToBoolean(info[1]);
                }
            }
        }

        /// <summary>
        /// If marshalling to the UI thread throws, it falls back to closing directly and swallows
        /// any further error, so the end of a transfer loop is not stopped by a failed close.
        /// </summary>
        public void FormClose(params object[] info) {
            if (InvokeRequired) {
                try {
                    FormCloseCallback fcc = new FormCloseCallback(FormClose);
                    Invoke(fcc, new object[] { info });
                }
                catch { try { Close(); } catch { } }
            } else {
                Close();
            }
        }

        /// <summary>
        /// The transfer loops always remove index 0; that removal is what advances their while
        /// loops.
        /// </summary>
        public void RemoveListBoxEntry(params object[] info) {
            if (InvokeRequired) {
                RemoveListBoxEntryCallback sec = new RemoveListBoxEntryCallback(RemoveListBoxEntry);
                Invoke(sec, new object[] { info });
            } else {
                if (info.Length < 2)
                    return;

                Control[] control = Controls.Find(info[0].ToString(), true);
                if (control.Length > 0) {
                    (control[0] as ListBox).Items.RemoveAt(Convert.ToInt32(info[1]));
                }
            }
        }

        /// <summary>
        /// Ruft den Upload, als auch den Download auf
        /// </summary>
        public void StartTransfer() {
            // Chooses the direction fixed at construction; both paths run the whole queue and
            // close the form when done.
            if (_fUpload) {
                StartUpload();
            } else {
                StartDownload();
            }
        }

        /// <summary>
        /// Uploads every queued local file under a unique GUID-prefixed temporary name, then sends
        /// two ServerInformation requests per file (the second one naming a target file) before
        /// taking the next entry. A failing file sets fError and the loop moves on.
        /// </summary>
        private void StartUpload() {
            if (_webService != null) {
                _webService.Dispose();
            }
            _webService = Core.WebService;


            /* Bezeichne den Server als nicht verfügbar für Anfragen von anderen Usern */
            string s = Nucleus.Coding.Request.Make(Core.UserIdentity,
                Nucleus.Core.Request.MainType.Request.ToString(),
                Nucleus.Core.Request.Type.Set.ToString(),
                new string[] { Nucleus.Core.CurrentAction.Action.Untrusted.ToString() });
            // The response to this request is not checked. The user-state check on the server is
            // switched off for the whole loop and switched back on afterwards.
            _webService.CallService(Nucleus.WebService.ServiceMethods.Request, new object[] { s });

            Core.CheckUserStateOnServer = false;

            string sFileName = null;
            long lFileByteSize = 0;
            int iChunkCount = 0;
            bool fChunkRest = false;
            int iLastChunkSize = 0;

            System.IO.FileStream fsUpload = null;
            byte[] bData = null;

            // Chunk request layout: [0] server folder, [1] temporary transfer name, [2] one-based
            // chunk number and [3] the string "False"; slot 2 is rewritten for each chunk.
            string[] sa = new string[4];
            LORDELIX.Opus.Nucleus.FileTransfer.Upload ftU = new LORDELIX.Opus.Nucleus.FileTransfer.Upload(Core.WebService);

            Exception exError = null;
            string sFileTransferName = null;
            object oInfo = null;
            bool fError = false;

            /* Starte Upload */
            while (lvData.Items.Count > 0) {
                try {
                    // List-box entries are full local paths. Since the finally block removes entry
                    // 0 even on failure, a bad file cannot stall the loop.
                    sFileName = lvData.Items[0].ToString();
                    SetLabelText(lblState_File.Name, Core.GetLoadedText("file") + " " + sFileName);
                    _transferInfo = null;

                    // Ermittle Dateilänge
                    System.IO.FileInfo fiTemp = new System.IO.FileInfo(sFileName);
                    lFileByteSize = fiTemp.Length;

                    // Upload auf Chunks ermitteln
                    iChunkCount = (int)(Math.Truncate((double)(lFileByteSize / Core.UploadBytes)));
                    fChunkRest = false;
                    if (lFileByteSize % Core.UploadBytes != 0) {
                        fChunkRest = true;
                        iLastChunkSize = Convert.ToInt32(lFileByteSize % Core.UploadBytes);
                        iChunkCount++;
                    }

                    // Setze ProgressBar
                    ProgressBar_Reset(pbState_File.Name, iChunkCount);

                    // Info(Uploadpfad, Name, Chunk, Löschvorgang nach Beenden des Uploads), 
                    sFileTransferName = Guid.NewGuid().ToString() + "_" + System.IO.Path.GetFileName(sFileName);
                    // The GUID prefix gives each upload a distinct name on the server, such as a
                    // random GUID followed by "_report.txt".
                    sa[0] = _transferPath;
                    sa[1] = sFileTransferName;
                    sa[3] = (false).ToString();

                    // Starte Upload
                    fsUpload = new System.IO.FileStream(sFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);

                    // Chunks are sent in order from 1; every one is read sequentially from the
                    // open stream.
                    for (int x = 1; x <= iChunkCount; x++) {
                        sa[2] = x.ToString();

                        // Every chunk except the last is a full buffer. The last one is the
                        // remainder size when there is one, and a full buffer when the file size
                        // is an exact multiple of the chunk size.
                        if (x != iChunkCount) {
                            bData = new byte[Core.UploadBytes];
                            fsUpload.Read(bData, 0, Core.UploadBytes);
                            // The previous _transferInfo goes back in with each chunk, and the
                            // returned value replaces it.
                            _transferInfo = ftU.UploadFile(Core.UserIdentity, _transferInfo, sa, bData, ref exError);

                        } else if (x == iChunkCount && fChunkRest) {
                            bData = new byte[iLastChunkSize];
                            fsUpload.Read(bData, 0, iLastChunkSize);
                            _transferInfo = ftU.UploadFile(Core.UserIdentity, _transferInfo, sa, bData, ref exError);

                        } else {
                            bData = new byte[Core.UploadBytes];

                            fsUpload.Read(bData, 0, Core.UploadBytes);
                            _transferInfo = ftU.UploadFile(Core.UserIdentity, _transferInfo, sa, bData, ref exError);
                        }

                        // ProgressBars setzen
                        ProgressBar_Step(pbState_File.Name);
                        // Both bars are stepped after each chunk, before the result is checked, so
                        // a failed chunk still advances them.
                        ProgressBar_Step(pbState_All.Name);

                        // Three checks follow: an exception reported through exError, a null
                        // result, and an error code other than Ok. Each one shows a tooltip when
                        // tooltips are enabled, sets fError and throws a bare Exception only to
                        // jump to the catch block.
                        if (exError != null) {
                            if (_showToolTip) {
                                Core.ShowToolTip(3, "Fehler beim Upload", "Beim Upload der Datei " + sFileName + " ist ein Fehler aufgetreten: " + Environment.NewLine + exError.Message);
                            }
                            fError = true;
                            throw new Exception();
                        } else {
                            if (_transferInfo == null) {
                                if (_showToolTip) {
                                    Core.ShowToolTip(3, "Fehler beim Upload", "Beim Upload der Datei " + sFileName + " ist ein Fehler aufgetreten.");
                                }
                                fError = true;
                                throw new Exception();
                            }
                        }

                        if (_transferInfo._Error != Nucleus.FileTransfer.Errors.Codes.Ok) {
                            if (_showToolTip) {
                                Core.ShowToolTip(3, "Fehler beim Upload", "Beim Upload der Datei " + sFileName + " ist ein Fehler aufgetreten:"
                                    + Environment.NewLine + Core.GetLoadedText(_transferInfo._Error.ToString()));
                            }
                            fError = true;
                            throw new Exception();
                        }
                    }


                    // renew directory and rename file
                    string[] saInfo = new string[3];
                    // Rename request layout: a request code, the folder with its first two
                    // characters dropped, and the local file name. A null reply aborts this file
                    // through the catch block.
                    saInfo[0] = "3";
                    saInfo[1] = _transferPath.Substring(2);
                    saInfo[2] = System.IO.Path.GetFileName(sFileName);

                    s = Nucleus.Coding.Request.Make(Core.UserIdentity, 
                        Nucleus.Core.Request.MainType.ServerInformation.ToString(), 
                        Nucleus.Core.Request.Type.Get.ToString(), saInfo);
                    oInfo = _webService.CallService(Nucleus.WebService.ServiceMethods.ServerInformation, new object[] { s });
                    if (oInfo == null) {
                        if (_showToolTip) {
                            Core.ShowToolTip(3, "Fehler beim Upload", "Beim Upload der Datei " + sFileName + " ist ein Fehler aufgetreten:"
                                + Environment.NewLine + "Die Datei konnte nicht umbenannt werden.");
                        }
                        fError = true;

                        throw new Exception();
                    } else {
                        // A decompressed reply equal to "True" means success. Any other reply is
                        // parsed as XML, and only a first table named "Error" counts as a failure.
                        if (Nucleus.Coding.Compress.DeCompressData(oInfo.ToString()) != true.ToString()) {
                            StringReader sr = new StringReader(Nucleus.Coding.Compress.DeCompressData(oInfo.ToString()));
                            DataSet ds = new DataSet();
                            ds.ReadXml(sr);
                            sr.Close();
                            sr = null;

                            if (ds.Tables[0].TableName == "Error") {
                                if (_showToolTip) {
                                    Core.ShowToolTip(3, "Fehler beim Upload", "Beim Upload der Datei " + sFileName + " ist ein Fehler aufgetreten:"
                                        + Environment.NewLine + ds.Tables[0].Rows[0]["Exception"].ToString());
                                }
                                fError = true;

                                throw new Exception();
                            }
                        }
                    }

                    // verschiebe Datei
                    saInfo = new string[4];
                    // Move request layout: a request code, the trimmed folder, the GUID-prefixed
                    // transfer name, and in slot 3 the target file name.
                    saInfo[0] = "4";
                    saInfo[1] = _transferPath.Substring(2);
                    saInfo[2] = sFileTransferName; // Namen der Datei auf Server neu, ggf. braucht sie nicht umbenennt werden (von Upload) Problem durch Bilder in CD Oberflächen
                                                   // Clienten, welche die Namensgebung benötigen

                    string sAGName = null;
                    // The first entry whose _Name equals the full local path decides the name: its
                    // _ServerFileName if set, otherwise the local file name.
                    foreach (TransferFile tf in _files) {
                        if (tf._Name == sFileName) {
                            if (tf._ServerFileName == null) {
                                break;
                            }

                            sAGName = tf._ServerFileName;
                            break;
                        }
                    }

                    if (sAGName != null) {
                        saInfo[3] = sAGName;
                    } else {
                        saInfo[3] = System.IO.Path.GetFileName(sFileName);
                    }

                    s = Nucleus.Coding.Request.Make(Core.UserIdentity,
                        Nucleus.Core.Request.MainType.ServerInformation.ToString(),
                        Nucleus.Core.Request.Type.Get.ToString(), saInfo);

                    oInfo = _webService.CallService(Nucleus.WebService.ServiceMethods.ServerInformation, new object[] { s });
                    // Unlike the rename step, a failure here sets fError without throwing, so the
                    // file is finished normally and the finally block still runs.
                    if (oInfo == null) {
                        if (_showToolTip) {
                            Core.ShowToolTip(3, "Fehler beim Upload", "Beim Upload der Datei " + sFileName + " ist ein Fehler aufgetreten:"
                                + Environment.NewLine + "Die Datei konnte nicht umbenannt werden.");
                        }
                        fError = true;
                    } else {
                        if (Nucleus.Coding.Compress.DeCompressData(oInfo.ToString()) != true.ToString()) {
                            StringReader sr = new StringReader(Nucleus.Coding.Compress.DeCompressData(oInfo.ToString()));
                            DataSet ds = new DataSet();
                            ds.ReadXml(sr);
                            sr.Close();
                            sr = null;

                            if (ds.Tables[0].TableName == "Error") {
                                if (_showToolTip) {
                                    Core.ShowToolTip(3, "Fehler beim Upload", "Beim Upload der Datei " + sFileName + " ist ein Fehler aufgetreten:"
                                        + Environment.NewLine + ds.Tables[0].Rows[0]["Exception"].ToString());
                                }
                                fError = true;
                            }
                        }
                    }
                    

                } catch { 
                    // Catches the deliberate bare exceptions as well as any I/O or service error,
                    // so one failing file never ends the loop.
                    fError = true;
                } finally {
                    // Runs whether the file succeeded or failed: it removes the queue head and
                    // closes the source stream, ignoring errors while closing.
                    RemoveListBoxEntry(lvData.Name, 0);

                    if (fsUpload != null) { 
                        try { 
                            fsUpload.Close(); 
                            fsUpload = null;
                        }
                        catch { } 
                    }
                }
            }

            /* Bezeichne den Server wieder als verfügbar für Anfragen von anderen Usern */
            s = Nucleus.Coding.Request.Make(Core.UserIdentity,
                Nucleus.Core.Request.MainType.Request.ToString(),
                Nucleus.Core.Request.Type.Unset.ToString(),
                new string[] { Nucleus.Core.CurrentAction.Action.Untrusted.ToString() });
            // Clears the same Untrusted request set before the loop; like the Set call, its
            // response is not checked.
            _webService.CallService(Nucleus.WebService.ServiceMethods.Request, new object[] { s });

            Core.CheckUserStateOnServer = true;

            /* Informiere den Anwender, dass der Upload beendet wurde */
            if (_showToolTip && !fError) {
                Core.ShowToolTip(1, "Upload beendet", "Der Upload der Dateien wurde abgeschlossen.");
            }
            // Finishing order: notify the parent and OnClosed, dispose the web service and
            // uploader, close the form, then stop the thread.
            if (_parent != null) {
                _parent.FileTranferClosed(new object[] { this });
            }
            if (OnClosed != null) {
                OnClosed(this);
            }

            _webService.Dispose();
            ftU.Dispose();
            FormClose();

            _tTransfer.Stop();
        }

        /// <summary>
        /// Mirrors the upload loop, but marks the Stream action, uses the server-reported _Size
        /// only for the per-file progress bar, and takes the real number of chunks from the
        /// server's first reply.
        /// </summary>
        private void StartDownload() {
            if (_webService != null) {
                _webService.Dispose();
            }
            _webService = Core.WebService;

            /* Bezeichne den Server als nicht verfügbar für Anfragen von anderen Usern */
            string s = Nucleus.Coding.Request.Make(Core.UserIdentity,
                Nucleus.Core.Request.MainType.Request.ToString(),
                Nucleus.Core.Request.Type.Set.ToString(),
                new string[] { Nucleus.Core.CurrentAction.Action.Stream.ToString() });
            _webService.CallService(Nucleus.WebService.ServiceMethods.Request, new object[] { s });

            Core.CheckUserStateOnServer = false;

            string sFileName = null;
            int iChunkCount = 0;
            System.IO.FileStream fsStream = null;

            string[] sa = new string[3];
            LORDELIX.Opus.Nucleus.FileTransfer.Download ftD = new LORDELIX.Opus.Nucleus.FileTransfer.Download(Core.WebService);

            Exception exError = null;
            TransferFile tfFile = null;
            bool fError = false;

            // Starte Download
            while (lvData.Items.Count > 0) {
                try {
                    sFileName = lvData.Items[0].ToString();
                    // Looks up the queued name in _files; an unknown name throws straight into the
                    // catch block, which sets fError and drops the entry.
                    tfFile = _files.GetTransferFile(sFileName);

                    if(tfFile == null) {
                        throw new Exception();
                    }

                    SetLabelText(lblState_File.Name, Core.GetLoadedText("file") + " " + sFileName);
                    _transferInfo = null;

                    // Ermittle Anzahl der Chunks
                    iChunkCount = (int)(Math.Truncate((double)(tfFile._Size / Core.UploadBytes)));
                    if (tfFile._Size % Core.UploadBytes != 0) {
                        iChunkCount++;
                    }

                    // Setze ProgressBar
                    ProgressBar_Reset(pbState_File.Name, iChunkCount);

                    // Sende FileTransferInfo
                    sa[0] = Convert.ToString(4) + "_" + _transferPath;
                    // Together with the "4_"-prefixed folder in slot 0, this sets the server name
                    // (or display name when none is set) and chunk number 1 for the first request.
                    sa[1] = tfFile._ServerFileName != null ? tfFile._ServerFileName : tfFile._Name;
                    sa[2] = "1";

                    // Starte Download
                    _transferInfo = ftD.DownloadComponent(Core.UserIdentity, _transferInfo, sa, ref exError);

                    if (exError != null) {
                        if (_showToolTip) {
                            Core.ShowToolTip(3, "Fehler beim Download", "Beim Download der Datei " + tfFile + " ist ein Fehler aufgetreten: " + Environment.NewLine + exError.Message);
                        }
                        throw new Exception();
                    } else {
                        if (_transferInfo == null) {
                            if (_showToolTip) {
                                Core.ShowToolTip(3, "Fehler beim Download", "Beim Download der Datei " + tfFile + " ist ein Fehler aufgetreten.");
                            }
                            throw new Exception();
                        }
                    }

                    if (_transferInfo._Error != Nucleus.FileTransfer.Errors.Codes.Ok) {
                        if (_showToolTip) {
                            Core.ShowToolTip(3, "Fehler beim Download", "Beim Download der Datei " + tfFile + " ist ein Fehler aufgetreten: " + Environment.NewLine
                                + Core.GetLoadedText(_transferInfo._Error.ToString()));
                        }
                        throw new Exception();
                    }

                    // Speichere Datei im Client Verzeichnis
                    fsStream = new FileStream(_downloadPath + System.IO.Path.DirectorySeparatorChar + tfFile._Name, FileMode.Create, FileAccess.Write);
                    // FileMode.Create makes or truncates the local file named after _Name, not the
                    // server name; FileStream throws if _downloadPath does not exist, and the
                    // catch block then marks the error.
                    fsStream.Write(_transferInfo._Bytes, 0, _transferInfo._Bytes.Length);

                    ProgressBar_Step(pbState_File.Name);
                    ProgressBar_Step(pbState_All.Name);

                    // The chunks after the first are requested from 2 up to _Chunks. The loop
                    // bound is re-read from the latest _transferInfo on each pass.
                    if (_transferInfo._Chunk < _transferInfo._Chunks) {
                        for (int i = 2; i <= _transferInfo._Chunks; i++) {
                            sa[2] = i.ToString();

                            _transferInfo = ftD.DownloadComponent(Core.UserIdentity, _transferInfo, sa, ref exError);

                            if (exError != null) {
                                if (_showToolTip) {
                                    Core.ShowToolTip(3, "Fehler beim Download", "Beim Download der Datei " + tfFile + " ist ein Fehler aufgetreten: " + Environment.NewLine + exError.Message);
                                }
                                throw new Exception();
                            } else {
                                if (_transferInfo == null) {
                                    if (_showToolTip) {
                                        Core.ShowToolTip(3, "Fehler beim Download", "Beim Download der Datei " + tfFile + " ist ein Fehler aufgetreten.");
                                    }
                                    throw new Exception();
                                }
                            }

                            if (_transferInfo._Error != Nucleus.FileTransfer.Errors.Codes.Ok) {
                                if (_showToolTip) {
                                    Core.ShowToolTip(3, "Fehler beim Download", "Beim Download der Datei " + tfFile + " ist ein Fehler aufgetreten: " + Environment.NewLine
                                        + Core.GetLoadedText(_transferInfo._Error.ToString()));
                                }
                                throw new Exception();
                            }

                            // Chunks are appended in request order, so the file is assembled
                            // sequentially.
                            fsStream.Write(_transferInfo._Bytes, 0, _transferInfo._Bytes.Length);

                            ProgressBar_Step(pbState_File.Name);
                            ProgressBar_Step(pbState_All.Name);
                        }
                    }

                    // Setting the stream to null stops the finally block from closing it a second
                    // time; after a failure, the finally block closes it and leaves the file
                    // written so far in place.
                    fsStream.Close();
                    fsStream = null;
                } catch {
                    fError = true;
                } finally {
                    RemoveListBoxEntry(lvData.Name, 0);

                    if (fsStream != null) {
                        try {
                            fsStream.Close();
                            fsStream = null;
                        } catch { }
                    }
                }

            }

            /* Bezeichne den Server wieder als verfügbar für Anfragen von anderen Usern */
            s = Nucleus.Coding.Request.Make(Core.UserIdentity,
                Nucleus.Core.Request.MainType.Request.ToString(),
                Nucleus.Core.Request.Type.Unset.ToString(),
                new string[] { Nucleus.Core.CurrentAction.Action.Stream.ToString() });
            // Clears the Stream request set at the start of the download, then re-enables the
            // user-state check.
            _webService.CallService(Nucleus.WebService.ServiceMethods.Request, new object[] { s });

            Core.CheckUserStateOnServer = true;

            /* Informiere den Anwender, dass der Download beendet wurde */
            if (_showToolTip && !fError) {
                Core.ShowToolTip(1, "Download beendet", "Der Download der Dateien wurde abgeschlossen.");
            }
            if (_parent != null) {
                _parent.FileTranferClosed(new object[] { this });
            }
            if (OnClosed != null) {
                OnClosed(this);
            }

            _webService.Dispose();
            ftD.Dispose();
            FormClose();

            _tTransfer.Stop();
        }
        #endregion

        #region Layout
        /// <summary>
        /// Designer layout. Label Tag values hold text keys that loading resolves through
        /// Core.GetLoadedText: label1's key serves uploads only, and downloads use a fixed key. The
        /// Load handler is wired here.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.pbState_All = new System.Windows.Forms.ProgressBar();
            this.lblState_All = new System.Windows.Forms.Label();
            this.pbState_File = new System.Windows.Forms.ProgressBar();
            this.lblState_File = new System.Windows.Forms.Label();
            this.lvData = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(393, 23);
            this.label1.TabIndex = 1;
            this.label1.Tag = "filestoupload_t";
            this.label1.Text = "Hochzuladene Daten";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbState_All
            // 
            this.pbState_All.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbState_All.Location = new System.Drawing.Point(3, 237);
            this.pbState_All.Name = "pbState_All";
            this.pbState_All.Size = new System.Drawing.Size(393, 23);
            this.pbState_All.Step = 1;
            this.pbState_All.TabIndex = 4;
            // 
            // lblState_All
            // 
            this.lblState_All.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblState_All.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblState_All.Location = new System.Drawing.Point(3, 221);
            this.lblState_All.Name = "lblState_All";
            this.lblState_All.Size = new System.Drawing.Size(393, 13);
            this.lblState_All.TabIndex = 6;
            this.lblState_All.Tag = "state";
            this.lblState_All.Text = "Status:";
            // 
            // pbState_File
            // 
            this.pbState_File.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbState_File.Location = new System.Drawing.Point(3, 195);
            this.pbState_File.Name = "pbState_File";
            this.pbState_File.Size = new System.Drawing.Size(393, 23);
            this.pbState_File.Step = 1;
            this.pbState_File.TabIndex = 5;
            // 
            // lblState_File
            // 
            this.lblState_File.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblState_File.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblState_File.Location = new System.Drawing.Point(3, 179);
            this.lblState_File.Name = "lblState_File";
            this.lblState_File.Size = new System.Drawing.Size(393, 13);
            this.lblState_File.TabIndex = 8;
            this.lblState_File.Tag = "file";
            this.lblState_File.Text = "Datei:";
            // 
            // lvData
            // 
            this.lvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvData.FormattingEnabled = true;
            this.lvData.Location = new System.Drawing.Point(3, 26);
            this.lvData.Name = "lvData";
            this.lvData.Size = new System.Drawing.Size(393, 147);
            this.lvData.TabIndex = 9;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pbState_File, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.pbState_All, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblState_All, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblState_File, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lvData, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(399, 263);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // frmFileTransfer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 263);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmFileTransfer";
            this.Text = "frmUpload";
            this.Load += new System.EventHandler(this.frmUpload_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Delegate
        /// <summary>
        /// Each delegate takes params object[] to match the signature of the helper it re-invokes
        /// through Control.Invoke.
        /// </summary>
        private delegate void ProgressbarResetCallback(params object[] o);
        private delegate void ProgressbarSetCallback(params object[] o);
        private delegate void ProgressbarStepCallback(params object[] o);
        private delegate void SetLabelTextCallback(params object[] o);

        private delegate void EnableControlCallback(params object[] o);
        private delegate void FormCloseCallback(params object[] o);

        private delegate void RemoveListBoxEntryCallback(params object[] o);
        #endregion
    }
}
