using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	/// <summary>
	/// A named channel of a CopyData window. The owner's window carries the channel name as a
	/// window property, so senders find every window that listens on the channel and hand the
	/// data to each with WM_COPYDATA.
	/// </summary>
	public class CopyDataChannel : IDisposable
	{
		private const int WM_COPYDATA = 74;
		private NativeWindow owner;
		private string channelName;
		private bool recreateChannel;

		private class UnManagedMethods
		{
			[DllImport("user32", CharSet = CharSet.Auto)]
			public static extern int SetProp(IntPtr hwnd, string lpString, IntPtr hData);
			[DllImport("user32", CharSet = CharSet.Auto)]
			public static extern IntPtr GetProp(IntPtr hwnd, string lpString);
			[DllImport("user32", CharSet = CharSet.Auto)]
			public static extern IntPtr RemoveProp(IntPtr hwnd, string lpString);
			[DllImport("user32", CharSet = CharSet.Auto)]
			public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, ref COPYDATASTRUCT lParam);
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			public IntPtr lpData;
		}

		public string ChannelName
		{
			get { return channelName; }
		}

		/// <summary>
		/// Sends data to every other window listening on this channel and returns how many
		/// received it. The data must be serializable.
		/// </summary>
		public int Send(object obj)
		{
			int recipients = 0;
			if (recreateChannel)
				AddChannel();

			CopyDataObjectData cdo = new CopyDataObjectData(obj, channelName);
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms, cdo);
			byte[] data = ms.ToArray();
			IntPtr ptrData = Marshal.AllocCoTaskMem(data.Length);
			try
			{
				Marshal.Copy(data, 0, ptrData, data.Length);
				EnumWindows ew = new EnumWindows();
				ew.GetWindows();
				foreach (EnumWindowsItem window in ew.Items)
				{
					if (window.Handle != owner.Handle && UnManagedMethods.GetProp(window.Handle, channelName) != IntPtr.Zero)
					{
						COPYDATASTRUCT cds = new COPYDATASTRUCT();
						cds.cbData = data.Length;
						cds.lpData = ptrData;
						if (UnManagedMethods.SendMessage(window.Handle, WM_COPYDATA, owner.Handle, ref cds) != 0)
							recipients++;
					}
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(ptrData);
			}
			return recipients;
		}

		private void AddChannel()
		{
			UnManagedMethods.SetProp(owner.Handle, channelName, owner.Handle);
			recreateChannel = false;
		}

		private void RemoveChannel()
		{
			UnManagedMethods.RemoveProp(owner.Handle, channelName);
		}

		/// <summary>
		/// The property belonged to the old handle; it is set again on the next Send.
		/// </summary>
		public void OnHandleChange()
		{
			RemoveChannel();
			recreateChannel = true;
		}

		public void Dispose()
		{
			RemoveChannel();
		}

		internal CopyDataChannel(NativeWindow owner, string channelName)
		{
			this.owner = owner;
			this.channelName = channelName;
			AddChannel();
		}
	}
}
