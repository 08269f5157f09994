/*
 * Holds the shared codes of the Nucleus layer as enums: component types and states, licenses,
 * jobs, errors, request kinds, print kinds, current actions, service directories and disc
 * publisher results, plus fixed text keys. Most nested structs pair an enum with static lookups
 * that walk Enum.GetValues and return the first member whose name or number matches. When nothing
 * matches, the lookup returns a fixed default, so an unknown name or number never throws there.
 * Only the current-action helpers do more, turning an action name into display text. The class
 * also wraps modal MessageBox calls and formats the current time as text, and no member keeps
 * state between calls.
 */
using System;
using System.Windows.Forms;

namespace LORDELIX.Opus.Nucleus
{
    /// <summary>
    /// Sealed, and holds only nested types and static members; nothing reads or writes instance
    /// data, so callers reach everything as Core.Something without creating an object.
    /// </summary>
    public sealed class Core
    {
        //----------------------------------------------------------
        public struct ComponentTypes
        { 
            //----------
            public enum Type
            { Standard = 1, Logic = 2, Individual = 3, DistributionStrang = 4, DistributionVersion = 5, Distribution = 6, CustomerComponent = 7, VirtualSvnComponent = 8,
              Type_Component_All = 9, Type_Component_Manufacturer = 10, Type_Component_Manufacturer_System = 11, Type_Component_Manufacturer_Additional = 12,
              Type_Component_Manufacturer_Additional_Customer = 13, Type_Component_Manufacturer_Data = 14, Type_Component_Manufacturer_Data_SemiGlobal = 15,
              Type_Component_Manufacturer_Weltanix = 16, Type_Component_Manufacturer_UserInerface = 17 };
            //----------
            
            public static Type GetType( string typeName )
            {
                // Names are compared with ==, which is ordinal and case-sensitive. "Logic" gives
                // Logic, but "logic", null or an unknown name give Standard. That is the same
                // result as the name "Standard", so a caller can't tell a miss from a real
                // Standard.
                Type tReturn = Type.Standard;

                // Enum.GetValues builds a new array on each call and yields members in ascending
                // numeric order; since every number here differs, the first match is the only
                // match.
                foreach( Type tType in Enum.GetValues( typeof( Type )))
                {
                    if( tType.ToString() == typeName )
                    {
                        tReturn = tType;
                        break;
                    }
                }

                return tReturn;
            }
            //----------

            public static Type GetType( int type )
            {
                // A number without a member, for example 0 or 18, also gives Standard.
                Type tReturn = Type.Standard;

                foreach( Type tType in Enum.GetValues( typeof( Type )))
                {
                    // The member's number is compared after a cast, so 10 gives
                    // Type_Component_Manufacturer and 17 gives
                    // Type_Component_Manufacturer_UserInerface.
                    if( (int)tType == type )
                    {
                        tReturn = tType;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
        }
        //----------------------------------------------------------
        public struct ComponentState
        { 
            //----------
            public enum State
            { ErrorNoFile = 0, FileUploaded = 1 };
            //----------
            
            public static State GetState( string state )
            {
                // ErrorNoFile is both the member for 0 and the fallback, so an unrecognised or
                // null state string reads as a missing file rather than failing.
                State tReturn = State.ErrorNoFile;

                foreach( State tState in Enum.GetValues( typeof( State )))
                {
                    if( tState.ToString() == state )
                    {
                        tReturn = tState;
                        break;
                    }
                }
                return tReturn;
            }
            //----------
            
            public static State GetState( int state )
            {
                // For example 1 gives FileUploaded, while 0, -1 or 2 all give ErrorNoFile.
                State tReturn = State.ErrorNoFile;

                foreach( State tState in Enum.GetValues( typeof( State )))
                {
                    if( (int)tState == state )
                    {
                        tReturn = tState;
                        break;
                    }
                }
                return tReturn;
            }

            //----------
        }
        //----------------------------------------------------------
        public struct Licenses
        { 
            //----------
            public enum License
            { CustomerStandard = 0, InternalComplete = 1, InternalWithoutPrices = 2, WeltanixEvaluation = 3, CustomerHome = 4 };
            //----------
            
            public static License GetLicense(string license)
            {
                // Unknown, null or differently cased names fall back to CustomerStandard, which
                // WithoutPrices treats as a license that shows prices.
                License tReturn = License.CustomerStandard;

                foreach (License tState in Enum.GetValues(typeof(License)))
                {
                    if (tState.ToString() == license)
                    {
                        tReturn = tState;
                        break;
                    }
                }
                return tReturn;
            }
            //----------
            
            public static License GetLicense(int license)
            {
                // Numbers 0 to 4 map one-to-one to members; 5 or -1 give CustomerStandard, the
                // member for 0.
                License tReturn = License.CustomerStandard;

                foreach (License tState in Enum.GetValues(typeof(License)))
                {
                    if ((int)tState == license)
                    {
                        tReturn = tState;
                        break;
                    }
                }
                return tReturn;
            }
            //----------
            
            public static bool WithoutPrices(License license)
            {
                
                // Three of the five licenses report true. CustomerStandard and InternalComplete
                // give false, and so does a number outside the enum cast to License, since it
                // equals none of the three.
                if( (license == License.CustomerHome) || (license == License.InternalWithoutPrices)||(license == License.WeltanixEvaluation))
                    return true;
                else
                    return false;
            }
            //----------
        }
        //----------------------------------------------------------
        public struct JobTypes
        { 
            //----------
            public enum Type
            { Compile = 1, Burn = 2, Print = 3 };
            //----------
            
            public static Type GetState( string type )
            {
                // Though named GetState, this returns a JobTypes.Type. An unknown or null name
                // gives Compile, the member with number 1.
                Type tReturn = Type.Compile;

                foreach( Type tState in Enum.GetValues( typeof( Type )))
                {
                    if( tState.ToString() == type )
                    {
                        tReturn = tState;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
            
            public static Type GetState( int type )
            {
                // There is no member 0, so 0, like 4 or any higher number, gives Compile.
                Type tReturn = Type.Compile;

                foreach( Type tState in Enum.GetValues( typeof( Type )))
                {
                    if( (int)tState == type )
                    {
                        tReturn = tState;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
        }
        //----------------------------------------------------------
        public struct Error
        {
            //----------
            public enum Codes
            { 
              /// <summary>
              /// The codes run from 0 to 10 without gaps; UnknownError at 0 is also what
              /// GetErrorCode returns for a name it can't match.
              /// </summary>
              UnknownError = 0, 
              ConnectingToPipe = 1, 
              DataInDatabaseChanged = 2, 
              NoParentVersionFound = 3, 
              LogOnError = 4, 
              ServerShutDown = 5, 
              IllegalAction = 6, 
              MethodNotImplemented = 7,
              ParameterError = 8,
              AccessDenied = 9,
              InsufficiendData = 10
             };
            //----------
            
            public static Codes GetErrorCode( string error )
            {
                // Only a name lookup exists for these codes. "AccessDenied" gives AccessDenied,
                // while "accessdenied" or null give UnknownError.
                Codes tReturn = Codes.UnknownError;

                foreach( Codes tState in Enum.GetValues( typeof( Codes )))
                {
                    if( tState.ToString() == error )
                    {
                        tReturn = tState;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
        }
        //----------------------------------------------------------
        public struct Request
        {
            /// <summary>
            /// Numbers run from 0 to 121 without gaps, and _None at 0 is the lookup fallback. Some
            /// names, such as Check and Request, also exist in the Type enum below, and Check has a
            /// different number there, so the same text maps differently depending on which lookup
            /// is called.
            /// </summary>
            public enum MainType
            {
                _None = 0,
                Adm = 1,
                AutomaticTicket = 2,
                User = 3,
                Language = 4,
                Organization = 5,
                Burn = 6,
                Compile = 7,
                Country = 8,
                Configuration = 9,
                Currency = 10,
                CustomerDistributionStrang = 11,
                CustomerDelivery = 12,
                CustomerFile = 13,
                DistributionComponent = 14,
                DealerDownload = 15,
                DHEditor = 16,
                DistributionDelivery = 17,
                Distributionsstrang = 18,
                Distributionversion = 19,
                DistributionBurnUser = 20,
                DistributionCompileUser = 21,
                DistributionVersionComponent = 22,
                DistributionVersionDescription = 23,
                DistributionStrangComponent = 24,
                DistributionVersionStrang = 25,
                DistributionFix = 26,
                Prices = 27,
                Text = 28,
                TextType = 29,
                Tickets = 30,
                AutoTicketSettings = 31,
                ContactType = 32,
                Components = 33,
                ComponentTypes = 34,
                Groups = 35,
                GroupRights = 36,
                System = 37,
                Delivery = 38,
                Association = 39,
                Manufacturer = 40,
                ManufacturerAdmins = 41,
                ManufacturerVerband = 42,
                StoredProcedures = 43,
                SQLDirect = 44,
                Versionsstrang = 45,
                Version = 46,
                VersionFree = 47,
                VersionComponent = 48,
                VersionIComponent = 49,
                VersionDescription = 50,
                OrganizationTexts = 51,
                VersionUnFree = 52,
                UserRights = 53,
                Kick = 54,
                ServerExplorer = 55,
                fBurnSelect = 56,
                fLogin = 57,
                fChangeOwnData = 58,
                fCompile = 59,
                fCountry = 60,
                fContactTypes = 61,
                fGroups = 62,
                fManufacturer = 63,
                fAssociation = 64,
                fContact = 65,
                fDownload = 66,
                fManufacturer_Delivery = 67,
                fManufacturer_Configurations = 68,
                fManufacturer_Associations = 69,
                fManufacturer_Country = 70,
                fDelivery = 71,
                fDeliveryDetails = 72,
                fRights = 73,
                fComponents = 74,
                fVersionsmanagement = 75,
                fDistributionmanagement = 76,
                fPrices = 77,
                fTicketSettings = 78,
                fImport = 79,
                fPrintLetter = 80,
                Print = 81,
                fPrintContract_Payment=82,
                Weltanix_Texts = 83,
                Universal = 84,
                WeltanixUpater_ByPass       = 85,
                GetWeltaNixUpdate           = 86,
                GetWeltanixLicenseFile = 87,
                WoProTimer = 88,
                FPUpdater = 89,
                DeliveryTimeConfiguration = 90,
                CustomerAttributeConfiguration = 91,
                GetOpusDealerInfoFile = 92,
                GetOpusDVersionFile = 93,
                GetManufacturerDependencyFile = 94,
                GetSimpleList		=95,
                SetGeolocation      =96,
                DealerDialogTable	=97,
                Furnview_Login      = 98,
                ReceiveLogData      = 99,
                GetWeltanixLicenseFileWS = 100,
                GetOpusDealerInfoFileWS  = 101,
                GetCompilerStatus       = 102,
                Check = 103, PRINT = 104, Printporcess = 105, Request = 106, Rights = 107, Server = 108, ServerInformation = 109,
                TALBUSS = 110, Type_Dealer_Function = 111, Type_Dealer_Statistic = 112, Type_License = 113, Type_Licensee = 114,
                UPDATER = 115, Users = 116, _requestBI = 117, _requestByPass = 118, _requestDesktop = 119, _requestWeltanixUpdater = 120,
                setting = 121
            };

            /// <summary>
            /// Numbers run from 0 to 78 without gaps. Check is 50 here, while MainType.Check is
            /// 103.
            /// </summary>
            public enum Type
            {
                _None = 0,
                TestConnection = 1,
                TestConnectiomWithSleep = 2,
                LogOn = 3,
                LogOff = 4,
                IsALife = 5,
                SetAction = 6,
                RemoveAction = 7,
                Get = 8,
                GetUserContactType = 9,
                GetUserGroups = 10,
                GetDeliveryContactsOther = 11,
                GetConfigurationCountries = 12,
                Set = 13,
                Delete = 14,
                WPT_GetManufacturerList = 15,
                WPT_GetLevelOneList = 16,
                WPT_GetLevelTwoList = 17,
                WPT_GetWorkSpaceList = 18,
                WPT_GetAddCostsTypList = 19,
                WPT_GetWoProTimerEntryList = 20,
                WPT_SaveWoProTimerEntry  = 21,
                WPT_UpdateWoProTimerEntry = 22,
                WPT_DeleteWoProTimerEntry = 23,
                FUPD_GetDistributionList = 24,
                FUPD_GetDistributionVersionList = 25,
                DTC_Manufacturer = 26,
                DTC_Programs = 27,
                DTC_Countrys = 28,
                DTC_Parameter = 29,
                Set_DTC_Manufacturer = 30,
                Set_DTC_Programs = 31,
                Set_DTC_Countrys = 32,
                Set_DTC_Parameter = 33,
                Get_CustomerAttributeTypes = 34,
                Get_CustomerAttributes = 35,
                Get_CustomerAttributesForCustomer =  36,
                Add_CustomerAttributeType = 37,
                Add_CustomerAttribute = 38,
                Add_CustomerAttributeForCustomer = 39,
                Remove_CustomerAttributeType = 40,
                Remove_CustomerAttribute = 41,
                Remove_CustomerAttributeFromCustomer = 42,
                Update_CustomerAttributeType = 43,
                Update_CustomerAttribute = 44,
                SimpleList_GetManufacturer = 45,
                CS_ServerIsRunning = 46,
                CS_CompileHasFailed = 47,
                CS_IsCompiling = 48,
                CS_CompileComplete = 49,
                Check = 50, DOWNLOAD_FINISHED = 51, DealerStatisticTicke = 52, Dealer_Function_DealerVersionCheck = 53, DirectoryRights = 54,
                GET_SETUP = 55, GET_UPDATES = 56, INSERT = 57, Language_GetTexts = 58, Licensee_CreateLicenseTicket = 59, Licensee_LogOff = 60,
                Licensee_RestartTimer = 61, Loeschen = 62, Order_deletePosition = 63, PRINT_CONTAINER = 64, PRINT_PAYMENT = 65,
                PrintChangeToPrintJobNoUser = 66, PrintCustomerLetter = 67, USER_ALIVE = 68, Unset = 69, UserLogon = 70, UserSettings = 71,
                _requestTypeByPassKeepAlive = 72, _requestTypeDesktopCurrentAction = 73, _requestTypeDesktopCurrentActionEnd = 74,
                _requestTypeUpdateDistributionVersionsGet = 75, _requestTypeUpdateDistributionsGet = 76, _requestTypeWeltanixUpdaterNewVersionGenerate = 77,
                languageTexts = 78
            };

            public static MainType GetMainType(string type)
            {

                // A null, empty or unmatched name gives _None, the same value the name "_None"
                // gives. For example "Compile" gives MainType.Compile, number 7.
                MainType tResult = MainType._None;

                foreach (MainType tT in Enum.GetValues(typeof(MainType)))
                {
                    if (tT.ToString() == type)
                    {
                        tResult = tT;
                        break;
                    }
                }

                return tResult;

            }

            public static Type GetType(string type)
            {

                // Same walk over the second enum: "Check" gives Type.Check (50), while
                // GetMainType("Check") gives MainType.Check (103).
                Type tResult = Type._None;

                foreach (Type tT in Enum.GetValues(typeof(Type)))
                {
                    if (tT.ToString() == type)
                    {
                        tResult = tT;
                        break;
                    }
                }

                return tResult;

            }
            
        }
        //----------------------------------------------------------
        public struct PrintTypes
        {
            //----------
            public enum PrintType
            { Correspondence = 0, Contract = 1, Bill = 2, Pay_Remind = 3, Printer = Correspondence, CONTRACT = Contract, INVOICE = Bill, PAYMENT_REMINDER = Pay_Remind };
            //----------
            
            public static PrintType GetPrintType(string type)
            {
                // The upper-case names are aliases with the numbers of the first four, for example
                // CONTRACT and Contract are both 1. A returned value is equal to both names,
                // because they are one value under two names.
                PrintType tReturn = PrintType.Correspondence;

                foreach (PrintType tState in Enum.GetValues(typeof(PrintType)))
                {
                    if (tState.ToString() == type)
                    {
                        tReturn = tState;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
            
            public static PrintType GetPrintType(int type)
            {
                // 1 gives the value 1, which equals both Contract and CONTRACT. A number outside 0
                // to 3 gives Correspondence (0), which is also the value of Printer.
                PrintType tReturn = PrintType.Correspondence;

                foreach (PrintType tState in Enum.GetValues(typeof(PrintType)))
                {
                    if ((int)tState == type)
                    {
                        tReturn = tState;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
        }
        //----------------------------------------------------------

        public struct CurrentAction
        { 
          //----------
          public enum Action
          { _None = 0, Upload = 1, Compile = 2, Download = 3, Burning = 4, SystemSuspend = 5, GenerateUpdate = 6, DownloadUpdate = 7,
            /// <summary>
            /// Members 8 to 12 have no case in the switch of the formatting GetAction, so they are
            /// shown by number. UpdateGenerate prints as " --11-- " and UpdateDownload as " --12--
            /// ", while "gen. Update" and "Download Upd." belong to GenerateUpdate (6) and
            /// DownloadUpdate (7).
            /// </summary>
            Untrusted = 8, Stream = 9, START = 10, UpdateGenerate = 11, UpdateDownload = 12 };
          //----------

          public static string GetActionAsText(string sAction, string sNormalProgress, string sUpdateProgress )
          {
            // Works in two steps: the string GetAction picks the member, then the formatting
            // GetAction renders it. An empty, null or unknown name becomes _None and so the text "
            // ---- ".
            return( GetAction( GetAction( sAction ), sNormalProgress, sUpdateProgress)); 
          }
          //----------

          public static string GetAction( Action ac, string sNormalProgress, string sUpdateProgress )
          {
            // Each progress string is read only for its own action. Download reads sNormalProgress
            // and DownloadUpdate reads sUpdateProgress, so for any other action both are ignored.
            string sRueck;
            switch( ac )
            { 
              case Action.Upload: 
                            sRueck = "Upload"; 
                            break;
              case Action.Compile: 
                            sRueck = "Compile"; 
                            break;
              case Action.Download: 
                            sRueck = "Download"; 
                            // An empty progress shows just "Download", while "45" gives "Download
                            // (45%)". The caller passes the number without the percent sign, and
                            // the value must not be null here, because its Length is read.
                            if( sNormalProgress.Length > 0 )
                              sRueck += " (" + sNormalProgress + "%)";
                            break;
              case Action.Burning: 
                            sRueck = "Burn"; 
                            break;
              case Action.SystemSuspend: 
                            sRueck = "SystemSuspend"; 
                            break;
              case Action.GenerateUpdate: 
                            sRueck = "gen. Update"; 
                            break;
              case Action.DownloadUpdate: 
                            sRueck = "Download Upd."; 
                            // Same pattern with the update progress: "80" gives "Download Upd.
                            // (80%)", and an empty string gives "Download Upd." alone.
                            if( sUpdateProgress.Length > 0 )
                              sRueck += " (" + sUpdateProgress + "%)";
                            break;

              case Action._None:
                            // Spaces and dashes pad the empty action so it still takes up room in
                            // the text, unlike the name-based cases above.
                            sRueck = " ---- ";
                            break;

              // Reached for a member without a case, such as Untrusted (8), or a value outside the enum. It yields " --8-- ",
              // so the raw number still shows.
              default: sRueck = " --" + Convert.ToInt32( ac ) + "-- "; 
                            break;
            
            }
            return( sRueck );

          }
          //----------

          public static Action GetAction( string reason )
          {
            Action AReturn = Action._None;

            // Null or empty returns _None before the loop. The loop alone would also reach _None
            // for them, since no member name is empty, so this only skips the walk.
            if( string.IsNullOrEmpty( reason ))
              return( AReturn );

            foreach( Action ARes in Enum.GetValues( typeof( Action )))
            {
              if( ARes.ToString() == reason )
              { 
                AReturn = ARes; 
                break;
              }
            }
            return( AReturn );
          }
          //----------

          public static Action GetAction( int reason )
          {
            // Numbers outside 0 to 12 give _None.
            Action AReturn = Action._None;

            foreach( Action ARes in Enum.GetValues( typeof( Action )))
            {
              // For example 9 gives Stream, which the formatting GetAction then shows as " --9--
              // ".
              if( (int)ARes == reason )
              { 
                AReturn = ARes; 
                break;
              }
            }
            return( AReturn );
          }
          //----------
        }
        //----------------------------------------------------------

        public struct ServiceDirectories
        {
            //----------
            public enum Directories
            {
                /// <summary>
                /// Numbers 0 to 5. GetDirectory falls back to other (3), not to the member at 0.
                /// </summary>
                distributionComponents = 0,
                versionComponents = 1,
                compiledComponents = 2,
                other = 3,
                notCoded = 4,
                incrementalSetups = 5
            };
            //----------
            
            public static Directories GetDirectory(int dirIndex)
            {
                // For example 5 gives incrementalSetups, while 6 or -1 give other, the same as an
                // explicit 3.
                Directories tReturn = Directories.other;

                foreach (Directories tDir in Enum.GetValues(typeof(Directories)))
                {
                    if ((int)tDir == dirIndex)
                    {
                        tReturn = tDir;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
            
            public static string GetDirectoryStringValue(Directories directory)
            {
                // Gives the member's number as text, not its name: incrementalSetups gives "5" and
                // other gives "3".
                return Convert.ToString((int)directory);
            }
            //----------
            
            public static int GetDirectoryValue(Directories directory)
            {
                // A plain cast, so GetDirectory(GetDirectoryValue(d)) returns d for each member.
                return (int)directory;
            }
            //----------
            //----------
            public enum SubDirectories
            {
                DistributionversionComponent = 0,
                DistributionstrangComponent = 1,
                DistributionComponent = 2
            };
            //----------
            
            public static SubDirectories GetSubDirectory(int dirIndex)
            {
                // Falls back to DistributionversionComponent, the member at 0, so 3 or -1 give the
                // same result as 0.
                SubDirectories tReturn = SubDirectories.DistributionversionComponent;

                foreach (SubDirectories tSubDir in Enum.GetValues(typeof(SubDirectories)))
                {
                    if ((int)tSubDir == dirIndex)
                    {
                        tReturn = tSubDir;
                        break;
                    }
                }

                return tReturn;
            }
            //----------
            
            public static string GetSubDirectoryStringValue(SubDirectories subdirectory)
            {
                // For example DistributionComponent gives "2", the number and not the name.
                return Convert.ToString((int)subdirectory);
            }
            //----------
            
            public static int GetSubDirectoryValue(SubDirectories subdirectory)
            {
                return (int)subdirectory;
            }
            //----------
        }
        //----------------------------------------------------------
        public struct DiscPublisher
        {
            //----------
            public struct JobList
            { 
                //----------
                
                public enum ErrorCodes
                {
                    /// <summary>
                    /// Numbers have gaps, such as 14, 15, 18 and 19, so GetJobListErrorCode(14)
                    /// returns NoError. A miss therefore looks the same as a real 0.
                    /// </summary>
                    NoError = 0,
                    PJLError = 10,
                    InvalidInputDatat = 11,
                    MediumNotCompatible = 12,
                    MediumNotPresent = 13,
                    MediumCapacityExceeded = 16,
                    FileError = 17,
                    NoHarddiskSpace = 20,
                    InternalIOError = 21,
                    AutoloaderError = 30,
                    IrrecoverableWriteError = 31,
                    InternalSoftwareError = 40,
                    AbortedByUser = 50 
                };
                
                public enum StateCodes
                {
                    /// <summary>
                    /// Three states numbered 0 to 2, with Done at 2.
                    /// </summary>
                    NotProcessed = 0,
                    InProgress = 1,
                    Done = 2        
                };

                //----------
                
                public static ErrorCodes GetJobListErrorCode(string error)
                {
                    
                    // The name is matched exactly: "FileError" gives FileError (17), and an
                    // unknown or null name gives NoError.
                    ErrorCodes tReturn = ErrorCodes.NoError;

                    foreach (ErrorCodes tCode in Enum.GetValues(typeof(ErrorCodes)))
                    {
                        if (tCode.ToString() == error)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
                
                public static ErrorCodes GetJobListErrorCode(int error)
                {
                    
                    // For example 16 gives MediumCapacityExceeded and 50 gives AbortedByUser.
                    ErrorCodes tReturn = ErrorCodes.NoError;

                    foreach (ErrorCodes tCode in Enum.GetValues(typeof(ErrorCodes)))
                    {
                        if ((int)tCode == error)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------

                public static StateCodes GetJobListStatusCode(string state)
                {
                    
                    // An unknown or null name falls back to NotProcessed, the state for 0.
                    StateCodes tReturn = StateCodes.NotProcessed;

                    foreach (StateCodes tCode in Enum.GetValues(typeof(StateCodes)))
                    {
                        if (tCode.ToString() == state)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
                
                public static StateCodes GetJobListStatusCode(int state)
                {
                    
                    // Numbers 3 and above, like negative ones, give NotProcessed, the same result
                    // as 0.
                    StateCodes tReturn = StateCodes.NotProcessed;

                    foreach (StateCodes tCode in Enum.GetValues(typeof(StateCodes)))
                    {
                        if ((int)tCode == state)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
            }
            //----------
            //----------
            public struct Project
            { 
                //----------
                
                public enum ErrorCodes
                {
                    /// <summary>
                    /// The numbers differ from JobList's: 30 is JobListCorrupt here but
                    /// AutoloaderError in JobList. A raw code must therefore go through the lookup
                    /// of the level that produced it.
                    /// </summary>
                    NoError = 0,
                    JobListError = 10,
                    CouldNotCreateProjectFile = 11,
                    InputError = 14,
                    InvalidDataName = 15,
                    MediumCapacityExceeded = 16,
                    JobListCorrupt = 30,
                    NoHarddiskSpace = 32,
                    InternalSoftwareError = 80,
                    AbortedByUser = 90
                }
                
                public enum StateCodes
                {
                    /// <summary>
                    /// Only two states, 0 and 1. Done is 1 here but 2 in JobList.StateCodes.
                    /// </summary>
                    NotProcessed = 0,
                    Done = 1
                };
                //----------
                
                public static ErrorCodes GetProjectErrorCode(string error)
                {
                    
                    // An unknown name gives NoError; for example "InvalidDataName" gives
                    // InvalidDataName (15).
                    ErrorCodes tReturn = ErrorCodes.NoError;

                    foreach (ErrorCodes tCode in Enum.GetValues(typeof(ErrorCodes)))
                    {
                        if (tCode.ToString() == error)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
                
                public static ErrorCodes GetProjectErrorCode(int error)
                {
                    
                    // Unused numbers such as 12, 13 or 20 give NoError.
                    ErrorCodes tReturn = ErrorCodes.NoError;

                    foreach (ErrorCodes tCode in Enum.GetValues(typeof(ErrorCodes)))
                    {
                        if ((int)tCode == error)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------

                public static StateCodes GetProjectStatusCode(string state)
                {
                    
                    // "Done" gives Done (1); anything else, including "InProgress", gives
                    // NotProcessed, since this enum has no such member.
                    StateCodes tReturn = StateCodes.NotProcessed;

                    foreach (StateCodes tCode in Enum.GetValues(typeof(StateCodes)))
                    {
                        if (tCode.ToString() == state)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
                
                public static StateCodes GetProjectStatusCode(int state)
                {
                    
                    // 2 gives NotProcessed here, although 2 is Done in JobList.StateCodes.
                    StateCodes tReturn = StateCodes.NotProcessed;

                    foreach (StateCodes tCode in Enum.GetValues(typeof(StateCodes)))
                    {
                        if ((int)tCode == state)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
            }
            //----------
            //----------
            public struct Job
            { 
                //----------
                
                public enum ErrorCodes
                {
                    /// <summary>
                    /// Number 16 is named MediumCapacityExeeded at this level. A name lookup with
                    /// "MediumCapacityExceeded", the spelling used by JobList and Project, gives
                    /// NoError here.
                    /// </summary>
                    NoError = 0,
                    JobListError = 10,
                    PRJNotFound = 12,
                    MediumNotCompatible = 13,
                    InputError = 14,
                    InvalidDataName = 15,
                    MediumCapacityExeeded = 16,
                    FileAccessDenied = 17,
                    FileNotFound = 19,
                    RecordingError = 20,
                    JobListCorrupt = 30,
                    AutoloaderError = 31,
                    NoHarddiskSpace = 32,
                    IrrecoverableWriteError = 34,
                    FileIOError = 35,
                    InternalSoftwareError = 80,
                    AbortedByUser = 90
                };
                
                public enum StateCodes
                {
                    /// <summary>
                    /// States rise in steps of ten. A number between them, such as 25, matches
                    /// nothing, so GetJobStatusCode(25) gives NotProcessed.
                    /// </summary>
                    NotProcessed = 0,
                    JobCreated = 10,
                    CDImageCreated = 20,
                    JobInProgress = 30,
                    Done = 90,
                }
                //----------

                public static ErrorCodes GetJobErrorCode(string error)
                {
                    
                    // An unknown or null name gives NoError; "PRJNotFound" gives PRJNotFound (12).
                    ErrorCodes tReturn = ErrorCodes.NoError;

                    foreach (ErrorCodes tCode in Enum.GetValues(typeof(ErrorCodes)))
                    {
                        if (tCode.ToString() == error)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
                
                public static ErrorCodes GetJobErrorCode(int error)
                {
                    
                    // For example 19 gives FileNotFound, while 18 matches nothing and gives
                    // NoError.
                    ErrorCodes tReturn = ErrorCodes.NoError;

                    foreach (ErrorCodes tCode in Enum.GetValues(typeof(ErrorCodes)))
                    {
                        if ((int)tCode == error)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------

                public static StateCodes GetJobStatusCode(string state)
                {
                    
                    // "CDImageCreated" gives CDImageCreated (20); a differently cased name gives
                    // NotProcessed.
                    StateCodes tReturn = StateCodes.NotProcessed;

                    foreach (StateCodes tCode in Enum.GetValues(typeof(StateCodes)))
                    {
                        if (tCode.ToString() == state)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
                
                public static StateCodes GetJobStatusCode(int state)
                {
                    
                    // Only 0, 10, 20, 30 and 90 give their own member; every other number gives
                    // NotProcessed.
                    StateCodes tReturn = StateCodes.NotProcessed;

                    foreach (StateCodes tCode in Enum.GetValues(typeof(StateCodes)))
                    { 
                        if ((int)tCode == state)
                        {
                            tReturn = tCode;
                            break;
                        }
                    }

                    return tReturn;
                    
                }
                //----------
            }
            //----------
            
        }
        //----------------------------------------------------------
        public struct AutomaticTicket
        {
            
            /// <summary>
            /// These are GUID-formatted string constants. Because they are const, their text is
            /// copied into each calling assembly at build time, so changing one means rebuilding
            /// those callers.
            /// </summary>
            public const string Auslieferung = "ff776877-e769-4d12-80fa-79d7f0a0cee5";
            public const string Download     = "3a673e01-0a37-41bd-ab67-4b4670060e90";

            public const string RechnungVerschickt     = "248fa698-e8d8-49a2-bd02-142699e7f816";
            public const string RechnungErstellt       = "97ddb5fb-e16d-44ae-b5ca-f060035f127b";

            public const string ZahlungserinnerungVerschickt = "9a9dcf54-084b-4fee-80d1-e585bc2e4e03";
            public const string ZahlungserinnerungErstellt   = "993c4d9d-d367-46d1-bdf8-b40df45e52df";

            public const string VertragVerschickt     = "f7148daa-fe24-4c58-bda8-3ab87dda3bbb";
            public const string VertragErstellt       = "e3892c5d-1de9-4bd0-9e24-6e6febf1026a";

            public const string MediumErstellt         = "e3b431a9-b107-4dc5-868f-13727bb97caa";
            public const string AnschreibenVerschickt  = "f26a38f9-6357-4437-84e1-e34231e5b2ad";
            /// <summary>
            /// Unlike the others, part of this value is in upper-case hex letters. An ordinal
            /// string comparison with an all-lower-case form of the same GUID is false, while
            /// parsing both as Guid gives equal values.
            /// </summary>
            public const string AnschreibenErstellen   = "6D65C938-B5ED-4f26-B478-A32917110774";
         }
        //----------------------------------------------------------

        public enum CustomerDeliveryContactType
        {
            /// <summary>
            /// Numbered 0 to 7 and declared directly in Core rather than in a nested struct.
            /// </summary>
            Hausadresse = 0,
            Lieferadresse = 1,
            Rechnungsadresse = 2,
            Installation = 3,
            Administration = 4,
            Anwender = 5,
            Haendler = 6,
            Sonstige = 7
        }
        //----------
        public static CustomerDeliveryContactType GetCustomerDeliveryContactType( string type )
        {
            // An unknown or null name gives Sonstige (7), the last member, rather than Hausadresse
            // at 0.
            CustomerDeliveryContactType tReturn = CustomerDeliveryContactType.Sonstige;

            foreach (CustomerDeliveryContactType tType in Enum.GetValues(typeof(CustomerDeliveryContactType)))
            {
                if (tType.ToString() == type)
                {
                    tReturn = tType;
                    break;
                }
            }
            return tReturn;
        }
        //----------------------------------------------------------

        public enum CustomerDeliveryType
        {
            /// <summary>
            /// Numbered 0 to 5; only a number lookup is defined for this enum.
            /// </summary>
            CD_RechnungLiefer = 0,
            CD_RechnungOnly = 1,
            CD_Rechnung_CD = 2,
            CD_Rechnung = 3,
            CD_KeineRechnung = 4,
            CD_Rechnung_Datum = 5
        }
        //----------
        public static CustomerDeliveryType GetCustomerDeliveryType( int type )
        {
            // 6 or -1 give CD_RechnungLiefer, the member for 0, so a miss looks like a real 0.
            CustomerDeliveryType tReturn = CustomerDeliveryType.CD_RechnungLiefer;

            foreach (CustomerDeliveryType tType in Enum.GetValues(typeof(CustomerDeliveryType)))
            {
                if ((int)tType == type)
                {
                    tReturn = tType;
                    break;
                }
            }

            return tReturn;
        }
        //----------------------------------------------------------
        public struct DHTKennungen
        {
            /// <summary>
            /// Upper-case text keys held as compile-time constants. A member name doesn't always
            /// match its text: Kundennummer holds KUNDENNUMMER_HAENDLER_HERSTELLER and Preise holds
            /// PREISLISTE.
            /// </summary>
            public const string HerstellerVersion = "HERSTELLERVERSION";
            public const string Hausadresse =       "HAUSADRESSE";
            public const string Kundennummer =      "KUNDENNUMMER_HAENDLER_HERSTELLER";
            public const string Verband =           "VERBAND_HAENDLER_HERSTELLER";
            public const string Filiale =           "FILIALE";
            public const string Preise =            "PREISLISTE";
            public const string VarField =          "VARFIELD";
        }
        //----------------------------------------------------------
        public struct DHTVersionKennungen
        {
            /// <summary>
            /// Role holds ROLLE and DistributionData holds DATA, so the member names can't be used
            /// in place of these texts.
            /// </summary>
            public const string Distribution =      "DISTRIBUTION";
            public const string Version =           "VERSION";
            public const string Role =              "ROLLE";
            public const string DistributionData =  "DATA";
        }
        //----------------------------------------------------------
        public enum SupportNotifications
        {
            /// <summary>
            /// No lookup is defined for this enum; _None at 0 is also what
            /// default(SupportNotifications) gives.
            /// </summary>
            _None = 0,
            New = 1,
            Activated = 2,
            Deactivated = 3,
            Reactivated = 4,
            Interested = 5,
            CustomerWithNoManufacturer = 6
        }
        //----------------------------------------------------------
        #region MessagesDialoges
        // Zentrale Vereinheitlichung um Konfigurationen aller MessageDialoge in einem Nucleus einheitlich zu halten
        public static void Show_Error( string message, string caption )
        {
            // MessageBox.Show is modal and blocks the calling thread until the user closes the
            // box. These wrappers fix the icon, and the buttons where none are passed, so callers
            // pass only the text.
            MessageBox.Show( message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Show_Information(string message, string caption)
        {
            // Same modal box with only an OK button, but with the Information icon.
            MessageBox.Show( message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Show_Warning(string message, string caption)
        {
            // Returns nothing, so the caller can't learn how the box was closed; the overload
            // below returns it.
            MessageBox.Show( message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult Show_Warning( string message, string caption, MessageBoxButtons buttons )
        {
            // Returns the button that was pressed, for example DialogResult.Cancel when buttons is
            // OKCancel and the user cancels.
            return (MessageBox.Show( message, caption, buttons, MessageBoxIcon.Warning));
        }

        public static DialogResult Show_Question( string message, string caption )
        {
            // With YesNo the result is DialogResult.Yes or DialogResult.No, so callers test for
            // Yes.
            return (MessageBox.Show( message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question));
        }

        public static DialogResult Show_Question( string message, string caption, MessageBoxButtons buttons )
        {
            // This overload lets the caller choose the buttons but shows the Information icon, not
            // the Question icon of the two-argument form.
            return (MessageBox.Show( message, caption, buttons, MessageBoxIcon.Information));
        }
        #endregion
        //----------------------------------------------------------
        #region DateTimeStringConverter
        // Converts Datetime values from the local system in the local system
        //
        // Params:
        // t        -Datetime value to convert
        // utc      -true if t is in utc, false bool if t is already local
        // format   -Date/Time Format

        public static string DateString() 
        {
            // Uses local time, written as a four-digit year, then month and day with no
            // separators, so the texts sort in date order.
            return DateTime.Now.ToString("yyyyMMdd");
        }
        public static string DateString(bool utc, string format)
        {
            // Passes DateTime.Now, whose Kind is Local, so with utc true it is shifted by the
            // local offset before formatting.
            return DateString(DateTime.Now, utc, format);
        }
        public static string DateString( DateTime t, bool utc, string format)
        {
            // ToUniversalTime leaves a value whose Kind is Utc as it is and treats an Unspecified
            // value as local. With utc false, t is formatted unchanged.
            if (utc) { t = t.ToUniversalTime(); }

            // ToString uses the current culture, so ':' and '/' in format become that culture's
            // separators, and month names come out in its language.
            return t.ToString(format);
        }


        public static string DateTimeString()
        {
            // Day first, with a 24-hour clock. The ':' stands for the culture's time separator, so
            // the text can differ on a culture that uses another one.
            return DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        }
        #endregion
    }
}
