/*
 * Lists the entries of an archive and hands them out one by one or by index as ZipEntry objects.
 * The constructor points SevenZipBase at a 7z.dll, optionally probing private paths, and
 * SetArchiveFormat may fix the input format. Read must be called before GetNext or the indexer,
 * because it fills the list they read from.
 */
using LORDELIX.IO;
using LORDELIX.LoadAssembly;
using LORDELIX.ZipLib.General;
using SevenZip;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace LORDELIX.ZipLib.LZMA
{
	public class SevenZipIterator : ICompressedIterator
	{
		private List<ArchiveFileInfo> m_FileInformations;

		private InArchiveFormat m_ArchiveFormat;

		public void SetArchiveFormat(InArchiveFormat archiveFormat)
		{
			m_ArchiveFormat = archiveFormat;
		}

		public SevenZipIterator(string sevenZipAbsolutePath, bool tryProbingPath = false)
		{
			// -1 matches no format and marks auto-detection: Read then lets the extractor
			// determine the format from the file.
			m_ArchiveFormat = (InArchiveFormat)(-1);
			if (File.Exists(sevenZipAbsolutePath))
			{
				SevenZipBase.SetLibraryPath(sevenZipAbsolutePath);
			}
			else
			{
				if (tryProbingPath)
				{
					ProbeForDll();
				}
			}
		}

		private static void ProbeForDll()
		{
			var paths = Probing.GetPrivatePaths();

			bool foundFile = false;

			foreach (var path in paths)
			{
				string temp = Path.Combine(path, "7z.dll");

				if (File.Exists(temp))
				{
					foundFile = true;
					SevenZipBase.SetLibraryPath(temp);
				}
			}

			if (!foundFile)
			{
				SevenZipBase.SetLibraryPath(@"7z.dll");
			}
		}

		private int m_Position;

		public void Read(string path)
		{
			m_FileInformations = new List<ArchiveFileInfo>();

			CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			SevenZipExtractor extr = null;
			try
			{
				if (m_ArchiveFormat == (InArchiveFormat)(-1))
				{
					extr = new SevenZipExtractor(path);
				}
				else
				{
					extr = new SevenZipExtractor(path, m_ArchiveFormat);
				}
				foreach (var item in extr.ArchiveFileData)
				{
					m_FileInformations.Add(item);
				}
			}
			catch (Exception)
			{
				// On failure the list is emptied before rethrowing, so the indexer returns null
				// for every key instead of serving a partial listing.
				m_FileInformations.Clear();
				throw;
			}
			finally
			{
				// The culture is restored and the extractor disposed whether reading succeeded or
				// not.
				Thread.CurrentThread.CurrentCulture = previousCulture;
				if (extr != null)
				{
					extr.Dispose();
				}
			}
		}

		public ZipEntry GetNext()
		{
			// Past the last entry this returns null, but the position still advances, so later
			// calls also return null.
			var retVal = this[m_Position];
			m_Position++;
			return retVal;
		}

		public ZipEntry this[int key]
		{
			get
			{
				if (key >= m_FileInformations.Count || key < 0)
				{
					return null;
				}

				var ai = m_FileInformations[key];
				return new ZipEntry
				{
					Crc = ai.Crc,
					Name = ai.FileName,
					IsDirectory = ai.IsDirectory,
					Size = Convert.ToInt64(ai.Size),
					SizeCompressed = -1,
					LastChangeTime = ai.LastWriteTime,
				};
			}
		}
	}
}
