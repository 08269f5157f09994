/*
 * Hosts the updater's main window. A left-side tab strip swaps three panels (download, install and
 * update-download), and each page's user control is created the first time its tab is chosen. The
 * download panel first holds a login control. After a logon that control is replaced by a download
 * control, and a background worker starts sending both download percentages to the server every 30
 * seconds. Child-control events come back here, where they are reported through
 * Kernel.Core.Response_Get or start an external setup process and close the form. Child controls
 * are looked up again by fixed Name strings, so those names must match across methods.
 */
#region Using Directives

using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using LORDELIX.Weltanix;
using Kernel = LORDELIX.Weltanix.UpdaterLib.Kernel;
using Opus = LORDELIX.Opus;

#endregion

namespace Lordelix.Weltanix.Updater.UI
{
    public partial class frmMain : XtraForm
    {
        /// <summary>
        /// Set by the download control's OnUserIsDownloading event and cleared just before a setup
        /// launch; FormClosing waits on it and Install_OnInstallVersion refuses to run while it is
        /// true.
        /// </summary>
        private bool _downloadInProgress = false;
        
        /// <summary>
        /// Volatile because the keep-alive worker thread reads these values while other code may
        /// write them; the two percentages become the parameters of every USER_ALIVE request.
        /// </summary>
        public volatile int _iUpdateDownloadInPercent = 0;
        public volatile int _iNormalDownloadInPercent = 0;
        public volatile int _iNormalDownloadTotalFiles = 0;
        
        /// <summary>
        /// Keep-alive worker; null before logon, after logoff, and after the worker has stopped
        /// itself on a server-side session end.
        /// </summary>
        BackgroundWorker _bwUserAlive;

        /// <summary>
        /// Reset at the start of each worker run, so a repeated "shutdown" reply raises its warning
        /// only once per run.
        /// </summary>
        private bool _fServerShutDown;

        /// <summary>
        /// The three panels are disabled while the login control is built and then re-enabled. With
        /// showLogin false no login control is added, and AutoLogin can supply one instead.
        /// </summary>
        public frmMain(bool showLogin = true)
            : this()
        {
            this.pnlDownload.Enabled = false;
            this.pnlInstall.Enabled = false;
            this.pnlUpdateDownload.Enabled = false;

            if (showLogin)
                this.ShowLogIn();

            this.pnlDownload.Enabled = true;
            this.pnlInstall.Enabled = true;
            this.pnlUpdateDownload.Enabled = true;
        }

        /// <summary>
        /// Builds the designer controls and then forces the start tab's panel state; the public
        /// constructor chains to this one through this().
        /// </summary>
        private frmMain()
        {
            InitializeComponent();
            this.EnsureValidStart();
        }

        private void EnsureValidStart()
        {
            // The designer sets SelectedTabPage before it subscribes this handler, so the handler
            // never runs for the start tab and every panel stays Visible=false. This direct call
            // docks and shows the download panel.
            this.xtcUpdater_SelectedPageChanged(this.xtcUpdater, new DevExpress.XtraTab.TabPageChangedEventArgs(this.tpDownload, this.tpDownload));

            // Looks for a configuration bin folder two levels above the application path. If it
            // exists and a non-empty title is configured there, the caption becomes "<title>
            // Updater"; otherwise the designer caption stays.
            string pathUp = Path.Combine(Kernel.Configuration._ApplicationPath, @"..\..\manufacturer\_global\_global\bin");
            if (Directory.Exists(pathUp))
            {
                CConfigurationPaths._GetPathes(pathUp);
                var projectDir = CConfigurationPaths._GetValue("PathProject", null);
                var appTitle = CConfigurationPaths._GetValue("_applicationtitle_");
                if (!string.IsNullOrEmpty(appTitle))
                    Text = appTitle + " Updater";
            }
        }

        public void AutoLogin(string username, string password)
        {
            // Silently does nothing when either credential is null or empty.
            if (string.IsNullOrEmpty(username))
                return;
            if (string.IsNullOrEmpty(password))
                return;

            // Wires the same name and handlers as ShowLogIn, so a successful auto-login takes the
            // same path through Login_OnUserLoggedOn.
            var login = new ucLogin() { Name = "__LOGIN__" };
            login.OnUserLoggedOn += new ucLogin.Delegate_OnUserLoggedOn(this.Login_OnUserLoggedOn);
            login.OnLanguageChanged += new ucLogin.Delegate_OnLanguageChanged(this.Login_OnLanguageChanged);
            this.pnlDownload.Controls.Add(login);
            login.AutoLogin(username, password);
        }

        #region Events

        private void frmMain_Resize(object sender, EventArgs e)
        {
            // With searchAllChildren false only the download panel's direct children are checked;
            // if no login control is present there is nothing to center.
            var login = this.pnlDownload.Controls.Find("__LOGIN__", false);
            if (login.Length == 0)
                return;
            
            var pos = this.Login_Position();
            login[0].Left = pos.Item1;
            login[0].Top = pos.Item2;
        }

        /// <summary>
        /// Each branch docks the chosen panel to fill and hides the other two. A panel's Tag works
        /// as a created-once flag: the first visit builds the control and sets Tag to 1, so later
        /// visits don't add a second control or subscribe its events twice.
        /// </summary>
        private void xtcUpdater_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == this.tpDownload)
            {
                this.pnlDownload.Dock = DockStyle.Fill;
                this.pnlDownload.Visible = true;
                this.pnlInstall.Visible = false;
                this.pnlUpdateDownload.Visible = false;
            }
            else if (e.Page == this.tpInstall)
            {
                this.pnlInstall.Dock = DockStyle.Fill;

                if (this.pnlInstall.Tag == null)
                {
                    var install = new ucInstall { Dock = DockStyle.Fill, Name = "__INSTALL__" };
                    install.OnInstallVersion += new ucInstall.Delegate_OnInstallVersion(Install_OnInstallVersion);
                    this.pnlInstall.Controls.Add(install);
                    this.pnlInstall.Tag = 1;
                }

                this.pnlInstall.Visible = true;
                this.pnlDownload.Visible = false;
                this.pnlUpdateDownload.Visible = false;
            }
            else if (e.Page == this.tpUpdateDownload)
            {
                this.pnlUpdateDownload.Dock = DockStyle.Fill;

                if (this.pnlUpdateDownload.Tag == null)
                {
                    var ud = new ucUpdateDownload { Dock = DockStyle.Fill, Name = "__UPDATEDOWNLOAD__" };
                    ud.OnStartSetup += new ucUpdateDownload.Delegate_OnStartSetup(Download_OnStartSetup);
                    ud.OnDownloadCompleted += new ucUpdateDownload.Delegate_OnDownloadCompleted(Download_OnDownloadCompleted);
                    this.pnlUpdateDownload.Controls.Add(ud);
                    this.pnlUpdateDownload.Tag = 1;
                }

                this.pnlInstall.Visible = false;
                this.pnlDownload.Visible = false;
                this.pnlUpdateDownload.Visible = true;
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The search is recursive because the download control sits inside pnlDownload rather
            // than directly on the form.
            var download_ = this.Controls.Find("__DOWNLOAD__", true);
            if (download_.Length > 0 && ((ucDownload)download_[0]).QueuedDownload)
            {
                var text = Kernel.Configuration.LanguageTexts.GetText("download_queued_warning");
                var title = Kernel.Configuration.LanguageTexts.GetText("warning_t");
                var result = MessageBox.Show(text, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                // Only Yes lets the form close; No, Cancel or closing the dialog keeps it open,
                // and nothing further runs.
                e.Cancel = result != System.Windows.Forms.DialogResult.Yes;
                if (e.Cancel)
                    return;
            }

            // A logged-on user gets a GET_SETUP request before the identity is cleared. The
            // keep-alive worker checks this identity before each poll and skips its request when
            // it is null.
            if (Kernel.Core.UserIdentity != null)
            {
                Kernel.Core.Response_Get(Kernel.Core.UserIdentity.UserIdentity, false, Opus.Nucleus.Core.Request.MainType.UPDATER, Opus.Nucleus.Core.Request.Type.GET_SETUP, new string[0]);
                Kernel.Core.UserIdentity = null;
            }

            if (download_.Length == 0)
                return;

            if (_downloadInProgress)
            {
                ((ucDownload)download_[0]).CancelDownload = true;
                // Blocks in 10 ms steps until the download control reports
                // OnUserIsDownloading(false), which clears _downloadInProgress.
                while (_downloadInProgress)
                    System.Threading.Thread.Sleep(10);
            }
        }

        #endregion

        #region -- Login --

        /// <summary>
        /// The login control is removed first, then the keep-alive worker starts, and then the
        /// download control is built with all four of its events wired.
        /// </summary>
        private void Login_OnUserLoggedOn(ucLogin login)
        {
            this.pnlDownload.Controls.Remove(login);

            this.StartUserAliveThread();

            var control = new ucDownload() { Dock = DockStyle.Fill, Name = "__DOWNLOAD__" };
            control.OnUserIsDownloading += new ucDownload.Delegate_OnUserIsDownloading(this.Download_OnUserIsDownloading);
            control.OnUserLoggedOff += new ucDownload.Delegate_OnUserLoggedOff(this.Download_OnUserLoggedOff);
            control.OnDownloadCompleted += new ucDownload.Delegate_OnDownloadCompleted(this.Download_OnDownloadCompleted);
            control.OnStartSetup += new ucDownload.Delegate_OnStartSetup(Download_OnStartSetup);
            this.pnlDownload.Controls.Add(control);
            control.Show();
        }
        #endregion

        #region -- Download --

        private void Download_OnStartSetup(string updateDir)
        {
            using (var process = new Process())
            {
                process.StartInfo.FileName = string.Format(@"{0}{1}WeltanixSetup.exe", updateDir, Path.DirectorySeparatorChar);

                // If updateDir is itself an existing file ending in ".exe" (compared
                // case-insensitively), it is run as given.
                if (File.Exists(updateDir) && updateDir.ToLower().EndsWith(".exe"))
                    process.StartInfo.FileName = updateDir;

                try
                {
                    // Cleared before Close so that FormClosing does not enter its wait loop for a
                    // download that has already ended.
                    this._downloadInProgress = false;
                    process.Start();
                    this.Close();
                }
                catch (Exception ex)
                {
                    // If the start fails, the error is shown and the form stays open.
                    this.ShowError(null, ex.Message);
                }
            }
        }

        private void Download_OnDownloadCompleted(string updateDir)
        {
            // The install control exists only after its tab has been opened once; until then a
            // finished download does not trigger DoUpdate.
            var install_ = this.Controls.Find("__INSTALL__", true);
            if (install_.Length == 0)
                return;

            ((ucInstall)install_[0]).DoUpdate();
        }

        /// <summary>
        /// Records the state and informs the server: GET_UPDATES with a START action when a
        /// download begins, DOWNLOAD_FINISHED when it ends. Both calls dereference UserIdentity, so
        /// they need a logged-on user.
        /// </summary>
        private void Download_OnUserIsDownloading(bool downloadInProgress)
        {
            this._downloadInProgress = downloadInProgress;
            if (downloadInProgress)
                Kernel.Core.Response_Get(Kernel.Core.UserIdentity.UserIdentity, false, Opus.Nucleus.Core.Request.MainType.UPDATER, Opus.Nucleus.Core.Request.Type.GET_UPDATES, new string[] { Opus.Nucleus.Core.CurrentAction.Action.START.ToString() });
            else
                Kernel.Core.Response_Get(Kernel.Core.UserIdentity.UserIdentity, false, Opus.Nucleus.Core.Request.MainType.UPDATER, Opus.Nucleus.Core.Request.Type.DOWNLOAD_FINISHED, new string[0]);
        }

        private void Download_OnUserLoggedOff(ucDownload download)
        {
            if (this._bwUserAlive != null)
            {
                // CancelAsync only sets CancellationPending; the worker sees it after its current
                // 30-second sleep. Exceptions from stopping or disposing are ignored.
                try { this._bwUserAlive.CancelAsync(); }
                catch { }
                try { this._bwUserAlive.Dispose(); }
                catch { }
                this._bwUserAlive = null;
            }

            pnlDownload.Controls.Remove(download);
            this.ShowLogIn();

            // Re-centers the new login control, which ShowLogIn adds without setting a position.
            this.frmMain_Resize(this, new EventArgs());
        }

        private void Install_OnInstallVersion(string sourceDir)
        {
            if (_downloadInProgress)
            {
                this.ShowError(null, Kernel.Configuration.LanguageTexts.GetText("noinstall_download"));
                return;
            }

            using (Process process = new Process())
            {
                // Unlike Download_OnStartSetup, any existing file is run directly without the
                // ".exe" check; anything else is treated as a folder holding the setup file.
                if (File.Exists(sourceDir))
                    process.StartInfo.FileName = sourceDir;
                else
                    process.StartInfo.FileName = string.Format(@"{0}{1}WeltanixSetup.exe", sourceDir, Path.DirectorySeparatorChar);

                try
                {
                    process.Start();
                    this.Close();
                }
                catch (Exception ex)
                {
                    this.ShowError(null, ex.Message);
                }
            }
        }
        #endregion

        /// <summary>
        /// A new login control is created each time; callers remove the previous download control
        /// first.
        /// </summary>
        private void ShowLogIn()
        {
            var login = new ucLogin() { Name = "__LOGIN__" };
            login.OnUserLoggedOn += new ucLogin.Delegate_OnUserLoggedOn(this.Login_OnUserLoggedOn);
            login.OnLanguageChanged += new ucLogin.Delegate_OnLanguageChanged(this.Login_OnLanguageChanged);
            this.pnlDownload.Controls.Add(login);
            login.Show();
            login.Focus();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Callers must make sure a login control is present, because login[0] is indexed without a
        /// check. The control is centered across the form width minus the tab strip and across the
        /// strip's height. For example, width 784, strip 24 and login 300 give a left of
        /// (784-24-300)/2 = 230.
        /// </summary>
        private Tuple<int, int> Login_Position()
        {
            //Position Login center
            var login = this.pnlDownload.Controls.Find("__LOGIN__", false);
            var left = (this.Width - this.xtcUpdater.Width - login[0].Width) / 2;
            var top = (this.xtcUpdater.Height - login[0].Height) / 2;

            return Tuple.Create(left, top);
        }

        private void Login_OnLanguageChanged()
        {
            // The second argument is the fallback text used when no translation exists.
            this.tpInstall.Text = Kernel.Configuration.LanguageTexts.GetText("installation", "Installation");
            this.tpDownload.Text = Kernel.Configuration.LanguageTexts.GetText("download", "Download");

            // These controls exist only if their tabs have been opened, so each refresh is guarded
            // by a Find.
            var install = this.Controls.Find("__INSTALL__", true);
            if (install.Length > 0)
                ((ucInstall)install[0]).SetLanguageText();

            install = this.Controls.Find("__UPDATEDOWNLOAD__", true);
            if (install.Length > 0)
                ((ucUpdateDownload)install[0]).SetLanguageText();
        }

        #region  -- userfunctions --

        #region - thread -

        /// <summary>
        /// Runs on a worker thread. The loop sleeps before each poll, so the first USER_ALIVE goes
        /// out 30 seconds after logon. Reply parameter 1 is either "shutdown" or a boolean, and
        /// false means the server has ended the session.
        /// </summary>
        private void BWUserAlive_DoWork(object sender, DoWorkEventArgs e)
        {
            this._fServerShutDown = false;

            while (!e.Cancel && !((BackgroundWorker)sender).CancellationPending)
            {
                System.Threading.Thread.Sleep(30 * 1000);
                if (Kernel.Core.UserIdentity != null)
                {
                    string[] parameters = new string[2];
                    parameters[0] = Program._MainFrame._iNormalDownloadInPercent.ToString();
                    parameters[1] = Program._MainFrame._iUpdateDownloadInPercent.ToString();

                    var response = Kernel.Core.Response_Get(Kernel.Core.UserIdentity.UserIdentity, true, Opus.Nucleus.Core.Request.MainType.UPDATER, Opus.Nucleus.Core.Request.Type.USER_ALIVE, parameters);
                    // If the identity was cleared during the request, the worker cancels and
                    // disposes itself; the loop then exits at its next condition check.
                    if (Kernel.Core.UserIdentity == null)
                    {
                        try { this._bwUserAlive.CancelAsync(); }
                        catch { }
                        try { this._bwUserAlive.Dispose(); }
                        catch { }
                        this._bwUserAlive = null;
                    }
                    if (!string.IsNullOrEmpty(response))
                    {
                        if (Opus.Nucleus.Coding.Response.Get_Parameter(response, 1) == "shutdown")
                        {
                            if (!_fServerShutDown)
                            {
                                // Reply parameter 2 fills the "#1" placeholder, and parameter 3 is
                                // a language key whose text is passed as well.
                                var message = Kernel.Configuration.LanguageTexts.GetText("servershutdown_t", "Server shutdown in #1", Opus.Nucleus.Coding.Response.Get_Parameter(response, 2), Kernel.Configuration.LanguageTexts.GetText(Opus.Nucleus.Coding.Response.Get_Parameter(response, 3)));
                                ShowWarning(null, message);
                                _fServerShutDown = true;
                            }
                        }
                        else if (!Convert.ToBoolean(Opus.Nucleus.Coding.Response.Get_Parameter(response, 1)))
                        {
                            if (Kernel.Core.UserIdentity != null)
                            {
                                // CancelDownloadAndShowLogin and ShowInformation both marshal to
                                // the UI thread, because this code runs on the worker.
                                this.CancelDownloadAndShowLogin();
                                this.ShowInformation(null, Kernel.Configuration.LanguageTexts.GetText("inf_syslogoff"));
                            }
                            try { this._bwUserAlive.CancelAsync(); }
                            catch { }
                            try { this._bwUserAlive.Dispose(); }
                            catch { }
                            this._bwUserAlive = null;

                            return;
                        }
                    }
                }
            }
        }

        private delegate void Delegate_InvokeMethod();

        /// <summary>
        /// Can be called from the worker thread, so it re-enters itself through Invoke. It acts
        /// only if a download control exists, setting its cancel flag before running the normal
        /// logoff path.
        /// </summary>
        private void CancelDownloadAndShowLogin()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_InvokeMethod(CancelDownloadAndShowLogin));
                return;
            }

            var download_ = this.Controls.Find("__DOWNLOAD__", true);
            if (download_.Length > 0)
            {
                ((ucDownload)download_[0]).CancelDownload = true;
                this.Download_OnUserLoggedOff((ucDownload)download_[0]);
            }
        }

        /// <summary>
        /// A new worker is made for each logon. WorkerSupportsCancellation must be true, or the
        /// CancelAsync calls elsewhere would throw.
        /// </summary>
        private void StartUserAliveThread()
        {
            this._bwUserAlive = new BackgroundWorker();
            this._bwUserAlive.DoWork += new DoWorkEventHandler(this.BWUserAlive_DoWork);
            this._bwUserAlive.WorkerSupportsCancellation = true;
            this._bwUserAlive.RunWorkerAsync();
        }

        #endregion

        #region - message -

        private delegate void Delegate_ShowMessage(string title, string text);

        /// <summary>
        /// Each message helper marshals to the UI thread when needed. A null or empty title selects
        /// the Kernel.Core overload without a title.
        /// </summary>
        private void ShowError(string title, string text)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ShowMessage(ShowError), title, text);
                return;
            }

            if (string.IsNullOrEmpty(title))
                Kernel.Core.ShowError(text);
            else
                Kernel.Core.ShowError(title, text);
        }

        private void ShowInformation(string title, string text)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ShowMessage(ShowInformation), title, text);
                return;
            }

            if (string.IsNullOrEmpty(title))
                Kernel.Core.ShowInformation(text);
            else
                Kernel.Core.ShowInformation(title, text);
        }

        private void ShowWarning(string title, string text)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ShowMessage(ShowWarning), title, text);
                return;
            }

            if (string.IsNullOrEmpty(title))
                Kernel.Core.ShowWarning(text);
            else
                Kernel.Core.ShowWarning(title, text);
        }

        #endregion

        #endregion

        /// <summary>
        /// Centers the login control once the form has taken its real size.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            this.frmMain_Resize(this, new EventArgs());
        }
    }
}
