/*
 * Estimates the disk space an installation needs by summing the uncompressed sizes of the selected
 * manufacturer zip archives in parallel and adding ten percent. GetSizeNeededForInstallation fills
 * the static m_ZipContentSize array with package names, starts one BackgroundWorker per thread
 * slot and polls until all are idle, then totals the sizes. The workers share the static fields,
 * and each writes only its own stride of slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Threading;
using SevenZip;

namespace LORDELIX.ZipLib.External
{
    public class ZipSizeCalculator
    {
        private static string m_SourcePath;
        private static int m_Threads;
        /// <summary>
        /// One slot per selected zip: Key is the package name and Value accumulates uncompressed
        /// bytes. Pair is a struct, so workers update the array element in place; copying it to a
        /// local first would lose the sum.
        /// </summary>
        private static Pair<string, ulong>[] m_ZipContentSize;

		/// <summary>
		/// Adds the lengths of the folder's files and, recursively, of all its subfolders.
		/// </summary>
		private static long GetFolderSize(string manuPath)
		{
			long size = 0;
			DirectoryInfo dirInfo = new DirectoryInfo(manuPath);
			FileInfo[] files = dirInfo.GetFiles();
			foreach (var file in files)
			{
				size += file.Length;
			}
			foreach (var dir in dirInfo.GetDirectories())
			{
				size += GetFolderSize(dir.FullName);
			}
			return size;
		}

		/// <summary>
		/// Half the processor count, never below one: 8 cores give 4 workers, and 1 core gives 1.
		/// </summary>
		private static int GetThreadCount()
		{
			return Math.Max(1, Environment.ProcessorCount / 2);
		}

        private static void CalculationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string absPath;
            string packageName;
            // Worker i handles entries i, i+m_Threads, i+2*m_Threads, so no two workers write the
            // same slot.
            // An archive that cannot be read counts as zero; the worker goes on with its next one.
            int i = (int)e.Argument;
            for (; i < m_ZipContentSize.Length; i += m_Threads)
            {
                try
                {
                    packageName = m_ZipContentSize[i].Key;
                    absPath = m_SourcePath + "\\data\\manufacturer\\" + packageName + ".zip";
                    using (var extr = new SevenZipExtractor(absPath))
                    {
                        foreach(ArchiveFileInfo archiveFileInfo in extr.ArchiveFileData)
                        {
                            m_ZipContentSize[i].Value += archiveFileInfo.Size;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static long GetSizeNeededForInstallation(string sourcePath, string selectedZips)
        {
            string safeString = "";
            string safeString2 = "";
            ulong sum = 0;
            long returnValue;
            m_SourcePath = sourcePath;
            m_Threads = GetThreadCount();
            // Each '|'-separated item loses everything up to and including its first space: "3
            // Foo" becomes "Foo". An item with no space stays whole, because IndexOf returns -1
            // and nothing is removed.
            string[] selectedZipsArray = selectedZips.Split('|');
            m_ZipContentSize = new Pair<string, ulong>[selectedZipsArray.Length];
            for (int i = 0; i < selectedZipsArray.Length; i++)
            {
                safeString = selectedZipsArray[i];
                safeString2 = safeString.Remove(0, safeString.IndexOf(" ") + 1);
                m_ZipContentSize[i].Key = safeString2;
            }

            // Workers read m_SourcePath, m_Threads and m_ZipContentSize, so all three are set
            // before the first RunWorkerAsync.
            BackgroundWorker[] calculationWorkers = new BackgroundWorker[m_Threads];
            for (int i = 0; i < m_Threads; i++)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += CalculationWorker_DoWork;
                worker.RunWorkerAsync(i);
                calculationWorkers[i] = worker;
            }

            // Polls every 100 ms. isFinished stays true while any worker reports IsBusy, and the
            // loop always sleeps at least once.
            bool isFinished = true;
            while (isFinished)
            {
                isFinished = false;
                for (int j = 0; j < m_Threads; j++)
                {
                    if (calculationWorkers[j].IsBusy)
                    {
                        isFinished = true;
                        break;
                    }
                }
                Thread.Sleep(100);
            }

            for (int i = 0; i < m_ZipContentSize.Length; i++)
            {
                sum += m_ZipContentSize[i].Value;
            }
            returnValue = Convert.ToInt64(sum);
            // Integer division drops the remainder before taking ten percent: 1,234 bytes gives 12
            // * 10 = 120 extra, for 1,354 in total. Totals under 100 get nothing added.
            returnValue += returnValue / 100 * 10; // 10 Prozent drauf auf die Größe. Sonst reicht der Platz ggf nicht
            return returnValue;
        }
    }

    /// <summary>
    /// Mutable key/value struct with public fields, so array elements can be changed in place.
    /// </summary>
    public struct Pair<T1, T2>
    {
        public Pair(T1 key, T2 value)
        {
            this.Key = key;
            this.Value = value;
        }
        public T1 Key;
        public T2 Value;
    }
}
