/*
 * Writes an INI-style setup file from flags and two optional data tables, returning true on
 * success and false if anything throws. A [Version] section always comes first, then
 * [SetupInformation] from dtDsData rows whose setup column is 1, then [Registry] from every
 * dtRegistryValues row. Long setup values are split over numbered keys of at most 50000 characters
 * each.
 */
using System;
using System.Text;
using System.Data;
using static LORDELIX.Opus.Nucleus.Coding;
namespace LORDELIX.Opus.Minor.Tools
{
    public class SetupInformation
    {
        private SetupInformation()
        {
        }

        /// <summary>
        /// create the setup information
        /// </summary>
        public static bool Write(string filePath,string version, 
                                       int vsVersion,
                                       bool CdDvd,
                                       string name,
                                       bool pm2009,
                                       int type,
                                       bool endCustomer,
                                       DataTable dtDsData,
                                       DataTable dtRegistryValues)
        {
            // Declared outside the using block so the catch handler can still reach and close it.
            System.IO.StreamWriter writer = null;  
            try
            {   
                // Append is false, so an existing file is overwritten; text is written in the
                // system default encoding.
                using(writer = new System.IO.StreamWriter(filePath, false, Encoding.Default))     
                {
                    writer.WriteLine("[Version]");
                    writer.WriteLine(string.Format("Version={0}", version));
                    writer.WriteLine(string.Format("Studio={0}", vsVersion));
                    if (CdDvd)
                        writer.WriteLine("Media=1");
                    else
                        writer.WriteLine("Media=0");

                    if (!string.IsNullOrEmpty(name))
                        writer.WriteLine("Name="+name);

                    writer.WriteLine(string.Format("Type={0}", type));
                    
                    if (pm2009)
                        writer.WriteLine("Manager=1");
                    else
                        writer.WriteLine("Manager=0");

                    
                    if (endCustomer)
                        writer.WriteLine("Customer=1");
                    else
                        writer.WriteLine("Customer=0");

                    if (dtDsData != null && dtDsData.Rows.Count != 0)
                    {
                        string keyName = string.Empty;
                        string keyValue = string.Empty;
                        string keyWrite = string.Empty;
                        int i = 0;
                        // The filter expression needs a setup column; if it is missing, Select
                        // throws and Write returns false.
                        DataRow[] rows = dtDsData.Select("setup=1");
                        if (rows != null && rows.Length != 0)
                        {
                            // The header is written whenever a row matches, even if every matching
                            // row is then skipped for a null keyValue.
                            writer.WriteLine("[SetupInformation]");
                            for (int r = 0; r < rows.Length; r++)
                            {
                                if (rows[r]["keyValue"] != DBNull.Value && rows[r]["keyValue"] != null)
                                {
                                    keyName = rows[r]["key"].ToString();
                                    // i counts the chunks already written for this key and
                                    // restarts at zero for each row.
                                    i = 0;
                                    keyValue = Compress.DeCompressData(rows[r]["keyValue"].ToString());
                                    
                                    // A key equal to applicationicon (any case) or containing logo
                                    // keeps the text from DeCompressData; every other value is
                                    // Base64-encoded from its default-encoding bytes.
                                    bool applIcon = !keyName.ToLower().Equals("applicationicon");
                                    bool onlylogo = !(keyName.ToLower().Contains("logo"));
                                    if (onlylogo && applIcon)
                                        keyValue = Convert.ToBase64String(Encoding.Default.GetBytes(keyValue));
                                    // For 120000 characters the loop writes key= with the first
                                    // 50000 and key_1= with the next 50000, leaving 20000 and i at
                                    // 2.
                                    while (keyValue.Length > 50000)
                                    {
                                        // zuerst wegschreiben
                                        keyWrite = keyValue.Substring(0, 50000);
                                        keyValue = keyValue.Substring(50000);
                                        if (i != 0)
                                            writer.WriteLine(string.Format("{0}_{1}={2}", keyName, i, keyWrite));
                                        else
                                            writer.WriteLine(string.Format("{0}={1}", keyName, keyWrite));
                                        i++;
                                    }
                                    // Here that remainder becomes key_2; exactly 50000 characters
                                    // skip the loop and become plain key=, while an empty value
                                    // writes nothing.
                                    if (keyValue.Length != 0)
                                    {
                                        if (i == 0)
                                            writer.WriteLine(string.Format("{0}={1}", keyName, keyValue));
                                        else
                                            writer.WriteLine(string.Format("{0}_{1}={2}", keyName,i, keyValue));
                                    }
                                }
                            }
                        }
                    }

                    if (dtRegistryValues != null && dtRegistryValues.Rows.Count != 0)
                    {
                        writer.WriteLine("[Registry]");
                        foreach(DataRow row in dtRegistryValues.Rows)
                        {
                            // regName is written as it is, and regValue is Base64-encoded from its
                            // default-encoding bytes.
                            writer.WriteLine(string.Format("{0}={1}",row["regName"],Convert.ToBase64String(Encoding.Default.GetBytes(row["regValue"].ToString()))));
                        }
                    }

                    writer.Close();
                    writer.Dispose();
                }

                return true;
            }
            catch
            {
                // The file already exists once the writer has opened, so a failure can leave it
                // with partial content.
                if (writer != null)
                {
                    try
                    {
                        writer.Close();
                    }
                    catch { }
                    // Each cleanup call is guarded on its own, so a failing Close still lets
                    // Dispose run.
                    try
                    {
                        writer.Dispose();
                    }
                    catch { }
                    writer = null;
                }

                
                // Callers see only success or failure; the exception itself is discarded.
                return false;
            }   
        }
    }
}
