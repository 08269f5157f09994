/*
 * Opens an IPC server channel with binary formatting and registers it with remoting. It then
 * publishes the pipe ComObject as one shared instance at the URI "ComObject.rem", so every client
 * call reaches that object and its static handlers.
 */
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
			// Security is asked for where the channel can give it: Windows' named pipes can, Mono's
			// Unix channel can't.
			ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);
			ChannelDataStore MyStore = (ChannelDataStore)channel.ChannelData;
			// Registration is process-wide, and Singleton mode creates the shared instance on the
			// first client call.
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(ComObject), "ComObject.rem",WellKnownObjectMode.Singleton);
		}
		public Server(Settings settings)
		{
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			// The channel properties, such as name, portName and authorizedGroup, come from the
			// Settings key-value pairs.
			IpcServerChannel channel = new IpcServerChannel(settings, provider);
			ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);
			ChannelDataStore MyStore = (ChannelDataStore)channel.ChannelData;
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(ComObject), "ComObject.rem",WellKnownObjectMode.Singleton);
		}
	}
	#endregion
}
