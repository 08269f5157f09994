/*
 * Fetches three server-provided files through a caller-supplied callback and writes them into a
 * destination folder. Each method builds positional string parameters and calls the callback with
 * its own MainType and Request.Type.Get. It takes parameter 1 of the response and rejects it when
 * it is empty or the literal "false". It then Base64-decodes the value and writes the bytes to a
 * fixed file name. Failures are logged through CDHTraceEx.Assert and reported by returning false.
 */
using LORDELIX.Extensions;
using LORDELIX.Logging;
using static LORDELIX.Opus.Nucleus.Coding;
using static LORDELIX.Opus.Nucleus.Core.Request;
using LORDELIX.ZipLib;
using System;
using System.IO;

namespace LORDELIX.Opus
{
    /// <summary> 
    /// Class for the retailer own informations
    /// </summary> 
    public class OpusTables
    {
        #region delegates
        /// <summary>
        /// The callback gets the main request, the sub-request and the positional parameters. It
        /// returns the raw response, from which parameter 1 is read.
        /// </summary>
        public delegate string Response_Get(MainType mainRequest, LORDELIX.Opus.Nucleus.Core.Request.Type SubRequest, params string[] p);
        #endregion delegates

        /// <summary>
        /// Internal and empty, because every member used here is static.
        /// </summary>
        internal OpusTables()
        {
        }

        public static bool RetrieveOpusDealerInfo(OpusTables.Response_Get CallBack, string sDestPath, int iKdNr, bool bIsManufacturerVersion, int iLicenseVersion = 0)
        {
            // The separator is always added, so sDestPath should not end with one: C:\d becomes
            // C:\d\opus_dealerinfo.dht.
            string sDestinationOPUS_Info = string.Format("{0}{1}opus_dealerinfo.dht", sDestPath, Path.DirectorySeparatorChar);
            string sFileContent = "";

            // The order is customer number, manufacturer flag, license version. The bools turn
            // into "True" or "False".
            string[] parameter = new string[3] { iKdNr.ToString(), bIsManufacturerVersion.ToString(), iLicenseVersion.ToString() };

            try
            {
                string response = CallBack(MainType.GetOpusDealerInfoFile, LORDELIX.Opus.Nucleus.Core.Request.Type.Get, parameter);
                sFileContent = Response.Get_Parameter(response, 1);
            }
            catch (Exception e)
            {
                // A failed call leaves sFileContent empty, so the check below returns false.
                CDHTraceEx.Assert(false, e);
            }
            if (string.IsNullOrEmpty(sFileContent))
            {
                CDHTraceEx.Assert(false, "RetrieveOpusDealerInfo Error (" + iKdNr + "): No Data from Server");
                return false;
            }
            // Case-sensitive comparison; the literal "false" is taken as a refusal from the
            // server.
            if (sFileContent.Equals("false"))
            {
                CDHTraceEx.Assert(false, "RetrieveOpusDealerInfo Error (" + iKdNr + "):\"false\" from Server");
                return false;
            }

            FileStream fMyFile = null;

            // Daten decodieren und in Datei speichern
            byte[] buffer;
            try
            {
                // A FormatException here returns false before the old file is touched, so the
                // previous file stays in place.
                buffer = Convert.FromBase64String(sFileContent);
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, "RetrieveOpusDealerInfo Error (" + iKdNr + "):" + e.Message);
                return false;
            }

            try
            {
                // Deleting first makes OpenOrCreate start from an empty file, so no stale trailing
                // bytes remain when the new content is shorter.
                if (File.Exists(sDestinationOPUS_Info))
                {
                    File.Delete(sDestinationOPUS_Info);
                }
                fMyFile = new FileStream(sDestinationOPUS_Info, FileMode.OpenOrCreate, FileAccess.Write);
                fMyFile.Write(buffer, 0, buffer.Length);
                fMyFile.Close();
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, "RetrieveOpusDealerInfo Error (" + iKdNr + "):" + e.Message);
                // Closes the stream on failure. The target may by then be deleted or only partly
                // written.
                if (fMyFile != null)
                {
                    fMyFile.Close();
                }
                return false;
            }
            return true;
        }

        public static bool RetrieveOpusDVersion(
            OpusTables.Response_Get CallBack,
            string sDestPath,
            int iKdNr,
            string sDStrangName,
            int iDStrang,
            int iHV,
            int iNV,
            int iRV,
            bool bIsEndCustomerVersion)
        {
            string sDestinationOPUS_Info = string.Format("{0}{1}opus_dversion.dht", sDestPath, Path.DirectorySeparatorChar);
            // Seven positional parameters: customer number, name, DStrang, HV, NV, RV,
            // end-customer flag. The ints become strings through concatenation with "".
            string[] parameter = new string[7] { iKdNr + "", sDStrangName, iDStrang + "", iHV + "", iNV + "", iRV + "", bIsEndCustomerVersion + "" };

            string sFileContent = "";
            try
            {
                string response = CallBack(MainType.GetOpusDVersionFile, LORDELIX.Opus.Nucleus.Core.Request.Type.Get, parameter);
                sFileContent = Response.Get_Parameter(response, 1);
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, e);
            }

            if (string.IsNullOrEmpty(sFileContent))
            {
                CDHTraceEx.Assert(false, "No Data from Server");
                return false;
            }
            if (sFileContent.Equals("false"))
            {
                CDHTraceEx.Assert(false, "\"false\" from Server");
                return false;
            }

            FileStream fMyFile = null;

            // Daten decodieren und in Datei speichern
            byte[] buffer;
            try
            {
                buffer = Convert.FromBase64String(sFileContent);
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, e);
                return false;
            }

            try
            {
                // FileMode.Create truncates an existing file. It is reached only after a
                // successful decode, so bad data leaves the old file untouched.
                fMyFile = new FileStream(sDestinationOPUS_Info, FileMode.Create, FileAccess.Write);
                fMyFile.Write(buffer, 0, buffer.Length);
                fMyFile.Close();
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, e);
                if (fMyFile != null)
                {
                    fMyFile.Close();
                }
                return false;
            }
            return true;
        }

        public static bool RetrieveManufacturerDependencyFile(
            OpusTables.Response_Get CallBack,
            string sDestPath, int iKdNr, int iHV, int iNV, int iRV, int iDStrang)
        {
            string sDestinationOPUS_Info = string.Format("{0}{1}ManufacturerDependencies.dat", sDestPath, Path.DirectorySeparatorChar);
            string sFileContent = "";

            // Five positional parameters. The order here is customer number, HV, NV, RV, DStrang,
            // unlike RetrieveOpusDVersion, where DStrang comes before HV.
            string[] parameter = new string[5] { iKdNr.ToString(), iHV.ToString(), iNV.ToString(), iRV.ToString(), iDStrang.ToString() };

            try
            {
                string response = CallBack(MainType.GetManufacturerDependencyFile, LORDELIX.Opus.Nucleus.Core.Request.Type.Get, parameter);
                sFileContent = Response.Get_Parameter(response, 1);
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, e);
            }
            if (string.IsNullOrEmpty(sFileContent))
            {
                CDHTraceEx.Assert(false, "No Data from Server");
                return false;
            }
            if (sFileContent.Equals("false"))
            {
                CDHTraceEx.Assert(false, "\"false\" from Server");
                return false;
            }

            FileStream fMyFile = null;

            // Daten decodieren und in Datei speichern
            byte[] buffer;
            try
            {
                buffer = Convert.FromBase64String(sFileContent);
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, e);
                return false;
            }

            try
            {
                // Truncates any existing file, as in RetrieveOpusDVersion.
                fMyFile = new FileStream(sDestinationOPUS_Info, FileMode.Create, FileAccess.Write);
                fMyFile.Write(buffer, 0, buffer.Length);
                fMyFile.Close();
            }
            catch (Exception e)
            {
                CDHTraceEx.Assert(false, e);
                if (fMyFile != null)
                {
                    fMyFile.Close();
                }
                return false;
            }
            return true;
        }
    }
}
