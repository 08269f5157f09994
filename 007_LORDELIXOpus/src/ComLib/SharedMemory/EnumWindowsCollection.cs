/*
 * Read-only list of window handles, each wrapped in an EnumWindowsItem. Its public Add lets the
 * enumerator fill it, and entries keep insertion order.
 */
using System;
using System.Collections;

namespace LORDELIX.Opus.ComLib.SharedMemory
{

	public class EnumWindowsCollection : System.Collections.ReadOnlyCollectionBase
	{
		public void Add(IntPtr hWnd)
		{
			EnumWindowsItem item = new EnumWindowsItem(hWnd);
			InnerList.Add(item);
		}
		public EnumWindowsItem this[int index]
		{
			get { return (EnumWindowsItem)(InnerList[index]); }
		}
	}

}
