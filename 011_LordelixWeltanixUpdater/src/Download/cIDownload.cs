/*
 * Base class for the download strategies. It passes UI updates and cancellation checks through
 * delegates that the host subscribes via events, and it checks and installs each finished file.
 * Every helper does nothing when no handler is attached, so a subclass can run without a UI.
 * WorkOnDownloadedFile decides whether a file is accepted: false sends it back into the caller's
 * retry logic.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

using DevExpress.XtraEditors;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.Tools;
using Lordelix.Weltanix.Updater.Tools;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using static LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;

namespace Lordelix.Weltanix.Updater.Download
{
    class cIDownload
    {
        internal delegate void Delegate_OnSetText(string controlName, string text);
        internal delegate void Delegate_OnSetProgressMax(string controlName, int value);
        internal delegate void Delegate_OnSetProgressValue(string controlName, int value);
        internal delegate int Delegate_OnGetProgressValue(string controlName);
        /// <summary>
        /// The host answers this to request cancellation. Subclasses read it through
        /// _cancelDownload.
        /// </summary>
        internal delegate bool Delegate_OnGetCancelDownload();

        private Delegate_OnSetText m_OnSetText = null;
        private Delegate_OnSetProgressMax m_OnSetProgressMax = null;
        private Delegate_OnSetProgressValue m_OnSetProgressValue = null;
        private Delegate_OnGetProgressValue m_OnGetProgressValue = null;
        private Delegate_OnGetCancelDownload m_OnGetCancelDownload = null;

        internal event Delegate_OnSetText OnSetText
        {
            add { m_OnSetText += value; }
            remove { m_OnSetText -= value; }
        }
        internal event Delegate_OnSetProgressMax OnSetProgressMax
        {
            add { m_OnSetProgressMax += value; }
            remove { m_OnSetProgressMax -= value; }
        }
        internal event Delegate_OnSetProgressValue OnSetProgressValue
        {
            add { m_OnSetProgressValue += value; }
            remove { m_OnSetProgressValue -= value; }
        }
        internal event Delegate_OnGetProgressValue OnGetProgressValue
        {
            add { m_OnGetProgressValue += value; }
            remove { m_OnGetProgressValue -= value; }
        }
        internal event Delegate_OnGetCancelDownload OnGetCancelDownload
        {
            add { m_OnGetCancelDownload += value; }
            remove { m_OnGetCancelDownload -= value; }
        }

        /// <summary>
        /// Set by a subclass when it starts an async transfer, and cleared by its completion
        /// handler. The polling loop waits on it.
        /// </summary>
        protected internal bool _downloading = false;
        /// <summary>
        /// The transfer start time in DateTime ticks, used as the base for the speed calculation.
        /// </summary>
        protected internal long _timeDownloadStart = 0;

        protected internal bool _cancelDownload
        {
            get
            {
                // With no handler attached, the download can't be cancelled.
                if (m_OnGetCancelDownload == null)
                {
                    return false;
                }

                return m_OnGetCancelDownload();
            }
        }

        /// <summary>
        /// Default strategy: it does nothing and reports false.
        /// </summary>
        public virtual bool Download_Do(Queue<DownloadFile> downloadFiles, ref String updateDir, ref String tempDir)
        {
            return false;
        }

        protected internal void SetText(string controlName, string text)
        {
            if (m_OnSetText == null) return;
            m_OnSetText(controlName, text);
        }

        protected internal void SetProgressMax(string controlName, int value)
        {
            if (m_OnSetProgressMax == null) return;
            m_OnSetProgressMax(controlName, value);
        }

        protected internal int GetProcessValue(string controlName)
        {
            // -1 means that no handler can supply the value.
            if (m_OnGetProgressValue == null) return -1;
            return m_OnGetProgressValue(controlName);
        }

        protected internal void SetProgressValue(string controlName, int value)
        {
            if (m_OnSetProgressValue == null) return;
            m_OnSetProgressValue(controlName, value);
        }

        protected internal void PerformProgressStep(string controlName)
        {

            if (m_OnSetProgressValue == null) return;
            // Reads the current value and writes it back plus one. With a setter but no getter,
            // this writes 0, because -1 + 1 = 0.
            m_OnSetProgressValue(controlName, GetProcessValue(controlName)+1);
        }

        /// <summary>
        /// Returns false when a checksum doesn't match or extraction fails, so the caller can
        /// retry. An empty CRC skips the check. Archives are checked at their temp path and
        /// unzipped into updateDir. Other files are checked at Destination and can be recorded in
        /// components.txt.
        /// </summary>
        protected internal bool WorkOnDownloadedFile(DownloadFile dFile, String tempDir, String updateDir)
        {
            if (dFile.Extract)
            {
                if (!String.IsNullOrEmpty(dFile.CRC))
                {
                    SetText("lblFileCurrentValue", LanguageTexts.GetText("checkfile_t", "Checking file..."));
                    // Case-insensitive comparison, so checksums match whatever the letter case of
                    // their hex digits.
                    if (String.Compare(FileCheckSum.GetCheckSum(tempDir + Path.DirectorySeparatorChar + dFile.FileName), dFile.CRC, true) != 0)
                    {
                        return false;
                    }
                }

                SetText("lblFileCurrentValue", LanguageTexts.GetText("decompressing_t", "Decompressing..."));
                System.Threading.Thread.Sleep(500);

                string tmp = String.Empty;
                // extract
                if (!LORDELIX.Opus.Nucleus.Zip.Decompress.ReadZip(tempDir + Path.DirectorySeparatorChar + dFile.FileName, updateDir, out tmp))
                {
                    Core.ShowError(LanguageTexts.GetText("err_decompresssetup"));

                    Core.ShowError("Decompress file from tempDir: " + tempDir
                        + " with name: " + dFile.FileName + " to: " + updateDir
                        + " Exception: " + tmp);
                    return false;
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(dFile.CRC))
                {
                    SetText("lblFileCurrentValue", LanguageTexts.GetText("checkfile_t", "Checking file..."));
                    if (String.Compare(FileCheckSum.GetCheckSum(dFile.Destination), dFile.CRC, true) != 0)
                    {
                        return false;
                    }
                }

                // Appends a line to components.txt in the destination's folder, creating the file
                // if needed. The line is the file name without its extension, with the
                // manufacturer in front when one is set.
                if (dFile.CreateEntry)
                {
                    if (String.IsNullOrEmpty(dFile.Manufacturer))
                    {
                        using (StreamWriter m_Writer = new StreamWriter(String.Format("{0}{1}components.txt",
                             Path.GetDirectoryName(dFile.Destination), Path.DirectorySeparatorChar), true))
                        {
                            m_Writer.WriteLine(Path.GetFileNameWithoutExtension(dFile.Destination));
                            m_Writer.Close();
                            m_Writer.Dispose();
                        }
                    }
                    else
                    {
                        using (StreamWriter m_Writer = new StreamWriter(String.Format("{0}{1}components.txt",
                            Path.GetDirectoryName(dFile.Destination), Path.DirectorySeparatorChar), true))
                        {
                            m_Writer.WriteLine(String.Format("{0} {1}", dFile.Manufacturer, Path.GetFileNameWithoutExtension(dFile.Destination)));

                            m_Writer.Close();
                            m_Writer.Dispose();
                        }
                    }
                }
            }

            return true;
        }
    }
}
