using System;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	/// <summary>
	/// The CopyObjectData class is not a public class and is not intended
	/// for public use. This is an internal class that is used as the 
	/// serializable object that is sent in a WM_COPYDATA message.
	/// </summary>
	[Serializable]
	internal class CopyDataObjectData
	{
		public object Data;
		public System.DateTime Sent;
		public string Channel;

		/// <summary>
		/// The constructor for the CopyDataObjectData takes two parameters.
		/// </summary>
		/// <param name="data">The data being passed between processes</param>
		/// <param name="channel">The channel name being passed between processes</param>
		public CopyDataObjectData(object data, string channel)
		{
			Data=data;
			// A null data argument throws NullReferenceException here, before the serializable
			// check.
			if(!data.GetType().IsSerializable)
			{
				// If the data is not serializable, it cannot be sent and received
				// throw an exception.
				throw new ArgumentException("Data object must be serializable.","data");
			}
			Channel=channel;
			// Stamped with the sender's local time and delivered to the receiver as
			// DataReceivedEventArgs.Sent.
			Sent=DateTime.Now;
		}
	}
}
