/*
 * Builds a System.Net.WebProxy from proxy settings kept in the project's globals table. The
 * constructor reads the table once and stores the address, user, password and domain in fields.
 * GetWebProxy then turns those fields into a proxy, adding credentials only when a user name was
 * found. If the table file is absent, every field stays null and no proxy is produced.
 */
using LORDELIX.DHTable;
using LORDELIX.IO;
using System;
using System.Net;

namespace LORDELIX.Weltanix.Net
{
    public class ProxyGenerator
    {
        #region Private Members
        private string _Adress;
        private string _User;
        private string _Pass;
        private string _Domain;
        private string _ProjectPath;
        #endregion

        public ProxyGenerator(string projectPath)
        {
            _ProjectPath = projectPath;
            // The table is expected at projectPath/config/globals/tables/globals.dht; when it is
            // missing the constructor returns early and all settings stay null.
            string globalsPath = System.IO.Path.Combine(_ProjectPath, "config", "globals", "tables", "globals.dht");
            if (!File.Exists(globalsPath))
                return;
            ReadProxyvalues(globalsPath);
        }

        public WebProxy GetWebProxy()
        {
            // A null or empty address means no proxy is configured, so callers get null instead of
            // a proxy object.
            if (string.IsNullOrEmpty(_Adress))
                return null;

            WebProxy webProxy = new WebProxy(_Adress);

            // With a user name, explicit credentials are attached; without one, the proxy falls
            // back to the current user's default credentials.
            if (!string.IsNullOrEmpty(_User))
            {
                NetworkCredential cred = GetProxyCredentials();
                webProxy.Credentials = cred;
            }
            else
                webProxy.UseDefaultCredentials = true;

            webProxy.BypassProxyOnLocal = true;

            return webProxy;
        }

        private NetworkCredential GetProxyCredentials()
        {
            NetworkCredential networkCredential = new NetworkCredential();
            networkCredential.UserName = _User;
            // Password and domain are assigned only when non-empty, so empty table values leave
            // the NetworkCredential defaults in place.
            if (!string.IsNullOrEmpty(_Pass))
                networkCredential.Password = _Pass;
            if (!string.IsNullOrEmpty(_Domain))
                networkCredential.Domain = _Domain;

            return networkCredential;
        }

        private void ReadProxyvalues(string globalsPath)
        {
            using (CSimpleTableEditor table = new CSimpleTableEditor())
            {
                table.ReadFile(globalsPath);
                long rowCount = table.GetRowCount();
                string key = null;
                string value = null;
                for (long row = 0; row < rowCount; row++)
                {
                    key = table.GetString(0, row, string.Empty);
                    // Rows with an empty first column are skipped.
                    if (string.IsNullOrEmpty(key))
                        continue;
                    // Lowercasing makes key matching case-insensitive, e.g. "Proxy_Username"
                    // becomes "proxy_username" and sets _User; the value in column 1 keeps its
                    // case.
                    key = key.ToLower();
                    if (!key.StartsWith("proxy_"))
                        continue;
                    value = table.GetString(1, row, string.Empty);
                    // Keys that start with "proxy_" but match no case are ignored, and a key
                    // repeated in later rows overwrites the earlier value.
                    switch (key)
                    {
                        case ("proxy_address"):
                            _Adress = value;
                            break;
                        case ("proxy_username"):
                            _User = value;
                            break;
                        case ("proxy_password"):
                            _Pass = value;
                            break;
                        case ("proxy_domain"):
                            _Domain = value;
                            break;
                    }
                }
            }
        }
    }
}
