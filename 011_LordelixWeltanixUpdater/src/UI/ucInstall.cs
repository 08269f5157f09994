/*
 * Lists the distributions and update packages found in the updates directory, shows what is
 * installed, and lets the user install, delete or copy the chosen entry, or build an update from
 * one distribution to another. The constructor calls LoadData, which reads the installed version
 * table, builds the info labels, and then fills the install lookup through ShowLocalUpdates and
 * the source and target lookups through ReloadUpdateCombos. DoUpdate runs those two list builders
 * again whenever CreateFPUpdate raises onUpdate. Both builders unpack each distribution's
 * dealer-data zip into the TEMP directory and read opus_dversion.dht from there, so they share
 * that one temp file. The selection in leInstall drives the detail panel and button states, and
 * installing is passed on to OnInstallVersion subscribers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using LORDELIX.Opus.Nucleus.Zip;
using LORDELIX.Opus.Minor;
using LORDELIX.DHTable;


using Lordelix.Weltanix.Updater.Tools;

namespace Lordelix.Weltanix.Updater.UI
{
    // Fenster installieren
    public class ucInstall : UserControl  
    {
        /// <summary>
        /// Signature for OnInstallVersion. It receives the path value of the selected install
        /// entry, which is either a distribution directory or a single update package file.
        /// </summary>
        internal delegate void Delegate_OnInstallVersion(string sourceDir);

        /// <summary>
        /// Flipped by ShowInfoDistribution. SetLanguageText reads it to choose between the show and
        /// hide texts of lblShowInfo.
        /// </summary>
        bool _distributionInfoVisible = false;
        /// <summary>
        /// Flipped by ShowInstalledInfo. It starts false to match pnlInfo and spcTrenner, which the
        /// designer creates hidden.
        /// </summary>
        bool _installedInfoVisible = false;

        /// <summary>
        /// Raised by btnInstall_Click with leInstall's current path. With no subscriber, clicking
        /// Install does nothing.
        /// </summary>
        internal event Delegate_OnInstallVersion OnInstallVersion;

        /// <summary>
        /// Installed distribution text, set by LoadData from the DISTRIBUTION row as "name a.b.c".
        /// It stays "-" when no version table is found. SetLanguageText reads it, so LoadData has
        /// to run before it, as the constructor does.
        /// </summary>
        string fpVersion = "-";
        /// <summary>
        /// Holds the dialog created by the last click on either create button. Each click replaces
        /// it with a new one.
        /// </summary>
        public CreateUpdateDialog _PrDlg;

        // Konstruktor
        public ucInstall()
        {
            // Has to run first, because LoadData and SetLanguageText fill the controls it creates.
            this.InitializeComponent();
            
            // Overrides the Black back color that InitializeComponent sets.
            this.BackColor = Color.Transparent;
            // Also fills all three lookups, so the lists exist before SetLanguageText positions
            // leInstall next to its label.
            LoadData();
            SetLanguageText();

            // Subscribes through the type name, so the event is static and may be raised from any
            // thread. DoUpdate handles the thread switch.
            CreateFPUpdate.onUpdate += new CreateFPUpdate.Update(DoUpdate);

            // Visibility comes from configuration. The designer creates the button hidden and
            // disabled.
            btn_CreateSingleZipFile.Visible = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.OtherInformation._showOneZipFileButton;
        }

        /// <summary>
        /// Führt einen Update durch
        /// </summary>
        private delegate void _doUpdate();

        /// <summary>
        /// Updatet die Anzeige
        /// </summary>
        public void DoUpdate()
        {
            // When called off the UI thread, the method calls itself again on the UI thread and
            // returns, so the refresh below only runs on the UI thread.
            if (leInstall.InvokeRequired)
            {
                _doUpdate d = new _doUpdate(DoUpdate);

                // Invoke blocks the calling thread until the UI-thread call has finished.
                this.Invoke(d);

                return;
            }

            // The install list is rebuilt first, then the source and target lookups. Each of them
            // scans the updates directory again on its own.
            ShowLocalUpdates();

            ReloadUpdateCombos();
        }

        #region Ereignisse

        /// <summary>
        /// Treten Änderungen in Bezug auf das Installations-Programm auf, freischalten der 
        /// Buttons für die Verteilung bzw. anfügen der Informationen zu der Verteilung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leInstall_EditValueChanged(object sender, EventArgs e)
        {
            // Old labels are removed and the buttons disabled first, so every early return below
            // leaves an empty panel with the buttons off.
            pnlInstallInfo.Controls.Clear();
            btnInstall.Enabled = false;
            btnDelete.Enabled = false;
            btnCopy.Enabled = false;

            DataTable buf;
            // The table ShowLocalUpdates built, with the columns path, name and versions.
            buf = leInstall.Properties.DataSource as DataTable;

            if (buf == null)
                return;

            DataRow[] rows;
            // Finds the row whose path equals the current value. Single quotes are doubled so that
            // a path containing one still forms a valid filter literal; for example, C:\a'b
            // becomes 'C:\a''b'.
            rows = buf.Select(string.Format("path='{0}'", Convert.ToString(leInstall.EditValue).Replace("'", "''")));

            if (rows.Length == 0)
                return;

            // Update-package entries hold an empty table, so three empty labels are built and the
            // buttons are still enabled. If the stored value is not a DataTable, the method
            // returns with the buttons disabled.
            buf = rows[0]["versions"] as DataTable;

            if (buf == null)
                return;

            // Informationswerte
            string infoVersion = null;
            string infoGrund = null;
            string infoHersteller = null;
            string _thisInfoHersteller = null;

            // Informationen übernehmen
            foreach (DataRow r in buf.Rows)
            {
                // Rows whose manufacturer is "_global", compared ignoring case, are skipped.
                _thisInfoHersteller = r["manufacturer"].ToString();

                if (string.Compare(_thisInfoHersteller, "_global", true) == 0)
                    continue;

                // The three strings grow in step, one line per row, so the label columns line up
                // row by row; each line ends in a newline. For example, rows (A, X, 1.0.0) and (B,
                // Y, 2.0.0) give "A\nB\n", "X\nY\n" and "1.0.0\n2.0.0\n".
                infoHersteller = infoHersteller + _thisInfoHersteller + Environment.NewLine;

                infoVersion = infoVersion + r["version"] + Environment.NewLine;
                infoGrund = infoGrund + r["name"] + Environment.NewLine;
            }

            // Infolabel erstellen
            Label buflb = new Label();

            // Left-docked controls are laid out from the last one added back to the first. So the
            // columns read manufacturer, name and version from the left, with the version label
            // added first ending up rightmost.
            buflb.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);

            buflb.BackColor = Color.Transparent;
            buflb.ForeColor = Color.White;
            buflb.Text = infoVersion;
            buflb.Dock = DockStyle.Left;
            buflb.Margin = new Padding(0);
            buflb.Name = "lblVersions";

            pnlInstallInfo.Controls.Add(buflb);

            // Infolabel erstellen
            buflb = new Label();

            buflb.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);

            buflb.BackColor = Color.Transparent;
            buflb.ForeColor = Color.White;
            buflb.Text = infoGrund;
            buflb.Dock = DockStyle.Left;
            buflb.Margin = new Padding(0);
            buflb.Name = "lblVStrang";

            pnlInstallInfo.Controls.Add(buflb);

            // Infolabel erstellen
            buflb = new Label();

            buflb.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);

            buflb.BackColor = Color.Transparent;
            buflb.ForeColor = Color.White;
            buflb.Text = infoHersteller;
            buflb.Dock = DockStyle.Left;
            buflb.Margin = new Padding(0);
            buflb.Name = "lblManufacturer";

            pnlInstallInfo.Controls.Add(buflb);

            // Trennpanel
            XtraPanel bufpnl = new XtraPanel();

            // The spacer takes the height of the last label. It is not docked: it is placed at the
            // origin and sent to the back of the z-order.
            bufpnl.Height = buflb.PreferredHeight;
            bufpnl.Appearance.BackColor = Color.Transparent;
            bufpnl.BorderStyle = BorderStyle.None;
            pnlInstallInfo.Controls.Add(bufpnl);
            bufpnl.Location = new Point(0, 0);
            bufpnl.SendToBack();
            
            // Buttons are re-enabled only after a matching row with a version table has been
            // found.
            btnDelete.Enabled = true;
            btnInstall.Enabled = true;
            btnCopy.Enabled = true;
        }

        /// <summary>
        /// Löscht eine Installation aus dem Systemverzeichnis
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataTable buf;
            buf = leInstall.Properties.DataSource as DataTable;

            if (buf == null)
                return;

            DataRow[] rows;
            // Same lookup as in leInstall_EditValueChanged. The row supplies the name shown in the
            // confirmation text.
            rows = buf.Select(string.Format("path = '{0}'", Convert.ToString(leInstall.EditValue).Replace("'", "''")));

            if (rows.Length == 0)
                return;

            DialogResult result;
            // The entry's name is passed along to the localized question text. The English text is
            // the fallback.
            result = LORDELIX.Weltanix.UpdaterLib.Kernel.Core.ShowQuestion(LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("qst_dellocaldistribution", "Should the selected distribution really deleted?", new string[] { rows[0]["name"].ToString() }));

            // Both OK and Yes count as consent, so either button set of the question dialog works.
            if(result == DialogResult.OK || result == DialogResult.Yes)
            {
                // An entry's path is either a single file (an update package found in a
                // "Weltanix-Update-" folder) or a distribution directory. Files are deleted
                // directly, and directories are deleted recursively.
                if(File.Exists(leInstall.EditValue.ToString()))
                {
                    try
                    {
                        File.Delete(leInstall.EditValue.ToString());
                    }
                    catch(Exception err)
                    {
                        // The message is shown and the method returns before the row is removed,
                        // so the entry stays in the list.
                        LORDELIX.Weltanix.UpdaterLib.Kernel.Core.ShowError(err.Message);
                        return;
                    }
                }
                else
                {
                    try
                    {
                        Directory.Delete(leInstall.EditValue.ToString(), true);
                    }
                    catch(Exception err)
                    {
                        // Same as for files: a failed recursive delete keeps the entry listed.
                        LORDELIX.Weltanix.UpdaterLib.Kernel.Core.ShowError(err.Message);
                        return;
                    }
                }

                // The row is removed from the bound table in place, without scanning the directory
                // again.
                buf.Rows.Remove(rows[0]);

                // The drop-down shows as many rows as there are entries, capped at 7. Every lookup
                // in this control uses the same cap.
                if(buf.Rows.Count < 7)
                    leInstall.Properties.DropDownRows = buf.Rows.Count;
                else
                    leInstall.Properties.DropDownRows = 7;

                // With no entries left, the details are cleared and Delete and Install are
                // disabled.
                if(buf.Rows.Count == 0)
                {
                    pnlInstallInfo.Controls.Clear();
                    btnDelete.Enabled = false;
                    btnInstall.Enabled = false;
                }
                else
                    leInstall.EditValue = buf.Rows[0]["path"].ToString();

                // The source and target lookups are scanned again, since the deleted distribution
                // may have been listed there.
                ReloadUpdateCombos();
            }
        }

        /// <summary>
        /// Führt die Installation aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is installed here; the path is passed to the subscribers. Their
                // exceptions are traced under ERR8 with the stack trace and then shown.
                if (OnInstallVersion != null) OnInstallVersion(leInstall.EditValue.ToString());
            }
            catch (Exception ex)
            {
                string error = string.Format("ERR8 {0}{1}", ex.Message, ex.StackTrace);
                LORDELIX.Weltanix.UpdaterLib.Kernel.Core._Trace.Information(error);

                MessageBox.Show(ex.Message, "Err8");
            }
        }

        /// <summary>
        /// Kopiert die Verteilung an den angegebenen Zielort
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            // The dialog used here exposes action text, a DoAction flag, parameters and
            // SelectedFolder. Its results are read back after ShowDialog.
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            string sourceFolder;
            
            //Check for executable
            if (File.Exists(leInstall.EditValue.ToString()))
            {
                // For an update package file, the extra action is switched off and its texts are
                // blanked. The folder that contains the file is the copy source.
                dlg.Text_DoAction = "";
                dlg.Text_ParamLabel = "";
                dlg.DoAction = false;

                sourceFolder = Path.GetDirectoryName(leInstall.EditValue.ToString());
            }
            else
            {
                // For a distribution directory, the dialog offers to create an executable with
                // parameters, and the directory itself is the source.
                dlg.Text_ParamLabel = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("singleexe_params", "Params");
                dlg.Text_DoAction = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("createsingleexecutable", "Create executable file");
                dlg.DoAction = true;

                sourceFolder = leInstall.EditValue.ToString();

            }

            dlg.Text_Header = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("selectdestinationfolder", "Please select the destination directory...");
            dlg.Text_Caption = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("selectdestination", "Select destination");

            dlg.StartPosition = FormStartPosition.CenterParent;
            // Only Cancel aborts; any other result goes on to copy.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                return;

            string selPath;
            bool createExe;
            string parameters;
            
            selPath = dlg.SelectedFolder;
            createExe = dlg.DoAction;
            parameters = dlg.Params;

            // The display text becomes a name fragment. For example, "Update (KdNr: 5) A-> B
            // 1.2.3" becomes "Update_(KdNr_5)_A-_B_1.2.3".
            string distVersion = leInstall.Text.Replace(" ", "_").Replace(":", "").Replace(">", "");
            
            // frmCopyInstallation does the copying and is shown modally, so this handler returns
            // only after it closes.
            frmCopyInstallation copy = new frmCopyInstallation(sourceFolder, selPath, distVersion, createExe, parameters);
            copy.StartPosition = FormStartPosition.CenterParent;
            copy.ShowDialog();
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Läd die vorhanden Daten
        /// </summary>
        internal void LoadData()
        {
            // Two levels above the application path, then manufacturer/_global/_global/bin. For
            // example, App\x\y gives App\x\y\..\..\manufacturer\_global\_global\bin.
            string fpPath = Path.Combine(LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration._ApplicationPath, string.Format("..{0}..{0}manufacturer{0}_global{0}_global{0}bin", Path.DirectorySeparatorChar));
            // FP Version laden

            if (Directory.Exists(fpPath))
            {
                // CCC lesen
                LORDELIX.Weltanix.CConfigurationPaths._GetPathes(fpPath);
                // When that folder exists, the project root is the PathProject value from its
                // configuration paths. _GetPathes has to run first to load them.
                fpPath = LORDELIX.Weltanix.CConfigurationPaths._GetValue("PathProject", null);

            }
            else
            {
                // Allgemein Registry lesen
                try
                {
                    object fpPathTemp;
                    // Otherwise the project root comes from HKLM\SOFTWARE\Weltanix, value
                    // PathProject. If the key is missing or reading fails, the error is swallowed
                    // and fpPath keeps the bin path built above.
                    fpPathTemp = Microsoft.Win32.Registry.GetValue(string.Concat(Microsoft.Win32.Registry.LocalMachine, Path.DirectorySeparatorChar, "SOFTWARE", Path.DirectorySeparatorChar, "Weltanix"), "PathProject", null);

                    if (fpPathTemp != null) fpPath = fpPathTemp.ToString();
                }
                catch
                {
                }
            }

            // The version table is expected at <root>\tables\opus_dversion.dht.
            fpPath = String.Format("{0}{1}tables{1}opus_dversion.dht", fpPath, Path.DirectorySeparatorChar);

            string infoHersteller = null, infoStarndort = null, infoVersionen = null;
            string installedInfo = null;
            string thisInfoHersteller = null;

            if (File.Exists(fpPath))
            {
                CSimpleTableEditor fpVersionFile = new CSimpleTableEditor();

                fpVersionFile.ReadFile(fpPath);

                // Column 0 gives each row's kind. Rows of any kind other than DISTRIBUTION or
                // VERSION are ignored.
                for (long i = 0; i < fpVersionFile.GetRowCount(); i++)
                {
                    switch (fpVersionFile.GetString(0, i, "unknown"))
                    {
                        case "DISTRIBUTION":

                            // Columns 1 to 4 form "name a.b.c", and missing cells become "?". If
                            // there are several DISTRIBUTION rows, the last one wins.
                            fpVersion = string.Format("{0} {1}.{2}.{3}", fpVersionFile.GetString(1, i, "?"), fpVersionFile.GetString(2, i, "?"), fpVersionFile.GetString(3, i, "?"), fpVersionFile.GetString(4, i, "?"));
                            installedInfo = string.Format("{0} {1}", LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("fp_installedversion", "Installed Version:"), fpVersion);

                            break;

                        case "VERSION":

                            thisInfoHersteller = fpVersionFile.GetString(1, i, "?");

                            // Inside the switch, continue moves on to the next row of the for
                            // loop, so "_global" manufacturers are left out.
                            if (string.Compare(thisInfoHersteller, "_global", true) == 0)
                                continue;

                            // A newline is added only between entries, so these strings have no
                            // trailing newline, unlike the ones in leInstall_EditValueChanged.
                            if (!string.IsNullOrEmpty(infoHersteller))
                                infoHersteller += Environment.NewLine;

                            if (!string.IsNullOrEmpty(infoStarndort))
                                infoStarndort += Environment.NewLine;

                            if (!string.IsNullOrEmpty(infoVersionen))
                                infoVersionen += Environment.NewLine;

                            infoHersteller += thisInfoHersteller;
                            infoStarndort += fpVersionFile.GetString(2, i, "?");
                            // Columns 3 to 5 are joined with dots, for example "4.1.0". Column 2
                            // goes to the middle label.
                            infoVersionen += String.Format("{0}.{1}.{2}", fpVersionFile.GetString(3, i, "?"), fpVersionFile.GetString(4, i, "?"), fpVersionFile.GetString(5, i, "?"));

                            break;
                    }
                }

                // The header shows only when the table exists. Its text is null if the table has
                // no DISTRIBUTION row.
                pnlInstalledInfoHeader.Visible = true;
                lblInstalledInfo.Text = installedInfo;
            }
            else
            {
                // Without the table, the header and the one-pixel white line below pnlInfo are
                // hidden.
                pnlInstalledInfoHeader.Visible = false;
                pnlWhite1.Visible = false;
            }

            // Info laden
            Label buflb;

            // The labels are built even without the table, with null text. They live in pnlInfo,
            // which stays hidden until ShowInstalledInfo shows it.
            buflb = new Label();
            buflb.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold);
            buflb.BackColor = Color.Transparent;
            buflb.ForeColor = Color.White;
            buflb.Text = infoVersionen;
            buflb.Dock = DockStyle.Left;
            buflb.Margin = new Padding(0);
            buflb.Name = "lblVersions";

            pnlInfo.Controls.Add(buflb);

            buflb = new Label();
            buflb.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold);
            buflb.BackColor = Color.Transparent;
            buflb.ForeColor = Color.White;
            buflb.Text = infoStarndort;
            buflb.Dock = DockStyle.Left;
            buflb.Margin = new Padding(0);
            buflb.Name = "lblVStrang";

            pnlInfo.Controls.Add(buflb);

            buflb = new Label();
            buflb.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold);
            buflb.BackColor = Color.Transparent;
            buflb.ForeColor = Color.White;
            buflb.Text = infoHersteller;
            buflb.Dock = DockStyle.Left;
            buflb.Margin = new Padding(0);
            buflb.Name = "lblManufacturer";

            pnlInfo.Controls.Add(buflb);

            // The designer's placeholder takes the label height and moves to the back of the
            // z-order, behind the left-docked labels.
            pnlPlaceHolder1.Height = buflb.PreferredHeight;
            pnlPlaceHolder1.SendToBack();

            // Lokale Installationen anzeigen
            ShowLocalUpdates();

            // Update vorhanden
            ReloadUpdateCombos();
        }

        /// <summary>
        /// Builds two lists from the updates directory. Sources are the distributions that have a
        /// dealer-data zip and no UpdateFromVersion.dat; targets are the subset that also has
        /// VersionChecker.exe. It binds them to le_UpdateSource and le_UpdateTarget and selects the
        /// first row of each.
        /// </summary>
        private void ReloadUpdateCombos()
        {
            // buf collects the sources and buf1 the targets. versions is only a schema template,
            // cloned once per distribution.
            DataTable buf = new DataTable();
            DataTable buf1 = new DataTable();
            DataTable versions = new DataTable();
            DataTable versionList;
            DataRow r;
            CSimpleTableEditor fpVersionFile = new CSimpleTableEditor();
            string distVersion = null;

            //string des dealerdata
            char chDirChar = Path.DirectorySeparatorChar;

            string TEMPSTR = chDirChar.ToString();

            string dealerDataFile = string.Format("data{0}manufacturer{0}opus_dealerdata.zip", TEMPSTR);
            string updateFile = string.Format("data{0}tools{0}UpdateFromVersion.dat", TEMPSTR);
            string updateExe = string.Format("data{0}tools{0}VersionChecker.exe", TEMPSTR);
            // The dealer-data zip is extracted here. The directory is created if missing.
            string tempDir = Environment.GetEnvironmentVariable("temp");
            string updateDir = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.GetUpdatesDirectory();

            buf.Columns.Add("path", typeof(string));
            buf.Columns.Add("name", typeof(string));
            buf.Columns.Add("versions", typeof(DataTable));

            buf1.Columns.Add("path", typeof(string));
            buf1.Columns.Add("name", typeof(string));
            buf1.Columns.Add("versions", typeof(DataTable));

            versions.Columns.Add("manufacturer", typeof(string));
            versions.Columns.Add("name", typeof(string));
            versions.Columns.Add("version", typeof(string));

            // Returns before touching the lookups, so they keep whatever they were bound to
            // before.
            if (!Directory.Exists(updateDir))
                return;

            if (!Directory.Exists(tempDir))
                Directory.CreateDirectory(tempDir);

            // Alle vorhanden Versionen durchgehen
            foreach (string distDir in Directory.GetDirectories(updateDir))
            {
                // Updatefile vorhanden?
                if (File.Exists(distDir + TEMPSTR + updateFile))
                    continue;

                // Version vorhanden
                if (!File.Exists(distDir + TEMPSTR + dealerDataFile))
                    continue;

                // Each distribution is handled in its own try block, so a failure is traced and
                // shown as Err7 and the scan moves on to the next one.
                try
                {
                    // Datendateien Dekomprimieren
                    if (Decompress.ReadZip(distDir + TEMPSTR + dealerDataFile, tempDir) == false)
                        continue;

                    // Reads the table that was just extracted. Every distribution overwrites the
                    // same temp file, so it has to be read right after extraction.
                    fpVersionFile.ReadFile(string.Format("{0}{1}opus_dversion.dht", tempDir, TEMPSTR));
                    
                    // Row 0, columns 1 to 4, give for example "X 4.1.0". Missing cells become
                    // "---" or "?".
                    distVersion = fpVersionFile.GetString(1, 0, "---") + " ";
                    distVersion += string.Format("{0}.{1}.{2}", fpVersionFile.GetString(2, 0, "?"), fpVersionFile.GetString(3, 0, "?"), fpVersionFile.GetString(4, 0, "?"));

                    #region Installierte Versionen ermitteln

                    // Reset for each distribution. It stays null when there are no "version" rows.
                    // The loop starts at row 1 because row 0 is the distribution row, and
                    // "version" is compared ignoring case.
                    versionList = null;
                    for (long i = 1; i < fpVersionFile.GetRowCount(); i++)
                    {
                        if (string.Compare(fpVersionFile.GetString(0, i, string.Empty), "version", true) == 0)
                        {
                            if (versionList == null)
                                versionList = versions.Clone();

                            r = versionList.NewRow();
                            r["manufacturer"] = fpVersionFile.GetString(1, i, "?");
                            r["name"] = fpVersionFile.GetString(2, i, "?");
                            r["version"] = string.Format("{0}.{1}.{2}", fpVersionFile.GetString(3, i, "?"), fpVersionFile.GetString(4, i, "?"), fpVersionFile.GetString(5, i, "?"));
                            versionList.Rows.Add(r);
                        }
                    }

                    #endregion

                    r = buf.NewRow();
                    r["path"] = distDir;
                    r["name"] = distVersion;
                    // The same versionList object is put into both the source row and the target
                    // row.
                    r["versions"] = versionList;

                    buf.Rows.Add(r);

                    // Only distributions that ship VersionChecker.exe become update targets.
                    if (File.Exists(distDir + TEMPSTR + updateExe))
                    {
                        r = buf1.NewRow();
                        r["path"] = distDir;
                        r["name"] = distVersion;
                        r["versions"] = versionList;

                        buf1.Rows.Add(r);
                    }
                }
                catch (Exception ex)
                {
                    string error = string.Format("ERR7 {0}{1}", ex.Message, ex.StackTrace);
                    LORDELIX.Weltanix.UpdaterLib.Kernel.Core._Trace.Information(error);

                    MessageBox.Show(ex.Message, "Err7");
                }
            }

            // The source copy keeps scan order. The targets are sorted by path, descending, before
            // being copied.
            DataTable updatefrom = buf.Copy();

            // String sort, descending, so the default target is the greatest path; for example,
            // folders ...\5.0 and ...\6.0 give ...\6.0 first.
            buf1.DefaultView.Sort = "path desc";
            buf1 = buf1.DefaultView.ToTable();

            DataTable updateto = buf1.Copy();

            #region "Update von ... zu ..." laden

            // Updatequelle laden
            le_UpdateSource.Properties.DisplayMember = "name";
            le_UpdateSource.Properties.ValueMember = "path";

            if (buf.Rows.Count < 7)
                le_UpdateSource.Properties.DropDownRows = buf.Rows.Count;
            else
                le_UpdateSource.Properties.DropDownRows = 7;

            le_UpdateSource.Properties.ShowFooter = false;
            le_UpdateSource.Properties.ShowHeader = false;

            // The display column is added only once, because this method runs again on every
            // DoUpdate and after a delete.
            if (le_UpdateSource.Properties.Columns.Count <= 0)
                le_UpdateSource.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("name"));

            le_UpdateSource.Properties.DataSource = updatefrom;

            // The first row becomes the default. An empty list leaves the previous EditValue as it
            // was.
            if (buf.Rows.Count != 0)
                le_UpdateSource.EditValue = updatefrom.Rows[0]["path"].ToString();

            // Updateziel laden
            le_UpdateTarget.Properties.DisplayMember = "name";
            le_UpdateTarget.Properties.ValueMember = "path";

            if (buf1.Rows.Count < 7)
                le_UpdateTarget.Properties.DropDownRows = buf1.Rows.Count;
            else
                le_UpdateTarget.Properties.DropDownRows = 7;

            le_UpdateTarget.Properties.ShowFooter = false;
            le_UpdateTarget.Properties.ShowHeader = false;

            if (le_UpdateTarget.Properties.Columns.Count <= 0)
                le_UpdateTarget.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("name"));

            le_UpdateTarget.Properties.DataSource = updateto;

            if (buf1.Rows.Count != 0)
                le_UpdateTarget.EditValue = updateto.Rows[0]["path"].ToString();

            // Disposes only the template. The clones held in the rows are separate tables.
            versions.Dispose();

            #endregion
        }

        /// <summary>
        /// Zeigt die lokal vorhandenen Distributionen an
        /// </summary>
        public void ShowLocalUpdates()
        {
            // This lists everything installable from the updates directory: full distributions by
            // folder, and update packages from "Weltanix-Update-" folders by their first file.
            DataTable buf = new DataTable();
            // Used here only as the schema template for each distribution's version table.
            DataTable buf1 = new DataTable();
            DataTable versions;
            DataRow r;
            CSimpleTableEditor fpVersionFile = new CSimpleTableEditor();
            string distVersion = null;

            //string des dealerdata
            char chDirChar = Path.DirectorySeparatorChar;

            string TEMPSTR = chDirChar.ToString();

            string dealerDataFile = string.Format("data{0}manufacturer{0}opus_dealerdata.zip", TEMPSTR);
            string updateFile = string.Format("data{0}tools{0}UpdateFromVersion.dat", TEMPSTR);
            string tempDir = Environment.GetEnvironmentVariable("temp");

            // These three are reset before each distribution, so one folder's marker file cannot
            // affect the next.
            bool opusUpdateActive = false;
            string hostStandort = "";
            string hostVersion = "";

            string updateDir = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.GetUpdatesDirectory();

            buf.Columns.Add("path", typeof(string));
            buf.Columns.Add("name", typeof(string));
            buf.Columns.Add("versions", typeof(DataTable));

            buf1.Columns.Add("manufacturer", typeof(string));
            buf1.Columns.Add("name", typeof(string));
            buf1.Columns.Add("version", typeof(string));

            if (!Directory.Exists(updateDir))
                return; // No Updates examined

            if (!Directory.Exists(tempDir))
                Directory.CreateDirectory(tempDir);

            // Alle vorhanden Versionen durchgehen
            foreach (string distDir in Directory.GetDirectories(updateDir))
            {
                // The folder name decides whether the folder is an update package or a full
                // distribution.
                string dirname = Path.GetFileName(distDir);
                
                if (dirname.StartsWith("Weltanix-Update-"))
                {
                    string[] filenames = Directory.GetFiles(distDir);
                    // Only the first file that GetFiles returns is used. An empty folder is
                    // skipped.
                    if (filenames == null || filenames.Length == 0) continue;

                    // jetzt geht es um die Zip Files im Pfad
                    string thisFilename = Path.GetFileNameWithoutExtension(filenames[0]);
                    // The file name without its extension has to split on "_" into exactly seven
                    // parts, or the folder is skipped. For example, p0_p1_p2_p3_p4_p5_p6.zip is
                    // shown as "p6-Update (KdNr: p1) p4-> p3".
                    string[] thisDirNameArr = thisFilename.Split(new string[] { "_" }, StringSplitOptions.None);

                    if (thisDirNameArr == null || thisDirNameArr.Length != 7) continue;

                    distVersion = thisDirNameArr[6] + "-Update (KdNr: " + thisDirNameArr[1] + ") " + thisDirNameArr[4] +"-> " + thisDirNameArr[3];

                    r = buf.NewRow();
                    // The path is the file, not the folder, which is why the delete and copy
                    // handlers check File.Exists.
                    r["path"] = filenames[0];
                    r["name"] = distVersion;
                    // An empty table, so the detail view shows empty columns but still enables the
                    // buttons.
                    r["versions"] = new DataTable();

                    buf.Rows.Add(r);


                    // Package folders skip the dealer-data processing below.
                    continue;
                }

                // Version vorhanden
                if (!File.Exists(distDir + TEMPSTR + dealerDataFile))
                    continue;

                try
                {
                    // Datendateien Dekomprimieren
                    if (Decompress.ReadZip(distDir + TEMPSTR + dealerDataFile, tempDir) == false)
                        continue;
                                         
                    // Reset here, after a successful extraction and before the marker check.
                    opusUpdateActive = false;
                    hostStandort = "";
                    hostVersion = "";

                    // Wenn Datei updateUpdateAktiv vorhanden,Update auf eine fremde Kunden Nr möglich
                    if (File.Exists(distDir + TEMPSTR + updateFile))
                    {
                        // The marker's first line goes to hostStandort and its second to
                        // hostVersion. If reading fails, the distribution is skipped.
                        opusUpdateActive = true;

                        try
                        {
                            using (StreamReader sr = new StreamReader(distDir + TEMPSTR + updateFile))
                            {
                                hostStandort = sr.ReadLine();
                                hostVersion = sr.ReadLine();
                            }
                        }
                        catch(Exception)
                        {
                            continue;
                        }
                    }

                    // The same shared temp file that ReloadUpdateCombos reads. It is read right
                    // after this folder's zip was extracted.
                    fpVersionFile.ReadFile(string.Format("{0}{1}opus_dversion.dht", tempDir, TEMPSTR));

                    string versionBuf1 = fpVersionFile.GetString(1, 0, "---") + " ";
                    string versionBuf2 = string.Format("{0}.{1}.{2}", fpVersionFile.GetString(2, 0, "?"), fpVersionFile.GetString(3, 0, "?"), fpVersionFile.GetString(4, 0, "?"));

                    if(opusUpdateActive)
                        distVersion = "Update (KdNr: " + hostVersion + ") " + hostStandort + "-> " + versionBuf1 + versionBuf2;
                    else
                        distVersion = versionBuf1 + versionBuf2;

                    #region Installierte Versionen ermitteln

                    versions = null;
                    // Same collection of version rows as in ReloadUpdateCombos, starting at row 1
                    // and skipping the distribution row.
                    for (long i = 1; i < fpVersionFile.GetRowCount(); i++)
                    {
                        if (string.Compare(fpVersionFile.GetString(0, i, string.Empty), "version", true) == 0)
                        {
                            if (versions == null)
                                versions = buf1.Clone();

                            r = versions.NewRow();
                            r["manufacturer"] = fpVersionFile.GetString(1, i, "?");
                            r["name"] = fpVersionFile.GetString(2, i, "?");
                            r["version"] = string.Format("{0}.{1}.{2}", fpVersionFile.GetString(3, i, "?"), fpVersionFile.GetString(4, i, "?"), fpVersionFile.GetString(5, i, "?"));
                            versions.Rows.Add(r);
                        }
                    }

                    #endregion

                    r = buf.NewRow();
                    r["path"] = distDir;
                    r["name"] = distVersion;
                    r["versions"] = versions;

                    buf.Rows.Add(r);
                }
                catch(Exception xmlErr)
                {
                    // Shown as a warning and not traced. The loop goes on with the next folder.
                    MessageBox.Show(xmlErr.Message, "warn6", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Combobox laden
            leInstall.Properties.DisplayMember = "name";
            leInstall.Properties.ValueMember = "path";

            if (buf.Rows.Count < 7)
                leInstall.Properties.DropDownRows = buf.Rows.Count;
            else
                leInstall.Properties.DropDownRows = 7;

            leInstall.Properties.ShowFooter = false;
            leInstall.Properties.ShowHeader = false;

            if (leInstall.Properties.Columns.Count <= 0)
                leInstall.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("name"));

            // Sorted by name (column 1) as strings, descending. "X 9.0.0" comes before "X 10.0.0",
            // because '9' is greater than '1'.
            buf.DefaultView.Sort = "[" + buf.Columns[1].ColumnName + "] DESC";
            buf = buf.DefaultView.ToTable();

            // A new table is bound on every call. leInstall_EditValueChanged and btnDelete_Click
            // read it back through DataSource.
            leInstall.Properties.DataSource = buf;

            if (buf.Rows.Count != 0)
            {
                // The first row of the descending table is selected, which fires EditValueChanged
                // and builds the details.
                leInstall.EditValue = buf.Rows[0]["path"].ToString();
                // Sets the drop-down's own sort to ascending on its one column.
                leInstall.Properties.SortColumnIndex = 0;
                leInstall.Properties.Columns[0].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            }

            // Disposes only the template. Each row keeps its own cloned table.
            buf1.Dispose();
        }

        /// <summary>
        /// Setzt die Texte
        /// </summary>
        internal void SetLanguageText()
        {
            // No fallback text is given here, unlike the other lookups.
            lblDistribution.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("dstrang");
            
            #region installiertes Programm
            
            // Only direct children of pnlInfo named "lblHeader" are searched. If there is none,
            // nothing changes.
            Control[] lblInstalled = pnlInfo.Controls.Find("lblHeader", false);
            if (lblInstalled.Length != 0)
                lblInstalled[0].Text = string.Format("{0} {1}", LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("installedversion", "Installed Version:"), fpVersion);
            
            #endregion

            // lblDistribution sizes itself to its text, so the lookup is moved to sit 5 px right
            // of it after the language text is set.
            leInstall.Left = lblDistribution.Left + lblDistribution.Width + 5;

            btnDelete.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("delete", "Delete");
            btnInstall.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("install", "Install");
            btnCopy.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("copyto", "Copy to...");

            // The text is chosen from the current toggle state, so a language switch keeps it
            // matching the panel.
            if (_distributionInfoVisible == true)
                lblShowInfo.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("informationhide", "Hide informations");
            else
                lblShowInfo.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("informationshow", "Show informations");

            //Update Seite
            cb_CreateUpdate.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("CrUp_chk_createupdate", "Create Update");
            // Localized texts for the update section, with English fallbacks.
            lbl_From.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("CrUp_cr_upd_from", "From:");
            lbl_To.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("CrUp_cr_upd_to", "To:");
            btn_CreateSingleZipFile.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("CrUp_btn_createsinglezipfile", "Create one zipfile");
            btn_CreateUpdate.Text = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration.LanguageTexts.GetText("CrUp_btn_createupdate", "Create Update");
           
        }

        #endregion
        
        #region Funktionen für Anzeige Distributionsspeicherort
        
        /// <summary>
        /// Blendet die Details für die Distribution ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblShowInfo_Click(object sender, EventArgs e)
        {
            // The label and the arrow image both toggle the same panel.
            ShowInfoDistribution();
        }

        /// <summary>
        /// /Blendet die Details für die Distribution ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbShowInfo_Click(object sender, EventArgs e)
        {
            ShowInfoDistribution();
        }

        /// <summary>
        /// Blendet die Details für die Distribution ein/aus
        /// </summary>
        private void ShowInfoDistribution()
        {
            // Flips the state and shows or hides pnlInstallInfo to match.
            _distributionInfoVisible = !_distributionInfoVisible;

            pnlInstallInfo.Visible = _distributionInfoVisible;


            if (_distributionInfoVisible == false)
            {
                pbShowInfo.Image = global::Lordelix.Weltanix.Updater.Properties.Resources.bullet_arrow_down;
                // These texts are fixed strings, not looked up from LanguageTexts as in
                // SetLanguageText.
                lblShowInfo.Text = "Informationen anzeigen";
            }
            else
            {
                pbShowInfo.Image = global::Lordelix.Weltanix.Updater.Properties.Resources.bullet_arrow_up;
                lblShowInfo.Text = "Informationen ausblenden";
            }
        }

        #endregion

        #region Funktionen für Anzeige der Informationen zur aktuell installierten Distribution
        
        /// <summary>
        ///  Blendet die Details für die Installierte Distribution ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblInstalledInfo_Click(object sender, EventArgs e)
        {
            ShowInstalledInfo();
        }

        /// <summary>
        /// Blendet die Details für die installierte Distribution ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbInstalledInfo_Click(object sender, EventArgs e)
        {
            ShowInstalledInfo();
        }

        /// <summary>
        /// Blendet die Details für die installierte Distribution ein/aus
        /// </summary>
        private void ShowInstalledInfo()
        {
            // Flips the state and shows or hides both the splitter and pnlInfo. The arrow image
            // points up while they are shown.
            _installedInfoVisible = !_installedInfoVisible;

            spcTrenner.Visible = _installedInfoVisible;
            pnlInfo.Visible = _installedInfoVisible;

            if (_installedInfoVisible == false)
                pbInstalledInfo.Image = global::Lordelix.Weltanix.Updater.Properties.Resources.bullet_arrow_down;
            else
                pbInstalledInfo.Image = global::Lordelix.Weltanix.Updater.Properties.Resources.bullet_arrow_up;
        }

        #endregion

        #region Funktionen zur Erstellung eines Updates als CD-Image

        private void cb_CreateUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // Every update control follows the check box. The designer creates them disabled.
            le_UpdateTarget.Enabled = cb_CreateUpdate.Checked;
            le_UpdateSource.Enabled = cb_CreateUpdate.Checked;
            btn_CreateUpdate.Enabled = cb_CreateUpdate.Checked;
            btn_CreateSingleZipFile.Enabled = cb_CreateUpdate.Checked;

            lbl_From.Enabled = cb_CreateUpdate.Checked;
            lbl_To.Enabled = cb_CreateUpdate.Checked;
        }

        private void btn_CreateUpdate_Click(object sender, EventArgs e)
        {
            // Returns when no target is selected.
            if (le_UpdateTarget.EditValue == null)
                return;

            // Constructed with false; the single-zip handler passes true and is otherwise
            // identical.
            _PrDlg = new CreateUpdateDialog(false);
            // Passes this control and both lookup paths to the dialog.
            _PrDlg.StartCreateUpdate(this, le_UpdateSource.EditValue.ToString(), le_UpdateTarget.EditValue.ToString());
        }

        #endregion

        private void btn_CreateSingleZipFile_Click(object sender, EventArgs e)
        {
            if (le_UpdateTarget.EditValue == null)
                return;

            // Same as btn_CreateUpdate_Click, except that the dialog is constructed with true.
            _PrDlg = new CreateUpdateDialog(true);
            _PrDlg.StartCreateUpdate(this, le_UpdateSource.EditValue.ToString(), le_UpdateTarget.EditValue.ToString());
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Designer container, disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.PanelControl pnlPlaceHolder1;
        private DevExpress.XtraEditors.SplitterControl spcTrenner;
        private DevExpress.XtraEditors.PanelControl pnlInstall;
        private DevExpress.XtraEditors.PanelControl pnlInstallHeader;
        private System.Windows.Forms.Label lblDistribution;
        private DevExpress.XtraEditors.SimpleButton btnInstall;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private DevExpress.XtraEditors.XtraScrollableControl pnlInfo;
        private DevExpress.XtraEditors.XtraScrollableControl pnlInstallInfo;
        private DevExpress.XtraEditors.PanelControl pnlWhite1;
        private DevExpress.XtraEditors.SimpleButton btnCopy;
        private DevExpress.XtraEditors.PanelControl pnlShowInfo;
        private System.Windows.Forms.Label lblShowInfo;
        private System.Windows.Forms.PictureBox pbShowInfo;
        private DevExpress.XtraEditors.PanelControl pnlInstalledInfoHeader;
        private System.Windows.Forms.Label lblInstalledInfo;
        private System.Windows.Forms.PictureBox pbInstalledInfo;
        private DevExpress.XtraEditors.SimpleButton btn_CreateUpdate;
        private DevExpress.XtraEditors.LookUpEdit le_UpdateTarget;
        private System.Windows.Forms.CheckBox cb_CreateUpdate;
        private System.Windows.Forms.Label lbl_To;
        private System.Windows.Forms.Label lbl_From;
        private DevExpress.XtraEditors.LookUpEdit le_UpdateSource;
        private DevExpress.XtraEditors.SimpleButton btn_CreateSingleZipFile;
        /// <summary>
        /// The only control field declared public; the others are private.
        /// </summary>
        public DevExpress.XtraEditors.LookUpEdit leInstall;

        /// <summary>
        /// Verwendete Ressourcen bereinigen
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only when called from Dispose(), not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Top-docked panels are laid out from the last one added back to the first. From the top
        /// the stack reads: installed-info header, pnlInfo, splitter, white line, install panel and
        /// show-info bar, with pnlInstallInfo filling the rest. The designer Locations 0, 15, 149,
        /// 154, 155, 295 and 310 follow that order.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlPlaceHolder1 = new DevExpress.XtraEditors.PanelControl();
            this.spcTrenner = new DevExpress.XtraEditors.SplitterControl();
            this.pnlInstall = new DevExpress.XtraEditors.PanelControl();
            this.btn_CreateSingleZipFile = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_To = new System.Windows.Forms.Label();
            this.lbl_From = new System.Windows.Forms.Label();
            this.le_UpdateSource = new DevExpress.XtraEditors.LookUpEdit();
            this.le_UpdateTarget = new DevExpress.XtraEditors.LookUpEdit();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.cb_CreateUpdate = new System.Windows.Forms.CheckBox();
            this.btnInstall = new DevExpress.XtraEditors.SimpleButton();
            this.btnCopy = new DevExpress.XtraEditors.SimpleButton();
            this.btn_CreateUpdate = new DevExpress.XtraEditors.SimpleButton();
            this.pnlInstallHeader = new DevExpress.XtraEditors.PanelControl();
            this.leInstall = new DevExpress.XtraEditors.LookUpEdit();
            this.lblDistribution = new System.Windows.Forms.Label();
            this.pnlInstallInfo = new DevExpress.XtraEditors.XtraScrollableControl();
            this.pnlInfo = new DevExpress.XtraEditors.XtraScrollableControl();
            this.pnlWhite1 = new DevExpress.XtraEditors.PanelControl();
            this.pnlShowInfo = new DevExpress.XtraEditors.PanelControl();
            this.lblShowInfo = new System.Windows.Forms.Label();
            this.pbShowInfo = new System.Windows.Forms.PictureBox();
            this.pnlInstalledInfoHeader = new DevExpress.XtraEditors.PanelControl();
            this.lblInstalledInfo = new System.Windows.Forms.Label();
            this.pbInstalledInfo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pnlPlaceHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstall)).BeginInit();
            this.pnlInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.le_UpdateSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.le_UpdateTarget.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstallHeader)).BeginInit();
            this.pnlInstallHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leInstall.Properties)).BeginInit();
            this.pnlInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlShowInfo)).BeginInit();
            this.pnlShowInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbShowInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstalledInfoHeader)).BeginInit();
            this.pnlInstalledInfoHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInstalledInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlPlaceHolder1
            // 
            this.pnlPlaceHolder1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlPlaceHolder1.Appearance.Options.UseBackColor = true;
            this.pnlPlaceHolder1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlPlaceHolder1.Location = new System.Drawing.Point(0, 0);
            this.pnlPlaceHolder1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlPlaceHolder1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlPlaceHolder1.Name = "pnlPlaceHolder1";
            this.pnlPlaceHolder1.Size = new System.Drawing.Size(11, 37);
            this.pnlPlaceHolder1.TabIndex = 6;
            // 
            // spcTrenner
            // 
            this.spcTrenner.Dock = System.Windows.Forms.DockStyle.Top;
            this.spcTrenner.Location = new System.Drawing.Point(0, 149);
            this.spcTrenner.Name = "spcTrenner";
            this.spcTrenner.Size = new System.Drawing.Size(798, 5);
            this.spcTrenner.TabIndex = 1;
            this.spcTrenner.TabStop = false;
            this.spcTrenner.Visible = false;
            // 
            // pnlInstall
            // 
            this.pnlInstall.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlInstall.Appearance.Options.UseBackColor = true;
            this.pnlInstall.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlInstall.Controls.Add(this.btn_CreateSingleZipFile);
            this.pnlInstall.Controls.Add(this.lbl_To);
            this.pnlInstall.Controls.Add(this.lbl_From);
            this.pnlInstall.Controls.Add(this.le_UpdateSource);
            this.pnlInstall.Controls.Add(this.le_UpdateTarget);
            this.pnlInstall.Controls.Add(this.btnDelete);
            this.pnlInstall.Controls.Add(this.cb_CreateUpdate);
            this.pnlInstall.Controls.Add(this.btnInstall);
            this.pnlInstall.Controls.Add(this.btnCopy);
            this.pnlInstall.Controls.Add(this.btn_CreateUpdate);
            this.pnlInstall.Controls.Add(this.pnlInstallHeader);
            this.pnlInstall.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInstall.Location = new System.Drawing.Point(0, 155);
            this.pnlInstall.Name = "pnlInstall";
            this.pnlInstall.Size = new System.Drawing.Size(798, 140);
            this.pnlInstall.TabIndex = 2;
            // 
            // btn_CreateSingleZipFile
            // 
            this.btn_CreateSingleZipFile.Enabled = false;
            this.btn_CreateSingleZipFile.Location = new System.Drawing.Point(617, 70);
            this.btn_CreateSingleZipFile.Name = "btn_CreateSingleZipFile";
            this.btn_CreateSingleZipFile.Size = new System.Drawing.Size(113, 23);
            this.btn_CreateSingleZipFile.TabIndex = 7;
            this.btn_CreateSingleZipFile.Text = "Create one zipfile";
            this.btn_CreateSingleZipFile.Visible = false;
            this.btn_CreateSingleZipFile.Click += new System.EventHandler(this.btn_CreateSingleZipFile_Click);
            // 
            // lbl_To
            // 
            this.lbl_To.AutoSize = true;
            this.lbl_To.Enabled = false;
            this.lbl_To.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_To.ForeColor = System.Drawing.Color.White;
            this.lbl_To.Location = new System.Drawing.Point(312, 104);
            this.lbl_To.Name = "lbl_To";
            this.lbl_To.Size = new System.Drawing.Size(37, 13);
            this.lbl_To.TabIndex = 6;
            this.lbl_To.Text = "Nach:";
            // 
            // lbl_From
            // 
            this.lbl_From.AutoSize = true;
            this.lbl_From.Enabled = false;
            this.lbl_From.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_From.ForeColor = System.Drawing.Color.White;
            this.lbl_From.Location = new System.Drawing.Point(25, 104);
            this.lbl_From.Name = "lbl_From";
            this.lbl_From.Size = new System.Drawing.Size(30, 13);
            this.lbl_From.TabIndex = 2;
            this.lbl_From.Text = "Von:";
            // 
            // le_UpdateSource
            // 
            this.le_UpdateSource.Enabled = false;
            this.le_UpdateSource.Location = new System.Drawing.Point(62, 101);
            this.le_UpdateSource.Name = "le_UpdateSource";
            this.le_UpdateSource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.le_UpdateSource.Properties.NullText = "";
            this.le_UpdateSource.Size = new System.Drawing.Size(232, 20);
            this.le_UpdateSource.TabIndex = 5;
            // 
            // le_UpdateTarget
            // 
            this.le_UpdateTarget.Enabled = false;
            this.le_UpdateTarget.Location = new System.Drawing.Point(355, 101);
            this.le_UpdateTarget.Name = "le_UpdateTarget";
            this.le_UpdateTarget.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.le_UpdateTarget.Properties.NullText = "";
            this.le_UpdateTarget.Size = new System.Drawing.Size(235, 20);
            this.le_UpdateTarget.TabIndex = 3;
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(432, 28);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 23);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Löschen";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cb_CreateUpdate
            // 
            this.cb_CreateUpdate.AutoSize = true;
            this.cb_CreateUpdate.ForeColor = System.Drawing.Color.White;
            this.cb_CreateUpdate.Location = new System.Drawing.Point(6, 71);
            this.cb_CreateUpdate.Name = "cb_CreateUpdate";
            this.cb_CreateUpdate.Size = new System.Drawing.Size(111, 17);
            this.cb_CreateUpdate.TabIndex = 2;
            this.cb_CreateUpdate.Text = "Update erstellen";
            this.cb_CreateUpdate.UseVisualStyleBackColor = true;
            this.cb_CreateUpdate.CheckedChanged += new System.EventHandler(this.cb_CreateUpdate_CheckedChanged);
            // 
            // btnInstall
            // 
            this.btnInstall.Enabled = false;
            this.btnInstall.Location = new System.Drawing.Point(655, 28);
            this.btnInstall.LookAndFeel.SkinName = "Caramel";
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(75, 23);
            this.btnInstall.TabIndex = 0;
            this.btnInstall.Text = "Installieren";
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Enabled = false;
            this.btnCopy.Location = new System.Drawing.Point(532, 28);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(107, 23);
            this.btnCopy.TabIndex = 2;
            this.btnCopy.Text = "Kopieren";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btn_CreateUpdate
            // 
            this.btn_CreateUpdate.Enabled = false;
            this.btn_CreateUpdate.Location = new System.Drawing.Point(617, 99);
            this.btn_CreateUpdate.Name = "btn_CreateUpdate";
            this.btn_CreateUpdate.Size = new System.Drawing.Size(113, 23);
            this.btn_CreateUpdate.TabIndex = 3;
            this.btn_CreateUpdate.Text = "Update erstellen";
            this.btn_CreateUpdate.Click += new System.EventHandler(this.btn_CreateUpdate_Click);
            // 
            // pnlInstallHeader
            // 
            this.pnlInstallHeader.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlInstallHeader.Appearance.Options.UseBackColor = true;
            this.pnlInstallHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlInstallHeader.Controls.Add(this.leInstall);
            this.pnlInstallHeader.Controls.Add(this.lblDistribution);
            this.pnlInstallHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInstallHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlInstallHeader.Name = "pnlInstallHeader";
            this.pnlInstallHeader.Size = new System.Drawing.Size(798, 24);
            this.pnlInstallHeader.TabIndex = 4;
            // 
            // leInstall
            // 
            this.leInstall.Location = new System.Drawing.Point(81, 2);
            this.leInstall.Name = "leInstall";
            this.leInstall.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.leInstall.Properties.NullText = "";
            this.leInstall.Size = new System.Drawing.Size(649, 20);
            this.leInstall.TabIndex = 1;
            this.leInstall.EditValueChanged += new System.EventHandler(this.leInstall_EditValueChanged);
            // 
            // lblDistribution
            // 
            this.lblDistribution.AutoSize = true;
            this.lblDistribution.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDistribution.ForeColor = System.Drawing.Color.White;
            this.lblDistribution.Location = new System.Drawing.Point(3, 5);
            this.lblDistribution.Name = "lblDistribution";
            this.lblDistribution.Size = new System.Drawing.Size(72, 13);
            this.lblDistribution.TabIndex = 0;
            this.lblDistribution.Text = "Distribution:";
            // 
            // pnlInstallInfo
            // 
            this.pnlInstallInfo.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlInstallInfo.Appearance.Options.UseBackColor = true;
            this.pnlInstallInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInstallInfo.Location = new System.Drawing.Point(0, 310);
            this.pnlInstallInfo.Name = "pnlInstallInfo";
            this.pnlInstallInfo.Size = new System.Drawing.Size(798, 58);
            this.pnlInstallInfo.TabIndex = 6;
            this.pnlInstallInfo.Visible = false;
            // 
            // pnlInfo
            // 
            this.pnlInfo.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pnlInfo.Appearance.Options.UseBackColor = true;
            this.pnlInfo.CausesValidation = false;
            this.pnlInfo.Controls.Add(this.pnlPlaceHolder1);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo.FireScrollEventOnMouseWheel = true;
            this.pnlInfo.Location = new System.Drawing.Point(0, 15);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(798, 134);
            this.pnlInfo.TabIndex = 3;
            this.pnlInfo.Visible = false;
            // 
            // pnlWhite1
            // 
            this.pnlWhite1.Appearance.BackColor = System.Drawing.Color.White;
            this.pnlWhite1.Appearance.Options.UseBackColor = true;
            this.pnlWhite1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlWhite1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlWhite1.Location = new System.Drawing.Point(0, 154);
            this.pnlWhite1.Name = "pnlWhite1";
            this.pnlWhite1.Size = new System.Drawing.Size(798, 1);
            this.pnlWhite1.TabIndex = 14;
            // 
            // pnlShowInfo
            // 
            this.pnlShowInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlShowInfo.Controls.Add(this.lblShowInfo);
            this.pnlShowInfo.Controls.Add(this.pbShowInfo);
            this.pnlShowInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlShowInfo.Location = new System.Drawing.Point(0, 295);
            this.pnlShowInfo.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlShowInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlShowInfo.Margin = new System.Windows.Forms.Padding(0);
            this.pnlShowInfo.Name = "pnlShowInfo";
            this.pnlShowInfo.Size = new System.Drawing.Size(798, 15);
            this.pnlShowInfo.TabIndex = 15;
            // 
            // lblShowInfo
            // 
            this.lblShowInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblShowInfo.ForeColor = System.Drawing.Color.White;
            this.lblShowInfo.Location = new System.Drawing.Point(16, 0);
            this.lblShowInfo.Name = "lblShowInfo";
            this.lblShowInfo.Size = new System.Drawing.Size(782, 15);
            this.lblShowInfo.TabIndex = 1;
            this.lblShowInfo.Text = "Informationen anzeigen";
            this.lblShowInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblShowInfo.Click += new System.EventHandler(this.lblShowInfo_Click);
            // 
            // pbShowInfo
            // 
            this.pbShowInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbShowInfo.Image = global::Lordelix.Weltanix.Updater.Properties.Resources.bullet_arrow_down;
            this.pbShowInfo.Location = new System.Drawing.Point(0, 0);
            this.pbShowInfo.Margin = new System.Windows.Forms.Padding(0);
            this.pbShowInfo.Name = "pbShowInfo";
            this.pbShowInfo.Size = new System.Drawing.Size(16, 15);
            this.pbShowInfo.TabIndex = 0;
            this.pbShowInfo.TabStop = false;
            this.pbShowInfo.Click += new System.EventHandler(this.pbShowInfo_Click);
            // 
            // pnlInstalledInfoHeader
            // 
            this.pnlInstalledInfoHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlInstalledInfoHeader.Controls.Add(this.lblInstalledInfo);
            this.pnlInstalledInfoHeader.Controls.Add(this.pbInstalledInfo);
            this.pnlInstalledInfoHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInstalledInfoHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlInstalledInfoHeader.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlInstalledInfoHeader.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlInstalledInfoHeader.Margin = new System.Windows.Forms.Padding(0);
            this.pnlInstalledInfoHeader.Name = "pnlInstalledInfoHeader";
            this.pnlInstalledInfoHeader.Size = new System.Drawing.Size(798, 15);
            this.pnlInstalledInfoHeader.TabIndex = 16;
            // 
            // lblInstalledInfo
            // 
            this.lblInstalledInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInstalledInfo.ForeColor = System.Drawing.Color.White;
            this.lblInstalledInfo.Location = new System.Drawing.Point(16, 0);
            this.lblInstalledInfo.Name = "lblInstalledInfo";
            this.lblInstalledInfo.Size = new System.Drawing.Size(782, 15);
            this.lblInstalledInfo.TabIndex = 1;
            this.lblInstalledInfo.Text = "Informationen anzeigen";
            this.lblInstalledInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInstalledInfo.Click += new System.EventHandler(this.lblInstalledInfo_Click);
            // 
            // pbInstalledInfo
            // 
            this.pbInstalledInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbInstalledInfo.Image = global::Lordelix.Weltanix.Updater.Properties.Resources.bullet_arrow_down;
            this.pbInstalledInfo.Location = new System.Drawing.Point(0, 0);
            this.pbInstalledInfo.Margin = new System.Windows.Forms.Padding(0);
            this.pbInstalledInfo.Name = "pbInstalledInfo";
            this.pbInstalledInfo.Size = new System.Drawing.Size(16, 15);
            this.pbInstalledInfo.TabIndex = 0;
            this.pbInstalledInfo.TabStop = false;
            this.pbInstalledInfo.Click += new System.EventHandler(this.pbInstalledInfo_Click);
            // 
            // ucInstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.pnlInstallInfo);
            this.Controls.Add(this.pnlShowInfo);
            this.Controls.Add(this.pnlInstall);
            this.Controls.Add(this.pnlWhite1);
            this.Controls.Add(this.spcTrenner);
            this.Controls.Add(this.pnlInfo);
            this.Controls.Add(this.pnlInstalledInfoHeader);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "ucInstall";
            this.Size = new System.Drawing.Size(798, 368);
            ((System.ComponentModel.ISupportInitialize)(this.pnlPlaceHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstall)).EndInit();
            this.pnlInstall.ResumeLayout(false);
            this.pnlInstall.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.le_UpdateSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.le_UpdateTarget.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstallHeader)).EndInit();
            this.pnlInstallHeader.ResumeLayout(false);
            this.pnlInstallHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leInstall.Properties)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlWhite1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlShowInfo)).EndInit();
            this.pnlShowInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbShowInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInstalledInfoHeader)).EndInit();
            this.pnlInstalledInfoHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbInstalledInfo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
