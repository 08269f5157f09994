/*
 * Lets the user pick a distribution, an installed version and a target version, asks the server to
 * generate an update package, downloads it and can pass the resulting setup file to a listener.
 * When the control becomes visible it loads the distribution list once; picking a distribution
 * loads that distribution's versions into both version boxes and preselects the installed version
 * read from a local table. The Download button checks the selection and starts a BackgroundWorker
 * whose work polls the server until generation is no longer "working", then downloads through an
 * HTTP or web-service downloader that reports progress through callbacks marshalled to the UI
 * thread. The Cancel button sets the shared _cancelDownload flag, which the polling loop reads and
 * the downloader reads through a callback. A 30-second keep-alive timer runs while the worker is
 * busy, and RunWorkerCompleted reports the outcome and unlocks the selection controls.
 */
using Lordelix.Weltanix.Updater.Download;
using Lordelix.Weltanix.Updater.Tools;
using LORDELIX.DHTable;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using static LORDELIX.Opus.Nucleus.Coding;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;
using LORDELIX.Opus.Transfer.Weltanix.Updater;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Request = LORDELIX.Opus.Nucleus.Core.Request;
using CurrentAction = LORDELIX.Opus.Nucleus.Core.CurrentAction;

namespace Lordelix.Weltanix.Updater.UI
{
  public class ucUpdateDownload : UserControl
  {
    /// <summary>
    /// Filled by LoadDistributionListFromServer and reset to null when that fails; null means "not
    /// loaded", so the next visible change tries again.
    /// </summary>
    public CDistributionList m_DistributionList;
    /// <summary>
    /// Replaced on every successful version load for the selected distribution; a failed load
    /// leaves the previous list in place.
    /// </summary>
    public CDistributionVersionList m_DistributionVersionList;
    /// <summary>
    /// Non-null only between TimerStart and TimerStop; it is always created and disposed on the UI
    /// thread.
    /// </summary>
    private System.Windows.Forms.Timer _timer;
    /// <summary>
    /// Written by the Cancel button on the UI thread and read on the worker thread. Download_Begin
    /// clears it at the start of each run, and RunWorkerCompleted clears it after reporting a
    /// cancel.
    /// </summary>
    private bool _cancelDownload;
    /// <summary>
    /// Becomes true only after the downloaded .part file has been renamed to its final name;
    /// RunWorkerCompleted reads it to decide whether to report success.
    /// </summary>
    private bool _bDownloadSuccessful;
    private IContainer components;
    private Label m_lblUpdDistribution;
    private ComboBoxEdit m_cbUpdFromVersion;
    private Label m_lblUpdFromVersion;
    private Label m_lblUpdToVersion;
    private ComboBoxEdit m_cbUpdToVersion;
    private Label m_lblUpdLicense;
    private ComboBoxEdit m_cbUpdLicense;
    private CheckEdit m_chkUpdInstallAfterDownload;
    private GroupBox m_gbUpdMainGroupBox;
    private SimpleButton m_btnDownload;
    private ComboBoxEdit m_cbUpdDistribution;
    private SimpleButton m_btnCancelDownload;
    private ProgressBar m_pbProgress;
    private Label m_lblProcessBarAction;
    private GroupBox m_gbLine;

    /// <summary>
    /// Raised on the UI thread with the path of the renamed setup file, and only while the "start
    /// setup" box is checked.
    /// </summary>
    internal event ucUpdateDownload.Delegate_OnStartSetup OnStartSetup;

    /// <summary>
    /// Raised on the worker thread, with the update directory rather than the file path.
    /// </summary>
    internal event ucUpdateDownload.Delegate_OnDownloadCompleted OnDownloadCompleted;

    /// <summary>
    /// Holds only a file name without a directory, ending in ".exe.part"; it is set in
    /// Download_Begin and used by RunWorkerCompleted when a cancel is reported.
    /// </summary>
    private string m_sNewFilename = "";

    /// <summary>
    /// The localized texts from SetLanguageText replace the designer texts, and the setup box
    /// starts checked.
    /// </summary>
    public ucUpdateDownload()
    {
      this.InitializeComponent();
      this.m_lblProcessBarAction.Text = "";
      this.m_chkUpdInstallAfterDownload.Checked = true;
      this.BackColor = Color.Transparent;
      this.SetLanguageText();
    }

    public void ActivateAllControls(bool bActivate = true)
    {
      this.ActivateTopControls(bActivate);
      this.ActivateBottomControls(bActivate);
    }

    /// <summary>
    /// The top controls are the selection inputs and the Download button; they are locked during a
    /// download so the selection cannot change mid-run.
    /// </summary>
    public void ActivateTopControls(bool bActivate = true)
    {
      this.m_cbUpdDistribution.Enabled = bActivate;
      this.m_lblUpdDistribution.Enabled = bActivate;
      this.m_cbUpdFromVersion.Enabled = bActivate;
      this.m_lblUpdFromVersion.Enabled = bActivate;
      this.m_lblUpdToVersion.Enabled = bActivate;
      this.m_cbUpdToVersion.Enabled = bActivate;
      this.m_lblUpdLicense.Enabled = bActivate;
      this.m_cbUpdLicense.Enabled = bActivate;
      this.m_chkUpdInstallAfterDownload.Enabled = bActivate;
      this.m_btnDownload.Enabled = bActivate;
    }

    /// <summary>
    /// The progress bar and the Cancel button are enabled only while a download is running.
    /// </summary>
    public void ActivateBottomControls(bool bActivate = true)
    {
      this.m_pbProgress.Enabled = bActivate;
      this.m_btnCancelDownload.Enabled = bActivate;
    }

    /// <summary>
    /// Each key is looked up with the English text passed as its second argument, replacing the
    /// German captions set by InitializeComponent.
    /// </summary>
    internal void SetLanguageText()
    {
      this.m_lblProcessBarAction.Text = "";
      this.m_gbUpdMainGroupBox.Text = Configuration.LanguageTexts.GetText((object) "UpDo_Grp_downloadupdate", "Download Update");
      this.m_lblUpdDistribution.Text = Configuration.LanguageTexts.GetText((object) "UpDo_Distribution", "Distribution:");
      this.m_lblUpdLicense.Text = Configuration.LanguageTexts.GetText((object) "UpDo_License", "License:");
      this.m_lblUpdFromVersion.Text = Configuration.LanguageTexts.GetText((object) "UpDo_FromVersion", "From Version:");
      this.m_lblUpdToVersion.Text = Configuration.LanguageTexts.GetText((object) "UpDo_ToVersion", "To Version:");
      this.m_chkUpdInstallAfterDownload.Text = Configuration.LanguageTexts.GetText((object) "UpDo_InstallAfterDownload", "Start setup after download");
      this.m_btnDownload.Text = Configuration.LanguageTexts.GetText((object) "UpDo_Btn_Download", "Download");
      this.m_btnCancelDownload.Text = Configuration.LanguageTexts.GetText((object) "UpDo_Btn_CancelDownload", "Cancel");
    }

    /// <summary>
    /// Sends the customer number and deserializes the XML reply into a CDistributionList sorted for
    /// the combo box. Any exception is logged as ERR5 and shown, the list is set back to null and
    /// false is returned.
    /// </summary>
    private bool LoadDistributionListFromServer()
    {
      try { 
        Dictionary<string, string> dictionary = new Dictionary<string, string>()
        {
          {
            "iCustomerNumber",
            Core.Kdnr_dh.ToString()
          }
        };
        string xml = Core.Response_Get(Core.UserIdentity.UserIdentity, true, Request.MainType._requestBI, Request.Type._requestTypeUpdateDistributionsGet, (Dictionary<string, string>) dictionary);
        StringReader reader = new StringReader(xml);
        this.m_DistributionList = (CDistributionList) new XmlSerializer(new CDistributionList().GetType()).Deserialize((TextReader) reader);
        this.m_DistributionList.SortForComboBox();
      }
      catch (Exception ex)
      {
        string msg = string.Format("ERR5 {0}{1}", (object) ex.Message, (object) ex.StackTrace);
        Core._Trace.Information(msg);
        MessageBox.Show(ex.Message, "Err5");
        this.m_DistributionList = null;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Works like LoadDistributionListFromServer, keyed by the distribution id. On failure it logs
    /// ERR4 and returns false without clearing m_DistributionVersionList; LoadVersions then empties
    /// both combo boxes.
    /// </summary>
    private bool LoadDistributionVersionListFromServer(int iDStrangId)
    {
        try
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
            {
                "DStrangId",
                iDStrangId.ToString()
            }
            };
            string xml = Core.Response_Get(Core.UserIdentity.UserIdentity, true, Request.MainType._requestBI, Request.Type._requestTypeUpdateDistributionVersionsGet, (Dictionary<string, string>)dictionary);
            StringReader reader = new StringReader(xml);
            this.m_DistributionVersionList = (CDistributionVersionList)new XmlSerializer(new CDistributionVersionList().GetType()).Deserialize((TextReader)reader);
            this.m_DistributionVersionList.SortForComboBox();
        }
        catch (Exception ex)
        {
            string msg = string.Format("ERR4 {0}{1}", (object)ex.Message, (object)ex.StackTrace);
            Core._Trace.Information(msg);
            MessageBox.Show(ex.Message, "Err4");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Downloader callbacks call this off the UI thread, so it re-invokes itself synchronously
    /// through the control. It ignores any control that is not a ProgressBar, and it zeroes both
    /// the bar and the shared percentage kept on the main frame.
    /// </summary>
    private void SetProgressMax(Control control, int value)
    {
        if (this.InvokeRequired)
        {
            control.Invoke((Delegate)new ucUpdateDownload.Delegate_InvokeControlValue(this.SetProgressMax), new object[2]
            {
        (object) control,
        (object) value
            });
        }
        else
        {
            // From here on the code runs on the UI thread.
            if (!(control is ProgressBar progressBar))
                return;
            Program._MainFrame._iUpdateDownloadInPercent = 0;
            progressBar.Maximum = value;
            progressBar.Minimum = 0;
            progressBar.Value = 0;
        }
    }

    /// <summary>
    /// The controlName argument is ignored; every call targets m_pbProgress.
    /// </summary>
    private void Download_OnSetProgressMax(string controlName, int iValue)
    {
      this.SetProgressMax((Control) this.m_pbProgress, iValue);
    }

    /// <summary>
    /// Text updates from the downloader are accepted and discarded.
    /// </summary>
    private void Download_OnSetText(string controlName, string text)
    {
    }

    /// <summary>
    /// Marshals to the UI thread like SetProgressMax, then publishes an integer percentage to the
    /// main frame. For example, a value of 250 with a Maximum of 1000 gives 100 * 250 / 1000 = 25.
    /// </summary>
    private void SetProgressValue(Control control, int value)
    {
        if (this.InvokeRequired)
        {
            control.Invoke((Delegate)new ucUpdateDownload.Delegate_InvokeControlValue(this.SetProgressValue), new object[2]
            {
        (object) control,
        (object) value
            });
        }
        else
        {
            if (!(control is ProgressBar progressBar))
                return;
            // The percentage is skipped while Maximum is 0, which avoids dividing by zero after
            // SetProgressMax(…, 0).
            if (progressBar.Maximum > 0)
                Program._MainFrame._iUpdateDownloadInPercent = 100 * value / progressBar.Maximum;
            progressBar.Value = value;
        }
    }

    private void Download_OnSetProgressValue(string controlName, int iValue)
    {
      this.SetProgressValue((Control) this.m_pbProgress, iValue);
    }

    /// <summary>
    /// The controlName argument is ignored, and the bar value is read directly.
    /// </summary>
    private int Download_OnGetProgressValue(string controlName)
    {
      return this.m_pbProgress.Value;
    }

    /// <summary>
    /// Checks the selections in order, shows the first problem found and returns false. It requires
    /// a distribution and both versions, and the installed version's integer must be strictly lower
    /// than the target's.
    /// </summary>
    private bool CheckData()
    {
      if (this.m_cbUpdDistribution.SelectedIndex < 0)
      {
        MessageBox.Show(Configuration.LanguageTexts.GetText((object) "UpDo_Msg_ChooseDistribution", "Please choose a distribution."), "Info", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (this.m_cbUpdFromVersion.SelectedIndex < 0)
      {
        MessageBox.Show(Configuration.LanguageTexts.GetText((object) "UpDo_Msg_ChooseInstalledVersion", "Please choose your installed version."), "Info", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (this.m_cbUpdToVersion.SelectedIndex < 0)
      {
        MessageBox.Show(Configuration.LanguageTexts.GetText((object) "UpDo_Msg_ChooseTargetVersion", "Please choose the version you want update to."), "Info", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      // These casts rely on LoadVersions filling both boxes with CDistributionVersion items.
      CDistributionVersion fromVersion = (CDistributionVersion) this.m_cbUpdFromVersion.SelectedItem;
      CDistributionVersion toVersion = (CDistributionVersion) this.m_cbUpdToVersion.SelectedItem;
      if (fromVersion.GetIntVersion() == toVersion.GetIntVersion())
      {
        MessageBox.Show(Configuration.LanguageTexts.GetText((object) "UpDo_Msg_ErrorSameVersions", "Your installed version and the version you want update to can not be the same."), "Info", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (fromVersion.GetIntVersion() > toVersion.GetIntVersion())
      {
        MessageBox.Show(Configuration.LanguageTexts.GetText((object) "UpDo_Msg_ErrorFromHigherThanTo", "Your installed version can not be higher than the version you want update to."), "Info", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      return true;
    }

    /// <summary>
    /// RunWorkerAsync returns at once and DoWork runs on a pool thread. Because the worker is
    /// started from the UI thread, RunWorkerCompleted later runs on the UI thread.
    /// </summary>
    private void m_btnDownload_Click(object sender, EventArgs e)
    {
      if (!this.CheckData())
        return;
      this.ActivateTopControls(false);
      this.ActivateBottomControls(true);
      using (BackgroundWorker backgroundWorker = new BackgroundWorker())
      {
        backgroundWorker.DoWork += new DoWorkEventHandler(this.BWDownload_DoWork);
        backgroundWorker.WorkerSupportsCancellation = true;
        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BWDownload_RunWorkerCompleted);
        backgroundWorker.RunWorkerAsync();
      }
    }

    /// <summary>
    /// Runs on the worker thread. It creates a timestamped update folder, polls the server until
    /// the package is generated, downloads it as a .part file, renames it, and then signals
    /// completion and setup. Every UI change goes through BeginInvoke or the marshalling helpers.
    /// </summary>
    private void Download_Begin()
    {
      // Both flags are cleared on every run, so an earlier cancel or success does not carry over.
      this._cancelDownload = false;
      this._bDownloadSuccessful = false;
      string sUpdateDir = Configuration.GetUpdatesDirectory();
      // The temp folder is built from the "temp" environment variable plus "FP_Updater" and is
      // passed to the downloader by reference.
      string sTempDir = string.Format("{0}{1}FP_Updater", (object) Environment.GetEnvironmentVariable("temp"), (object) Path.DirectorySeparatorChar);
      // Each run gets a subfolder named "Weltanix-Update-" plus the current time in yyyyMMddHHmm
      // format. The folder is created before the selection is checked, so it can exist even when
      // the method returns early.
      sUpdateDir = sUpdateDir + (object) Path.DirectorySeparatorChar + "Weltanix-Update-" + LORDELIX.Opus.Nucleus.Core.DateString(false, "yyyyMMddHHmm");
      if (!Directory.Exists(sUpdateDir))
        Directory.CreateDirectory(sUpdateDir);
      if (this.m_cbUpdFromVersion.SelectedItem == null || this.m_cbUpdToVersion.SelectedItem == null)
        return;
      CDistributionVersion fromVersion = (CDistributionVersion) this.m_cbUpdFromVersion.SelectedItem;
      CDistributionVersion toVersion = (CDistributionVersion) this.m_cbUpdToVersion.SelectedItem;
      CDistribution distribution = (CDistribution) this.m_cbUpdDistribution.SelectedItem;
      // Tells the server that the current action is UpdateGenerate; the reply is not used.
      Core.Response_Get(Core.UserIdentity.UserIdentity, false, Request.MainType._requestDesktop, Request.Type._requestTypeDesktopCurrentAction, CurrentAction.Action.UpdateGenerate.ToString());
      // The server receives these parameters in this order: session GUID, distribution id, from
      // version, to version, customer number.
      string[] requestParameters = new string[5]
      {
        Core.UserIdentity._GUID.ToString(),
        distribution.Id.ToString(),
        fromVersion.ToString(),
        toVersion.ToString(),
        Core.Kdnr_dh.ToString()
      };
      string xml = null;
      string sResponseParameter = "";
      int iWaitSeconds = 0;
      // BeginInvoke queues the UI change without waiting. The marquee style shows activity while
      // the server generates the package.
      this.BeginInvoke((Delegate) new MethodInvoker(() =>
      {
        this.SetProgressMax((Control) this.m_pbProgress, 100);
        this.m_lblProcessBarAction.Text = "Generating Update...";
        this.m_pbProgress.Style = ProgressBarStyle.Marquee;
      }));
      // The first request is sent without waiting; after that the wait grows by one second per
      // round up to 10 s, so the sleeps run 0, 1, 2 … 10, 10 … seconds.
      do
      {
        if (iWaitSeconds > 0)
          Thread.Sleep(iWaitSeconds * 1000);
        xml = Core.Response_Get(Core.UserIdentity.UserIdentity, true, Request.MainType._requestWeltanixUpdater, Request.Type._requestTypeWeltanixUpdaterNewVersionGenerate, requestParameters);
        // An empty reply only lengthens the wait, and the check below then ends the run without a
        // message.
        if (string.IsNullOrEmpty(xml))
        {
          if (iWaitSeconds < 10)
            ++iWaitSeconds;
        }
        else
        {
          // The first response parameter is "working" while generation continues. Otherwise it is
          // either "DependingManufacturer" or the path of the generated file.
          sResponseParameter = Response.Get_Parameter(xml, 1);
          if (iWaitSeconds < 10)
            ++iWaitSeconds;
        }
        // Both a cancel and an empty reply reset the progress UI and leave the method; the finally
        // block in BWDownload_DoWork then ends the server action.
        if (this._cancelDownload || string.IsNullOrEmpty(xml))
        {
          this.BeginInvoke((Delegate) new MethodInvoker(() =>
          {
            this.m_pbProgress.Style = ProgressBarStyle.Blocks;
            this.m_lblProcessBarAction.Text = "";
          }));
          return;
        }
      }
      while (sResponseParameter.Equals("working"));
      // No update package exists for this combination, so nothing is downloaded and
      // _bDownloadSuccessful stays false. The message box is shown from the worker thread.
      if (sResponseParameter.Equals("DependingManufacturer"))
      {
        string text = Configuration.LanguageTexts.GetText((object) "UpDo_ErrorUpdateNotAvailable", "For this version is currently no update available.\nPlease download the full version.");
        MessageBox.Show(text, "Info", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      else
      {
        // Ends the UpdateGenerate action before the UpdateDownload action is announced further
        // down.
        Core.Response_Get(Core.UserIdentity.UserIdentity, false, Request.MainType._requestDesktop, Request.Type._requestTypeDesktopCurrentActionEnd);
        this.BeginInvoke((Delegate) new MethodInvoker(() =>
        {
          this.m_pbProgress.Style = ProgressBarStyle.Blocks;
          this.m_lblProcessBarAction.Text = "Download Update...";
        }));
        // The final name is the server's file name without its extension, then "_", the timestamp,
        // "_", the distribution name and ".exe.part". For example, "Setup.exe" for distribution
        // "Pro" becomes "Setup_<yyyyMMddHHmm>_Pro.exe.part".
        string fileName = Path.GetFileName(sResponseParameter);
        this.m_sNewFilename = Path.GetFileNameWithoutExtension(fileName) + "_" + LORDELIX.Opus.Nucleus.Core.DateString(false, "yyyyMMddHHmm") + "_" + distribution.Name + ".exe.part";
        string Destination = sUpdateDir + (object) Path.DirectorySeparatorChar + this.m_sNewFilename;
        Queue<DownloadFile> Container = new Queue<DownloadFile>();
        // Directory and the first download parameter use the same key: 5, customer number,
        // distribution id, to version and from version joined by underscores. For example,
        // customer 1234, id 41 and versions T and F give "5_1234_41_T_F".
        Container.Enqueue(new DownloadFile()
        {
          Directory = string.Format("{0}_{1}_{2}_{3}_{4}", (object) 5, (object) Core.Kdnr_dh, (object) distribution.Id, (object) toVersion.ToString(), (object) fromVersion.ToString()),
          FileName = fileName,
          Destination = Destination,
          CreateEntry = false,
          Manufacturer = "TEST",
          DownloadParameter = new string[3]
          {
            string.Format("{0}_{1}_{2}_{3}_{4}", (object) 5, (object) Core.Kdnr_dh, (object) distribution.Id, (object) toVersion.ToString(), (object) fromVersion.ToString()),
            fileName,
            "1"
          },
          CRC = ""
        });
        // A cancel pressed during the short window after generation skips the download entirely.
        if (this._cancelDownload)
        {
          this.BeginInvoke((Delegate) new MethodInvoker(() => this.m_lblProcessBarAction.Text = ""));
        }
        else
        {
          Core.Response_Get(Core.UserIdentity.UserIdentity, false, Request.MainType._requestDesktop, Request.Type._requestTypeDesktopCurrentAction, CurrentAction.Action.UpdateDownload.ToString());
          // A configuration flag chooses the web-service downloader or the HTTP downloader. Both
          // are wired to the same cancel and progress callbacks.
          cIDownload download = !Configuration.OtherInformation._useWebServiceDownload ? (cIDownload) new Download_Http() : (cIDownload) new Download_WebService();
          download.OnGetCancelDownload += new cIDownload.Delegate_OnGetCancelDownload(this.Download_OnGetCancelDownload);
          download.OnGetProgressValue += new cIDownload.Delegate_OnGetProgressValue(this.Download_OnGetProgressValue);
          download.OnSetProgressValue += new cIDownload.Delegate_OnSetProgressValue(this.Download_OnSetProgressValue);
          download.OnSetText += new cIDownload.Delegate_OnSetText(this.Download_OnSetText);
          download.OnSetProgressMax += new cIDownload.Delegate_OnSetProgressMax(this.Download_OnSetProgressMax);
          // A true return is treated as failure: the .part file keeps its name and the method
          // returns after resetting the label.
          bool bDownloadFailed = download.Download_Do(Container, ref sUpdateDir, ref sTempDir);
          // Removing the ".part" suffix gives the final file name, which ends in ".exe".
          string sSetupFile = Destination.Substring(0, Destination.Length - ".part".Length);
          if (!bDownloadFailed)
            File.Move(Destination, sSetupFile);
          Core.Response_Get(Core.UserIdentity.UserIdentity, false, Request.MainType._requestDesktop, Request.Type._requestTypeDesktopCurrentActionEnd);
          this.BeginInvoke((Delegate) new MethodInvoker(() => this.m_lblProcessBarAction.Text = ""));
          if (bDownloadFailed)
            return;
          this._bDownloadSuccessful = true;
          // This runs on the worker thread and passes the folder, not the setup file.
          if (this.OnDownloadCompleted != null)
            this.OnDownloadCompleted(sUpdateDir);
          // StartSetup blocks this thread until the UI thread has handled the setup request.
          this.StartSetup(sSetupFile);
        }
      }
    }

    /// <summary>
    /// Uses a synchronous Invoke, so the worker waits while OnStartSetup runs. The argument is the
    /// path of the renamed setup file from Download_Begin.
    /// </summary>
    private void StartSetup(string updateDir)
    {
      if (this.InvokeRequired)
      {
        this.Invoke((Delegate) new ucUpdateDownload.Delegate_InvokeMethodString(this.StartSetup), new object[1]
        {
          (object) updateDir
        });
      }
      else
      {
        if (!this.m_chkUpdInstallAfterDownload.Checked || this.OnStartSetup == null)
          return;
        this.OnStartSetup(updateDir);
      }
    }

    /// <summary>
    /// The timer has to be created on the UI thread, which TimerStart ensures. Exceptions are
    /// logged as ERR3 and shown here, so RunWorkerCompleted never receives an error. The finally
    /// block always stops the timer and ends the server action.
    /// </summary>
    private void BWDownload_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        this.TimerStart();
        this.Download_Begin();
      }
      catch (Exception ex)
      {
        string msg = string.Format("ERR3 {0}{1}", (object) ex.Message, (object) ex.StackTrace);
        Core._Trace.Information(msg);
        MessageBox.Show(ex.Message, "Err3");
      }
      finally
      {
        this.TimerStop();
        Core._Trace.Information("Resuming server timer");
        Core.Response_Get(Core.UserIdentity.UserIdentity, false, Request.MainType._requestDesktop, Request.Type._requestTypeDesktopCurrentActionEnd);
      }
    }

    /// <summary>
    /// Runs on the UI thread after DoWork. A cancel is reported first (with an attempt to delete
    /// the partial file); otherwise success is reported if the flag is set. Both paths then reset
    /// the bar and the controls.
    /// </summary>
    private void BWDownload_RunWorkerCompleted(
      object sender,
      RunWorkerCompletedEventArgs e)
    {
        if (this._cancelDownload)
        {
            try
            {
                // m_sNewFilename holds only a file name, so File.Delete resolves it against the
                // process's current directory.
                File.Delete(this.m_sNewFilename);
            }
            catch (Exception ex)
            {
                string msg = string.Format("ERR2 {0}{1}", (object)ex.Message, (object)ex.StackTrace);
                Core._Trace.Information(msg);
                MessageBox.Show(ex.Message, "Err2");
            }
            MessageBox.Show("Download aborted.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            this._cancelDownload = false;
        }
        else
        {
            // Setting the maximum to 100 also zeroes the bar value.
            this.SetProgressMax((Control)this.m_pbProgress, 100);
            if (this._bDownloadSuccessful)
            {
                MessageBox.Show("Download successful.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        // A maximum of 0 leaves the bar empty and makes SetProgressValue skip the percentage.
        this.SetProgressMax((Control)this.m_pbProgress, 0);
        this.ActivateTopControls(true);
        this.ActivateBottomControls(false);
        // TimerStop does nothing if DoWork has already stopped the timer; likewise, errors from
        // the repeated end-action request below are ignored.
        this.TimerStop();
        try
        {
            Core._Trace.Information("Resuming server timer");
            Core.Response_Get(Core.UserIdentity.UserIdentity, false, Request.MainType._requestDesktop, Request.Type._requestTypeDesktopCurrentActionEnd);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Without a user identity every control is disabled. Otherwise the idle state is restored, and
    /// the distribution list is fetched only while the control is visible and nothing has been
    /// loaded yet.
    /// </summary>
    private void ucUpdateDownload_VisibleChanged(object sender, EventArgs e)
    {
      if (Core.UserIdentity == null)
      {
        this.ActivateAllControls(false);
      }
      else
      {
        this.ActivateTopControls(true);
        this.ActivateBottomControls(false);
        if (!this.Visible || this.m_DistributionList != null)
          return;
        if (!this.LoadDistributionListFromServer())
          return;
        ComboBoxItemCollection items = this.m_cbUpdDistribution.Properties.Items;
        items.BeginUpdate();
        int iIndex = 0;
        int iSelectedIndex = -1;
        try
        {
          foreach (CDistribution distribution in this.m_DistributionList.DistributionList)
          {
            // Distribution id 41 is preselected when present; if it is absent the index stays -1
            // and nothing is selected.
            if (distribution.Id == 41)
              iSelectedIndex = iIndex;
            ++iIndex;
            items.Add((object) distribution);
          }
        }
        finally
        {
          items.EndUpdate();
        }
        // A change of index raises m_cbUpdDistribution_SelectedIndexChanged, which loads the
        // versions.
        this.m_cbUpdDistribution.SelectedIndex = iSelectedIndex;
      }
    }

    /// <summary>
    /// Does nothing while the control is hidden. Both boxes receive the same versions in list
    /// order. The installed version is selected if it is found, otherwise the first item, and the
    /// target version is set to the first item.
    /// </summary>
    private void LoadVersions(CDistribution Distribution, int iCurrentVersion)
    {
      if (!this.Visible)
        return;
      if (!this.LoadDistributionVersionListFromServer(Distribution.Id))
      {
        this.m_cbUpdFromVersion.Properties.Items.Clear();
        this.m_cbUpdToVersion.Properties.Items.Clear();
        return;
      }
      ComboBoxItemCollection fromItems = this.m_cbUpdFromVersion.Properties.Items;
      ComboBoxItemCollection toItems = this.m_cbUpdToVersion.Properties.Items;
      fromItems.Clear();
      fromItems.BeginUpdate();
      toItems.Clear();
      toItems.BeginUpdate();
      int iIndex = 0;
      // Starting at 0 means the first version is selected when iCurrentVersion matches no entry,
      // including the fallback value 0.
      int iSelectedIndex = 0;
      try
      {
        foreach (CDistributionVersion distributionVersion in this.m_DistributionVersionList.DistributionVersionList)
        {
          fromItems.Add((object) distributionVersion);
          toItems.Add((object) distributionVersion);
          if (distributionVersion.GetIntVersion() == iCurrentVersion)
            iSelectedIndex = iIndex;
          ++iIndex;
        }
      }
      finally
      {
        fromItems.EndUpdate();
        toItems.EndUpdate();
      }
      this.m_cbUpdFromVersion.SelectedIndex = iSelectedIndex;
      if (iSelectedIndex < 0)
        return;
      this.m_cbUpdToVersion.SelectedIndex = 0;
    }

    /// <summary>
    /// Reads the installed version from the first row of a local table and packs it as major
    /// followed by two-digit minor and patch. For example, "5", 3 and 7 give "50307", which becomes
    /// 50307. If the path is missing or parsing fails (such as the "?" default), the value stays 0.
    /// </summary>
    private void m_cbUpdDistribution_SelectedIndexChanged(object sender, EventArgs e)
    {
        string str = CConfigurationPaths._GetValue("PathProject", (string)null);
        int iCurrentVersion = 0;
        if (str != null)
        {
            CSimpleTableEditor csimpleTableEditor = new CSimpleTableEditor();
            try
            {
                csimpleTableEditor.ReadFile(string.Format("{0}\\tables\\opus_dversion.dht", (object)str, (object)"\\"));
                string s = string.Format("{0}{1:D2}{2:D2}", (object)csimpleTableEditor.GetString(2, 0, "?"), (object)Convert.ToInt32(csimpleTableEditor.GetString(3, 0, "?")), (object)Convert.ToInt32(csimpleTableEditor.GetString(4, 0, "?")));
                iCurrentVersion = Convert.ToInt32(s);
            }
            catch (Exception ex)
            {
                string msg = string.Format("ERR1 {0}{1}", (object)ex.Message, (object)ex.StackTrace);
                Core._Trace.Information(msg);
                MessageBox.Show(ex.Message, "Err1");
            }
        }
        ComboBoxEdit comboBoxEdit = (ComboBoxEdit)sender;
        CDistribution selectedItem = (CDistribution)comboBoxEdit.SelectedItem;
        this.LoadVersions(selectedItem, iCurrentVersion);
    }

    /// <summary>
    /// Whenever the target index would exceed the installed index, it is pulled back to equal the
    /// installed index. Setting SelectedIndex raises this handler again, and the condition is then
    /// false.
    /// </summary>
    private void m_cbUpdToVersion_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.m_cbUpdFromVersion.SelectedIndex >= this.m_cbUpdToVersion.SelectedIndex)
        return;
      this.m_cbUpdToVersion.SelectedIndex = this.m_cbUpdFromVersion.SelectedIndex;
    }

    /// <summary>
    /// If the installed index falls below the target index, the target moves one entry before it.
    /// For example, from 3 and to 5 gives to 3 and then to 2. The resulting To handler call then
    /// returns because 3 &gt;= 2.
    /// </summary>
    private void m_cbUpdFromVersion_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.m_cbUpdFromVersion.SelectedIndex >= this.m_cbUpdToVersion.SelectedIndex)
        return;
      this.m_cbUpdToVersion.SelectedIndex = this.m_cbUpdFromVersion.SelectedIndex;
      if (this.m_cbUpdToVersion.SelectedIndex <= 0)
        return;
      --this.m_cbUpdToVersion.SelectedIndex;
    }

    /// <summary>
    /// The downloader polls this to learn whether the Cancel button was pressed.
    /// </summary>
    private bool Download_OnGetCancelDownload()
    {
      return this._cancelDownload;
    }

    /// <summary>
    /// A Windows Forms timer ticks on the thread that created it, so creation is marshalled to the
    /// UI thread. A timer that is already running is kept.
    /// </summary>
    private void TimerStart()
    {
      if (this.InvokeRequired)
      {
        this.Invoke((Delegate) new MethodInvoker(this.TimerStart));
        return;
      }
      if (this._timer != null)
        return;
      this._timer = new System.Windows.Forms.Timer();
      this._timer.Interval = 30000;
      this._timer.Tick += new EventHandler(this.Timer_ByPass_Tick);
      this._timer.Enabled = true;
    }

    /// <summary>
    /// Sends a keep-alive request every 30 seconds during a download; any failure is ignored.
    /// </summary>
    private void Timer_ByPass_Tick(object sender, EventArgs e)
    {
      try
      {
        Core.Response_Get(Core.UserIdentity.UserIdentity, false, Request.MainType._requestByPass, Request.Type._requestTypeByPassKeepAlive);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Marshalled like TimerStart. Setting the field to null lets the next run create a new timer,
    /// and a second call does nothing.
    /// </summary>
    private void TimerStop()
    {
      if (this.InvokeRequired)
      {
        this.Invoke((Delegate) new MethodInvoker(this.TimerStop));
        return;
      }
      if (this._timer == null)
        return;
      this._timer.Enabled = false;
      this._timer.Dispose();
      this._timer = (System.Windows.Forms.Timer) null;
    }

    /// <summary>
    /// Only sets the flag; the polling loop, the downloader callback and RunWorkerCompleted act on
    /// it.
    /// </summary>
    private void m_btnCancelDownload_Click(object sender, EventArgs e)
    {
      this._cancelDownload = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout with German captions that SetLanguageText overwrites. The license box is
    /// read-only with a single item, and the From box is sorted.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_cbUpdDistribution = new ComboBoxEdit();
      this.m_lblUpdDistribution = new Label();
      this.m_cbUpdFromVersion = new ComboBoxEdit();
      this.m_lblUpdFromVersion = new Label();
      this.m_lblUpdToVersion = new Label();
      this.m_cbUpdToVersion = new ComboBoxEdit();
      this.m_lblUpdLicense = new Label();
      this.m_cbUpdLicense = new ComboBoxEdit();
      this.m_chkUpdInstallAfterDownload = new CheckEdit();
      this.m_gbUpdMainGroupBox = new GroupBox();
      this.m_gbLine = new GroupBox();
      this.m_lblProcessBarAction = new Label();
      this.m_btnCancelDownload = new SimpleButton();
      this.m_pbProgress = new ProgressBar();
      this.m_btnDownload = new SimpleButton();
      ((ISupportInitialize) this.m_cbUpdDistribution.Properties).BeginInit();
      ((ISupportInitialize) this.m_cbUpdFromVersion.Properties).BeginInit();
      ((ISupportInitialize) this.m_cbUpdToVersion.Properties).BeginInit();
      ((ISupportInitialize) this.m_cbUpdLicense.Properties).BeginInit();
      ((ISupportInitialize) this.m_chkUpdInstallAfterDownload.Properties).BeginInit();
      this.m_gbUpdMainGroupBox.SuspendLayout();
      this.SuspendLayout();
      this.m_cbUpdDistribution.Location = new Point(101, 39);
      this.m_cbUpdDistribution.Name = "m_cbUpdDistribution";
      this.m_cbUpdDistribution.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.m_cbUpdDistribution.Size = new Size(212, 20);
      this.m_cbUpdDistribution.TabIndex = 6;
      this.m_cbUpdDistribution.SelectedIndexChanged += new EventHandler(this.m_cbUpdDistribution_SelectedIndexChanged);
      this.m_lblUpdDistribution.AutoSize = true;
      this.m_lblUpdDistribution.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.m_lblUpdDistribution.ForeColor = Color.White;
      this.m_lblUpdDistribution.Location = new Point(23, 42);
      this.m_lblUpdDistribution.Name = "m_lblUpdDistribution";
      this.m_lblUpdDistribution.Size = new Size(72, 13);
      this.m_lblUpdDistribution.TabIndex = 7;
      this.m_lblUpdDistribution.Text = "Distribution:";
      this.m_cbUpdFromVersion.Location = new Point(101, 82);
      this.m_cbUpdFromVersion.Name = "m_cbUpdFromVersion";
      this.m_cbUpdFromVersion.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.m_cbUpdFromVersion.Properties.Sorted = true;
      this.m_cbUpdFromVersion.Size = new Size(212, 20);
      this.m_cbUpdFromVersion.TabIndex = 8;
      this.m_cbUpdFromVersion.SelectedIndexChanged += new EventHandler(this.m_cbUpdFromVersion_SelectedIndexChanged);
      this.m_lblUpdFromVersion.AutoSize = true;
      this.m_lblUpdFromVersion.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.m_lblUpdFromVersion.ForeColor = Color.White;
      this.m_lblUpdFromVersion.Location = new Point(23, 85);
      this.m_lblUpdFromVersion.Name = "m_lblUpdFromVersion";
      this.m_lblUpdFromVersion.Size = new Size(71, 13);
      this.m_lblUpdFromVersion.TabIndex = 9;
      this.m_lblUpdFromVersion.Text = "Von Version:";
      this.m_lblUpdToVersion.AutoSize = true;
      this.m_lblUpdToVersion.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.m_lblUpdToVersion.ForeColor = Color.White;
      this.m_lblUpdToVersion.Location = new Point(344, 85);
      this.m_lblUpdToVersion.Name = "m_lblUpdToVersion";
      this.m_lblUpdToVersion.Size = new Size(77, 13);
      this.m_lblUpdToVersion.TabIndex = 10;
      this.m_lblUpdToVersion.Text = "Nach Version:";
      this.m_cbUpdToVersion.Location = new Point(428, 82);
      this.m_cbUpdToVersion.Name = "m_cbUpdToVersion";
      this.m_cbUpdToVersion.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.m_cbUpdToVersion.Size = new Size(212, 20);
      this.m_cbUpdToVersion.TabIndex = 11;
      this.m_cbUpdToVersion.SelectedIndexChanged += new EventHandler(this.m_cbUpdToVersion_SelectedIndexChanged);
      this.m_lblUpdLicense.AutoSize = true;
      this.m_lblUpdLicense.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.m_lblUpdLicense.ForeColor = Color.White;
      this.m_lblUpdLicense.Location = new Point(344, 42);
      this.m_lblUpdLicense.Name = "m_lblUpdLicense";
      this.m_lblUpdLicense.Size = new Size(41, 13);
      this.m_lblUpdLicense.TabIndex = 12;
      this.m_lblUpdLicense.Text = "Lizenz:";
      this.m_cbUpdLicense.EditValue = (object) "Standard Handelslizenz";
      this.m_cbUpdLicense.Location = new Point(429, 39);
      this.m_cbUpdLicense.Name = "m_cbUpdLicense";
      this.m_cbUpdLicense.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.m_cbUpdLicense.Properties.Items.AddRange(new object[1]
      {
        (object) "Standard Handelslizenz"
      });
      this.m_cbUpdLicense.Properties.ReadOnly = true;
      this.m_cbUpdLicense.Size = new Size(212, 20);
      this.m_cbUpdLicense.TabIndex = 13;
      this.m_chkUpdInstallAfterDownload.Location = new Point(345, 130);
      this.m_chkUpdInstallAfterDownload.Name = "m_chkUpdInstallAfterDownload";
      this.m_chkUpdInstallAfterDownload.Properties.Appearance.ForeColor = Color.White;
      this.m_chkUpdInstallAfterDownload.Properties.Appearance.Options.UseForeColor = true;
      this.m_chkUpdInstallAfterDownload.Properties.Caption = "Setup nach dem Update starten";
      this.m_chkUpdInstallAfterDownload.Size = new Size(185, 19);
      this.m_chkUpdInstallAfterDownload.TabIndex = 14;
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_gbLine);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_lblProcessBarAction);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_btnCancelDownload);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_pbProgress);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_btnDownload);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_cbUpdDistribution);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_lblUpdDistribution);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_chkUpdInstallAfterDownload);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_cbUpdFromVersion);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_cbUpdLicense);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_lblUpdFromVersion);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_lblUpdLicense);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_lblUpdToVersion);
      this.m_gbUpdMainGroupBox.Controls.Add((Control) this.m_cbUpdToVersion);
      this.m_gbUpdMainGroupBox.ForeColor = SystemColors.Window;
      this.m_gbUpdMainGroupBox.Location = new Point(25, 66);
      this.m_gbUpdMainGroupBox.Name = "m_gbUpdMainGroupBox";
      this.m_gbUpdMainGroupBox.Size = new Size(666, 251);
      this.m_gbUpdMainGroupBox.TabIndex = 15;
      this.m_gbUpdMainGroupBox.TabStop = false;
      this.m_gbUpdMainGroupBox.Text = " Update herunterladen";
      this.m_gbLine.Location = new Point(36, 171);
      this.m_gbLine.Margin = new Padding(0);
      this.m_gbLine.Name = "m_gbLine";
      this.m_gbLine.Padding = new Padding(0);
      this.m_gbLine.Size = new Size(591, 1);
      this.m_gbLine.TabIndex = 20;
      this.m_gbLine.TabStop = false;
      this.m_lblProcessBarAction.AutoSize = true;
      this.m_lblProcessBarAction.Location = new Point(23, 191);
      this.m_lblProcessBarAction.Name = "m_lblProcessBarAction";
      this.m_lblProcessBarAction.Size = new Size(37, 13);
      this.m_lblProcessBarAction.TabIndex = 19;
      this.m_lblProcessBarAction.Text = "Action";
      this.m_btnCancelDownload.Location = new Point(536, 212);
      this.m_btnCancelDownload.Name = "m_btnCancelDownload";
      this.m_btnCancelDownload.Size = new Size(105, 23);
      this.m_btnCancelDownload.TabIndex = 17;
      this.m_btnCancelDownload.Text = "Abbrechen";
      this.m_btnCancelDownload.Click += new EventHandler(this.m_btnCancelDownload_Click);
      this.m_pbProgress.Location = new Point(26, 212);
      this.m_pbProgress.Name = "m_pbProgress";
      this.m_pbProgress.Size = new Size(495, 23);
      this.m_pbProgress.TabIndex = 16;
      this.m_btnDownload.Location = new Point(536, 126);
      this.m_btnDownload.Name = "m_btnDownload";
      this.m_btnDownload.Size = new Size(105, 23);
      this.m_btnDownload.TabIndex = 15;
      this.m_btnDownload.Text = "Herunterladen";
      this.m_btnDownload.Click += new EventHandler(this.m_btnDownload_Click);
      this.AccessibleDescription = "";
      this.AccessibleName = "dfgdfg";
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.Black;
      this.Controls.Add((Control) this.m_gbUpdMainGroupBox);
      this.Name = "ucUpdateDownload";
      this.Size = new Size(715, 421);
      this.VisibleChanged += new EventHandler(this.ucUpdateDownload_VisibleChanged);
      ((ISupportInitialize) this.m_cbUpdDistribution.Properties).EndInit();
      ((ISupportInitialize) this.m_cbUpdFromVersion.Properties).EndInit();
      ((ISupportInitialize) this.m_cbUpdToVersion.Properties).EndInit();
      ((ISupportInitialize) this.m_cbUpdLicense.Properties).EndInit();
      ((ISupportInitialize) this.m_chkUpdInstallAfterDownload.Properties).EndInit();
      this.m_gbUpdMainGroupBox.ResumeLayout(false);
      this.m_gbUpdMainGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    private delegate void Delegate_InvokeControlText(Control control, string text);

    /// <summary>
    /// The signature used to marshal SetProgressMax and SetProgressValue to the UI thread.
    /// </summary>
    private delegate void Delegate_InvokeControlValue(Control control, int value);

    /// <summary>
    /// The signature used to marshal StartSetup to the UI thread.
    /// </summary>
    private delegate void Delegate_InvokeMethodString(string text);

    internal delegate void Delegate_OnStartSetup(string updateDir);

    internal delegate void Delegate_OnDownloadCompleted(string updateDir);
  }
}
