using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using static LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using ToExe = LORDELIX.SevenZip.ToExe;

namespace Lordelix.Weltanix.Updater.UI
{
    /// <summary>
    /// Fenster für das Kopieren der Installationsdateien
    /// </summary>
    public class frmCopyInstallation : XtraForm
    {
        /// <summary>
        /// Verzeichnis aus dem die Dateien kopiert werden müssen
        /// entspricht dem Verzeichnis in welchem der Updater gestartet wurde
        /// </summary>
        private string _dirSrc;

        /// <summary>
        /// Verzeichnis in welches die Dateien kopiert werden sollen
        /// </summary>
        private string _dirDest;

        /// <summary>
        /// Name der Datei
        /// </summary>
        private string _arcName;

        /// <summary>
        /// gibt an ob die Dateien in eine einzelne ausführbare Datei gepackt werden sollen
        /// </summary>
        private bool _oneFile;

        /// <summary>
        /// Kopieren soll abgebrochen werden
        /// </summary>
        private bool _cancelWork;

        /// <summary>
        /// Zähler für den Progressbar
        /// </summary>
        private int _counter;

        /// <summary>
        /// gibt an ob noch gearbeitet wird
        /// </summary>
        private bool _isWorking;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tlpControls;
        private System.Windows.Forms.Label lblText;
        private DevExpress.XtraEditors.ProgressBarControl pbProgress;
        private DevExpress.XtraEditors.SimpleButton btnCancelOrClose;

        /// <summary>
        /// Extra parameters passed on to the self-extracting setup file.
        /// </summary>
        private string _sParams = "";
        /// <summary>
        /// Kostruktor
        /// </summary>
        private frmCopyInstallation()
        {
            this.Initialize();
        }

        /// <summary>
        /// Konstruktor mit den notwendigen Informationen.
        /// </summary>
        /// <param name="dirSrc">
        /// Verzeichnis aus dem die Dateien kopiert werden müssen.
        /// Entspricht dem Verzeichnis, in dem der Updater gestartet wurde
        /// </param>
        /// <param name="dirDest">
        /// Verzeichnis in welches die Dateien kopiert werden sollen
        /// </param>
        /// <param name="arcName">
        /// Name des Archivfiles
        /// </param>
        /// <param name="oneFile">
        /// gibt an ob die Dateien in eine einzelne ausführbare Datei gepackt werden sollen
        /// </param>
        public frmCopyInstallation(string dirSrc, string dirDest, string arcName, bool oneFile, string sParams="")
        {
            // Initialize resets the fields to null and false, so every constructor must assign its
            // fields after calling it.
            this.Initialize();
            this._dirSrc = dirSrc;
            this._dirDest = dirDest;
            this._arcName = arcName;
            this._oneFile = oneFile;
            this._sParams = sParams;
        }

        /// <summary>
        /// Konstruktor mit den notwendigen Informationen.
        /// Legt die Dateien unverschlüsselt im angegebenen Verzeichnis ab.
        /// </summary>
        /// <param name="dirSrc">
        /// Verzeichnis aus dem die Dateien kopiert werden müssen.
        /// Entspricht dem Verzeichnis, in dem der Updater gestartet wurde
        /// </param>
        /// <param name="dirDest">
        /// Verzeichnis in welches die Dateien kopiert werden sollen
        /// </param>
        public frmCopyInstallation(string dirSrc, string dirDest)
        {
            this.Initialize();
            this._dirSrc = dirSrc;
            this._dirDest = dirDest;
            // Plain copy mode: the files go into a folder under dirDest named after _arcName,
            // which this constructor leaves null.
            this._oneFile = false;
        }

        /// <summary>
        /// Konstruktor mit den notwendigen Informationen.
        /// </summary>
        /// <param name="dirSrc">
        /// Verzeichnis aus dem die Dateien kopiert werden müssen.
        /// Entspricht dem Verzeichnis, in dem der Updater gestartet wurde
        /// </param>
        /// <param name="dirDest">
        /// Verzeichnis in welches die Dateien kopiert werden sollen
        /// </param>
        /// <param name="arcName">
        /// Name des Archivfiles
        /// </param>
        public frmCopyInstallation(string dirSrc, string dirDest, string arcName, string sParams = "")
        {
            this.Initialize();
            this._dirSrc = dirSrc;
            this._dirDest = dirDest;
            this._arcName = arcName;
            // This overload always selects single-executable mode.
            this._oneFile = true;
            this._sParams = sParams;
        }

        #region Initialisieren

        /// <summary>
        /// Initialisiert das Fenster
        /// </summary>
        private void Initialize()
        {
            this.InitializeComponent();

            this._oneFile = false;
            this._dirSrc = null;
            this._dirDest = null;
            this._arcName = null;

            // In single-file mode the button stays hidden until the work completes, because
            // _cancelWork is also the signal that the compression is finished.
            this.btnCancelOrClose.Text = LanguageTexts.GetText("cancel", "Cancel");

            // The packing library shows these captions, so they are set here before any
            // compression starts.
            LORDELIX.SevenZip.LanguageTexts.StartCompression = LanguageTexts.GetText("compressingfiles", "Compressing files...");
            LORDELIX.SevenZip.LanguageTexts.CompressionReady = LanguageTexts.GetText("copressingcomplete", "Compression complete");
            LORDELIX.SevenZip.LanguageTexts.MakeExe = LanguageTexts.GetText("creatingexecutable", "Create executable file...");
            LORDELIX.SevenZip.LanguageTexts.MakeExeReady = LanguageTexts.GetText("creatingexecutableready", "Executable file generated");
        }
        #endregion

        #region Events

        /// <summary>
        /// Das Form wird geladen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmCopyInstallation_Load(object sender, EventArgs e)
        {
            if(this._oneFile)
            {
                this.btnCancelOrClose.Visible = false;
            }

            // While this is true, Cancel only sets the flag and the window stays open.
            this._isWorking = true;

            // No progress reporting is used; progress is marshalled to the UI through the Set
            // helpers instead.
            System.ComponentModel.BackgroundWorker workerCopy = new System.ComponentModel.BackgroundWorker();
            workerCopy.RunWorkerCompleted +=new System.ComponentModel.RunWorkerCompletedEventHandler(this.BwCopyInstallation_RunWorkerCompleted);
            workerCopy.DoWork +=new System.ComponentModel.DoWorkEventHandler(this.BwCopyInstallation_DoWork);
            workerCopy.WorkerSupportsCancellation = true;
            workerCopy.RunWorkerAsync();
        }

        /// <summary>
        /// Abbrechen wurde gedrückt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelOrClose_Click(object sender, EventArgs e)
        {
            this._cancelWork = true;

            // Once the work has finished the same button closes the window.
            if(!this._isWorking)
            {
                this.Close();
            }
        }
        #endregion

        #region Worker FileCopy
        /// <summary>
        /// Worker für einfaches Dateien kopieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BwCopyInstallation_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if(!this._oneFile)
            {
                this.CopySourceDir();
            }

            else
            {
                this.MakeSingleExecutable();
            }
        }

        /// <summary>
        /// Arbeiten im BackgorundWorker abgeschlossen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BwCopyInstallation_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            //Button umschreiben
            this.SetText(this.btnCancelOrClose, LanguageTexts.GetText("close", "Close"));
            this.EnableControl(this.btnCancelOrClose, true);
            this._isWorking = false;
        }

        #region CopySourceDir
        /// <summary>
        /// Kopiert das Verzeichnis inklusive Unterverzeichnisse und Dateien
        /// in das angegebene Verzeichnis
        /// </summary>
        private void CopySourceDir()
        {
            string srcDir = this._dirSrc;

            // The total number of files across all subfolders sets the progress maximum, and the
            // same counter is then reused as the running position.
            this._counter = Directory.GetFiles(srcDir,"*.*", SearchOption.AllDirectories).Length;
            this.SetProgressMaximum(this._counter);
            this._counter = 0;

            this.SetText(this.lblText, LanguageTexts.GetText("copyfiles", "Copy files..."));

            // An existing target folder named after the archive is deleted recursively first, so
            // File.Copy never meets an existing file there; without an archive name the target is
            // the destination folder itself, which is kept.
            string destDir = this._dirDest + Path.DirectorySeparatorChar + this._arcName;
            
            if(!string.IsNullOrEmpty(this._arcName) && Directory.Exists(destDir))
            {
                try
                {
                    Directory.Delete(destDir,true);
                }
                catch(Exception exception)
                {
                    this.SetText(this.lblText, LanguageTexts.GetText("error_t", "Error"));
                    this.ShowError(exception.Message);
                    this.EnableControl(this.btnCancelOrClose, true);
                    return;
                }
            }

            try
            {
                Directory.CreateDirectory(destDir);
            }
            catch(Exception exception)
            {
                this.SetText(this.lblText, LanguageTexts.GetText("error_t", "Error"));
                this.ShowError(exception.Message);
                this.EnableControl(this.btnCancelOrClose, true);
                return;
            }

            if(!this.CopyFiles(srcDir, destDir))
            {
                try
                {
                    // A non-recursive delete succeeds only if the folder is empty; if files were
                    // already copied it fails, the catch swallows the error, and the partial copy
                    // remains.
                    Directory.Delete(destDir);
                }
                catch
                { }

                if(this._cancelWork)
                {
                    this.SetText(this.lblText, LanguageTexts.GetText("cancelbyuser", "Canceled by the user"));
                }

                else
                {
                    this.SetText(this.lblText, LanguageTexts.GetText("error_t", "Error"));
                }

                this.EnableControl(this.btnCancelOrClose, true);
                return;
            }

            this.SetText(this.lblText, LanguageTexts.GetText("filescopied", "Files copied successfully"));
            this.EnableControl(this.btnCancelOrClose, true);
        }

        /// <summary>
        /// holt sich alle Files im angegebenen Verzeichnis
        /// </summary>
        /// <param name="directory">Verzeichnis aus dem geholt werden soll</param>
        /// <returns></returns>
        private List<string> GetFiles(string directory)
        {
            return new List<string>(Directory.GetFiles(directory));
        }

        /// <summary>
        /// holt sich alle Verzeichnisse im angegebenen Verzeichnis
        /// </summary>
        /// <param name="directory">Verzeichnis aus dem geholt werden soll</param>
        /// <returns></returns>
        private List<string> GetDirectories(string directory)
        {
            return new List<string>(Directory.GetDirectories(directory));
        }

        /// <summary>
        /// Kopiert alle Files inklusive der Unterverzeichnisse
        /// </summary>
        /// <param name="directory">Verzeichnis aus dem kopiert wird</param>
        /// <param name="dirDest">Verzeichnis in welches kopiert wird</param>
        /// <returns></returns>
        private bool CopyFiles(string directory, string dirDest)
        {
            List<string> files = this.GetFiles(directory);

            // Strips the source root to get the relative subpath, for example with src C:\a and
            // dir C:\a\bin the result is \bin. Replace removes every occurrence of the root
            // string, not only the leading one.
            string newDir = directory.Replace(this._dirSrc, null);

            if(string.IsNullOrEmpty(newDir))
            {
                newDir = dirDest;
            }

            else
            {
                // The relative path already begins with a separator, so plain concatenation is
                // enough.
                newDir = dirDest + newDir;
            }

            if(!Directory.Exists(newDir))
            {
                try
                {
                    Directory.CreateDirectory(newDir);
                }
                catch(Exception exception)
                {
                    this.ShowError(exception.Message);
                    return false;
                }
            }

            foreach(string file in files)
            {
                // Cancellation is checked per file, so the file currently being copied always
                // finishes before the copy stops.
                if(this._cancelWork)
                {
                    return false;
                }

                this._counter++;
                this.SetProgressValue(this._counter);

                string destFile = newDir + Path.DirectorySeparatorChar + Path.GetFileName(file);

                try
                {
                    File.Copy(file,destFile);
                }
                catch(Exception exception)
                {
                    this.ShowError(exception.Message);
                    return false;
                }
            }

            List<string> dirs = this.GetDirectories(directory);
            bool ret = true;

            foreach(string dir in dirs)
            {
                // Every level passes the root target folder, because the subpath is rebuilt from
                // the source root each time.
                ret = this.CopyFiles(dir, dirDest);

                if(!ret)
                {
                    break;
                }
            }

            return ret;
        }
        #endregion

        #region MakeSingleExecutable/Events

        /// <summary>
        /// Methode zum Packen der Dateien 
        /// und zum Erstellen der Auto-Updater Datei
        /// </summary>
        private void MakeSingleExecutable()
        {
            string makeDir = System.IO.Path.GetTempPath();
            // Removes the trailing separator from GetTempPath, because the separator is added back
            // explicitly below.
            makeDir = makeDir.Substring(0,makeDir.Length - 1);

            ToExe makeExe = new ToExe(this._dirSrc, makeDir, this._arcName + ".exe", "WeltanixSetup.exe");
            makeExe.OnProgressChanged +=new ToExe.Delegate_OnProgressChanged(this.makeExe_OnProgressChanged);
            makeExe.OnShowMessage +=new ToExe.Delegate_OnShowMessage(this.makeExe_OnShowMessage);
            makeExe.OnCompressFinished +=new ToExe.Delegate_OnCompressFinished(this.makeExe_OnCompressFinished);
            makeExe.Params = this._sParams;
            // The compression runs asynchronously; makeExe_OnCompressFinished sets _cancelWork to
            // end the wait loop below.
            makeExe.StartCompression();

            // Polls every 10 ms. The Cancel button is hidden in this mode, so only the finish
            // event ends the loop.
            while(!this._cancelWork)
            {
                Thread.Sleep(10);
            }

            this.SetText(this.lblText, LanguageTexts.GetText("movingfile", "Moving file..."));

            // The library writes its output into the temp folder, and the file is then moved to
            // the destination, replacing any existing file there.
            string srcFile = string.Format("{0}{1}{2}.exe", makeDir, Path.DirectorySeparatorChar, this._arcName);
            string destFile = string.Format("{0}{1}{2}.exe", this._dirDest, Path.DirectorySeparatorChar, this._arcName);

            if(File.Exists(srcFile))
            {
                if(File.Exists(destFile))
                {
                    try
                    {
                        File.Delete(destFile);
                    }
                    catch(Exception exception)
                    {
                        this.SetText(this.lblText, LanguageTexts.GetText("error_t", "Error"));
                        this.ShowError(exception.Message);
                        return;
                    }
                }

                try
                {
                    File.Move(srcFile, destFile);
                    this.SetText(this.lblText, LanguageTexts.GetText("ready_t", "Ready"));
                }
                catch(Exception exception)
                {
                    this.SetText(this.lblText, LanguageTexts.GetText("error_t", "Error"));
                    this.ShowError(exception.Message);

                    try
                    {
                        // If the move fails, the temp file is deleted so no stray setup file is
                        // left in the temp folder.
                        File.Delete(srcFile);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Auto-Updater Datei wurde erstellt
        /// </summary>
        private void makeExe_OnCompressFinished()
        {
            // This flag doubles as the completion signal for the wait loop in
            // MakeSingleExecutable.
            this._cancelWork = true;
        }

        /// <summary>
        /// Auto-Updater Datei Status
        /// </summary>
        /// <param name="message"></param>
        private void makeExe_OnShowMessage(string message)
        {
            this.SetText(this.lblText, message);
        }

        /// <summary>
        /// Progressbar
        /// </summary>
        /// <param name="percent"></param>
        private void makeExe_OnProgressChanged(int percent)
        {
            this.SetProgressValue(percent);
        }
        #endregion

        #endregion

        #region Hilfsmethoden Control

        /// <summary>
        /// Setzt den Text eines Controls
        /// </summary>
        /// <param name="control">Control welchen den neuen Text bekommen soll</param>
        /// <param name="text">Text welcher gesetzt werden sol</param>
        private void SetText(Control control, string text)
        {
            // Every helper re-invokes itself on the UI thread, because the worker and the packing
            // callbacks call them from other threads.
            if(this.InvokeRequired)
            {
                this.Invoke(new Delegate_SetText(this.SetText), new object[]{control, text});
                return;
            }

            control.Text = text;
        }

        /// <summary>
        /// Setzt den Wert der ProgressBar
        /// </summary>
        /// <param name="value">Wert für die ProgressBar</param>
        private void SetProgressValue(int value)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new Delegate_SetProgressValue(this.SetProgressValue), new object[]{value});
                return;
            }

            this.pbProgress.EditValue = value;
        }

        /// <summary>
        /// Macht ein Control sichtbar und enabled es
        /// </summary>
        /// <param name="control">Control welches enabld werden soll</param>
        /// <param name="enable">wird nicht ausgewertet, das Control wird immer enabled</param>
        private void EnableControl(Control control, bool enable)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new Delegate_EnableControl(this.EnableControl), new object[]{control, enable});
                return;
            }

            // The enable argument is ignored, and the control is always shown and enabled.
            control.Visible = true;
            control.Enabled = true;
        }

        /// <summary>
        /// Setzt das Maximum der ProgresBar
        /// </summary>
        /// <param name="value">Wert für das Maximum</param>
        /// <remarks>
        /// _pbProgress wird auf 0 zurück gesetzt
        /// </remarks>
        private void SetProgressMaximum(int value)
        {
            if(this.InvokeRequired)
            {
                // The parameter signature matches Delegate_SetProgressValue, so that delegate type
                // is reused here.
                this.Invoke(new Delegate_SetProgressValue(this.SetProgressMaximum), new object[]{value});
                return;
            }

            // The value is reset before the maximum is set, so it can never exceed the new
            // maximum.
            this.pbProgress.EditValue = 0;
            this.pbProgress.Properties.Maximum = value;
        }

        /// <summary>
        /// Zeigt eine Fehlermeldung
        /// </summary>
        /// <param name="message">Nachricht welche ausgegeben werden soll</param>
        private void ShowError(string message)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new Delegate_ShowError(this.ShowError), new object[]{message});
                return;
            }

            Core.ShowError(message);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpControls = new System.Windows.Forms.TableLayoutPanel();
            this.lblText = new System.Windows.Forms.Label();
            this.pbProgress = new DevExpress.XtraEditors.ProgressBarControl();
            this.btnCancelOrClose = new DevExpress.XtraEditors.SimpleButton();
            this.tlpControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpControls
            // 
            this.tlpControls.ColumnCount = 3;
            this.tlpControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpControls.Controls.Add(this.lblText, 1, 1);
            this.tlpControls.Controls.Add(this.pbProgress, 1, 2);
            this.tlpControls.Controls.Add(this.btnCancelOrClose, 1, 4);
            this.tlpControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpControls.Location = new System.Drawing.Point(0, 0);
            this.tlpControls.Name = "tlpControls";
            this.tlpControls.RowCount = 5;
            this.tlpControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpControls.Size = new System.Drawing.Size(400, 98);
            this.tlpControls.TabIndex = 0;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.Location = new System.Drawing.Point(55, 20);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(289, 13);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Textausgabe";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(55, 36);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Properties.Step = 1;
            this.pbProgress.Size = new System.Drawing.Size(289, 18);
            this.pbProgress.TabIndex = 1;
            // 
            // btnCancelOrClose
            // 
            this.tlpControls.SetColumnSpan(this.btnCancelOrClose, 2);
            this.btnCancelOrClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancelOrClose.Location = new System.Drawing.Point(287, 68);
            this.btnCancelOrClose.Name = "btnCancelOrClose";
            this.btnCancelOrClose.Size = new System.Drawing.Size(110, 27);
            this.btnCancelOrClose.TabIndex = 2;
            this.btnCancelOrClose.Text = "Abbrechen";
            this.btnCancelOrClose.Click += new System.EventHandler(this.btnCancelOrClose_Click);
            // 
            // frmCopyInstallation
            // 
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 98);
            this.ControlBox = false;
            this.Controls.Add(this.tlpControls);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmCopyInstallation";
            this.ShowIcon = false;
            this.Text = "Kopieren der Installationsdateien";
            this.Load += new System.EventHandler(this.frmCopyInstallation_Load);
            this.tlpControls.ResumeLayout(false);
            this.tlpControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Delegaten Control
        /// <summary>
        /// Delegat für SetText
        /// </summary>
        /// <param name="control"></param>
        /// <param name="text"></param>
        private delegate void Delegate_SetText(Control control, string text);

        /// <summary>
        /// Delegat für SetProgressValue
        /// </summary>
        /// <param name="value"></param>
        private delegate void Delegate_SetProgressValue(int value);

        /// <summary>
        /// Delegat für EnableControl
        /// </summary>
        /// <param name="control"></param>
        /// <param name="enable"></param>
        private delegate void Delegate_EnableControl(Control control, bool enable);

        /// <summary>
        /// Delegat für ShowError
        /// </summary>
        /// <param name="message"></param>
        private delegate void Delegate_ShowError(string message);
        #endregion
    }
}
