using System;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	/// <summary>
	/// One window found by EnumWindows.
	/// </summary>
	public class EnumWindowsItem
	{
		private IntPtr hWnd = IntPtr.Zero;

		public IntPtr Handle
		{
			get { return hWnd; }
		}

		public EnumWindowsItem(IntPtr hWnd)
		{
			this.hWnd = hWnd;
		}
	}
}
