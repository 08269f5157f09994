using System;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	/// <summary>
	/// The DataReceivedEventArgs class provides the arguments for the DataReceived event. 
	/// </summary>
	public class DataReceivedEventArgs
	{
		private string channelName="";
		private object data;
		private System.DateTime sent;
		/// <summary>
		/// Receiver's local time; Received minus Sent gives the delivery delay only when both
		/// processes share a clock, as on one machine.
		/// </summary>
		private System.DateTime received;
        /// <summary>
        /// Gets the channel name
        /// </summary>
        public string ChannelName
		{
			get {return channelName;}
		}
        /// <summary>
        /// Gets the object being sent
        /// </summary>
        public object Data
		{
      
      get {return data;}
		}
        /// <summary>
		/// The time that the data was sent
		/// </summary>
		public System.DateTime Sent
		{
        	get {return sent;}
		}
		/// <summary>
		/// The time that the data was received
		/// </summary>
		public System.DateTime Received
		{
			get {return received;}
		}
		/// <summary>
		/// Initializes the object
		/// </summary>
		/// <param name="channelName">Channel Name</param>
		/// <param name="data">Data being sent</param>
		/// <param name="sent">Time at which data was sent</param>
		internal DataReceivedEventArgs(string channelName,object data, System.DateTime sent)
		{
			this.channelName=channelName;
			this.data=data;
			this.sent=sent;
			this.received=System.DateTime.Now;
		}
		
	}
}
