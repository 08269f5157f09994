// Stand-in for the factory-network server that FactoryNetworkReceiver (003) talks to over TCP.
// Usage: FactoryNetworkServer.exe <port> [messages folder]
// Listens on 127.0.0.1 only (port 0 picks a free one) and prints "listening 127.0.0.1:<port>".
// For one client it sends the folder's *.xml messages in name order (order, positions, file
// list), reading one complete XML message from the client after each; every message received is
// printed as "received <root element> <text on one line>". It stops after an ABORT or when the
// client disconnects.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace FactoryNetworkServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string folder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FactoryNetworkServer");
            string[] messages = Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal).ToArray();

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();

            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                var pending = new StringBuilder();
                foreach (string file in messages)
                {
                    byte[] data = Encoding.UTF8.GetBytes(File.ReadAllText(file, Encoding.UTF8).Trim());
                    stream.Write(data, 0, data.Length);
                    Console.WriteLine("sent " + Path.GetFileName(file));
                    string root = ReadMessage(stream, pending);
                    if (root == null || root == "ABORT")
                        break;
                }
            }
            listener.Stop();
            return 0;
        }

        /// <summary>
        /// Reads until the text so far is one whole XML document; returns its root element's name,
        /// or null when the client closed the connection.
        /// </summary>
        private static string ReadMessage(NetworkStream stream, StringBuilder pending)
        {
            var buffer = new byte[4096];
            var bytes = new MemoryStream();
            while (true)
            {
                int size = stream.Read(buffer, 0, buffer.Length);
                if (size <= 0)
                    return null;
                bytes.Write(buffer, 0, size);
                // The client's serializer may leave a byte-order mark and NUL padding around the text.
                string text = Encoding.UTF8.GetString(bytes.ToArray()).Replace("\0", string.Empty).Trim('\uFEFF', ' ', '\r', '\n');
                var doc = new XmlDocument();
                try
                {
                    doc.LoadXml(text);
                }
                catch (XmlException)
                {
                    continue;
                }
                Console.WriteLine("received " + doc.DocumentElement.Name + " " + text.Replace("\r", " ").Replace("\n", " "));
                Console.Out.Flush();
                return doc.DocumentElement.Name;
            }
        }
    }
}
