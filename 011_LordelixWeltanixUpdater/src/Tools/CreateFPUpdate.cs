/*
 * Builds an update package in a new folder under the configured updates directory by comparing two
 * installation trees: the version to update from and the version to update to. Version and
 * customer number are read from each tree's data\manufacturer\opus_dealerdata.zip. The component
 * archives listed in components.txt are then indexed entry by entry. Entries that are new or
 * differ in CRC, timestamp or size are copied into fresh GUID-named zips, and entries missing from
 * the target are listed in FilesToDelete.dat. CreateUpdate drives the run, reports progress
 * through a BackgroundWorker and raises the static onUpdate event after a multi-archive package is
 * finished. In single-archive mode, manufacturer, distribution and dealer-data entries go into one
 * zip and the run ends after the merge.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using LORDELIX.DHTable;
using LORDELIX.Logging;
using LORDELIX.Opus.Nucleus.Zip;
using LORDELIX.Weltanix.Licensing;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using ICSharpCode.SharpZipLib.Zip;

namespace Lordelix.Weltanix.Updater.Tools
{
    /// <summary>
    /// Holds the two source paths and the generated destination path as instance state, so
    /// CreateUpdate must run before any helper that writes into _sUpdateDestPath. The static
    /// helpers for version, customer number and byte search need no instance.
    /// </summary>
    class CreateFPUpdate
    {
        /// <summary>
        /// Parameterless callback type for the completion notification raised at the end of
        /// CreateUpdate.
        /// </summary>
        public delegate void Update();
        /// <summary>
        /// Backing multicast delegate shared by every instance. The private event accessors below
        /// swap it atomically, and CreateUpdate reads it once to invoke the subscribers.
        /// </summary>
        private static Update _updateHandler;
        /// <summary>
        /// Public face of the completion event. It only forwards to the private _doUpdate
        /// accessors, so subscribing and unsubscribing go through the compare-and-swap loops.
        /// </summary>
        public static event Update onUpdate
        {
            add { _doUpdate += value; }
            remove { _doUpdate -= value; }
        }
        /// <summary>
        /// Custom accessors that let handlers be added and removed from several threads without a
        /// lock. Each accessor retries until no other thread has replaced _updateHandler in the
        /// meantime.
        /// </summary>
        private static event Update _doUpdate
        {
            add
            {
                // Takes a snapshot of the current handler list. updateVal holds the value the swap
                // expects to find.
                Update local = _updateHandler, updateVal;
                do
                {
                    updateVal = local;
                    // Delegate.Combine returns a new list and leaves the snapshot unchanged;
                    // combining with a null snapshot yields just the new handler.
                    Update newValue = (Update)Delegate.Combine(updateVal, value);
                    // CompareExchange stores newValue only if _updateHandler still equals
                    // updateVal, and it always returns the value it found. If another thread
                    // changed the field first, local differs from updateVal and the loop rebuilds
                    // from the fresher list.
                    local = System.Threading.Interlocked.CompareExchange(ref _updateHandler, newValue, updateVal);
                } while (local != updateVal);
            }
            remove
            {
                Update local = _updateHandler, updateVal;
                do
                {
                    updateVal = local;
                    // Delegate.Remove drops the last occurrence of the handler. Removing one that
                    // was never added returns the list unchanged, so the swap still succeeds.
                    Update newValue = (Update)Delegate.Remove(updateVal, value);
                    local = System.Threading.Interlocked.CompareExchange(ref _updateHandler, newValue, updateVal);
                } while (local != updateVal);
            }
        }
        /// <summary>
        /// Root of the installed tree being updated. Every comparison treats this tree as the old
        /// state.
        /// </summary>
        private string _sUpdateFromPath;    // this is the current version to update from
        /// <summary>
        /// Root of the new tree. It supplies the files copied into the package and the
        /// components.txt files that drive counting and merging.
        /// </summary>
        private string _sUpdateToPath;      // this is the new version to update to
        /// <summary>
        /// Destination folder built in CreateUpdate. It stays empty until then, so the merge and
        /// file-generation helpers depend on CreateUpdate having set it.
        /// </summary>
        private string _sUpdateDestPath;
        /// <summary>
        /// Platform directory separator. It is used only to join the updates directory with the
        /// package folder name; all other paths here are joined with a literal backslash.
        /// </summary>
        private string _sSeperator;
        //-----------------------------------------------------------------------------
        // Constructor
        //-----------------------------------------------------------------------------
        public CreateFPUpdate(string sUpdateFromPath, string sUpdateToPath)
        {
            // Clears the three path fields before assigning the two given roots. The destination
            // path stays empty until CreateUpdate builds it.
            _sUpdateFromPath = "";
            _sUpdateToPath = "";
            _sUpdateDestPath = "";
            char ch = Path.DirectorySeparatorChar;
            _sSeperator = ch.ToString();
            _sUpdateFromPath = sUpdateFromPath;
            _sUpdateToPath = sUpdateToPath;
        }
        /** Create all, that the update need.
         * Files from _sUpdateToPath will be copied,
         * beside the files that are exactly the same in _sUpdateFromPath
         *
         * Also a folder will be created to store opus_dealerdata.zip in a extra folder,
         * because it could bee too big for the update
         * */
        public bool CreateUpdate(BackgroundWorker BGWorker, bool bOnlyOneZipFile)
        {
            // Reads the target version first and the source version second. Each GetVersionFromZip
            // call leaves its out values at these defaults when the tree or its version table
            // cannot be read.
            string sToMainVersionString = "";
            string sToSmallVersion = "";
            string sToCompleteVersion = "";
            int iToVersion = 0;
            int iToStrangId = 0;
            // The out arguments are filled in the callee's order (main version, full version,
            // number, build id, id), so sToCompleteVersion receives the main version text and
            // sToMainVersionString receives the full text. For example, with main "X " and build
            // "5.3.12", sToMainVersionString is "X 5.3.12".
            GetVersionFromZip(_sUpdateToPath, out sToCompleteVersion, out sToMainVersionString, out iToVersion, out sToSmallVersion, out iToStrangId);
            string sFromMainVersionString = "";
            string sFromSmallVersion = "";
            string sFromCompleteVersion = "";
            int iFromVersion = 0;
            int iFromStrangId = 0;
            // Same call for the source tree. sFromMainVersionString therefore holds the full text
            // "main build", and that text is used in the folder name and in UpdateFromVersion.dat.
            GetVersionFromZip(_sUpdateFromPath, out sFromCompleteVersion, out sFromMainVersionString, out iFromVersion, out sFromSmallVersion, out iFromStrangId);
            // Takes the customer number from the target tree's dealer data; 0 means the tree or
            // its dealer info could not be read.
            int iCustomerNumber = GetCustomerNumberFromZip(_sUpdateToPath);

            // Update Directory
            _sUpdateDestPath = Configuration.GetUpdatesDirectory();
            // Produces a folder such as Update-1234-X 5.3.12-5.4.0 - followed by a yyyyMMddHHmmss
            // timestamp. The timestamp keeps repeated runs with the same versions from colliding.
            _sUpdateDestPath += _sSeperator + "Update-" + iCustomerNumber + "-" + sFromMainVersionString + "-" + sToSmallVersion + " - " + DateTime.Now.ToString("yyyyMMddHHmmss");

            // One progress step per line of the target's manufacturer components.txt. An empty
            // file makes iFileCount zero, and the division below throws.
            int iFileCount = CountParts("\\data\\manufacturer");
            // Progress is measured in thousandths split evenly over the steps. With 40 lines, for
            // example, each step reports 1000/40 = 25.
            int iPercent = 1000/iFileCount;

            // Single-archive mode counts distribution lines too, then merges manufacturer and
            // distribution entries into one zip and returns. The tools, license, manual, setup and
            // version-file steps and the completion event are all skipped.
            if (bOnlyOneZipFile)
            {
                // Distribution count if only one zip
                iFileCount += CountParts("\\data\\distribution");
                // For example, 40 manufacturer lines plus 10 distribution lines give 1000/50 = 20
                // per step.
                iPercent = 1000 / iFileCount;
                // Merge
                return MergeDir("\\data\\manufacturer", BGWorker, iPercent, true);
            }

            // The multi-archive path also counts distribution lines for its step size, although
            // only the manufacturer directory is merged here.
            iFileCount += CountParts("\\data\\distribution");
            // we have to at 6 more steps in the update
            iFileCount += 6;
            iPercent = 1000/iFileCount;

            BGWorker.ReportProgress(iPercent, "Copying third party files");
            if (bOnlyOneZipFile)
            {
                CopyAdditionalDir();
                CopyDistributionDir();
            }

            // Merge Manufacturer
            if (!MergeDir("\\data\\manufacturer", BGWorker, iPercent, false))
            {
                return (false);
            }
            // Must follow MergeDir: the merge creates data\tools under the destination, and
            // GenerateManufacturerFiles writes its .dat files into that folder.
            GenerateManufacturerFiles();

            // copy tools
            BGWorker.ReportProgress(iPercent, "Copying tools");
            // DirectoryCopy never overwrites, so a tools file whose name matches
            // NewManufacturer.dat, DeletedManufacturer.dat or FilesToDelete.dat, already written
            // into data\tools, makes this copy throw.
            DirectoryCopy(_sUpdateToPath + "\\data\\tools", _sUpdateDestPath + "\\data\\tools", true);
            // The base, license, manual and setup folders are copied whole, without comparing
            // against the source tree. A missing source folder throws DirectoryNotFoundException
            // and aborts the run.
            DirectoryCopy(_sUpdateToPath + "\\base", _sUpdateDestPath + "\\base", true);

            // copy licences
            BGWorker.ReportProgress(iPercent, "Copying licenses");
            DirectoryCopy(_sUpdateToPath + "\\license", _sUpdateDestPath + "\\license", true);

            // copy manual
            BGWorker.ReportProgress(iPercent, "Copying manual");
            DirectoryCopy(_sUpdateToPath + "\\manual", _sUpdateDestPath + "\\manual", true);

            // copy setup
            BGWorker.ReportProgress(iPercent, "Copying setup files");
            DirectoryCopy(_sUpdateToPath + "\\setup", _sUpdateDestPath + "\\setup", true);

            // copy all files in main folder
            string [] sAllFiles = Directory.GetFiles(_sUpdateToPath);
            // Only top-level files of the target root are copied; subfolders were handled above.
            // File.Copy without overwrite throws if a name already exists in the package root.
            foreach (string sFile in sAllFiles)
            {
                string sFileName = Path.GetFileName(sFile);
                File.Copy(sFile, _sUpdateDestPath + "\\" + sFileName);
            }
            // Check for data directory
            if (!Directory.Exists(_sUpdateDestPath + "\\data\\tools"))
            {
                // data\tools normally exists already from MergeDir and the tools copy; creating it
                // here guarantees the version file below has a folder.
                Directory.CreateDirectory(_sUpdateDestPath + "\\data\\tools");
            }

            // UTF-8 without a byte order mark, so the first line of the file starts directly with
            // the version text.
            System.Text.Encoding UTF8NoBOM = new System.Text.UTF8Encoding(false);
            // Opened in append mode, so an existing file gains two more lines instead of being
            // replaced.
            StreamWriter ManuFile = new StreamWriter(_sUpdateDestPath + "\\data\\tools\\UpdateFromVersion.dat", true, UTF8NoBOM, 2048);
            // Line one is the full source version text (see the out-argument order above), line
            // two the customer number; both end with CRLF.
            ManuFile.Write(sFromMainVersionString + "\r\n");
            ManuFile.Write(iCustomerNumber + "\r\n");
            ManuFile.Close();

            // The handler is only invoked when one is subscribed.
            Update handler = _updateHandler;
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot leave a null to invoke.
            if (handler != null)
            {
                handler();
            }

            // Reached only when every step above completed without throwing. The merge's false
            // result is the only failure reported through the return value.
            return (true);
        }
        public static int GetCustomerNumberFromZip(String sPath)
        {
            // Returns 0 for a missing tree, for a failed read of the dealer zip, and for any
            // exception while reading the dealer info.
            if (!Directory.Exists(sPath))
            {
                return 0;
            }
            // The zip always lies under <root>\data\manufacturer\opus_dealerdata.zip. The
            // separator argument is a literal backslash.
            String sZipFileDir = String.Format(@"{0}{1}data{1}manufacturer{1}opus_dealerdata.zip", sPath, "\\");
            // Uses the process's temp environment variable as the working folder. The dealer info
            // file is then read from that folder.
            String sTempDir = Environment.GetEnvironmentVariable("temp");

            CSimpleTableEditor SimpleTable = new CSimpleTableEditor();

            try
            {
                // decompress zip
                if (!Decompress.ReadZip(sZipFileDir, sTempDir))
                {
                    return 0;
                }
                // Reads opus_dealerinfo.dht from the temp folder, which must be present there
                // after ReadZip succeeds.
                return CDealerInfoHelper.GetCustomerNumber(string.Format(@"{0}{1}opus_dealerinfo.dht", sTempDir, "\\"));
            }
            catch (System.Exception )
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads five cells of column 0 from opus_dversion.dht inside the tree's dealer zip.
        /// Returns false with default outputs when the tree is missing or ReadZip fails. On an
        /// exception it also returns false, but any outputs already set stay set.
        /// </summary>
        public static bool GetVersionFromPath(String sPath, out String sMainVersionString, out String sVersionString, out Int32 iVersion, out String sSmallVersion, out Int32 iStrangId)
        {
            // Every out value is given a default first, so the early returns and the catch still
            // satisfy the out contract.
            sMainVersionString = "";
            sVersionString = "";
            iVersion = 0;
            sSmallVersion = "";
            iStrangId = 0;
            if (!Directory.Exists(sPath))
            {
                return false;
            }
            // create zip file dir
            String sZipFileDir = String.Format(@"{0}{1}data{1}manufacturer{1}opus_dealerdata.zip", sPath, "\\");
            // Shares the temp-folder convention with GetCustomerNumberFromZip, so both read the
            // files that ReadZip leaves there.
            String sTempDir = Environment.GetEnvironmentVariable("temp");

            CSimpleTableEditor SimpleTable = new CSimpleTableEditor();

            try
            {
                // decompress zip
                if (!Decompress.ReadZip(sZipFileDir, sTempDir))
                {
                    return false;
                }

                // load dversion
                SimpleTable.ReadFile(String.Format(@"{0}{1}opus_dversion.dht", sTempDir, "\\"));

                // Cell 1 is the main version; a trailing space separates it from the build id in
                // the full string. A missing cell yields "--- ".
                string sMainVersion = SimpleTable.GetString(1, 0, "---") + " ";
                sMainVersionString = sMainVersion;

                sVersionString = sMainVersion;
                // Cells 2, 3 and 4 are joined with dots, e.g. "5", "3", "12" give "5.3.12".
                // Missing cells show as "?".
                string sBuildId = SimpleTable.GetString(2, 0, "?") + "."
                                   + SimpleTable.GetString(3, 0, "?") + "."
                                   + SimpleTable.GetString(4, 0, "?");
                sSmallVersion = sBuildId;
                sVersionString += sBuildId;
                // Builds a sortable number by padding cells 3 and 4 to two digits: "5", "3", "12"
                // become "50312". A "?" from a missing cell makes Convert.ToInt32 throw, which the
                // catch turns into false.
                string sVersion = SimpleTable.GetString(2, 0, "?")
                                   + String.Format("{0:D2}", Convert.ToInt32(SimpleTable.GetString(3, 0, "?")))
                                   + String.Format("{0:D2}", Convert.ToInt32(SimpleTable.GetString(4, 0, "?")));
                iVersion = Convert.ToInt32(sVersion);

                // Cell 5 defaults to "0", so a missing cell gives an id of 0, while non-numeric
                // text throws and returns false.
                sVersion = SimpleTable.GetString(5, 0, "0");
                iStrangId = Convert.ToInt32(sVersion);
            }
            catch (System.Exception )
            {
                return false;
            }
            return (true);
        }


        /// <summary>
        /// Checks that the tree exists and then defers entirely to GetVersionFromPath, returning
        /// false for any exception that escapes it.
        /// </summary>
        public static bool GetVersionFromZip(String sPath, out String sMainVersionString, out String sVersionString, out Int32 iVersion, out String sSmallVersion, out Int32 iStrangId)
        {
            sMainVersionString = "";
            sVersionString = "";
            iVersion = 0;
            sSmallVersion = "";
            iStrangId = 0;
            if (!Directory.Exists(sPath))
            {
                return false;
            }
            // create zip file dir
            String sZipFileDir = String.Format(@"{0}{1}data{1}manufacturer{1}opus_dealerdata.zip", sPath, "\\");

            CSimpleTableEditor SimpleTable = new CSimpleTableEditor();

            try
            {
                // The out arguments are passed straight through, so this method has the same
                // output order as GetVersionFromPath.
                return GetVersionFromPath(sPath, out sMainVersionString, out sVersionString, out iVersion, out sSmallVersion, out iStrangId);
            }
            catch (System.Exception )
            {
                return false;
            }
        }
        //-----------------------------------------------------------------------------
        // AddEntrysFromZipFile
        //-----------------------------------------------------------------------------
        private void AddEntrysFromZipFile(string sPath, ref Dictionary<string, FileInZip> dictDest, string sManufacturer, string sGuid, Int32 iManuPos)
        {
            // Indexes every entry of <sPath>\<sGuid>.zip under the key
            // "<iManuPos>:<manufacturer>/<entry name>", recording zip path, size, CRC, UTC file
            // time and manufacturer. Entries with an empty name are keyed by the empty string.
            FileStream fs = null;

            string sZipFilePath = sPath + "\\" + sGuid + ".zip";
            try
            {
                fs = File.OpenRead(sZipFilePath);
                using (ZipInputStream InputStream = new ZipInputStream(fs))
                {
                    ZipEntry e;
                    while ((e = InputStream.GetNextEntry()) != null)
                    {
                        FileInZip Entry = new FileInZip();
                        Entry._sPath =  e.Name;
                        Entry._sZipFile = sZipFilePath;
                        Entry._lSize = e.Size;
                        Entry._lCrc = e.Crc;
                        Entry._lLastChangeDate = e.DateTime.ToFileTimeUtc();
                        Entry._sManufacturer = sManufacturer;
                        // directory also in the list with size 0
                        if (e.Name.Length == 0)
                        {
                            // Dictionary.Add throws on a key already present. The catch below
                            // swallows that, so the rest of this archive is skipped while earlier
                            // entries stay indexed.
                            dictDest.Add(e.Name, Entry);
                        }
                        else
                        {
                            // The position separates manufacturers listed on several consecutive
                            // lines. For example, "A g1", "A g2", "B g3" give prefixes "0:A/",
                            // "1:A/" and "0:B/".
                            dictDest.Add(iManuPos + ":" +sManufacturer + "/" + e.Name, Entry);
                        }
                    }
                }
            }
            catch
            {
                // Failures such as a missing zip or a duplicate key end the scan silently. The
                // stream is closed here, and the caller sees no error.
                if (fs != null)
                {
                    fs.Close();
                }
                fs = null;
            }
        }
        //-----------------------------------------------------------------------------
        // AddOrUpdateEntryToDic
        //-----------------------------------------------------------------------------
        private void AddOrUpdateEntryToDic(ref Dictionary<string, FileInZip> dictDest, string sKeyParam, FileInZip Entry)
        {
            // Normalises the key to lower case with forward slashes, so "Acme\Bin/App.DLL" and
            // "acme/bin/app.dll" address one slot. A later entry with the same normalised key
            // replaces the earlier one.
            string sKey = sKeyParam.ToLower();
            sKey = sKey.Replace('\\', '/');


            if (dictDest.ContainsKey(sKey))
            {
                dictDest[sKey] = Entry;
            }
            else
            {
                dictDest.Add(sKey, Entry);
            }
        }
        //-----------------------------------------------------------------------------
        // AddEntrysFromZipFile_EXTENDED
        //-----------------------------------------------------------------------------
        private void AddEntrysFromZipFile_EXTENDED(string sPath, ref Dictionary<string, FileInZip> dictDest, string sManufacturer, string sGuid)
        {
            // Same scan as AddEntrysFromZipFile, but it keys entries by "<manufacturer>\<entry
            // name>" normalised through AddOrUpdateEntryToDic. For example, manufacturer "Acme"
            // with entry "Bin/App.dll" gives "acme/bin/app.dll".
            FileStream fs = null;

            string sZipFilePath = sPath + "\\" + sGuid + ".zip";
            try
            {
                fs = File.OpenRead(sZipFilePath);
                using (ZipInputStream InputStream = new ZipInputStream(fs))
                {
                    ZipEntry e;
                    while ((e = InputStream.GetNextEntry()) != null)
                    {
                        FileInZip Entry = new FileInZip();
                        Entry._sPath = e.Name;
                        Entry._sZipFile = sZipFilePath;
                        Entry._lSize = e.Size;
                        Entry._lCrc = e.Crc;
                        Entry._lLastChangeDate = e.DateTime.ToFileTimeUtc();
                        Entry._sManufacturer = sManufacturer;
                        // directory also in the list with size 0
                        if (e.Name.Length == 0)
                        {
                            AddOrUpdateEntryToDic(ref dictDest, e.Name, Entry);
                            // An entry with an empty name is still stored under the empty key, and
                            // the assertion reports it to the trace.
                            CDHTraceEx.Assert(false);
                        }
                        else
                        {
                            // With an empty manufacturer the key starts with a separator, e.g.
                            // "\readme.txt" becomes "/readme.txt".
                            string sTempKey = sManufacturer + "\\" + e.Name;
                            AddOrUpdateEntryToDic(ref dictDest, sTempKey, Entry);
                        }
                    }
                }
            }
            catch
            {
                if (fs != null)
                {
                    fs.Close();
                }
                fs = null;
                // Unlike AddEntrysFromZipFile, any failure is rethrown after the stream is closed.
                // A missing or unreadable archive therefore aborts the merge instead of being
                // skipped.
                throw;
            }
        }
        //-----------------------------------------------------------------------------
        // GetUpdate_DataManufacturerInfo
        //-----------------------------------------------------------------------------
        private bool GetUpdate_DataManufacturerInfo(string sSetupPath, ref Dictionary<string, FileInZip> dictDest, string sDir)
        {
            // Reads <sSetupPath><sDir>\components.txt and indexes each listed archive with
            // AddEntrysFromZipFile. Returns false only when the target path was never set.
            if (_sUpdateToPath == "")
            {
                return (false);
            }

            string sManuPath = sSetupPath + sDir;
            StreamReader ManuFile = new StreamReader(sManuPath + "\\components.txt");
            string Line;
            string[] sep ={ " " };
            string[] strArray;
            String sLastname = "";
            Int32 iLastnameCount = 0;
            while ((Line = ManuFile.ReadLine()) != null)
            {
                strArray = Line.Split(sep, StringSplitOptions.None);
                // A two-token line is "manufacturer guid". iLastnameCount counts how many lines in
                // a row repeat the same manufacturer, starting at 0.
                if (strArray.Length == 2)
                {
                    if (sLastname.Equals(strArray[0]))
                    {
                        iLastnameCount += 1;
                    }
                    else
                    {
                        sLastname = strArray[0];
                        iLastnameCount = 0;
                    }

                    AddEntrysFromZipFile(sManuPath, ref dictDest, strArray[0], strArray[1], iLastnameCount);
                }
                else if (strArray.Length == 1)
                {
                    // A one-token line is a bare guid with no manufacturer and position -1. Lines
                    // with three or more tokens are skipped.
                    AddEntrysFromZipFile(sManuPath, ref dictDest, "", strArray[0], -1);
                }
            }
            return (true);
        }
        //-----------------------------------------------------------------------------
        // GetUpdate_DataManufacturerInfo_EXTENDED
        //-----------------------------------------------------------------------------
        private bool GetUpdate_DataManufacturerInfo_EXTENDED(string sSetupPath, ref Dictionary<string, FileInZip> dictDest, string sDir)
        {
            // Variant used by MergeDir: reads components.txt in <sSetupPath><sDir> and indexes
            // every listed archive with the overwriting, rethrowing scanner.
            if (_sUpdateToPath == "")
            {
                return (false);
            }

            string sManuPath = sSetupPath + sDir;
            StreamReader ManuFile = new StreamReader(sManuPath + "\\components.txt");
            string Line;
            string[] sep ={ " " };
            string[] strArray;
            while ((Line = ManuFile.ReadLine()) != null)
            {
                // Splitting on a single space keeps empty tokens, so an empty line gives one empty
                // token and leads to a lookup of "<dir>\.zip".
                strArray = Line.Split(sep, StringSplitOptions.None);

                string sManuName = "";
                string sGuid = "";
                if (strArray.Length == 2)
                {
                    sManuName = strArray[0];
                    sGuid = strArray[1];
                }
                else if (strArray.Length == 1)
                {
                    sGuid = strArray[0];
                }
                // Called for every line. A line with three or more tokens leaves both name and
                // guid empty, and the scanner is still asked to open "<dir>\.zip".
                AddEntrysFromZipFile_EXTENDED(sManuPath, ref dictDest, sManuName, sGuid);
            }
            return (true);
        }
        //-----------------------------------------------------------------------------
        // CountParts
        //-----------------------------------------------------------------------------
        private Int32 CountParts(string sDir)
        {
            // Counts every line of the target's components.txt under sDir, blank lines included,
            // as the number of progress steps for that directory. A missing file throws.
            Int32 iCount = 0;

            StreamReader ManuFile = new StreamReader(_sUpdateToPath + sDir + "\\components.txt");
            while (ManuFile.ReadLine() != null)
            {
                iCount++;
            }
            ManuFile.Close();
            return (iCount);
        }
        //-----------------------------------------------------------------------------
        // FillManufacturerList (dictionary)
        //-----------------------------------------------------------------------------
        private Boolean FillManufacturerList(String sFile, ref Dictionary<string, Boolean> Dest)
        {

            // Collects the first space-separated token of each line, i.e. the manufacturer name or
            // a bare guid, once per distinct value. It returns true whenever the file can be read
            // and throws when it cannot.
            Dest.Clear();
            StreamReader ManuFile = new StreamReader(sFile);
            string Line;
            string[] sep ={ " " };
            string[] strArray;

            while ((Line = ManuFile.ReadLine()) != null)
            {
                strArray = Line.Split(sep, StringSplitOptions.None);
                if (!Dest.ContainsKey(strArray[0]))
                {
                    Dest.Add(strArray[0], true);
                }
            }
            return (true);
        }
        //-----------------------------------------------------------------------------
        // GenerateManufacturerFiles
        //-----------------------------------------------------------------------------
        private Boolean GenerateManufacturerFiles()
        {
            // Compares the manufacturer names in the source and target components.txt and writes
            // NewManufacturer.dat (target only) and DeletedManufacturer.dat (source only) into
            // data\tools. For example, source {A, B} and target {B, C} give new C and deleted A.
            System.Text.Encoding UTF8NoBOM = new System.Text.UTF8Encoding(false);
            Dictionary<string, Boolean> PreviousManufacturer = new Dictionary<string, bool>();
            Dictionary<string, Boolean> CurrentManufacturer = new Dictionary<string, bool>();


            if (!FillManufacturerList(_sUpdateFromPath + "\\data\\manufacturer\\components.txt", ref PreviousManufacturer))
            {
                return (false);
            }
            if (!FillManufacturerList(_sUpdateToPath + "\\data\\manufacturer\\components.txt", ref CurrentManufacturer))
            {
                return (false);
            }

            List<string> NewManufacturerList = new List<string>();
            List<string> DeletedManufacturerList = new List<string>();

            foreach (KeyValuePair<string, Boolean> keyValuePair in CurrentManufacturer)
            {
                if (!PreviousManufacturer.ContainsKey(keyValuePair.Key))
                {
                    NewManufacturerList.Add(keyValuePair.Key);
                }
            }
            foreach (KeyValuePair<string, Boolean> keyValuePair in PreviousManufacturer)
            {
                if (!CurrentManufacturer.ContainsKey(keyValuePair.Key))
                {
                    DeletedManufacturerList.Add(keyValuePair.Key);
                }
            }

            // Append mode, UTF-8 without a BOM, one name per CRLF line; data\tools must already
            // exist.
            StreamWriter ManuFile = new StreamWriter(_sUpdateDestPath + "\\data\\tools\\NewManufacturer.dat", true, UTF8NoBOM, 2048);
            Boolean bNoEntry = true;
            foreach (string sLine in NewManufacturerList)
            {
                bNoEntry = false;
                ManuFile.Write(sLine + "\r\n");
            }
            if (bNoEntry)
            {
                // An empty set still produces one line, dh_dummy, so the file never ends up empty.
                ManuFile.Write("dh_dummy\r\n");
            }
            ManuFile.Close();

            ManuFile = new StreamWriter(_sUpdateDestPath + "\\data\\tools\\DeletedManufacturer.dat", true, UTF8NoBOM, 2048);
            bNoEntry = true;
            foreach (string sLine in DeletedManufacturerList)
            {
                bNoEntry = false;
                ManuFile.Write(sLine + "\r\n");
            }
            if (bNoEntry)
            {
                ManuFile.Write("dh_dummy\r\n");
            }
            ManuFile.Close();
            return (true);
        }
        //-----------------------------------------------------------------------------
        // FindBytes
        //-----------------------------------------------------------------------------
        public static int FindBytes(byte[] src, byte[] find)
        {
            // Naive byte-pattern search that returns the start of the first match or -1. find must
            // hold at least one byte, because find[0] is read on the first pass.
            int index = -1;
            int matchIndex = 0;
            // handle the complete source array
            for (int i = 0; i < src.Length; i++)
            {
                if (src[i] == find[matchIndex])
                {
                    if (matchIndex == (find.Length - 1))
                    {
                        index = i - matchIndex;
                        break;
                    }
                    matchIndex++;
                }
                else
                {
                    // On a mismatch the scan rewinds to one past the start of the partial match.
                    // For example, with src {1,2,1,2,3} and find {1,2,3}, the mismatch at index 2
                    // restarts at index 1, and the match ends at index 4, returning 4 - 2 = 2.
                    i -= matchIndex;
                    matchIndex = 0;
                }

            }
            return index;
        }
        //-----------------------------------------------------------------------------
        // ReplaceBytes
        //-----------------------------------------------------------------------------
        public static byte[] ReplaceBytes(byte[] src, byte[] search, byte[] repl)
        {
            // Replaces only the first occurrence of search with repl and returns a new array. It
            // returns null when search does not occur.
            byte[] dst = null;
            int index = FindBytes(src, search);
            if (index >= 0)
            {
                // The new length is the source length minus the search length plus the replacement
                // length; e.g. 10 - 3 + 5 = 12.
                dst = new byte[src.Length - search.Length + repl.Length];
                // before found array
                Buffer.BlockCopy(src, 0, dst, 0, index);
                // repl copy
                Buffer.BlockCopy(repl, 0, dst, index, repl.Length);
                // rest of src array
                Buffer.BlockCopy(
                    src,
                    index + search.Length,
                    dst,
                    index + repl.Length,
                    src.Length - (index + search.Length));
            }
            return dst;
        }
        //-----------------------------------------------------------------------------
        // MergeDir
        //-----------------------------------------------------------------------------
        private bool MergeDir(String sDir, BackgroundWorker BGWorker, Int32 iStepSize, Boolean bOnlyOneZipFile)
        {
            // Indexes the component archives of both trees, collects target entries that are new
            // or changed and source entries that no longer exist, writes the changed ones into new
            // zips, and lists the removed ones in FilesToDelete.dat. It returns false if a lookup
            // or removal on the source index fails or the dealer-data append throws.
            Dictionary<string, FileInZip> dictSource = new Dictionary<string, FileInZip>();
            Dictionary<string, FileInZip> dictDestination = new Dictionary<string, FileInZip>();
            // dictSource holds the old tree's entries, dictDestination the new tree's. Keys match
            // across trees when manufacturer and entry path agree, ignoring case and slash
            // direction.
            GetUpdate_DataManufacturerInfo_EXTENDED(_sUpdateFromPath, ref dictSource, sDir);
            GetUpdate_DataManufacturerInfo_EXTENDED(_sUpdateToPath, ref dictDestination, sDir);

            if (bOnlyOneZipFile)
            {
                // In single-archive mode the target's distribution entries join the candidate set;
                // the source tree's distribution is not indexed, so every such entry counts as
                // new.
                GetUpdate_DataManufacturerInfo_EXTENDED(_sUpdateToPath, ref dictDestination, "\\data\\distribution");
            }
            

            List<FileInZip> SortedListDifferences = new List<FileInZip>();
            List<FileInZip> SortedListDeleted = new List<FileInZip>();
            
            foreach (KeyValuePair<string, FileInZip> p in dictDestination)
            {
                String sKey  = p.Key.ToLower();
                FileInZip myDestFileInfo;
                if (bOnlyOneZipFile)
                {
                    // Index keys are lower case with forward slashes, so the second form is the
                    // one that can match: manufacturer "_global" plus entry
                    // "_global/bin/weltanix.exe". This file is always packed in single-archive
                    // mode, whether or not it changed.
                    if (sKey.Equals(@"_global\_global\bin\weltanix.exe") || sKey.Equals(@"_global/_global/bin/weltanix.exe"))
                    {
                        SortedListDifferences.Add(p.Value);
                        if (!dictSource.Remove(p.Key))
                        {
                            return (false);
                        }
                        continue;
                    }
                }

                // A key absent from the old tree makes the entry new, so it always goes into the
                // package.
                if (!dictSource.ContainsKey(p.Key))
                {
                    SortedListDifferences.Add(p.Value);
                }
                else
                {
                    if (!dictSource.TryGetValue(p.Key, out myDestFileInfo))
                    {
                        return (false);
                    }
                    else
                    {
                        // An entry counts as changed if CRC, zip timestamp or uncompressed size
                        // differ. Both changed and unchanged entries are removed from dictSource,
                        // so after the loop it holds only entries the new tree lacks.
                        if ((myDestFileInfo._lCrc != p.Value._lCrc) || 
                            (myDestFileInfo._lLastChangeDate != p.Value._lLastChangeDate) ||
                            (myDestFileInfo._lSize != p.Value._lSize))
                        {
                            SortedListDifferences.Add(p.Value);
                            if (!dictSource.Remove(p.Key))
                            {
                                return (false);
                            }
                        }
                        else
                        {
                            if (!dictSource.Remove(p.Key))
                            {
                                return (false);
                            }
                        }
                    }
                }
            }
            // The copy loop opens an input archive whenever the zip path changes and starts an
            // output zip whenever the manufacturer changes. The order set by
            // FileInZip.CompareZipFile therefore decides how often that happens.
            SortedListDifferences.Sort(FileInZip.CompareZipFile);

            // Whatever is left in dictSource exists only in the old tree and is later written to
            // FilesToDelete.dat.
            foreach (KeyValuePair<string, FileInZip> p in dictSource)
            {
                SortedListDeleted.Add(p.Value);
            }
            String sUpdateDestPath = _sUpdateDestPath + sDir;
            if (bOnlyOneZipFile)
            {
                // In single-archive mode the output zip goes straight into the package root
                // instead of <root><sDir>.
                sUpdateDestPath = _sUpdateDestPath;
            }
            String sUpdateDestPathAndFile = "";
            Directory.CreateDirectory(sUpdateDestPath);

            StreamWriter ComponentFile = null;
            if (!bOnlyOneZipFile)
            {
                System.Text.Encoding UTF8NoBOM = new System.Text.UTF8Encoding(false);
                // Only the multi-archive layout gets its own components.txt, rewritten from
                // scratch with one "manufacturer guid" line per output zip.
                ComponentFile = new StreamWriter(sUpdateDestPath + "\\components.txt", false, UTF8NoBOM);
            }

            String sZipFilePathPrevious = "";
            String sManu= "";
            FileStream InputZipStream = null;
            byte[] buffer = new byte[4096];
            FileStream OutputZipFile = null;
            ZipOutputStream OutputZipStream = null;
            ZipFile _FileZipInput = null;

            foreach (FileInZip MyInfo in SortedListDifferences)
            {
                // Empty names come from directory markers stored under the empty key. They are
                // asserted and never copied.
                if (MyInfo._sPath.Length == 0)
                {
                    CDHTraceEx.Assert(false);
                    continue;
                }

                if (sZipFilePathPrevious != MyInfo._sZipFile)
                {
                    if (InputZipStream != null)
                    {
                        InputZipStream.Close();
                        InputZipStream.Dispose();
                        InputZipStream = null;
                    }
                    if (_FileZipInput != null)
                    {
                        _FileZipInput.Close();
                        _FileZipInput = null;
                    }
                    InputZipStream = File.OpenRead(MyInfo._sZipFile);
                    // The input is reopened as a ZipFile so entries can be fetched by name with
                    // GetEntry.
                    _FileZipInput = new ZipFile(InputZipStream);

                    if (BGWorker != null)
                    {
                        BGWorker.ReportProgress(iStepSize, "Merging  manufacturer: " + MyInfo._sManufacturer);
                    }

                    sZipFilePathPrevious = MyInfo._sZipFile;
                    string sSmallGuid = "";

                    string sZipManu = MyInfo._sManufacturer;
                    if (bOnlyOneZipFile)
                    {
                        // Grouping by the constant "all" means the manufacturer test below is true
                        // only on the first archive, so single-archive mode produces exactly one
                        // GUID-named output zip.
                        sZipManu = "all";
                    }
                    if (sManu != sZipManu)
                    {
                        sManu = sZipManu;
                        // Each new manufacturer gets a fresh GUID file name, and the same GUID is
                        // recorded in the package's components.txt next to the manufacturer name.
                        sSmallGuid = Guid.NewGuid().ToString();
                        sUpdateDestPathAndFile = sUpdateDestPath + "\\" + sSmallGuid + ".zip";
                        if (OutputZipStream != null)
                        {
                            OutputZipStream.Close();
                            OutputZipStream.Dispose();
                            OutputZipStream = null;
                        }
                        if (OutputZipFile != null)
                        {
                            OutputZipFile.Close();
                            OutputZipFile.Dispose();
                            OutputZipFile = null;
                        }
                        // The previous output zip is closed first so its archive is complete
                        // before the next one opens.
                        OutputZipFile = new FileStream(sUpdateDestPathAndFile, FileMode.Append, FileAccess.Write, FileShare.Read);
                        OutputZipStream = new ZipOutputStream(OutputZipFile);
                        if (ComponentFile != null)
                        {
                            ComponentFile.WriteLine(sZipManu + " " + sSmallGuid);
                            ComponentFile.Flush();
                        }
                    }
                }

                ZipEntry Entry = _FileZipInput.GetEntry(MyInfo._sPath);

                if (Entry != null)
                {
                    if (bOnlyOneZipFile)
                    {
                        // This one page is rewritten in single-archive mode. setup.ini's
                        // SetupInformation/ReplaceGuid_PageControl value is Base64-decoded to
                        // UTF-8 text and split at ";", and the first two parts become the ASCII
                        // byte strings to find and to put in their place.
                        if (MyInfo._sPath.ToLower().Equals(@"_global\html\h\app.html"))
                        {
                            IniFile MyIniFile = new IniFile(_sUpdateToPath + "\\setup.ini");
                            string str = MyIniFile.IniReadValue("SetupInformation", @"ReplaceGuid_PageControl");
                            byte[] data = System.Convert.FromBase64String(str);
                            str = System.Text.Encoding.UTF8.GetString(data);
                            String[] strArray = str.Split(new[] { ";" }, StringSplitOptions.None);
                            byte[][] bytearray = new byte[2][];
                            bytearray[0] = Encoding.ASCII.GetBytes(strArray[0]);
                            bytearray[1] = Encoding.ASCII.GetBytes(strArray[1]);

                            using (Stream InputZipStream2 = _FileZipInput.GetInputStream(Entry))
                            {

                                string sName = Entry.Name;
                                if (bOnlyOneZipFile)
                                {
                                    // Single-archive entries are placed under
                                    // manufacturer\<manufacturer>\ so the one zip keeps the
                                    // per-manufacturer folders apart.
                                    sName = "manufacturer\\" + MyInfo._sManufacturer + "\\" + Entry.Name;
                                }
                                ZipEntry EntryOut = new ZipEntry(sName);
                                EntryOut.DateTime = Entry.DateTime;
                                OutputZipStream.PutNextEntry(EntryOut);
                                try
                                {
                                    // The buffer is the declared entry size plus 100 bytes, filled
                                    // by one Read call. i1 is the number of bytes that call
                                    // returned.
                                    byte[] tbuffer = new byte[Entry.Size + 100];
                                    int i1 = InputZipStream2.Read(tbuffer, 0, tbuffer.Length);

                                    // Only the first occurrence of the search bytes is replaced
                                    // (see ReplaceBytes).
                                    tbuffer = ReplaceBytes(tbuffer, bytearray[0], bytearray[1]);

                                    OutputZipStream.Write(tbuffer, 0, i1);
                                }
                                catch (Exception ex)
                                {
                                    // A failure while copying one entry is passed to the trace
                                    // assertion and the loop continues with the next entry, so the
                                    // zip may hold a partial entry.
                                    CDHTraceEx.Assert(true, ex);
                                }
                                InputZipStream2.Close();
                            }
                        }
                        else
                        {
                            using (Stream InputZipStream2 = _FileZipInput.GetInputStream(Entry))
                            {

                                string sName = Entry.Name;
                                if (bOnlyOneZipFile)
                                {
                                    if (MyInfo._sManufacturer.Length > 0)
                                    {
                                        // Entries with an empty manufacturer keep their plain name
                                        // in single-archive mode.
                                        sName = "manufacturer\\" + MyInfo._sManufacturer + "\\" + Entry.Name;
                                    }
                                    else
                                    {
                                        sName = Entry.Name;
                                    }
                                }
                                ZipEntry EntryOut = new ZipEntry(sName);
                                EntryOut.DateTime = Entry.DateTime;
                                OutputZipStream.PutNextEntry(EntryOut);
                                try
                                {
                                    Int32 iCount;
                                    do
                                    {
                                        // Copies in 4096-byte chunks until Read returns 0; the
                                        // final zero-length write adds nothing.
                                        iCount = InputZipStream2.Read(buffer, 0, buffer.Length);
                                        OutputZipStream.Write(buffer, 0, iCount);
                                    } while (iCount > 0);
                                }
                                catch (Exception ex)
                                {
                                    CDHTraceEx.Assert(true, ex);
                                }
                                InputZipStream2.Close();
                            }
                        }
                    }
                    else
                    {
                        // Multi-archive mode keeps each entry's original name, because every
                        // manufacturer has its own zip.
                        using (Stream InputZipStream2 = _FileZipInput.GetInputStream(Entry))
                        {

                            string sName = Entry.Name;
                            if (bOnlyOneZipFile)
                            {
                                if (MyInfo._sManufacturer.Length > 0)
                                {
                                    sName = "manufacturer\\" + MyInfo._sManufacturer + "\\" + Entry.Name;
                                }
                                else
                                {
                                    sName = Entry.Name;
                                }
                            }
                            ZipEntry EntryOut = new ZipEntry(sName);
                            EntryOut.DateTime = Entry.DateTime;
                            OutputZipStream.PutNextEntry(EntryOut);
                            try
                            {
                                Int32 iCount;
                                do
                                {
                                    iCount = InputZipStream2.Read(buffer, 0, buffer.Length);
                                    OutputZipStream.Write(buffer, 0, iCount);
                                } while (iCount > 0);
                            }
                            catch (Exception ex)
                            {
                                CDHTraceEx.Assert(true, ex);
                            }
                            InputZipStream2.Close();
                        }
                    }
                }
            }

            if (bOnlyOneZipFile)
            {
                // In single-archive mode, every file entry of the target's dealer-data zip is
                // appended to the same output under projects\tables\. Directory entries are
                // skipped.
                if (File.Exists(_sUpdateToPath + sDir + "\\opus_dealerdata.zip"))
                {
                    try
                    {
                        InputZipStream = File.OpenRead(_sUpdateToPath + sDir + "\\opus_dealerdata.zip");
                        ZipFile MyZipFile = new ZipFile(InputZipStream);

                        foreach (ZipEntry zipEntry in MyZipFile)
                        {
                            if (zipEntry.IsFile)
                            {
                                ZipEntry EntryOut = new ZipEntry(@"projects\tables\" + zipEntry.Name);
                                EntryOut.DateTime = zipEntry.DateTime;
                                OutputZipStream.PutNextEntry(EntryOut);
                                try
                                {
                                    Stream stream = MyZipFile.GetInputStream(zipEntry);
                                    Int32 iCount;
                                    do
                                    {
                                        iCount = stream.Read(buffer, 0, buffer.Length);
                                        OutputZipStream.Write(buffer, 0, iCount);
                                    } while (iCount > 0);
                                }
                                catch (Exception ex)
                                {
                                    CDHTraceEx.Assert(true, ex);
                                }
                            }
                        }
                        if (InputZipStream != null)
                        {
                            InputZipStream.Close();
                        }
                        InputZipStream = null;
                    }
                    catch (System.Exception )
                    {
                        if (InputZipStream != null)
                        {
                            InputZipStream.Close();
                        }
                        InputZipStream = null;
                        // A failure while opening or reading the dealer zip ends the merge with
                        // false; the output zip and components file are not closed on this path.
                        return (false);
                    }
                }
            }

            if (ComponentFile != null)
            {
                ComponentFile.Close();
            }
            // The zip stream is closed before its file stream, because closing the ZipOutputStream
            // finishes the archive and writes through to the file.
            if (OutputZipStream != null)
            {
                OutputZipStream.Close();
                OutputZipStream.Dispose();
            }
            if (OutputZipFile != null)
            {
                OutputZipFile.Close();
                OutputZipFile.Dispose();
            }
            if (InputZipStream != null)
            {
                InputZipStream.Close();
                InputZipStream.Dispose();
            }
            if (_FileZipInput != null)
            {
                _FileZipInput.Close();
            }

            // dealerdata zip from the directory
            if (!bOnlyOneZipFile)
            {
                // In multi-archive mode the dealer-data zip is copied unchanged next to the
                // manufacturer zips instead of being merged.
                if (File.Exists(_sUpdateToPath + sDir + "\\opus_dealerdata.zip"))
                {
                    File.Copy(_sUpdateToPath + sDir + "\\opus_dealerdata.zip", _sUpdateDestPath + sDir + "\\opus_dealerdata.zip");
                }
            }

            // Check for data directory
            string sCreatePath = _sUpdateDestPath + "\\data\\tools";
            if (bOnlyOneZipFile)
            {
                sCreatePath = _sUpdateDestPath;
            }
            if (!Directory.Exists(sCreatePath))
            {
                Directory.CreateDirectory(sCreatePath);
            }

            // Appends one line per removed entry in ISO-8859-15. For example, manufacturer "Acme"
            // with path "bin/old.dll" becomes manufacturer\Acme\bin\old.dll.
            StreamWriter ManuFile = new StreamWriter(sCreatePath + "\\FilesToDelete.dat", true, Encoding.GetEncoding("iso-8859-15"), 2048);
            foreach (FileInZip MyInfo in SortedListDeleted)
            {
                ManuFile.Write("manufacturer\\" + MyInfo._sManufacturer + "\\" + MyInfo._sPath.Replace('/', '\\') + "\r\n");
            }
            ManuFile.Close();

            return (true);
        }
        //-----------------------------------------------------------------------------
        // CompareFile
        //-----------------------------------------------------------------------------
        private Boolean CompareFile(String sFile, String sDir)
        {
            // Treats a file as unchanged when it exists in the source tree with the same UTC
            // last-write time and length as in the target tree; the content itself is not
            // compared. sDir is relative to both roots.
            String myFromPathAndFile = _sUpdateFromPath + "\\" + sDir + "\\" + sFile;
            String myToPathAndFile = _sUpdateToPath + "\\" + sDir + "\\" + sFile;
            if (!File.Exists(myFromPathAndFile))
            {
                return (false);
            }
            FileInfo FileInfoFrom = new FileInfo(myFromPathAndFile);
            FileInfo FileInfoTo = new FileInfo(myToPathAndFile);

            if (FileInfoFrom.LastWriteTimeUtc != FileInfoTo.LastWriteTimeUtc)
            {
                return (false);
            }
            if (FileInfoFrom.Length != FileInfoTo.Length)
            {
                return (false);
            }
            return (true);
        }
        //-----------------------------------------------------------------------------
        // CompareDir
        //-----------------------------------------------------------------------------
        private Boolean CompareDir(String sDir)
        {
            // Returns true when every folder and file under the target's sDir has a matching
            // counterpart in the source tree, checked recursively. Items that exist only in the
            // source tree are ignored.
            String CompareFromPath = _sUpdateFromPath + "\\" + sDir;
            String CompareToPath = _sUpdateToPath + "\\" + sDir;

            try
            {
                String[] sToDirectories = Directory.GetDirectories(CompareToPath);
                foreach (string sDirTo in sToDirectories)
                {
                    string sDirToName = Path.GetFileName(sDirTo);
                    if (!Directory.Exists(CompareFromPath + "\\" + sDirToName))
                    {
                        return (false);
                    }
                    if (!CompareDir(sDir + "\\" + sDirToName))
                    {
                        return (false);
                    }
                }
                string[] sToFiles = Directory.GetFiles(CompareToPath);
                foreach (string sFileTo in sToFiles)
                {
                    // directx_90c.exe is excluded from the comparison, so a difference in it alone
                    // never causes the folder to be copied.
                    if (sFileTo.EndsWith("directx_90c.exe"))
                    {
                        continue;
                    }
                    string sFileToName = Path.GetFileName(sFileTo);
                    if (!CompareFile(sFileToName, sDir))
                    {
                        return (false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is printed to the console, and the method still returns true, so
                // an unreadable folder counts as unchanged.
                Console.WriteLine(ex.Message);
            }
            return (true);
        }
        //-----------------------------------------------------------------------------
        // DirectoryCopy
        //-----------------------------------------------------------------------------
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Recursively copies a folder tree, creating the destination as needed. Files are
            // copied with overwrite off, so any name already at the destination throws
            // IOException.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                "Source directory does not exist or could not be found: "
                + sourceDirName);
            }

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // Recursion passes copySubDirs on, so with true the whole tree is copied
                    // depth-first.
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
        //-----------------------------------------------------------------------------
        // CopyAdditionalDir
        //-----------------------------------------------------------------------------
        private bool CopyAdditionalDir()
        {
            // Copies into the package only those subfolders and files of the target's additional
            // folder that CompareDir or CompareFile reports as changed. vcredist_2012 is always
            // copied.
            string sDirName;
            string[] sDirs = Directory.GetDirectories(_sUpdateToPath + "\\additional");
            foreach (string sDir in sDirs)
            {
                sDirName = Path.GetFileName(sDir);
                if ((sDirName.Equals("vcredist_2012")) || (!CompareDir(@"additional\" + sDirName)))
                {
                    DirectoryCopy(_sUpdateToPath + "\\additional\\" + sDirName, _sUpdateDestPath + "\\additional\\" + sDirName, true);
                }
            }

            string sFileName;
            string[] sFiles = Directory.GetFiles(_sUpdateToPath + "\\additional");
            foreach (string sFile in sFiles)
            {
                sFileName = Path.GetFileName(sFile);
                if (!CompareFile(sFileName, "additional"))
                {
                    // File.Copy without overwrite needs the destination additional folder to
                    // exist; it is created only when at least one subfolder was copied above.
                    File.Copy(_sUpdateToPath + "\\additional\\" + sFileName, _sUpdateDestPath + "\\additional\\" + sFileName);
                }
            }
            return (true);
        }
        //-----------------------------------------------------------------------------
        // CopyDistributionDir
        //-----------------------------------------------------------------------------
        private bool CopyDistributionDir()
        {
            // Copies the whole target distribution tree without comparing it to the source tree
            // and always returns true. A missing source folder throws.
            DirectoryCopy(_sUpdateToPath + "\\data\\distribution", _sUpdateDestPath + "\\data\\distribution", true);
            return (true);
        }
    }
}
