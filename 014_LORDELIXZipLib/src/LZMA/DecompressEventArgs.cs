/*
 * Carries the extraction percentage that Decompress reports through ProgressChanged.
 */
using System;

namespace LORDELIX.ZipLib.LZMA
{
	public class DecompressEventArgs : EventArgs
	{
		public byte Progress { get; set; }
	}
}
