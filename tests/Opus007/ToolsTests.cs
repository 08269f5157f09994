using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LORDELIX.Opus.Nucleus.Tools;
using Xunit;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// Nucleus.Tools: file checksums and mail.
    /// </summary>
    public class ToolsTests
    {
        [Fact]
        public void FileCheckSum_GivesSha256Md5AndSha1()
        {
            using (TempDir dir = new TempDir())
            {
                string file = dir.File("abc.txt", "abc");
                // With no type given the checksum is SHA256 in upper case; MD5 and SHA1 below come
                // back in lower case.
                Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", FileCheckSum.GetCheckSum(file));
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileCheckSum.GetCheckSum(file, FileCheckSum.CheckSumType.MD5));
                Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", FileCheckSum.GetCheckSum(file, FileCheckSum.CheckSumType.SHA1));
                // The cached checksum is written beside the file and read back.
                Assert.Equal(FileCheckSum.GetCheckSum(file), FileCheckSum.TryGetCachedCheckSum(file, FileCheckSum.CheckSumType.SHA256));
                Assert.True(File.Exists(file + ".SHA256.crc"));
                // A missing file gives null, not an exception.
                Assert.Null(FileCheckSum.GetCheckSum(Path.Combine(dir.Path, "missing")));
            }
        }

        [Fact]
        public void Mail_Send_DeliversToSmtpServer()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint for SMTPPort.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The server runs on its own task so Send can talk to it; server.Result below waits
            // until the client quits or closes.
            Task<string> server = Task.Run(() => ReceiveOneMail(listener));
            using (TempDir dir = new TempDir())
            {
                Mail mail = new Mail
                {
                    MailFrom = "opus@test.example",
                    MailTo = "dealer@test.example",
                    MailSubject = "Lieferung",
                    MailBody = "Die Lieferung ist fertig.",
                    SMTPServer = "127.0.0.1",
                    SMTPPort = ((IPEndPoint)listener.LocalEndpoint).Port,
                };
                mail.AttachedFiles.Add(dir.File("list.txt", "line"));
                // When Send returns false, the failure message shows the exception it kept.
                Assert.True(mail.Send(), mail.LastException == null ? null : mail.LastException.ToString());
            }
            string received = server.Result;
            listener.Stop();
            Assert.Contains("RCPT TO:<dealer@test.example>", received);
            Assert.Contains("Subject: Lieferung", received);
            Assert.Contains("list.txt", received);
            // An address without a top-level part in its domain is refused.
            Assert.True(Mail.CheckMail("dealer@moebel.de"));
            Assert.False(Mail.CheckMail("dealer@moebel"));
        }

        /// <summary>
        /// A minimal SMTP server: accepts one message and returns the whole dialogue it received.
        /// </summary>
        private static string ReceiveOneMail(TcpListener listener)
        {
            StringBuilder log = new StringBuilder();
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                // SMTP opens with the server's 220 greeting; the client waits for it before EHLO.
                writer.WriteLine("220 localhost");
                string line;
                bool data = false;
                while ((line = reader.ReadLine()) != null)
                {
                    log.AppendLine(line);
                    // Inside DATA, lines are only logged until the lone "." that ends the message,
                    // which is then accepted with 250.
                    if (data)
                    {
                        if (line == ".") { data = false; writer.WriteLine("250 queued"); }
                        continue;
                    }
                    // Commands are matched case-insensitively; any not named here, such as MAIL
                    // FROM or RCPT TO, gets 250 so the client goes on.
                    string cmd = line.ToUpperInvariant();
                    if (cmd.StartsWith("EHLO")) writer.WriteLine("250 localhost");
                    else if (cmd.StartsWith("DATA")) { data = true; writer.WriteLine("354 go ahead"); }
                    else if (cmd.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                    else writer.WriteLine("250 ok");
                }
            }
            return log.ToString();
        }
    }
}
