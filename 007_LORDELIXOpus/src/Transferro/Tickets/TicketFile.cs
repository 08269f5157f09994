/*
 * Holds three names for one file: a local file name, the name shown to the user and the name on
 * the server. All are plain settable strings and stay null when the parameterless constructor is
 * used.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets
{
	[Serializable()]
	public class TicketFile : BaseClass
	{
		#region Deklarationen
		private string _fileName;
		private string _displayName;
		private string _serverFileName;
		#endregion

		#region Konstruktoren
		public TicketFile()
		{
		}

		public TicketFile(string fileName, string displayName, string serverFileName)
		{
			_fileName = fileName;
			_displayName = displayName;
			_serverFileName = serverFileName;
		}
		#endregion

		#region Eigenschaften
		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		public string ServerFileName
		{
			get { return _serverFileName; }
			set { _serverFileName = value; }
		}
		#endregion
	}
}
