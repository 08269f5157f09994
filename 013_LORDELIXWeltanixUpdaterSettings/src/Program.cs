/*
 * Starts the settings program: it fixes the language in portable mode, enables visual styles and
 * skins, prepares tracing into a log folder, loads the configuration and runs the settings form
 * until it closes.
 */
using System;
using System.Windows.Forms;
using LORDELIX.Extensions;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using LORDELIX.Weltanix.UpdaterLib.LangResources;
using DevExpress.LookAndFeel;
using System.IO;

namespace LORDELIX.Weltanix.Updater.Settings
{
  static class Program
  {
    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // Portable runs always use English.
      if (Configuration.IsRunAsPortable)
      {
        LTrans.LSet(null, LTrans.AppLang.EN);
      }
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      DevExpress.Skins.SkinManager.EnableFormSkins();
      #region Logging initialisieren
      // The folder name "log" is appended to the application path, adding a separator only when
      // one is missing.
      string patLog = String.Format("{0}log", Configuration._ApplicationPath.AppendPathSeperatorIfNeeded());
      if (!Directory.Exists(patLog))
      {
        Directory.CreateDirectory(patLog);
      }
      Core._Trace = new LORDELIX.Logging.DhTrace.Trace(patLog, "fpuSettings");
      #endregion Logging initialisieren

      string error = null;
      // Read runs in both branches, so the configuration loads whether or not a first config is
      // written.
      if(!Configuration.WriteFirstConfig())
        Configuration.Read(ref error);
      else
        Configuration.Read(ref error);

      Application.Run(new UpdaterLib.UI.frmSettings(false));
    }
  }
}
