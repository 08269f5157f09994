/*
 * Builds one key/value configuration for a WeltaNix installation from five sources: a per-user XML
 * file, a machine XML file under the installation's projects\config folder, the current-user and
 * local-machine registry keys, and an application.dht table in the given directory. GetPathes
 * derives the installation root from a bin path by cutting it at the last "manufacturer" segment.
 * It then fills four dictionaries and adds default path entries. GetValue searches those
 * dictionaries in a fixed order and falls back to paths computed from the root. The static members
 * share one instance in _pathes, which _GetPathes or the public constructor creates and each
 * static _GetValue call re-reads. CleanUpPathes empties that instance and clears the shared
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.Win32;

namespace LORDELIX.Weltanix
{
    #region [Documentation (german)]

    #region Beschreibung
    /*
        @Filename:		CConfigurationPaths.cs
        @Language:		C#

        @Beschreibung:	Klasse CConfigurationPaths zur Ermittlung globaler Werte 
                        für ein WeltaNix Verzeichnis und der daraus abgeleiteten Werte.
                        Erlaubt den Zugriff auf Pfadinformationen von der Maschine-, 
                        dem Benutzer- und der Projektebenen
    */
    #endregion

    #endregion

    public class CConfigurationPaths
    {

        #region [Definitions]

        /// <summary>
        /// Base name of both XML configuration files; GetPathes appends ".xml" when it builds the
        /// user and machine file paths.
        /// </summary>
        private static readonly string CONFIGFILENAME = "configuration";
        private static bool _globalPathSet = false;
        private static string _globalPath = "";
        /// <summary>
        /// Shared instance behind all static members. The public constructor and _GetPathes set it.
        /// It goes back to null whenever any instance runs Initialize, because the field is static.
        /// </summary>
        private static CConfigurationPaths _pathes;

        #endregion

        #region [Declarations]

        /// <summary>
        /// Set only at the end of GetPathes. Until then GetValue skips every dictionary and answers
        /// from GetValueByKeyName alone.
        /// </summary>
        private bool _configurationReaded;
        /// <summary>
        /// Values from the current-user registry key, with value names lowercased.
        /// </summary>
        private Dictionary<string, string> _configUser;
        /// <summary>
        /// Local-machine registry values, the application.dht entries ("_regfolder_",
        /// "_applicationtitle_", "_tempfolder_") and the default path entries added by
        /// Check_Configuration.
        /// </summary>
        private Dictionary<string, string> _configMachine;
        /// <summary>
        /// Entries from configuration.xml in the per-user local application data folder; GetValue
        /// checks these first.
        /// </summary>
        private Dictionary<string, string> _configUserFile;
        /// <summary>
        /// Entries from projects\config\configuration.xml under the installation root.
        /// </summary>
        private Dictionary<string, string> _configMachineFile;
        /// <summary>
        /// Installation root derived in GetPathes, stored without a trailing separator.
        /// </summary>
        private string _pathToWeltanixDirectory;
        /// <summary>
        /// Directory first handed to _GetPathes. While it is set, GetPathes uses it in place of
        /// whatever argument it receives, so every re-read starts from this first path.
        /// </summary>
        private string _orgPathToWeltanix;

        #endregion

        #region [Constructors]

        private CConfigurationPaths()
        {
            Initialize();
        }

        /// <summary>
        /// Reads all sources at once and makes this object the shared instance, replacing any
        /// earlier one. Initialize has just cleared _orgPathToWeltanix, so GetPathes works from the
        /// argument given here.
        /// </summary>
        public CConfigurationPaths(string pathToWeltanixDir)
        {
            Initialize();
            GetPathes(pathToWeltanixDir);
            _pathes = this;
        }
        #endregion

        #region [Properties]

        public static string GlobalPath
        {
            get { return CConfigurationPaths._globalPath; }
            // Setting the value also raises _globalPathSet; Initialize resets neither field.
            set 
            { 
                CConfigurationPaths._globalPath = value; 
                CConfigurationPaths._globalPathSet = true;
            }
        }
        #endregion

        #region [Initialization]

        /// <summary>
        /// Empties all four dictionaries and the read flag. Because _pathes is static, this also
        /// drops the shared instance; the constructor therefore reassigns _pathes only after
        /// calling this.
        /// </summary>
        private void Initialize()
        {
            // Parameter Defaults Initialisieren
            _pathes = null;

            _configurationReaded = false;
            _configUser = new Dictionary<string, string>();
            _configMachine = new Dictionary<string, string>();
            _configUserFile = new Dictionary<string, string>();
            _configMachineFile = new Dictionary<string, string>();

            _orgPathToWeltanix = null;
        }
        #endregion

        #region [Get Methods]

        /// <summary>
        /// Merges machine entries first, then lets current-user registry entries overwrite equal
        /// keys. The two file dictionaries are not included, so a key set in a configuration.xml
        /// can differ from what GetValue returns for it.
        /// </summary>
        public Dictionary<string, string> GetValues()
        {
            Dictionary<string, string> returnDic = new Dictionary<string,string>();

            foreach (string key in _configMachine.Keys)
            {
                returnDic.Add(key, _configMachine[key]);
            }

            foreach (string key in _configUser.Keys)
            {
                if (returnDic.ContainsKey(key))
                {
                    returnDic[key] = _configUser[key];
                }
                else
                {
                    returnDic.Add(key,_configUser[key]);
                }
            }

            return returnDic;
        }

        /// <summary>
        /// Lowercases the key to match the stored names; a null key throws. The first hit wins, in
        /// this order: user file, user registry, machine file, machine dictionary. A value in the
        /// per-user XML therefore overrides the same name in every other source.
        /// </summary>
        public string GetValue(string key)
        {
            string sKey = key.ToLower();

            if (_configurationReaded)
            {
                if (_configUserFile.ContainsKey(sKey))
                {
                    return _configUserFile[sKey];
                }
                if (_configUser.ContainsKey(sKey))
                {
                    return _configUser[sKey];
                }
                if (_configMachineFile.ContainsKey(sKey))
                {
                    return _configMachineFile[sKey];
                }
                if (_configMachine.ContainsKey(sKey))
                {
                    return _configMachine[sKey];
                }
            }

            // Reached when no dictionary holds the key or nothing has been read yet. After a read,
            // Check_Configuration has always put the four path keys into _configMachine, so only
            // other keys, such as "pathinstall", arrive here.
            return GetValueByKeyName(key);
        }

        /// <summary>
        /// Rebuilds the whole configuration in this order: derive the root, read the two XML files,
        /// then the application.dht row inside the using block, then the current-user and
        /// local-machine registry keys, and finally Check_Configuration. Later steps add to or
        /// overwrite earlier entries in the same dictionary. Registry and XML errors are swallowed.
        /// A failure while creating the per-user folder is not caught and leaves the method.
        /// </summary>
        private void GetPathes(string pathToWeltanixDir)
        {
            string keyName = null;
            string keyValue = null ;

            bool bWeltanixConfig = false;
            bool bWeltanixRegistry = false;

            // Clearing first makes a re-read start empty, so registry values or file entries
            // removed since the last read disappear.
            _configurationReaded = false;

            _configMachine.Clear();
            _configMachineFile.Clear();
            _configUser.Clear();
            _configUserFile.Clear();
            
            // Wir benutzen am besten den originalen Pfad von Weltanix - ist aber meist kein realer Pfad mehr
            pathToWeltanixDir = _orgPathToWeltanix ?? pathToWeltanixDir;

            // pathToWeltanixDir ist immer das bin Verzeichnis einer Maschine/Projekt
            // Jetzt brauchen wir aber den Serververzeichnis und müssen das bin Verzeichnis wegschneiden 
            if (!(pathToWeltanixDir.ToLower().Contains("manufacturer")))
            {
                _pathToWeltanixDirectory = pathToWeltanixDir;
            }
            else 
            {
                // The search runs on a lowercased copy while the substring keeps the original
                // casing. Example: "C:\Inst\manufacturer\_global\_global\bin" is cut before the
                // last "manufacturer" to "C:\Inst\", and the loop below strips the separator,
                // leaving "C:\Inst".
                int manLen = pathToWeltanixDir.ToLower().LastIndexOf("manufacturer");
                _pathToWeltanixDirectory = pathToWeltanixDir.Substring(0, manLen);
            }

            // ev. vorhande Trennzeichen am Ende entfernen
            do
            {
                // Repeats until no trailing backslash or slash remains, so "C:\Inst\\" also ends
                // as "C:\Inst".
                if (_pathToWeltanixDirectory.EndsWith("\\") || _pathToWeltanixDirectory.EndsWith("/"))
                {
                    _pathToWeltanixDirectory = _pathToWeltanixDirectory.Substring(0, _pathToWeltanixDirectory.Length - 1);
                }
            } while (_pathToWeltanixDirectory.EndsWith("\\") || _pathToWeltanixDirectory.EndsWith("/"));


            string pathUserConfig = string.Empty;
            string pathMachineConfig = string.Empty ;

            // File Based Userconfig
            pathUserConfig = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!(pathUserConfig.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())))
                pathUserConfig += System.IO.Path.DirectorySeparatorChar;
            pathUserConfig += "weltanix";
            
            // The per-user folder is created whenever it is missing; unlike the machine folder
            // below, a failure here is not caught.
            if (!(Directory.Exists(pathUserConfig)))
            {
                Directory.CreateDirectory(pathUserConfig);
            }

            pathUserConfig = String.Format("{0}{1}{2}.xml", pathUserConfig, System.IO.Path.DirectorySeparatorChar, CONFIGFILENAME);

            // File Based Machineconfig
            pathMachineConfig = String.Format("{0}{1}projects{1}config", _pathToWeltanixDirectory, System.IO.Path.DirectorySeparatorChar);
            
            if (!(Directory.Exists(pathMachineConfig)))
            {
                try
                {
                    Directory.CreateDirectory(pathMachineConfig);
                }
                catch
                {

                }
            }
            pathMachineConfig = String.Format("{0}{1}{2}.xml", pathMachineConfig, System.IO.Path.DirectorySeparatorChar, CONFIGFILENAME);


            #region [Configfile reading]
            
            // Each file is read only if it exists; the flags set here feed the final
            // _configurationReaded decision.
            if (File.Exists(pathUserConfig))
            {
                ReadConfigurationFile(pathUserConfig, _configUserFile);
                bWeltanixConfig = true;
            }

            if (File.Exists(pathMachineConfig))
            {
                ReadConfigurationFile(pathMachineConfig, _configMachineFile);
                bWeltanixRegistry = true;
            }
           
            #endregion

            #region [Registry Reading]
            string registrypath = string.Empty;

            // The subkey name depends on whether the incoming path starts with the development
            // prefix; a non-empty cell in application.dht replaces it below.
            if (pathToWeltanixDir.StartsWith(@"C:\weltanix_dev"))
            {
                registrypath = String.Format(@"Software{0}WeltaNix_dev", Path.DirectorySeparatorChar) ;
            }
            else
            {
                registrypath = String.Format(@"Software{0}WeltaNix", Path.DirectorySeparatorChar) ;
            }

            // We use the original parent path from weltanix
            string mainPath = _orgPathToWeltanix ?? pathToWeltanixDir;

            // --- Try to read the installation registry path from the 'Application.dht' file first --- //
            // And override the default (hard-coded) registry path afterwards

            using (LORDELIX.DHTable.CSimpleTableEditor tEditor = new LORDELIX.DHTable.CSimpleTableEditor())
            {
                RegistryKey regKey = null;

                if (!mainPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    mainPath += System.IO.Path.DirectorySeparatorChar;
                mainPath += "application.dht";
                if (System.IO.File.Exists(mainPath))
                {
                    tEditor.ReadFile(mainPath);
                    // Reads row 0 of the table: column 0 holds the registry subkey, column 1 the
                    // title and column 2 the temp folder. An empty cell keeps the current value.
                    keyValue = tEditor.GetString(0, 0, null);
                    if (!string.IsNullOrEmpty(keyValue))
                        registrypath = keyValue;
                    #region Setting registry path in configuration dictionary
                    
                    // _configMachine was cleared above, so on a normal run these checks find
                    // nothing. "_regfolder_" records the subkey actually used, even when it is the
                    // default. Local-machine registry values with the same lowercase name, read
                    // later, overwrite these entries.
                    if (!_configMachine.ContainsKey("_regfolder_"))
                    {
                        _configMachine.Add("_regfolder_",registrypath);
                    }

                    #endregion

                    #region Setting application title in configuration dictionary
                    // Getting title from the Application.dht and setting it in to _configMachine by "_applicationtitle_" key
                    keyValue = tEditor.GetString(1, 0, null);
                    if (!string.IsNullOrEmpty(keyValue))
                        if (!_configMachine.ContainsKey("_applicationtitle_"))
                        {
                            _configMachine.Add("_applicationtitle_", keyValue);
                        }
                    #endregion

                    #region Setting application temp folder
                    
                    keyValue = tEditor.GetString(2, 0, null);
                    if (!string.IsNullOrEmpty(keyValue))
                        if (!_configMachine.ContainsKey("_tempfolder_"))
                        {
                            _configMachine.Add("_tempfolder_", keyValue);
                        }

                    #endregion
                }

            #region Begin reading configuration within of Windows registry

            try
            {
                // When the per-user key does not exist, it is created with four default values, so
                // the loop below and later reads find them.
                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registrypath);
                if (regKey == null)
                {
                    regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registrypath);
                    regKey.SetValue("Projectmanager", "1", RegistryValueKind.String);
                    regKey.SetValue("LanguageLast", "de", RegistryValueKind.String);
                    regKey.SetValue("ManufacturerLast", string.Empty, RegistryValueKind.String);
                    regKey.SetValue("AdminLanguage", "de", RegistryValueKind.String);
                }

                // Every value is turned into a string with ToString, and null or empty results are
                // skipped. Names are lowercased, so names differing only in case collapse into one
                // entry and the last one read wins.
                List<string> valueNames = new List<string>(regKey.GetValueNames());
                object regVal;
                foreach (string s in valueNames)
                {
                    keyValue = null;
                    regVal = regKey.GetValue(s, null);
                    if (regVal != null)
                    {
                        try
                        {
                            keyValue = regVal.ToString();
                        }
                        catch
                        {

                        }
                    }
                    if (!string.IsNullOrEmpty(keyValue))
                    {
                        keyName = s.ToLower();

                        if (!_configUser.ContainsKey(keyName))
                        {
                            _configUser.Add(keyName, keyValue);
                        }
                        else
                        {
                            _configUser[keyName] = keyValue;
                        }
                    }
                }

                // Success here also marks the configuration as read, even when the per-user XML
                // was absent.
                bWeltanixConfig = true;

                regKey.Close();
            }
            catch
            {
                // Close is attempted on whatever key was opened; if regKey is null the call throws
                // and that exception is swallowed too. _configUser keeps the values read before
                // the failure.
                try
                {
                    regKey.Close();
                }
                catch
                {
                }
                regKey = null;
            }

            try
            {
                // The local-machine key is only opened, never created; when it is missing,
                // _configMachine keeps just the application.dht entries.
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registrypath);
                if (regKey != null)
                {
                    List<string> valueNames = new List<string>(regKey.GetValueNames());
                    object regVal;
                    foreach (string s in valueNames)
                    {
                        keyValue = null;
                        regVal = regKey.GetValue(s, null);
                        if (regVal != null)
                        {
                            try
                            {
                                keyValue = regVal.ToString();
                            }
                            catch
                            {

                            }
                        }
                        if (!string.IsNullOrEmpty(keyValue))
                        {
                            keyName = s.ToLower();

                            // Overwrites the application.dht entries of the same lowercase name.
                            if (!_configMachine.ContainsKey(keyName))
                            {
                                _configMachine.Add(keyName, keyValue);
                            }
                            else
                            {
                                _configMachine[keyName] = keyValue;
                            }
                        }
                    }
            
                    bWeltanixRegistry = true;

                    regKey.Close();
                }
            }
            catch
            {
                try
                {
                    regKey.Close();
                }
                catch
                {
                }
                regKey = null;
            }
            }

            #endregion

            // Runs after every source is loaded, so the default path entries only fill keys that
            // no source supplied.
            Check_Configuration(pathToWeltanixDir);

            #endregion

            #region [Absicherung falls Zuordnungfehler oder Datei fehlt]

            // Forced to true, so _configurationReaded is always true once GetPathes returns
            // normally.
            bWeltanixRegistry = true;
            
            #endregion

            if (bWeltanixConfig || bWeltanixRegistry)
            {
                _configurationReaded = true;
            }

        }

        /// <summary>
        /// Returns defaultValue when the lookup yields null or empty. No source ever stores an
        /// empty value, so in practice this means the key is unknown.
        /// </summary>
        public string GetValue(string key, string defaultValue)
        {
            string returnValue = GetValue(key);
            if (!(string.IsNullOrEmpty(returnValue)))
            {
                return returnValue;
            }

            return defaultValue;
        }
        #endregion
        #region [Local Helper]
        /// <summary>
        /// Loads the XML and uses the first element named "Configuration". Each child element
        /// becomes an entry: its lowercased name is the key and its "value" attribute, matched
        /// case-insensitively, is the value. Example: &lt;Configuration&gt;&lt;PathProject
        /// value="D:\p"/&gt;&lt;/Configuration&gt; yields "pathproject" = "D:\p". A load failure
        /// returns silently, leaving the dictionary untouched.
        /// </summary>
        private void ReadConfigurationFile(string file, Dictionary<string,string> configDictionary)
        {
            if (configDictionary == null)
            {
                return;
            }

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                doc.Load(file);
            }
            catch
            {
                doc = null;
            }

            if (doc == null)
            {
                return;
            }

            System.Xml.XmlNodeList nl = doc.GetElementsByTagName("Configuration");
            if (nl == null)
            { return; }
            if (nl.Count == 0)
            { return; }

            System.Xml.XmlNode Node = nl[0];
            if (Node.HasChildNodes)
            {
                string sVal;
                System.Xml.XmlNode child;
                foreach (System.Xml.XmlNode valNode in Node.ChildNodes)
                {
                    child = valNode;
                    sVal = string.Empty;
                    // Comment and text nodes have null Attributes and are skipped. Elements
                    // without a non-empty "value" attribute are skipped too. A later child with
                    // the same name overwrites the earlier one.
                    if (child.Attributes != null && child.Attributes.Count > 0)
                    {
                        foreach (System.Xml.XmlAttribute attr in child.Attributes)
                        {
                            if (String.Compare(attr.Name, "value", true) == 0)
                            {
                                sVal = attr.Value;
                                break;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(sVal))
                    {
                        if (!configDictionary.ContainsKey(child.Name.ToLower()))
                        {
                            configDictionary.Add(child.Name.ToLower(), sVal);
                        }
                        else 
                        {
                            configDictionary[child.Name.ToLower()] = sVal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds whichever of the four path keys no source supplied. The defaults are built from a
        /// lowercased root, unlike GetValueByKeyName, which keeps the original casing.
        /// </summary>
        private void Check_Configuration(string pathToWeltanixDir)
        { 
            // Wir öberptfüefen den ausgelesenen Pfad
            // in 99% der Fälle sollte der Wert Plausibel sein (so wie die anderen)
            bool pathApplicationFound = false;
            bool pathProjectFound = false;
            bool pathManufacturerFound = false;
            bool pathInterfaceFound = false;

            foreach (string key in _configMachine.Keys) 
            {
                if (String.Compare(key, "pathapplication", true) == 0)
                {
                    pathApplicationFound = true;
                }
                else if (String.Compare(key, "pathproject", true) == 0)
                {
                    pathProjectFound = true;
                }
                else if (String.Compare(key, "pathinterface", true) == 0)
                {
                    pathInterfaceFound = true;
                }
                else if (String.Compare(key, "pathmanufacturer", true) == 0)
                {
                    pathManufacturerFound = true;
                }
            }

            int manIdx = pathToWeltanixDir.ToLower().IndexOf("manufacturer");
            // Uses the first "manufacturer" and drops one more character, the separator before it.
            // Example: "C:\Inst\manufacturer\x\bin" gives index 8, so the root becomes "c:\inst".
            // When the word is missing or at position 0, the trimmed _pathToWeltanixDirectory is
            // used instead.
            string pathRoot = manIdx > 0 ? pathToWeltanixDir.ToLower().Substring(0, manIdx - 1) : _pathToWeltanixDirectory.ToLower();

            if (!pathApplicationFound)
            {
                _configMachine.Add("pathapplication", pathRoot);
            }
            if (!pathInterfaceFound)
            {
                _configMachine.Add("pathinterface", pathRoot + Path.DirectorySeparatorChar.ToString() + "interface");
            }
            if (!pathManufacturerFound)
            {
                _configMachine.Add("pathmanufacturer", pathRoot + Path.DirectorySeparatorChar.ToString() + "manufacturer");
            }
            if (!pathProjectFound)
            {
                _configMachine.Add("pathproject", pathRoot + Path.DirectorySeparatorChar.ToString() + "projects");
            }
        }

        /// <summary>
        /// Computes the four standard folders from the trimmed root, e.g. "C:\Inst" gives
        /// "C:\Inst\projects" for "pathproject". "pathinstall" yields a fixed drive string, and any
        /// other key yields null.
        /// </summary>
        private string GetValueByKeyName(string key)
        {
            string sKey = key.ToLower();

            switch (sKey)
            {
                case "pathapplication":
                    return _pathToWeltanixDirectory;
                case "pathinterface":
                    return _pathToWeltanixDirectory + System.IO.Path.DirectorySeparatorChar + @"interface" ;
                case "pathmanufacturer":
                    return _pathToWeltanixDirectory + System.IO.Path.DirectorySeparatorChar + @"manufacturer";
                case "pathproject":
                    return _pathToWeltanixDirectory + System.IO.Path.DirectorySeparatorChar + @"projects" ;
                case "pathinstall":
                    return @"X:";
            }

            return null;
        }
        #endregion

        #region [Static Methods]

        /// <summary>
        /// Same merge as GetValues, on the shared instance; returns an empty dictionary when no
        /// instance exists.
        /// </summary>
        public static Dictionary<string, string> _GetValues()
        {
            Dictionary<string, string> returnDic = new Dictionary<string, string>();

            if (_pathes == null)
            {
                return returnDic;
            }

            foreach (string key in _pathes._configMachine.Keys)
            {
                returnDic.Add(key, _pathes._configMachine[key]);
            }

            foreach (string key in _pathes._configUser.Keys)
            {
                if (returnDic.ContainsKey(key))
                {
                    returnDic[key] = _pathes._configUser[key];
                }
                else
                {
                    returnDic.Add(key, _pathes._configUser[key]);
                }
            }

            return returnDic;
        }

        /// <summary>
        /// Re-reads every source, including registry and files, on each call before looking the key
        /// up. The argument is the root itself when it ends in "\bin", otherwise the root plus
        /// "\manufacturer\_global\_global\bin". GetPathes ignores that argument whenever
        /// _orgPathToWeltanix is set.
        /// </summary>
        public static string _GetValue(string key)
        {
            if (_pathes == null)
            {
                return null;
            }
            _pathes.GetPathes(_pathes._pathToWeltanixDirectory.EndsWith(@"\bin")?
                _pathes._pathToWeltanixDirectory :
                _pathes._pathToWeltanixDirectory + @"\manufacturer\_global\_global\bin");

            return _pathes.GetValue(key);
        }

        public static string _GetValue(string key, string defaultValue)
        {
            if (_pathes == null)
            {
                return defaultValue;
            }
            // Goes through _GetPathes, which passes _orgPathToWeltanix when set and the same
            // derived path otherwise.
            _GetPathes(_pathes._pathToWeltanixDirectory.EndsWith(@"\bin")?
                _pathes._pathToWeltanixDirectory : 
                _pathes._pathToWeltanixDirectory + @"\manufacturer\_global\_global\bin");

            return _pathes.GetValue(key, defaultValue);
        }

        /// <summary>
        /// The first call creates the shared instance. _orgPathToWeltanix is assigned only after
        /// the constructor has read everything, so the first read uses the argument. Every later
        /// call re-reads from that first path, whatever argument it is given.
        /// </summary>
        public static void _GetPathes(string pathToWeltanixDir)
        {
            if (_pathes == null)
            {
                _pathes = new CConfigurationPaths(pathToWeltanixDir);
                _pathes._orgPathToWeltanix = pathToWeltanixDir;
                return;
            }

            _pathes.GetPathes(_pathes._orgPathToWeltanix ?? pathToWeltanixDir);
        }

        /// <summary>
        /// Example: "C:\Inst\application\svc" becomes
        /// "C:\Inst\application\svc\..\..\manufacturer\_global\_global\bin". GetPathes cuts this at
        /// "manufacturer", so the root keeps the unresolved ".." segments:
        /// "C:\Inst\application\svc\..\..". A null directory does nothing.
        /// </summary>
        public static void GetPathesFromService(string sServiceDir)
        {
            if (sServiceDir == null)
            {
                return;
            }

            // Notwendiger Verzeichnisdurchlauf:
            // <Installationsverzeichnis der Firma>\application
            // <Installationsverzeichnis der Firma>\interface\<Maschine>\bin
            // <Installationsverzeichnis der Firma>\projects\<Firma>\<Maschine>\<Projekte>\bin
            // <Installationsverzeichnis der Firma>\projects\<Firma>\<Maschine>\<Projekte>\config
            // <Installationsverzeichnis der Firma>\projects\temp\<MachineID\<Projekte>\config

            string servicePath =  sServiceDir + @"\..\..\manufacturer\_global\_global\bin" ;

            _GetPathes(servicePath);
        }

        /// <summary>
        /// Same as GetPathesFromService but goes up three levels instead of two.
        /// </summary>
        public static void GetPathesFromServiceBin(string sServiceDir)
        {
            if (sServiceDir == null)
            {
                return;
            }

            // Notwendiger Verzeichnisdurchlauf:
            // <Installationsverzeichnis der Firma>\application
            // <Installationsverzeichnis der Firma>\interface\<Maschine>\bin
            // <Installationsverzeichnis der Firma>\projects\<Firma>\<Maschine>\<Projekte>\bin
            // <Installationsverzeichnis der Firma>\projects\<Firma>\<Maschine>\<Projekte>\config
            // <Installationsverzeichnis der Firma>\projects\temp\<MachineID\<Projekte>\config

            string servicePath = sServiceDir + @"\..\..\..\manufacturer\_global\_global\bin";

            _GetPathes(servicePath);
        }

        public static void CleanUpPathes()
        {
            if (_pathes == null)
            {
                return;
            }

            // Initialize empties the shared instance and also sets _pathes to null. Afterwards the
            // static getters return null, the default or an empty dictionary until _GetPathes runs
            // again.
            _pathes.Initialize();
        }

        #endregion
    }
}
