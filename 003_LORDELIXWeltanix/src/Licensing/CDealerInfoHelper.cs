/*
 * Reads licensing flags, a customer number and version data from .dht table files through
 * CSimpleTableEditor. Each lookup scans the rows for the first one whose column 0 matches a tag
 * case-insensitively, then reads one column of that row as an integer. A missing file, missing
 * row, empty cell or any exception, including a non-numeric cell, yields false or 0.
 * GetVersionFromFile instead reads row 0 directly.
 */
using System;
using System.Text;
using System.IO;

using LORDELIX.DHTable;

namespace LORDELIX.Weltanix.Licensing
{
    public class CDealerInfoHelper {
        #region [CDealerInfoHelper]

        /// <summary>
        /// True only when the first "DISTRIBUTION" row holds 1 in column 6.
        /// </summary>
        public static bool IsCustomerVersion(string sPath)
        {
            if (!File.Exists(sPath))
            {
                return false;
            }
            CSimpleTableEditor dhtEditor = new CSimpleTableEditor();
            try
            {
                dhtEditor.ReadFile(sPath);
                // Das File wird von Hand geschrieben, daher die Schleife die durch alle Eintrige durchläuft
                string keys;
                int count = dhtEditor.GetRowCount();
                for (long i = 0; i < count; i++)
                {

                    // GetString takes column, row and a default; later rows with the same tag are
                    // never examined.
                    if (String.Compare(dhtEditor.GetString(0, i, string.Empty), @"DISTRIBUTION", true) == 0)
                    {
                        keys = dhtEditor.GetString(6, i, string.Empty)    ;
                        if (!string.IsNullOrEmpty(keys))
                        {
                            // "1" gives true and "2" gives false. A non-numeric cell such as "x"
                            // throws FormatException, which the catch turns into false.
                            if (System.Convert.ToInt32(keys) == 1)
                            {
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                }
            }
            catch (Exception )
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// True only when the first "HAUSADRESSE" row holds 1 in column 15.
        /// </summary>
        public static bool IsAdm(string sPath)
        {
            if (!File.Exists(sPath))
            {
                return false;
            }
            CSimpleTableEditor dhtEditor = new CSimpleTableEditor();
            try
            {
                dhtEditor.ReadFile(sPath);
                // Hausadresse lesen
                // Das File wird von Hand geschrieben, daher die Schleife die durch alle Eintrige durchläuft
                string keys;
                int count = dhtEditor.GetRowCount();
                for (long i = 0; i < count; i++)
                {

                    if (String.Compare(dhtEditor.GetString(0, i, string.Empty), @"HAUSADRESSE", true) == 0)
                    {
                        keys = dhtEditor.GetString(15, i, string.Empty);
                        if (!string.IsNullOrEmpty(keys))
                        {
                            if (System.Convert.ToInt32(keys) == 1)
                            {
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                }
            }
            catch (Exception )
            {
                return false;
            }
            return false;

        }

        /// <summary>
        /// Reads the same "HAUSADRESSE" row as IsAdm but column 14, and is true only for the value
        /// 3.
        /// </summary>
        public static bool IsEvaluationVersion(string sPath)
        {
            if (!File.Exists(sPath))
            {
                return false;
            }
            CSimpleTableEditor dhtEditor = new CSimpleTableEditor();
            try
            {
                dhtEditor.ReadFile(sPath);
                // Hausadresse lesen
                // Das File wird von Hand geschrieben, daher die Schleife die durch alle Eintrige durchläuft
                string keys;
                int count = dhtEditor.GetRowCount();
                for (long i = 0; i < count; i++)
                {

                    if (String.Compare(dhtEditor.GetString(0, i, string.Empty), @"HAUSADRESSE", true) == 0)
                    {
                        keys = dhtEditor.GetString(14, i, string.Empty);
                        if (!string.IsNullOrEmpty(keys))
                        {
                            if (System.Convert.ToInt32(keys) == 3)
                            {
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                }
            }
            catch (Exception )
            {
                return false;
            }
            return false;

        }

        /// <summary>
        /// True only when the first "HERSTELLERVERSION" row holds 1 in column 1.
        /// </summary>
        public static bool IsManufacturer(string sPath)
        {
            if (!File.Exists(sPath))
            {
                return false;
            }
            CSimpleTableEditor dhtEditor = new CSimpleTableEditor();
            try
            {
                dhtEditor.ReadFile(sPath);
                // Das File wird von Hand geschrieben, daher die Schleife die durch alle Eintrige durchläuft
                string keys;
                int count = dhtEditor.GetRowCount();
                for (long i = 0; i < count; i++)
                {

                    if (String.Compare(dhtEditor.GetString(0, i, string.Empty), @"HERSTELLERVERSION", true) == 0)
                    {
                        keys = dhtEditor.GetString(1, i, string.Empty);
                        if (!string.IsNullOrEmpty(keys))
                        {
                            if (System.Convert.ToInt32(keys) == 1)
                            {
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                }
            }
            catch (Exception )
            {
                return false;
            }
            return false;

        }

        /// <summary>
        /// Returns column 1 of the first "HAUSADRESSE" row as an integer. A missing file, row or
        /// cell gives 0, and so does a value that is not a number or does not fit an int.
        /// </summary>
        public static int GetCustomerNumber(string sPath)
        {
            if (!File.Exists(sPath))
            {
                return 0;
            }
            CSimpleTableEditor dhtEditor = new CSimpleTableEditor();
            try
            {
                dhtEditor.ReadFile(sPath);
                // Hausadresse lesen
                // Das File wird von Hand geschrieben, daher die Schleife die durch alle Eintrige durchläuft
                string keys;
                int count = dhtEditor.GetRowCount();
                for (long i = 0; i < count; i++)
                {

                    if (String.Compare(dhtEditor.GetString(0, i, string.Empty), @"HAUSADRESSE", true) == 0)
                    {
                        keys = dhtEditor.GetString(1, i, string.Empty);
                        if (!string.IsNullOrEmpty(keys))
                        {
                            return System.Convert.ToInt32(keys);
                        }
                        return 0;
                    }
                }
            }
            catch (Exception )
            {
                return 0;
            }
            return 0;

        }

        /// <summary>
        /// Reads row 0: column 1 is the main label and columns 2 to 4 are the version parts.
        /// Example: label "V" with parts "3", "5", "12" gives main "V ", small "3.5.12", full "V
        /// 3.5.12" and iVersion 30512. On failure the method returns false, but the out values
        /// already assigned before the throw remain set.
        /// </summary>
        public static bool GetVersionFromFile(string sPath, out string sMainVersionString, out string sVersionString, out int iVersion, out string sSmallVersion)
        {
            sMainVersionString = "";
            sVersionString = "";
            iVersion = 0;
            sSmallVersion = "";
            if (!File.Exists(sPath))
            {
                return false;
            }
            CSimpleTableEditor dhtEditor = new CSimpleTableEditor();
            try
            {
                dhtEditor.ReadFile(sPath);
                // Version lesen
                        sMainVersionString = dhtEditor.GetString(1, 0, "---") + " ";
                        sVersionString = sMainVersionString;
                        sSmallVersion = String.Format("{0}.{1}.{2}", dhtEditor.GetString(2, 0, "?"),
                            dhtEditor.GetString(3, 0, "?"), dhtEditor.GetString(4, 0, "?"));
                        sVersionString += sSmallVersion;
                        // D2 pads the second and third parts to two digits (5 becomes "05"); the
                        // first part is taken as text. A missing cell defaults to "?", which makes
                        // a conversion throw and the method return false.
                        string versiontoint = String.Format("{0}{1:D2}{2:D2}", dhtEditor.GetString(2, 0, "?"),
                            System.Convert.ToInt32(dhtEditor.GetString(3, 0, "?")), System.Convert.ToInt32(dhtEditor.GetString(4, 0, "?")));
                        iVersion = System.Convert.ToInt32(versiontoint);
            }
            catch (Exception )
            {
                return false;
            }
            return true;

        }

        #endregion [CDealerInfoHelper]
    }

}
