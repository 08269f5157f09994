/*
 * Builds 7z or zip archives from folders, file lists or streams through SevenZipCompressor, with
 * synchronous and task-based variants. Every public constructor runs through the private (path,
 * probe) constructor, which points SevenZipBase at a native 7z.dll and creates a DHZip scratch
 * folder under the system temp path; every compressor is given that folder. Each operation makes a
 * new compressor, switches the thread culture to de-DE, applies the chosen format and forwards
 * percent-done events as ProgressChanged.
 */
using LORDELIX.IO;
using LORDELIX.LoadAssembly;
using LORDELIX.Extensions;
using LORDELIX.ZipLib.General;
using SevenZip;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LORDELIX.ZipLib.LZMA
{
	public class Compress : ICompression
	{
		private readonly string m_TempPath;
		private OutArchiveFormat m_outArchiveFormat;
		private readonly CompressionLevel m_compressionlevel = CompressionLevel.Normal;

		private string m_CommonRootFolder;

		public string CommonRootFolder
		{
			get { return m_CommonRootFolder; }
			// The setter appends a separator when needed, so the stored root's length also covers
			// the trailing separator, and cutting that many characters leaves a path starting at
			// the next folder name.
			set { m_CommonRootFolder = value.AppendPathSeperatorIfNeeded(); }
		}

		/// <summary>
		/// When false, ZipFiles, ZipFilesStream and ZipFilesAsync create empty files for missing
		/// paths before compressing and remove them afterwards; when true, paths go to the
		/// compressor as given.
		/// </summary>
		public bool IgnoreFileExistance { get; set; }

		public event EventHandler<CompressEventArgs> ProgressChanged;
		public event EventHandler CompressFinished;

		protected virtual void OnProgressChanged(byte progress)
		{
			var eh = ProgressChanged;
			if (eh != null)
			{
				var args = new CompressEventArgs { Progress = progress };
				eh(this, args);
			}
		}

		protected virtual void OnCompressFinished()
		{
			var ev = CompressFinished;
			if (ev != null)
			{
				var args = new EventArgs();
				ev(this, args);
			}
		}

		private Compress()
			: this("7z.dll", true)
		{
			m_outArchiveFormat = OutArchiveFormat.SevenZip;
		}

		public Compress(CompressionType compressionType, bool tryProbingPath = true)
			: this("7z.dll", tryProbingPath)
		{
			SetCompressionType(compressionType);
		}

		private void SetCompressionType(CompressionType compressionType)
		{
			switch (compressionType)
			{
				case CompressionType.SevenZip:
					m_outArchiveFormat = OutArchiveFormat.SevenZip;
					break;
				case CompressionType.Zip:
					m_outArchiveFormat = OutArchiveFormat.Zip;
					break;
				default:
					m_outArchiveFormat = OutArchiveFormat.SevenZip;
					break;
			}
		}

		private Compress(string sevenZipAbsolutePath, bool tryProbingPath = false)
		{
			// An existing file at the given path wins; the private probing paths are searched only
			// when it is missing and probing is allowed.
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

			m_TempPath = Path.Combine(Path.GetTempPath(), "DHZip");
			if (!Directory.Exists(m_TempPath))
			{
				Directory.CreateDirectory(m_TempPath);
			}
		}

		private static void ProbeForDll()
		{
			var paths = Probing.GetPrivatePaths();

			bool foundFile = false;

			// The loop does not stop at the first hit, so when several probing folders hold a
			// 7z.dll, the last one in the list is the library that stays set.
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

		public Compress(string sevenZipAbsolutePath, CompressionType compressionType)
			: this(sevenZipAbsolutePath, false)
		{
			SetCompressionType(compressionType);
		}

		public Compress(string sevenZipAbsolutePath, CompressionType compressionType, bool tryProbingPath = false)
			: this(sevenZipAbsolutePath, tryProbingPath)
		{
			SetCompressionType(compressionType);
		}

		public void ZipFolder(string absoluteSource, string absoluteDestination)
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			SevenZipCompressor compressor = new SevenZipCompressor(m_TempPath);
			compressor.ArchiveFormat = m_outArchiveFormat;

			compressor.Compressing += CompressingProgressChanged;

			compressor.CompressDirectory(absoluteSource, absoluteDestination);
		}

		public void ZipFiles(string[] files, string absoluteDestination)
		{
			// Placeholders are created before the paths are cleaned, and their list is kept so
			// that the same files can be deleted once compression returns.
			var createdFiles = HandleFileIgnore(files);

			files = CheckAndRepairFilePaths(files);

			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			SevenZipCompressor compressor = new SevenZipCompressor(m_TempPath);
			compressor.CompressionLevel = m_compressionlevel;
			compressor.ArchiveFormat = m_outArchiveFormat;
			compressor.PreserveDirectoryRoot = true;
			compressor.Compressing += CompressingProgressChanged;

			//now find the common root
			var commonrootlenght = FindCommonRoot(files, m_CommonRootFolder);

			CompressFilesFromRoot(files, absoluteDestination, compressor, commonrootlenght);

			RemoveCreatedFiles(createdFiles);
		}

		/// <summary>
		/// Removes the platform's newline sequence from each path, keeping order and count, so the
		/// array stays aligned with the caller's list.
		/// </summary>
		private static string[] CheckAndRepairFilePaths(string[] files)
		{
			List<string> viableFiles = new List<string>();
			foreach (var file in files)
			{
				viableFiles.Add(file.Replace(Environment.NewLine, string.Empty));
			}
			files = viableFiles.ToArray();
			return files;
		}

		private static void CompressFilesFromRoot(string[] files, string absoluteDestination, SevenZipCompressor compressor, int commonrootlenght)
		{
			SetComopressionParameters(compressor, files);

			// A negative length means no root was configured, so entries keep the compressor's
			// default naming; otherwise that many leading characters are removed from each path.
			// For example, with root C:\data\ (length 8), C:\data\a\b.txt is stored as a\b.txt.
			if (commonrootlenght < 0)
			{
				compressor.CompressFiles(absoluteDestination, files);
			}
			else
			{
				compressor.CompressFiles(absoluteDestination, commonrootlenght, files);
			}
		}

		private static void SetComopressionParameters(SevenZipCompressor compressor, string[] files)
		{
			// A dictionary exponent is forced only for 7z archives in a 32-bit process; 64-bit
			// processes and zip output keep the library defaults.
			bool set7zLevel = !Environment.Is64BitProcess && (compressor.ArchiveFormat == OutArchiveFormat.SevenZip);

			if (set7zLevel)
			{
				long filesize = 0;
				int zipdictionarypower = 0;
				foreach (var file in files)
				{
					var fi = new FileInfo(file);
					filesize += fi.Length;
				}

				const long megabyte = (1024L * 1024L);
				// 16777216 bytes is 16 MiB, and below it the exponent stays 0. Totals with gibs 0
				// to 2 give 23, and each further GiB lowers it by one, floored at 1. For example,
				// 1.5 GiB gives gibs 1 and 23, 5 GiB gives 24 - 5 = 19, and 30 GiB gives 1.
				if (filesize >= 16777216)
				{
					const long gigabyte = (megabyte * 1024L);
					var gibs = (int)(filesize / gigabyte);
					if (gibs <= 2)
					{
						zipdictionarypower = 23;
					}
					else
					{
						zipdictionarypower = Math.Max(24 - gibs, 1);
					}
				}

				compressor.CustomParameters.Add("d", zipdictionarypower.ToString());
			}
		}

		private List<string> HandleFileIgnore(string[] files)
		{
			var result = new List<string>();

			if (!IgnoreFileExistance)
			{
				foreach (var file in files)
				{
					// A path that the first check reports missing but System.IO.File.Exists
					// reports present is left alone and packed as is; any error from that second
					// check falls through to creating the placeholder.
					if (!File.Exists(file))
					{
						try
						{
							//File.Exists can return FALSE with access denied, so double-check with System.IO.File.Exists.
							if (System.IO.File.Exists(file))
							{
								// this is an access denied file we want to pack.
								continue;
							}
						}
						catch (Exception)//ignore all exceptions and just potentially create a file
						{
						}

						File.Create(file).Dispose();
						result.Add(file);
					}
				}
			}

			return result;
		}

		private void RemoveCreatedFiles(List<string> files)
		{
			if (!IgnoreFileExistance)
			{
				foreach (var file in files)
				{
					File.Delete(file);
				}
			}
		}

		private static int FindCommonRoot(string[] files, string root)
		{
			// An unset or empty root yields -1, which the callers treat as no prefix to strip;
			// otherwise the root length is the count of characters to strip.
			if (string.IsNullOrEmpty(root))
			{
				return -1;
			}

			return root.Length;
		}

		public void ZipFile(string fileName, string absoluteDestination)
		{
			ZipFiles(new[] { fileName }, absoluteDestination);
		}

		public async System.Threading.Tasks.Task ZipFolderAsync(string absoluteSource, string absoluteDestination)
		{
			var tcs = new TaskCompletionSource<int>();

			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			SevenZipCompressor compressor = new SevenZipCompressor(m_TempPath);
			compressor.ArchiveFormat = m_outArchiveFormat;


			// BeginCompressDirectory returns at once; the task completes only when the library
			// raises CompressionFinished, after which CompressFinished is raised for this class's
			// listeners.
			compressor.CompressionFinished += delegate
			{
				tcs.SetResult(0);
				OnCompressFinished();
			};
			compressor.Compressing += CompressingProgressChanged;

			compressor.BeginCompressDirectory(absoluteSource, absoluteDestination);

			await tcs.Task;
		}

		public void ZipStream(System.IO.Stream inStream, System.IO.Stream outStream)
		{
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
				SevenZipCompressor compressor = new SevenZipCompressor(m_TempPath);
				compressor.ArchiveFormat = m_outArchiveFormat;

				compressor.Compressing += CompressingProgressChanged;
				compressor.CompressionMethod = CompressionMethod.Lzma2;
				compressor.CompressionLevel = m_compressionlevel;

				compressor.CompressStream(inStream, outStream);
			}
		}

		public void ZipFilesStream(string[] files, System.IO.Stream outStream)
		{
			var createdFiles = HandleFileIgnore(files);

			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			SevenZipCompressor compressor = new SevenZipCompressor(m_TempPath);
			compressor.ArchiveFormat = m_outArchiveFormat;

			compressor.Compressing += CompressingProgressChanged;

			// Unlike ZipFiles, this path does no path cleaning, applies no dictionary exponent or
			// common root, and leaves the compressor at its default level.
			compressor.CompressFiles(outStream, files);

			RemoveCreatedFiles(createdFiles);
		}

		public async System.Threading.Tasks.Task ZipFilesAsync(string[] files, string absoluteDestination)
		{
			var tcs = new TaskCompletionSource<int>();
			var createdFiles = HandleFileIgnore(files);

			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			SevenZipCompressor compressor = new SevenZipCompressor(m_TempPath);
			compressor.ArchiveFormat = m_outArchiveFormat;

			// Placeholder files are deleted inside the completion handler, because they must exist
			// until the background compression has finished.
			compressor.CompressionFinished += delegate
			{
				tcs.SetResult(0);
				OnCompressFinished();
				RemoveCreatedFiles(createdFiles);
			};

			compressor.Compressing += CompressingProgressChanged;

			var commonrootlenght = FindCommonRoot(files, m_CommonRootFolder);
			CompressFilesFromRootAsync(files, absoluteDestination, compressor, commonrootlenght);

			await tcs.Task;
		}

		private static void CompressFilesFromRootAsync(string[] files, string absoluteDestination, SevenZipCompressor compressor, int commonrootlenght)
		{
			if (commonrootlenght < 0)
			{
				compressor.BeginCompressFiles(absoluteDestination, files);
			}
			else
			{
				compressor.BeginCompressFiles(absoluteDestination, commonrootlenght, files);
			}
		}

		private void CompressingProgressChanged(object sender, ProgressEventArgs e)
		{
			OnProgressChanged(e.PercentDone);
		}
	}
}
