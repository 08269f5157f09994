/*
 * Gathers shared helpers for the application: a set of debug switches loaded from configuration
 * values, a CRC32 hash algorithm used to derive fixed directory identifiers, GUID and file-name
 * constants, and static utilities. The utilities move directory trees, build Jet OLE DB connection
 * strings, convert text encodings, read registry flags, query printer state, look up proxies and
 * get the Windows user name. Configuration reads go through one lazily created CConfigurationPaths
 * held in _pathes, which InitializePathes builds on first use. Registry flags come through a
 * native RegTools.dll export that writes a zero-terminated value into a 4096-byte buffer. The
 * directory identifiers and the web proxy are computed once and then cached in static fields.
 */
using LORDELIX.Weltanix.Base.Objects;
using LORDELIX.IO;
using LORDELIX.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Management;
using System.Net;
using System.Security.Principal;
using LORDELIX.Logging.DhTrace;

namespace LORDELIX.Weltanix.Base
{
    /// <summary>
    /// Objekt, welches Funktionen bereit stellt, die von
    /// verschiedenen Klassen und Formen verwendet werden können.
    /// </summary>
    public class Quadladug
    {
        #region Debug
        /// <summary>
        /// Starts with every switch on; configuration values apply only after Read is called on
        /// this instance.
        /// </summary>
        public static Quadladug.Debug DebugMode = new Quadladug.Debug();

        public class Debug
        {
            //indicates if directories should be read or not
            //for testing
            public void Read()
            {
                // Each switch is looked up under its own configuration key, and a key that is
                // missing or fails to read leaves the switch on.
                ReadFolder = GetSettingsValue("read_folder", true);
                ReadPlannings = GetSettingsValue("read_plannings", true);
                GenerateGrid = GetSettingsValue("generate_grid", true);

                ProjectManager = GetSettingsValue("loadprojectmanager", true);

                DataPanel_GenerateGrid_Folder = GetSettingsValue("dp_generategrid_folder", true);
                DataPanel_GenerateGrid_Planning = GetSettingsValue("dp_generategrid_planning", true);
            }

            public bool ReadFolder = true;
            public bool ReadPlannings = true;
            public bool GenerateGrid = true;

            public bool ProjectManager = true;

            public bool DataPanel_GenerateGrid_Folder = true;
            public bool DataPanel_GenerateGrid_Planning = true;

            /// <summary>
            /// Only a stored value that parses as the integer 0 changes the result, to false.
            /// Missing keys, read errors, any other number and non-numeric text all return
            /// defaultValue, so a stored 1 cannot turn a false default on.
            /// </summary>
            private bool GetSettingsValue(string regName, bool defaultValue)
            {
                bool retVal = defaultValue;
                object valPath = null;
                try
                {
                    // Any exception from the lookup, including one thrown while InitializePathes
                    // creates the CConfigurationPaths instance, is swallowed and treated like a
                    // missing key.
                    valPath = Quadladug.GetRegistryValue(regName, null);
                }
                catch { }

                if (valPath != null)
                {
                    int iVal = 0;
                    if (Int32.TryParse(valPath.ToString(), out iVal))
                    {
                        if (iVal == 0)
                        {
                            retVal = false;
                        }
                    }
                }
                return retVal;
            }
        }
        #endregion

        #region CRC32
        /// <summary>
        /// A HashAlgorithm that computes a 32-bit CRC from a 256-entry table built from the given
        /// polynomial. ComputeHash returns the four result bytes in big-endian order.
        /// </summary>
        public class CRC32 : System.Security.Cryptography.HashAlgorithm
        {
            /// <summary>
            /// The default polynomial is in bit-reversed form, which matches the right-shifting
            /// table construction and update loop below.
            /// </summary>
            public const UInt32 DefaultPolynomial = 0xedb88320;
            public const UInt32 DefaultSeed = 0xffffffff;

            UInt32 _hash;
            UInt32 _seed;
            UInt32[] _table;

            public CRC32()
            {
                _table = InitializeTable(DefaultPolynomial);
                _seed = DefaultSeed;
                Initialize();
            }

            public CRC32(UInt32 polynomial, UInt32 seed)
            {
                _table = InitializeTable(polynomial);
                _seed = seed;
                Initialize();
            }

            public override void Initialize()
            {
                // The running register starts at the seed, so with the default seed every hash
                // begins from 0xffffffff.
                _hash = _seed;
            }

            protected override void HashCore(byte[] buffer, int start, int length)
            {
                // Keeping the raw register in _hash lets the next block continue from it, so data
                // fed through several HashCore calls gives the same result as one call.
                _hash = ~CalculateHash(_table, _hash, buffer, start, length); ;
            }

            protected override byte[] HashFinal()
            {
                // The final complement happens only here. For empty input the register stays at
                // the default seed 0xffffffff, whose complement gives the bytes 00 00 00 00.
                byte[] hashBuffer = UInt32ToBigEndianBytes(~_hash);
                this.HashValue = hashBuffer;
                return hashBuffer;
            }

            public override int HashSize { get { return 32; } }

            public static UInt32 Compute(UInt32 polynomial, UInt32 seed, byte[] buffer)
            {
                // Returns the final, complemented CRC as a number rather than as bytes, and builds
                // a new table on every call. A null buffer throws when its length is read.
                return CalculateHash(InitializeTable(polynomial), seed, buffer, 0, buffer.Length);
            }

            private static UInt32[] InitializeTable(UInt32 polynomial)
            {
                // Entry i is the register after shifting byte value i through eight rounds: shift
                // right by one bit, and XOR in the polynomial whenever the bit shifted out was 1.
                // For example, entry 0 stays 0 because no bit is ever set.
                UInt32[] createTable = new UInt32[256];
                for (int i = 0; i < 256; i++)
                {
                    UInt32 entry = (UInt32)i;
                    for (int j = 0; j < 8; j++)
                    {
                        if ((entry & 1) == 1)
                        {
                            entry = (entry >> 1) ^ polynomial;
                        }
                        else
                        {
                            entry = entry >> 1;
                        }

                    }

                    createTable[i] = entry;
                }

                return createTable;
            }

            private static UInt32 CalculateHash(UInt32[] table, UInt32 seed, byte[] buffer, int start, int size)
            {
                UInt32 crc = seed;
                // start and size must lie inside buffer, or indexing throws
                // IndexOutOfRangeException.
                for (int i = start; i < start + size; i++)
                {
                    // & binds tighter than ^, so the index is buffer[i] XOR the low byte of crc,
                    // which always falls in 0..255. The register then drops its low byte and mixes
                    // in that table entry.
                    crc = (crc >> 8) ^ table[buffer[i] ^ crc & 0xff];
                }
                // The result is complemented before returning; HashCore undoes this so the stored
                // running value is not complemented.
                return ~crc;
            }

            private byte[] UInt32ToBigEndianBytes(uint x)
            {
                // Puts the most significant byte first; for example, 0x12345678 becomes 12 34 56
                // 78.
                return new byte[] {
			        (byte)((x >> 24) & 0xff),
			        (byte)((x >> 16) & 0xff),
			        (byte)((x >> 8) & 0xff),
			        (byte)(x & 0xff)
		        };
            }

            public static string CRC32OfString(string s)
            {
                byte[] msg;
                byte[] hash;
                CRC32 crc32 = new CRC32();
                // The bytes come from Encoding.Default, so the same string can hash differently
                // wherever the default encoding differs.
                msg = System.Text.Encoding.Default.GetBytes(s);
                hash = crc32.ComputeHash(msg);

                // Generating hash string
                StringBuilder sb = new StringBuilder();
                // Each byte becomes two lowercase hex digits, giving always 8 characters, such as
                // "00000000" for an empty string.
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }

                return sb.ToString();
            }
        }
        #endregion

        #region Constants

        #region Colors

        public static readonly Color COLOR_PLANNING_OPEN = Color.FromArgb(255, 255, 134);
        public static readonly Color COLOR_PLANNING_PROPERTY_INHERIT = Color.FromArgb(148, 203, 88);
        public static readonly Color COLOR_PLANNING_SELECTED = Color.FromArgb(254, 222, 154);
        public static readonly Color COLOR_PLANNING_PROPERTY_ERROR = Color.FromArgb(255, 248, 69);
        #endregion

        //Datenbank
        private const string _STRING_CONNECTION = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";

        public const string GUID_DEFAULT_CHANGED = "default.ui";

        /// <summary>
        /// Die GUID des Ordners
        /// </summary>
        public const string CATEGORY_DIRECTORYNAME = "d1a0f884-8f7f-44df-9d20-cdcf466d367f";

        #region Columns 

        /// <summary>
        /// Die GUID der Spalte
        /// Das Bild 
        /// </summary>
        public const string COLUMN_IMAGE = "fc29985c-8bcc-4888-90a7-0d5d73c8ca5b";
        /// <summary>
        /// Die GUID der Spalte
        /// Die Planungsgruid
        /// </summary>
        public const string COLUMN_PLANNING_GUID = "16829c06-264f-4e24-9f3c-8b3d7e9552fb";
        /// <summary>
        /// Die GUID der Spalte
        /// Pfad
        /// </summary>
        public const string COLUMN_DIRECTORYPATH = "0c059223-e09a-4452-8eb8-756375e388e0";
        /// <summary>
        /// Die GUID der Spalte
        /// Pfad virtuel
        /// </summary>
        public const string COLUMN_DIRECTORYPATH_VIRTUAL = "0DE19199-DDD0-40bd-9592-F3E893DDFFF7";
        #endregion

        #region Properties 

        /// <summary>
        /// Die GUID des Planungsprperty 
        /// Erstellungsdatum
        /// </summary>
        public const string PROPERTY_GENERATED_ONDATE = "2672d5f9-c44a-41ea-9c88-052414f6232c";
        /// <summary>
        /// Die GUID des Planungsprperty 
        /// Kunde
        /// </summary>
        public const string PROPERTY_CONTACT = "f9b7fd22-0837-42e8-87bc-63764d2afc76";
        /// <summary>
        /// Die GUID des Planungsprperty 
        /// Änderungsdatum
        /// </summary>
        public const string PROPERTY_CHANGED_ONDATE = "b0e66a86-100a-4772-84b3-21e554561fce";

        public const string PROPERTY_DELIVERY_DATE_PLANNED = "23a064ea-654c-4650-aa5b-8f7b93d09199";
        
        /// <summary>
        /// Die GUID des Planungsprperty 
        /// Projektnummer
        /// </summary>
        public const string PROPERTY_PLANNINGNUMBER = "c2cc3912-9a83-47f1-addd-50cc7ec09341";
        /// <summary>
        /// Die GUID des Planungsprperty 
        /// Projektnummer
        /// </summary>
        public const string PROPERTY_PLANNINGNUMBER_OLD = "bb64b7bd-6042-4db2-b787-436de041eb72";
        /// <summary>
        /// Die GUID des Planungsprperty 
        /// Projektkürzel
        /// </summary>
        public const string PROPERTY_SHORTNAME = "2a15a75d-ba36-42ac-87e9-7d55e091c0a3";
        public const string PROPERTY_USER_DEFINED_FIELD_1 = "3c3e933e-10ae-4965-8e45-e3dc141de76e";
        public const string PROPERTY_USER_DEFINED_FIELD_2 = "79ed3519-0581-4d6f-8474-974b622ca834";
        public const string PROPERTY_USER_DEFINED_FIELD_3 = "cf225285-273c-48c9-a6f5-d8df9b37adea";
        public const string PROPERTY_USER_DEFINED_FIELD_4 = "61cdcc6a-7f55-48a0-856f-1d394c89cac1";
        #endregion

        #region Misc

        public const string FILE_EXTENSION_PLANNINGX = ".dhpx";
        public const string FILE_EXTENSION_PLANNING = ".dhp";
        public const string FILE_EXTENSION_IMAGE = ".jpg";
        public const string GUID_PROJECTMANAGER = "6b713d49-cf99-49fe-bbcb-f9a3c82029d5";

        public const string NAME_FILE_FOLDERINFO = "folderInfo.xml";
        public const string NAME_FILE_INDEX = "index.idx";

        //value for picture preview
        public const int PICPREVIEW_WIDTH_MIN = 7;
        public const int PICPREVIEW_WIDTH_MAX = 240;
        #endregion

        #endregion

        /// <summary>
        /// Undefined uses -1 so that it stays outside the range 0..2 used by the real views.
        /// </summary>
        public enum Views : int
        {
            Undefined = -1,
            List = 0,
            ListAndPictures = 1,
            Pictures = 2
        }

        /// <summary>
        /// Binds to the GetOrSetStringValueC2 export of RegTools.dll with the cdecl convention. The
        /// DLL is loaded on the first call, so a missing DLL only fails then, with
        /// DllNotFoundException.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("RegTools.dll", EntryPoint = "GetOrSetStringValueC2", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
#pragma warning disable RCS1163 // Unused parameter.
        private static extern string GetOrSetStringC2(int HKEY_MODE_E, string hklm, string key, string value, bool getOrSet, byte[] RetArray);
#pragma warning restore RCS1163 // Unused parameter.

        /// <summary>
        /// Every caller in this class passes 0 as the first argument and false for getOrSet. Each
        /// one ignores the returned string and reads the value from the zero-terminated bytes
        /// written into RetArray.
        /// </summary>
        private static string GetOrSetString(int HKEY_MODE_E, string hklm, string key, string value, bool getOrSet, byte[] RetArray)
        {
            return GetOrSetStringC2(HKEY_MODE_E, hklm, key, value, getOrSet, RetArray);
        }
        #region Variables
        /// <summary>
        /// These fields stay null until the matching property is first read, and then hold the
        /// computed identifier.
        /// </summary>
        private static string _GUID_DIRECTORY_ALL = null;
        private static string _GUID_DIRECTORY_DELETED_ALL = null;
        private static string _GUID_DIRECTORY_TEMP = null;
        private static string _GUID_DIRECTORY_WASTE = null;
        private static string _GUID_DIRECTORY_WASTE_SUPER = null;
        /// <summary>
        /// Starts as the bytes of the embedded index resource; the DATABASEFILE setter can replace
        /// them.
        /// </summary>
        private static byte[] _databaseFile = Weltanix.Properties.Resource.index;
        private static int _LockHours_Remove = 4;
        #endregion

        #region Properties
        public static string GUID_DIRECTORY_ALL
        {
            get
            {
                // The identifier is the CRC32 hex string of a fixed GUID text, so it is eight
                // lowercase hex digits, computed once and then cached.
                if (_GUID_DIRECTORY_ALL == null)
                {
                    _GUID_DIRECTORY_ALL = Quadladug.CRC32.CRC32OfString("d0770ef3-a1fe-402d-a53b-20f424e0769b");
                }
                return _GUID_DIRECTORY_ALL;
            }
        }
        public static string GUID_DIRECTORY_DELETED_ALL
        {
            get
            {
                if (_GUID_DIRECTORY_DELETED_ALL == null)
                {
                    // Built from GUID_DIRECTORY_ALL with a "d_" prefix, so it is 10 characters
                    // long, and reading it also fills that other cache.
                    _GUID_DIRECTORY_DELETED_ALL = "d_" + GUID_DIRECTORY_ALL;
                }
                return _GUID_DIRECTORY_DELETED_ALL;
            }
        }
        public static string GUID_DIRECTORY_TEMP
        {
            get
            {
                if(_GUID_DIRECTORY_TEMP == null)
                {
                    _GUID_DIRECTORY_TEMP = Quadladug.CRC32.CRC32OfString("4E3B316E-9968-4f36-BA6F-C0AC80306D42");
                }
                return _GUID_DIRECTORY_TEMP;
            }
        }
        public static string GUID_DIRECTORY_WASTE 
        { 
            get 
            { 
                if(_GUID_DIRECTORY_WASTE == null)
                {
                    _GUID_DIRECTORY_WASTE = Quadladug.CRC32.CRC32OfString("4a533053-9582-4375-ab84-60a2964f55c0");
                }
                return _GUID_DIRECTORY_WASTE;
            } 
        }
        public static string GUID_DIRECTORY_WASTE_SUPER 
        { 
            get
            {
                if(string.IsNullOrEmpty(_GUID_DIRECTORY_WASTE_SUPER))
                {
                    _GUID_DIRECTORY_WASTE_SUPER = Quadladug.CRC32.CRC32OfString("907d45fa-86e3-4105-b8fa-da00c0297908");
                }
                return _GUID_DIRECTORY_WASTE_SUPER;
            } 
        }

        public static byte[] DATABASEFILE
        {
            get { return Quadladug._databaseFile; }
            set { Quadladug._databaseFile = value; }
        }
        #endregion

        /// <summary>
        /// Merges source into destination. Files are moved one by one, subdirectories that already
        /// exist in destination are merged by recursion, and the rest are moved whole. Source is
        /// deleted last, after all its contents have been moved out.
        /// </summary>
        public static void Move_Directory(string source, string destination)
        {
            foreach (string file in LORDELIX.IO.Directory.GetFiles(source))
            {
                // The target is destination, then a separator, then the file name; for example,
                // C:\a\x.txt moved into C:\b becomes C:\b\x.txt.
                LORDELIX.IO.File.Move(file, Quadladug.MakeString(destination, LORDELIX.IO.Path.DirectorySeparatorChar, IO.Path.GetFileName(file)));
            }
            foreach (string dir in LORDELIX.IO.Directory.GetDirectories(source))
            {
                if (LORDELIX.IO.Directory.Exists(Quadladug.MakeString(destination, LORDELIX.IO.Path.DirectorySeparatorChar, IO.Path.GetFileName(dir))))
                {
                    Base.Quadladug.Move_Directory(dir, Quadladug.MakeString(destination, LORDELIX.IO.Path.DirectorySeparatorChar, IO.Path.GetFileName(dir)));
                }
                else
                {
                    LORDELIX.IO.Directory.Move(dir, Quadladug.MakeString(destination, LORDELIX.IO.Path.DirectorySeparatorChar, IO.Path.GetFileName(dir)));
                }
            }
            //für alle das verzeichnis löschen
            LORDELIX.IO.Directory.Delete(source);
        }

        public static string MakeString(params object[] parts)
        {
            return IO.Core.MakeString(parts);
        }

        /// <summary>
        /// returns a database connectionstring
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string MakeConnectionString(string path, bool useShortPath, out string sFilename)
        {
            // sFilename is set up front so the out parameter always has a value, whichever branch
            // runs.
            sFilename = "";
            bool validformat = false;
            string ext = null;
            try
            {
                // Any path that yields an extension is treated as the database file itself. If
                // GetExtension throws on an invalid path, or finds no extension, the path goes to
                // the folder branch.
                ext = System.IO.Path.GetExtension(path);
                validformat = !string.IsNullOrEmpty(ext);
            }
            catch
            {
            }
            if (validformat)
            {
                // For example, C:\data\plan.mdb gives the provider prefix followed directly by
                // that path, or by whatever IO.Path.GetShortPath returns for it when useShortPath
                // is set.
                sFilename = useShortPath ? IO.Path.GetShortPath(path) : path;
                return MakeString(_STRING_CONNECTION, sFilename);
            }

            // A path without an extension is taken as a folder, so C:\data becomes
            // C:\data\index.idx, with a separator added only if AppendPathSeperatorIfNeeded finds
            // none.
            string temp = MakeString(path.AppendPathSeperatorIfNeeded(), NAME_FILE_INDEX);
            sFilename = useShortPath ? IO.Path.GetShortPath(temp) : temp;
            return IO.Core.MakeString(_STRING_CONNECTION, sFilename);
        }
        /// <summary>
        /// returns a database connectionstring
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string MakeConnectionString(string path, bool useShortPath)
        {
            string sFilename = "";
            // Returns the same connection string and discards the resolved file name.
            return MakeConnectionString(path, useShortPath, out sFilename);
        }

        public static int LockHours_Remove
        {
            get
            {
                return _LockHours_Remove;
            }
            set
            {
                _LockHours_Remove = value;
            }
        }

        /// <summary>
        /// Entfernt die BDS-Überreste aus URI's
        /// und wandelt falsch encodierte unicode Zeichen um.
        /// (Entweder in der URI oder im Planungstitel
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string UTF_And_URL_From(string input)
        {
            // NCR2String runs first and UrlDecode second, so anything that URL decoding produces
            // is not passed through NCR2String again.
            string nonNCRstring = LORDELIX.Texts.Encoding.CNCRConverter.NCR2String(input);
            nonNCRstring = System.Web.HttpUtility.UrlDecode(nonNCRstring);
            return nonNCRstring;
        }

        public static string GetBase64String(string text)
        {
            // Round-trips with GetStringFromBase64 through UTF-8, so non-ASCII characters survive;
            // for example, "ab" gives "YWI=".
            byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(text);
            return System.Convert.ToBase64String(encbuff);
        }
        public static string GetStringFromBase64(string base64String)
        {
            // Throws FormatException when base64String is not valid Base64.
            byte[] decbuff = System.Convert.FromBase64String(base64String);
            return System.Text.Encoding.UTF8.GetString(decbuff);
        }

        /// <summary>
        /// Returns true only when the stored value converts to the integer 1. A missing or
        /// unreadable value, "0", or text that Convert.ToInt32 rejects, such as "", all give false.
        /// Exceptions from the key lookup are logged and treated as no value.
        /// </summary>
        public static bool GetDeveloperStatus()
        {
            string DeveloperStatus;
            bool DeveloperMode = false;

            try
            {
                DeveloperStatus = GetDeveloperStatusKey();
            }
            catch (Exception)
            {
                LORDELIX.Logging.DhTrace.Logger.Send("Dev status couldn't be determined");
                DeveloperStatus = null;
            }

            if (DeveloperStatus != null)
                try
                {
                    if (Convert.ToInt32(DeveloperStatus) == 1)
                        DeveloperMode = true;
                }
                catch
                {
                    DeveloperMode = false;
                }

            return DeveloperMode;
        }

        private static string GetDeveloperStatusKey()
        {
            string teststring = "0";

            #region Registry
            Byte[] RetArray = new Byte[4096];
            // The folder under HKEY_LOCAL_MACHINE comes from the _regfolder_ configuration value.
            string hklmQP = CConfigurationPaths._GetValue("_regfolder_");
            // Registry.GetValue returns the default "0" when the value is missing, but null when
            // the key itself is missing. In that case the Equals call throws, and
            // GetDeveloperStatus catches the exception.
            string testReg3 = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\" + hklmQP, "DeveloperStatus", "0");
            Console.WriteLine(testReg3);
            // The managed read acts as a gate: "0" is returned without calling into RegTools.dll,
            // and any other value is replaced by what the native call reports.
            if (testReg3.Equals("0"))
            {
                //kein Interner Mitarbeiter
            }
            else
            {
                GetOrSetString(0, hklmQP, "DeveloperStatus", "0", false, RetArray);
                // Counts bytes up to the first zero. If none of the 4096 bytes is zero, the loop
                // runs past the end and throws IndexOutOfRangeException.
                int i = 0;
                while (RetArray[i] != 0) i++;
                teststring = System.Text.Encoding.Default.GetString(RetArray, 0, i);
                //interner Mitarbeiter garantiert
            }
            #endregion

            return teststring;
        }

        /// <summary>
        /// Returns true with the stored URL whenever the native read yields something other than
        /// "-1", the default passed to it. A result of "-1" gives false and an empty URL.
        /// </summary>
        public static bool GetFurnViewUrl(out string URL)
        {
            string teststring = "";

            try
            {
                #region Registry
                Byte[] RetArray = new Byte[4096];
                string hklmQP = CConfigurationPaths._GetValue("_regfolder_");
                GetOrSetString(0, hklmQP, "FurnViewURL", "-1", false, RetArray);
                int i = 0;
                while (RetArray[i] != 0) i++;
                teststring = System.Text.Encoding.Default.GetString(RetArray, 0, i);
                #endregion
            }
            catch (Exception)
            {
                LORDELIX.Logging.DhTrace.Logger.Send("URL couldn't be determined");
            }
            if (teststring != null && teststring != "-1")
            {
                URL = teststring;
                return true;
            }
            URL = "";
            return false;
        }

        /// <summary>
        /// Returns true only when RegTools.dll exists under the manufacturer path and the native
        /// read returns exactly "1". A missing DLL, any read error, or a failure to get the
        /// configuration values gives false.
        /// </summary>
        public static bool IsManufacturerInternal()
        {
            bool managerStatus = false;
            string testValue = string.Empty;

            try
            {
                // use the registry set from the regtool - dll
                string hklmQP = CConfigurationPaths._GetValue("_regfolder_");
                string furShtPath = CConfigurationPaths._GetValue("pathManufacturer");

                // For example, a pathManufacturer of C:\M gives
                // C:\M\_global\_global\bin\RegTools.dll, with a separator added only if the path
                // lacks one.
                string regToolDLL = string.Format("{0}_global{1}_global{1}bin{1}RegTools.dll", furShtPath.AppendPathSeperatorIfNeeded(), LORDELIX.IO.Path.DirectorySeparatorChar);

                try
                {
                    //if the file exists then continue,otherwise return "false"
                    if (LORDELIX.IO.File.Exists(regToolDLL))
                    {
                        // This managed read is only written to the console; the decision rests on
                        // the native value read below.
                        string testReg3 = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\" + hklmQP, "ManufacturerInternal", "0");
                        Console.WriteLine(testReg3);

                        Byte[] RetArray = new Byte[4096];
                        GetOrSetString(0, hklmQP, "ManufacturerInternal", "0", false, RetArray);
                        int i = 0;
                        while (RetArray[i] != 0) i++;
                        testValue = System.Text.Encoding.Default.GetString(RetArray, 0, i);
                    }
                }
                catch (Exception)
                {

                    testValue = "0";
                }


                if (testValue == "1")
                {
                    managerStatus = true;
                }
            }
            catch
            {
                managerStatus = false;
            }

            return managerStatus;
        }
        public static string GetRegistryValue(string key)
        {
            // Reads the key through the shared CConfigurationPaths instance, creating that
            // instance on first use.
            InitializePathes();
            return _pathes.GetValue(key);
        }
        
        public static string GetRegistryValue(string key, string defaultValue)
        {
            InitializePathes();
            return _pathes.GetValue(key, defaultValue);
        }
        
        /// <summary>
        /// Shared by every configuration read in this class, and stays null until InitializePathes
        /// runs.
        /// </summary>
        private static CConfigurationPaths _pathes = null;
        public static void InitializePathes()
        {
            if (_pathes == null)
            {
                // The installation root is the parent of the folder holding the executing
                // assembly's first module; for example, a module at C:\App\bin\x.dll gives C:\App.
                // The instance is created once, and later calls keep it.
                System.Reflection.Module[] mod = System.Reflection.Assembly.GetExecutingAssembly().GetModules();
                System.IO.DirectoryInfo instDir = new System.IO.DirectoryInfo(LORDELIX.IO.Path.GetDirectoryName(mod[0].FullyQualifiedName));
                _pathes = new CConfigurationPaths(instDir.Parent.FullName);
            }
        }

        /// <summary>
        /// gets the weltanix bin path
        /// </summary>
        /// <returns></returns>
        public static string GetWeltanixBinPath()
        {
            InitializePathes();

            string PathApplication = _pathes.GetValue("PathApplication");
            // For example, a PathApplication of C:\App gives
            // C:\App\manufacturer\_global\_global\bin. A trailing separator on PathApplication is
            // not removed.
            string MainProgram = string.Format("{0}{1}manufacturer{1}_global{1}_global{1}bin", PathApplication, System.IO.Path.DirectorySeparatorChar);
            return MainProgram;
        }
        
        public static string GetIP()
        {
            string TRACKING_STRING_LOCAL_TEST = System.Net.Dns.GetHostName();
            System.Net.IPHostEntry localMachineInfo = System.Net.Dns.GetHostByName(TRACKING_STRING_LOCAL_TEST);

            // Returns the first address the resolver lists for the local host name, whichever
            // address family that is, or null when there is none.
            if (localMachineInfo != null && localMachineInfo.AddressList != null && localMachineInfo.AddressList.Length > 0)
                return localMachineInfo.AddressList[0].ToString();
            else return null;
        }

        /// <summary>
        /// Starts at 1 so the members line up with the Win32_Printer ExtendedPrinterStatus values.
        /// </summary>
        private enum PrinterState { Other = 1, Unknown, Idle, Printing, WarmingUp, StoppedPrinting, Offline, Paused, Error, Busy, NotAvailable, Waiting, Processing, Initialization, PowerSave, PendingDeletion, IOActive, ManualFeed };
        
        static PrinterState GetPrinterState(string printerName)
        {
            PrinterState prints = PrinterState.Error;
            if (string.IsNullOrEmpty(printerName))
            {
                return prints;
            }
            // Backslashes and single quotes are escaped for the WQL string literal; for example,
            // \\srv\P1 becomes \\\\srv\\P1. The LIKE pattern with a leading % matches any printer
            // name that ends in printerName.
            string escapedName = printerName.Replace("\\", "\\\\").Replace("'", "\\'");
            string scope = string.Format("SELECT * from Win32_Printer WHERE Name Like '%{0}'", escapedName);
            try
            {
                ManagementObjectSearcher coll = new ManagementObjectSearcher(scope);
                ManagementObjectCollection printers = coll.Get();

                // When several printers match, the status of the last one wins; with no match the
                // result stays Error.
                foreach (ManagementObject queryObj in printers)
                {
                    try
                    {
                        // ExtendedPrinterStatus is cast straight to PrinterState, so a number
                        // outside 1..18 yields an unnamed value, while a status that cannot be
                        // converted gives Unknown.
                        prints = (PrinterState)Convert.ToInt32(queryObj["ExtendedPrinterStatus"]);
                    }
                    catch
                    {
                        prints = PrinterState.Unknown;
                    }
                }
            
                coll.Dispose();
                printers.Dispose();
            }
            catch
            {
                // Any exception from building, running or disposing the query gives Error.
                prints = PrinterState.Error;
            }
            return prints;
        }

        public static bool IsPrinterOnline(string printerName)
        {
            if(string.IsNullOrEmpty(printerName))
            {
                return false;
            }

            PrinterState state = GetPrinterState(printerName);
            
            bool onlineOfflineDeterminable = true;
            // Only Offline, Error and NotAvailable count as not online. Every other state,
            // including Unknown, Paused and values outside the enum, returns true. A name that
            // matches no printer stays Error, so it returns false.
            switch (state)
            {
                //do not process if printer state is offline or error or Notavalable
                case PrinterState.Offline:
                case PrinterState.Error:
                case PrinterState.NotAvailable:
                    onlineOfflineDeterminable = false;
                    break;
                default:
                    onlineOfflineDeterminable = true;
                    break;
            }

            return onlineOfflineDeterminable;
        }

        /// <summary>
        /// Returns the <see cref="WebProxy"/> or null, if URI is empty.
        /// </summary>
        /// <returns></returns>
        public static WebProxy GetWebProxy()
        {
            // The first call fixes the result for the process: once _webProxyCreated is set, even
            // a null proxy is returned without looking again.
            if (_webProxyCreated)
            {
                return _webProxy;
            }
            _webProxy = null;
            // The flag is set before the lookup, so if ProxyGenerator throws, later calls return
            // null instead of retrying.
            _webProxyCreated = true;
            
            string manProjPath = CConfigurationPaths._GetValue("PathProject", null);

            // No proxy is built when PathProject is unset or names a folder that does not exist.
            if (string.IsNullOrEmpty(manProjPath) || !LORDELIX.IO.Directory.Exists(manProjPath))
            {
                return _webProxy;
            }

            Net.ProxyGenerator proxy = new Net.ProxyGenerator(manProjPath);
            _webProxy = proxy.GetWebProxy();
            return _webProxy;
        }

        private static bool _webProxyCreated = false;
        private static WebProxy _webProxy = null;

        public static bool TryGetSystemProxyUri(out Uri uri)
        {
            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
            Uri testUri = systemProxy.GetProxy(new Uri(@"http://www.google.com"));
            if (testUri.Host.Equals("www.google.com"))
            {
                uri = null;
                return false;
            }
            uri = testUri;
            return true;
        }

        public static bool TryGetProxyUri(out Uri uri)
        {
            // The configured proxy from GetWebProxy is tried first; when it is null or bypasses
            // the test address, the system proxy decides.
            IWebProxy proxy = GetWebProxy();
            if (proxy == null)
            {
                return TryGetSystemProxyUri(out uri);
            }

            Uri testUri = proxy.GetProxy(new Uri(@"http://www.google.com"));
            if (testUri.Host.Equals("www.google.com"))
            {
                return TryGetSystemProxyUri(out uri);
            }
            uri = testUri;
            return true;
        }

        //returns the windows user name
        public static string GetUserName()
        {
            string accountName = null;

            WindowsIdentity user = WindowsIdentity.GetCurrent();
            if (user == null)
            {
                //not a windows user
                return accountName;
            }

            SecurityIdentifier userSid = new SecurityIdentifier(user.User.Value);
            // Translating the SID to an NTAccount can throw IdentityNotMappedException, which is
            // not caught here.
            NTAccount account = (NTAccount)userSid.Translate(typeof(NTAccount));

            //get individual parts of the account name
            accountName = account.Value;
            int location = accountName.IndexOf(System.IO.Path.DirectorySeparatorChar);

            //get the user name only
            try
            {
                if (location != -1)
                {
                    accountName = accountName.Substring(location + 1);
                }
            }
            catch { }

            return accountName;
        }

    }
}
