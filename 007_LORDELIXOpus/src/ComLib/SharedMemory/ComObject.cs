/*
 * Serializable request text paired with a timestamp; both default to the creation time and an
 * empty request.
 */
using System;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	[Serializable]
	public class ComObject
	{
		public System.DateTime TimeStamp = System.DateTime.Now;
		public string Request=""; 

        public ComObject()
		{

		}
		public ComObject(String request,System.DateTime timeStamp)
		{
			this.Request=request;
			this.TimeStamp=timeStamp;
		}
	}
}
