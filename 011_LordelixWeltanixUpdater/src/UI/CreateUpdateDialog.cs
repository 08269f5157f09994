/*
 * Runs update creation behind a modal progress dialog. StartCreateUpdate first checks customer
 * number and version data from both archives, then shows the form. The first Activated event
 * starts a BackgroundWorker, whose DoWork calls CreateFPUpdate.CreateUpdate. ProgressChanged and
 * RunWorkerCompleted then update the label, bar and button. The completion handler records failure
 * in _bFailed, which StartCreateUpdate reads once ShowDialog returns.
 */
using System;
using LORDELIX.Opus.Nucleus;
using System.ComponentModel;
using System.Windows.Forms;
using Lordelix.Weltanix.Updater.Tools;
using System.Resources;
using Lordelix.Weltanix.Updater.UI;

namespace Lordelix.Weltanix.Updater.UI
{
    public class CreateUpdateDialog : Form
    {
        private IContainer components;
        private Button _btn_CancelCreateUpdate;
        private ProgressBar _ProgressBar;
        private Label _lb_UpdateText;
        private BackgroundWorker backgroundWorker1;

        /// <summary>
        /// Running sum of every ProgressPercentage reported; the bar shows a tenth of it.
        /// </summary>
        private int _iPercentDone;
        private bool _bIsStarted = false;
        /// <summary>
        /// Set only by the completion handler; it stays false if the dialog closes before the
        /// worker finishes.
        /// </summary>
        private bool _bFailed = false;
        private string _sFromPath = "";
        private string _sToPath = "";
        private bool _bOnlyOneZipFile;

        #region public Properties
        public string Message
        {
            set
            {
                this._lb_UpdateText.Text = value;
            }
        }

        public int ProgressValue
        {
            set
            {
                // Values above 100 are clamped to the bar's top.
                if (value>100)
                {
                    this._ProgressBar.Value = 100;
                }
                else
                {
                    this._ProgressBar.Value = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns false without showing the dialog when a check fails; after the modal dialog has
        /// closed, it returns whether the update was created.
        /// </summary>
        public bool StartCreateUpdate(ucInstall InstallForm, string sFromPath, string sToPath)
        {
            _sFromPath = sFromPath;
            _sToPath = sToPath;

            #region Kundennummern und Versionen vergleichen

            string sFromBranch = "";
            string sFromCommon= "";
            string sFromFull = "";
            int iFromRevision = 0;
            int iFromVersion = 0;
            // The "From" values come from sToPath and the "To" values from sFromPath, so the
            // archive at sToPath must carry the higher version.
            int iFromKNr =CreateFPUpdate.GetCustomerNumberFromZip(_sToPath);
            CreateFPUpdate.GetVersionFromZip(_sToPath, out sFromFull, out sFromBranch, out iFromVersion, out sFromCommon, out iFromRevision);

            string sToBranch = "";
            string sToCommon = "";
            string sToFull = "";
            int iToRevision = 0;
            int iToVersion = 0;
            int iToKNr = CreateFPUpdate.GetCustomerNumberFromZip(_sFromPath);
            CreateFPUpdate.GetVersionFromZip(_sFromPath, out sToFull, out sToBranch, out iToVersion, out sToCommon, out iToRevision);

            // Equal versions fail too; the version must be strictly higher.
            if ( iFromVersion <= iToVersion)
            {
                Core.Show_Error("An Update has to be created with a higher Version.", "Error");
                return false;
            }
            if (iFromKNr != iToKNr)
            {
                Core.Show_Error("An Update has to be created with Versions of the same Customer.", "Error");
                return false; 
            }
            if (iFromRevision != iToRevision)
            {
                Core.Show_Error(" An Update can't be created with different Weltanix Version strands.", "Error");
                return false;
            }

            #endregion 

            // Blocks until the dialog closes; the worker is started from the Activated handler,
            // not here.
            this.ShowDialog();
            return !_bFailed;
        }

        public CreateUpdateDialog(bool bOnlyOneZipFile)
        {
            // Stored for DoWork, which passes it on to CreateUpdate.
            this._bOnlyOneZipFile = bOnlyOneZipFile;
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this._btn_CancelCreateUpdate = new Button();
            this._ProgressBar = new ProgressBar();
            this._lb_UpdateText = new Label();
            this.backgroundWorker1 = new BackgroundWorker();
            this.SuspendLayout();
            // 
            // _btn_CancelCreateUpdate
            // 
            this._btn_CancelCreateUpdate.Location = new System.Drawing.Point(252, 78);
            this._btn_CancelCreateUpdate.Name = "_btn_CancelCreateUpdate";
            this._btn_CancelCreateUpdate.Size = new System.Drawing.Size(75, 23);
            this._btn_CancelCreateUpdate.TabIndex = 0;
            this._btn_CancelCreateUpdate.Text = "Abbrechen";
            this._btn_CancelCreateUpdate.UseVisualStyleBackColor = true;
            this._btn_CancelCreateUpdate.Click += new System.EventHandler(this.btn_CancelCreateUpdate_Click);
            // 
            // _ProgressBar
            // 
            this._ProgressBar.Location = new System.Drawing.Point(12, 40);
            this._ProgressBar.Name = "_ProgressBar";
            this._ProgressBar.Size = new System.Drawing.Size(315, 23);
            this._ProgressBar.TabIndex = 1;
            // 
            // _lb_UpdateText
            // 
            this._lb_UpdateText.AutoSize = true;
            this._lb_UpdateText.Location = new System.Drawing.Point(12, 13);
            this._lb_UpdateText.Name = "_lb_UpdateText";
            this._lb_UpdateText.Size = new System.Drawing.Size(16, 13);
            this._lb_UpdateText.TabIndex = 2;
            this._lb_UpdateText.Text = "...";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // CreateUpdateDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 116);
            this.Controls.Add(this._lb_UpdateText);
            this.Controls.Add(this._ProgressBar);
            this.Controls.Add(this._btn_CancelCreateUpdate);
            this.Name = "CreateUpdateDialog";
            this.Text = "Update-Creator";
            this.Activated += new EventHandler(CreateUpdateDialog_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region slots
        private void CreateUpdateDialog_Activated(object sender, EventArgs e)
        {
            // Activated fires each time the form regains focus; the flag makes sure the worker
            // starts only once.
            if (!_bIsStarted)
            {
                _bIsStarted = true;
                backgroundWorker1.RunWorkerAsync();
                this.CenterToParent();
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Short-circuit matters here: e.Result is only read when e.Error is null, because
            // reading it after an exception would throw again.
            if (e.Error != null || !(bool)e.Result)
            {
                _bFailed = true;
                this.Message = "Error";
                this._btn_CancelCreateUpdate.Text = "Close";
                Core.Show_Error(e.Error != null ? e.Error.Message : "The update could not be created.", "Error");
                return;
            }
            this.Message = "Done";
            this.ProgressValue = 100;
            this._btn_CancelCreateUpdate.Text = "Close";
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports accumulate in tenths of a percent. For example, four reports of 250 give
            // 1000, and the bar shows 100.
            this._iPercentDone += e.ProgressPercentage;
            // Requires every progress report to carry a non-null UserState.
            this.Message = e.UserState.ToString();
            this.ProgressValue = _iPercentDone / 10;
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateFPUpdate FPupdte = new CreateFPUpdate(_sFromPath, _sToPath);
            // The bool result becomes e.Result, which RunWorkerCompleted casts back to bool.
            e.Result = FPupdte.CreateUpdate(backgroundWorker1, _bOnlyOneZipFile);
        }

        public void btn_CancelCreateUpdate_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending on the worker; closing the form ends
            // ShowDialog right away.
            backgroundWorker1.CancelAsync();
            this.Close();
        }
        #endregion
    }
}
