using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace LORDELIX.Opus.ComLib.Pipe
{
    public class Client
    {
        public delegate void Delegate_OnServerRequest(string request);

        public event Delegate_OnServerRequest OnServerRequest;

        IpcClientChannel channel;


        public Client(string pipeName, string pipePortName)
        {
            try
            {
                channel = new IpcClientChannel(pipeName, null);
                // The ensureSecurity argument is true whenever the channel implements
                // ISecurableChannel.
                ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);

                RemotingConfiguration.RegisterWellKnownClientType(new WellKnownClientTypeEntry(typeof(ComObject),
                    "ipc://" + pipePortName + "/ComObject.rem"));

                string url;
                channel.CreateMessageSink("ipc://" + pipePortName + "/ComObject.rem", null, out url);
            }
            catch
            {
            }
        }

        public Client(Settings settings, string pipePortName)
        {
            try
            {
                channel = new IpcClientChannel(settings, null);
                ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);

                RemotingConfiguration.RegisterWellKnownClientType(new WellKnownClientTypeEntry(typeof(ComObject),
                    "ipc://" + pipePortName + "/ComObject.rem"));

                string url;
                channel.CreateMessageSink("ipc://" + pipePortName + "/ComObject.rem", null, out url);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the server's reply, or null when creating the proxy or the remote call throws;
        /// OnServerRequest subscribers receive the same value, null included.
        /// </summary>
        public string ServerRequest(string request)
        {
            
            string erg = null;

            try
            {
                ComObject comObject = new ComObject();
                erg = comObject.Request(request);
            }
            catch
            {
            }

            if (OnServerRequest != null)
            {
                OnServerRequest(erg);
            }

            return erg;
        }
    }
}
