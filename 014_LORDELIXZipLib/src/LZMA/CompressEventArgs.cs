/*
 * Carries the percent-done value that Compress reports through ProgressChanged.
 */
using LORDELIX.Extensions;
using SevenZip;
using System;

namespace LORDELIX.ZipLib.LZMA
{
	public class CompressEventArgs : EventArgs
	{
		public byte Progress { get; set; }
	}
}
