/*
 * Holds the updater's process-wide settings in static fields and moves them to and from an
 * encrypted XML file beside the executable. Read decrypts the whole file with one key, then walks
 * the children of the configuration element, decrypting each value with a second key into
 * ServiceInformation, ProxyInformation and OtherInformation, and finally builds the shared
 * web-service client from them. Write rebuilds the same layout from those fields and encrypts it
 * again, and WriteFirstConfig calls Write only when no file exists yet. LanguageTexts keeps a
 * key-to-text table, filled from a DataTable or fetched through Core.Response_Get, which GetText
 * reads with fallbacks and numbered placeholders.
 */
using System;
using System.Net;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Data;


using LORDELIX.Service;
using LORDELIX.Extensions;
using LORDELIX.Weltanix.UpdaterLib;

namespace LORDELIX.Weltanix.UpdaterLib.Kernel
{
    public class Configuration
    {
        /// <summary>
        /// Base directory of the current AppDomain; the config file and the updater check are both
        /// resolved against it.
        /// </summary>
        public static string _ApplicationPath
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// True when the program runs on its own, without the updater beside it.
        /// </summary>
        public static bool IsRunAsPortable
        {
            get
            {
                // Portable means the updater executable is absent from the base directory; the
                // check runs on every access, so it follows files added or removed while running.
                return !File.Exists(_ApplicationPath.AppendPathSeperatorIfNeeded() + "LordelixWeltanixUpdater.exe");
            }
        }

        /// <summary>
        /// Liefert den Pfad des Updates-Ordners im übergeordneten Verzeichnis.
        /// </summary>
        public static string GetUpdatesDirectory()
        {
            string _updatesDir = LORDELIX.IO.Directory.GetParent(_ApplicationPath).FullName;

            // Appends "updates" with the platform separator to the FullName that GetParent returns
            // for the application path; nothing is created or checked on disk.
            _updatesDir += Path.DirectorySeparatorChar + "updates";

            return _updatesDir;

        }

        /// <summary>
        /// Returns the client stored in OtherInformation._webservice; it stays null until something
        /// assigns it, as Read and InitializeWebService(url, timeout) do.
        /// </summary>
        public static OpusGeminum _WebService
        {
            get
            {
                return OtherInformation._webservice;
            }
        }

        #region Eigenschaften
        /// <summary>
        /// The struct is only a container: all its data lives in static fields, so instances carry
        /// nothing.
        /// </summary>
        public struct OtherInformation
        {
            /// <summary>
            /// Read, Write and WriteFirstConfig spell this file name out as a literal instead of
            /// using the constant, so a rename has to touch all four places.
            /// </summary>
            public const string _configfile = "WeltaNix_Updater.config";
            
            public static bool _debug;
            public static OpusGeminum _webservice;
            /// <summary>
            /// Set from the decrypted integer in KeepAliveTime; 30 remains when that element is
            /// absent or empty.
            /// </summary>
            public static int _keepalivetime = 30;



            /// <summary>
            /// Read appends to this list without clearing it, so reading twice in one process adds
            /// the same filters again.
            /// </summary>
            public static UpdateFilter _updatefilter = new UpdateFilter();
            public class UpdateFilter : System.Collections.Generic.List<string>
            {
                /// <summary>
                /// Hides the base Add, so it runs only when called through an UpdateFilter
                /// reference; any exception from base.Add is swallowed.
                /// </summary>
                public void Add(string filter)
                {
                    try
                    {
                        base.Add(filter);
                    }
                    catch
                    {
                    }
                }
                /// <summary>
                /// Joins the items by prefixing each with a comma and then removing the first
                /// character: ["a","b"] builds ",a,b" and returns "a,b". With no items it returns
                /// null, not an empty string.
                /// </summary>
                public override string ToString()
                {
                    string rv = null;

                    foreach (var item in this)
                    {
                        rv = rv + "," + item;
                    }

                    if (rv != null)
                        rv = rv.Remove(0, 1);

                    return rv;

                }
            }

            /// <summary>
            /// Both flags are stored in the file as 1 or 0; Read treats any other integer as false.
            /// </summary>
            public static bool _useWebServiceDownload = false;
            public static bool _showOneZipFileButton = false;


        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// _url starts from the BaseUrl of a default-constructed client and is overwritten by Read
        /// only when the Service element has text.
        /// </summary>
        public struct ServiceInformation
        {
            public static string _url = new OpusGeminum().BaseUrl;
            public static string _name = "OpusGeminum";
            /// <summary>
            /// Read multiplies this by 60 * 1000 before handing it to the client, so the default 5
            /// becomes 300000.
            /// </summary>
            public static int _timeout = 5;

            /// <summary>
            /// Takes the URL from the current _WebService rather than from a fresh client, so
            /// _webservice has to be set before Reset is called.
            /// </summary>
            public static void Reset()
            {
                _url = Configuration._WebService.BaseUrl;
                _name = "OpusGeminum";
                _timeout = 5;
            }
        }
        #endregion

        #region Eigenschaften
        public struct ProxyInformation
        {
            public static string _adress;
            public static string _user;
            public static string _password;
            public static string _domain;

            /// <summary>
            /// Returns null when no address is set, and Read passes that null straight to the
            /// client. The true argument tells WebProxy to bypass the proxy for local addresses.
            /// When a domain is present, the three-argument NetworkCredential is used.
            /// </summary>
            public static System.Net.WebProxy GenerateProxy()
            {
                if (_adress == null)
                    return null;

                WebProxy proxy = new WebProxy(_adress, true);

                // Credentials are skipped only when both user and password are null; either one
                // alone still creates a NetworkCredential with the other left null.
                if (_user == null && _password == null)
                    return proxy;

                if (_domain == null)
                    proxy.Credentials = new NetworkCredential(_user, _password);
                else
                    proxy.Credentials = new NetworkCredential(_user, _password, _domain);

                return proxy;
            }

            /// <summary>
            /// After this, GenerateProxy returns null and Write emits no Proxy element.
            /// </summary>
            public static void Reset()
            {
                _adress = null;
                _user = null;
                _password = null;
                _domain = null;
            }
        }
        #endregion

        #region LanguageTexts

        public struct LanguageTexts
        {
            /// <summary>
            /// Only SetTexts changes this flag; LoadTexts fills the table without touching it.
            /// </summary>
            private static bool _floaded;

            public static bool _LanguageTextsLoaded
            {
                get
                {
                    return _floaded;
                }
            }

            private static System.Collections.Hashtable _texts = new System.Collections.Hashtable();

            private static DataTable _texts_dt;
            private static DataTable _languages_dt;

            public static DataTable _Languages
            {
                get
                {
                    return _languages_dt;
                }
            }

            /// <summary>
            /// Stores a copy, so later changes to the caller's table don't show through _Languages;
            /// null clears the stored table.
            /// </summary>
            public static void SetLanguages(DataTable dtLanguages)
            {
                if (dtLanguages != null)
                {
                    _languages_dt = dtLanguages.Copy();
                }
                else
                    _languages_dt = null;
            }

            /// <summary>
            /// LoadTexts sets this before making its request, so it changes even when loading
            /// fails.
            /// </summary>
            private static int _loadedLanguage = 0;

            public static int LoadedLanguage
            {
                get
                {
                    return _loadedLanguage;
                }
            }

            /// <summary>
            /// Existing texts are cleared first, so a null or empty table leaves nothing loaded and
            /// _floaded false. Hashtable.Add throws on a duplicate key, which leaves the table
            /// partly filled.
            /// </summary>
            public static void SetTexts(DataTable dtTexts)
            {
                _texts_dt = null;
                _texts.Clear();

                if (dtTexts == null || dtTexts.Rows.Count == 0)
                {
                    _floaded = false;
                    return;
                }

                _texts_dt = dtTexts.Copy();

                foreach (DataRow row in _texts_dt.Rows)
                {
                    // Each row needs "key" and "text" columns; keys are stored as strings.
                    _texts.Add(row["key"].ToString(), row["text"].ToString());
                }

                if (_texts.Count > 0)
                {
                    _floaded = true;
                }
            }

            public static bool LoadTexts(string languageID)
            {
                // A non-numeric languageID makes Convert throw here, before any request is sent.
                _loadedLanguage = Convert.ToInt32(languageID);

                // showError is true, so a service error pops up a dialog; the last argument is the
                // string "False".
                string xml = Core.Response_Get(null, true, LORDELIX.Opus.Nucleus.Core.Request.MainType.setting, LORDELIX.Opus.Nucleus.Core.Request.Type.languageTexts,languageID,false.ToString());
                // Null covers both a service-reported error and a transport failure, because
                // Core.Response_Get returns null for both.
                if (xml == null)
                    return false;
              
                System.Data.DataSet dsMain = LORDELIX.Opus.Nucleus.Coding.Response.Get_DataSet(xml);

                _texts_dt = dsMain.Tables[0];

                // On an empty reply the previous texts stay in _texts, but _texts_dt already
                // points to the empty table.
                if (_texts_dt.Rows.Count == 0)
                {
                    return false;
                }

                _texts.Clear();

                foreach (DataRow row in _texts_dt.Rows)
                {
                    _texts.Add(row["key"].ToString(), row["text"].ToString());
                }
                return true;
            }

            /// <summary>
            /// Uses the key's own text as the standard value. For a null key, key.ToString()
            /// throws, and the retry with an empty standard value makes the other overload return
            /// "".
            /// </summary>
            public static string GetText(object key, params string[] replaceValues)
            {
                try
                {
                    return GetText(key, key.ToString(), replaceValues);
                }
                catch
                {
                    return GetText(key, string.Empty, replaceValues);
                }
            }

            /// <summary>
            /// Gibt den Text aus der zuvor geladenen Texttabelle zurück wenn nicht vorhanden wird der Standardwert zurückgegeben
            /// </summary>
            /// <param name="key">Schlüssel der Texttabelle</param>
            /// <param name="standardValue">Standard Text</param>
            public static string GetText(object key,string standardValue, params string[] replaceValues)
            {
                // A null key returns standardValue unchanged, with no placeholder replacement.
                if (key == null)
                    return standardValue;

                string returnValue = key.ToString();

                // With no texts loaded, the method returns before the replacement step, so
                // #1-style placeholders in standardValue stay in the result.
                if (_texts == null || _texts.Count == 0)
                {
                    if (string.IsNullOrEmpty(standardValue) == false)
                        return standardValue;
                    else
                        return returnValue;
                }

                // Hashtable lookup uses the key object itself and the stored keys are strings, so
                // a non-string key, such as an enum, doesn't match even when its text equals a
                // stored key.
                if (_texts[key] == null)
                {
                    if (string.IsNullOrEmpty(standardValue) == false)
                        returnValue = standardValue;
                    else
                        returnValue = key.ToString();
                }
                else
                {
                    returnValue = _texts[key].ToString();
                    // An entry that exists but is empty falls back the same way as a missing
                    // entry: first to standardValue, then to the key text.
                    if (string.IsNullOrEmpty(returnValue))
                    {
                        if (string.IsNullOrEmpty(standardValue) == false)
                            returnValue = standardValue;
                        else
                            returnValue = key.ToString();
                    }

                }

                // Replaces #1 with replaceValues[0], #2 with the second value, and so on. Example:
                // "File #1 of #2" with ["3","7"] gives "File 3 of 7".
                if (replaceValues.Length > 0)
                {
                    for (int i = 0; i < replaceValues.Length; i++)
                    {
                        returnValue = returnValue.Replace("#" + Convert.ToString(i + 1), replaceValues[i]);
                    }
                }

                return returnValue;
            }
        }

        #endregion

        /// <summary>
        /// Read and Write use _key1 for the whole file text and _key2 for each individual value.
        /// </summary>
        private struct PW
        {
            public const string _key1 = "CONFIG_FILE_KEY_PLACEHOLDER";
            public const string _key2 = "CONFIG_VALUE_KEY_PLACEHOLDER";
        }

        /// <summary>
        /// Callers pass the key first, but the library takes the text first. Read and Write must
        /// use the same key for a value so that it round-trips.
        /// </summary>
        private static string DeCrypt(string key, string text)
        {
            return LORDELIX.Cypher.Hash.DecryptMessage(text, key, LORDELIX.Cypher.Hash.HashAlgorithm.SHA1);
        }

        private static string Encrypt(string key, string text)
        {
            return LORDELIX.Cypher.Hash.EncryptMessage(text, key, LORDELIX.Cypher.Hash.HashAlgorithm.SHA1);
        }

        #region Methoden

        /// <summary>
        /// Liest die Konfigurationsdatei
        /// </summary>
        public static bool Read(ref string err)
        {
            // Returns false with err set instead of throwing. err prefers the inner exception's
            // message, so the two checks below report their specific text. Settings assigned
            // before a failure stay in the static fields.
            XmlDocument doc = new XmlDocument();
            err = null;

            try
            {
                Core._Trace.Information("Reading configuration");
                using (StreamReader sr = new StreamReader(_ApplicationPath.AppendPathSeperatorIfNeeded() + "WeltaNix_Updater.config"))
                {
                    // Only the outer layer is removed here; each value inside the XML is still
                    // encrypted with _key2.
                    doc.LoadXml(DeCrypt(PW._key1, sr.ReadToEnd())); // Konfigurationsdatei parsen
                    sr.Close();
                }

                foreach (XmlNode konf in doc.GetElementsByTagName("configuration")) // ohne for, da es nur eine konfiguration geben kann
                {
                    foreach (XmlNode konfitem in konf.ChildNodes)
                    {

                        // Element names are compared in lower case, so "WebService" as written by
                        // Write matches "webservice".
                        switch (konfitem.Name.ToLower())
                        {
                            case "webservice":
                                foreach (XmlNode webItem in konfitem.ChildNodes)
                                {
                                    switch (webItem.Name.ToLower())
                                    {
                                        case "service":
                                            // An empty Service element keeps the existing URL,
                                            // name and timeout; the name and timeout attributes
                                            // are read only when Service has text.
                                            if (webItem.InnerText == null || webItem.InnerText.Trim().Length <= 0)
                                            {
                                            }
                                            else
                                            {
                                                ServiceInformation._url = DeCrypt(PW._key2, webItem.InnerText.Trim());
                                                XmlAttribute attrib = webItem.Attributes["name"];
                                                if (attrib != null && attrib.Value != null && attrib.Value.Trim().Length > 0)
                                                {
                                                    ServiceInformation._name = DeCrypt(PW._key2, attrib.Value.Trim());
                                                }
                                                attrib = webItem.Attributes["timeout"];
                                                if (attrib != null && attrib.Value != null && attrib.Value.Trim().Length > 0)
                                                {
                                                    // The decrypted timeout must be an integer,
                                                    // otherwise Convert throws and Read returns false.
                                                    ServiceInformation._timeout = Convert.ToInt32(DeCrypt(PW._key2, attrib.Value.Trim()));
                                                }
                                            }

                                            break;
                                        case "proxy":
                                            // Proxy fields are only ever set here, never cleared,
                                            // so a value from an earlier Read or assignment
                                            // survives when its element is missing.
                                            foreach (XmlNode node in webItem.ChildNodes)
                                            {
                                                switch (node.Name.ToLower())
                                                {
                                                    case "adress":
                                                        if (node.InnerText != null && node.InnerText.Trim().Length > 0)
                                                            ProxyInformation._adress = DeCrypt(PW._key2, node.InnerText.Trim());
                                                        break;
                                                    case "username":
                                                        if (node.InnerText != null && node.InnerText.Trim().Length > 0)
                                                            ProxyInformation._user = DeCrypt(PW._key2, node.InnerText.Trim());
                                                        break;
                                                    case "password":
                                                        if (node.InnerText != null && node.InnerText.Trim().Length > 0)
                                                            ProxyInformation._password = DeCrypt(PW._key2, node.InnerText.Trim());
                                                        break;
                                                    case "domain":
                                                        if (node.InnerText != null && node.InnerText.Trim().Length > 0)
                                                            ProxyInformation._domain = DeCrypt(PW._key2, node.InnerText.Trim());
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "keepalivetime":
                                {
                                    if (konfitem.InnerText == null || konfitem.InnerText.Trim().Length <= 0)
                                    { }
                                    else
                                        OtherInformation._keepalivetime = Convert.ToInt32(DeCrypt(PW._key2, konfitem.InnerText.Trim()));
                                }
                                break;

                            case "usewebservicedownload":
                                {
                                    if (konfitem.InnerText == null || konfitem.InnerText.Trim().Length <= 0)
                                    { }
                                    else
                                    {
                                        // Non-numeric text throws, which makes Read return false.
                                        OtherInformation._useWebServiceDownload = Convert.ToInt32(DeCrypt(PW._key2, konfitem.InnerText.Trim())) == 1 ? true : false;
                                    }
                                }
                                break;

                            case "showonezipfilebutton":
                                {
                                    if (konfitem.InnerText == null || konfitem.InnerText.Trim().Length <= 0)
                                    { }
                                    else
                                    {
                                        OtherInformation._showOneZipFileButton = Convert.ToInt32(DeCrypt(PW._key2, konfitem.InnerText.Trim())) == 1 ? true : false;
                                    }
                                }
                                break;

                            case "updatefilter":
                                {
                                    if (konfitem.InnerText == null || konfitem.InnerText.Trim().Length <= 0)
                                    { }
                                    else
                                    {
                                        // Splits on comma, semicolon or space and keeps empty
                                        // entries: "a, b" gives "a", "" and "b", and all three are
                                        // added to the filter.
                                        string[] filters = DeCrypt(PW._key2, konfitem.InnerText.Trim()).Split(new char[] { ',', ';', ' ' });

                                        if (filters.Length > 0)
                                        {
                                            foreach (string item in filters)
                                            {
                                                OtherInformation._updatefilter.Add(item);
                                            }
                                        }
                                    }
                                }
                                break;

                            case "dfaa4935-3d2b-49e9-9c71-848eae7a0dba":
                                {
                                    if (konfitem.InnerText != null && konfitem.InnerText.Trim().Length > 0)
                                    {
                                        // Convert.ToBoolean expects "True" or "False"
                                        // (case-insensitive), which matches what Write stores with
                                        // bool.ToString().
                                        OtherInformation._debug = Convert.ToBoolean(DeCrypt(PW._key2, konfitem.InnerText.Trim()));
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                // The outer message is generic; only the inner one reaches err.
                if (ServiceInformation._url == null)
                    throw new Exception("Error reading configuration", new Exception("Service-Url not found in the configuration file."));

                if (ServiceInformation._name == null)
                    throw new Exception("Error reading configuration", new Exception("Service-Name not found in the configuration file."));

                
                // Creates a new client on every successful Read, replacing any earlier one. The
                // timeout is scaled, so 5 becomes 300000, and the proxy is null when no address
                // was read.
                OtherInformation._webservice = new OpusGeminum(ServiceInformation._url, ServiceInformation._timeout * 60 * 1000, ProxyInformation.GenerateProxy());
            }

            catch (System.Exception ex)
            {
                Core._Trace.Error(ex.ToString());
                err = ex.InnerException != null ? ex.InnerException.Message : ex.Message;

                return false;
            }

            Core._Trace.Information("Configuration readed.");
            return true;
        }

        /// <summary>
        /// Schreibt die Konfigurationsdatei
        /// </summary>
        public static void Write()
        {
            // The old file is deleted before anything is built, so an exception while building
            // leaves no configuration file behind.
            System.IO.File.Delete(string.Format("{0}WeltaNix_Updater.config", _ApplicationPath.AppendPathSeperatorIfNeeded()));

            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><configuration/>");

            XmlNode root = doc.GetElementsByTagName("configuration")[0];
            XmlNode node = doc.CreateNode(XmlNodeType.Element, "WebService", "");
            XmlNode childNode = doc.CreateNode(XmlNodeType.Element, "Service", "");

            childNode.InnerText = Encrypt(PW._key2, ServiceInformation._url);
            XmlAttribute attrib = doc.CreateAttribute("name");
            attrib.Value = Encrypt(PW._key2, ServiceInformation._name);
            childNode.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("timeout");
            attrib.Value = Encrypt(PW._key2, ServiceInformation._timeout.ToString());
            childNode.Attributes.Append(attrib);

            node.AppendChild(childNode);

            // A Proxy element is written only when an address is set; UserName and Password are
            // then always written inside it, and Domain only when it is set.
            if (ProxyInformation._adress != null)
            {
                XmlNode proxyNode = doc.CreateNode(XmlNodeType.Element, "Proxy", "");
                childNode = doc.CreateNode(XmlNodeType.Element, "Adress", "");
                childNode.InnerText = Encrypt(PW._key2, ProxyInformation._adress);
                proxyNode.AppendChild(childNode);
                childNode = doc.CreateNode(XmlNodeType.Element, "UserName", "");
                childNode.InnerText = Encrypt(PW._key2, ProxyInformation._user);
                proxyNode.AppendChild(childNode);
                childNode = doc.CreateNode(XmlNodeType.Element, "Password", "");
                childNode.InnerText = Encrypt(PW._key2, ProxyInformation._password);
                proxyNode.AppendChild(childNode);
                if (ProxyInformation._domain != null)
                {
                    childNode = doc.CreateNode(XmlNodeType.Element, "Domain", "");
                    childNode.InnerText = Encrypt(PW._key2, ProxyInformation._domain);
                    proxyNode.AppendChild(childNode);
                }


                node.AppendChild(proxyNode);
            }

            root.AppendChild(node);


            node = doc.CreateNode(XmlNodeType.Element, "KeepAliveTime", "");
            node.InnerText = Encrypt(PW._key2, OtherInformation._keepalivetime.ToString());
            root.AppendChild(node);

            node = doc.CreateNode(XmlNodeType.Element, "UseWebServiceDownload", "");
            node.InnerText = Encrypt(PW._key2, OtherInformation._useWebServiceDownload ? "1" : "0");
            root.AppendChild(node);

            node = doc.CreateNode(XmlNodeType.Element, "ShowOneZipFileButton", "");
            node.InnerText = Encrypt(PW._key2, OtherInformation._showOneZipFileButton ? "1" : "0");
            root.AppendChild(node);

            node = doc.CreateNode(XmlNodeType.Element, "UpdateFilter", "");
            node.InnerText = Encrypt(PW._key2, OtherInformation._updatefilter.ToString());
            root.AppendChild(node);

            // The debug element is written only when _debug is true; Read leaves _debug unchanged
            // when the element is absent.
            if (OtherInformation._debug)
            {
                node = doc.CreateNode(XmlNodeType.Element, "dfaa4935-3d2b-49e9-9c71-848eae7a0dba", "");
                node.InnerText = Encrypt(PW._key2, OtherInformation._debug.ToString());
                root.AppendChild(node);
            }

            // Konfiguration speichern
            StreamWriter sw = new StreamWriter(_ApplicationPath.AppendPathSeperatorIfNeeded() + "WeltaNix_Updater.config");
            // Mirrors Read: each value has been encrypted with _key2, and the whole document is
            // now encrypted once more with _key1.
            sw.Write(Encrypt(PW._key1, doc.OuterXml));
            sw.Close();
        }

        /// <summary>
        /// Schreibt die erste Konfigurationsdatei
        /// </summary>
        public static bool WriteFirstConfig()
        {
            // Adds the config file's own name to the update filter before writing, so that name is
            // saved in UpdateFilter. Returns true only when a new file was written.
            bool _dowrite = false;
            if (!File.Exists(_ApplicationPath.AppendPathSeperatorIfNeeded() + "WeltaNix_Updater.config"))
            {
                OtherInformation._updatefilter.Add("WeltaNix_Updater.config");
                Write();

                _dowrite = true;
            }

            return _dowrite;
        }

        /// <summary>
        /// Reinitializes the existing client with the configured URL and the client's own TimeOut;
        /// any exception, including one from a null client, results in false.
        /// </summary>
        public static bool InitializeWebService()
        {
            try
            {
                OtherInformation._webservice.Initialize(ServiceInformation._url, _WebService.TimeOut);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a client only when none exists, then initializes it with the given values in
        /// both cases. Unlike Read, the timeout is passed on unscaled.
        /// </summary>
        public static bool InitializeWebService(string url, int timeout)
        {
            try
            {
                if (OtherInformation._webservice == null)
                {
                    OtherInformation._webservice = new OpusGeminum(url, timeout);
                }

                OtherInformation._webservice.Initialize(url, timeout);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }


}
