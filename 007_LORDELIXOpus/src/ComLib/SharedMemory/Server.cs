/*
 * Attaches a CopyData listener to an existing window handle and opens one channel on it.
 * WM_COPYDATA messages that reach that window with a matching channel name then raise DataReceived
 * on CopyDataObject.
 */
using System;
using System.Windows.Forms;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	public class Server
	{
		public const string DEFAULTCHANNELNAME="WMCD_IPCChannel_CD9954F2-3173-4d0b-85B6-B42C46B23ED3";
		
		private CopyData cData;
		private string channelName;

		public Server(IntPtr wHnd)
		{
			this.cData=new CopyData();
			this.cData.AssignHandle(wHnd);
			this.cData.Channels.Add(DEFAULTCHANNELNAME);
			this.channelName=DEFAULTCHANNELNAME;
		}

		public Server(IntPtr wHnd,string channelName)
		{
			this.cData=new CopyData();
			this.cData.AssignHandle(wHnd);
			this.cData.Channels.Add(channelName);
			this.channelName=channelName;
		}

		public CopyData CopyDataObject
		{
			get{return this.cData;}
		}

		public string ChannelName
		{
			get{return this.channelName;}
		}
	}


}
