using System.IO;
using System.Windows.Forms;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UserConfig.UI;

namespace LORDELIX.Examples
{
    /// <summary>
    /// userconfig &lt;folder&gt;: 005's user configuration window on &lt;folder&gt;/UserConfig.mdb (made from the
    /// default database when missing), as an administrator.
    /// </summary>
    static class UserConfig
    {
        public static int Run(string[] args)
        {
            if (args.Length == 0)
            {
                System.Console.Error.WriteLine("usage: Examples.exe userconfig <folder>");
                return 2;
            }
            JetOleDb.JetOleDbFactory.Register();
            Directory.CreateDirectory(args[0]);
            Core.CanEdit = true;
            Application.Run(new frmUserConfig(Path.Combine(Path.GetFullPath(args[0]), Core.USERCONFIG_FILENAME)));
            return 0;
        }
    }
}
