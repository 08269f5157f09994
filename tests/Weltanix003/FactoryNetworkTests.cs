using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LORDELIX.Weltanix.FactoryNetwork;
using LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty;
using XML1 = LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1;
using XML3 = LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3;
using XML6 = LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML6;
using Xunit;

namespace LORDELIX.Tests.Weltanix003
{
    public class FactoryNetworkTests
    {
        [Fact]
        public void Receiver_gets_order_positions_and_files_from_the_server_and_answers()
        {
            // Port 0: the server picks a free port and prints it after a colon on its first output
            // line.
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FactoryNetworkServer.exe") + "\" 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            try
            {
                int port = int.Parse(server.StandardOutput.ReadLine().Split(':')[1]);
                // Received messages are queued so the test can wait for each with a timeout.
                var received = new BlockingCollection<object>();
                var receiver = new FactoryNetworkReceiver("127.0.0.1", port);
                // A failed receive is queued as the string "failed", which the IsType checks
                // refuse.
                receiver.OnReceive_XML1 += (ok, order) => received.Add(ok ? (object)order : "failed");
                receiver.OnReceive_XML3 += (ok, order) => received.Add(ok ? (object)order : "failed");
                receiver.OnReceive_XML6 += (ok, files) => received.Add(ok ? (object)files : "failed");
                Assert.True(receiver.Start());

                receiver.Receive();
                var head = Assert.IsType<XML1.ORDER>(Take(received));
                Assert.Equal(XML1.ORDERORDER_STATE.newOrder, head.ORDER_STATE);
                Assert.Equal(new[] { XML1.ADDRESSType.customer, XML1.ADDRESSType.company }, head.ADDRESS.Select(a => a.type).ToArray());
                head.ORDER_STATE = XML1.ORDERORDER_STATE.displayOrder;
                Assert.True(receiver.Send(FactoryNetworkReceiver.Serialze_Object(typeof(XML1.ORDER), head)));

                receiver.Receive();
                var positions = Assert.IsType<XML3.ORDER>(Take(received));
                Assert.Equal(2, positions.Any.Length);
                Assert.Same(positions, receiver.LastReceived_Positions);
                Assert.True(receiver.Send(FactoryNetworkReceiver.Serialze_Object(typeof(XML3.ORDER), positions)));

                // Set before the third Receive, so the files message is read as XML6.
                receiver.NextReceiveIsXML6 = true;
                receiver.Receive();
                var files = Assert.IsType<XML6.FILES>(Take(received));
                Assert.Equal("plan.dwf", files.Any[0].GetAttribute("NAME"));
                receiver.Send_Abort(ABORTCause.user);
                receiver.Stop();

                // After the abort the server ends on its own, within 10 seconds.
                Assert.True(server.WaitForExit(10000));
                var log = server.StandardOutput.ReadToEnd();
                Assert.Contains("received ORDER", log);
                Assert.Contains("ORDER_STATE=\"displayOrder\"", log);
                Assert.Contains("received ABORT", log);
                Assert.Contains("cause=\"user\"", log);
                // Three receives and three sends.
                Assert.Equal(6, receiver.Step);
            }
            finally
            {
                // Kills the server if an assert failed before it ended.
                if (!server.HasExited)
                    server.Kill();
            }
        }

        static object Take(BlockingCollection<object> received)
        {
            object item;
            // A message not arriving in 20 seconds fails the test instead of blocking it.
            Assert.True(received.TryTake(out item, 20000));
            return item;
        }
    }
}
