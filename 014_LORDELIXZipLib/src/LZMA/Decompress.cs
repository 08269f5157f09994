using LORDELIX.IO;
using LORDELIX.LoadAssembly;
using SevenZip;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace LORDELIX.ZipLib.LZMA
{
	/// <summary>
	/// Wraps SevenZipSharp extraction for one archive format, chosen at construction and used by
	/// every extract call.
	/// </summary>
	public class Decompress : IDecompression
	{
		private InArchiveFormat m_ArcFormat;

		#region Events
		public event EventHandler<DecompressEventArgs> ProgressChanged;
		public event EventHandler DecompressFinished;
		#endregion Events

		protected virtual void OnProgressChanged(byte progress)
		{
			EventHandler<DecompressEventArgs> handler = this.ProgressChanged;
			if (handler != null)
			{
				DecompressEventArgs args = new DecompressEventArgs();
				args.Progress = progress;
				handler(this, args);
			}
		}
		protected virtual void OnDecompressFinished()
		{
			EventHandler handler = this.DecompressFinished;
			if (handler != null)
			{
				EventArgs args = new EventArgs();
				handler(this, args);
			}
		}

		private Decompress()
		{
			m_ArcFormat = InArchiveFormat.Zip;
			// A bare file name leaves the native 7z.dll to be found through the normal library
			// search.
			SevenZipBase.SetLibraryPath("7z.dll");
		}

		private Decompress(string sevenZipAbsolutePath, bool tryProbingPath = false)
		{
			// Unlike the public constructor this one returns early and leaves m_ArcFormat at its
			// default.
			if (IO.File.Exists(sevenZipAbsolutePath))
			{
				SevenZipBase.SetLibraryPath(sevenZipAbsolutePath);
				return;
			}
			else
			{
				if (tryProbingPath)
				{
					ProbeForDll();
				}
			}
		}

		/// <summary>
		/// init UnzipClass
		/// </summary>
		/// <param name="sevenZipAbsolutePath">path to 7zip library</param>
		/// <param name="tryProbingPath"> if no valid path is given, should look in the dll private path</param>
		public Decompress(string sevenZipAbsolutePath, General.CompressionType compressionType, bool tryProbingPath = false)
		{
			if (IO.File.Exists(sevenZipAbsolutePath))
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

			switch (compressionType)
			{
				case General.CompressionType.SevenZip:
					m_ArcFormat = InArchiveFormat.SevenZip;
					break;
				case General.CompressionType.Zip:
					m_ArcFormat = InArchiveFormat.Zip;
					break;
				// Unknown types, including None, are treated as zip.
				default:
					m_ArcFormat = InArchiveFormat.Zip;
					break;
			}
		}

		/// <summary>
		/// Searches the private probing paths; the last folder holding 7z.dll wins, and with no
		/// match it falls back to the bare name.
		/// </summary>
		private static void ProbeForDll()
		{
			List<string> privatePaths = Probing.GetPrivatePaths();
			bool foundPath = false;
			foreach (string path in privatePaths)
			{
				string pathToDll = IO.Path.Combine(path, "7z.dll");
				if (IO.File.Exists(pathToDll))
				{
					foundPath = true;
					SevenZipBase.SetLibraryPath(pathToDll);
				}
			}
			if (foundPath == false)
			{
				SevenZipBase.SetLibraryPath("7z.dll");
			}
		}

		/// <summary>
		/// Unzip zip archive synchronously.
		/// </summary>
		/// <param name="relativePathToArchive">
		/// relative path to archive. Path where current Assembly is located is included by design (for different Installation sets).
		/// </param>
		/// <param name="absoluteDestination">Destination where archive should be placed</param>
		public void UnzipRelative(string relativePathToArchive, string absoluteDestination)
		{
			string path = IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string msiPath = IO.Path.Combine(path, relativePathToArchive);
			UnzipAbsolut(msiPath, absoluteDestination);
		}
		public void UnzipExeRelative(string relativePathToArchive, string absoluteDestination)
		{
			string path = IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string msiPath = IO.Path.Combine(path, relativePathToArchive);
			// Switches this instance to PE format for good, so later calls on it also read
			// executables.
			m_ArcFormat = InArchiveFormat.PE;
			UnzipAbsolut(msiPath, absoluteDestination, true);
		}
		public void UnzipAbsolut(string absolutePathToArchive, string absoluteDestination)
		{
			UnzipAbsolut(absolutePathToArchive, absoluteDestination, false);
		}
		/// <summary>
		/// synchronous unzip lib souuce.
		/// </summary>
		public void UnzipAbsolut(string absolutePathToArchive, string absoluteDestination, bool fireChanged)
		{
			// Culture is set to de-DE here and not restored by this method.
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			absolutePathToArchive = IO.Path.GetNormalPath(absolutePathToArchive);
			absoluteDestination = IO.Path.GetNormalPath(absoluteDestination);

			using (SevenZipExtractor extr = new SevenZipExtractor(absolutePathToArchive, m_ArcFormat))
			{
				if (fireChanged)
				{
					extr.Extracting += (sender, args) =>
					{
						OnProgressChanged(args.PercentDone);
					};
				}
				extr.ExtractArchive(absoluteDestination);
			}
		}


		/// <summary>
		/// Progress here is bytes of extracted entries over total uncompressed size, not the
		/// library's own percentage.
		/// </summary>
		private void ExtractAbsoluteWithChangedEvent(string absoluteDestination, SevenZipExtractor extr)
		{
			long packedSize = extr.PackedSize;
			long unzippedSize = GetUnzippedSize(extr);
			long workedSize = 0L;

			foreach (ArchiveFileInfo info in extr.ArchiveFileData)
			{
				if (info.IsDirectory == false)
				{
					// unzip sourcecode to absoluteDestination
					UnzipFileMem(extr, info, absoluteDestination);
				}
				else
				{
					UnzipDirectory(info, absoluteDestination);
				}
				workedSize += Convert.ToInt64(info.Size);

				OnProgressChanged(CalculatePercent(unzippedSize, workedSize));
			}
		}

		/// <summary>
		/// unzips only the selected files of a zip file
		/// </summary>
		public void ExtractFilesFromZip(string[] filesToUnzip, string absoluteDestination, string absolutePathToArchive)
		{
			// Entries are matched by exact archive FileName, including folder parts; names not in
			// the archive are ignored silently.
			using (SevenZipExtractor extr = new SevenZipExtractor(absolutePathToArchive, m_ArcFormat))
			{
				foreach (ArchiveFileInfo info in extr.ArchiveFileData)
				{
					if (filesToUnzip.Contains(info.FileName) == false)
					{
						continue;
					}
					if (info.IsDirectory == false)
					{
						// unzip sourcecode to absoluteDestination
						UnzipFileMem(extr, info, absoluteDestination);
					}
					else
					{
						UnzipDirectory(info, absoluteDestination);
					}
				}
			}
		}

		/// <summary>
		/// returns decompressed size of given sevenZip file
		/// </summary>
		/// <param name="extr">7zip executor</param>
		/// <returns>decompressed size in bytes</returns>
		private static long GetUnzippedSize(SevenZipExtractor extr)
		{
			long unzippedSize = 0;
			foreach (ArchiveFileInfo info in extr.ArchiveFileData)
			{
				unzippedSize += Convert.ToInt64(info.Size);
			}
			return unzippedSize;
		}

		/// <summary>
		/// creates a directory if a 7zip entry is a directory
		/// </summary>
		/// <param name="archiveFileInfo">7zip entry</param>
		/// <param name="absoluteDestination">absolute destination</param>
		private static void UnzipDirectory(ArchiveFileInfo archiveFileInfo, string absoluteDestination)
		{
			// GetEntryPath throws if the entry resolves outside the destination, before any folder
			// is created.
			string dirPath = GetEntryPath(absoluteDestination, archiveFileInfo.FileName);
			try
			{
				if (LORDELIX.IO.Directory.Exists(dirPath) == false)
				{
					IO.Directory.CreateDirectory(dirPath);
				}
			}
			catch (Exception)
			{
				if (System.IO.Directory.Exists(dirPath) == false)
				{
					System.IO.Directory.CreateDirectory(dirPath);
				}
			}
		}

		/// <summary>
		/// unzips a file to memory. writes it into the destination then
		/// </summary>
		/// <param name="archiveFileInfo">7zip entry</param>
		/// <param name="absoluteDestination">absolute destination</param>
		private static void UnzipFileMem(SevenZipExtractor extr, ArchiveFileInfo archiveFileInfo, string absoluteDestination)
		{
			string originalName = archiveFileInfo.FileName;
			String accessibleFileName = originalName;
			String destinationPath = GetEntryPath(absoluteDestination, accessibleFileName);

			using (MemoryStream stream = new MemoryStream())
			{
				try
				{
					extr.ExtractFile(archiveFileInfo.Index, stream);
				}
				catch (Exception exception)
				{
					String exceptionMessage = "The File: "
						+ archiveFileInfo.FileName + " might be corrupted." + Environment.NewLine
						+ "original Exception" + exception.Message + Environment.NewLine + exception.StackTrace;
					throw new InvalidOperationException(exceptionMessage, exception);
				}
				byte[] buffer = stream.ToArray();

				try
				{
					if (IO.File.Exists(destinationPath))
					{
						IO.File.Delete(destinationPath);
					}
				}
				catch (Exception e)
				{
					// A failed delete leaves an error text file beside the target; File.Create
					// below may then still fail on the locked file.
					IO.File.WriteAllText(destinationPath + ".txt", e.Message + Environment.NewLine + e.StackTrace);
				}

				using (FileStream fileStream = IO.File.Create(destinationPath))
				{
					// Writes Size bytes cast to Int32, so entries over 2 GB overflow the cast.
					fileStream.Write(buffer, 0, (Int32)archiveFileInfo.Size);
				}
			}

			try
			{
				// Timestamp failures are ignored; the file content is already written.
				IO.File.SetLastWriteTime(destinationPath, archiveFileInfo.LastWriteTime);
			}
			catch (Exception)
			{
				// do nothing, let it be.
			}
		}

		/// <summary>
		/// combines the destination with an entry name and makes sure the result lies inside the destination
		/// </summary>
		private static string GetEntryPath(string absoluteDestination, string entryName)
		{
			string entryPath = IO.Path.Combine(absoluteDestination, entryName);
			char separator = System.IO.Path.DirectorySeparatorChar;
			// An empty destination means the current directory.
			string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(absoluteDestination) ? "." : absoluteDestination).TrimEnd(separator, System.IO.Path.AltDirectorySeparatorChar);
			string fullEntryPath = System.IO.Path.GetFullPath(entryPath).TrimEnd(separator, System.IO.Path.AltDirectorySeparatorChar);
			if (string.Equals(fullEntryPath, basePath, StringComparison.OrdinalIgnoreCase) == false
				&& fullEntryPath.StartsWith(basePath + separator, StringComparison.OrdinalIgnoreCase) == false)
			{
				throw new InvalidOperationException("The entry: " + entryName + " lies outside the destination folder.");
			}
			return entryPath;
		}

		/// <summary>
		/// Calc percentage value as byte for Progresschanged Event...
		/// </summary>
		private static byte CalculatePercent(long fullSize, long workedSize)
		{
			byte retVal = 0;
			decimal allSize = Convert.ToDecimal(fullSize);
			decimal currPos = Convert.ToDecimal(workedSize);
			decimal code = 0.0m;
			// Zero worked bytes gives 0 before dividing, which also avoids dividing by a zero
			// total when both are empty.
			if (workedSize == 0L)
			{
				return retVal;
			}
			// Floors, e.g. 333 of 1000 bytes gives 33; the value stays at most 100 only while
			// workedSize does not exceed fullSize.
			code = Math.Floor((currPos / allSize) * 100.0m);
			retVal = Convert.ToByte(code);
			Trace.WriteLine(code);
			return retVal;
		}

		/// <summary>
		/// returns content of a zipped file as tuples of string and string: file name and size
		/// </summary>
		/// <param name="absolutePathToArchive">absolut path to zip file</param>
		/// <returns>Name, Size as string</returns>
		public List<Tuple<string, string>> GetZipContent(string absolutePathToArchive)
		{
			List<Tuple<string, string>> info = new List<Tuple<string, string>>();
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			using (SevenZipExtractor extr = new SevenZipExtractor(absolutePathToArchive, this.m_ArcFormat))
			{
				foreach (ArchiveFileInfo file in extr.ArchiveFileData)
				{
					// Size is formatted under the de-DE culture set just above.
					info.Add(new Tuple<string, string>(file.FileName, file.Size.ToString()));
				}
			}
			return info;
		}

		/// <summary>
		/// Async unzip method with relative archive location. Attention: MS-Windows specific
		/// </summary>
		/// <param name="relativePathToArchive">
		/// relative path to archive. Path where current Assembly is located is included by design (for different Installation sets).
		/// </param>
		/// <param name="absoluteDestination">Destination where archive should be placed</param>
		/// <returns>
		/// task that completes when the extraction has finished
		/// </returns>
		public async Task UnzipAsync(string relativePathToArchive, string absoluteDestination)
		{
			TaskCompletionSource<int> taskCompletionSource = new TaskCompletionSource<int>();
			string path = IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string msiPath = IO.Path.Combine(path, relativePathToArchive);
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			// The extractor is disposed in the finished handler, not with using, because
			// extraction continues after this method awaits.
			SevenZipExtractor extr = new SevenZipExtractor(msiPath, this.m_ArcFormat);
			extr.ExtractionFinished += (object sender, EventArgs args) =>
			{
				// The task completes before the finished event is raised and the extractor
				// disposed.
				taskCompletionSource.SetResult(0);
				OnDecompressFinished();
				extr.Dispose();
			};
			extr.Extracting += p;
			extr.BeginExtractArchive(absoluteDestination);
			await taskCompletionSource.Task;
		}

		private void p(object sender, ProgressEventArgs args)
		{
			OnProgressChanged(args.PercentDone);
			Trace.WriteLine(args.PercentDone.ToString());
		}
	}
}
