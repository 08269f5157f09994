/*
 * Packs a directory into a 7-Zip self-extracting executable on a background thread and reports
 * progress, status texts and completion through events. Both public start methods take the program
 * to run from an "open=" line in the directory's autorun.inf, or else from the configured start
 * file name, and insert it with any Params into the config resource. StartCompressionEx streams
 * the SFX module, the config text and the archive straight into one output file. StartCompression
 * writes the three parts to separate files, joins them with a binary copy in cmd.exe, and then
 * deletes the parts. Both wait for the asynchronous compressor by polling the shared _ready flag,
 * which zip_CompressionFinished sets.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using SevenZip;

namespace LORDELIX.SevenZip
{
    public class ToExe
    {
        private string _directoryIn;
        private string _directoryOut;
        private string _fileNameArchive = "Setup.exe";
        private string _fileNameStart = "WeltanixSetup.exe";
        private string _sParams = "";
        /// <summary>
        /// Cleared just before each compression starts and set by zip_CompressionFinished; the
        /// worker thread sleeps in 10 ms steps until it turns true.
        /// </summary>
        private bool _ready;

        /// <summary>
        /// All three events are raised from the background worker's thread and from the
        /// compressor's progress callback, not from the thread that called a start method.
        /// </summary>
        public event Delegate_OnProgressChanged OnProgressChanged;

        public event Delegate_OnCompressFinished OnCompressFinished;

        public event Delegate_OnShowMessage OnShowMessage;

        public delegate void Delegate_OnCompressFinished();

        public delegate void Delegate_OnProgressChanged(int percent);

        public delegate void Delegate_OnShowMessage(string message);

        /// <summary>
        /// Leaves _fileNameStart at its default, so that name is still used when autorun.inf gives
        /// no "open=" line.
        /// </summary>
        public ToExe(string directoryIn, string directoryOut, string fileNameArchive)
        {
            _directoryIn = directoryIn;
            _directoryOut = directoryOut;
            _fileNameArchive = fileNameArchive;
        }

        public ToExe(string directoryIn, string directoryOut, string fileNameArchive, string fileNameStart)
        {
            _directoryIn = directoryIn;
            _directoryOut = directoryOut;
            _fileNameArchive = fileNameArchive;
            _fileNameStart = fileNameStart;
        }

        public string Params
        {
            get { return _sParams; }
            set { _sParams = value; }
        }

        /// <summary>
        /// Returns at once; completion is signalled only through OnCompressFinished.
        /// </summary>
        public void StartCompressionEx()
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.RunWorkerCompleted += bwCompress_RunWorkerCompleted;
            backgroundWorker.DoWork += bwCompressEx_DoWork;
            backgroundWorker.RunWorkerAsync();
        }

        void bwCompressEx_DoWork(object sender, DoWorkEventArgs e)
        {
            string sDirectoryIn = _directoryIn;
            string sDirectoryOut = _directoryOut;
            string sFileNameArchive = _fileNameArchive;
            string executeFile = string.Empty;

            ShowMessage(LanguageTexts.StartCompression);
            if (OnProgressChanged != null) { OnProgressChanged(25); }
            ShowMessage(LanguageTexts.MakeExe);

            // The first line whose lower-cased text starts with "open=" ends the loop, and the
            // text after those five characters is kept as typed. For example, "OPEN=Setup.exe"
            // yields "Setup.exe". End of file without a match leaves executeFile empty.
            if (File.Exists(sDirectoryIn + Path.DirectorySeparatorChar + "autorun.inf"))
            {
                using (StreamReader sr = new StreamReader(sDirectoryIn + Path.DirectorySeparatorChar + "autorun.inf"))
                {
                    while (string.IsNullOrEmpty(executeFile))
                    {
                        string line = sr.ReadLine();
                        if (line == null) { break; }
                        if (line.ToLower().StartsWith("open="))
                        {
                            executeFile = line.Substring(5);
                        }
                    }
                    sr.Close();
                }
            }
            if (string.IsNullOrEmpty(executeFile)) { executeFile = _fileNameStart; }
            if (OnProgressChanged != null) { OnProgressChanged(50); }


            // Failures to delete an old output file are ignored, and writing then goes on to the
            // same path.
            string sFileNameOut = sDirectoryOut + Path.DirectorySeparatorChar + sFileNameArchive;
            if (File.Exists(sFileNameOut))
            {
                try
                {
                    File.Delete(sFileNameOut);
                }
                catch
                {
                }
            }

            using (FileStream zipStream = new FileStream(sFileNameOut, FileMode.OpenOrCreate))
            {

                // Output layout is SFX module bytes, then the config text, then the archive, in
                // that order in one stream.
                zipStream.Write(Resources._7zS, 0, Resources._7zS.Length);

                string s;
                if (string.IsNullOrEmpty(executeFile))
                {
                    s = Resources.config.Replace("RunProgram=\"@EXE@\"", "");
                }
                else
                {
                    // For example, executeFile "Setup.exe" with Params "/quiet" becomes "Setup.exe
                    // /quiet", which replaces "@EXE@" in the config.
                    if (_sParams.Length > 0) { executeFile = executeFile + " " + _sParams; }
                    s = Resources.config.Replace("@EXE@", executeFile);
                }
                // Encoding.UTF8.GetBytes emits no byte-order mark, so the config text follows the
                // module bytes directly.
                byte[] configBytes = System.Text.Encoding.UTF8.GetBytes(s);
                zipStream.Write(configBytes, 0, configBytes.Length);
                if (OnProgressChanged != null) { OnProgressChanged(75); }
                var zip = new SevenZipCompressor
                {
                    CompressionLevel = CompressionLevel.None,
                    ArchiveFormat = OutArchiveFormat.SevenZip,
                    CompressionMethod = CompressionMethod.Default,
                    CompressionMode = CompressionMode.Create,
                    IncludeEmptyDirectories = true
                };
                zip.Compressing += zip_Compressing;
                zip.CompressionFinished += zip_CompressionFinished;
                _ready = false;
                // The call returns before the archive is written. The stream must stay open until
                // zip_CompressionFinished sets _ready, which is why the wait comes before Close.
                zip.BeginCompressDirectory(sDirectoryIn, zipStream, string.Empty, "*", true);
                // While waiting, zip_Compressing passes the compressor's own percentages to
                // OnProgressChanged, so the reported value can fall below the 75 sent just before.
                while (!_ready)
                {
                    System.Threading.Thread.Sleep(10);
                }
                zipStream.Close();
                ShowMessage(LanguageTexts.CompressionReady);
            }
            if (OnProgressChanged != null) { OnProgressChanged(100); }
            ShowMessage(LanguageTexts.MakeExeReady);
            // Passing this rather than a worker makes bwCompress_RunWorkerCompleted raise
            // OnCompressFinished. The worker's own completion later only disposes it.
            bwCompress_RunWorkerCompleted(this, null);
        }

        public void StartCompression()
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.RunWorkerCompleted += bwCompress_RunWorkerCompleted;
            backgroundWorker.DoWork += bwCompress_DoWork;
            backgroundWorker.RunWorkerAsync();
        }

        void bwCompress_DoWork(object sender, DoWorkEventArgs e)
        {
            // A GUID name keeps the temporary archive from colliding with files already in the
            // output directory.
            string sFilename = Guid.NewGuid() + ".7z";
            string sDirectoryIn = _directoryIn;
            string sDirectoryOut = _directoryOut;
            string sFileNameArchive = _fileNameArchive;
            string executeFile = string.Empty;

            ShowMessage(LanguageTexts.StartCompression);

            var zip = new SevenZipCompressor
            {
                CompressionLevel = CompressionLevel.None,
                ArchiveFormat = OutArchiveFormat.SevenZip,
                CompressionMethod = CompressionMethod.Default,
                CompressionMode = CompressionMode.Create,
                IncludeEmptyDirectories = true
            };
            zip.Compressing += zip_Compressing;
            zip.CompressionFinished += zip_CompressionFinished;
            // Only starting the compressor is guarded. On failure the message is shown and
            // OnCompressFinished is raised, so callers are released without an output file.
            try
            {
                _ready = false;
                zip.BeginCompressDirectory(sDirectoryIn, sDirectoryOut + Path.DirectorySeparatorChar + sFilename, "", "*", true);

            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message.ToString());
                bwCompress_RunWorkerCompleted(this, null);
                return;
            }
            while (!_ready)
            {
                System.Threading.Thread.Sleep(10);
            }
            ShowMessage(LanguageTexts.CompressionReady);

            ShowMessage(LanguageTexts.MakeExe);
            // Progress jumps from the compressor's values back to 25 here, because this method
            // compresses first and builds the executable afterwards.
            if (OnProgressChanged != null) { OnProgressChanged(25); }

            if (File.Exists(sDirectoryIn + Path.DirectorySeparatorChar + "autorun.inf"))
            {
                using (StreamReader sr = new StreamReader(sDirectoryIn + Path.DirectorySeparatorChar + "autorun.inf"))
                {
                    while (string.IsNullOrEmpty(executeFile))
                    {
                        string line = sr.ReadLine();
                        if (line == null) { break; }
                        if (line.ToLower().StartsWith("open="))
                        {
                            executeFile = line.Substring(5);
                        }
                    }
                    sr.Close();
                }
            }
            if (string.IsNullOrEmpty(executeFile)) { executeFile = _fileNameStart; }
            if (OnProgressChanged != null) { OnProgressChanged(50); }

            using (FileStream fs = new FileStream(sDirectoryOut + Path.DirectorySeparatorChar + "7zS.sfx", FileMode.OpenOrCreate))
            {
                fs.Write(Resources._7zS, 0, Resources._7zS.Length);
                fs.Close();
            }

            if (File.Exists(sDirectoryOut + Path.DirectorySeparatorChar + "config.txt"))
            {
                try
                {
                    File.Delete(sDirectoryOut + Path.DirectorySeparatorChar + "config.txt");
                }
                catch
                {
                }
            }
            string s = "";
            if (string.IsNullOrEmpty(executeFile))
            {
                // String.Replace with a null replacement removes every match, so the config is
                // written without a RunProgram line.
                s = Resources.config.Replace("RunProgram=\"@EXE@\"", null);
            }
            else
            {
                if (_sParams.Length > 0) { executeFile = executeFile + " " + _sParams; }
                s = Resources.config.Replace("@EXE@", executeFile);
            }

            // Passing false makes the writer overwrite any config.txt that survived the delete
            // above.
            using (StreamWriter sw = new StreamWriter(sDirectoryOut + Path.DirectorySeparatorChar + "config.txt", false))
            {

                sw.Write(s);
                sw.Close();
            }
            if (OnProgressChanged != null) { OnProgressChanged(75); }

            if (File.Exists(sDirectoryOut + Path.DirectorySeparatorChar + sFileNameArchive))
            {
                try
                {
                    File.Delete(sDirectoryOut + Path.DirectorySeparatorChar + sFileNameArchive);
                }
                catch
                {
                }
            }

            if (OnProgressChanged != null) { OnProgressChanged(85); }
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            // copy /b joins the files byte for byte in the order given. For example, "7zS.sfx" +
            // "config.txt" + "<guid>.7z" produces the archive name, with the same layout that
            // StartCompressionEx writes directly.
            p.StartInfo.Arguments = string.Format("/c copy /b \"{0}\" + \"{1}\" + \"{2}\" \"{3}\"", sDirectoryOut + Path.DirectorySeparatorChar + "7zS.sfx", sDirectoryOut + Path.DirectorySeparatorChar + "config.txt", sDirectoryOut + Path.DirectorySeparatorChar + sFilename, sDirectoryOut + Path.DirectorySeparatorChar + sFileNameArchive);
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.WorkingDirectory = sDirectoryOut;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            // Waiting for cmd.exe to exit keeps the part files in place until the copy has read
            // them.
            p.WaitForExit();
            if (OnProgressChanged != null) { OnProgressChanged(95); }

            // The three part files are removed one by one, and each failure is ignored so that the
            // next deletion and the completion events still run.
            try
            {
                File.Delete(sDirectoryOut + Path.DirectorySeparatorChar + sFilename);
            }
            catch
            {
            }


            try
            {
                File.Delete(sDirectoryOut + Path.DirectorySeparatorChar + "7zS.sfx");
            }
            catch
            {
            }


            try
            {
                File.Delete(sDirectoryOut + Path.DirectorySeparatorChar + "config.txt");
            }
            catch
            {
            }
            if (OnProgressChanged != null) { OnProgressChanged(100); }
            ShowMessage(LanguageTexts.MakeExeReady);
            bwCompress_RunWorkerCompleted(this, null);
        }

        /// <summary>
        /// Runs when the asynchronous compression ends and releases the polling loop in whichever
        /// DoWork started it.
        /// </summary>
        void zip_CompressionFinished(object sender, EventArgs e)
        {
            _ready = true;
        }

        void bwCompress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork raises the event itself when it ends normally; the worker's completion raises
            // it only when DoWork threw, so a caller waiting for it is still released.
            if (OnCompressFinished != null && (!(sender is BackgroundWorker) || e.Error != null))
            {
                OnCompressFinished();
            }

            var bw = sender as BackgroundWorker;
            if (bw == null)
            {
                return;
            }
            bw.Dispose();
        }

        /// <summary>
        /// Forwards the compressor's percentage unchanged, without scaling it into the 25 to 100
        /// steps the DoWork methods report.
        /// </summary>
        void zip_Compressing(object sender, ProgressEventArgs e)
        {
            if (OnProgressChanged == null)
            {
                return;
            }
            OnProgressChanged(e.PercentDone);
        }

        /// <summary>
        /// Lets the DoWork methods send status texts whether or not a handler is attached.
        /// </summary>
        private void ShowMessage(string message)
        {
            if (OnShowMessage == null)
            {
                return;
            }
            OnShowMessage(message);
        }
    }
}
