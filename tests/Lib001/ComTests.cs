/*
 * Exercises the communication classes end to end: a TCP server and client on loopback for both
 * connection kinds, the client's error reporting and settings file, and two .NET Remoting paths
 * over IPC. The remoting tests run each peer in its own AppDomain through DoCallBack. The static
 * callbacks report back with SetData, and the test reads the values with GetData after each
 * callback returns, unloading the domains in finally.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using LORDELIX.DHInterCom;
using LORDELIX.Logging.DhTrace;
using LORDELIX.RemoteObject;
using LORDELIX.TCPCom;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    public class ComTests
    {
        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // number can be handed to the server.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Theory]
        [InlineData(ComType.TcpClient)]
        [InlineData(ComType.Socket)]
        public void ClientAndServerExchangeMessagesOnLoopback(ComType comType)
        {
            int port = FreePort();
            var server = new SdTcpServer(port, comType) { Com_IPAddress = IpAddress.Loopback };
            // Every reply is the request with this prefix, so each expected answer follows from
            // what was sent.
            server.OnRequest += request => "Antwort auf " + request;
            Assert.True(server.Start());
            try
            {
                var client = new TcpClientDH("127.0.0.1", port, comType);
                bool success;
                // The ä checks that non-ASCII text survives encoding on both ends.
                Assert.Equal("Antwort auf Anfrage ä", client.Send_WithAnswer("Anfrage ä", out success));
                Assert.True(success);
                Assert.Equal("Antwort auf zwei", client.Send_WithAnswer("zwei", out success));
                client.Disconnect();
                server.Stop();
                // Stopping and starting again on the same port must work, with a new client
                // getting answers.
                Assert.True(server.Start());
                client = new TcpClientDH("127.0.0.1", port, comType);
                Assert.Equal("Antwort auf drei", client.Send_WithAnswer("drei", out success));
                Assert.True(success);
                client.Disconnect();

                // Stop closes every client's connection, not only the newest one's
                using (var first = new TcpClient("127.0.0.1", port))
                using (var second = new TcpClient("127.0.0.1", port))
                {
                    // The pause gives the server time to accept both connections before Stop.
                    System.Threading.Thread.Sleep(300);
                    server.Stop();
                    // The timeout turns a connection left open into an IOException instead of a
                    // hung test; Read returning 0 means the server closed the older connection.
                    first.ReceiveTimeout = 5000;
                    Assert.Equal(0, first.GetStream().Read(new byte[1], 0, 1));
                }
            }
            finally
            {
                // Releases the port when an assertion fails; on success it follows an earlier
                // Stop.
                server.Stop();
            }
        }

        [Fact]
        public void ClientReportsErrorsWithTheErrorTypeAndKeepsSettings()
        {
            using (var dir = new TestDir())
            {
                // Nobody listens on this port, so the send fails: an empty answer, success false,
                // an Error tool tip and the socket error kept in Exception_Last.
                var client = new TcpClientDH("127.0.0.1", FreePort(), ComType.TcpClient);
                int shownType = 0;
                client.OnShowToolTip += (type, caption, message) => shownType = type;
                bool success;
                Assert.Equal("", client.Send_WithAnswer("niemand da", out success));
                Assert.False(success);
                Assert.Equal((int)MessageType.Error, shownType);
                Assert.IsType<SocketException>(client.Exception_Last);

                client.Message_Encoding = LORDELIX.TCPCom.Encoding.Unicode;
                Assert.True(client.Settings_Write(dir["client.xml"]));
                TcpClientDH read = TcpClientDH.Settings_Read(dir["client.xml"]);
                Assert.Equal(client.Com_Port, read.Com_Port);
                Assert.Equal(LORDELIX.TCPCom.Encoding.Unicode, read.Message_Encoding);
            }
        }

        // The remoting peers each run in their own AppDomain, as they would in their own program.
        private static AppDomain Domain(string name)
        {
            // Reusing the current setup information lets the new domain load the test and library
            // assemblies.
            return AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
        }

        private static void StartInterComReceiver()
        {
            InterCom.OnGetRequest += request => "erhalten: " + request;
            // The test expects GenerateReceiver to return true; the static handler stays
            // registered in this domain for the sender's request.
            AppDomain.CurrentDomain.SetData("ok", InterCom.GenerateReceiver());
        }

        private static void SendInterComRequest()
        {
            AppDomain.CurrentDomain.SetData("ok", InterCom.GenerateSender());
            // Held in a variable: Mono's JIT calls Request on "new InterCom()" without the proxy check.
            var interCom = new InterCom();
            AppDomain.CurrentDomain.SetData("answer", interCom.Request("Version?"));
        }

        [Fact]
        public void InterComSenderGetsTheReceiversAnswerOverIpc()
        {
            AppDomain receiver = Domain("receiver"), sender = Domain("sender");
            try
            {
                // The receiver starts first so the sender has a peer to reach.
                receiver.DoCallBack(StartInterComReceiver);
                Assert.Equal(true, receiver.GetData("ok"));
                sender.DoCallBack(SendInterComRequest);
                Assert.Equal(true, sender.GetData("ok"));
                Assert.Equal("erhalten: Version?", sender.GetData("answer"));
            }
            finally
            {
                AppDomain.Unload(sender);
                AppDomain.Unload(receiver);
            }
        }

        private static void StartLogViewer()
        {
            IDictionary props = new Hashtable();
            // An IPC port name is a pipe name, not a TCP port; it only has to match the string
            // SendLogMessage passes to CreateDebugObject.
            props["portName"] = "localhost:" + AppDomain.CurrentDomain.GetData("port");
            ChannelServices.RegisterChannel(new IpcServerChannel(props, new BinaryServerFormatterSinkProvider()), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(CRemoteObject), "RemoteObject.rem", WellKnownObjectMode.Singleton);
            // Both domains share one process, so the recorded text starts with the test's own
            // process id, e.g. 4242 gives "4242: Download gestartet".
            CRemoteObject.OnGetRequest += (processId, request) =>
            {
                AppDomain.CurrentDomain.SetData("log", processId + ": " + request);
                return null;
            };
        }

        private static void SendLogMessage()
        {
            Logger.CreateDebugObject("Lib001", (string)AppDomain.CurrentDomain.GetData("port"));
            Logger.Send("Download gestartet");
        }

        [Fact]
        public void LoggerSendsToTheRegisteredRemoteObject()
        {
            AppDomain viewer = Domain("viewer"), program = Domain("program");
            string port = FreePort().ToString();
            try
            {
                viewer.SetData("port", port);
                program.SetData("port", port);
                viewer.DoCallBack(StartLogViewer);
                program.DoCallBack(SendLogMessage);
                Assert.Equal(Process.GetCurrentProcess().Id + ": Download gestartet", viewer.GetData("log"));
            }
            finally
            {
                AppDomain.Unload(program);
                AppDomain.Unload(viewer);
            }
        }
    }
}
