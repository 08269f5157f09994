/*
 * Builds the property dictionary that an IPC channel reads: name, port, no strict binding,
 * security on and no default credentials. Server channels impersonate their callers, while client
 * channels allow only identification.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace LORDELIX.Opus.ComLib.Pipe
{
	#region Settings
	public class Settings : Dictionary<string, string>
	{
		public const string DEFAULTPIPEPORTNAME = "localhost:11111";
		public Settings()
		{

		}
		public Settings(bool predefined, bool server)
		{
			// With predefined false the dictionary stays empty, the same as with the parameterless
			// constructor.
			if (predefined)
			{
				this.Add("name", "IPCChannelClientClient");
				this.Add("portName", DEFAULTPIPEPORTNAME);
				this.Add("strictBinding", "False");
				this.Add("secure", "True");
				this.Add("useDefaultCredentials", "False");
				if (server)
				{
					this.Add("tokenImpersonationLevel", System.Security.Principal.TokenImpersonationLevel.Impersonation.ToString());
					// Only the current Windows account is set as authorized to connect to this
					// predefined server channel.
					this.Add("authorizedGroup", WindowsIdentity.GetCurrent().Name);
				}
				else
				{
					this.Add("tokenImpersonationLevel", System.Security.Principal.TokenImpersonationLevel.Identification.ToString());
				}
			}
		}

		public Settings(String pipeName,String pipePortName,String groupName,bool server)
		{
			this.Add("name", pipeName);
			this.Add("portName", pipePortName);
			this.Add("strictBinding", "False");
			this.Add("secure", "True");
			this.Add("useDefaultCredentials", "False");
			if (server)
			{
				this.Add("tokenImpersonationLevel", System.Security.Principal.TokenImpersonationLevel.Impersonation.ToString());
				// A null or empty group adds no authorizedGroup key, so the channel's default
				// access rule applies.
				if (groupName != null && groupName.Length > 0)
				{
					this.Add("authorizedGroup" ,groupName );
				}
			}
			else
			{
				this.Add("tokenImpersonationLevel", System.Security.Principal.TokenImpersonationLevel.Identification.ToString());
			}
		}
	}
	#endregion
}
