/*
 * Describes one archive entry: name, directory flag, sizes, CRC and change time. Only this
 * assembly can set the members other than LastChangeTime.
 */
using System;

namespace LORDELIX.ZipLib.General
{
	public class ZipEntry
	{
		public ZipEntry()
		{
			this.IsDirectory = false;
		}

		public Boolean IsDirectory { get; internal set; }

		public String Name { get; internal set; }

		public Int64 Size { get; internal set; }

		public Int64 SizeCompressed { get; internal set; }

		public Int64 Crc { get; internal set; }

		public DateTime LastChangeTime { get; set; }
	}
}
