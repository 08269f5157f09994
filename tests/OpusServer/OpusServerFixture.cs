using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.WebService;
using Xunit;

namespace LORDELIX.Tests.OpusServer
{
    using Service = LORDELIX.Opus.Nucleus.WebService.Service;

    /// <summary>Starts the Opus server stand-in on a free loopback port for the tests of a collection and stops it.</summary>
    public sealed class OpusServerFixture : IDisposable
    {
        private readonly Process _server;

        public string Url { get; }
        public string Work { get; }

        public OpusServerFixture()
        {
            // Port 0 lets the system pick a free loopback port. It is released again so that the
            // server can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // "update" in the path, as the updater's self-update must not be misled by it.
            Work = Path.Combine(Path.GetTempPath(), "OpusServer_update_tests_" + Guid.NewGuid().ToString("N"));
            // Standard input is redirected so that closing it in Dispose asks the server to stop.
            // The server's first output line must report that it is ready.
            _server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpusServer.exe") + "\" " + port + " \"" + Work + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // Blocks until the first line is written. It is null if the process ends without
            // output.
            string line = _server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("OpusServer ready"))
                throw new InvalidOperationException("Opus server stand-in did not start: " + line);
            Url = "http://127.0.0.1:" + port + "/opus/OpusGeminum.asmx";
        }

        public Service NewService()
        {
            var service = new Service();
            service.Initialize(Url, "OpusGeminum");
            return service;
        }

        /// <summary>Signs in as the updater does (A4) and returns the uid.</summary>
        public string Logon(string user, string password, int kdnr)
        {
            Exception error;
            // The password is sent as its SHA512 hash. The uid is parameter 1 of the answer.
            string answer = NewService().CallService(null, ServiceMethods.Request, Core.Request.MainType.User, Core.Request.Type.UserLogon, out error,
                user, Cypher.Hash.GetHashFromString(password, Cypher.Hash.HashAlgorithm.SHA512), Guid.NewGuid().ToString(), kdnr.ToString(), "FunplanUpdater");
            Assert.Null(error);
            return Coding.Response.Get_Parameter(answer, 1);
        }

        public void Dispose()
        {
            _server.StandardInput.Close();
            // The server gets 10 s to stop by itself before it is killed.
            if (!_server.WaitForExit(10000))
                _server.Kill();
            // Removing the work folder is best effort and never fails the run.
            try { Directory.Delete(Work, true); } catch { }
        }
    }

    /// <summary>
    /// Ties the collection name to one fixture instance for all classes marked
    /// [Collection("OpusServer")].
    /// </summary>
    [CollectionDefinition("OpusServer")]
    public sealed class OpusServerCollection : ICollectionFixture<OpusServerFixture>
    {
    }
}
