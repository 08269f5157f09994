/*
 * Builds a 7z archive from everything under root\manufacturer that passes the include and exclude
 * patterns in a named .conf filter file. The archive is named from the manufacturer, the filter
 * name and a timestamp. Zip records the output path and calls ZipNew. ZipNew collects the files
 * recursively and filters them; Filter reads the filter file itself. ZipNew then stamps the date,
 * builds the archive name and runs 7za.exe with a list file of paths relative to the manufacturer
 * folder. Filelist and filterlist are instance fields that are only ever appended to, so repeated
 * Zip calls on one instance carry the earlier entries forward. Any failure is logged and rethrown
 * as InvalidOperationException.
 */
using LORDELIX.Extensions;
using LORDELIX.Logging;
using LORDELIX.ZipLib.General;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace LORDELIX.Opus.Nucleus.Zip
{
    public class SvenZip
    {
        private string filterlist;
        /// <summary>
        /// Filled by GetFiles and never cleared; GetFiles returns this same list object.
        /// </summary>
        private List<string> Filelist = new List<string>();

        private string rootpath;
        private string manufacturername;
        private string date;
        private string filtername;
        /// <summary>
        /// Set in ZipNew before packing starts. OutputFileName is therefore null before the first
        /// Zip, and it keeps the new name even when packing then fails.
        /// </summary>
        private string outputFilename;

        public SvenZip(string root, string manuf, string fn)
        {
            // One log file per day, named month, day and four-digit year, in an OpusZipping folder
            // under the temp directory.
            var appPath = System.IO.Path.Combine(
                           System.IO.Path.GetTempPath(),
                           "OpusZipping",
                           DateTime.Now.ToString("MMddyyyy") + ".log");

            LORDELIX.Logging.CDHTraceEx.SetLogFile(appPath);

            manufacturername = manuf;
            filtername = fn;
            rootpath = root;
        }

        public string OutputFileName { get { return outputFilename; } }
        
        public bool Zip(string outputPath)
        {
            // Overwrites outputPath.txt at the root of the drive that holds the temp directory
            // with the requested output path.
            File.WriteAllText(Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "outputPath.txt"), outputPath);
            return ZipNew(filtername, outputPath);
        }

        public static void ZipFiles(string[] Files, string sOutFile, string CommonRoot)
        {
            // Precondition: every entry in Files must begin with CommonRoot, because the list is
            // built by cutting that many characters off the front. For example, root D:\root\M
            // becomes D:\root\M\ (10 characters), and D:\root\M\a\b.txt is written as a\b.txt. A
            // shorter path throws ArgumentOutOfRangeException.
            CommonRoot = CommonRoot.AppendPathSeperatorIfNeeded();
            int iCommonRootLen = CommonRoot.Length;

            string sTempPath = Path.GetTempPath();
            string sPrefix = "opus_";

            string sInputFileListName = sTempPath + sPrefix + Guid.NewGuid().ToString() + ".txt";

            using (System.IO.StreamWriter file =
                new System.IO.StreamWriter(sInputFileListName))
            {

                foreach (var item in Files)
                {
                    file.WriteLine(item.Substring(iCommonRootLen));
                }
            }

            // 7-Zip switches: a adds to a 7z-type archive, -bsp1/-bso1/-bse1 send progress, output
            // and errors to stdout, -mmt enables multithreading, and @ reads the names from the
            // list file. Those names resolve against WorkingDirectory, which is set to CommonRoot.
            string sFormat = "a -t7z -bsp1 -bso1 -bse1 -mmt \"" + sOutFile + "\" \"@" + sInputFileListName + "\"";
            Process PackProcess = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "." + Path.DirectorySeparatorChar + "7za.exe",
                    Arguments = sFormat,
                    UseShellExecute = false,
                    RedirectStandardOutput = false,
                    CreateNoWindow = false,
                    WorkingDirectory = CommonRoot
                }
            };
            PackProcess.Start();
            // Blocks until the packer ends; a failed pack throws.
            PackProcess.WaitForExit();
            if (PackProcess.ExitCode != 0)
                throw new Exception("7za.exe ended with exit code " + PackProcess.ExitCode);
        }

        /// <summary>
        /// Returns true on success. On failure it throws instead, so the false assignment in the
        /// catch is never returned.
        /// </summary>
        private bool ZipNew(string filter, string outputpath)
        {
            bool zipSuccessfully = true;
            List<string> lstFiles = new List<string>();
            List<string> filterList = new List<string>();

            try
            {
                string zipDir = System.IO.Path.Combine(rootpath, manufacturername);
                // GetFiles returns null when the manufacturer folder is missing. Filter then
                // throws on the null list, which ends in the catch below; that is why the message
                // guards lstFiles against null.
                lstFiles = GetFiles();

                #region [....]
                filterList = Filter(lstFiles);
                #endregion [....]

                //Dateiname wird zusammengesetzt:
                //Hersteller_Filter_Name_Jahr_Monat_Tag_Stunde_Minute_Sekunde.7z
                string sFilter = "_" + filter + "_";
                // Must run before the name is built, because the name reads the date field.
                GetDate();

                var zipExt = new ZipExtension();
                // The extension comes from the LZMA type, which matches the -t7z archive type used
                // by ZipFiles.
                var ext = zipExt.GetExtension(CompressionType.LZMA);

                //Targetname mit ext && with path
                outputFilename = "SZ_" + manufacturername + sFilter + date + ext;

                var sTargetFileName = System.IO.Path.Combine(outputpath, outputFilename);

                #region [....]
                // zipDir is passed as the common root. This works because Directory.GetFiles
                // returns paths prefixed with zipDir exactly as it was passed, so every filtered
                // path starts with it.
                ZipFiles(filterList.ToArray(), sTargetFileName, zipDir);
                #endregion [....]
            }
            catch (Exception ex)
            {
                zipSuccessfully = false;
                // Logs the archive name and every filtered path before rethrowing. If the failure
                // came before naming, outputFilename still holds null or the previous run's value.
                LORDELIX.Logging.CDHTraceEx.Assert(false, (ex));

                LORDELIX.Logging.CDHTraceEx.Log(0, "SvenZip", "outputFilename: " + outputFilename);
                foreach (var item in filterList)
                {
                    LORDELIX.Logging.CDHTraceEx.Log(0, "SvenZip", item);
                }

                string s = string.Format(@"BaseException {0}{1} Number of potention Files in Zip {2} filtered List {3}",
                                            ex.Message, Environment.NewLine,
                                            lstFiles == null ? 0 : lstFiles.Count, filterList.Count);
                throw new InvalidOperationException(s, ex);
            }

            return zipSuccessfully;
        }

        /// <summary>
        /// sets the date variable to an global date including hours, minutes and seconds
        /// </summary>
        private void GetDate()
        {
            // Builds yyyyMMddHHmmss: each part except the year gets a leading zero when it has one
            // digit, so month 3 becomes "03" and minute 45 stays "45". The year is not padded.
            date = "";

            date = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            string hour = DateTime.Now.Hour.ToString();
            string minute = DateTime.Now.Minute.ToString();
            string second = DateTime.Now.Second.ToString();

            #region[....]
            if (month.Length < 2)
            {
                date += "0" + month;
            }
            else
            {
                date += month;
            }
            #endregion[....]

            #region[....]
            if (day.Length < 2)
            {
                date += "0" + day;
            }
            else
            {
                date += day;
            }
            #endregion[....]

            #region[....]
            if (hour.Length < 2)
            {
                date += "0" + hour;
            }
            else
            {
                date += hour;
            }
            #endregion[....]

            #region[....]
            if (minute.Length < 2)
            {
                date += "0" + minute;
            }
            else
            {
                date += minute;
            }
            #endregion[....]

            #region[....]
            if (second.Length < 2)
            {
                date += "0" + second;
            }
            else
            {
                date += second;
            }
            #endregion[....]
        }

        /// <summary>
        /// enqueues the files in the selected zip folder
        /// </summary>
        private List<string> GetFiles()
        {
            string zipDir = System.IO.Path.Combine(rootpath, manufacturername);

            // Searches every subfolder for all files and appends them to the shared Filelist, so
            // files from earlier calls stay in the list.
            if (Directory.Exists(zipDir) == true)
            {
                foreach (string file in Directory.GetFiles(zipDir, "*.*",
               System.IO.SearchOption.AllDirectories))
                {
                    Filelist.Add(file);
                }

                return Filelist;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// looks for the filterlist and stores it in the filterlist variable as string 
        /// </summary>
        /// <param name="filtername">filter name eg (FW_1, FW_2)</param>
        private void ReadFilterlist(string filtername)
        {
            Module[] translations = Assembly.GetExecutingAssembly().GetModules();
            // The search starts from the folder of the executing assembly's first module.
            string appPath = Path.GetDirectoryName(translations[0].FullyQualifiedName);
            appPath = appPath.AppendPathSeperatorIfNeeded();

            string fFileName = null;
            string[] searchPath =
            {
                appPath + filtername + ".conf",
                appPath + @"data\" + filtername + ".conf",
                appPath + @"..\" + filtername + ".conf",
                appPath + @"..\..\" + filtername + ".conf",
                appPath + @"..\data\" + filtername + ".conf"
            };

            // The first existing candidate wins, in the order listed: app folder, its data
            // subfolder, one level up, two levels up, then the parent's data folder.
            foreach (string fn in searchPath)
            {
                if (File.Exists(fn))
                {
                    fFileName = fn;
                    break;
                }
            }
            LORDELIX.Logging.CDHTraceEx.Log(5, "SvenZip", "filtername: '" + filtername + "'");
            LORDELIX.Logging.CDHTraceEx.Log(5, "SvenZip", "appPath: '" + appPath + "'");
            LORDELIX.Logging.CDHTraceEx.Log(5, "SvenZip", "fFileName: '" + fFileName + "'");

            // If no candidate exists, fFileName is null and Path.GetFullPath throws
            // ArgumentNullException, which ZipNew's catch reports.
            using (var sr = new StreamReader(Path.GetFullPath(fFileName)))
            {
                while (!sr.EndOfStream)
                {
                    // Appends to the field, so a second call would repeat the patterns. Lines end
                    // in CR LF on every system, since Filter cuts that last character off each pattern.
                    filterlist = filterlist + sr.ReadLine() + "\r\n";
                }
                sr.Close();
            }
        }

        private List<string> Filter(List<string> files)
        {
            // Working copy of the files that match an include pattern; files is enumerated while
            // this copy is shrunk.
            List<string> pattern = new List<string>(files);

            List<string> clean = new List<string>();
            string s;
            string exp = "";
            string exclude = "";

            ReadFilterlist(filtername);

            // Each line starting with "IN" matches, to the end of the line.
            Regex r = new Regex("^IN.*", RegexOptions.Multiline);
            MatchCollection matches = r.Matches(filterlist);

            foreach (Match match in matches)
            {
                // "." does not match the newline but does match the carriage return, so the match
                // ends in \r. For example, "IN .*\.bin\r" loses "IN" and one separator character
                // at the front and the \r at the end, leaving .*\.bin. The patterns are then
                // joined with "|".
                s = match.Value.Remove(0, 3);
                s = s.Remove(s.Length - 1);

                if (exp == "")
                {
                    exp += s;
                }
                else
                {
                    exp = exp + "|" + s;
                }
            }

            Regex r2 = new Regex("^EX.*", RegexOptions.Multiline);
            MatchCollection matches2 = r2.Matches(filterlist);

            foreach (Match match in matches2)
            {
                s = match.Value.Remove(0, 3);
                s = s.Remove(s.Length - 1);

                if (exclude == "")
                {
                    exclude += s;
                }
                else
                {
                    exclude = exclude + "|" + s;
                }
            }

            // Both regexes ignore case. With no IN lines, exp is empty and matches an empty
            // string, so every file is dropped below. With no EX lines, exclude matches empty, so
            // nothing is excluded.
            Regex regexp = new Regex(exp, RegexOptions.IgnoreCase);
            Regex exRegexp = new Regex(exclude, RegexOptions.IgnoreCase);

            // count tracks each file's index in pattern and steps back after each removal. For [a,
            // b, c] with b unmatched: a stays at 0, b is removed at 1, and c is then checked at
            // index 1. An include pattern whose match is empty also counts as no match.
            int count = 0;
            foreach (string value in files)
            {
                Match m = regexp.Match(value);
                if (m.Value == "")
                {
                    pattern.RemoveAt(count);     // delete the string if no matches were found
                    count--;
                }
                count++;
            }

            // Exclusions are removed from a separate copy, because pattern is the list being
            // enumerated.
            clean = new List<string>(pattern);
            foreach (string value in pattern)
            {
                Match m2 = exRegexp.Match(value);
                if (m2.Value != "")
                {
                    // Removes the first equal entry.
                    clean.Remove(value);     // delete the string if the exclude pattern matches
                }
            }
            return clean;
        }
    }
}
