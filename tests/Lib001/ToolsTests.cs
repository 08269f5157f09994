using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using LORDELIX.BarCode;
using LORDELIX.Extensions;
using LORDELIX.JobPool;
using LORDELIX.LoadAssembly;
using LORDELIX.Network.REST;
using LORDELIX.Texts.Encoding;
using Microsoft.CSharp;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    public class ToolsTests
    {
        [Fact]
        public void RestApiSendsGetPostAndPutToALoopbackServer()
        {
            // Port 0 makes the system pick a free port. The TcpListener is stopped at once so that
            // HttpListener can claim the same port for its prefix.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/api/";
            socket.Stop();
            using (var listener = new HttpListener())
            {
                // HttpListener only accepts prefixes that end in a slash, which is why the url
                // ends in "/api/".
                listener.Prefixes.Add(url);
                listener.Start();
                // The server loop runs on a pool thread. Stop makes GetContext throw
                // HttpListenerException or ObjectDisposedException, and either one ends the loop.
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        // PUT answers 201, which shows that a success code other than 200 still
                        // counts as success. A body of "fail" answers 500, which the last POST
                        // must report as false.
                        context.Response.StatusCode = context.Request.HttpMethod == "PUT" ? 201 : body == "fail" ? 500 : 200;
                        // The answer echoes the method, path, Authorization header and body,
                        // joined by single spaces.
                        byte[] answer = System.Text.Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath
                            + " " + context.Request.Headers["Authorization"] + " " + body);
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                });

                var rest = new CRestApi();
                // The credentials are set once and must go out with every later request; all three
                // echoes carry the same Basic header.
                rest.AddBasicAuth("user", "pw");
                Assert.True(rest.GetGETResponse(url + "orders"));
                // The trailing space is the empty body of the GET.
                Assert.Equal("GET /api/orders Basic dXNlcjpwdw== ", rest.GetResponseAsString());
                Assert.True(rest.GetPOSTResponse(url + "orders", "{\"id\":1}"));
                Assert.Equal("POST /api/orders Basic dXNlcjpwdw== {\"id\":1}", rest.GetResponseAsString());
                Assert.True(rest.GetPUTResponse(url + "orders/1", "{\"id\":2}"));
                Assert.Equal("PUT /api/orders/1 Basic dXNlcjpwdw== {\"id\":2}", rest.GetResponseAsString());
                Assert.False(rest.GetPOSTResponse(url + "orders", "fail"));
                listener.Stop();
            }
        }

        [Fact]
        public void NcrConverterRoundTrips()
        {
            // § stays literal while ü, ß and € become decimal references, so this pins exactly
            // which characters are converted.
            string ncr = CNCRConverter.String2NCR("Grüße § 5 €");
            Assert.Equal("Gr&#252;&#223;e § 5 &#8364;", ncr);
            Assert.Equal("Grüße § 5 €", CNCRConverter.NCR2String(ncr));
            // Text without references comes back unchanged.
            Assert.Equal("ohne", CNCRConverter.NCR2String("ohne"));
            // A reference above 0xFFFF decodes to a surrogate pair, i.e. one code point outside
            // the basic plane.
            Assert.Equal("\U0001F600", CNCRConverter.NCR2String("&#128512;"));
        }

        [Fact]
        public void RenameFolderNameAdaptOfStringReplacesTheMatchInTheLastFolder()
        {
            // Only the match inside the last folder name is replaced: "Test_Cold_Alerts" becomes
            // "Test_Cold_First" under the same parent.
            Assert.Equal(Path.Combine("AlarmResources", "Test_Cold_First"),
                Path.Combine("AlarmResources", "Test_Cold_Alerts").RenameFolderNameAdaptOfString("Alerts", "First"));
        }

        [Fact]
        public void JobPoolRunsEveryQueuedJob()
        {
            // Three workers take jobs concurrently, so results arrive in no fixed order and are
            // sorted before comparing.
            var pool = new CJobPool<int>(3);
            var done = new ConcurrentBag<int>();
            pool.JobWork += job => { done.Add(job.Data); return true; };
            for (int i = 0; i < 50; i++)
                pool.AddJob(i);
            Assert.True(pool.Run());
            // Comparing against 0..49 proves every job ran exactly once, with none lost or
            // repeated.
            Assert.Equal(Enumerable.Range(0, 50), done.OrderBy(i => i));
        }

        [Fact]
        public void BarcodeGeneratesAnImageAndWritesIt()
        {
            using (var dir = new TestDir())
            {
                Image image = Barcode.Generate(Barcode.BarcodeType.Linecode, "LX-4711");
                Assert.True(image.Width > 0 && image.Height > 0);
                // The overload with a path writes the file and reports success as a bool.
                Assert.True(Barcode.Generate(Barcode.BarcodeType.QRCode, "LX-4711", dir["code.png"]));
                // Image.FromFile keeps the file open until disposed; the using releases it before
                // TestDir deletes the folder.
                using (var saved = Image.FromFile(dir["code.png"]))
                    Assert.Equal(image.Size, saved.Size);
                // Empty content yields false rather than an empty image file.
                Assert.False(Barcode.Generate(Barcode.BarcodeType.Linecode, "", dir["empty.png"]));
            }
        }

        // A program beside LORDELIX.dll that reports its probing paths, as 014's callers do.
        private const string ProbeSource = @"
public static class Probe
{
    public static void Main()
    {
        System.AppDomain.CurrentDomain.SetData(""paths"", string.Join(""|"", LORDELIX.LoadAssembly.Probing.GetPrivatePaths()));
    }
}";

        /// <summary>
        /// LORDELIX.dll is copied beside probe.exe so that the program resolves it from its own
        /// folder when run in another domain. GenerateExecutable is needed because the source has a
        /// Main.
        /// </summary>
        private static string BuildProbe(string dir)
        {
            File.Copy(typeof(Probing).Assembly.Location, Path.Combine(dir, "LORDELIX.dll"));
            var options = new CompilerParameters(new[] { Path.Combine(dir, "LORDELIX.dll") }, Path.Combine(dir, "probe.exe"), false) { GenerateExecutable = true };
            CompilerResults result = new CSharpCodeProvider().CompileAssemblyFromSource(options, ProbeSource);
            // Any compile error fails here instead of at load time.
            Assert.Empty(result.Errors);
            return result.PathToAssembly;
        }

        [Fact]
        public void ProbingReadsThePrivatePathOfTheProgramsConfig()
        {
            using (var dir = new TestDir())
            {
                string exe = BuildProbe(dir.Path);
                File.WriteAllText(exe + ".config", "<configuration><runtime><assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\">"
                    + "<probing privatePath=\"bin;plugins\" /></assemblyBinding></runtime></configuration>");
                // The expected first path is this base including its trailing separator.
                var domain = AppDomain.CreateDomain("probe", null, new AppDomainSetup { ApplicationBase = dir.Path + Path.DirectorySeparatorChar });
                try
                {
                    // The program runs in its own domain, so Probing sees that domain's base and
                    // config, not the test runner's. The result comes back as a string through
                    // SetData and GetData.
                    domain.ExecuteAssembly(exe);
                    string root = dir.Path + Path.DirectorySeparatorChar;
                    // The expected order is the base first, then each privatePath entry under it,
                    // in the order of the ";"-separated list.
                    Assert.Equal(new[] { root, Path.Combine(root, "bin"), Path.Combine(root, "plugins") }, ((string)domain.GetData("paths")).Split('|'));
                }
                finally
                {
                    // Unloading releases probe.exe and LORDELIX.dll so the folder can be deleted.
                    AppDomain.Unload(domain);
                }
            }
        }

        [Fact]
        public void AssemblyLoadLoadsByNameAndByPath()
        {
            using (var dir = new TestDir())
            {
                string exe = BuildProbe(dir.Path);
                var loader = new AssemblyLoad(dir.Path);
                try
                {
                    // With false, a bare name is resolved to the file in the registered folder.
                    Assert.Equal(exe, loader.Load("probe", false).Location);
                    Assert.Equal(exe, loader.Load(exe).Location);
                    // A path that does not exist gives null instead of throwing.
                    Assert.Null(loader.Load(Path.Combine(dir.Path, "missing")));
                    // The resolve hook finds an assembly that is only in the folder.
                    Assert.Equal("Probe", Type.GetType("Probe, probe", true).Name);
                }
                finally
                {
                    // The folder list is static; the deleted folder must not stay in it.
                    loader.BaseDirectory.Remove(dir.Path);
                }
            }
        }
    }
}
