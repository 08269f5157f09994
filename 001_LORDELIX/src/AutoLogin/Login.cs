/*
 * Reads back the automatic-login file written by Config.Get_Config and hands the decrypted
 * customer number, user name and password to the caller through ref parameters. GetAutologinFile
 * builds the path under the roaming application data folder and, when asked, reports a missing
 * file as null. GetAutoLogin first decrypts the whole file text and parses it as XML. It then
 * decrypts each recognised element separately, the reverse of the two layers the writer applies. A
 * static flag shared by all instances lets only the first call in a process make this attempt.
 */
using System;
using System.IO;
using System.Xml;

namespace LORDELIX.AutoLogin
{
    //##################################################################################################################
    public class Login
    {

        //##################################################################################################################
        public Login()
        {
        }

        //##################################################################################################################
        static private bool _fFirstShown = true;

        //##################################################################################################################
        internal static string ApplicationPath 
        {
            get
            {
                var appRoaming =
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var appFolder = Path.Combine(appRoaming, @"weltanix");
                return appFolder;
            }
        }

        //##################################################################################################################
        public static string GetAutologinFile(string configName, bool created = false)
        {
            // The result is ApplicationPath, a separator and configName. For example, configName
            // auto.cfg gives the roaming folder, then weltanix, then auto.cfg.
            var file = string.Format(@"{0}{1}" + configName, ApplicationPath,
                Path.DirectorySeparatorChar);
            // With created true, the path is returned only for an existing file, otherwise null.
            // With created false, it is returned whether the file exists or not.
            if (created)
            {
                if (File.Exists(file))
                {
                    return file;
                }
            }
            else
            {
                return file;
            }
            return null;
        }

        //##################################################################################################################
        public bool GetAutoLogin(string configName, ref string kdNr, ref string userName, ref string passWord)
        {
            // The flag is cleared before the file is checked, so even a missing file uses up the
            // single attempt.
            if (!_fFirstShown) return false;
            _fFirstShown = false;
            var file = GetAutologinFile(configName, true);
            if (file == null)
            {
                return false;
            }
            StreamReader sr = new StreamReader(file);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // XmlResolver is null so that no external resource is fetched while parsing. Only the
            // outer layer is removed here; the element values are still encrypted.
            doc.LoadXml(Cypher.Crypt.LocalMachineDeCrypt(sr.ReadToEnd()));
            sr.Close();
            // Element names match without regard to case and unknown elements are skipped. An
            // empty element leaves its ref argument as the caller passed it.
            foreach (XmlNode node in doc.GetElementsByTagName("configuration"))
            {
                foreach (XmlNode item in node.ChildNodes)
                {
                    switch (item.Name.ToLower())
                    {
                        case "customernumber":
                            if (item.InnerText != null && item.InnerText.Length != 0)
                            {
                                kdNr = Cypher.Crypt.LocalMachineDeCrypt(item.InnerText.Trim());
                            }
                            break;
                        case "user":
                            if (item.InnerText != null && item.InnerText.Length != 0)
                            {
                                userName = Cypher.Crypt.LocalMachineDeCrypt(item.InnerText.Trim());
                            }
                            break;
                        case "password":
                            if (item.InnerText != null && item.InnerText.Length != 0)
                            {
                                passWord = Cypher.Crypt.LocalMachineDeCrypt(item.InnerText.Trim());
                            }
                            break;
                    }
                }
            }

            // True only means the file was read. Any value missing from it keeps its incoming
            // content.
            return true;
        }
    }
    //##################################################################################################################
}
