/*
 * Writes an INI-style setup file in three parts. A [Version] section holds the scalar settings, an
 * optional [SetupInformation] section is built from DataTable rows flagged setup=1, and an
 * optional [Registry] section follows. Setup values are passed through DeCompressData,
 * Base64-encoded except for icon and logo keys, and split into numbered keys of at most 50000
 * characters. Registry values are always Base64-encoded. Any exception closes the writer and is
 * rethrown.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace Lordelix.Weltanix.Updater.Tools
{
    class SetupInformation
    {
        /// <summary>
        /// Writes the setup information.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="version">The version.</param>
        /// <param name="vsVersion">The vs version.</param>
        /// <param name="CdDvd">if set to <c>true</c> [cd dvd].</param>
        /// <param name="name">The name.</param>
        /// <param name="pm2009">if set to <c>true</c> [pm2009].</param>
        /// <param name="type">The type.</param>
        /// <param name="endCustomer">if set to <c>true</c> [end customer].</param>
        /// <param name="dtDsData">The dt ds data.</param>
        /// <param name="dtRegistryValues">The dt registry values.</param>
        /// <exception cref="System.Exception"></exception>
        internal static void Write(string filePath, string version, int vsVersion, bool CdDvd, string name, bool pm2009, int type, bool endCustomer, DataTable dtDsData, DataTable dtRegistryValues)
        {
            // Declared outside the try so the catch block can close a partly written file.
            System.IO.StreamWriter sw = null;

            try
            {

                // Passing false overwrites any existing file, and Encoding.Default is also used
                // for the Base64 byte conversions below.
                sw = new System.IO.StreamWriter(filePath, false, Encoding.Default);
                sw.WriteLine("[Version]");
                sw.WriteLine("Version=" + version);
                sw.WriteLine("Studio=" + vsVersion);
                // Booleans are written as 1 or 0, as with Manager and Customer below.
                sw.WriteLine(string.Format("Media={0}", CdDvd ? 1 : 0));

                // The Name line is left out entirely when name is null or empty.
                if (!string.IsNullOrEmpty(name))
                {
                    sw.WriteLine("Name=" + name);
                }
                
                sw.WriteLine("Type=" + type);
                sw.WriteLine(string.Format("Manager={0}", (pm2009) ? 1 : 0));
                sw.WriteLine(string.Format("Customer={0}", (endCustomer) ? 1 : 0));

                if ((dtDsData != null) && (dtDsData.Rows.Count != 0))
                {
                    string strKeyValue, strValue, strInsValue;
                    int i;

                    strKeyValue = string.Empty;
                    strValue = string.Empty;
                    strInsValue = string.Empty;
                    i = 0;

                    #region Setup
                    // Only rows whose setup column equals 1 are written. The section header
                    // appears if at least one row matches, even if every matching row is then
                    // skipped for a missing keyValue.
                    DataRow[] rows = dtDsData.Select("setup=1");
                    if (rows != null && rows.Length > 0)
                    {
                        sw.WriteLine("[SetupInformation]");

                        for (int j = 0; j < rows.Length; j++)
                        {
                            if ((rows[j]["keyValue"] != DBNull.Value) && (rows[j]["keyValue"] != null))
                            {
                                strKeyValue = rows[j]["key"].ToString();
                                // The chunk counter restarts for each key.
                                i = 0;
                                strValue = LORDELIX.Opus.Nucleus.Coding.Compress.DeCompressData(rows[j]["keyValue"].ToString());

                                // Key matching is case-insensitive. A key equal to
                                // applicationicon, or any key containing logo, keeps its
                                // decompressed text as is, and every other value is Base64-encoded
                                // from its Encoding.Default bytes.
                                bool a = !strKeyValue.ToLower().Equals("applicationicon");
                                bool b = !strKeyValue.ToLower().Contains("logo");

                                if (a && b)
                                {
                                    strValue = Convert.ToBase64String(Encoding.Default.GetBytes(strValue));
                                }

                                // Splits long values into 50000-character parts, written as key=,
                                // then key_1=, key_2= and so on. For example, 120000 characters
                                // give key (50000), key_1 (50000) and key_2 (20000), while exactly
                                // 100000 give only key and key_1, because the loop runs only while
                                // more than 50000 remain.
                                while (strValue.Length > 50000)
                                {
                                    strInsValue = strValue.Substring(0, 50000);
                                    strValue = strValue.Substring(50000);

                                    if (i != 0)
                                    {
                                        sw.WriteLine(string.Format("{0}_{1}={2}", strKeyValue, i, strInsValue));
                                    }
                                    else
                                    {
                                        sw.WriteLine(string.Format("{0}={1}", strKeyValue, strInsValue));
                                    }
                                    i++;
                                }

                                // An empty value writes no line at all for this key.
                                if (strValue.Length != 0)
                                {
                                    if (i == 0)
                                    {
                                        sw.WriteLine(string.Format("{0}={1}", strKeyValue, strValue));
                                    }
                                    else
                                    {
                                        sw.WriteLine(string.Format("{0}_{1}={2}", strKeyValue, i, strValue));
                                    }
                                }
                            }
                            
                        }
                    }
                    #endregion

                }

                if ((dtRegistryValues != null) && (dtRegistryValues.Rows.Count != 0))
                {
                    sw.WriteLine("[Registry]");
                    foreach (DataRow row in dtRegistryValues.Rows)
                    {
                        // Each registry row becomes regName= followed by the Base64 of regValue,
                        // with no length splitting.
                        sw.WriteLine(string.Format("{0}={1}",
                                row["regName"],
                                Convert.ToBase64String(Encoding.Default.GetBytes(row["regValue"].ToString()))
                            ));
                    }
                }

                // Close flushes the buffered text to the file before Dispose.
                sw.Close();
                sw.Dispose();
            }
            catch (Exception)
            {
                if (sw != null)
                {
                    // Errors from closing are swallowed so the original exception reaches the
                    // rethrow.
                    try
                    {
                        sw.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        sw.Dispose();
                    }
                    catch
                    {
                    }
                    sw = null;
                }
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
