using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace LORDELIX.Opus.ComLib.Pipe
{
	#region Server
	public class Server
	{
		public Server(String pipeName,String pipePortName)
		{
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			IpcServerChannel channel = new IpcServerChannel(pipeName, pipePortName, provider);
			ChannelServices.RegisterChannel(channel, true);
			ChannelDataStore MyStore = (ChannelDataStore)channel.ChannelData;
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(ComObject), "ComObject.rem",WellKnownObjectMode.Singleton);
		}
		public Server(Settings settings)
		{
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			IpcServerChannel channel = new IpcServerChannel(settings, provider);
			ChannelServices.RegisterChannel(channel, true);
			ChannelDataStore MyStore = (ChannelDataStore)channel.ChannelData;
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(ComObject), "ComObject.rem",WellKnownObjectMode.Singleton);
		}
	}
	#endregion
}
