/*
 * Downloads or copies a queue of update files one at a time over HTTP, checks each one and retries
 * it when it fails, while reporting progress through the UI callbacks of the base class.
 * Download_Do polls in a loop every 10 ms. While no async transfer is running, it either checks
 * the file just finished or takes the next or retried entry from the queue. The WebClient event
 * handlers run in between: they clear the _downloading flag and set the Download state, and the
 * loop reads that state on its next pass. The method returns true only when an exception ended the
 * run; it returns false on completion or cancellation.
 */
using DevExpress.XtraEditors;
using LORDELIX.Opus.Nucleus;
using Lordelix.Weltanix.Updater.Tools;
using static LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;


namespace Lordelix.Weltanix.Updater.Download
{
    /// <summary>
    /// Tracks the retry budget and outcome for the current file. As a struct it lives in the
    /// m_download field, so its methods must be called on that field and not on a copy, or the
    /// changes are lost.
    /// </summary>
    struct Download
    {
        /// <summary>
        /// Remaining attempts. Each Fail takes off one, and ShouldRetry needs it above zero, so new
        /// Download(5) allows five failures before ShouldRetry turns false.
        /// </summary>
        int m_retryCount;
        DownloadState m_State;

        public Download(int retryCount)
        {
            m_retryCount = retryCount;
            m_State = DownloadState.None;
        }

        /// <summary>
        /// Called after a file passes its check. State Succesfull makes ShouldRetry false, so the
        /// loop dequeues a new entry next.
        /// </summary>
        public void ResetRetry()
        {
            m_retryCount = 30;
            m_State = DownloadState.Succesfull;
        }

        public void Fail()
        {
            m_retryCount--;
            m_State = DownloadState.Error;
        }

        public DownloadState State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        /// <summary>
        /// True only after a failure with attempts left. The main loop uses this to choose between
        /// checking the current file, retrying it and moving on.
        /// </summary>
        public bool ShouldRetry()
        {
            return State == DownloadState.Error && m_retryCount > 0;
        }
    }

    class Download_Http : cIDownload
    {
        private Exception _lastThrownException;
        /// <summary>
        /// Replaced with a budget of five at the start of every Download_Do call.
        /// </summary>
        private Download m_download = new Download();

        public override bool Download_Do(System.Collections.Generic.Queue<Lordelix.Weltanix.Updater.Tools.DownloadFile> downloadFiles, ref String updateDir, ref String tempDir)
        {
            m_download = new Download(5);

            bool exceptionResult = false;

            using (var m_WebClient = new ExtendedWebClient())
            {
                // The event handlers are wired before any transfer starts, because they are the
                // only path that resets _downloading and records failures.
                m_WebClient.Proxy = ProxyInformation.GenerateProxy();

                m_WebClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(FileDownload_DownloadProgressChanged);
                m_WebClient.DownloadFileCompleted += new AsyncCompletedEventHandler(FileDownload_DownloadFileCompleted);

                DownloadFile m_currDownload = null;
                try
                {         
                    // Cancellation is polled once per pass, so it ends the loop even while a
                    // transfer is still running.
                    SetText("lblFiles", LanguageTexts.GetText("downloadfiles", "Downloading/Copying files"));

                    SetProgressMax("pbcFiles", downloadFiles.Count);
                    while (true)
                    {
                        if (_cancelDownload)
                        {
                            return false;
                        }

                        // "Wait and let other events and threads do something" :D - The heart of the whole update design
                        System.Threading.Thread.Sleep(10);

                        if (!_downloading)
                        {
                            // A finished or copied file is checked here. A failed download with
                            // attempts left skips this branch and goes to the retry path instead.
                            // Once its attempts run out, the file comes back here to be checked.
                            if (m_currDownload != null && !m_download.ShouldRetry()) // hasDownloaded entry
                            {
                                if (!WorkOnDownloadedFile(m_currDownload, tempDir, updateDir))
                                {
                                    // Fail lowers the budget. With attempts left, the next pass
                                    // takes the retry path in the else branch.
                                    m_download.Fail();
                                    if (m_download.ShouldRetry())
                                    {
                                        continue;
                                    }
                                    string txt = LanguageTexts.GetText("fp.Updater.Download.Exception.RetryMaxReached",
	                                             "Maximum number of retries reached for download. Couldn't download component #1",
	                                             m_currDownload.GetLocalFileName());

                                    string webError = String.Empty;
                                    if (_lastThrownException != null)
                                    {
                                        var exceptionStatusMessage = GetWebExceptionStatusMessageFromException(_lastThrownException);
                                        webError = String.Format("{0}{1}{2}{1}{3}{4}", txt, Environment.NewLine, _lastThrownException.Message, _lastThrownException.StackTrace, exceptionStatusMessage);
                                    }
                                    else
                                    {
                                        webError = txt;
                                    }
                                    string msg = String.Format("{0}{1}{2}", txt, Environment.NewLine, LanguageTexts.GetText("fp.Updater.Retry"));
                                    // When the budget is spent, the user decides. No logs the
                                    // details and throws, which the outer catch turns into an
                                    // error dialog, deletion of updateDir and a return of true.
                                    var result = Core.ShowQuestion(msg);
                                    if (result == DialogResult.No)
                                    {

                                        Core._Trace.Information(webError);

                                        throw new WebException(webError);
                                    }
                                    else
                                    {
                                        // Yes starts a fresh budget of five, already in the Error
                                        // state, so the next pass retries the same file.
                                        m_download = new Download(5);
                                        m_download.State = DownloadState.Error;
                                        continue;
                                    }
                                }
                                else
                                {
                                    m_download.ResetRetry();
                                    m_currDownload = null;
                                }
                            }
                            else
                            {
                                #region New File to update is geting handled down here...

                                // The loop ends only when the queue is empty and no retry is
                                // pending.
                                if (downloadFiles.Count == 0 && !m_download.ShouldRetry())
                                {
                                    break; // end loop		
                                }
                                if (!m_download.ShouldRetry()) // new entry
                                {
                                    m_currDownload = downloadFiles.Dequeue(); // get new entry because the last retry was succesfull or there was a regular first try
                                }
                                else
                                {
                                    string ex = String.Empty;
                                    string ex2 = String.Empty;
                                    if (_lastThrownException != null)
                                    {
                                        ex = _lastThrownException.Message;
                                        ex2 = _lastThrownException.StackTrace;
                                    }
                                    ex = String.Format("Error {0} {2} Retry File: {1}", ex, m_currDownload.GetLocalFileName(), ex2);
                                    Core._Trace.Information(ex); // log error and log retry
                                    SetText("lblFileCurrent", ex);
                                                
                                    m_currDownload = RetryDownloadIfPossible(downloadFiles, m_currDownload); //do retry
                                }

                                SetText("lblFileCurrent", m_currDownload.GetLocalFileName());
                                // The overall bar moves one step for each file started, including
                                // retries, so it can go past the queue count that was set as its
                                // maximum.
                                PerformProgressStep("pbcFiles");

                                SetProgressMax("pbcFileCurrent", 100); // default is 100 but for safety we should set it after the download again

                                // Copies run synchronously and leave _downloading false, so the
                                // next pass checks the copied file right away.
                                if (m_currDownload.Copy)
                                {
                                    CopyFile(m_currDownload);

                                }
                                else
                                {
                                    SetText("lblFileCurrentValue", "");

                                    _downloading = true;
                                    _timeDownloadStart = DateTime.Now.Ticks;

                                    string localDestFile = m_currDownload.Destination;

                                    // The request URL carries the user identity, the entry's
                                    // Directory and its FileName as the id, d and f query values.
                                    Uri downloadUri = new Uri(string.Format("{0}?id={1}&d={2}&f={3}", Program.DownloadUrl,
	                                                          Core.UserIdentity.UserIdentity, m_currDownload.Directory, m_currDownload.FileName));

                                    if (m_currDownload.Extract)
                                    {
                                        // Archives are saved to tempDir under their own file name,
                                        // which is the same path WorkOnDownloadedFile reads when
                                        // it checks and extracts them.
                                        localDestFile = tempDir + Path.DirectorySeparatorChar + m_currDownload.FileName;
                                    }

                                    m_WebClient.DownloadFileAsync(downloadUri, localDestFile);
                                }
                                #endregion
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    exceptionResult = true;
                    var errorMessage = e.Message + Environment.NewLine + e.StackTrace;
                    Core.ShowError(errorMessage);
                    Core._Trace.Information(errorMessage);

                    try
                    {
                        Directory.Delete(updateDir, true);
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(exception);
                    }
                }
            }
            return exceptionResult;
        }

        /// <summary>
        /// Deletes a partial file at Destination before a retry. If the delete throws, it records
        /// another failure, puts the file at the back of the queue and returns the next entry
        /// instead. It always waits 15 seconds before returning.
        /// </summary>
        private DownloadFile RetryDownloadIfPossible(Queue<DownloadFile> downloadFiles, DownloadFile dFile)
        {
            if (dFile != null && dFile.Destination != null && LORDELIX.IO.File.Exists(dFile.Destination))
            {
                Core._Trace.Information(dFile.Destination + " found for retry");
                try
                {
                    Core._Trace.Information("Delete file: " + dFile.Destination);
                    // State None makes ShouldRetry false, so after the retry starts, the loop
                    // treats this entry as new.
                    m_download.State = DownloadState.None;
                    LORDELIX.IO.File.Delete(dFile.Destination);
                }
                catch (Exception e)
                {
                    Core._Trace.Information("Error : " + e.Message + " " + e.StackTrace);
                    // Error was because of an error in deletion!
                    m_download.Fail();

                    downloadFiles.Enqueue(dFile); // Put it on the end of the queue!
                    Core._Trace.Information("Dequeue next file");
                    dFile = downloadFiles.Dequeue(); // Get a new file to go
                }
            }
            Thread.Sleep(15000);
            return dFile; // should be a new file or same one though
        }


        private void CopyFile(DownloadFile dFile)
        {
            File.Copy(dFile.Directory + Path.DirectorySeparatorChar + dFile.FileName, dFile.Destination, true);
            SetText("lblFileCurrentValue", LanguageTexts.GetText("copyfile", "Copying file"));
        }

        /// <summary>
        /// Runs when an async transfer ends. An error or a cancellation counts as a failure, and
        /// success sets the state to None. In every case it clears _downloading, which lets the
        /// polling loop go on.
        /// </summary>
        private void FileDownload_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                string webException = GetWebExceptionStatusMessageFromException(e.Error);
                string strackTrace = "No Stacktrace";
                if (!String.IsNullOrEmpty(e.Error.StackTrace))
                {
                    strackTrace = e.Error.StackTrace;
                }
                PrintInnerException(e.Error);

                string message = String.Format("ERR20 {0}{1}{2}{3}", e.Error.Message, strackTrace, Environment.NewLine, webException);
                Core._Trace.Information(message);

                // Kept so that the retry log and the final error message can show the last
                // transport error.
                _lastThrownException = e.Error;
                m_download.Fail();
            }
            else if (e.Cancelled)
            {
                m_download.Fail();
            }
            else
            {
                m_download.State = DownloadState.None;
            }

            _downloading = false;
        }

        /// <summary>
        /// Logs the inner exceptions of a chain. It recurses before logging, so the innermost
        /// exception is written first.
        /// </summary>
        public void PrintInnerException(Exception error)
        {
            Exception innerException = error.InnerException;
            if (innerException != null)
            {
                string stackTrace = "No Stacktrace";
                if (!String.IsNullOrEmpty(innerException.StackTrace))
                {
                    stackTrace = innerException.StackTrace;
                }
                string webMessage = GetWebExceptionStatusMessageFromException(innerException);
                PrintInnerException(innerException);

                string message = string.Format("ERR20.1 {0} {1} {2}", innerException.Message, stackTrace, webMessage);
                Core._Trace.Information(message);
            }
        }

        /// <summary>
        /// Returns the WebException Status as text, or the fixed "No WebException" message for any
        /// other exception type.
        /// </summary>
        private static string GetWebExceptionStatusMessageFromException(Exception error)
        {
            string webexceptionMessage = "No WebException";
            if (error is WebException)
            {
                WebException er = error as WebException;
                var status = er.Status;
                webexceptionMessage = String.Format("File Download completed because: {0}", status);
            }
            return webexceptionMessage;
        }

        private void FileDownload_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            SetProgressValue("pbcFileCurrent", e.ProgressPercentage);

            bool bSetText = true;
            string strSpeedUnit = "kBytes/s";
            // Estimated bytes so far. For example, a total of 10,000,000 bytes at 50 percent gives
            // 5,000,000.
            double dblSpeed = e.ProgressPercentage == 0 ? e.BytesReceived : e.TotalBytesToReceive / 100.0 * e.ProgressPercentage;
            long timeDownload = DateTime.Now.Ticks - _timeDownloadStart;

            // During the first second no speed is shown, because the estimate would be unstable.
            if (timeDownload < TimeSpan.FromSeconds(1).Ticks)
            {
                bSetText = false;
            }
            else
            {
                // Bytes per tick scaled to bytes per second. For example, 5,000,000 bytes over 2 s
                // (20,000,000 ticks) gives 2,500,000 B/s, which /1024 is 2441.4, and since that is
                // at least 1024 it becomes 2.38 MB/s. Values from 1024 B/s up to 1 MiB/s keep the
                // kBytes/s unit.
                dblSpeed /= timeDownload;
                dblSpeed *= TimeSpan.FromSeconds(1).Ticks;

                if (dblSpeed < 1024)
                {
                    strSpeedUnit = "Bytes/s";
                }
                else
                {
                    dblSpeed /= 1024;
                    if (dblSpeed >= 1024)
                    {
                        dblSpeed /= 1024;
                        strSpeedUnit = "MB/s";
                    }
                }
                strSpeedUnit = String.Format("{0} {1}", Math.Round(dblSpeed, 2), strSpeedUnit);
            }

            if (bSetText)
            {
                // Sizes switch to MB only when both the received and the total byte counts are
                // above 1,048,576.
                if (e.BytesReceived > 1048576 && e.TotalBytesToReceive > 1048576)
                {
                    SetText("lblFileCurrentValue", String.Format("{0} / {1} MB  ~ {2}", Math.Round(e.BytesReceived / 1048576.0, 2), Math.Round(e.TotalBytesToReceive / 1048576.0, 2), strSpeedUnit));
                }
                else
                {
                    SetText("lblFileCurrentValue", String.Format("{0} / {1} Bytes  ~ {2}", e.BytesReceived, e.TotalBytesToReceive, strSpeedUnit));
                }
            }
            else
            {
                SetText("lblFileCurrentValue", String.Format("{0} / {1} Bytes", e.BytesReceived, e.TotalBytesToReceive));
            }

            // Cancelling here raises DownloadFileCompleted with Cancelled set, which counts as a
            // failure.
            if (_cancelDownload)
            {
                ((WebClient)sender).CancelAsync();
            }
        }
    }
}
