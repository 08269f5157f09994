/*
 * Lets a logged-in dealer pick a distribution, version and license, then downloads the matching
 * component packages into a new timestamped update folder and can launch setup afterwards. Loading
 * runs on a BackgroundWorker that fetches the distribution catalogue and the
 * alternative-distribution settings before the lookups are bound. A download runs on a second
 * worker: Download_ReadData fetches component lists into _downloadData, Download_Prepare reuses
 * checksum-identical files from earlier update folders, and Download_PrepareQueue orders the queue
 * for a web-service or HTTP downloader. Control files, setup.ini and a ticket follow. The flag
 * _cancelDownload is polled between steps and by the downloader, and UI changes from workers go
 * through Invoke-based helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Win32;
using Lordelix.Weltanix.Updater.Tools;
using LORDELIX.Opus;
using LORDELIX.Opus.Minor.Forms.Controls;
using static LORDELIX.Opus.Nucleus.Coding;
using LORDELIX.Opus.Nucleus.Tools;
using LORDELIX.Opus.Nucleus.WebService;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using DevExpress.XtraEditors.Repository;
using LORDELIX.AutoLogin;
using LORDELIX.DHTable;
using LORDELIX.Extensions;
using CRC32 = LORDELIX.Weltanix.Base.Quadladug.CRC32;
using Lordelix.Weltanix.Updater.Download;
using ComponentTypes = LORDELIX.Opus.Nucleus.Core.ComponentTypes;
using Config = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;
using MainType = LORDELIX.Opus.Nucleus.Core.Request.MainType;
using Request = LORDELIX.Opus.Nucleus.Core.Request;

namespace Lordelix.Weltanix.Updater.UI
{
    public partial class ucDownload : UserControl
    {
        /// <summary>
        /// Manufacturer and role pairs collected in two places: in Download_Prepare when a
        /// configuration package is found locally, and in Download_PrepareQueue when one is queued
        /// for download. Entries are only ever added in this control.
        /// </summary>
        private readonly RoleManufacturerList rmList = new RoleManufacturerList();
        /// <summary>
        /// Result of the load-time dealer version check. Table 0 lists distributions (name,
        /// dstrang, endcustomer), table 1 their versions keyed by guid, table 2 the manufacturers
        /// per version, tables 4 and 5 each hold one flag value read into _isAdm and _pm2009, and
        /// table 6 maps versions to manufacturer ids for GetManufacturer.
        /// </summary>
        private DataSet _distributionData;
        /// <summary>
        /// Result of the download-time version check. As read below, tables 0 to 5 hold the
        /// component rows per kind, 9 size totals, 10 the version numbers, 12 a checksum row per
        /// component guid, 13 extra customer files, 18 semi-global components, 19 setup data and 20
        /// the table copied into _varField.
        /// </summary>
        private DataSet _downloadData;
        private DataTable _varField;
        /// <summary>
        /// Registry rows of the chosen distribution, filled in Download_ReadData and handed to
        /// SetupInformation.Write; an empty table stands in when that query failed.
        /// </summary>
        private DataTable _dtRegistryValues;
        /// <summary>
        /// Copy of _distributionData table 2. Filtered by version it lists the manufacturers shown
        /// in VersionChanged, and filtered by manufacturer it supplies the target directory, which
        /// wins over key_intern wherever it is non-empty.
        /// </summary>
        private DataTable _dtManufacturer;
        /// <summary>
        /// Read from the selected distribution's endcustomer column (true only for 1) and passed on
        /// to opus_dversion.dht and setup.ini.
        /// </summary>
        private bool _isEndCustomerVersion;
        /// <summary>
        /// Besides its server meaning, _isAdm shifts the request indexes in Download_ReadData and
        /// is the only path into the semi-global customer table generation; for other users that
        /// part is skipped.
        /// </summary>
        private bool _isAdm;
        private bool _pm2009;
        /// <summary>
        /// Stays false while the load worker binds the lookups, so EditValue changes made during
        /// binding don't start version or manufacturer refreshes; BwLoadData_RunWorkerCompleted
        /// sets it and then runs those refreshes itself.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Written on the UI thread by the cancel button and read from worker threads. Long-running
        /// steps check it and return early without resetting the UI; BWDownloadComplete then does
        /// the cleanup.
        /// </summary>
        private bool _cancelDownload;
        private bool _queuedDownload;
        private string _sLicense = "";
        /// <summary>
        /// The download folder known after queue preparation, kept so a cancelled run can delete
        /// its partial files in BWDownloadComplete. Null until Download_Prepare has returned.
        /// </summary>
        private string _lastUpdateDir;
        /// <summary>
        /// Set by the first ShowData so the TO_DELETE filter, the name sort and the default
        /// selection are applied on the first load only.
        /// </summary>
        private bool _lDdlistManuLoaded;
        /// <summary>
        /// Maps each generated customer-table zip in the temp folder to the manufacturer folder it
        /// belongs to. The keys become copy jobs in Download_PrepareQueue, and their temp folders
        /// are deleted by Download_Begin after the downloader has run.
        /// </summary>
        private readonly Dictionary<string, string> _additionalControlTables = new Dictionary<string, string>();
        /// <summary>
        /// Filled by the load worker from two server queries. When the customer is flagged and the
        /// id exists in table 0, ShowData preselects that distribution; -1 means no id was read.
        /// </summary>
        private bool _becomesAlternativeDistribution;
        private int _alternativeDistributionId = -1;

        public ucDownload()
        {
            InitializeComponent();
            // Overrides the designer's black background so the parent's background shows through.
            BackColor = Color.Transparent;
            // Texts are localised and the top row is then re-laid out, because the label widths
            // depend on the translated texts.
            SetLanguageTexts();
        }

        internal event Delegate_OnUserLoggedOff OnUserLoggedOff;
        /// <summary>
        /// Raised with true when Download_Begin starts and with false after the download worker
        /// ends. btnDownload_Click does nothing while no handler is attached, so the host has to
        /// subscribe before downloads can start.
        /// </summary>
        internal event Delegate_OnUserIsDownloading OnUserIsDownloading;
        /// <summary>
        /// Receives the final per-download folder, raised only after control files and the ticket
        /// were produced and the downloader reported no error.
        /// </summary>
        internal event Delegate_OnDownloadCompleted OnDownloadCompleted;
        /// <summary>
        /// Raised from StartSetup on the UI thread, and only when the install-after-download
        /// checkbox is ticked.
        /// </summary>
        internal event Delegate_OnStartSetup OnStartSetup;

        internal bool CancelDownload
        {
            set { _cancelDownload = true; }
            get { return _cancelDownload; }
        }

        internal bool QueuedDownload
        {
            get { return _queuedDownload; }
            set { _queuedDownload = false; }
        }

        private void ucDownload_Load(object sender, EventArgs e)
        {
            // Shows "Last, First", or only the first name when no last name is stored, appended to
            // the localised label text.
            var sName = string.IsNullOrEmpty(Core.UserIdentity._Nachname)
                ? Core.UserIdentity._Vorname
                : string.Format("{0}, {1}", Core.UserIdentity._Nachname, Core.UserIdentity._Vorname);
            lblLoginUser.Text += " " + sName;
            // The log-off button follows the label, whose width has grown with the name, with a
            // 5-pixel gap.
            btnLogOff.Left = lblLoginUser.Left + lblLoginUser.Width + 5;
            ucDownload_Resize(this, new EventArgs());
            // The selection row stays hidden until loading is finished;
            // BwLoadData_RunWorkerCompleted shows it again.
            ShowControls(false);

            LoadData();
        }

        private void btnLogOff_Click(object sender, EventArgs e)
        {
            var autoLoginFilePath = Login.GetAutologinFile("WeltanixUpdaterAL.config", false);
            if (autoLoginFilePath != null)
            {
                File.Delete(autoLoginFilePath);
            }

            Cursor = Cursors.WaitCursor;
            // The server is told about the log-off before the identity is cleared, because the
            // request uses it; handlers of OnUserLoggedOff therefore see a null Core.UserIdentity.
            Core.Response_Get(Core.UserIdentity.UserIdentity, false, MainType.Type_Licensee, Request.Type.Licensee_LogOff);
            Core.UserIdentity = null;
            if (OnUserLoggedOff != null)
                OnUserLoggedOff(this);
            Cursor = Cursors.Default;
        }

        private void btnOwnData_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Modal dialog; the wait cursor set before it stays until the dialog is closed.
            using (var frm = new frmOwnData())
            {
                frm.ShowDialog();
            }
            Cursor = Cursors.Default;
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // Without an OnUserIsDownloading subscriber the click is ignored and nothing is reset.
            if (OnUserIsDownloading == null)
                return;

            // Both bars are reset to 0 of 100 and the three texts cleared before a new run,
            // whether it starts now or later.
            SetText(lblFileCurrentValue, "");
            SetProgressMax(pbcFileCurrent, 100);
            SetProgressMax(pbcFiles, 100);
            SetText(lblFileCurrent, "");
            SetText(lblFiles, "");
            SetText(lblFileCurrentValue, "");

            // A flag left from a previous cancel must not stop this run, so it is cleared before
            // anything starts.
            _cancelDownload = false;
            // Scheduling applies only while the date editor is enabled, which follows its
            // checkbox, and the chosen time is still in the future; a time already past starts the
            // download at once.
            if (dteActivateDownloadOnTime.Enabled && dteActivateDownloadOnTime.DateTime > DateTime.Now)
            {
                btnDownload.Enabled = false;
                _queuedDownload = true;
                var timeLeftUntilDownload = dteActivateDownloadOnTime.DateTime - DateTime.Now;
                // Task.Delay continues on a thread-pool thread, so StartDownload and later the
                // completion handler run off the UI thread; BWDownload_RunWorkerCompleted marshals
                // back with Invoke for that reason.
                System.Threading.Tasks.Task.Delay(timeLeftUntilDownload).ContinueWith((t) => {
                    StartDownload();
                });
                string text = Config.LanguageTexts.GetText("download_scheduled");
                // The remaining TimeSpan is shown without its fraction of a second, e.g.
                // 02:15:30.1234567 is split at the first dot and becomes 02:15:30.
                MessageBox.Show(text + timeLeftUntilDownload.ToString().Split('.')[0]);
                return;
            }
            StartDownload();
        }

        private void StartDownload()
        {
            // The scheduled state ends here, both for a direct start and for one reached after the
            // delay.
            _queuedDownload = false;
            using (var bw = new BackgroundWorker())
            {
                // BWDownload_DoWork runs the whole download on the worker thread; clean-up and the
                // end signal are handled in BWDownload_RunWorkerCompleted.
                bw.DoWork += BWDownload_DoWork;
                bw.WorkerSupportsCancellation = true;
                bw.RunWorkerCompleted += BWDownload_RunWorkerCompleted;
                bw.RunWorkerAsync();
            }
        }

        private void btnCancelDownload_Click(object sender, EventArgs e)
        {
            // Only flags are set here. The worker notices at its next check, and the downloader
            // sees it through Download_OnGetCancelDownload.
            _cancelDownload = true;
            _queuedDownload = false;
            // VersionChanged clears pnlVersionInfo including the abort panel, so it is re-added
            // before being shown across the whole area.
            pnlVersionInfo.Controls.Clear();
            pnlVersionInfo.Controls.Add(pnlAbortDownload);

            ucCancelDownload.Visible = true;
            pnlAbortDownload.Visible = true;
            pnlAbortDownload.Dock = DockStyle.Fill;
        }

        private void leDistribution_EditValueChanged(object sender, EventArgs e)
        {
            // Changes during loading are ignored; BwLoadData_RunWorkerCompleted makes the same two
            // calls once binding is done.
            if (!_initialized)
                return;

            // End-customer flag first, then the version list, whose newly selected value raises
            // leVersion_EditValueChanged and so VersionChanged.
            CheckEndCustomerVersion();
            ShowDistributionVersions();
        }

        private void leVersion_EditValueChanged(object sender, EventArgs e)
        {
            if (!_initialized)
                return;

            VersionChanged();
        }

        private void ucDownload_Resize(object sender, EventArgs e)
        {
            // Keeps the cancel button aligned to the right edge of the download panel; also called
            // when that panel is shown.
            btnCancelDownload.Left = pnlDownload.Width - btnCancelDownload.Width;
        }


        private void LoadData()
        {
            // Overlay that covers the control while data loads; RemoveWait finds it again by its
            // name.
            var ctrlWait = new ucWait();
            ctrlWait.Name = "__WAIT__";
            Controls.Add(ctrlWait);
            ctrlWait.Dock = DockStyle.Fill;
            ctrlWait.BringToFront();
            using (var bw = new BackgroundWorker())
            {
                bw.RunWorkerCompleted += BwLoadData_RunWorkerCompleted;
                bw.DoWork += BwLoadData_DoWork;
                bw.WorkerSupportsCancellation = true;
                bw.RunWorkerAsync();
            }
        }

        private void BwLoadData_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; UI updates happen through ShowData's Invoke. The
            // alternative-distribution state is reset so a reload doesn't reuse the previous
            // choice.
            _initialized = false;
            _becomesAlternativeDistribution = false;
            _alternativeDistributionId = -1;

            // Parameters of the load-time dealer version check: first value False, then the
            // customer number and fixed placeholders. Download_ReadData sends the same request
            // with True and the version data.
            var param = new string[]
                            {false.ToString(), Core.Kdnr_dh.ToString(), "", "0", "0", "0"};
            var response = Core.Response_Get(Core.UserIdentity.UserIdentity, true, MainType.Type_Dealer_Function,
                                             Request.Type.Dealer_Function_DealerVersionCheck, param);
            // Without a response the controls are disabled and ShowData is skipped; the completed
            // handler still runs afterwards.
            if (response == null)
            {
                EnableControls(false);
                return;
            }

            _distributionData = Response.Get_DataSet(response);

            var communicator = new Communication(Core.UserIdentity.UserIdentity);
            // The configured timeout is in minutes and converted to milliseconds, e.g. 5 becomes
            // 300000.
            communicator.WebService = new Service(Config.ProxyInformation.GenerateProxy(), (Config.ServiceInformation._timeout * 60) * 1000);
            communicator.WebService.Initialize(Config.ServiceInformation._url, Config.ServiceInformation._name);
            communicator.UseDhNi = true;

            // Batch of two queries: index 0 reads the customer's alternativeDistribution flag,
            // index 1 the alternative distribution id stored on the global distribution strand.
            ServerRequest request = communicator.CreateServerRequest(true);

            //== Retrieve alternative distribution ==
            RequestObject rObj = request.CreateRequestObject("select alternativeDistribution from tbCustomerDelivery where kdnr_dh = @customer", false);
            rObj.AddSQLParameter("@customer", System.Data.DbType.Int32, Core.Kdnr_dh);
            request.AddRequestObject(rObj);
            rObj = request.CreateRequestObject("select alternativeDistribution from tbDistributionsstrang where [global] = 1", false);
            request.AddRequestObject(rObj);
            // Exceptions of the call are swallowed; the per-object error check below decides
            // whether the results are used.
            try
            {
                request = communicator.Response_Get(request);
            }
            catch (Exception) { }
            // If either query reports an error, both fields keep their reset values false and -1.
            bool bContainsError = false;
            foreach (RequestObject r in request.RequestObjects)
            {
                if (r.HasError)
                {
                    bContainsError = true;
                    break;
                }
            }
            if (!bContainsError)
            {
                bool becomesAlternative = false;
                int alternDistribId = -1;
                // Each value is parsed on its own, so a missing row or a non-numeric value keeps
                // only that default; the flag counts as set only when it equals 1.
                try
                {
                    becomesAlternative = Convert.ToInt32(request.RequestObjects[0].Result.Tables[0].Rows[0]["alternativeDistribution"]) == 1 ? true : false;
                }
                catch { }
                try
                {
                    alternDistribId = Convert.ToInt32(request.RequestObjects[1].Result.Tables[0].Rows[0]["alternativeDistribution"]);
                }
                catch { }
                _becomesAlternativeDistribution = becomesAlternative;
                _alternativeDistributionId = alternDistribId;
            }
            //========================================

            ShowData();
        }

        private void BwLoadData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // From here on lookup changes trigger refreshes.
            _initialized = true;

            var dtLicense = new DataTable();
            dtLicense.Columns.Add("id");
            dtLicense.Columns.Add("value");
            if (Core.UserIdentity != null)
            {
                DataRow drLicense;
                // License options depend on the user's home-version right: 1 offers only id 4, 2
                // offers id 0 then 4, any other value only id 0. The selected id is later passed
                // to RetrieveOpusDealerInfo.
                switch (Core.UserIdentity._CanDownload_Weltanix_Homeversion)
                {
                    case 1: //Only Home-Version
                        drLicense = dtLicense.NewRow();
                        drLicense["id"] = "4";
                        drLicense["value"] = Config.LanguageTexts.GetText("customerhomelicense_t");
                        dtLicense.Rows.Add(drLicense);
                        break;

                    case 2:
                        drLicense = dtLicense.NewRow();
                        drLicense["id"] = "0";
                        drLicense["value"] = Config.LanguageTexts.GetText("customerstandardlicense_t");
                        dtLicense.Rows.Add(drLicense);

                        drLicense = dtLicense.NewRow();
                        drLicense["id"] = "4";
                        drLicense["value"] = Config.LanguageTexts.GetText("customerhomelicense_t");
                        dtLicense.Rows.Add(drLicense);

                        break;

                    default:
                        drLicense = dtLicense.NewRow();
                        drLicense["id"] = "0";
                        drLicense["value"] = Config.LanguageTexts.GetText("customerstandardlicense_t");
                        dtLicense.Rows.Add(drLicense);
                        break;
                }

                leLicense.Properties.ShowFooter = false;
                leLicense.Properties.ShowHeader = false;

                leLicense.Properties.DisplayMember = "value";
                leLicense.Properties.ValueMember = "id";
                // Drop-down height is the row count capped at 7, e.g. 2 rows give 2, 9 rows give
                // 7.
                if (dtLicense.Rows.Count < 7)
                    leLicense.Properties.DropDownRows = dtLicense.Rows.Count;
                else leLicense.Properties.DropDownRows = 7;
                // The display column is added once, so repeated loads don't duplicate it.
                if (leLicense.Properties.Columns.Count == 0)
                    leLicense.Properties.Columns.Add(new LookUpColumnInfo("value"));
                leLicense.Properties.DataSource = dtLicense;
                // The first option is preselected, which raises leLicense_EditValueChanged and
                // with it the home-version hint.
                leLicense.EditValue = dtLicense.Rows[0]["id"];
            }

            // Needed here because the EditValueChanged events raised inside ShowData were ignored
            // while _initialized was false.
            CheckEndCustomerVersion();
            ShowDistributionVersions();
            RemoveWait();
            ShowControls(true);
            showHomeVersionReminderYN();
        }

        private void ShowData()
        {
            // Called from the load worker, so it marshals itself to the UI thread.
            if (InvokeRequired)
            {
                Invoke(new Delegate_InvokeMethod(ShowData));
                return;
            }

            bool didSelect = false;

            leDistribution.Properties.DisplayMember = "name";
            leDistribution.Properties.ValueMember = "dstrang";
            if (leDistribution.Properties.Columns.Count == 0)
                leDistribution.Properties.Columns.Add(new LookUpColumnInfo("name"));
            
            leDistribution.Properties.ShowFooter = false;
            leDistribution.Properties.ShowHeader = false;
            // Bound to the full table first; on the first load it is rebound below to a filtered,
            // sorted copy, on later loads it stays unfiltered.
            leDistribution.Properties.DataSource = _distributionData.Tables[0];

            if (!_lDdlistManuLoaded)
            {
                _lDdlistManuLoaded = true;
                _distributionData.Tables[0].CaseSensitive = false;
                var dv = _distributionData.Tables[0].DefaultView;
                // With CaseSensitive off, names starting with TO_DELETE in any case are hidden;
                // the rest is sorted by name.
                dv.RowFilter = "name not like 'TO_DELETE*'"; //Hide Distributions whose name starts with TO_DELETE
                dv.Sort = "name asc";
                DataTable distrVisible = dv.ToTable();
                leDistribution.Properties.DataSource = distrVisible;
                // The value 41 is preselected on the first load; the alternative distribution
                // below can replace it.
                leDistribution.EditValue = 41;
                didSelect = true;
            }
            // The row count comes from the unfiltered table and is capped at 7.
            if (_distributionData.Tables[0].Rows.Count < 7)
                leDistribution.Properties.DropDownRows = _distributionData.Tables[0].Rows.Count;
            else leDistribution.Properties.DropDownRows = 7;
            
            // The alternative distribution wins only if the customer is flagged and its id exists
            // among the unfiltered rows of table 0.
            if ((_becomesAlternativeDistribution) && (_distributionData.Tables[0].Select(string.Format("dstrang = {0}", _alternativeDistributionId)).Length > 0))
            {
                leDistribution.EditValue = _alternativeDistributionId;
                didSelect = true;
            }
            // On later loads without an alternative the first row of table 0 is selected.
            if (!didSelect)
                leDistribution.EditValue = _distributionData.Tables[0].Rows[0]["dstrang"];

            // Tables 2, 4 and 5 feed the manufacturer list and the adm and pm2009 flags; each flag
            // is true only for the value 1.
            _dtManufacturer = _distributionData.Tables[2].Copy();
            _isAdm = (Convert.ToInt32(_distributionData.Tables[4].Rows[0][0]) == 1 ? true : false);
            _pm2009 = (Convert.ToInt32(_distributionData.Tables[5].Rows[0][0]) == 1 ? true : false);
        }

        private void RemoveWait()
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_InvokeMethod(RemoveWait));
                return;
            }

            // Recursive search for the overlay by name; nothing is removed if it is already gone.
            var objs = Controls.Find("__WAIT__", true);
            if (objs.Length > 0)
                Controls.Remove(objs[0]);
            // The white separator lines appear once data is shown.
            pnlWhite1.Visible = true;
            pnlWhite2.Visible = true;
            pnlWhite3.Visible = true;
        }

        private void CheckEndCustomerVersion()
        {
            try
            {
                // Looks up the selected dstrang in the table the lookup is bound to and reads
                // endcustomer. If no row matches, the flag keeps its previous value; any
                // conversion error resets it to false.
                int val = Convert.ToInt32(leDistribution.EditValue);
                DataRow[] drows = ((DataTable)leDistribution.Properties.DataSource).Select("dstrang = " + val);
                int currentEndCustomer = 0;
                if (drows.Length > 0)
                {
                    currentEndCustomer = Convert.ToInt32(drows[0]["endcustomer"]);
                    _isEndCustomerVersion = (currentEndCustomer == 1 ? true : false);
                }
            }
            catch { _isEndCustomerVersion = false; }
        }

        private void ShowDistributionVersions()
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_InvokeMethod(ShowDistributionVersions));
                return;
            }
            // Errors, such as missing data after a failed load, are swallowed and leave the
            // previous version list in place.
            try
            {
                // Versions of the selected distribution are the rows of table 1 whose guid equals
                // the selected dstrang.
                DataRow[] selects = _distributionData.Tables[1].Select("guid = " + leDistribution.EditValue);
                if ((selects != null) && (selects.Length > 0))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("dversionstring");
                    dt.Columns.Add("dversion");

                    for (int n = 0; n < selects.Length; n++)
                    {
                        DataRow newRow = dt.NewRow();

                        // Versions not marked is_freed = 1 stay selectable but are shown in
                        // brackets, e.g. 5.2 becomes " -- (5.2) --".
                        if (selects[n]["is_freed"] != null && selects[n]["is_freed"].ToString() == "1")
                            newRow["dversionstring"] = selects[n]["dversionstring"];
                        else
                            newRow["dversionstring"] = " -- (" + selects[n]["dversionstring"] + ") --";

                        newRow["dversion"] = selects[n]["dversion"];
                        dt.Rows.Add(newRow);
                    }

                    leVersion.Properties.DisplayMember = "dversionstring";
                    leVersion.Properties.ValueMember = "dversion";
                    if (leVersion.Properties.Columns.Count == 0)
                        leVersion.Properties.Columns.Add(new LookUpColumnInfo("dversionstring"));
                    leVersion.Properties.ShowFooter = false;
                    leVersion.Properties.ShowHeader = false;
                    if (dt.Rows.Count < 7)
                        leVersion.Properties.DropDownRows = dt.Rows.Count;
                    else leVersion.Properties.DropDownRows = 7;
                    leVersion.Properties.DataSource = dt;
                    // Selecting the first version raises leVersion_EditValueChanged, which
                    // refreshes the manufacturer panel once initialised.
                    leVersion.EditValue = dt.Rows[0]["dversion"];
                }
            }
            catch { }
        }

        private void VersionChanged()
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_InvokeMethod(VersionChanged));
                return;
            }
            // Removes the previous labels and also pnlAbortDownload, which btnCancelDownload_Click
            // adds back when needed.
            pnlVersionInfo.Controls.Clear();

            // Manufacturers of the selected version that are assigned to the dealer, taken from
            // the load-time copy.
            var drs = _dtManufacturer.Select("dversion = " + leVersion.EditValue + " AND IsAssignedToDealer = 1");
            // With fewer than two matching rows the download button is disabled and an error
            // shown; a later version with enough rows re-enables it at the end of this method.
            if (drs.Length <= 1)
            {
                var t = Config.LanguageTexts.GetText("no_Manufacturer_released");
                var t1 = Config.LanguageTexts.GetText("error");
                btnDownload.Enabled = false;
                MessageBox.Show(t, t1, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string mnames = null;
            string vsnames = null;
            string versions = null;

            // Builds three newline-separated columns in parallel, one line per manufacturer; the
            // version line joins hv, nv and rv, e.g. 5, 2 and 13 give 5.2.13.
            foreach (DataRow dr in drs)
            {
                mnames += dr["mName"] + Environment.NewLine;
                vsnames += dr["vsName"] + Environment.NewLine;
                versions += string.Format("{0}.{1}.{2}{3}", dr["hv"], dr["nv"], dr["rv"], Environment.NewLine);
            }

            // All three labels dock left, and the last added docks first, so lblM (names) ends up
            // leftmost, then lblVs, then lblV.
            var lblV = new Label();
            lblV.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblV.BackColor = System.Drawing.Color.Transparent;
            lblV.ForeColor = System.Drawing.Color.White;
            lblV.Text = versions;
            lblV.Dock = DockStyle.Left;
            lblV.Margin = new Padding(0);
            lblV.Name = "lblV";
            lblV.AutoSize = true;

            pnlVersionInfo.Controls.Add(lblV);

            var lblVs = new Label();
            lblVs.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblVs.BackColor = System.Drawing.Color.Transparent;
            lblVs.ForeColor = System.Drawing.Color.White;
            lblVs.Text = vsnames;
            lblVs.Dock = DockStyle.Left;
            lblVs.Margin = new Padding(0);
            lblVs.Name = "lblVS";
            lblVs.AutoSize = true;
            pnlVersionInfo.Controls.Add(lblVs);

            var lblM = new Label();
            lblM.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblM.BackColor = System.Drawing.Color.Transparent;
            lblM.ForeColor = System.Drawing.Color.White;
            lblM.Text = mnames;
            lblM.Dock = DockStyle.Left;
            lblM.Margin = new Padding(0);
            lblM.Name = "lblM";
            lblM.AutoSize = true;
            pnlVersionInfo.Controls.Add(lblM);

            // A borderless transparent panel as tall as the names label, placed at the top-left
            // without docking and sent behind the labels.
            var lPanelHeight = new XtraPanel();
            lPanelHeight.Height = lblM.PreferredHeight;
            var lmpanelHeight = lPanelHeight;
            lmpanelHeight.Appearance.BackColor = System.Drawing.Color.Transparent;
            lmpanelHeight.BorderStyle = BorderStyle.None;
            pnlVersionInfo.Controls.Add(lmpanelHeight);
            lmpanelHeight.Location = new Point(0, 0);
            lmpanelHeight.SendToBack();
            
            btnDownload.Enabled = true;
        }

        private void BWDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            // Both calls marshal to the UI thread before the work starts.
            EnableControls(false);
            ShowDownloadControls(true);
            try
            {
                Download_Begin();
            }
            catch (System.UnauthorizedAccessException ue)
            {
                // Access denial leads to a question whether to restart elevated. On OK a new
                // elevated process is started and Environment.Exit ends this one, so the finally
                // block below does not run in that case.
                string title = Config.LanguageTexts.GetText("question_t", "Question");
                string txt1 = Config.LanguageTexts.GetText("fp.Updater.StartAsAdministator", "Do you want to start the updater as administrator?");
                string txt = ue.Message + Environment.NewLine + Environment.NewLine + txt1;
                DialogResult dr = Core.ShowQuestion(title, txt);
                if (dr == DialogResult.OK)
                {
                    RunElevated(Application.ExecutablePath);
                    System.Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                // Other errors are traced with their stack trace under ERR116 and shown to the
                // user; the download then simply ends.
                string s = string.Format("ERR116 {0}{1}", ex.Message, ex.StackTrace);
                Core._Trace.Information(s);
                MessageBox.Show(ex.Message, "Err116", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // After success, error or a declined elevation the server timer is restarted and
                // the host told the download ended; BWDownloadComplete sends both again.
                Core._Trace.Information("Resuming server timer");
                if (Core.UserIdentity != null)
                {
                    Core.Response_Get(Core.UserIdentity.UserIdentity, false, MainType.Type_Licensee,
                                      Request.Type.Licensee_RestartTimer);
                }

                if (OnUserIsDownloading != null)
                    OnUserIsDownloading(false);
            }
        }

        private void RunElevated(string fileName)
        {
            var processInfo = new ProcessStartInfo();
            // The runas verb requests elevation through UAC; if the user declines, Process.Start
            // throws Win32Exception, which is ignored.
            processInfo.Verb = "runas";
            processInfo.FileName = fileName;
            processInfo.Arguments = "-username:" + Core.UserIdentity._Onlinename + " -password:" + Core.Password;
            try
            {
                System.Diagnostics.Process.Start(processInfo);
            }
            catch (Win32Exception)
            {
                //Do nothing. Probably the user canceled the UAC window
            }
        }

        private void BWDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completion can arrive on a thread-pool thread when the download was scheduled, so it
            // is forwarded to the UI thread.
            if (InvokeRequired)
            {
                Invoke(new Delegate_InvokeMethod(BWDownloadComplete));
                return;
            }
            BWDownloadComplete();
        }

        private void BWDownloadComplete()
        {
            // Cleanup after a cancel happens here because the worker returns early without
            // resetting bars, texts or controls.
            if (_cancelDownload)
            {
                // Rebuilds the manufacturer list, which also removes the abort panel from
                // pnlVersionInfo before it is hidden.
                VersionChanged();

                ucCancelDownload.Visible = false;
                pnlAbortDownload.Visible = false;
                pnlAbortDownload.Dock = DockStyle.None;
                // Deletes the partial per-download folder. A null path, or one ending in "updates"
                // in any case, which is what remains when the run stopped before the subfolder was
                // set, is kept.
                if (!string.IsNullOrEmpty(_lastUpdateDir) && !_lastUpdateDir.ToLower().EndsWith("updates"))
                {
                    try
                    {
                        System.IO.Directory.Delete(_lastUpdateDir, true);
                    }
                    catch (System.Exception ex)
                    {
                        string s = string.Format("ERR12 {0}{1}", ex.Message, ex.StackTrace);
                        Core._Trace.Information(s);
                        MessageBox.Show(ex.Message, "Err12");
                    }
                }
                SetProgressMax(pbcFileCurrent, 100);
                SetProgressMax(pbcFiles, 100);
                SetText(lblFileCurrent, "");
                // Leaves "Preparing..." in the files label for the next run.
                SetText(lblFiles, Config.LanguageTexts.GetText("prepare", "Preparing..."));
                SetText(lblFileCurrentValue, "");
                ShowDownloadControls(false);
                EnableControls(true);
            }

            try
            {
                // Asks the server to restart its timer; failures, including a cleared identity,
                // are ignored.
                Core._Trace.Information("Resuming server timer");
                Core.Response_Get(Core.UserIdentity.UserIdentity, false, MainType.Type_Licensee,
                                  Request.Type.Licensee_RestartTimer);
            }
            catch { }

            if (OnUserIsDownloading != null)
                OnUserIsDownloading(false);
        }

        private void Download_Begin()
        {
            if (OnUserIsDownloading != null)
                OnUserIsDownloading(true);
            // Starts as the base folder; Download_Prepare changes it through ref to the new
            // per-download subfolder.
            var updateDir = Config.GetUpdatesDirectory();
            // Temp staging folder FP_Updater under the TEMP environment variable, passed by ref to
            // the queue builder and the downloader.
            var tempName = string.Format("{0}{1}FP_Updater", Environment.GetEnvironmentVariable("temp"),
                                         Path.DirectorySeparatorChar);
            // Per-run state is cleared so a cancel handler or a second run doesn't see the
            // previous folder, data or generated zips.
            _lastUpdateDir = null;
            _downloadData = null;
            _additionalControlTables.Clear();
            Download_ReadData();
            if (_cancelDownload)
                return;
            // Null data means the version check failed or was cancelled; in the failure case
            // Download_ReadData has already reset the UI.
            if (_downloadData == null)
                return;

            // Returns null when cancelled, which the flag check below catches before the queue is
            // used.
            var queue = Download_Prepare(ref updateDir, ref tempName);
            _lastUpdateDir = updateDir;

            if (_cancelDownload)
                return;

            cIDownload download;
            // Downloader chosen by configuration; both implementations get the same callbacks for
            // progress, text and cancellation.
            if (Config.OtherInformation._useWebServiceDownload)
                download = new Download_WebService();
            else download = new Download_Http();
            
            download.OnGetCancelDownload += Download_OnGetCancelDownload;
            download.OnGetProgressValue += Download_OnGetProgressValue;
            download.OnSetProgressValue += Download_OnSetProgressValue;
            download.OnSetText += Download_OnSetText;
            download.OnSetProgressMax += Download_OnSetProgressMax;
            // True means an error. updateDir and tempName are passed by ref and may be changed by
            // the downloader.
            var error = download.Download_Do(queue, ref updateDir, ref tempName);

            // Removes the temp folder of each generated customer zip once the downloader has
            // processed the queue.
            foreach (string folder in _additionalControlTables.Keys)
            {
                if (_cancelDownload)
                    return;
                try
                {
                    System.IO.Directory.Delete(Path.GetDirectoryName(folder), true);
                }
                catch (Exception ex)
                {
                    string s = string.Format("ERR11 {0}{1}", ex.Message, ex.StackTrace);
                    Core._Trace.Information(s);
                    MessageBox.Show(ex.Message, "Err11");
                }
            }
            if (_cancelDownload)
                return;

            // Control files, ticket and completion event follow only without a download error; a
            // cancel at any point skips the rest, including the UI reset done in
            // BWDownloadComplete.
            if (!error)
                Download_GenerateControlFiles(ref updateDir);

            if (_cancelDownload)
                return;

            if (!error)
                GenerateTicket();

            if (_cancelDownload)
                return;

            if (!error)
            {
                if (OnDownloadCompleted != null)
                    OnDownloadCompleted(updateDir);
            }

            SetProgressMax(pbcFileCurrent, 100);
            SetProgressMax(pbcFiles, 100);
            SetText(lblFileCurrent, "");
            SetText(lblFiles, "");
            SetText(lblFileCurrentValue, "");
            ShowDownloadControls(false);
            EnableControls(true);

            // StartSetup marshals to the UI thread and checks the checkbox itself.
            if (!error)
                StartSetup(updateDir);
        }

        private void Download_OnSetProgressMax(string controlName, int value)
        {
            // Downloader callbacks address controls by name, such as pbcFiles or lblFileCurrent;
            // unknown names are ignored.
            var c = FindControl(controlName);
            if (c == null) return;
            var bar = c as ProgressBarBaseControl;
            if (bar == null) return;

            // The overall file bar also feeds the main window's percentage; a new maximum resets
            // that percentage to 0.
            if(controlName.Equals("pbcFiles"))
            {
                Program._MainFrame._iNormalDownloadTotalFiles = value;
                Program._MainFrame._iNormalDownloadInPercent = 0;
            }

            // SetProgressMax acts on ProgressBarControl only, so other ProgressBarBaseControl
            // kinds pass this check but are skipped there.
            SetProgressMax(bar, value);
        }

        private void Download_OnSetText(string controlName, string text)
        {
            var c = FindControl(controlName);
            if (c == null) return;
            SetText(c, text);
        }

        private void Download_OnSetProgressValue(string controlName, int value)
        {
            var c = FindControl(controlName);
            if (c == null) return;
            var bar = c as ProgressBarBaseControl;
            if (bar == null) return;

            // Percentage of files done with integer division, e.g. 3 of 12 gives 25; skipped while
            // the total is 0 so no division by zero occurs.
            if (controlName.Equals("pbcFiles") && Program._MainFrame._iNormalDownloadTotalFiles > 0)
                Program._MainFrame._iNormalDownloadInPercent = (100 * value) / Program._MainFrame._iNormalDownloadTotalFiles;

            SetProgressValue(bar, value);
        }

        private int Download_OnGetProgressValue(string controlName)
        {
            var c = FindControl(controlName);
            if (c == null) return 0;
            var bar = c as ProgressBarBaseControl;
            if (bar == null) return 0;
            // Unknown names or controls that are not bars read as 0.
            return Convert.ToInt32(bar.EditValue);
        }

        private bool Download_OnGetCancelDownload()
        {
            // Lets the downloader notice a cancel click.
            return _cancelDownload;
        }

        private void Download_ReadData()
        {
            // The overall bar gets 3 steps; this method ends at step 1.
            SetText(lblFiles, Config.LanguageTexts.GetText("prepare", "Preparing..."));
            SetProgressMax(pbcFiles, 3);
            SetText(lblFileCurrent, Config.LanguageTexts.GetText("dataread", "Reading data..."));
            Core._Trace.Information(string.Format("Loading data for the Download of {0} {1}...", leDistribution.Text, leVersion.Text));
            // A missing identity or web service object is only traced; the code carries on.
            if (string.IsNullOrEmpty(Core.UserIdentity.UserIdentity))
            {
                Core._Trace.Information(string.Format("useridentity wasn't found"));
            }
            var webservice = GetWebserviceObject();
            if (webservice == null)
            {
                Core._Trace.Information("Webservice object wasn't initialized");
            }
            var communicator = new Communication(Core.UserIdentity.UserIdentity);
            communicator.WebService = webservice;
            communicator.WebService.Initialize(Config.ServiceInformation._url, Config.ServiceInformation._name);
            communicator.UseDhNi = true;
            // Request objects are added in a fixed order and read back by index: 0 version check,
            // 1 semi-global components, 2 the adm manufacturer list when _isAdm, then the
            // distribution registry as 2 or 3.
            var request = communicator.CreateServerRequest();
            var requestobject = request.CreateRequestObject();

            if (_cancelDownload)
            {
                return;
            }

            // Version check parameters: True, country, customer number, dversion, then one version
            // value per manufacturer row, e.g. 3 rows give an array of 7.
            var rows = _dtManufacturer.Select("dversion = " + leVersion.EditValue);
            var myParamLength = 4 + rows.Length;
            var myParam = new string[myParamLength];
            myParam[0] = true.ToString();
            myParam[1] = Core.UserIdentity._Land + "";
            myParam[2] = Core.Kdnr_dh.ToString();
            myParam[3] = leVersion.EditValue + "";
            for (int iii = 0; iii < rows.Length; iii++)
            {
                myParam[iii + 4] = rows[iii]["version"].ToString();
            }
            requestobject.CreateSpecificRequest(MainType.Type_Dealer_Function, Request.Type.Dealer_Function_DealerVersionCheck, new List<object>(myParam));
            request.AddRequestObject(requestobject);

            if (_cancelDownload)
            {
                return;
            }

            requestobject = request.CreateRequestObject();
            // Lists semi-global manufacturer data components of the chosen distribution version
            // with manufacturer, key, directory, strand and inheritance.
            requestobject.SQL = "select vs.manufacturer, m.[key_intern], m.directory, dvs.vstrang, vc.version, vc.component, vc.[name], vc.inherit, vc.compid " +
                                "from tbDistribution_Versionsstrang dvs " +
                                "inner join tbVersionsstrang vs on dvs.vstrang = vs.guid " +
                                "inner join tbVersion_Component vc on dvs.version = vc.version " +
                                "inner join tbManufacturer m on vs.manufacturer = m.guid " +
                                "inner join tbComponents c on vc.component = c.guid " +
                                "where dversion = @dversion and c.[type] = " + (int)ComponentTypes.Type.Type_Component_Manufacturer_Data_SemiGlobal;
            requestobject.AddSQLParameter("@dversion", System.Data.DbType.Int32, leVersion.EditValue);
            request.AddRequestObject(requestobject);

            if (_cancelDownload)
            {
                return;
            }

            // Only admins ask for the manufacturers delivered to them, which moves the registry
            // query to index 3.
            if (_isAdm)
            {
                requestobject = request.CreateRequestObject("select manufacturer from tbCustomerDelivery_Manufacturer cdm where cdm.customerdelivery =@customer");
                requestobject.AddSQLParameter("@customer", System.Data.DbType.Int32, Core.Kdnr_dh);
                request.AddRequestObject(requestobject);
            }

            if (_cancelDownload)
            {
                return;
            }

            requestobject = request.CreateRequestObject("select * from tbDistribution_Registry where dstrang = @dstrang");
            requestobject.AddSQLParameter("@dstrang", System.Data.DbType.Int32, Convert.ToInt32(leDistribution.EditValue));
            request.AddRequestObject(requestobject);

            // All queued objects are sent in one call.
            request = communicator.Response_Get(request, false);

            // A failed version check shows the error, resets the UI and signals the end of
            // downloading; _downloadData stays null so Download_Begin stops.
            if (request.RequestObjects[0].HasError)
            {
                Core.ShowError(request.RequestObjects[0].Error);
                ShowDownloadControls(false);
                EnableControls(true);
                if (OnUserIsDownloading != null)
                    OnUserIsDownloading(false);
                return;
            }

            if (_cancelDownload)
            {
                return;
            }

            _downloadData = request.RequestObjects[0].SpecificRequest.ResultData;

            // A license ticket is requested for the customer; its parameter 1 is kept and written
            // into weltanix.dhlic by Download_GenerateControlFiles.
            var param = Core.Response_Get(Core.UserIdentity.UserIdentity, true,
                                             MainType.Type_License,
                                             Request.Type.Licensee_CreateLicenseTicket,
                                             Core.Kdnr_dh.ToString());
            _sLicense = Response.Get_Parameter(param, 1);

            // A missing table 20 is ignored.
            try
            {
                _varField = _downloadData.Tables[20].Copy();
            }
            catch { }
            if (_cancelDownload)
            {
                return;
            }

            // The registry index depends on _isAdm; an error yields an empty table.
            if (_isAdm)
                _dtRegistryValues = (!request.RequestObjects[3].HasError ? request.RequestObjects[3].Result.Tables[0].Copy() : new DataTable());
            else
                _dtRegistryValues = (!request.RequestObjects[2].HasError ? request.RequestObjects[2].Result.Tables[0].Copy() : new DataTable());

            if (_cancelDownload)
            {
                return;
            }


            DataTable dtAdditionalTables = null;
            DataTable dtLocation = null;
            // Semi-global rows from index 1; an error or zero rows leave nothing to process.
            DataTable dtAdditionalTablesTemp = request.RequestObjects[1].HasError ? null : request.RequestObjects[1].Result.Tables[0].Copy();
            if (dtAdditionalTablesTemp != null && dtAdditionalTablesTemp.Rows.Count == 0)
                dtAdditionalTablesTemp = null;

            var delrows = new List<DataRow>();
            if (dtAdditionalTablesTemp != null)
            {
                // Admins keep only rows whose manufacturer appears in their delivery list.
                if (_isAdm)
                {
                    foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                    {
                        var selRows = request.RequestObjects[2].Result.Tables[0].Select(string.Format("manufacturer = {0}", dr["manufacturer"]));
                        if (selRows.Length == 0)
                            delrows.Add(dr);
                    }
                }
                if (delrows.Count != 0)
                {
                    foreach (var dr in delrows)
                    {
                        dtAdditionalTablesTemp.Rows.Remove(dr);
                    }
                }

                // For inherited components the newest earlier non-inherited version of the same
                // component in the same strand is fetched and written into the row; on error the
                // row stays inherited.
                var r = communicator.CreateServerRequest(true);
                foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                {
                    if (_cancelDownload)
                        return;
                    if (Convert.ToInt32(dr["inherit"]) == 1)
                    {
                        r.RequestObjects.Clear();
                        requestobject = r.CreateRequestObject();
                        requestobject.SQL = "select top(1) vc.version, vc.[name], vc.compid " +
                                            "from tbVersion_Component vc " +
                                            "inner join tbVersion v on vc.version = v.guid " +
                                            "where vc.inherit = 0 and vc.version < @version and vc.component = @component and v.versionsstrang = @vstrang " +
                                            "order by vc.version desc";
                        requestobject.AddSQLParameter("@version", System.Data.DbType.Int32, dr["version"]);
                        requestobject.AddSQLParameter("@component", System.Data.DbType.Int32, dr["component"]);
                        requestobject.AddSQLParameter("@vstrang", System.Data.DbType.Int32, dr["vstrang"]);
                        r.AddRequestObject(requestobject);
                        r = communicator.Response_Get(r);
                        if (!r.RequestObjects[0].HasError)
                        {
                            dr["version"] = r.RequestObjects[0].Result.Tables[0].Rows[0]["version"];
                            dr["name"] = r.RequestObjects[0].Result.Tables[0].Rows[0]["name"];
                            dr["compid"] = r.RequestObjects[0].Result.Tables[0].Rows[0]["compid"];
                            dr["inherit"] = 0;
                        }
                    }
                }
            }
            // Only admins continue here; for other users the else branch clears the table, so no
            // customer tables are generated.
            if (_isAdm && (dtAdditionalTablesTemp != null))
            {
                //remove entries for the path where no wfp exist...
                delrows = new List<DataRow>();
                // Same manufacturer filter as above; a table left empty is dropped.
                foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                {
                    if (_cancelDownload)
                        return;
                    var selRows = request.RequestObjects[2].Result.Tables[0].Select(string.Format("manufacturer = {0}", dr["manufacturer"]));
                    if (selRows.Length == 0)
                        delrows.Add(dr);
                }
                foreach (DataRow dr in delrows)
                {
                    if (_cancelDownload)
                        return;
                    dtAdditionalTablesTemp.Rows.Remove(dr);
                }

                if (dtAdditionalTablesTemp.Rows.Count == 0)
                {
                    dtAdditionalTablesTemp.Dispose();
                    dtAdditionalTablesTemp = null;
                }

                if (dtAdditionalTablesTemp != null)
                {
                    // Two queries over non-adm customers of the remaining manufacturers: index 0
                    // address data, preferring firma_alter over firma, and index 1 dealer-specific
                    // customer numbers through a left join.
                    request = communicator.CreateServerRequest();
                    requestobject = request.CreateRequestObject();
                    requestobject.SQL = "select cd.kdnr_dh, " +
                                        "case when c.firma_alter is null then c.firma else c.firma_alter end as 'firma', " +
                                        "c.strasse_haus, c.plz, c.ort, " +
                                        "co.land, cdm.manufacturer from tbCustomerDelivery cd " +
                                        "inner join tbCustomerDelivery_Manufacturer cdm on cd.kdnr_dh = cdm.customerdelivery " +
                                        "inner join tbContact c on cd.adress = c.guid " +
                                        "inner join tbCountry co on c.country = co.guid " +
                                        "where cd.adm = 0 ";
                    string strSel = null;
                    int paramIndex = 0;
                    // Builds an OR list with numbered parameters, e.g. two rows give "and
                    // (cdm.manufacturer = @manufacturer0 or cdm.manufacturer = @manufacturer1) ".
                    foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                    {
                        if (_cancelDownload)
                            return;
                        string paramName = "@manufacturer" + paramIndex++;
                        if (string.IsNullOrEmpty(strSel))
                            strSel = "and (cdm.manufacturer = " + paramName;
                        else strSel += " or cdm.manufacturer = " + paramName;
                        requestobject.AddSQLParameter(paramName, System.Data.DbType.Int32, dr["manufacturer"]);
                    }
                    if (!string.IsNullOrEmpty(strSel))
                    {
                        strSel += ") ";
                        strSel += "group by cd.kdnr_dh, c.firma, c.firma_alter, c.strasse_haus, c.plz, " +
                              "c.ort, co.land, cdm.manufacturer order by cd.kdnr_dh asc";
                        requestobject.SQL += strSel;
                        request.AddRequestObject(requestobject);
                    }

                    requestobject = request.CreateRequestObject();
                    requestobject.SQL = "select cd.kdnr_dh, mkd.kdnr, mkd.manufacturer from tbCustomerDelivery cd " + //works only with inner join: error, because in the "CAB replication transaction", the system searches for the  tbCustomerDelivery_Manufacturer for each customer and this one exists only for the distributed one
                                        "left join tbManufacturer_Kdnr_Dealer mkd on cd.kdnr_dh = mkd.customer where cd.adm = 0 ";
                    strSel = null;
                    paramIndex = 0;
                    foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                    {
                        if (_cancelDownload)
                            return;
                        string paramName = "@manufacturer" + paramIndex++;
                        if (string.IsNullOrEmpty(strSel))
                            strSel = "and (mkd.manufacturer = " + paramName;
                        else strSel += " or mkd.manufacturer = " + paramName;
                        requestobject.AddSQLParameter(paramName, System.Data.DbType.Int32, dr["manufacturer"]);
                    }
                    if (!string.IsNullOrEmpty(strSel))
                    {
                        strSel += ")";
                        requestobject.SQL += strSel;
                        request.AddRequestObject(requestobject);
                    }

                    if (_cancelDownload)
                        return;

                    // Sent only when both queries were built; each result is copied on success,
                    // and a failed one stays null.
                    if (request.RequestObjects.Count == 2)
                    {
                        request = communicator.Response_Get(request);
                        if (!request.RequestObjects[0].HasError)
                            dtLocation = request.RequestObjects[0].Result.Tables[0].Copy();
                        if (!request.RequestObjects[1].HasError)
                            dtAdditionalTables = request.RequestObjects[1].Result.Tables[0].Copy();
                    }
                }
            }
            else dtAdditionalTablesTemp = null;

            if (dtAdditionalTablesTemp != null)
            {
                //===Retrieve temp files from path===
                //========================
                dtAdditionalTablesTemp.Columns.Add("crc", typeof(string));
                dtAdditionalTablesTemp.Columns.Add("size", typeof(Int64));

                Int64 totalSize = 0;
                List<DataTable> lstTables = new List<DataTable>();
                foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                {
                    if (_cancelDownload)
                        return;
                    string urlPathFileInfo = "?ident={00000000-0000-0000-0000-000000000000}" + string.Format("?d=upload\\versionComponents\\{0}\\{1}\\{2}\\{3}?c=1?ct=sha256?f=*.zip?t=1",
                        dr["manufacturer"], dr["vstrang"], dr["version"], dr["component"]);
                    // Asks the server for the zip files in the component's folder, built from
                    // manufacturer, strand, version and component; no answer or an empty list
                    // skips that component.
                    string fileInfos = Config._WebService.Service.GetFilesFromDirectory(urlPathFileInfo);
                    if (fileInfos == null)
                        continue;
                    fileInfos = Compress.DeCompressData(fileInfos);
                    DataSet dsResult = Response.Get_DataSet(fileInfos);
                    if (dsResult.Tables[0].Rows.Count == 0)
                        continue;

                    // Metadata is copied only to files whose name differs, case-insensitively,
                    // from the component's own file name; the matching file keeps a null
                    // manufacturer and is dropped below.
                    dsResult.Tables[0].Columns.Add("manufacturer", typeof(int));
                    dsResult.Tables[0].Columns.Add("key_intern", typeof(string));
                    dsResult.Tables[0].Columns.Add("directory", typeof(string));
                    dsResult.Tables[0].Columns.Add("vstrang", typeof(int));
                    dsResult.Tables[0].Columns.Add("version", typeof(int));
                    dsResult.Tables[0].Columns.Add("component", typeof(int));
                    dsResult.Tables[0].Columns.Add("inherit", typeof(int));
                    dsResult.Tables[0].Columns.Add("compid", typeof(string));

                    foreach (DataRow dr1 in dsResult.Tables[0].Rows)
                    {
                        if (string.Compare(dr1["name"].ToString(), dr["name"].ToString(), true) != 0)
                        {
                            dr1["manufacturer"] = dr["manufacturer"];
                            dr1["key_intern"] = dr["key_intern"];
                            dr1["directory"] = dr["directory"];
                            dr1["vstrang"] = dr["vstrang"];
                            dr1["version"] = dr["version"];
                            dr1["component"] = dr["component"];
                            dr1["inherit"] = dr["inherit"];
                            dr1["compid"] = dr["compid"];
                        }
                    }
                    lstTables.Add(dsResult.Tables[0].Copy());
                }
                // The table is rebuilt with one row per found file, inherit 0 and an upper-cased
                // checksum; totalSize sums the file sizes.
                dtAdditionalTablesTemp.Rows.Clear();
                var dictSize = new Dictionary<int, long>();
                foreach (DataTable dt in lstTables)
                {
                    if (_cancelDownload)
                        return;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["manufacturer"] != System.DBNull.Value && dr["manufacturer"] != null)
                        {
                            DataRow add1 = dtAdditionalTablesTemp.NewRow();
                            add1["manufacturer"] = dr["manufacturer"];
                            add1["key_intern"] = dr["key_intern"];
                            add1["directory"] = dr["directory"];
                            add1["vstrang"] = dr["vstrang"];
                            add1["version"] = dr["version"];
                            add1["component"] = dr["component"];
                            add1["name"] = dr["name"];
                            add1["compid"] = dr["compid"];
                            add1["inherit"] = 0;
                            add1["size"] = dr["size"];
                            add1["crc"] = dr["crc"].ToString().ToUpper();
                            if (dictSize.ContainsKey(Convert.ToInt32(dr["manufacturer"])))
                                dictSize[Convert.ToInt32(dr["manufacturer"])] = dictSize[Convert.ToInt32(dr["manufacturer"])] + Convert.ToInt64(dr["size"]);
                            else dictSize.Add(Convert.ToInt32(dr["manufacturer"]), Convert.ToInt64(dr["size"]));
                            totalSize += Convert.ToInt64(dr["size"]);

                            dtAdditionalTablesTemp.Rows.Add(add1);
                        }
                    }
                }
                //========================

                //Update "_downloadData.Tables[9]" (specificData and other related information about packet-size)
                DataRow[] selRows = _downloadData.Tables[9].Select("type = 'customerComponent'");
                // Table 9 size bookkeeping: the customerComponent row is set to totalSize or
                // added, and the "all" row grows by it, e.g. 1000 plus 200 gives 1200.
                if (selRows.Length > 0)
                    selRows[0]["size"] = totalSize;
                else
                {
                    DataRow addRow = _downloadData.Tables[9].NewRow();
                    addRow["type"] = "customerComponent";
                    addRow["size"] = totalSize;
                    _downloadData.Tables[9].Rows.Add(addRow);
                }
                selRows = _downloadData.Tables[9].Select("type='all'");
                if (selRows.Length > 0)
                    selRows[0]["size"] = Convert.ToInt64(selRows[0]["size"]) + totalSize;
                //Update "_downloadData.Tables[9]"

                //========================
                //Delete already existing references to the zip-files in _downloadData.Tables[12]
                foreach (DataRow r in dtAdditionalTablesTemp.Rows)
                {
                    // Existing semi-global checksum rows of each manufacturer are removed before
                    // the found files are added with guid = compid and filename = name.
                    selRows = _downloadData.Tables[12].Select("type = " + (int)ComponentTypes.Type.Type_Component_Manufacturer_Data_SemiGlobal + " AND manufacturer = " + r["manufacturer"]);
                    if (selRows.Length > 0)
                    {
                        foreach (DataRow dr in selRows)
                        {
                            _downloadData.Tables[12].Rows.Remove(dr);
                        }
                    }
                }
                //Delete
                //========================
                
                if (_cancelDownload)
                    return;
                //Add associations to the zip-files. This is the step that integrates the found zipfile in temp-folder in the download-queue
                //These associations will be retrieved in the client update process
                foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                {
                    // These rows let Download_Prepare find local copies and Download_PrepareQueue
                    // look up each file's checksum by guid and filename.
                    DataRow add = _downloadData.Tables[12].NewRow();
                    add["guid"] = dr["compid"];
                    add["crc"] = dr["crc"];
                    add["type"] = (int)ComponentTypes.Type.Type_Component_Manufacturer_Data_SemiGlobal;
                    add["size"] = dr["size"];
                    add["manufacturer"] = dr["manufacturer"];
                    add["key_intern"] = dr["key_intern"];
                    add["directory"] = dr["directory"];
                    add["filename"] = dr["name"];
                    _downloadData.Tables[12].Rows.Add(add);
                }

                var lstComp = new List<int>();
                foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                {
                    if (_cancelDownload)
                        return;
                    // Table 18 rows are removed once per component, tracked in lstComp, and then
                    // one row per found file is added with state 1.
                    if (!lstComp.Contains(Convert.ToInt32(dr["component"])))
                    {
                        lstComp.Add(Convert.ToInt32(dr["component"]));
                        selRows = _downloadData.Tables[18].Select("component = " + dr["component"]);
                        if (selRows.Length > 0)
                        {
                            foreach (DataRow dr1 in selRows)
                            {
                                _downloadData.Tables[18].Rows.Remove(dr1);
                            }
                        }
                    }
                }

                foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                {
                    var addCVersion = _downloadData.Tables[18].NewRow();
                    addCVersion["dversion"] = leVersion.EditValue;
                    addCVersion["manufacturer"] = dr["manufacturer"];
                    addCVersion["versionsstrang"] = dr["vstrang"];
                    addCVersion["version"] = dr["version"];
                    addCVersion["component"] = dr["component"];
                    addCVersion["name"] = dr["name"];
                    addCVersion["inherit"] = 0;
                    addCVersion["compid"] = dr["compid"];
                    addCVersion["state"] = 1;
                    addCVersion["key_intern"] = dr["key_intern"];
                    _downloadData.Tables[18].Rows.Add(addCVersion);
                }

                //update locations of customers
                if (_cancelDownload)
                    return;
                // Once per manufacturer that has location rows, a customer table is written and
                // zipped in its own temp folder.
                var lstManufacturers = new List<int>();
                foreach (DataRow dr in dtAdditionalTablesTemp.Rows)
                {
                    if (!lstManufacturers.Contains(Convert.ToInt32(dr["manufacturer"])))
                    {
                        lstManufacturers.Add(Convert.ToInt32(dr["manufacturer"]));
                        if (dtLocation != null)
                        {
                            selRows = dtLocation.Select("manufacturer = " + dr["manufacturer"]);
                            if (selRows.Length > 0)
                            {
                                //=== Begin "Generate customer.dht" ===
                                string dirPath = Path.GetTempPath() + CRC32.CRC32OfString(System.Guid.NewGuid().ToString());
                                // The folder name is the CRC32 of a new GUID under the temp path;
                                // the zip sits in that folder and the table under _global\tables.
                                Directory.CreateDirectory(dirPath);
                                string zipPath = dirPath + System.IO.Path.DirectorySeparatorChar + System.Guid.NewGuid() + "_opusCustomer.zip";
                                dirPath = dirPath + System.IO.Path.DirectorySeparatorChar + "_global";
                                Directory.CreateDirectory(dirPath);
                                dirPath = dirPath + System.IO.Path.DirectorySeparatorChar + "tables";
                                if (!Directory.Exists(dirPath))
                                    Directory.CreateDirectory(dirPath);

                                // One row per customer; columns 0 kdnr_dh, 1 the dealer's customer
                                // number for that manufacturer when found, 2 firma, 3
                                // strasse_haus, 4 plz, 5 ort, 6 land. Null values leave the cell
                                // unset.
                                var bStbl = new CSimpleTableEditor();
                                long iCounter = 0;
                                foreach (DataRow dr1 in selRows)
                                {
                                    if (_cancelDownload)
                                        return;
                                    long iColum = 0;
                                    string sCol = "kdnr_dh";
                                    bStbl.SetValue(iColum, iCounter, dr1[sCol].ToString());
                                    iColum++;
                                    DataRow[] rowsAdditionalTables = dtAdditionalTables.Select(string.Format("kdnr_dh = {0} and manufacturer = {1}", dr1["kdnr_dh"], dr1["manufacturer"]));
                                    if (rowsAdditionalTables.Length > 0)
                                        if (rowsAdditionalTables[0]["kdnr"] != System.DBNull.Value && rowsAdditionalTables[0]["kdnr"] != null)
                                            bStbl.SetValue(iColum, iCounter, rowsAdditionalTables[0]["kdnr"].ToString());
                                    iColum++;
                                    sCol = "firma";
                                    if (dr1[sCol] != System.DBNull.Value && dr1[sCol] != null)
                                        bStbl.SetValue(iColum, iCounter, dr1[sCol].ToString());
                                    iColum++;

                                    sCol = "strasse_haus";
                                    if (dr1[sCol] != System.DBNull.Value && dr1[sCol] != null)
                                        bStbl.SetValue(iColum, iCounter, dr1[sCol].ToString());
                                    iColum++;

                                    sCol = "plz";
                                    if (dr1[sCol] != System.DBNull.Value && dr1[sCol] != null)
                                        bStbl.SetValue(iColum, iCounter, dr1[sCol].ToString());
                                    iColum++;

                                    sCol = "ort";
                                    if (dr1[sCol] != System.DBNull.Value && dr1[sCol] != null)
                                        bStbl.SetValue(iColum, iCounter, dr1[sCol].ToString());
                                    iColum++;

                                    sCol = "land";
                                    if (dr1[sCol] != System.DBNull.Value && dr1[sCol] != null)
                                        bStbl.SetValue(iColum, iCounter, dr1[sCol].ToString());
                                    iCounter++;
                                }

                                dirPath = dirPath + System.IO.Path.DirectorySeparatorChar + "opus-customer.dht";
                                try
                                {
                                    // Save failures are only shown; zipping is still attempted.
                                    if (bStbl.SaveFile(dirPath))
                                    {
                                    }
                                    else
                                    {
                                        MessageBox.Show("File couldn't be saved");
                                        MessageBox.Show(dirPath);
                                        MessageBox.Show(iCounter.ToString());
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    MessageBox.Show(e.Message);
                                }

                                //=== Compress() ===
                                var cZip = new LORDELIX.Opus.Nucleus.Zip.Compress();
                                Dictionary<string, string> lstFilesToZip = new Dictionary<string, string>();
                                // The key is the file and the value its folder inside the zip
                                // relative to the temp folder, e.g.
                                // <tmp>\X\_global\tables\opus-customer.dht gives _global\tables.
                                lstFilesToZip.Add(dirPath,
                                            Path.GetDirectoryName(dirPath).Replace(Path.GetDirectoryName(zipPath) + Path.DirectorySeparatorChar, null));
                                //this dictionary contains the directory path as an key, and the folder-name, where the file should be saved...e.g. tables/_global.dht

                                //create and fill zip-archive
                                try
                                {
                                    // A failed zip removes the temp folder again.
                                    if (!cZip.CreateZip(lstFilesToZip, zipPath))
                                    {
                                        try { Directory.Delete(Path.GetDirectoryName(zipPath), true); }
                                        catch { }
                                        MessageBox.Show(zipPath + " " + lstFilesToZip.Count);
                                        MessageBox.Show("Zip wasn't created");
                                    }
                                }
                                catch(Exception ex)
                                {
                                    string s = string.Format("ERR10 {0}{1}", ex.Message, ex.StackTrace);
                                    Core._Trace.Information(s);
                                    MessageBox.Show(ex.Message, "Err10");
                                }

                                //Compress()
                                //=== End ===

                                if (_cancelDownload)
                                    return;

                                //add key of temp-file to _additionalControlTables
                                string key = dr["key_intern"].ToString();
                                // The zip is mapped to the manufacturer's directory from
                                // _dtManufacturer, or key_intern when that is empty;
                                // Download_PrepareQueue uses it as the copy job's Manufacturer.
                                DataRow[] rows1 = _dtManufacturer.Select("manufacturer = " + dr["manufacturer"]);
                                if ((rows1.Length > 0) && (rows1[0]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(rows1[0]["directory"].ToString()))
                                    key = rows1[0]["directory"].ToString();
                                _additionalControlTables.Add(zipPath, key);
                            }
                        }
                    }
                }
            }

            // Step 1 of 3 on the overall bar.
            SetProgressValue(pbcFiles, 1);
            SetText(lblFileCurrent, Config.LanguageTexts.GetText("checklocaldata", "Checking local data..."));
        }

        private static LORDELIX.Opus.Nucleus.WebService.Service GetWebserviceObject()
        {
            var proxy = Config.ProxyInformation.GenerateProxy();
            if (proxy == null)
            {
                Core._Trace.Information("proxy object wasn't initialized");
            }

            // Timeout minutes to milliseconds, e.g. 2 gives 120000; a null proxy is only traced
            // and passed on.
            int timeout = (Config.ServiceInformation._timeout * 60) * 1000;
            LORDELIX.Opus.Nucleus.WebService.Service webservice = new Service(proxy, timeout);
            return webservice;
        }

        private DataRow[] GetManufacturer(int iDistributionsId)
        {
            string sVmanufacturer = "";//ALL Manufacturer IDs involved
            // Collects the manufacturer ids of the selected version from table 6 as a comma list,
            // e.g. 3,7, which gives the filter "dversion = v AND (manufacturer in (3,7) OR global
            // = 1)".
            var vs_drows = _distributionData.Tables[6].Select("dversion = " + leVersion.EditValue);
            foreach (var dr in vs_drows)
            {
                if (sVmanufacturer.Length > 0)
                    sVmanufacturer += ",";
                sVmanufacturer += dr["manufacturer_id"];
            }

            string strSel = "dversion = " + leVersion.EditValue + " AND (manufacturer in (" + sVmanufacturer + ") OR global = 1)";
            DataRow[] drows = _dtManufacturer.Select(strSel);
            return drows;
        }

        /// <summary>
        /// Create a queue of download files based on the received information from the server
        /// </summary>
        /// <param name="updateDir"></param>
        /// <param name="tempDir"></param>
        /// <returns></returns>
        private Queue<DownloadFile> Download_Prepare(ref string updateDir, ref string tempDir)
        {
            int index = Convert.ToInt32(leVersion.EditValue);
            var rows = GetManufacturer(index);
            Core._Trace.Information("Checking local data...");
            var type = ComponentTypes.Type.Type_Component_Manufacturer_Weltanix;
            DataTable dtLocalFiles = new DataTable();

            DataRow newRow;
            DataRow[] drows;
            bool isFound = false;
            string currentChk = null;
            string crc = null;


            #region Prepare folder
            // The base update folder must exist before its subfolders are scanned.
            if (!Directory.Exists(updateDir))
                Directory.CreateDirectory(updateDir);
            #endregion

            #region Prepare locally available files

            dtLocalFiles.Columns.Add("guid", typeof(string));
            dtLocalFiles.Columns.Add("size", typeof(Int64));
            dtLocalFiles.Columns.Add("type", typeof(int));
            dtLocalFiles.Columns.Add("path",  typeof(string));
            dtLocalFiles.Columns.Add("manufacturer", typeof(int));
            dtLocalFiles.Columns.Add("key_intern", typeof(string));
            dtLocalFiles.Columns.Add("directory", typeof(string));
            dtLocalFiles.Columns.Add("caf", typeof(int));
            dtLocalFiles.Columns.Add("crc", typeof(string));
            dtLocalFiles.Columns.Add("filename", typeof(string));//for ZIP-File...semi-global configurations
            // One progress step per checksum row.
            SetProgressMax(pbcFileCurrent, _downloadData.Tables[12].Rows.Count);



            // For each file in table 12, earlier download folders under the base folder are
            // searched; the first copy with the same checksum (case-insensitive) is recorded in
            // dtLocalFiles and the search for that row stops.
            foreach (DataRow dr in _downloadData.Tables[12].Rows)
            {
                if (_cancelDownload)
                    return null;
                SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                isFound = false;

                foreach (var dir in Directory.GetDirectories(updateDir))
                {
                    currentChk = null;
                    type = ComponentTypes.GetType(Convert.ToInt32(dr["type"]));
                    // Expected path per type: distribution-level kinds in
                    // data\distribution\<guid>.zip, manufacturer kinds in
                    // data\manufacturer\<guid>.zip, semi-global files as
                    // data\manufacturer\<guid>_<filename> without an added extension.
                    switch (type)
                    {
                        case ComponentTypes.Type.Type_Component_Manufacturer_System:
                        case ComponentTypes.Type.Type_Component_Manufacturer_Additional:
                        case ComponentTypes.Type.Type_Component_Manufacturer_Data:
                            currentChk = string.Format("{0}{1}data{1}distribution{1}{2}.zip", dir, Path.DirectorySeparatorChar, dr["guid"]);
                            break;
                        case ComponentTypes.Type.Type_Component_Manufacturer_Weltanix:
                            currentChk = string.Format("{0}{1}data{1}manufacturer{1}{2}.zip", dir, Path.DirectorySeparatorChar, dr["guid"]);
                            break;
                        case ComponentTypes.Type.Type_Component_Manufacturer_UserInerface:
                        case ComponentTypes.Type.Type_Component_Manufacturer:
                            currentChk = string.Format("{0}{1}data{1}manufacturer{1}{2}.zip", dir, Path.DirectorySeparatorChar, dr["guid"]);
                            break;
                        case ComponentTypes.Type.Type_Component_Manufacturer_Data_SemiGlobal:
                            currentChk = string.Format("{0}{1}data{1}manufacturer{1}{2}_{3}", dir, Path.DirectorySeparatorChar, dr["guid"], dr["filename"]);
                            break;
                    }
                    if ((currentChk != null) && File.Exists(currentChk))
                    {
                        Core._Trace.Information("Found local file " + Path.GetFileName(currentChk));
                        crc = FileCheckSum.GetCheckSum(currentChk);
                        if (string.Compare(crc, dr["crc"].ToString(), true) == 0)
                        {
                            //Local data is identic with server
                            Core._Trace.Information("Local file is identic with server file.");
                            newRow = dtLocalFiles.NewRow();
                            newRow["path"] = currentChk;
                            newRow["size"] = new FileInfo(currentChk).Length;
                            newRow["type"] = dr["type"];
                            newRow["guid"] = dr["guid"];
                            newRow["key_intern"] = dr["key_intern"];
                            newRow["manufacturer"] = dr["manufacturer"];
                            newRow["directory"] = dr["directory"];
                            newRow["crc"] = crc;
                            if (dr["filename"] != System.DBNull.Value && dr["filename"] != null)
                                newRow["filename"] = dr["filename"];
                            dtLocalFiles.Rows.Add(newRow);
                            isFound = true;
                        }
                        else
                        {
                            Core._Trace.Information("Local file is NOT identic with server file.");
                        }
                    }
                    
                    if (isFound)
                        break;
                }
            }
            #endregion

            #region Delete locally available files from download queue
            // Found files are removed from the matching download table so they are copied instead
            // of downloaded; each removal is committed at once.
            foreach (DataRow dr in dtLocalFiles.Rows)
            {
                if (_cancelDownload)
                    return null;
                type = ComponentTypes.GetType(Convert.ToInt32(dr["type"]));
                switch (type)
                {
                    case ComponentTypes.Type.Type_Component_Manufacturer_Data:
                        drows = _downloadData.Tables[0].Select(string.Format("compid='{0}'", dr["guid"]));
                        if ((drows != null) && (drows.Length > 0))
                        {
                            for (int i = 0; i < drows.Length; i++)
                            {
                                if (_cancelDownload)
                                    return null;
                                _downloadData.Tables[0].Rows.Remove(drows[i]);
                                _downloadData.Tables[0].AcceptChanges();
                            }
                        }
                        break;
                    case ComponentTypes.Type.Type_Component_Manufacturer_System:
                        try
                        {
                            if ((dr != null) && (dr.ItemArray.Length > 0) && (dtLocalFiles.Columns.Contains("compid")))
                            {
                                string compTxtId = dr["compid"].SafelyToString();
                                drows = _downloadData.Tables[1].Select(string.Format("compid='{0}'", compTxtId));

                                if ((drows != null) && (drows.Length > 0))
                                {
                                    for (int i = 0; i < drows.Length; i++)
                                    {
                                        if (_cancelDownload)
                                            return null;
                                        _downloadData.Tables[1].Rows.Remove(drows[i]);
                                        _downloadData.Tables[1].AcceptChanges();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string s = string.Format("ERR9 {0}{1}", ex.Message, ex.StackTrace);
                            Core._Trace.Information(s);
                            MessageBox.Show(ex.Message, "Err9");
                        }
                        break;
                    case ComponentTypes.Type.Type_Component_Manufacturer_Additional:
                        drows = _downloadData.Tables[2].Select(string.Format("compid='{0}'", dr["guid"]));

                        if ((drows != null) && (drows.Length > 0))
                        {
                            for (int i = 0; i < drows.Length; i++)
                            {
                                if (_cancelDownload)
                                    return null;
                                _downloadData.Tables[2].Rows.Remove(drows[i]);
                                _downloadData.Tables[2].AcceptChanges();
                            }
                        }
                        break;
                    case ComponentTypes.Type.Type_Component_Manufacturer_Weltanix:
                        drows = _downloadData.Tables[3].Select(string.Format("compid='{0}'", dr["guid"]));

                        if ((drows != null) && (drows.Length > 0))
                        {
                            for (int i = 0; i < drows.Length; i++)
                            {
                                if (_cancelDownload)
                                    return null;
                                _downloadData.Tables[3].Rows.Remove(drows[i]);
                                _downloadData.Tables[3].AcceptChanges();
                            }
                        }
                        break;
                    case ComponentTypes.Type.Type_Component_Manufacturer_UserInerface:
                        if ((drows = _downloadData.Tables[4].Select(string.Format("compid='{0}'", dr["guid"]))) != null && (drows.Length > 0))
                        {
                            for (int i = 0; i < drows.Length; i++)
                            {
                                if (_cancelDownload)
                                    return null;

                                _downloadData.Tables[4].Rows.Remove(drows[i]);
                                _downloadData.Tables[4].AcceptChanges();
                            }
                        }
                        break;

                    // Matched by compid and name because one semi-global component has several
                    // files.
                    case ComponentTypes.Type.Type_Component_Manufacturer_Data_SemiGlobal:
                        drows = _downloadData.Tables[18].Select(string.Format("compid='{0}' and name='{1}'", dr["guid"], dr["filename"]));

                        if ((drows != null) && (drows.Length > 0))
                        {
                            for (int i = 0; i < drows.Length; i++)
                            {
                                if (_cancelDownload)
                                    return null;
                                _downloadData.Tables[18].Rows.Remove(drows[i]);
                                _downloadData.Tables[18].AcceptChanges();
                            }
                        }
                        break;
                    // Configuration packages found locally also register their role in rmList,
                    // with the manufacturer's directory when one is set.
                    case ComponentTypes.Type.Type_Component_Manufacturer:
                        drows = _downloadData.Tables[5].Select(string.Format("compid='{0}'", dr["guid"]));

                        if ((drows != null) && (drows.Length > 0))
                        {
                            for (int i = 0; i < drows.Length; i++)
                            {
                                if (_cancelDownload)
                                    return null;
                                var configuration = new RoleManufacturer();
                                configuration.Manufacturer = Convert.ToInt32(drows[i]["manufacturer"]);

                                var current = configuration;

                                DataRow[] rows1 = _dtManufacturer.Select("manufacturer = " + dr["manufacturer"]);
                                string key = null;
                                if ((rows1.Length > 0) && (rows1[0]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(rows1[0]["directory"].ToString()))
                                    key = rows1[0]["directory"].ToString();

                                if (string.IsNullOrEmpty(key))
                                    key = drows[i]["key_intern"].ToString();
                                else current.Directory = key;
                                current.ManufacturerName = drows[i]["key_intern"].ToString();
                                current.Role = Convert.ToInt32(drows[i]["configuration"]);
                                current.RoleName = drows[i]["confName"].ToString();
                                current.RoleDescr = drows[i]["confDescr"].ToString();
                                rmList.Add(current);
                                _downloadData.Tables[5].Rows.Remove(drows[i]);
                                _downloadData.Tables[5].AcceptChanges();

                            }
                        }
                        break;
                }

            }
            #endregion

            // PrepareQueue replaces updateDir with the new subfolder; dtLocalFiles is disposed
            // after it has been read.
            var queue = Download_PrepareQueue(ref updateDir, ref tempDir, dtLocalFiles);
            dtLocalFiles.Dispose();
            return queue;
        }

        /// <summary>
        /// This function builds the final queue for the client components.
        /// This function also changes the "updateDir" where the new files are to be downloaded  
        /// </summary>
        /// <param name="updateDir"></param>
        /// <param name="tempDir"></param>
        /// <param name="dtLocalFiles"></param>
        /// <returns></returns>
        private Queue<DownloadFile> Download_PrepareQueue(ref string updateDir, ref string tempDir, DataTable dtLocalFiles)
        {
            DataRow[] local;
            DataRow[] rows;
            Queue<DownloadFile> queue;
            DataRow[] manufacturer = GetManufacturer(Convert.ToInt32(leVersion.EditValue));
            string directory = null;

            SetText(lblFileCurrent, Config.LanguageTexts.GetText("prepqueue", "Preparing Queue..."));
            // Progress maximum is the total row count of tables 0 to 5, 13 and 18.
            SetProgressMax(pbcFileCurrent, _downloadData.Tables[0].Rows.Count + _downloadData.Tables[1].Rows.Count +
                                           _downloadData.Tables[2].Rows.Count + _downloadData.Tables[3].Rows.Count +
                                           _downloadData.Tables[4].Rows.Count + _downloadData.Tables[5].Rows.Count +
                                           _downloadData.Tables[13].Rows.Count + _downloadData.Tables[18].Rows.Count);
            
            // New folder named <distribution>_<version>_<yyyyMMddHHmm> under the base folder; the
            // caller sees it through ref.
            updateDir = updateDir + System.IO.Path.DirectorySeparatorChar + leDistribution.Text + "_" + leVersion.Text + "_" + LORDELIX.Opus.Nucleus.Core.DateString(false, "yyyyMMddHHmm");

            if (!Directory.Exists(tempDir))
                Directory.CreateDirectory(tempDir);

            if (!Directory.Exists(updateDir))
                Directory.CreateDirectory(updateDir);

            queue = new Queue<DownloadFile>();
            if (_cancelDownload)
            {
                SetText(lblFileCurrent, Config.LanguageTexts.GetText("cancelDownload", "Download Canceled"));
                return null;
            }

            //Create individual queues with the help of the ini-files on the server
            SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueSetup", "enqueue Setup"));
            // setup.zip goes first and is extracted; the checksum row guid='setup' has to exist in
            // table 12, otherwise the lookup throws.
            queue.Enqueue(new DownloadFile
                              {
                                  Directory = Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer),
                                  FileName = "setup.zip",
                                  Extract = true,
                                  DownloadParameter = new[]
                                                          {
                                                              Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer), /*DownloadType*/
                                                              "setup.zip", /*FileName*/
                                                              "1", /*Extract*/
                                                          },
                                  CRC = _downloadData.Tables[12].Select("guid='setup'")[0]["crc"].ToString()
                              });

            SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
            SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueAdditional", "enqueue Additional Files"));
            // Extra customer files from table 13 carry no checksum.
            foreach (DataRow dr in _downloadData.Tables[13].Rows)
            {
                SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                queue.Enqueue(new DownloadFile
                                  {
                                      Directory =
                                          string.Format("{0}_%service%{1}customer_additional",
                                                        (int)ComponentTypes.Type.Type_Component_Manufacturer_Additional_Customer,
                                                        Path.DirectorySeparatorChar),
                                      FileName = dr["filename"].ToString(),
                                      Extract = true,
                                      DownloadParameter = new[]
                                                          {
                                                              string.Format("{0}_%service%{1}customer_additional",
                                                        (int)ComponentTypes.Type.Type_Component_Manufacturer_Additional_Customer,
                                                        Path.DirectorySeparatorChar),/*DownloadType*/
                                                              dr["filename"].ToString(), /*FileName*/
                                                              "1", /*Extract*/
                                                          }
                                  });

            }

            if (_cancelDownload)
            {
                SetText(lblFileCurrent, Config.LanguageTexts.GetText("cancelDownload", "Download Canceled"));
                return null;
            }
            // Distribution-level files land in data\distribution, named <compid>.zip.
            string updateDirData = string.Format("{0}{1}data{1}distribution", updateDir,
                                 Path.DirectorySeparatorChar);
            SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueDistribution", "enqueue distribution components"));
            // Directory and DownloadParameter[0] carry the same type key, here
            // <all-type>_2_<component>; strand rows below use _1_<dstrang>_<component> and version
            // rows _0_<dstrang>_<dversion>_<component>.
            foreach (DataRow dr in _downloadData.Tables[0].Rows)
            {
                if (_cancelDownload)
                {
                    SetText(lblFileCurrent, Config.LanguageTexts.GetText("cancelDownload", "Download Canceled"));
                    return null;
                }

                SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueRow",
                                                                     "enqueue row:" + dr["name"].SafelyToString()));

                SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                try
                {
                    queue.Enqueue(new DownloadFile
                    {
                        Directory =
                            string.Format("{0}_2_{1}", Convert.ToString((int)ComponentTypes.Type.Type_Component_All),
                                          dr["component"]),
                        FileName = dr["name"].ToString(),
                        Destination = string.Format("{0}{1}{2}.zip", updateDirData, Path.DirectorySeparatorChar, dr["compid"]),
                        CreateEntry = true,
                        DownloadParameter = new[]
                                                {
                                                    string.Format("{0}_2_{1}", Convert.ToString((int)ComponentTypes.Type.Type_Component_All), dr["component"]),/*DownloadType*/
                                                    dr["name"].ToString(), /*FileName*/
                                                    "1", /*Extract*/
                                                },
                        CRC = _downloadData.Tables[12].Select(string.Format("guid='{0}'",dr["compid"]))[0]["crc"].ToString()
                    });
                }
                catch (Exception e)
                {
                    // A missing checksum row throws here; it is shown and rethrown, ending the
                    // download in BWDownload_DoWork's handler.
                    MessageBox.Show(e.Message);
                    throw;
                }
            }

            SetText(lblFileCurrent, Config.LanguageTexts.GetText("searchLocalFiles", "search local files"));
            // Locally found copies become copy jobs from their old folder to the same file name in
            // the new folder.
            local = dtLocalFiles.Select("type=" + (int)ComponentTypes.Type.Type_Component_Manufacturer_Data);
            if (local.Length > 0)
            {
                SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueLocalFiles", "enqueue local files"));
                for (int i = 0; i < local.Length; i++)
                {
                    string displayPackage = Path.GetFileName(local[i]["path"].SafelyToString());
                    SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueLocalFile",
                                                                         "enqueue local file:" + displayPackage));
                    queue.Enqueue(new DownloadFile
                    {
                        Directory = Path.GetDirectoryName(local[i]["path"].ToString()),
                        FileName = Path.GetFileName(local[i]["path"].ToString()),
                        Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(local[i]["path"].ToString())),
                        Copy = true,
                        CreateEntry = true
                    });
                }
            }            
            SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueDistributionStrandComponent", "enqueue distribution strand component"));
            foreach (DataRow dr in _downloadData.Tables[1].Rows)
            {
                if (_cancelDownload)
                {
                    return null;
                }

                SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                queue.Enqueue(new DownloadFile
                {
                    Directory =
                        string.Format("{0}_1_{1}_{2}", Convert.ToString((int)ComponentTypes.Type.Type_Component_All), dr["dstrang"],
                                      dr["component"]),
                    FileName = dr["name"].ToString(),
                    Destination = string.Format("{0}{1}{2}.zip", updateDirData, Path.DirectorySeparatorChar, dr["compId"]),
                    CreateEntry = true,
                    DownloadParameter = new[]
                                                {
                                                    string.Format("{0}_1_{1}_{2}", Convert.ToString((int)ComponentTypes.Type.Type_Component_All), dr["dstrang"], dr["component"]),/*DownloadType*/
                                                    dr["name"].ToString(), /*FileName*/
                                                    "1", /*Extract*/
                                                },
                    CRC = _downloadData.Tables[12].Select(string.Format("guid='{0}'",dr["compid"]))[0]["crc"].ToString()
                });
            }

            //Loop for all other version file types, who complete the distribution data
            //such as distribution or distribution strand maintained data components
            local = dtLocalFiles.Select("type=" + (int)ComponentTypes.Type.Type_Component_Manufacturer_System);
            if (local.Length > 0)
            {
                for (int i = 0; i < local.Length; i++)
                {
                    queue.Enqueue(new DownloadFile
                                      {
                                          Directory = Path.GetDirectoryName(local[i]["path"].ToString()),
                                          FileName = Path.GetFileName(local[i]["path"].ToString()),
                                          Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(local[i]["path"].ToString())),
                                          Copy = true,
                                          CreateEntry = true
                                      });
                }
            }

            SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueueDistributionVersionComponent", "enqueue distribution version component"));
            foreach (DataRow dr in _downloadData.Tables[2].Rows)
            {
                if (_cancelDownload)
                {
                    return null;
                }

                SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                queue.Enqueue(new DownloadFile
                {
                    Directory =
                        string.Format("{0}_0_{1}_{2}_{3}", Convert.ToString((int)ComponentTypes.Type.Type_Component_All), dr["dstrang"],
                                      dr["dversion"], dr["component"]),
                    FileName = dr["name"].ToString(),
                    Destination = string.Format("{0}{1}{2}.zip", updateDirData, Path.DirectorySeparatorChar, dr["compId"]),
                    CreateEntry = true,
                    DownloadParameter = new[]
                                            {
                                                string.Format("{0}_0_{1}_{2}_{3}", Convert.ToString((int)ComponentTypes.Type.Type_Component_All), dr["dstrang"], dr["dversion"], dr["component"]),/*DownloadType*/
                                                dr["name"].ToString(), /*FileName*/
                                                "1", /*Extract*/
                                            },
                    CRC = _downloadData.Tables[12].Select(string.Format("guid='{0}'",dr["compid"]))[0]["crc"].ToString()
                });
            }

            //Loop for all other version file types, who complete the version information 
            //such as userinterface or client maintained data components
            local = dtLocalFiles.Select("type=" + (int)ComponentTypes.Type.Type_Component_Manufacturer_Additional);
            if (local.Length > 0)
            {
                for (int i = 0; i < local.Length; i++)
                {
                    queue.Enqueue(new DownloadFile
                                      {
                                          Directory = Path.GetDirectoryName(local[i]["path"].ToString()),
                                          FileName = Path.GetFileName(local[i]["path"].ToString()),
                                          Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(local[i]["path"].ToString())),
                                          Copy = true,
                                          CreateEntry = true
                                      });
                }
            }

            SetText(lblFileCurrent, Config.LanguageTexts.GetText("enqueuemanufacturerFiles", "enqueue manufacturerer specific files"));
            // Manufacturer files go to data\manufacturer; each manufacturer from GetManufacturer
            // is handled in turn.
            updateDirData = string.Format("{0}{1}data{1}manufacturer", updateDir,
                                 Path.DirectorySeparatorChar);
            if (_cancelDownload)
                return null;

            //Loop all manufacturers and their components
            foreach (DataRow mrow in manufacturer)
            {
                if (_cancelDownload)
                {
                    return null;
                }

                // The folder key is resolved once per table block from _dtManufacturer, else
                // key_intern, and reused for later rows.
                directory = null;

                rows = _downloadData.Tables[3].Select("manufacturer=" + mrow["manufacturer"]);
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }

                        if (string.IsNullOrEmpty(directory))
                        {
                            DataRow[] rows1 = _dtManufacturer.Select("manufacturer = " + rows[i]["manufacturer"]);
                            if ((rows1.Length > 0) && (rows1[0]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(rows1[0]["directory"].ToString()))
                                directory = rows1[0]["directory"].ToString();

                            if (string.IsNullOrEmpty(directory))
                                directory = rows[i]["key_intern"].ToString();
                        }

                        SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);

                        //Skip components without a checksum entry
                        DataRow[] crcRows = _downloadData.Tables[12].Select(string.Format("guid='{0}'", rows[i]["compid"]));
                        // Weltanix components without a checksum row are skipped rather than
                        // throwing.
                        if (crcRows == null || crcRows.Length == 0)
                            continue;

                        // The target file name comes from logiccomp, not compid.
                        queue.Enqueue(new DownloadFile
                        {
                            Directory =
                                string.Format("{0}_{1}_{2}_{3}_{4}_{5}",
                                              Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_Weltanix),
                                              rows[i]["dversion"],
                                              rows[i]["manufacturer"], rows[i]["versionsstrang"],
                                              rows[i]["version"], rows[i]["component"]),
                            FileName = rows[i]["name"].ToString(),
                            DownloadParameter = new[]
                                                    {
                                                        string.Format("{0}_{1}_{2}_{3}_{4}_{5}", 
                                                                Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_Weltanix), 
                                                                rows[i]["dversion"],
                                                                rows[i]["manufacturer"], rows[i]["versionsstrang"],
                                                                rows[i]["version"], rows[i]["component"]),/*DownloadType*/
                                                        rows[i]["name"].ToString(), /*FileName*/
                                                        "1", /*Extract*/
                                                    },
                            Destination = string.Format("{0}{1}{2}.zip", updateDirData, Path.DirectorySeparatorChar, rows[i]["logiccomp"]),
                            CreateEntry = true,
                            Manufacturer = directory,
                            CRC = crcRows[0]["crc"].ToString()
                        });
                    }
                }

                //Loop for all custom system data for an manufacturer
                //These custom files are located in the client, and they come from the local hard-drive
                local = dtLocalFiles.Select("type=" + (int)ComponentTypes.Type.Type_Component_Manufacturer_Weltanix + " AND manufacturer=" +
                                            mrow["manufacturer"]);
                if (local.Length > 0)
                {
                    for (int i = 0; i < local.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }

                        // Local copies take their folder key from the stored row.
                        if ((local[i]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(local[i]["directory"].ToString()))
                            directory = local[i]["directory"].ToString();
                        else directory = local[i]["key_intern"].ToString();
                        queue.Enqueue(new DownloadFile
                                          {
                                              Directory = Path.GetDirectoryName(local[i]["path"].ToString()),
                                              FileName = Path.GetFileName(local[i]["path"].ToString()),
                                              Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(local[i]["path"].ToString())),
                                              Copy = true,
                                              CreateEntry = true,
                                              Manufacturer = directory
                                          });
                    }
                }


                directory = null;
                rows = _downloadData.Tables[4].Select("manufacturer=" + mrow["manufacturer"]);
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }
                        if (string.IsNullOrEmpty(directory))
                        {
                            DataRow[] rows1 = _dtManufacturer.Select("manufacturer = " + rows[i]["manufacturer"]);
                            if ((rows1.Length > 0) && (rows1[0]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(rows1[0]["directory"].ToString()))
                                directory = rows1[0]["directory"].ToString();

                            if (string.IsNullOrEmpty(directory))
                                directory = rows[i]["key_intern"].ToString();
                        }

                        SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                        queue.Enqueue(new DownloadFile
                        {
                            Directory =
                                string.Format("{0}_{1}_{2}_{3}_{4}",
                                              Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_UserInerface),
                                              rows[i]["manufacturer"], rows[i]["versionsstrang"],
                                              rows[i]["version"], rows[i]["component"]),
                            FileName = rows[i]["name"].ToString(),
                            Destination = string.Format("{0}{1}{2}.zip", updateDirData, Path.DirectorySeparatorChar, rows[i]["compid"]),
                            CreateEntry = true,
                            Manufacturer = directory,
                            DownloadParameter = new[]
                                                    {
                                                        string.Format("{0}_{1}_{2}_{3}_{4}", 
                                                                Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_UserInerface),
                                                            rows[i]["manufacturer"], rows[i]["versionsstrang"],
                                                            rows[i]["version"], rows[i]["component"]),/*DownloadType*/
                                                        rows[i]["name"].ToString(), /*FileName*/
                                                        "1", /*Extract*/
                                                    },
                            CRC = _downloadData.Tables[12].Select(string.Format("guid='{0}'",rows[i]["compid"]))[0]["crc"].ToString()
                        });
                    }
                }

                //Copy local user interface files into the required directory
                local = dtLocalFiles.Select("type=" + (int)ComponentTypes.Type.Type_Component_Manufacturer_UserInerface + " AND manufacturer = " +
                            mrow["manufacturer"]);
                if (local.Length > 0)
                {
                    for (int i = 0; i < local.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }

                        if ((local[i]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(local[i]["directory"].ToString()))
                            directory = local[i]["directory"].ToString();
                        else directory = local[i]["key_intern"].ToString();

                        queue.Enqueue(new DownloadFile
                                          {
                                              Directory = Path.GetDirectoryName(local[i]["path"].ToString()),
                                              FileName = Path.GetFileName(local[i]["path"].ToString()),
                                              Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(local[i]["path"].ToString())),
                                              Copy = true,
                                              CreateEntry = true,
                                              Manufacturer = directory
                                          });
                    }
                }

                directory = null;
                rows = _downloadData.Tables[18].Select("manufacturer=" + mrow["manufacturer"]);
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }

                        if (string.IsNullOrEmpty(directory))
                        {
                            DataRow[] rows1 = _dtManufacturer.Select("manufacturer = " + rows[i]["manufacturer"]);
                            if ((rows1.Length > 0) && (rows1[0]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(rows1[0]["directory"].ToString()))
                                directory = rows1[0]["directory"].ToString();

                            if (string.IsNullOrEmpty(directory))
                                directory = rows[i]["key_intern"].ToString();
                        }

                        SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                        // Semi-global targets are <compid>_<name without extension>.zip, and their
                        // checksum is matched by guid and filename.
                        queue.Enqueue(new DownloadFile
                        {
                            Directory =
                                string.Format("{0}_{1}_{2}_{3}_{4}",
                                              Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_UserInerface),
                                              rows[i]["manufacturer"], rows[i]["versionsstrang"],
                                              rows[i]["version"], rows[i]["component"]),
                            FileName = rows[i]["name"].ToString(),
                            Destination = string.Format("{0}{1}{2}_{3}.zip", updateDirData, Path.DirectorySeparatorChar, rows[i]["compid"], Path.GetFileNameWithoutExtension(rows[i]["name"].ToString())),
                            CreateEntry = true,
                            Manufacturer = directory,
                            DownloadParameter = new[]
                                                    {
                                                        string.Format("{0}_{1}_{2}_{3}_{4}", 
                                                                Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_UserInerface),
                                                            rows[i]["manufacturer"], rows[i]["versionsstrang"],
                                                            rows[i]["version"], rows[i]["component"]),/*DownloadType*/
                                                        rows[i]["name"].ToString(), /*FileName*/
                                                        "1", /*Extract*/
                                                    },
                            CRC = _downloadData.Tables[12].Select(string.Format("guid='{0}' and filename='{1}'",rows[i]["compid"], rows[i]["name"]))[0]["crc"].ToString()
                        });
                    }
                }

                //Copy local "semiglobal-component" files into the required directory
                local = dtLocalFiles.Select("type=" + (int)ComponentTypes.Type.Type_Component_Manufacturer_Data_SemiGlobal + " AND manufacturer = " +
                            mrow["manufacturer"]);
                if (local.Length > 0)
                {
                    for (int i = 0; i < local.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }

                        if ((local[i]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(local[i]["directory"].ToString()))
                            directory = local[i]["directory"].ToString();
                        else directory = local[i]["key_intern"].ToString();

                        queue.Enqueue(new DownloadFile
                                          {
                                              Directory = Path.GetDirectoryName(local[i]["path"].ToString()),
                                              FileName = Path.GetFileName(local[i]["path"].ToString()),
                                              Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(local[i]["path"].ToString())),
                                              Copy = true,
                                              CreateEntry = true,
                                              Manufacturer = directory
                                          });
                    }
                }

                directory = null;
                rows = _downloadData.Tables[5].Select("manufacturer=" + mrow["manufacturer"]);
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }
                        if (string.IsNullOrEmpty(directory))
                        {
                            DataRow[] rows1 = _dtManufacturer.Select("manufacturer = " + rows[i]["manufacturer"]);
                            if ((rows1.Length > 0) && (rows1[0]["directory"] != System.DBNull.Value) && !string.IsNullOrEmpty(rows1[0]["directory"].ToString()))
                                directory = rows1[0]["directory"].ToString();

                            if (string.IsNullOrEmpty(directory))
                                directory = rows[i]["key_intern"].ToString();
                        }

                        SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
                        // Configuration packages add the configuration id as a sixth key part and
                        // register their role in rmList.
                        queue.Enqueue(new DownloadFile
                        {
                            Directory =
                                string.Format("{0}_{1}_{2}_{3}_{4}_{5}",
                                              Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_UserInerface),
                                              rows[i]["manufacturer"],
                                              rows[i]["versionsstrang"],
                                              rows[i]["version"], rows[i]["component"],
                                              rows[i]["configuration"]),
                            FileName = rows[i]["name"].ToString(),
                            Destination = string.Format("{0}{1}{2}.zip", updateDirData, Path.DirectorySeparatorChar, rows[i]["compid"]),
                            CreateEntry = true,
                            Manufacturer = directory,
                            DownloadParameter = new[]
                                                    {
                                                        string.Format("{0}_{1}_{2}_{3}_{4}_{5}", 
                                                                Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer_UserInerface),
                                                            rows[i]["manufacturer"], rows[i]["versionsstrang"],
                                                            rows[i]["version"], rows[i]["component"],
                                                            rows[i]["configuration"]),/*DownloadType*/
                                                        rows[i]["name"].ToString(), /*FileName*/
                                                        "1", /*Extract*/
                                                    },
                            CRC = _downloadData.Tables[12].Select(string.Format("guid='{0}'",rows[i]["compid"]))[0]["crc"].ToString()
                        });
                        var configuration = new RoleManufacturer();
                        configuration.Manufacturer = Convert.ToInt32(rows[i]["manufacturer"]);
                        configuration.ManufacturerName = directory;
                        configuration.Role = Convert.ToInt32(rows[i]["configuration"]);
                        configuration.RoleName = rows[i]["confName"].ToString();
                        configuration.RoleDescr = rows[i]["confDescr"].ToString();
                        rmList.Add(configuration);
                    }
                }

                //Loop for all other version file types, who complete the version information 
                //such as userinterface or client maintained data components
                local = dtLocalFiles.Select("type=" + (int)ComponentTypes.Type.Type_Component_Manufacturer + " AND manufacturer = " + mrow["manufacturer"]);
                if (local.Length > 0)
                {
                    for (int i = 0; i < local.Length; i++)
                    {
                        if (_cancelDownload)
                        {
                            return null;
                        }

                        if ((local[i]["directory"] != System.DBNull.Value) && (!string.IsNullOrEmpty(local[i]["directory"].ToString())))
                            directory = local[i]["directory"].ToString();
                        else directory = local[i]["key_intern"].ToString();
                        queue.Enqueue(new DownloadFile
                                          {
                                              Directory = Path.GetDirectoryName(local[i]["path"].ToString()),
                                              FileName = Path.GetFileName(local[i]["path"].ToString()),
                                              Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(local[i]["path"].ToString())),
                                              Copy = true,
                                              CreateEntry = true,
                                              Manufacturer = directory
                                          });
                    }
                }
            }

            // Generated customer zips are copied into data\manufacturer under their mapped
            // manufacturer folder.
            if (_additionalControlTables.Count > 0)
            {
                foreach (string zipPath in _additionalControlTables.Keys)
                {
                    queue.Enqueue(new DownloadFile
                    {
                        Directory = Path.GetDirectoryName(zipPath),
                        FileName = Path.GetFileName(zipPath),
                        Destination = string.Format("{0}{1}{2}", updateDirData, Path.DirectorySeparatorChar, Path.GetFileName(zipPath)),
                        Copy = true,
                        CreateEntry = true,
                        Manufacturer = _additionalControlTables[zipPath]
                    });
                }
            }
            // setup_exe.zip comes last, extracted, with an empty checksum.
            queue.Enqueue(new DownloadFile
            {
                Directory = Convert.ToString((int)ComponentTypes.Type.Type_Component_Manufacturer),
                FileName = "setup_exe.zip",
                Extract = true,
                DownloadParameter = new[]
                                      {
                                          Convert.ToString((int) ComponentTypes.Type.Type_Component_Manufacturer), /*DownloadType*/
                                          "setup_exe.zip", /*FileName*/
                                          "1", /*Extract*/
                                      },
                CRC = ""
            });

            SetProgressValue(pbcFileCurrent, ((int)pbcFileCurrent.EditValue) + 1);
            return queue;
        }

        /// <summary>
        /// Adapter passed to the OpusTables retrieval calls; any exception yields an empty string.
        /// </summary>
        public static string Response_Get(MainType mainRequest, Request.Type SubRequest, params string[] p)
        {
            var back = "";
            try
            {
                back = Core.Response_Get(Core.UserIdentity.UserIdentity, true, mainRequest,
                    SubRequest, p);
            }
            catch (System.Exception)
            {
            }
            return back;
        }

        private void Download_GenerateControlFiles(ref string updateDir)
        {
            if (_cancelDownload)
            {
                return;
            }
            // Defaults used when table 10 is empty: vs 1 and jobNumber 0.0.0.
            string name = "";
            int distributionId = 0;
            int hv = 0;
            int nv = 0;
            int rv = 0;
            string vs = "1";
            string jobNumber = "0.0.0"; 

            // Only the first row is read; e.g. hv 5, nv 2, rv 13 give jobNumber 5.2.13.
            foreach (DataRow dr in _downloadData.Tables[10].Rows)
            {
                name = dr["name"].ToString();
                distributionId = Convert.ToInt32(dr["distributionId"].ToString());
                hv = Convert.ToInt32(dr["hv"].ToString());
                nv = Convert.ToInt32(dr["nv"].ToString());
                rv = Convert.ToInt32(dr["rv"].ToString());
                vs = dr["vs"].ToString();
                jobNumber = string.Format("{0}.{1}.{2}", hv, nv, rv);
                break;

            }

            var tools = string.Format("{0}{1}data{1}tools", updateDir, Path.DirectorySeparatorChar);

            Core._Trace.Information("downloading ManufacturerDependencies.dat");
            // If the dependency file can't be retrieved, no further control files or setup.ini are
            // written.
            if (!LORDELIX.Opus.OpusTables.RetrieveManufacturerDependencyFile(Response_Get, tools, Core.Kdnr_dh, hv, nv, rv, distributionId))
            {
                return;
            }
            Core._Trace.Information("ManufacturerDependencies.dat downloaded");
            var manu = string.Format("{0}{1}data{1}manufacturer", updateDir, Path.DirectorySeparatorChar);
            Core._Trace.Information("Generating weltanix.dhlic");
            // The license text from Download_ReadData goes to data\manufacturer\weltanix.dhlic.
            using (var writer = new StreamWriter(string.Format("{0}{1}{2}", manu,
                                                               Path.DirectorySeparatorChar, "weltanix.dhlic")))
            {
                writer.Write(_sLicense);
            }
            Core._Trace.Information("weltanix.dhlic generated");
            Core._Trace.Information("downloading opus_dealerinfo.dht");
            // Dealer info uses the selected license id, 0 or 4 from the license lookup.
            if (!LORDELIX.Opus.OpusTables.RetrieveOpusDealerInfo(Response_Get, manu, Core.Kdnr_dh, false, Convert.ToInt32(leLicense.EditValue)))
            {
                return;
            }
            Core._Trace.Information("opus_dealerinfo.dht downloaded");
            if (_cancelDownload)
            {
                return;
            }
            Core._Trace.Information("Retrieving opus_dversion.dht");
            LORDELIX.Opus.OpusTables.RetrieveOpusDVersion(Response_Get, manu, Core.Kdnr_dh, name, distributionId, hv, nv, rv, _isEndCustomerVersion);
            Core._Trace.Information("opus_dversion.dht retrieved");
            if (_cancelDownload)
            {
                return;
            }
            Core._Trace.Information("Compressing opus_dealerdata.zip");
            var bUseSevenZip = true;
            // The three files are zipped to opus_dealerdata plus the compressor's extension;
            // originals are deleted only when the zip succeeded and all three existed.
            var clZip = new LORDELIX.Opus.Nucleus.Zip.Compress(bUseSevenZip);
            string[] lstFiles =
            {
                string.Format("{0}{1}opus_dealerinfo.dht", manu, Path.DirectorySeparatorChar),
                string.Format("{0}{1}opus_dversion.dht", manu, Path.DirectorySeparatorChar),
                string.Format("{0}{1}weltanix.dhlic", manu, Path.DirectorySeparatorChar)
            };
            bool bError = false;
            foreach (string s in lstFiles)
            {
                if (!LORDELIX.IO.File.Exists(s))
                {
                    MessageBox.Show(s + " couldn't be generated.", "warn9", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    bError = true;
                }
            }
            var zipPath = LORDELIX.IO.Path.Combine(manu, "opus_dealerdata");
            var sZipFile = zipPath + clZip.ZipfileExtension;
            bool bRes = clZip.CreateZip(lstFiles, sZipFile);
            if (!bRes)
            {
                MessageBox.Show("opus_dealerdata couldn't be generated", "warn9", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (!bError)
                {
                    try
                    {
                        File.Delete(lstFiles[0]);
                        File.Delete(lstFiles[1]);
                        File.Delete(lstFiles[2]);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message, "warn8", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                }
                Core._Trace.Information("opus_dealerdata.zip generated");
            }

            if (_cancelDownload)
            {
                return;
            }
            Core._Trace.Information("Generating \"setup.ini\"...");
            //Generate setup.ini
            var clsetup = LORDELIX.IO.Path.Combine(updateDir, "setup.ini");

            string s1;
            try
            {
                // setup.ini gets the job number, vs as an integer, the pm2009 and end-customer
                // flags, table 19 and the registry rows; errors are traced and shown but not
                // rethrown.
                SetupInformation.Write(clsetup, jobNumber,
                        Convert.ToInt32(vs), false,
                        null, _pm2009, 0, _isEndCustomerVersion, 
                        _downloadData.Tables[19], _dtRegistryValues);
            }
            catch (Exception e)
            {

                s1 = $"{e.Message} {e.StackTrace} {e.Source}";
                Core._Trace.Error(s1);
                MessageBox.Show(s1, "Error \"ucDownload-2835\""
                                        , MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Core._Trace.Information("\"setup.ini\" generated");
        }

        private void GenerateTicket()
        {
            var generateTicket = true;
            try
            {
                // A Debug value of 1 under the current user's registry key suppresses the ticket;
                // any read or conversion error leaves it on.
                var debugMode = Registry.GetValue("HKEY_CURRENT_USER\\Software\\DH_Software\\Debug", "weltanixUpdaterTicket", 0);
                if (Convert.ToInt32(debugMode) == 1)
                {
                    generateTicket = false;
                }
            }
            catch { }
            if (generateTicket)
            {
                Core._Trace.Information("Generating Ticket");

                string userIdentity = Core.UserIdentity.UserIdentity;
                bool extractBinary = false;
                MainType main = MainType.Type_Dealer_Statistic;
                LORDELIX.Opus.Nucleus.Core.Request.Type sub = Request.Type.DealerStatisticTicke;
                // Parameters: a fixed first value, the customer number, the user GUID and the
                // "distribution version" text.
                string[] param = new string[]{ "YOUR-LICENSING-KEY", Core.Kdnr_dh.ToString(),
                        Core.UserIdentity._GUID.ToString(), leDistribution.Text + " " + leVersion.Text};

                Core.Response_Get(
                userIdentity,
                extractBinary,
                main,
                sub,
                param);
            }
        }

        private void StartSetup(string updateDir)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_InvokeMethodString(StartSetup), updateDir);
                return;
            }
            // Runs only when the checkbox is ticked and a handler is attached.
            if (chkInstallAfterDownload.Checked &&
                OnStartSetup != null)
                OnStartSetup(updateDir);
        }

        internal void SetLanguageTexts()
        {
            btnOwnData.Text = Config.LanguageTexts.GetText("changeowndata_t", "Change user data");
            // The ampersand accelerator marker of the menu text is removed for the button.
            btnLogOff.Text = Config.LanguageTexts.GetText("menu_logoff", "Logoff").Replace("&", null);
            lblDistribution.Text = Config.LanguageTexts.GetText("dstrang", "Distribution:");
            lblVersion.Text = Config.LanguageTexts.GetText("version", "Version:");
            lblLicense.Text = Config.LanguageTexts.GetText("license", "License:");
            lblInstallAfterDowload.Text = Config.LanguageTexts.GetText("startafterdownload_t", "Start setup after download");
            btnDownload.Text = Config.LanguageTexts.GetText("download_t", "Download");
            btnCancelDownload.Text = Config.LanguageTexts.GetText("canceldownload_t", "Cancel download");
            lblLoginUser.Text = Config.LanguageTexts.GetText("loggeduser", "Registered user: ");
            chkActivateDownloadOnTime.Text = Config.LanguageTexts.GetText("set_download_datetime");
            // Both lookups start 5 pixels right of the wider label, e.g. a label at 3 with width
            // 72 gives 80; Version label and lookup follow, the checkbox aligns under the version
            // lookup and the download button's right edge matches it.
            int posLeft = lblDistribution.Left + lblDistribution.Width;
            if ((lblLicense.Left + lblLicense.Width) > posLeft)
                posLeft = lblLicense.Left + lblLicense.Width;
            if ((lblLicense.Left + lblLicense.Width) > posLeft)
                posLeft = lblLicense.Left + lblLicense.Width;
            posLeft += 5;
            leDistribution.Left = posLeft;
            leLicense.Left = posLeft;
            posLeft = leDistribution.Left + leDistribution.Width + 5;
            lblVersion.Left = posLeft;
            leVersion.Left = lblVersion.Left + lblVersion.Width + 5;
            posLeft = leVersion.Left;
            chkInstallAfterDownload.Left = posLeft;
            lblInstallAfterDowload.Left = chkInstallAfterDownload.Left + chkInstallAfterDownload.Width;
            btnDownload.Left = leVersion.Left + leVersion.Width - btnDownload.Width;
        }

        private void ShowControls(bool visible)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_OnShowControls(ShowControls), visible);
                return;
            }

            // Hides or shows the selection row; separator lines and the download panel are handled
            // elsewhere.
            lblDistribution.Visible = visible;
            leDistribution.Visible = visible;
            lblVersion.Visible = visible;
            leVersion.Visible = visible;
            lblLicense.Visible = visible;
            leLicense.Visible = visible;
            chkInstallAfterDownload.Visible = visible;
            lblInstallAfterDowload.Visible = visible;
            btnDownload.Visible = visible;
            chkActivateDownloadOnTime.Visible = visible;
            lblActivateDownloadOnTime.Visible = visible;
        }

        private void EnableControls(bool enable)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_OnShowControls(EnableControls), enable);
                return;
            }

            // The cancel button is not in this set, so it stays usable while a download runs.
            leDistribution.Enabled = enable;
            leVersion.Enabled = enable;
            leLicense.Enabled = enable;
            chkInstallAfterDownload.Enabled = enable;
            btnDownload.Enabled = enable;
            btnLogOff.Enabled = enable;
        }

        private delegate void Delegate_OnEnableControls(bool enable);

        private void ShowDownloadControls(bool show)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_OnShowControls(ShowDownloadControls), show);
                return;
            }

            pnlDownload.Visible = show;

            // Realigns the cancel button whenever the panel appears.
            if (show)
                ucDownload_Resize(this, new EventArgs());
        }

        private delegate void Delegate_OnShowControls(bool visible);

        private void SetProgressMax(Control control, int value)
        {
            // Checks this control's thread but invokes on the target control; targets that are not
            // ProgressBarControl are ignored.
            if (InvokeRequired)
            {
                control.Invoke(new Delegate_InvokeControlValue(SetProgressMax), control, value);
                return;
            }

            var bar = control as ProgressBarControl;
            if (bar == null)
                return;

            // The value restarts at 0 with each new maximum.
            bar.Properties.Maximum = value;
            bar.Properties.Minimum = 0;
            bar.EditValue = 0;
        }

        private void SetProgressValue(Control control, int value)
        {
            if (InvokeRequired)
            {
                control.Invoke(new Delegate_InvokeControlValue(SetProgressValue), control, value);
                return;
            }

            var bar = control as ProgressBarControl;
            if (bar == null)
                return;

            bar.EditValue = value;
        }

        private void SetText(Control control, string text)
        {
            if (InvokeRequired)
            {
                control.Invoke(new Delegate_InvokeControlText(SetText), control, text);
                return;
            }

            control.Text = text;
        }

        private string GetDVersionText()
        {
            if (InvokeRequired)
            {
                object ret = Invoke(new Delegate_GetDVersionText(GetDVersionText));
                return (ret.ToString());
            }

            // Returns "<distribution> <version>", marshalled to the UI thread when needed.
            return string.Format("{0} {1}", leDistribution.Text, leVersion.Text);
        }

        private Control FindControl(string controlName)
        {
            // Recursive search by name; returns the first match or null.
            var objs = Controls.Find(controlName, true);
            if (objs.Length == 0)
                return null;
            return objs[0];
        }

        private delegate string Delegate_GetDVersionText();

        private delegate void Delegate_InvokeMethodString(string text);

        internal delegate void Delegate_OnDownloadCompleted(string updateDir);

        internal delegate void Delegate_OnStartSetup(string updateDir);

        internal delegate void Delegate_OnUserIsDownloading(bool downloadInProgress);

        internal delegate void Delegate_OnUserLoggedOff(ucDownload download);

        private delegate void Delegate_InvokeMethod();

        private delegate void Delegate_InvokeControlValue(Control control, int value);

        private delegate void Delegate_InvokeControlText(Control control, string text);

        private delegate Control Delegate_FindControl(string controlName);

        private void lblDistribution_Click(object sender, EventArgs e)
        {

        }

        private void leLicense_EditValueChanged(object sender, EventArgs e)
        {
            showHomeVersionReminderYN();
        }

        private void showHomeVersionReminderYN()
        {
            // Shows the home-version hint when the license display text contains "home" in any
            // case.
            if (leLicense.Text.ToLower().Contains("home"))
                lblIfHomeVersion.Text = Config.LanguageTexts.GetText("addi_text_home");
            else
                lblIfHomeVersion.Text = "";
        }

        private void chkActivateDownloadOnTime_CheckedChanged(object sender, EventArgs e)
        {
            // btnDownload_Click schedules only while the date editor is enabled, so this checkbox
            // switches scheduling on and off.
            if (chkActivateDownloadOnTime.Checked)
            {
                dteActivateDownloadOnTime.Enabled = true;
                dteActivateDownloadOnTime.Visible = true;
            }
            else
            {
                dteActivateDownloadOnTime.Enabled = false;
                dteActivateDownloadOnTime.Visible = false;
            }
        }
    }
}
