/*
 * Shows a borderless splash window that runs the startup checks on a background worker, in a fixed
 * order: read the configuration, reach the web service, compare local file hashes against the
 * server's list, reach the server, and load language texts. Each stage runs only while the result
 * code is still NoError, so the first failure sets the code and skips the remaining stages. The
 * worker hands that code back as its result, and the completion handler closes the splash, ends
 * the program because an update process took over, or reveals the Close and Settings buttons.
 * Every status text, visibility change and close from the worker is routed onto the UI thread
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using Lordelix.Weltanix.Updater.Properties;
using LORDELIX.Cypher;
using LORDELIX.Extensions;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using LORDELIX.Weltanix.UpdaterLib.UI;
using LORDELIX.Hash;
using LORDELIX.Opus.Minor;
using static LORDELIX.Opus.Nucleus.Coding;
using Microsoft.Win32;
using CConfigurationPaths = LORDELIX.Weltanix.CConfigurationPaths;
using Request = LORDELIX.Opus.Nucleus.Core.Request;

namespace Lordelix.Weltanix.Updater.UI
{
    public class frmSplash : XtraForm
    {
        #region Constructors & Initialization
        public frmSplash()
        {
            Initialize();
        }

        /// <summary>
        /// Passing true skips only the update-check stage; the other stages still run. The flag is
        /// read only by the worker, which starts from Load, so setting it after Initialize is in
        /// time.
        /// </summary>
        public frmSplash(bool noUpdate)
        {
            Initialize();
            _noUpdate = noUpdate;
        }

        /// <summary>
        /// Builds the controls, shows the product version and clears Program.CloseProgram so an
        /// earlier close request does not carry into this run. It then takes an optional title from
        /// the shared configuration and lays the labels and buttons out from left to right.
        /// </summary>
        private void Initialize()
        {
            InitializeComponent();

            //Set version info
            lblVersion.Text = Application.ProductVersion;

            //Reset closing program
            Program.CloseProgram = false;

            // Looks two directory levels above the application path. For an application path A\B\C
            // this is A\manufacturer\_global\_global\bin. Only when that folder exists is it
            // loaded into CConfigurationPaths, and only then can its title override the designer
            // text.
            string configPath = Path.Combine(Configuration._ApplicationPath,
                string.Format("..{0}..{0}manufacturer{0}_global{0}_global{0}bin", Path.DirectorySeparatorChar));
            if (Directory.Exists(configPath))
            {
                CConfigurationPaths._GetPathes(configPath);
                var projectPath = CConfigurationPaths._GetValue("PathProject", null);
                var title = CConfigurationPaths._GetValue("_applicationtitle_");
                // A missing or empty title keeps the designer text of label1.
                if (!string.IsNullOrEmpty(title))
                {
                    label1.Text = title + " Updater";
                }

            }

            //Adjust control sizes
            lblVersion.Left = label1.Left + label1.Width + 5;
            // The layout chains from label1, whose width can change after a new title because it
            // auto-sizes. With label1 at Left 99 and Width 243, lblVersion lands at 347 (5 px
            // gap), label2 is aligned under it, and a 112 px label2 gives a form Width of 347 +
            // 112 + 16 = 475.
            label2.Left = lblVersion.Left;
            Width = label2.Left + label2.Width + 16;

            // The buttons are right-aligned with a 16 px margin, and Settings sits 5 px left of
            // Close. For Width 475 and 114 px buttons, Close gets Left 345 and Settings gets Left
            // 226.
            btnClose.Left = Width - btnClose.Width - 16;
            btnSettings.Left = btnClose.Left - btnSettings.Width - 5;
        }
        #endregion

        #region Enumerations

        /// <summary>
        /// Carried from the worker to the completion handler as the worker's result. Only NoError
        /// lets the splash close with CloseProgram left false. UpdatesFound is not a failure, but
        /// it ends the program because the launched update process takes over.
        /// </summary>
        private enum ErrorCode
        {
            NoError,
            ConfigurationNotReaded,
            NoConnectionToWebService,
            UpdatesFound,
            NoConnectionToServer,
            LanguageTextsNotRead,
            ErrorBecauseException
        }
        #endregion

        #region Fields & Properties

        /// <summary>
        /// Set only by the second constructor; when true, the worker skips CheckForUpdates and
        /// UpdateUpdater entirely.
        /// </summary>
        private readonly bool _noUpdate;

        private System.Windows.Forms.PictureBox pbImage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblState;
        private DevExpress.XtraEditors.SimpleButton btnSettings;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.PanelControl pnlInstall;
        #endregion


        #region Events - Form
        /// <summary>
        /// Clips the window to a rounded rectangle and then starts the startup checks. The form has
        /// no border (FormBorderStyle.None), so the region alone decides its visible shape.
        /// </summary>
        private void frmSplash_Load(object sender, EventArgs e)
        {
            //Round it off (create rounded rectangle)            
            GraphicsPath gp = new GraphicsPath();

            float offsetX = 0;
            float offsetY = 0;

            // Each arc is drawn in a square of side dia * 2, so every corner has a radius of 20
            // px. GraphicsPath joins consecutive segments of one figure with straight lines, which
            // closes any gap between a line end and the next arc start.
            float dia = 20;
            float w = Width;
            float h = Height;

            gp.AddLine(offsetX + dia, offsetY, offsetX + w - dia * 2, offsetY);
            gp.AddArc(offsetX + w - dia * 2, offsetY, dia * 2, dia * 2, 270, 90);
            gp.AddLine(offsetX + w, offsetY + dia, offsetX + w, offsetY + h - dia * 2);
            gp.AddArc(offsetX + w - dia * 2, offsetY + h - dia * 2, dia * 2, dia * 2, 0, 90);
            gp.AddLine(offsetX + w - dia * 2, offsetY + h, offsetX + dia, offsetY + h);
            gp.AddArc(offsetX, offsetY + h - dia * 2, dia * 2, dia * 2, 90, 90);
            gp.AddLine(offsetX, offsetY + h - dia * 2, offsetX, offsetY + dia);
            gp.AddArc(offsetX, offsetY, dia * 2, dia * 2, 180, 90);
            // After closing the figure, the path becomes the form's Region, so drawing and mouse
            // hits outside the rounded outline fall through to whatever lies behind the window.
            gp.CloseFigure();

            //Set form region
            Region = new Region(gp);


            //Initialize background worker
            var bw = new BackgroundWorker();
            try
            {
                // Both handlers are attached before RunWorkerAsync, so no stage can finish
                // unobserved. Because the worker starts on the UI thread, RunWorkerCompleted is
                // raised back on that thread.
                bw.WorkerSupportsCancellation = true;
                bw.RunWorkerCompleted += BwCheckSystem_RunWorkerCompleted;
                bw.DoWork += BwCheckSystem_DoWork;
                bw.RunWorkerAsync();

            }
            finally
            {
                if (bw != null)
                    bw.Dispose();
            }

            // Raises the splash above other windows of the application while the checks run.
            BringToFront();
        }
        #endregion

        #region Events - Worker
        /// <summary>
        /// Runs on a thread-pool thread. Each stage is gated on errorCode still being NoError, so
        /// the value returned in e.Result names the first stage that failed, or UpdatesFound when
        /// an update process was launched.
        /// </summary>
        private void BwCheckSystem_DoWork(object sender, DoWorkEventArgs e)
        {
            ErrorCode errorCode = ErrorCode.NoError;
            string response = null;

            /// <--------------------
            /// Read configuration
            /// -------------------->

            //Change status
            SetStateText("Reading configuration...");
            Core._Trace.Information("Reading configuration.");

            // WriteFirstConfig runs first in either case, and both branches then read the
            // configuration in the same way. A failed read alone sets ConfigurationNotReaded.
            if (Configuration.WriteFirstConfig())
            {
                if (!Configuration.Read(ref response))
                {
                    SetStateText("Could not read configuration.");
                    Core._Trace.Error("Could not read configuration.");
                    errorCode = ErrorCode.ConfigurationNotReaded;
                }
            }
            else
            {
                if (!Configuration.Read(ref response))
                {
                    SetStateText("Could not read configuration.");
                    Core._Trace.Error("Could not read configuration.");
                    errorCode = ErrorCode.ConfigurationNotReaded;
                }
            }

            /// <--------------------
            /// Check connection to webservice
            /// -------------------->
            if (errorCode == ErrorCode.NoError)
            {
                // Rebases the download URL onto the service's host when both URLs contain "/opus".
                // DownloadUrl keeps its own part from "/opus" onward and takes the service URL's
                // prefix. For example, a/opus/svc and b/opus/dl give a/opus/dl.
                if (Configuration.ServiceInformation._url.IndexOf("/opus") != -1 &&
                    Program.DownloadUrl.IndexOf("/opus") != -1)
                {
                    Program.DownloadUrl = Program.DownloadUrl.Substring(Program.DownloadUrl.IndexOf("/opus"));
                    Program.DownloadUrl = Configuration.ServiceInformation._url.Substring(0,Configuration.ServiceInformation._url.IndexOf("/opus")) +  Program.DownloadUrl;
                }
                try
                {
                    SetStateText("Checking connection to webservice...");
                    Core._Trace.Information("Checking connection to webservice.");

                    // A failed setup throws here only to jump into the same catch as a failed
                    // probe. Both cases therefore end as NoConnectionToWebService.
                    if (!Configuration.InitializeWebService())
                    {
                        throw new Exception();
                    }

                    // An empty request serves as a reachability probe; any exception it raises
                    // counts as no connection.
                    Configuration._WebService.Service.Request("");
                }
                catch
                {
                    SetStateText("Could not connect to webservice.");
                    Core._Trace.Error("Could not connect to webservice.");
                    errorCode = ErrorCode.NoConnectionToWebService;
                }
            }

            /// <--------------------
            /// Check for updates
            /// -------------------->
            if (errorCode == ErrorCode.NoError)
            {
                if (!_noUpdate)
                {
                    //Check for updater updates
                    SetStateText("Check for updates...");
                    Core._Trace.Information("Check for updates.");
                    // Returns the server's file list as XML only when it differs from the local
                    // hash file. It returns null when nothing differs or any step fails, and then
                    // the splash continues as if there were no updates.
                    response = CheckForUpdates();

                    if (!string.IsNullOrEmpty(response))
                    {
                        // Replaces OpusUpdater.exe itself first. It returns the remaining list, or
                        // null when the updater was the only change.
                        response = UpdateUpdater(response, this);

                        if (!string.IsNullOrEmpty(response))
                        {
                            // The code is set before the update process is launched, so the later
                            // stages are skipped. The completion handler still ends the program
                            // even if Start fails, because that catch only reports the error.
                            errorCode = ErrorCode.UpdatesFound;
                            SetStateText("Updated files found. Starting update...");
                            Core._Trace.Information("Updates files found. Starting update.");

                            /// <--------------------
                            /// Wait 1.5 secs
                            /// -------------------->
                            Thread.Sleep(1500);

                            /// <--------------------
                            /// Write answer xml to tempfile
                            /// -------------------->
                            string tempFile = "";
                            // GetTempFileName creates an empty file and returns its path. When it
                            // fails, the rethrown IOException ends the worker, and the completion
                            // handler sees it as ErrorBecauseException.
                            try
                            {
                                tempFile = Path.GetTempFileName();
                            }
                            catch (IOException exp)
                            {
                                string message = $"Couldn't generate TempFile: {exp.Message}";
                                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                throw new IOException(message, exp.InnerException);
                            }
                            // Writes the remaining file list as plain XML. Its path is the single
                            // argument to OpusUpdater.exe, quoted so that a temp path with spaces
                            // stays one argument.
                            using (StreamWriter sw = new StreamWriter(tempFile))
                            {
                                //Write Data
                                sw.Write(response);
                                //close Writer
                                sw.Close();

                                //Dispose
                                sw.Dispose();
                            }

                            /// <--------------------
                            /// Start updater
                            /// -------------------->
                            using (Process proc = new Process())
                            {
                                // With UseShellExecute off, the executable starts directly from
                                // the application folder. Disposing the Process object afterwards
                                // releases only the handle and leaves the started updater running.
                                ProcessStartInfo startInfo = new ProcessStartInfo
                                {
                                    FileName = String.Format("{0}OpusUpdater.exe", Configuration._ApplicationPath.AppendPathSeperatorIfNeeded()),
                                    WorkingDirectory = Configuration._ApplicationPath,
                                    Arguments = String.Format("\"{0}\"", tempFile),
                                    UseShellExecute = false
                                };

                                //31.08.2011 / Bugfix: quotes onto tempfilepath
                                proc.StartInfo = startInfo;

                                try
                                {
                                    proc.Start();
                                }
                                catch (Exception exp)
                                {
                                    MessageBox.Show("Could not update files: " + exp.Message, "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    Core._Trace.Warning("Could not update files: " + exp.Message);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With updates disabled, only a trace entry is written, and the worker moves
                    // on to the server check.
                    Core._Trace.Warning("Check for updates disabled.");
                }
            }

            /// <--------------------
            /// Check connection to server
            /// -------------------->
            if (errorCode == ErrorCode.NoError && errorCode == ErrorCode.NoError)
            {
                SetStateText("Checking connection to server...");
                Core._Trace.Information("Checking connection to server.");
                response = Core.Response_Get(String.Empty, true, Request.MainType.Check, Request.Type.Check);

                if (string.IsNullOrEmpty(response))
                {
                    SetStateText("Could not connect to server.");
                    Core._Trace.Error("Could not connect to server.");
                    errorCode = ErrorCode.NoConnectionToServer;
                }
            }

            /// <--------------------
            /// Get language dependent texts
            /// -------------------->
            if (errorCode == ErrorCode.NoError)
            {
                SetStateText("Reading language-dependent texts...");
                Core._Trace.Information("Reading language-dependent texts...");

                // The reply is expected to hold a DataSet whose first table is the languages and
                // whose second is the texts, in that order.
                response = Core.Response_Get(null, true, Request.MainType.Language, Request.Type.Language_GetTexts);

                if (string.IsNullOrEmpty(response))
                {
                    errorCode = ErrorCode.LanguageTextsNotRead;
                    SetStateText("Could not read language-dependent texts.");
                    Core._Trace.Error("Could not read language-dependent texts.");
                }
                else
                {
                    DataSet ds = Response.Get_DataSet(response);
                    Configuration.LanguageTexts.SetLanguages(ds.Tables[0]);
                    Configuration.LanguageTexts.SetTexts(ds.Tables[1]);
                }
            }

            // Boxes the enum as the worker result for BwCheckSystem_RunWorkerCompleted.
            e.Result = errorCode;
        }

        /// <summary>
        /// Runs on the UI thread once the worker finishes and maps the result code onto the form's
        /// next step.
        /// </summary>
        private void BwCheckSystem_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ErrorCode errorCode = ErrorCode.NoError;
            Exception exp = null;
            try
            {
                // Convert.ToInt32 on the boxed enum yields its number, which is cast back. If the
                // worker threw, reading e.Result raises an exception instead, and that exception
                // is kept so this case becomes ErrorBecauseException.
                errorCode = (ErrorCode) Convert.ToInt32(e.Result);
            }
            catch (Exception e1)
            {
                exp = e1;
                errorCode = ErrorCode.ErrorBecauseException;
            }

            switch (errorCode)
            {
                    #region ErrorCode.NoError

                // Update paints the ready text before the UI thread sleeps for 1.5 s.
                // Program.CloseProgram stays false from Initialize.
                case ErrorCode.NoError:
                    //Change state
                    SetStateText("Ready. Main program is starting up...");
                    Update();
                    Thread.Sleep(1500);

                    //Close form
                    CloseThisForm();
                    break;

                    #endregion

                    #region ErrorCode.ErrorBecauseException

                // Both buttons are shown before the captured worker exception is rethrown.
                case ErrorCode.ErrorBecauseException:
                    //Show buttons
                    SetControlVisibility(btnSettings, true);
                    SetControlVisibility(btnClose, true);

                    //Throw exception
                    throw exp;

                    #endregion

                    #region ErrorCode.ConfigurationNotReaded

                // Configuration, language and server failures offer only Close. Settings appears
                // solely for a web service failure.
                case ErrorCode.ConfigurationNotReaded:
                    //Show buttons
                    SetControlVisibility(btnClose, true);
                    break;

                    #endregion

                    #region ErrorCode.LanguageTextsNotRead

                case ErrorCode.LanguageTextsNotRead:
                    //Show buttons
                    SetControlVisibility(btnClose, true);
                    break;

                    #endregion

                    #region ErrorCode.NoConnectionToServer

                case ErrorCode.NoConnectionToServer:
                    SetControlVisibility(btnClose, true);
                    break;

                    #endregion

                    #region ErrorCode.NoConnectionToWebService

                // A web service failure also offers Settings, so the connection details can be
                // changed.
                case ErrorCode.NoConnectionToWebService:
                    SetControlVisibility(btnSettings, true);
                    SetControlVisibility(btnClose, true);
                    break;

                    #endregion

                    #region ErrorCode.UpdatesFound

                // The update process now owns the work, so the program is flagged to end after the
                // splash closes.
                case ErrorCode.UpdatesFound:
                    Program.CloseProgram = true;
                    CloseThisForm();
                    break;

                    #endregion
            }
        }
        #endregion

        #region Events - Buttons
        /// <summary>
        /// Marks the program to end before closing, so the close is treated as a cancel rather than
        /// a successful start.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Program.CloseProgram = true;
            Close();
        }

        /// <summary>
        /// Opens the settings window without blocking the splash and listens for its restart
        /// request.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            frmSettings settings = new frmSettings();
            settings.OnRestartProgram += settings_OnRestartProgram;
            settings.Show();
        }
        #endregion

        #region Events - Settings

        /// <summary>
        /// Marks the program to end and then exits the whole application, closing the splash and
        /// the settings window alike.
        /// </summary>
        private void settings_OnRestartProgram()
        {
            Program.CloseProgram = true;
            Application.Exit();
        }
        #endregion

        #region Update-methods

        /// <summary>
        /// Makes sure a local hash file exists, building it with Md5Creator when it is missing. It
        /// then sends the service an encrypted request and compares the decompressed, deserialized
        /// server list with the local one. Any failure shows a message box and returns null, and so
        /// does a match; only a difference returns XML.
        /// </summary>
        private static string CheckForUpdates()
        {
            // Added Debug information for md5creator
            bool debug;
            // A missing value yields the default 0 and a missing key yields null, which converts
            // to 0. Debug is therefore on only when the value is exactly 1.
            object output = Registry.GetValue(@"HKEY_CURRENT_USER\Software\DH_Software\Debug",
                            "OpusDebug", 0);

            if (Convert.ToInt32(output) == 1)
            {
                debug = true;
            }
            else
            {
                debug = false;
            }

            /// <--------------------
            /// Check for Md5.xml
            /// -------------------->
            string md5File = string.Format("{0}md5", Configuration._ApplicationPath.AppendPathSeperatorIfNeeded()); ;
            string md5return= string.Empty;

            // The hash file is built only when absent. The call waits for Md5Creator to exit, so
            // the file is checked again only after the creator has finished.
            if (!File.Exists(md5File))
            {
                using (Process thisProcess = new Process())
                {
                    try
                    {
                        thisProcess.StartInfo.FileName = String.Format("{0}data{1}Md5Creator.exe",
                        Configuration._ApplicationPath.AppendPathSeperatorIfNeeded(),
                            Path.DirectorySeparatorChar);
                        string applicationPath = Configuration._ApplicationPath;

                        // The trailing separator is removed so the quoted path does not end in a
                        // backslash right before the closing quote, which would escape that quote
                        // in Windows argument parsing.
                        if (Configuration._ApplicationPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                            applicationPath = RemoveLastChar(applicationPath);

                        thisProcess.StartInfo.Arguments = string.Format("d=\"{0}\" o=\"{1}\" f=bugdogdll.deb:WeltaNix_Updater.config",
                            applicationPath, md5File);

                        thisProcess.StartInfo.CreateNoWindow = false;
                        thisProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        thisProcess.Start();
                        thisProcess.WaitForExit();
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show("Could not create md5 file: " + exc.Message + Environment.NewLine + thisProcess.StartInfo.FileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Core._Trace.Error("Could not create md5 file: " + exc.Message);
                        // A failed start of the creator ends the check with null, so no update is
                        // attempted.
                        return null;
                    }

                    md5return = string.Format("{0}", thisProcess.ExitCode, thisProcess);
                }
            }

            // If the creator ran but left no file, its exit code is shown in the warning.
            if (!File.Exists(md5File))
            {
                MessageBox.Show("MD5 doesn't exists:" + md5return, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            /// <--------------------
            /// Creata Md5.xml
            /// -------------------->

            /// Url to check
            StringBuilder command = new StringBuilder();

            // Added Debug information for md5creator
            command.Append("type=weltanix|");
            // The command reads "type=weltanix|debug=0" or "type=weltanix|debug=1" and is
            // encrypted before it is sent.
            command.Append(String.Format("debug={0}", debug ? 1 : 0));

            /// Check
            string answerXml = Configuration._WebService.Service.CheckForUpdate(Hash.EncryptMessage(command.ToString(), "<ENCRYPTION-KEY>"));

            if (string.IsNullOrEmpty(answerXml))
            {
                MessageBox.Show("No Result from Server", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // The service answers compressed, so the reply is decompressed before it is
            // deserialized into Md5Result.
            answerXml = Compress.DeCompressData(answerXml);

            Md5Result resultServer = Md5Result._Deserialze(answerXml) as Md5Result;

            if (resultServer == null)
            {
                MessageBox.Show("No Server MD5", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            /// Deserialize from file
            Md5Result resultLocal = null;

            // The local file is read in the same serialized format as the server answer, so both
            // sides can be compared directly.
            using (StreamReader reader = new StreamReader(md5File))
            {
                resultLocal = Md5Result._Deserialze(reader.ReadToEnd()) as Md5Result;

                reader.Close();
                reader.Dispose();
            }


            if (resultLocal == null)
            {
                MessageBox.Show("No Local MD5", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            /// Check server against local
            int result = resultServer.CheckWith(resultLocal);

            // A non-zero result from CheckWith means the lists differ, and the server result is
            // returned as XML for the later stages.
            if (result != 0)
                return resultServer.Serialize();

            return null;
        }

        /// <summary>
        /// Drops exactly one trailing character. The only caller passes paths that end in a
        /// separator, so C:\App\ becomes C:\App.
        /// </summary>
        private static string RemoveLastChar(string path)
        {
            path = path.Remove(path.Length - 1);
            return path;
        }

        /// <summary>
        /// Looks for a changed OpusUpdater.exe in the server list and, if found, overwrites the
        /// local copy. It then strips that entry so the launched updater is not asked to replace
        /// itself.
        /// </summary>
        private string UpdateUpdater(string answerxml, frmSplash splash)
        {
            string updatePath = string.Format("{0}OpusUpdater.exe", Configuration._ApplicationPath.AppendPathSeperatorIfNeeded());

            /// De-serialize
            Md5Result md5 = null;

            try
            {
                md5 = Md5Result._Deserialze(answerxml) as Md5Result;
            }
            catch { md5 = null; }

            // A list without file entries is passed on unchanged as XML.
            if (md5.Files == null)
            {
                return md5.Serialize();
            }

            Md5ResultFile file = null;

            // Takes the first entry named OpusUpdater.exe, compared without case, that is flagged
            // as changed. Unchanged copies are ignored.
            foreach (Md5ResultFile item in md5.Files)
            {
                if (string.Compare(item.Name, "OpusUpdater.exe", true) == 0 && item.Changed)
                {
                    file = item;
                    break;
                }
            }

            if (file != null)
            {
                // The old updater is deleted before the download, so the new copy is written to a
                // fresh path.
                SetStateText("New Updater found. Updating..." + Environment.NewLine);

                /// Delete old updater
                if (File.Exists(updatePath))
                    File.Delete(updatePath);

                /// Get path
                string directory = "4_%service%" + md5.Name.Substring(md5.Name.ToLower().IndexOf("update") - 1);
                string filename = Path.GetFileName(file.Name);

                // The web service route writes the returned bytes with FileMode.Create, which
                // truncates any existing file. The other route downloads through the configured
                // proxy, passing the directory and file name as query values.
                if (Configuration.OtherInformation._useWebServiceDownload)
                {
                    byte[] webServiceResult = Configuration._WebService.Service.DownloadWeltanixUpdaterFile(md5.Name + Path.DirectorySeparatorChar + filename);

                    using (FileStream fileStream = new FileStream(updatePath, FileMode.Create))
                    {
                        fileStream.Write(webServiceResult, 0, webServiceResult.Length);
                        fileStream.Close();
                    }
                }
                else
                {
                    /// Download
                    using (WebClient client = new WebClient() { Proxy = (IWebProxy)Configuration.ProxyInformation.GenerateProxy() })
                    {
                        client.DownloadFile(string.Format("{0}?id=<DOWNLOAD-ID>&d={1}&f={2}", Program.DownloadUrl, directory, filename), updatePath);
                        client.Dispose();
                    }
                }



                /// Remove from Files
                md5.Files.Remove(file);

                /// Remove Files if no more
                if (md5.Files.Count == 0)
                    md5.Files = null;
            }

            // Returns null when neither files nor directories remain, which lets the worker
            // continue as NoError without launching the update process.
            if (md5.Files == null && md5.Directories == null)
            {
                return null;
            }

            return md5.Serialize();
        }
        #endregion

        #region Delegates

        /// <summary>
        /// These delegates let the UI helpers below re-invoke themselves on the UI thread.
        /// </summary>
        private delegate void Delegate_CloseThisForm();

        private delegate void Delegate_SetControlVisibility(Control control, bool visible);

        private delegate void Delegate_SetStateText(String text);
        #endregion

        #region Methods

        /// <summary>
        /// When called from the worker, it re-enters itself through Invoke, which blocks the worker
        /// until the label has been set. Invalidate followed by Update repaints the label at once,
        /// even while the UI thread is about to sleep.
        /// </summary>
        private void SetStateText(String text)
        {
            if (lblState.InvokeRequired)
            {
                lblState.Invoke(new Delegate_SetStateText(SetStateText), new Object[] { text });
                return;
            }

            lblState.Text = text;
            lblState.Invalidate();
            Update();
        }

        /// <summary>
        /// Hides or shows any control from any thread by marshalling onto the form's thread first.
        /// </summary>
        private void SetControlVisibility(Control control, bool visible)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_SetControlVisibility(SetControlVisibility), control, visible);
                return;
            }

            control.Visible = visible;
        }

        /// <summary>
        /// Closes the form on its own thread when called from the worker.
        /// </summary>
        private void CloseThisForm()
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_CloseThisForm(CloseThisForm));
                return;
            }

            Close();
        }
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this check leaves the container
            // untouched, and base.Dispose releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplash));
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.btnSettings = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.pnlInstall = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstall)).BeginInit();
            this.pnlInstall.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbImage
            // 
            this.pbImage.BackColor = System.Drawing.Color.Transparent;
            this.pbImage.Image = global::Lordelix.Weltanix.Updater.Properties.Resources.components;
            this.pbImage.Location = new System.Drawing.Point(23, 9);
            this.pbImage.Margin = new System.Windows.Forms.Padding(0);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(64, 64);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbImage.TabIndex = 0;
            this.pbImage.TabStop = false;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Tahoma", 7F);
            this.lblVersion.Location = new System.Drawing.Point(344, 25);
            this.lblVersion.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(17, 12);
            this.lblVersion.TabIndex = 12;
            this.lblVersion.Text = "---";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label2.Location = new System.Drawing.Point(344, 45);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "© Northwind Labs";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 20F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(99, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(243, 37);
            this.label1.TabIndex = 0;
            this.label1.Text = "WeltaNix Updater";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.BackColor = System.Drawing.Color.Transparent;
            this.lblState.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblState.Location = new System.Drawing.Point(29, 85);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(23, 13);
            this.lblState.TabIndex = 2;
            this.lblState.Text = "----";
            this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(223, 102);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(114, 22);
            this.btnSettings.TabIndex = 3;
            this.btnSettings.Text = "Settings";
            this.btnSettings.Visible = false;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(342, 102);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(114, 22);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlInstall
            // 
            this.pnlInstall.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.pnlInstall.Appearance.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
            this.pnlInstall.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this.pnlInstall.Appearance.Options.UseBackColor = true;
            this.pnlInstall.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlInstall.Controls.Add(this.btnClose);
            this.pnlInstall.Controls.Add(this.lblState);
            this.pnlInstall.Controls.Add(this.btnSettings);
            this.pnlInstall.Controls.Add(this.pbImage);
            this.pnlInstall.Controls.Add(this.label2);
            this.pnlInstall.Controls.Add(this.label1);
            this.pnlInstall.Controls.Add(this.lblVersion);
            this.pnlInstall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInstall.Location = new System.Drawing.Point(0, 0);
            this.pnlInstall.LookAndFeel.SkinName = "Black";
            this.pnlInstall.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.pnlInstall.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlInstall.Name = "pnlInstall";
            this.pnlInstall.Size = new System.Drawing.Size(472, 133);
            this.pnlInstall.TabIndex = 13;
            // 
            // frmSplash
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseBorderColor = true;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 133);
            this.Controls.Add(this.pnlInstall);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "DevExpress Dark Style";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "frmSplash";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "weltanix Updater";
            this.Load += new System.EventHandler(this.frmSplash_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstall)).EndInit();
            this.pnlInstall.ResumeLayout(false);
            this.pnlInstall.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
