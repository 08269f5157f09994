/*
 * Collects window handles by passing a callback to Win32 EnumWindows or EnumChildWindows, which
 * call it once per window. Each GetWindows call replaces Items with a fresh collection.
 */
using System;
using System.Runtime.InteropServices;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	public class EnumWindows
	{
		EnumWindowsCollection items;

		public EnumWindowsCollection Items
		{
			get {return items;}
		}

		private class UnManagedMethods
		{
			[DllImport("user32")]
			public static extern int EnumWindows(EnumWindowsProc lpEnumFunc,int lParam);
			[DllImport("user32")]
			public static extern int EnumChildWindows(IntPtr hWndParent,EnumWindowsProc lpEnumFunc,int lParam);
		}

		private delegate int EnumWindowsProc(IntPtr hwnd,int lParam); 

		public void GetWindows()
		{
			items = new EnumWindowsCollection();
			UnManagedMethods.EnumWindows(new EnumWindowsProc(WindowEnum),0);
		}

		public void GetWindows (IntPtr hWndParent)
		{
			items = new EnumWindowsCollection();
			UnManagedMethods.EnumChildWindows(hWndParent,new EnumWindowsProc( WindowEnum),0);
		}

		/// <summary>
		/// Returning 0 to Windows stops the enumeration, so a subclass whose OnWindowEnum returns
		/// false ends the walk early.
		/// </summary>
		private int WindowEnum(IntPtr hWnd,int lParam)
		{
			if(OnWindowEnum(hWnd))
				return 1;
			return 0;
		}

		protected virtual bool OnWindowEnum(IntPtr hWnd)
		{
			items.Add(hWnd);
			return true;
		}
	}
}
