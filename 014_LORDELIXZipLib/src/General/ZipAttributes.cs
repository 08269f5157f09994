/*
 * Opens an archive once through the 7-Zip wrapper and keeps a snapshot of it: its name without
 * extension, packed size, physical size and one ZipEntry per item. All reading happens in the
 * constructor, which disposes the extractor before returning. After that, the properties and
 * helper methods work only on the entry list and never touch the file again. GetZipRealSize and
 * GetZipFileCount summarize that list, and ToString renders it as indented key=value lines.
 */
using LORDELIX.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LORDELIX.IO;
using SevenZip;

namespace LORDELIX.ZipLib.General
{
	public class ZipAttributes
	{
		private readonly string m_TempPath;

		public ZipAttributes(string absolutePathToArchive)
		{
			SevenZipBase.SetLibraryPath("7z.dll");

			m_TempPath = Path.Combine(Path.GetTempPath(), "DHZip");
			if (!Directory.Exists(m_TempPath))
			{
				Directory.CreateDirectory(m_TempPath);
			}

			Entries = new List<ZipEntry>();

			ArchiveName = Path.GetFileNameWithoutExtension(absolutePathToArchive);

			using (var extr = new SevenZipExtractor(absolutePathToArchive))
			{
				PhysicalSize = SelectPhysicalSize(extr);
				Size = extr.PackedSize;
				foreach (var item in extr.ArchiveFileData)
				{
					Entries.Add(CreateEntryByArchiveFileInfo(item));
				}
			}
		}

		private long SelectPhysicalSize(SevenZipExtractor extr)
		{
			long result = 0;
			try
			{
				// First throws when no property is named "Physical Size", and the catch turns that
				// into -1; a value that is present but not a number makes TryParse set result to
				// 0, so -1 and 0 mean different failures.
				var res = extr.ArchiveProperties.Where(x => x.Name.Equals("Physical Size")).First().Value;
				var helpVal = res.SafelyToString();
				long.TryParse(helpVal, out result);
			}
			catch
			{
				result = -1;
			}

			return result;
		}

		private ZipEntry CreateEntryByArchiveFileInfo(ArchiveFileInfo archiveFileInfo)
		{
			// Compressed size per entry is not read here and is fixed at 0, whereas
			// SevenZipIterator uses -1.
			var result = new ZipEntry
				{
					Crc = archiveFileInfo.Crc,
					IsDirectory = archiveFileInfo.IsDirectory,
					Name = archiveFileInfo.FileName,
					Size = Convert.ToInt64(archiveFileInfo.Size),
					SizeCompressed = 0,
				};

			return result;
		}

		public string ArchiveName { get; private set; }

		public List<ZipEntry> Entries { get; private set; }

		public long Size { get; private set; }

		public long PhysicalSize { get; private set; }

		public long GetZipRealSize()
		{
			return Entries.Sum(x => x.Size);
		}

		public long GetZipFileCount()
		{
			var result = Entries.Count;
			return result;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(string.Format("Archive={0}", ArchiveName));
			sb.AppendLine(string.Format("Size={0}", Size));

			foreach (var item in Entries)
			{
				if (item.IsDirectory)
				{
					sb.AppendLine(string.Format("  Directory={0}", item.Name));
				}
				else
				{
					sb.AppendLine(string.Format("  File={0}", item.Name));
					sb.AppendLine(string.Format("  Size={0}", item.Size));
					sb.AppendLine(string.Format("  Compressed Size={0}", item.SizeCompressed));
					sb.AppendLine(string.Format("  Crc={0}", item.Crc));
				}
			}

			return sb.ToString();
		}
	}
}
