using LORDELIX.Opus.Nucleus;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LORDELIX.Opus
{
    /// <summary>
    /// Reads a per-user registry switch; no value is ever written here.
    /// </summary>
    public class DHSoftwareReg
    {
        /// <summary>
        /// true wenn die Software im debug modus ist (in der Registry Debugger eingestellt ist)
        /// </summary>
        public static bool IsDebug()
        {
            bool bDebug = false;
            try
            {
                // Looks only under the current user's hive, so the switch applies to each Windows
                // user separately.
                RegistryKey RegOpus = Registry.CurrentUser.OpenSubKey("Software\\DH_Software\\Debug");
                if (RegOpus != null)
                {
                    // A missing value makes GetValue return null, and ToString then throws; the
                    // catch turns that into false.
                    if (RegOpus.GetValue("OpusDebug").ToString() == "1")
                    {
                        bDebug = true;
                    }
                }
            }
            catch
            {
                bDebug = false;
            }
            return bDebug;
        }
    }
}
