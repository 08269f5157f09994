/*
 * Does the actual copying for a TransferObject, either on a BackgroundWorker or synchronously
 * through the helper methods. CopyProcess_Start cancels any earlier worker, creates a new one and
 * runs bwCopyData_DoWork. DoWork logs on through the shared UserIdentity, counts elements, and
 * then walks DataToCopy, copying single files and whole directory trees and rebuilding missing
 * destination folders one segment at a time. Messages and the element count are sent from the
 * worker thread, while progress and the final result travel through the worker's ProgressChanged
 * and RunWorkerCompleted handlers. DeleteFiles, FileOrDirectoryExists and GetFile each log on
 * first and can log off at the end, using the same identity.
 */
using System;
using System.Collections.Generic;
using LORDELIX.IO;
using DirectoryInfo = System.IO.DirectoryInfo;
using FileInfo = System.IO.FileInfo;
using LORDELIX.TransferLib.Objects;
using System.ComponentModel;
using LORDELIX.IO.Native;
using System.Security.Principal;



namespace LORDELIX.TransferLib.Simple
{
    /// <summary>
    /// Simple-Kopierklasse.
    /// </summary>
    [Serializable()]
    public class Copy : TransferObject
    {
        #region Fields
        /// <summary>
        /// The current worker. It is replaced on every start and set to null by CopyProcess_Abort,
        /// and RunWorkerCompleted compares against it to ignore workers that have been replaced.
        /// </summary>
        private BackgroundWorker bwCopyData;
        #endregion



        #region Con/Destructors
        /// <summary>
        /// Each constructor creates and initializes its own UserIdentity, which the base class
        /// relies on. This parameterless one leaves DataToCopy null until pairs are added.
        /// </summary>
        public Copy()
        {
            this._userIdentity = new UserIdentity();
            this._userIdentity.Initialize();
        }
        /// <summary>
        /// Builds a job with exactly one source/destination pair.
        /// </summary>
        public Copy(string path_Source, string path_Destination)
        {
            this._userIdentity = new UserIdentity();
            this._userIdentity.Initialize();

            CopyDataList cdl = new CopyDataList();
            cdl.Add(new CopyData(path_Source, path_Destination));

            this.DataToCopy = cdl;
        }
        /// <summary>
        /// Each entry of dataList is rebuilt as a new CopyData inside a new list, so the job does
        /// not hold the caller's list object.
        /// </summary>
        public Copy(CopyDataList dataList)
        {
            this._userIdentity = new UserIdentity();
            this._userIdentity.Initialize();

            this.DataToCopy = new CopyDataList();
            foreach (CopyData cd in dataList)
            {
                this.DataToCopy.Add(new CopyData(cd));
            }
        }

        #endregion

        #region Cloning
        /// <summary>
        /// Hides the base Clone instead of overriding it. Called through a Copy reference, it
        /// yields a new job with the same pairs but a fresh, unset UserIdentity, no handlers and an
        /// empty error list; called through a TransferObject reference, the base MemberwiseClone
        /// runs instead.
        /// </summary>
        public Copy Clone()
        {
            return new Copy(this.DataToCopy);
        }
        /// <summary>
        /// Hides the base Serialize; both versions end up in BaseClass.Serialize.
        /// </summary>
        public string Serialize()
        {
            return base.Serialize();
        }

        public static Copy Deserialize(string xmlString)
        {
            // Follows the same pattern as TransferObject.Deserialize, but asks BaseClass for a
            // Copy so that the result can run copies.
            object obj = new BaseClass().Deserialize(typeof(Copy), xmlString);
            return (Copy)obj;
        }
        #endregion

        #region Copy-Process
        public override void CopyProcess_Start(bool reportProgress)
        {
            // Any previous worker is cancelled and dropped first, so only the newest worker counts
            // as current.
            this.CopyProcess_Abort();

            // Cancellation is always supported. Progress is reported only when requested, and
            // DoWork checks WorkerReportsProgress before each report.
            this.bwCopyData = new BackgroundWorker() { WorkerReportsProgress = reportProgress, WorkerSupportsCancellation = true };
            this.bwCopyData.DoWork += new DoWorkEventHandler(bwCopyData_DoWork);
            this.bwCopyData.ProgressChanged += new ProgressChangedEventHandler(bwCopyData_ProgressChanged);
            this.bwCopyData.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(bwCopyData_RunWorkerCompleted);
            // Returns at once, and the copy runs on a thread-pool thread. OnGetMessage and
            // OnGetElementCount therefore fire on that thread, while ProgressChanged and
            // RunWorkerCompleted go through the synchronization context that was current when
            // RunWorkerAsync was called.
            this.bwCopyData.RunWorkerAsync();
        }
        public override void CopyProcess_Start()
        {
            // The parameterless start always reports progress.
            this.CopyProcess_Start(true);
        }


        /// <summary>
        /// CancelAsync sets a flag that DoWork checks between entries and files, so the current
        /// copy still finishes; _working is set false straight away and the completion event still
        /// fires later unless a newer job was started.
        /// </summary>
        public override void CopyProcess_Abort()
        {
            if (this.bwCopyData != null)
            {
                try
                {
                    this.bwCopyData.CancelAsync();
                    this.bwCopyData.Dispose();
                    this._working = false;
                }
                catch { }
                finally
                {
                    this.bwCopyData = null;
                }
            }
        }
        #endregion

        #region Public-Methods
        public override bool DeleteFiles(IEnumerable<string> filesOrDirectories, bool logOffAfterWork)
        {
            bool allDeleted = true;
            bool isDir = false;
            // A logon failure returns false before anything is deleted.
            if (this.LogOn() == false)
                return false;
            // Null and empty entries, and paths that exist neither as a directory nor as a file,
            // are skipped without counting as failures.
            foreach(string s in filesOrDirectories)
            {
                bool exist = true;
                if (!string.IsNullOrEmpty(s))
                {
                    DirectoryInfo di = new DirectoryInfo(s);
                    FileInfo fi = new FileInfo(s);
                    // The directory check comes first, so a path naming a directory is deleted
                    // recursively below.
                    if (di.Exists)
                        isDir = true;
                    else if(fi.Exists)
                        isDir = false;
                    else
                        exist = false;

                    if (exist)
                    {
                        if (!isDir)
                        {
                            try
                            {
                                // A failure on one entry clears allDeleted, but the loop goes on
                                // with the remaining entries.
                                File.Delete(s);
                            }
                            catch { allDeleted = false;  }
                        }
                        else
                        {
                            try
                            {
                                Directory.Delete(s, true);
                            }
                            catch { allDeleted = false; }
                        }
                    }
                }
            }
            // LogOff runs only on request, which lets a caller chain several operations under one
            // logon.
            if(logOffAfterWork)
                this.LogOff();

            return allDeleted;
        }
        public override bool FileOrDirectoryExists(string path, bool logOffAfterWork)
        {
            // Logon comes before the argument check, so an empty path still logs on and then
            // logs off again.
            if (this.LogOn() == false)
                return false;

            if (string.IsNullOrEmpty(path))
            {
                if (logOffAfterWork)
                    this.LogOff();
                return false;
            }

            bool returnValue;
            // Any exception while probing the path counts as the path not existing.
            try
            {
                DirectoryInfo di = new DirectoryInfo(path);
                FileInfo fi = new FileInfo(path);
                if (di.Exists)
                    returnValue = true;
                else if (fi.Exists)
                    returnValue = true;
                else
                    returnValue = false;
            }
            catch { returnValue = false; }

            if (logOffAfterWork)
                this.LogOff();


            return returnValue;
        }

        /// <summary>
        /// For a file source, copies it to pathDestination with the overwrite flag set. For a
        /// directory source, creates the destination folder chain and copies every file below the
        /// source, rebuilding its subfolders. Returns false on a logon failure, an empty or missing
        /// source, or any failed copy.
        /// </summary>
        public override bool GetFile(string pathSource, string pathDestination, bool logOffAfterWork)
        {
            if (this.LogOn() == false)
                return false;

            bool isDir = false;
            bool pathExists = true;
            bool allCopyed = true;
            // These early returns run the optional LogOff as well.
            if (string.IsNullOrEmpty(pathSource))
            {
                if (logOffAfterWork)
                    this.LogOff();
                return false;
            }

            DirectoryInfo di = new DirectoryInfo(pathSource);
            FileInfo fi = new FileInfo(pathSource);
            if (di.Exists)
            {
                isDir = true;
            }
            else if (fi.Exists)
                isDir = false;
            else
                pathExists = false;

            // A source that is neither a folder nor a file returns false before anything is
            // copied.
            if (!pathExists)
            {
                if (logOffAfterWork)
                    this.LogOff();
                return false;
            }

            if (!isDir)
            {
                try
                {
                    // Only the file itself is copied; the parent folder of the destination is not
                    // created here.
                    File.Copy(pathSource, pathDestination, true);
                }
                catch
                {
                    allCopyed = false;
                }
            }
            else
            {
                try
                {
                    // The folder chain is built only when the destination folder is missing;
                    // otherwise files go into the existing folder.
                    if (!Directory.Exists(pathDestination))
                    {
                        // Splits the destination and creates each prefix from the second segment
                        // on. For example, \\srv\share\out gives srv, share and out, so \\srv is
                        // built first, and then \\srv\share and \\srv\share\out are checked and
                        // created if missing.
                        string[] words = pathDestination.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                        string last_dir = string.Empty;
                        int w = 1;
                        foreach (string word in words)
                        {
                            if (w > 1)
                                last_dir += Path.DirectorySeparatorChar;
                            last_dir += word;

                            if (w == 1) // Ist das erste Element des Directories.
                            {
                                if(pathDestination.StartsWith(Path.DirectorySeparatorChar.ToString()))// Verwendung von UNC-Pfaden
                                    last_dir = Path.DirectorySeparatorChar + Path.DirectorySeparatorChar.ToString() + last_dir;
                            }
                            else if (w>1)
                            {
                                if (!Directory.Exists(last_dir))
                                {
                                    Directory.CreateDirectory(last_dir);
                                }
                            }
                            w++;
                        }
                    }
                    // Lists every file under the source in all subfolders; each file is announced
                    // through SendMessage before it is copied.
                    string [] subDirFiles = Directory.GetFiles(pathSource, "*", LORDELIX.IO.Native.SearchOption.AllDirectories);
                    foreach (string file in subDirFiles)
                    {
                        this.SendMessage(TransferMessage.CopyFile, file);
                        string dirName = Path.GetDirectoryName(file);
                        // Cuts the source prefix off the file's folder. With source C:\src and
                        // file C:\src\a\b\x.txt, last_Dir is \a\b; for C:\src\x.txt it is empty,
                        // and the file goes to the destination root.
                        string last_Dir = dirName.TrimEnd(Path.DirectorySeparatorChar).Substring(pathSource.TrimEnd(Path.DirectorySeparatorChar).Length);
                        if (string.IsNullOrEmpty(last_Dir))
                        {
                            try
                            {
                                File.Copy(file, pathDestination + Path.DirectorySeparatorChar + Path.GetFileName(file), true);
                            }
                            catch
                            {
                                allCopyed = false;
                            }
                        }
                        else
                        {
                            // Appends the relative part to the destination, so D:\dst plus \a\b
                            // gives D:\dst\a\b, which CreateDirectory builds when it is missing.
                            dirName = pathDestination + last_Dir;
                            try
                            {
                                if (!Directory.Exists(dirName))
                                    CreateDirectory(pathDestination, dirName);

                                File.Copy(file, dirName + Path.DirectorySeparatorChar + Path.GetFileName(file), true);
                            }
                            catch
                            {
                                allCopyed = false;
                            }
                        }
                    }
                }
                catch
                {
                    // A failure outside the per-file handlers, such as in folder creation or file
                    // listing, ends the directory copy and marks the result false.
                    allCopyed = false;
                }
            }
            // The optional LogOff also runs after failed copies, because copy errors only change
            // allCopyed.
            if (logOffAfterWork)
                this.LogOff();

            return allCopyed;
        }
        #endregion

        #region Backgroundworker-Events
        /// <summary>
        /// Runs on the worker thread and does all the copies inside one logon. Each attempted file,
        /// whether or not it was copied, adds one to the progress counter.
        /// </summary>
        private void bwCopyData_DoWork(object sender, DoWorkEventArgs e)
        {
            // A worker cancelled before it starts returns at once, leaving _working and the
            // previous error list untouched.
            if (((BackgroundWorker)sender).CancellationPending)
                return;
            this._working = true;
            // A fresh error list for each run, so Errors and the completion result reflect only
            // this run.
            this._errors = new List<string>();

            // Logging on here makes the impersonation apply to this worker thread, which does all
            // the copying.
            bool logonRet = this._userIdentity.LogOn();
            if (logonRet == false)
            {
                this.SendMessage(TransferMessage.LogOnError);
                this._errors.Add(this._userIdentity.LogOnError);
                // Nothing was impersonated, so there is nothing to log off; the recorded logon
                // error makes RunWorkerCompleted report failure.
                return;
            }

            BackgroundWorker bw = (BackgroundWorker)sender;
            int allCount;
            try
            {
                // Reports the effective Windows account of this thread. If that fails, the
                // exception is written to the console and the run continues.
                this.SendMessage(TransferMessage.Message, string.Format("Running thread as \"{0}\"", System.Security.Principal.WindowsIdentity.GetCurrent().Name));
            }
            catch (Exception ex) { System.Console.WriteLine(ex.ToString()); }

            this.SendMessage(TransferMessage.CountFiles);
            allCount = 0;
            // allCount is the sum of each entry's CountElements, and it is the denominator for
            // every progress percentage.
            foreach (CopyData cd in this.DataToCopy)
            {
                allCount += cd.CountElements();
            }

            if (bw.WorkerReportsProgress)
            {
                // The element count and an initial 0 percent are sent only when progress is
                // enabled.
                this.SendElementCount(allCount);
                bw.ReportProgress(0);
            }


            int internCount = 0;

            #region Schritt 1 ########
            // Entries are handled in list order. Cancellation is checked before each entry, and
            // entries whose source does not exist are skipped without touching the counter.
            foreach (CopyData file in DataToCopy)
            {
                if (bw.CancellationPending)
                    break;
                if (file.SourceExists)
                {
                    if (!file.IsDirectory)
                    {
                        #region File-to-File
                        try
                        {
                            this.SendMessage(TransferMessage.CopyFile, file.Path_Source);
                            this.SendMessage(TransferMessage.Message, string.Format("{0} is an file.", file.Path_Source));

                            // Only the parent folder of the destination file has to exist before
                            // the copy.
                            string direcotry = Path.GetDirectoryName(file.Path_Destination);
                            if (!Directory.Exists(direcotry))
                            {
                                this.SendMessage(TransferMessage.Message, string.Format("Directory {0} not found. Creating...", direcotry));
                                this.SendMessage(TransferMessage.Message, string.Format("Running thread as \"{0}\"", System.Security.Principal.WindowsIdentity.GetCurrent().Name));
                                bool isUnc = false;
                                // A leading double backslash marks a UNC path. It is stripped so
                                // that Split yields no empty leading parts, and it is put back on
                                // the first segment.
                                if (file.Path_Destination.StartsWith("\\\\"))
                                {
                                    isUnc = true;
                                }

                                string cDirectory = direcotry;
                                if (isUnc)
                                {
                                    cDirectory = cDirectory.Substring(2);
                                }
                                string[] words = cDirectory.Split(new string[] { Path.DirectorySeparatorChar.ToString() }, StringSplitOptions.RemoveEmptyEntries);
                                string last = string.Empty;
                                // Rebuilds the path one segment at a time and creates each missing
                                // prefix after the first. For example, \\srv\share\in yields
                                // \\srv, and then \\srv\share and \\srv\share\in are checked; for
                                // a local path, the first segment is combined with the path root.
                                for (int i = 0; i < words.Length; i++)
                                {
                                    if (i == 0)
                                    {
                                        if (isUnc)
                                        {
                                            last = @"\\" + words[i];
                                        }
                                        else
                                        {
                                            last = Path.Combine(Path.GetPathRoot(cDirectory), words[i]);
                                        }
                                        
                                    }

                                    else
                                    {
                                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                        sb.Append(last);
                                        // A separator is added only when the prefix does not
                                        // already end in a backslash, which avoids doubling it
                                        // after a root.
                                        if (!last.EndsWith(@"\"))
                                        {
                                            sb.Append(Path.DirectorySeparatorChar);
                                        }
                                        sb.Append(words[i]);
                                        last = sb.ToString();

                                        if (!Directory.Exists(last))
                                        {
                                            this.SendMessage(TransferMessage.Message, string.Format("Create directory {0}", last));
                                            Directory.CreateDirectory(last);
                                        }
                                    }
                                }
                            }

                            this.SendMessage(TransferMessage.Message, string.Format("Copy {0} to {1}", file.Path_Source, file.Path_Destination));
                            File.Copy(file.Path_Source, file.Path_Destination, true);
                        }
                        catch (Exception ex)
                        {
                            // A failed file copy is both reported and recorded, and the run
                            // continues with the next entry.
                            this.SendMessage(TransferMessage.Error, file.Path_Source + Environment.NewLine + ex.ToString());
                            this._errors.Add(file.Path_Source + Environment.NewLine + ex.ToString());
                        }
                        #endregion

                        

                        internCount++;
                        if (bw.WorkerReportsProgress)
                        {
                            // The percentage is internCount over allCount, rounded: 3 of 8 gives
                            // 37.5, which Math.Round's default round-to-even turns into 38.
                            bw.ReportProgress(Convert.ToInt32(Math.Round((((double)internCount) / ((double)allCount)) * ((double)100))));
                        }
                    }
                    else
                    {
                        this.SendMessage(TransferMessage.Message, string.Format("{0} is an directory.", file.Path_Source));


                        try
                        {
                            // The destination folder chain is built the same way as for single
                            // files, but from the destination itself rather than from its parent.
                            if (!Directory.Exists(file.Path_Destination))
                            {
                                this.SendMessage(TransferMessage.Message, string.Format("Directory {0} not found. Creating...", file.Path_Destination));
                                bool isUnc = false;
                                if (file.Path_Destination.StartsWith("\\\\"))
                                {
                                    isUnc = true;
                                }

                                string cDirectory = file.Path_Destination;
                                if (isUnc)
                                {
                                    cDirectory = cDirectory.Substring(2);
                                }
                                string[] words = cDirectory.Split(new string[] { Path.DirectorySeparatorChar.ToString() }, StringSplitOptions.RemoveEmptyEntries);
                                string last = string.Empty;
                                for (int i = 0; i < words.Length; i++)
                                {
                                    if (i == 0)
                                    {
                                        if (isUnc)
                                        {
                                            last = @"\\" + words[i];
                                        }
                                        else
                                        {
                                            last = Path.Combine(Path.GetPathRoot(cDirectory), words[i]);
                                        }
                                        
                                    }
                                    else
                                    {
                                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                        sb.Append(last);
                                        if (!last.EndsWith(@"\"))
                                        {
                                            sb.Append(Path.DirectorySeparatorChar);
                                        }
                                        sb.Append(words[i]);
                                        last = sb.ToString();

                                        if (!Directory.Exists(last))
                                        {
                                            this.SendMessage(TransferMessage.Message, string.Format("Create directory {0}", last));
                                            Directory.CreateDirectory(last);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            this.SendMessage(TransferMessage.Error, file.Path_Source + Environment.NewLine + ex.ToString());
                            this._errors.Add(file.Path_Source + Environment.NewLine + ex.ToString());
                            // If the destination directory cannot be created, the whole run stops:
                            // the remaining entries are skipped after logging off, and the
                            // completion event reports an error.
                            this._userIdentity.LogOff();
                            return;
                        }


                        this.SendMessage(TransferMessage.Message, "Copy files from source");
                        // FilesToCopy supplies the files of this directory entry. Cancellation
                        // ends this inner loop, and the outer check then stops the remaining
                        // entries.
                        foreach (string f in file.FilesToCopy)
                        {
                            if (bw.CancellationPending)
                                break;
                            this.SendMessage(TransferMessage.CopyFile, f);
                            string dir = Path.GetDirectoryName(f);
                            // The source path is cut off the front; an empty result means the
                            // file goes straight into the destination root.
                            string last_Dir = dir.TrimEnd(Path.DirectorySeparatorChar).Substring(file.Path_Source.TrimEnd(Path.DirectorySeparatorChar).Length);
                            if (string.IsNullOrEmpty(last_Dir))
                            {
                                #region Copy to destination root
                                try
                                {
                                    this.SendMessage(TransferMessage.Message, string.Format("Copy {0} to {1}", f, file.Path_Destination + Path.DirectorySeparatorChar + Path.GetFileName(f)));
                                    File.Copy(f, file.Path_Destination + Path.DirectorySeparatorChar + Path.GetFileName(f), true);
                                }
                                catch (Exception ex)
                                {
                                    this.SendMessage(TransferMessage.Error, file.Path_Source + Environment.NewLine + ex.ToString());
                                    this._errors.Add(file.Path_Source + Environment.NewLine + ex.ToString());
                                }
                                #endregion



                                // The counter advances even when the copy failed, so progress
                                // reaches 100 percent once allCount files have been handled.
                                internCount++;
                                if (bw.WorkerReportsProgress)
                                {
                                    bw.ReportProgress(Convert.ToInt32(Math.Round((((double)internCount) / ((double)allCount)) * ((double)100))));
                                }
                            }
                            else
                            {
                                // Maps the file's relative folder onto the destination, e.g.
                                // D:\dst plus \sub\deep gives D:\dst\sub\deep.
                                dir = file.Path_Destination + last_Dir;
                                try
                                {
                                    if (!Directory.Exists(dir))
                                    {
                                        this.SendMessage(TransferMessage.Message, string.Format("Create directory {0}", dir));
                                        // Creates each missing level between the destination root
                                        // and dir, not just the last one.
                                        CreateDirectory(file.Path_Destination, dir);
                                    }

                                    this.SendMessage(TransferMessage.Message, string.Format("Copy {0} to {1}", f, dir + Path.DirectorySeparatorChar + Path.GetFileName(f)));
                                    File.Copy(f, dir + Path.DirectorySeparatorChar + Path.GetFileName(f), true);
                                }
                                catch (Exception ex)
                                {
                                    this.SendMessage(TransferMessage.Error, file.Path_Source + Environment.NewLine + ex.ToString());
                                    this._errors.Add(file.Path_Source + Environment.NewLine + ex.ToString());
                                }

                                internCount++;
                                if (bw.WorkerReportsProgress)
                                {
                                    bw.ReportProgress(Convert.ToInt32(Math.Round((((double)internCount) / ((double)allCount)) * ((double)100))));
                                }

                            }

                            
                        }

                    }//END ELSE
                }
            }
            #endregion


            // Reached on a normal finish or after cancellation; the returns above either log off
            // themselves or never logged on.
            this._userIdentity.LogOff();
            
        }
        private void bwCopyData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs through the context captured at RunWorkerAsync and forwards the percentage to
            // OnReportProgress.
            this.SendProgress(e.ProgressPercentage);
        }
        private void bwCopyData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker replaced by a newer start no longer reports.
            if (this.bwCopyData != null && sender != this.bwCopyData)
                return;
            // Cleared here as well as in CopyProcess_Abort, so IsWorking turns false once the
            // current run ends.
            this._working = false;
            this.SendMessage(TransferMessage.Finished);
            // A run counts as failed whenever any error was recorded, including a logon failure,
            // or when DoWork threw.
            this.SendCopyFinished(e.Error != null || (this._errors != null && this._errors.Count > 0));
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Creates every missing folder from path_Save down to path_Now. Replace removes path_Save
        /// from path_Now, and the rest is split into segments that are appended one by one. For
        /// example, D:\dst and D:\dst\sub\deep give sub and deep, so D:\dst\sub and then
        /// D:\dst\sub\deep are created when missing.
        /// </summary>
        private static void CreateDirectory(string path_Save, string path_Now)
        {
            string lastDir = path_Now.Replace(path_Save, null);
            string[] words = lastDir.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            string last = path_Save;
            foreach (string word in words)
            {
                // A base that ends in a backslash, such as a drive root, gets the segment without
                // an extra separator.
                if (last.EndsWith("\\"))
                {
                    last += word;
                }
                else
                {
                    last = last + Path.DirectorySeparatorChar + word;
                }

                if (!Directory.Exists(last))
                {
                    Directory.CreateDirectory(last);
                }

            }
        }
        #endregion

        /// <summary>
        /// Adds nothing beyond the base cleanup of handlers, data and identity.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }

}
