/*
 * Starts the updater. It parses command-line switches, runs the bundled Visual C++ runtime
 * installer when the registry reports no runtime, sets up the data and log paths and the trace,
 * then shows a splash form and, after it, the main form. The static CloseProgram flag is checked
 * once the splash closes and decides whether the main form runs at all. When both credential
 * switches are given, the main form logs in automatically with the RSA-decrypted password. After
 * the forms close, any identity still logged in is logged off and the process kills itself, while
 * UI-thread exceptions go to Application_ThreadException.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Microsoft.Win32;
using DevExpress.Skins;
using LORDELIX.Cypher;
using System.IO;
using LORDELIX.Logging.DhTrace;
using LORDELIX.Extensions;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;

namespace Lordelix.Weltanix.Updater
{
    static class Program
    {
        /// <summary>
        /// Read after the splash form closes; when true the main form is never created and Main
        /// goes straight to log-off and shutdown.
        /// </summary>
        internal static bool CloseProgram = false;

        internal static string DownloadUrl = "http://updates.example/opus/transfer.aspx";
        
        /// <summary>
        /// Public and static, so other classes can reach the main form; null until the splash has
        /// closed without CloseProgram set.
        /// </summary>
        public static UI.frmMain _MainFrame = null;
        /// <summary>
        /// Set by the -debug switch; while true, SendDebugMsg shows each startup step in a message
        /// box.
        /// </summary>
        private static bool _isDebug = false;

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(params string[] args)
        {
            try
            {
                // Subscribed before any Application.Run, so exceptions on the UI thread of both
                // the splash and the main form reach the handler below.
                Application.ThreadException += Application_ThreadException;

                bool noUpdate = false;
                string username = string.Empty;
                string password = string.Empty;

                if (args.Length > 0)
                {
                    // Arguments are matched in order: -noupdate and -debug exactly and
                    // case-insensitively, the credential switches by a case-sensitive substring
                    // test; a later duplicate overwrites an earlier value.
                    foreach (string s in args)
                    {
                        if (string.Compare(s, "-noupdate", true) == 0)
                        {
                            noUpdate = true;
                        }
                        else if (string.Compare(s, "-debug", true) == 0)
                        {
                            _isDebug = true;
                        }
                        else if (s.Contains("-username:"))
                        {
                            // Keeps only the text between the first and second colon, e.g.
                            // "-username:u1" gives "u1".
                            username = s.Split(':')[1].SafelyToString();
                        }
                        else if (s.Contains("-password:"))
                        {
                            // The value is taken as Base64 of RSA-encrypted text and is only
                            // decoded after the splash form has closed.
                            password = s.Split(':')[1].SafelyToString();
                        }
                    }
                }

                SendDebugMsg("Arguments read");

                // Looks up the Visual C++ 11.0 runtime servicing key in the machine hive; if the
                // key is absent, versionKeyString stays "0".
                RegistryKey versionKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\DevDiv\VC\Servicing\11.0\RuntimeMinimum");
                string versionKeyString = "0";

                if (versionKey != null)
                {
                    object regValue = versionKey.GetValue("Install");
                    if (regValue == null)
                    {
                        SendDebugMsg("Regkey was null");
                        versionKeyString = "0";
                    }
                    else
                    {
                        SendDebugMsg("Regkey found");
                        versionKeyString = regValue.ToString();
                    }
                }

                // A missing key, a missing Install value or an Install value of "0" all lead here;
                // the installer in the data folder beside the executable is run if present,
                // otherwise nothing happens.
                if (versionKeyString.Equals("0"))
                {
                    string vcredistSetupExePath = string.Format(@"{0}{1}data{1}vcredist_x86.exe", AppPath, Path.DirectorySeparatorChar);
                    if (File.Exists(vcredistSetupExePath))
                    {
                        // vcredist installieren!
                        Process process = new Process();
                        process.StartInfo.FileName = vcredistSetupExePath;
                        process.Start();
                        // Blocks startup until the installer process exits.
                        process.WaitForExit();
                    }
                }

                SendDebugMsg("Registry values read");
                
                // Data and log folders come from Configuration._ApplicationPath, not from AppPath
                // used for the installer above.
                CConfigurationPaths.GlobalPath = string.Format("{0}data", Configuration._ApplicationPath.AppendPathSeperatorIfNeeded());
                string _logPath = string.Format("{0}log", Configuration._ApplicationPath.AppendPathSeperatorIfNeeded());

                SendDebugMsg("Log path is:" + _logPath);
                // Creates the folder before the trace below is pointed at it.
                CreateLogPath(_logPath);

                string version = "0.0.0.0";
                try
                {
                    Assembly ass = Assembly.GetExecutingAssembly();
                    version = ass.GetName().Version.ToString();
                }
                catch (Exception)
                {
                    // Fallback so the trace still gets a version string if reading the assembly
                    // version throws.
                    version = "0.0.0.x";
                }

                // Application_ThreadException writes to this trace; it can only fire during
                // Application.Run, which comes after this assignment.
                Core._Trace = new LORDELIX.Logging.DhTrace.Trace(_logPath, "WeltanixUpdater", version);
                Core._Trace.Information("Application started.");

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(true);
                DevExpress.Skins.SkinManager.EnableFormSkins();

                SendDebugMsg("VisualStyles and Devexpress created");

                // Runs the splash on this thread; Main continues only after it closes, passing the
                // -noupdate result.
                Application.Run(new UI.frmSplash(noUpdate));

                if (!CloseProgram)
                {
                    // Auto-login needs both switches non-empty; otherwise the main form is built
                    // with true and no credentials are passed.
                    if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                    {
                        _MainFrame = new frmMain(false);

                        // The Base64 bytes become a string via the system default code page, then
                        // are RSA-decrypted with the key from Core.GetPrivateKey; invalid Base64
                        // throws FormatException, which ends in the outer catch.
                        byte[] b = Convert.FromBase64String(password);

                        string _decryptPassword = Crypt.RSADecrypt(System.Text.Encoding.Default.GetString(b), LORDELIX.Weltanix.UpdaterLib.Kernel.Core.GetPrivateKey());

                        _MainFrame.AutoLogin(username, _decryptPassword);
                    }
                    else
                    {
                        _MainFrame = new frmMain(true);
                    }

                    Application.Run(_MainFrame);
                }

                try
                {
                    // Sends LogOff for a session still open after the forms close and clears the
                    // identity; errors are only shown, so shutdown continues.
                    if (Core.UserIdentity != null)
                    {
                        Core.Response_Get(Core.UserIdentity.UserIdentity, false, LORDELIX.Opus.Nucleus.Core.Request.MainType.Users, LORDELIX.Opus.Nucleus.Core.Request.Type.LogOff);
                        Core.UserIdentity = null;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }


                Core._Trace.Information("Application stopped.");

                // Ends the process outright, so threads still running cannot keep it alive.
                SelfKill();
            }
            catch (Exception ex)
            {
                // Shows the full exception text, then rethrows with the original stack so the
                // process still fails.
                MessageBox.Show(ex.ToString());

                throw;
            }
        }

        private static void CreateLogPath(string logPath)
        {
            if (!Directory.Exists(logPath))
            {
                // CreateDirectory below also creates any missing parent folders.
                SendDebugMsg("Log directory wasn't found");

                Directory.CreateDirectory(logPath);
                SendDebugMsg("Log directory was created");
            }
        }

        #region Exception Handler
        /// <summary>
        /// Anzeige Exceptions
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The message is shown before tracing and log-off, so the user sees it even if those
            // steps fail.
            Core.ShowError(e.Exception.Message);

            #region -> Protokolierung 
            try
            {
                // If writing the error fails, the catch traces an "ERR14" text with message and
                // stack trace and shows a box titled Err14.
                Core._Trace.Error(e.Exception.Message);
            }
            catch (Exception ex)
            {
                // Absicherung weil hier auch Exceptions kommen können!
                string _exception = string.Format("ERR14 {0}{1}"
                    , ex.Message
                    , ex.StackTrace);

                Core._Trace.Information(_exception);
                System.Windows.Forms.MessageBox.Show(ex.Message, "Err14", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion

            #region -> wenn User und Session angemeldet aber noch nicht abgemeldet wird
            try
            {
                // Same LogOff request as at the end of Main, so an unhandled UI error still logs
                // the user off; failures are reported as ERR15.
                if (Core.UserIdentity != null)
                {
                    Core.Response_Get(Core.UserIdentity.UserIdentity, false, LORDELIX.Opus.Nucleus.Core.Request.MainType.Users, LORDELIX.Opus.Nucleus.Core.Request.Type.LogOff);
                    Core.UserIdentity = null;
                }
            }
            catch (Exception ex)
            {
                // Absicherung weil hier auch Exceptions kommen können!
                string _exception = string.Format("ERR15 {0}{1}"
                    , ex.Message
                    , ex.StackTrace);

                Core._Trace.Information(_exception);
                System.Windows.Forms.MessageBox.Show(ex.Message, "Err15", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }
        #endregion

        #region public static string AppPath ...
        public static string AppPath
        {
            get
            {
                // Folder of the first module of the running assembly; recomputed on each read.
                Module[] mods = Assembly.GetExecutingAssembly().GetModules();
                return Path.GetDirectoryName(mods[0].FullyQualifiedName);
            }
        }
        #endregion public static string AppPath

        #region private static void SelfKill() ...
        private static void SelfKill()
        {
            try
            {
                // Any failure to kill the process is swallowed, so Main then returns normally.
                using (Process process = Process.GetCurrentProcess())
                {
                    process.Kill();
                }
            }
            catch
            {
            }

        }
        #endregion private static void SelfKill()

        private static void SendDebugMsg(string msg)
        {
            // Each message box blocks startup until it is dismissed.
            if (_isDebug)
            {
                MessageBox.Show(msg);
            }
        }
    }
}
