/*
 * Creates, reads and evaluates a signed and encrypted license file. GetFileAsText builds an XML
 * record, signs it with an RSA private key, puts the signature on a final line, encrypts the whole
 * text with a password-derived Rijndael key and prefixes "1V". LoadFile reverses these steps: it
 * reads the version prefix, decrypts, takes the last line as the signature, verifies it with the
 * public key, parses the XML into the public fields and compares the customer number with the
 * dealer info file. GetLicenseState and IsLicenseValid compute the state once and cache it; the
 * computation checks registry overrides and dealer roles before the date rules. SetPath and
 * SetPublicKey have to be called before the first query, because the cached result is not
 * recomputed.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Globalization;
using Microsoft.Win32;
using System.ServiceProcess;
using LORDELIX.Weltanix.Cryptography;

namespace LORDELIX.Weltanix.Licensing
{
    public class CLicenseFile
    {
        public CLicenseFile()
        {

        }

        /// <summary>
        /// Holds both load results and evaluation results: LoadOk and the file-related values come
        /// from LoadFile, and the rest come from ComputeLicenseState and CheckLicense.
        /// NoLicenseState is the default value, so a new instance reads as "not yet computed".
        /// </summary>
        public enum LicenseState
        {
            NoLicenseState,
            LicenseOk,
            LicenseOkDueToIgnoreLicense,
            LicenseBeforeEnd,
            LicenseAfterEnd,
            LicenseAfterAfterEnd,
            LicenseExpired,
            LicenseExpiredDueToRegDate,
            LicenseADMExpired,
            LicenseOkDueToADMLicense,
            LicenseManufacturerExpired,
            LicenseOkDueToManufacturerLicense,
            LicenseCustomerExpired,
            LicenseOkDueToCustomerLicense,
            LicenseInvalid,
            LoadOk,
            NoMatchingKdNr,
            NoDealerInfoDht,
            NoLicenseFile,
            InvalidSignature,
            InvalidFileVersion,
            InternalError,
            LicenseOkDueToHueKall,
            LicenseOkDueToEvaluationVersion
        };
        /// <summary>
        /// This is the only file version LoadFile accepts. GetFileAsText writes a literal 1 as the
        /// prefix, so the two values must stay equal.
        /// </summary>
        private const int m_iNewVersion = 1;
        /// <summary>
        /// CheckLicense thresholds in whole days: more than 30 days left gives LicenseOk and 0 to
        /// 30 gives LicenseBeforeEnd. Once the end date is passed, up to 45 days over gives
        /// LicenseAfterEnd, 46 to 90 gives LicenseAfterAfterEnd, and more than 90 gives
        /// LicenseExpired.
        /// </summary>
        private const int m_iDaysBeforeLicEnd = 30;
        private const int m_iDaysAfterEnd = 45;
        private const int m_iDaysAfterDaysAfterEnd = 90;

        string m_sPrivateKey = "";
        string m_sPublicKey = "";
        string m_sFilename = "";
        string m_sPath = "";
        /// <summary>
        /// Password for PasswordDeriveBytes in both EncryptLic and DecryptLic. Writer and reader
        /// must use the same value, or decryption fails and LoadFile returns InternalError.
        /// </summary>
        string m_sEncryptionKey = "LICENSE_ENCRYPTION_KEY_PLACEHOLDER";
        /// <summary>
        /// Number parsed from the text before the first "V" of the file.
        /// </summary>
        private int m_iLoadedVersion;
        /// <summary>
        /// Cache for GetLicenseState and IsLicenseValid. Nothing shown resets it after the first
        /// computation.
        /// </summary>
        private LicenseState m_CurrentLicenseState;

        /// <summary>
        /// Filled by LoadXMLData when reading. When writing, GetXmlData stamps the current time
        /// instead of using this field.
        /// </summary>
        public DateTime m_tCreationDate = new DateTime();
        public DateTime m_tStartDate = new DateTime();
        public DateTime m_tEndDate = new DateTime();
        public int m_iKdNr;
        public string m_sCompanyName = "";
        public string m_sCompanyAddress = "";

        /// <summary>
        /// Set by CheckLicense. ComputeLicenseState resets it to 0 first, so the override and role
        /// paths leave it at 0.
        /// </summary>
        public int m_iDaysLeft;

        /// <summary>
        /// Produces license text for the given data on a throwaway instance. The creation date
        /// inside is the moment of the call.
        /// </summary>
        public static string GetLicenseFileAsText(string sPrivateKey, DateTime tStartDate, DateTime tEndDate, int iKdNr, string sCompanyName, string sCompanyAddress)
        {
            CLicenseFile cLicenseFile = new CLicenseFile();
            cLicenseFile.SetPrivateKey(sPrivateKey);
            cLicenseFile.m_iKdNr = iKdNr;
            cLicenseFile.m_tStartDate = tStartDate;
            cLicenseFile.m_tEndDate = tEndDate;
            cLicenseFile.m_sCompanyName = sCompanyName;
            cLicenseFile.m_sCompanyAddress = sCompanyAddress;

            return cLicenseFile.GetFileAsText();
        }
 

        /// <summary>
        /// Drops the time of day, so CheckLicense compares midnight against midnight and TotalDays
        /// comes out as a whole number.
        /// </summary>
        public static DateTime GetCurrentDateTime()
        {
            DateTime tDate = DateTime.Now.Date;
            return tDate;
        }

        /// <summary>
        /// Returns the default DateTime (year 1) when the folder setting, the HKCU key or the value
        /// is missing. ComputeLicenseState treats year 1 as "no earlier start recorded".
        /// DateTime.Parse throws on text it cannot read, and this method does not catch that.
        /// </summary>
        static DateTime GetLastStartDate()
        {
            string sRegFolder = CConfigurationPaths._GetValue("_regfolder_");
            if (sRegFolder == null || sRegFolder.Length == 0)
                return new DateTime();
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(sRegFolder);
            if (registryKey == null)
                return new DateTime();

            string sEncryptedDate = (string)registryKey.GetValue("LfpStD", "");
            if (sEncryptedDate.Length == 0)
                return new DateTime();

            string sDate = CCryptHelper.DecryptStringDES(sEncryptedDate, "");
            return DateTime.Parse(sDate);
        }

        /// <summary>
        /// Stores the date as yyyy/MM/dd, encrypted, under HKCU. It writes nothing when the stored
        /// day already equals the new one. Returns false when no folder is configured or the key
        /// cannot be created.
        /// </summary>
        static bool SetLastStartDate(DateTime tDate)
        {
            string sRegFolder = CConfigurationPaths._GetValue("_regfolder_");
            if (sRegFolder == null || sRegFolder.Length == 0)
                return false;

            string strDateLast = GetLastStartDate().ToString("yyyy/MM/dd");
            string strDateNow = tDate.ToString("yyyy/MM/dd");
            if (strDateLast.Equals(strDateNow))
                return true;

            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(sRegFolder);
            if (registryKey==null)
                return false;

            registryKey.SetValue("LfpStD", CCryptHelper.EncryptStringDES(strDateNow, "REGISTRY_DATE_KEY_PLACEHOLDER"));
            return true;
        }

 

 

        /// <summary>
        /// Returns true only when the HKLM value DHIgnoreLicense holds one fixed string. A missing
        /// folder, a missing key or any exception yields false.
        /// </summary>
        static bool DoIgnoreLicense()
        {
            try
            {
                string sRegFolder = CConfigurationPaths._GetValue("_regfolder_");
                if (sRegFolder == null || sRegFolder.Length == 0)
                    return false;

                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(sRegFolder);
                if (registryKey == null)
                    return false;

                string sValue = (string)registryKey.GetValue("DHIgnoreLicense", "");
                if (sValue.Equals("needole"))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Scans every installed Windows service for an exact service-name match. Exceptions are
        /// not caught here.
        /// </summary>
        public static bool IsKallistoConnectorInstalled()
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController sc in services)
                if (sc.ServiceName == "Kallisto-AdminWorker")
                    return true;
            return false;
        }

        /// <summary>
        /// Needs both conditions: the HKLM value must be exactly "1" or "0", and the service
        /// checked by IsKallistoConnectorInstalled must exist. A missing value reads as "NULL" and
        /// so gives false. Any exception, including one from the service scan, gives false.
        /// </summary>
        static bool IsHKaException()
        {
            try
            {
                string sRegFolder = CConfigurationPaths._GetValue("_regfolder_");
                if (sRegFolder == null || sRegFolder.Length == 0)
                    return false;

                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(sRegFolder);
                if (registryKey == null)
                    return false;

                string sValue = (string)registryKey.GetValue("KallistoInternal", "NULL");
                if (sValue.Equals("1") || sValue.Equals("0"))
                    if (IsKallistoConnectorInstalled())
                        return true;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Computes the state on first use only; later calls return the cached value even if the
        /// files change.
        /// </summary>
        public LicenseState GetLicenseState()
        {
            if (m_CurrentLicenseState == LicenseState.NoLicenseState)
                m_CurrentLicenseState = ComputeLicenseState();
            return m_CurrentLicenseState;
        }


        /// <summary>
        /// Besides the OK states, this counts the warning state (LicenseBeforeEnd) and both grace
        /// states after the end date as valid. Load failures, LicenseInvalid and all expired states
        /// give false.
        /// </summary>
        public bool IsLicenseValid()
        {
            if (m_CurrentLicenseState==LicenseState.NoLicenseState)
                m_CurrentLicenseState = ComputeLicenseState();
            switch (m_CurrentLicenseState)
            {
                case LicenseState.LicenseOk:
                case LicenseState.LicenseOkDueToIgnoreLicense:
                case LicenseState.LicenseBeforeEnd:
                case LicenseState.LicenseAfterEnd:
                case LicenseState.LicenseAfterAfterEnd:
                case LicenseState.LicenseOkDueToADMLicense:
                case LicenseState.LicenseOkDueToManufacturerLicense:
                case LicenseState.LicenseOkDueToCustomerLicense:
                case LicenseState.LicenseOkDueToHueKall:
                case LicenseState.LicenseOkDueToEvaluationVersion:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Order matters: registry overrides come first, then the evaluation version. That lets
        /// these paths succeed without any license file. The signed file is loaded only after them,
        /// and the date rules run last.
        /// </summary>
        private LicenseState ComputeLicenseState()
        {
            // Both files are expected in m_sPath, joined with a backslash.
            string sDealerFilename = m_sPath + "\\" + "opus_dealerinfo.dht";
            string sVersionFilename = m_sPath + "\\" + "opus_dversion.dht";
            m_iDaysLeft = 0;

            if (DoIgnoreLicense())
            {
                return LicenseState.LicenseOkDueToIgnoreLicense;
            }

            if (IsHKaException())
            {
                return LicenseState.LicenseOkDueToHueKall;
            }

            CConfigurationPaths._GetValues();
  
            bool bIsEvaluationVersion = CDealerInfoHelper.IsEvaluationVersion(sDealerFilename);
            if (bIsEvaluationVersion)
            {
                return LicenseState.LicenseOkDueToEvaluationVersion;
            }

            // NoDealerInfoDht is not among the states returned here, so evaluation goes on with
            // the fields loaded from the signed file.
            LicenseState liscState = LoadFile();
 
            switch (liscState)
            {
                case LicenseState.NoMatchingKdNr:
                case LicenseState.NoLicenseFile:
                case LicenseState.InvalidSignature:
                case LicenseState.InvalidFileVersion:
                case LicenseState.InternalError:
                    return liscState;
                default:
                    break;
            }

            // For the ADM, manufacturer and customer roles, validity depends only on the creation
            // date in the signed file, using DateTime.Now with its time of day. A file created 370
            // days ago is still OK; once more than 370 days have passed it is expired.
            bool bIsADM = CDealerInfoHelper.IsAdm(sDealerFilename);
            if (bIsADM)
            {
                TimeSpan tDiff = DateTime.Now-m_tCreationDate;
                if (tDiff.TotalDays>370)
                {
                    return LicenseState.LicenseADMExpired;
                }
                return LicenseState.LicenseOkDueToADMLicense;
            }

            bool bIsManufacturer = CDealerInfoHelper.IsManufacturer(sDealerFilename);
            if (bIsManufacturer)
            {
                TimeSpan tDiff = DateTime.Now - m_tCreationDate;
                if (tDiff.TotalDays > 370)
                {
                    return LicenseState.LicenseManufacturerExpired;
                }
                return LicenseState.LicenseOkDueToManufacturerLicense;
            }


            bool bCustomerVersion = CDealerInfoHelper.IsCustomerVersion(sVersionFilename);
            if (bCustomerVersion)
            {
                TimeSpan tDiff = DateTime.Now - m_tCreationDate;
                if (tDiff.TotalDays > 370)
                {
                    return LicenseState.LicenseCustomerExpired;
                }
                return LicenseState.LicenseOkDueToCustomerLicense;
            }
 
            // The recorded last start date is checked first. If the license was already expired on
            // that date, the result is LicenseExpiredDueToRegDate whatever today's date is, so
            // setting the clock back does not bring it back. A grace or warning result on that
            // date falls through to the check for today.
            DateTime tBefore = GetLastStartDate();
            LicenseState ticenseStateBefore = LicenseState.LicenseOk;
            if (tBefore.Year != 1)
                ticenseStateBefore = CheckLicense(tBefore);

            if (ticenseStateBefore == LicenseState.LicenseInvalid)
                return ticenseStateBefore;
            if (ticenseStateBefore == LicenseState.LicenseExpired)
                 return LicenseState.LicenseExpiredDueToRegDate;

            DateTime tNow = GetCurrentDateTime();
            // Records today before the final check. The result of the write is ignored.
            SetLastStartDate(tNow);

            return CheckLicense(tNow);
        }

        /// <summary>
        /// The year checks reject default DateTime values, which remain when a node was missing or
        /// the file was never loaded. Only the date under check may fall in 1980 itself; the stored
        /// dates must be after 1980.
        /// </summary>
        public LicenseState CheckLicense(DateTime tDateToCheck)
        {
            m_iDaysLeft = 0;
            if (m_iKdNr<=0)
                return LicenseState.LicenseInvalid;
            if (m_tCreationDate.Year <= 1980)
                return LicenseState.LicenseInvalid;
            if (m_tEndDate.Year <= 1980)
                return LicenseState.LicenseInvalid;
            if (m_tStartDate.Year <= 1980)
                return LicenseState.LicenseInvalid;

            if (tDateToCheck.Year < 1980)
                return LicenseState.LicenseInvalid;
            // Days left is the rounded difference minus one. Examples: an end date 32 days ahead
            // gives 31 (LicenseOk); 31 days ahead gives 30 (LicenseBeforeEnd). An end date equal
            // to the check date gives -1 (LicenseAfterEnd), and 45 days in the past gives -46
            // (LicenseAfterAfterEnd).
            TimeSpan tsFromNow = m_tEndDate - tDateToCheck;
            m_iDaysLeft = Convert.ToInt32(tsFromNow.TotalDays) - 1;
            if (m_iDaysLeft >= 0)
            {
                if (m_iDaysLeft > m_iDaysBeforeLicEnd)
                {
                    return LicenseState.LicenseOk;
                }
                else if (m_iDaysLeft <= m_iDaysBeforeLicEnd)
                {
                    return LicenseState.LicenseBeforeEnd;
                }
            }
            else if (m_iDaysLeft < 0)
            {
                if (Math.Abs(m_iDaysLeft) <= m_iDaysAfterEnd)
                {
                    return LicenseState.LicenseAfterEnd;
                }
                else if (Math.Abs(m_iDaysLeft) <= m_iDaysAfterDaysAfterEnd)
                {
                    return LicenseState.LicenseAfterAfterEnd;
                }
                else if (Math.Abs(m_iDaysLeft) > m_iDaysAfterDaysAfterEnd)
                {
                    return LicenseState.LicenseExpired;
                }
            }
            return LicenseState.LicenseInvalid;
        }

        /// <summary>
        /// Expects an RSAParameters object serialized as XML, which GetFileAsText deserializes;
        /// null is stored as empty.
        /// </summary>
        public void SetPrivateKey(string sKey)
        {
            if (sKey == null)
            {
                m_sPrivateKey = "";
                return;
            }

            m_sPrivateKey = sKey;
        }

        /// <summary>
        /// Read by LoadFile as XML RSAParameters. If VerifyData throws, the raw string goes to
        /// VerifyDataEx instead; null is stored as empty.
        /// </summary>
        public void SetPublicKey(string sKey)
        {
            if (sKey == null)
            {
                m_sPublicKey = "";
                return;
            }

            m_sPublicKey = sKey;
        }

        public void SetFilename(string sFilename)
        {
            if (sFilename == null)
            {
                m_sFilename = "";
                return;
            }

            m_sFilename = sFilename;
        }

        /// <summary>
        /// Directory holding the license file and the dealer files; null is stored as empty.
        /// </summary>
        public void SetPath(string sPath)
        {
            if (sPath == null)
            {
                m_sPath = "";
                return;
            }

            m_sPath = sPath;
        }

        /// <summary>
        /// The key (32 bytes) and then the IV (16 bytes) come from one derivation stream with a
        /// fixed salt. DecryptLic must take them in the same order to get the same pair. The output
        /// is Base64.
        /// </summary>
        private string EncryptLic(string sData)
        {
            byte[] data = Encoding.UTF8.GetBytes(sData);
            PasswordDeriveBytes pwDrivedBytes = new PasswordDeriveBytes(m_sEncryptionKey, new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });

            MemoryStream encStream = new MemoryStream();
            Rijndael rmc = Rijndael.Create();
            rmc.Key = pwDrivedBytes.GetBytes(32);
            rmc.IV = pwDrivedBytes.GetBytes(16);
            CryptoStream encCStream = new CryptoStream(encStream, rmc.CreateEncryptor(), CryptoStreamMode.Write);
            encCStream.Write(data, 0, data.Length);
            encCStream.Close();
            byte[] encArray = encStream.ToArray();

            return Convert.ToBase64String(encArray);
        }

        /// <summary>
        /// Mirror of EncryptLic. Invalid Base64, a wrong key or bad padding throws, and LoadFile
        /// turns that into InternalError.
        /// </summary>
        private string DecryptLic(string sCipherText)
        {
            byte[] data = Convert.FromBase64String(sCipherText);

            PasswordDeriveBytes pwDrivedBytes = new PasswordDeriveBytes(m_sEncryptionKey, new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });

            MemoryStream encStream = new MemoryStream();
            Rijndael rmc = Rijndael.Create();
            rmc.Key = pwDrivedBytes.GetBytes(32);
            rmc.IV = pwDrivedBytes.GetBytes(16);
            CryptoStream encCStream = new CryptoStream(encStream, rmc.CreateDecryptor(), CryptoStreamMode.Write);
            encCStream.Write(data, 0, data.Length);
            encCStream.Close();
            byte[] encArray = encStream.ToArray();

            return Encoding.UTF8.GetString(encArray);
        }


        /// <summary>
        /// Requires exactly one FPLicense element and reads only its direct children by name.
        /// Unknown children are ignored, and missing ones leave the earlier field values. On a
        /// parse error it returns false, but fields read before the error keep their new values.
        /// </summary>
        public bool LoadXMLData(XmlDocument XmlDoc)
        {
            try
            {
                XmlNodeList nlConnection = XmlDoc.GetElementsByTagName("FPLicense");
                if (nlConnection.Count != 1)
                    return false;

                foreach (XmlNode xmlNode in nlConnection[0].ChildNodes)
                {
                    switch (xmlNode.Name)
                    {
                        case "CreationDate":
                            m_tCreationDate = DateTime.ParseExact(xmlNode.InnerText, "yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture);
                            break;
                        case "StartDate":
                            m_tStartDate = DateTime.ParseExact(xmlNode.InnerText, "yyyy.MM.dd", CultureInfo.InvariantCulture);
                            break;
                        case "EndDate":
                            m_tEndDate = DateTime.ParseExact(xmlNode.InnerText, "yyyy.MM.dd", CultureInfo.InvariantCulture);
                            break;
                        case "CompanyName":
                            m_sCompanyName = xmlNode.InnerText;
                            break;
                        case "CompanyAddress":
                            m_sCompanyAddress = xmlNode.InnerText;
                            break;
                        case "KdNr":
                            m_iKdNr = Convert.ToInt32(xmlNode.InnerText);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the UTF-16 code units unchanged, two bytes per character, with no encoding step.
        /// </summary>
        static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Returns the first failure in this order: missing file, bad version, failed decryption or
        /// signature, missing dealer file, then customer number mismatch. Errors outside the
        /// version block become InternalError.
        /// </summary>
        public LicenseState LoadFile()
        {
            try
            {
                string sFilename = m_sPath + "\\" + "weltanix.dhlic";
                string sDealerFilename = m_sPath + "\\" + "opus_dealerinfo.dht";
                if (!File.Exists(sFilename))
                    return LicenseState.NoLicenseFile;

                StreamReader streamReader = new StreamReader(sFilename);
                string sLicData = streamReader.ReadToEnd();
                streamReader.Close();

                // For "1V..." the version is 1 and the ciphertext starts at index 2. Without a
                // "V", IndexOf gives -1, Substring throws and the outer catch returns
                // InternalError.
                int iIndex = sLicData.IndexOf("V");
                m_iLoadedVersion = Convert.ToInt32(sLicData.Substring(0, iIndex), 10);
                switch (m_iLoadedVersion)
                {
                    case m_iNewVersion:
                        {
                            try
                            {
                                string sLicDataDecrypted = DecryptLic(sLicData.Substring(iIndex + 1));
                                StringReader sr = new StringReader(sLicDataDecrypted);
                                String line;
                                string sDataPart = "";
                                string sSignature = "";
                                string sLastLine = "";
                                // Joins every line except the last with CRLF and keeps the last
                                // line as the signature. For lines A, B, S this gives data
                                // "A\r\nB\r\n" and signature S, and the trim below leaves
                                // "A\r\nB". Blank lines inside the data are dropped.
                                while ((line = sr.ReadLine()) != null)
                                {
                                    sDataPart += sLastLine;
                                    if (sLastLine.Length > 0)
                                        sDataPart += "\r\n";
                                    sLastLine = line;
                                }
                                sr.Close();
                                sSignature = sLastLine;

                                // The key is deserialized outside the verification try, so a
                                // malformed public key ends in the InternalError catch rather than
                                // the fallback.
                                XmlSerializer deSerializer = new XmlSerializer(typeof(RSAParameters));
                                StringReader rsaReader = new StringReader(m_sPublicKey);
                                RSAParameters rsaParameters = (RSAParameters)deSerializer.Deserialize(rsaReader);
                                sDataPart = sDataPart.TrimEnd(new char[] {'\r','\n'});
                                try
                                {
                                    if (!CRSASignature.VerifyData(sDataPart, sSignature, rsaParameters))
                                    {
                                        return LicenseState.InvalidSignature;
                                    }
                                }
                                catch (Exception)
                                {
                                    if (!CRSASignature.VerifyDataEx(sDataPart, sSignature, m_sPublicKey))
                                    {
                                        return LicenseState.InvalidSignature;
                                    }
                                }

                                XmlDocument xmlDoc = new XmlDocument();
                                // Leaving the resolver null means no external DTDs or entities are
                                // fetched while parsing.
                                xmlDoc.XmlResolver = null;
                                xmlDoc.LoadXml(sDataPart);
                                // The return value is ignored; missing or broken fields surface
                                // later through the range checks in CheckLicense.
                                LoadXMLData(xmlDoc);
                            }
                            catch (System.Exception exp)
                            {
                                LORDELIX.Logging.DhTrace.Logger.Send(exp);
                                return LicenseState.InternalError;
                            }
                        }
                        break;
                    default:
                        return LicenseState.InvalidFileVersion;
                }

                // The dealer file is checked only after the signature is verified, and the
                // customer numbers must match exactly.
                if (!File.Exists(sDealerFilename))
                {
                    return LicenseState.NoDealerInfoDht;
                }
                int iKdNrInFile = CDealerInfoHelper.GetCustomerNumber(sDealerFilename);
                if (m_iKdNr != iKdNrInFile)
                {
                    return LicenseState.NoMatchingKdNr;
                }

            }
            catch (Exception)
            {
                return LicenseState.InternalError;
            }

            return LicenseState.LoadOk;
        }



        /// <summary>
        /// Elements are written in a fixed order: CreationDate, StartDate, EndDate, KdNr,
        /// CompanyName, CompanyAddress. With default writer settings the output is not indented, so
        /// the XML stays on one line, apart from any newlines inside the company values. The date
        /// formats match the ParseExact patterns in LoadXMLData.
        /// </summary>
        private string GetXmlData()
        {
            XmlDocument xmlDocument = new XmlDocument();

            XmlElement xmlNodeBase = xmlDocument.CreateElement("", "FPLicense", "");
            xmlDocument.AppendChild(xmlNodeBase);

            XmlElement xmlNodeCompanyCreationDate = xmlDocument.CreateElement("", "CreationDate", "");
            xmlNodeBase.AppendChild(xmlNodeCompanyCreationDate);
            XmlText xmlTextNodeCompanyCreationDate = xmlDocument.CreateTextNode(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"));
            xmlNodeCompanyCreationDate.AppendChild(xmlTextNodeCompanyCreationDate);

            XmlElement xmlNodeNodeCompanyStartDate = xmlDocument.CreateElement("", "StartDate", "");
            xmlNodeBase.AppendChild(xmlNodeNodeCompanyStartDate);
            XmlText xmlTextNodeCompanyStartDate = xmlDocument.CreateTextNode(m_tStartDate.ToString("yyyy.MM.dd"));
            xmlNodeNodeCompanyStartDate.AppendChild(xmlTextNodeCompanyStartDate);


            XmlElement xmlNodeNodeCompanyEndDate = xmlDocument.CreateElement("", "EndDate", "");
            xmlNodeBase.AppendChild(xmlNodeNodeCompanyEndDate);
            XmlText xmlTextNodeCompanyEndDate = xmlDocument.CreateTextNode(m_tEndDate.ToString("yyyy.MM.dd"));
            xmlNodeNodeCompanyEndDate.AppendChild(xmlTextNodeCompanyEndDate);


            XmlElement xmlNodeNodeCompanyKdNr = xmlDocument.CreateElement("", "KdNr", "");
            xmlNodeBase.AppendChild(xmlNodeNodeCompanyKdNr);
            XmlText xmlTextNodeCompanyKdNr = xmlDocument.CreateTextNode("" + m_iKdNr);
            xmlNodeNodeCompanyKdNr.AppendChild(xmlTextNodeCompanyKdNr);

            XmlElement xmlNodeNodeCompanyName = xmlDocument.CreateElement("", "CompanyName", "");
            xmlNodeBase.AppendChild(xmlNodeNodeCompanyName);
            XmlText xmlTextNodeCompanyName = xmlDocument.CreateTextNode(m_sCompanyName);
            xmlNodeNodeCompanyName.AppendChild(xmlTextNodeCompanyName);

            XmlElement xmlNodeNodeCompanyAddress= xmlDocument.CreateElement("", "CompanyAddress", "");
            xmlNodeBase.AppendChild(xmlNodeNodeCompanyAddress);
            XmlText xmlTextNodeCompanyAddress = xmlDocument.CreateTextNode(m_sCompanyAddress);
            xmlNodeNodeCompanyAddress.AppendChild(xmlTextNodeCompanyAddress);

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw))
                {
                    xmlDocument.WriteTo(xw);
                    xw.Flush();
                    return sw.ToString();
                }
            }
        }

        /// <summary>
        /// The signature covers exactly the XML text. LoadFile rebuilds that text by joining all
        /// lines before the last and trimming trailing CR and LF, so the XML must not end in a line
        /// break. The literal 1 in the prefix must equal m_iNewVersion.
        /// </summary>
        public string GetFileAsText()
        {
            string sData = GetXmlData();

            XmlSerializer deSerializer = new XmlSerializer(typeof(RSAParameters));
            StringReader rsaReader = new StringReader(m_sPrivateKey);
            RSAParameters rsaParameters = (RSAParameters)deSerializer.Deserialize(rsaReader);
            string sSignature = CRSASignature.SignData(sData, rsaParameters);

            string sLicData = sData + "\r\n" + sSignature;
            string sLicDataCrypted = EncryptLic(sLicData);

            return 1 + "V" + sLicDataCrypted;
        }

    }

 
}
