using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using LORDELIX.DhCompile;
using Xunit;

namespace LORDELIX.Tests.DhCompile
{
    public class CompilingTests
    {
        // The devenv.exe and MSBuild.exe stand-ins are built into stubs/bin, which CI puts on PATH.
        static CompilingTests()
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "stubs", "bin"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        private sealed class Result
        {
            public bool Success;
            public string Identifier, Message;
            public LogFiles Logs;
        }

        /// <summary>
        /// Starts an _Async build and waits for OnCompileReady (raised on a pool thread: no
        /// synchronization context is handed to the worker).
        /// </summary>
        private static Result Ready(Compiling compiling, Action start)
        {
            Result result = null;
            using (var done = new ManualResetEventSlim())
            {
                // Subscribing before start() means a build that finishes at once still reaches the
                // handler.
                compiling.OnCompileReady += (success, identifier, message, logs) =>
                {
                    result = new Result { Success = success, Identifier = identifier, Message = message, Logs = logs };
                    done.Set();
                };
                // Were a context captured, OnCompileReady could be queued to it while this thread
                // is blocked in Wait below.
                SynchronizationContext context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                start();
                SynchronizationContext.SetSynchronizationContext(context);
                // A build that never reports fails after one minute instead of hanging the run;
                // result is only read after Set, so it is filled.
                Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
            }
            return result;
        }

        [Fact]
        public void CompileAsyncBuildsTheProjectsOfCompileTxt()
        {
            using (var src = new Sources(false))
            using (var compiling = new Compiling { WatchLog = true })
            {
                // The blank line gives no project and ">rebuild" switches App to Rebuild: two
                // builds, Lib then App, as the asserts on started and Logs expect.
                src.Write("compile.txt", "Lib\n\nApp>rebuild\n");
                // "Release|Win32" after the colon becomes Configuration="Release" on each MSBuild
                // command line.
                src.Write("sln.txt", "App.sln:Release|Win32\n");
                var started = new List<string>();
                var watched = new List<string>();
                compiling.OnShowMessage += (message, type) => { if (message.StartsWith("Starte Kompilierung")) started.Add(message); };
                // The handler may run on another thread than the one adding, hence the lock.
                compiling.OnLogWatcherChanged += (file, lines) => { lock (watched) watched.AddRange(lines); };

                Result r = Ready(compiling, () => compiling.Compile_Async("job", src.Src, VisualStudioVersion.VS2012));

                Assert.True(r.Success, r.Message);
                Assert.Equal("job", r.Identifier);
                // Sources(false) ships .vcproj files, so this file exists only because the VS2012
                // build converted App.
                Assert.True(File.Exists(src["App/App.vcxproj"]));
                Assert.Contains("Lib.vcxproj\" /t:\"Build\" /p:Configuration=\"Release\" /p:BuildProjectReferences=false /flp:LogFile=", started[0]);
                Assert.Contains("App.vcxproj\" /t:\"Rebuild\"", started[1]);
                Assert.Equal(new[] { "Lib", "App" }, r.Logs.Select(l => l.CompileObject.Project));
                Assert.All(r.Logs, l => Assert.False(l.HasError));
                // Two leading spaces match the line the stub writes for each source file it finds,
                // read from the log while it is being written.
                Assert.Contains("  lib.cpp", watched);
                Assert.Contains("  main.cpp", watched);
            }
        }

        [Fact]
        public void CompileGivesAnErrorLogForAProjectMissingFromTheSolution()
        {
            using (var src = new Sources(false))
            using (var compiling = new Compiling { UseVisualStudio = true })
            {
                src.Write("compile.txt", "Lib\nMissing\n");
                src.Write("sln.txt", "App.sln\n");
                string message;
                LogFiles logs;

                // One log per line of compile.txt: Lib succeeds, Missing is not in App.sln, so the
                // whole run fails.
                Assert.False(compiling.Compile(src.Src, VisualStudioVersion.VS2008, out message, out logs));
                Assert.False(logs[0].HasError);
                Assert.True(logs[1].HasError);
                Assert.Contains("\"Missing\"", logs[1].Content);
                Assert.Contains(logs[1].FilePath, message);
            }
        }

        [Fact]
        public void CompileSolutionWith2008TurnsA2012SolutionInto2008()
        {
            using (var src = new Sources(true))
            using (var compiling = new Compiling())
            {
                string message;
                LogFile log;

                Assert.True(compiling.Compile_Solution(src["App.sln"], VisualStudioVersion.VS2008, out message, out log), message);
                string generated = File.ReadAllText(src["App.sln.gen.sln"]);
                // This format line marks a 2008 solution; raising it to 11.00 is what makes
                // Compile_Solution refuse it for VS2008.
                Assert.Contains("Format Version 10.00", generated);
                Assert.Contains("\"App\\App_init.vcproj\"", generated);
                // The init project depends on what its .vcxproj referenced.
                Assert.Contains("\t\t" + Sources.LibGuid + " = " + Sources.LibGuid, generated);
                Assert.True(File.Exists(src["Lib/Lib.vcproj"]));
                Assert.Equal(src["App.sln.gen.sln"], log.CompileObject.Project);
                // This is the MSBuild form of the log, so without UseVisualStudio even a VS2008
                // build is expected to run through MSBuild.exe.
                Assert.Contains("App_init.vcproj\" (Build target(s))", log.Content);
                Assert.False(log.HasError);
            }
        }

        [Fact]
        public void CompileSolutionAsyncWith2012BuildsA2008Solution()
        {
            using (var src = new Sources(false))
            using (var compiling = new Compiling())
            {
                Result r = Ready(compiling, () => compiling.Compile_Solution_Async(src["App.sln"], VisualStudioVersion.VS2012, "rebuild"));

                Assert.True(r.Success, r.Message);
                // One log covers the whole solution: it names the unconverted Lib.vcproj and also
                // App's main.cpp.
                Assert.Contains("Lib.vcproj\" (Rebuild target(s))", r.Logs[0].Content);
                Assert.Contains("  main.cpp", r.Logs[0].Content);
            }
        }

        [Fact]
        public void CompileProjectWith2008BuildsTheConvertedProject()
        {
            using (var src = new Sources(true))
            using (var compiling = new Compiling())
            {
                string message;
                LogFile log;

                Assert.True(compiling.Compile_Project(null, src["Lib/Lib.vcxproj"], VisualStudioVersion.VS2008, null, "Debug", out message, out log), message);
                Assert.True(File.Exists(src["Lib/Lib.vcproj"]));
                Assert.Contains("Lib.vcproj\" (Build target(s))", log.Content);
                Assert.Equal("Debug", log.CompileObject.Configuration);
            }
        }

        [Fact]
        public void CompileProjectAsyncBuildsOneProjectOfTheSolutionWithVisualStudio()
        {
            using (var src = new Sources(false))
            using (var compiling = new Compiling { UseVisualStudio = true })
            {
                Result r = Ready(compiling, () => compiling.Compile_Project_Async(src["App.sln"], src["App/App.vcproj"], VisualStudioVersion.VS2008));

                Assert.True(r.Success, r.Message);
                Assert.Contains("Projekt: App, Konfiguration: Release Win32", r.Logs[0].Content);
                // Only App is built; Lib, though in the same solution, must not appear.
                Assert.DoesNotContain("Projekt: Lib", r.Logs[0].Content);
            }
        }

        [Fact]
        public void ConvertersReadBackEachOthersProjects()
        {
            using (var src = new Sources(false))
            {
                var toVcxproj = new Vcproj2Vcxproj();
                toVcxproj.LoadVCPROJ(src["Lib/Lib.vcproj"]);
                Assert.True(toVcxproj.ConvertToVCXPROJ(src["Lib/Lib.vcxproj"]));
                var toVcproj = new Vcxproj2Vcproj();
                toVcproj.LoadVCXPROJ(src["Lib/Lib.vcxproj"]);
                Assert.True(toVcproj.ConvertToVCPROJ(src["Lib/Back.vcproj"]));

                XElement before = XElement.Load(src["Lib/Lib.vcproj"]), after = XElement.Load(src["Lib/Back.vcproj"]);
                Assert.Equal(before.Attribute("Name").Value, after.Attribute("Name").Value);
                Assert.Equal(before.Attribute("ProjectGUID").Value, after.Attribute("ProjectGUID").Value);
                // The round trip must keep the configurations exactly, and the files in their
                // order.
                Assert.True(XNode.DeepEquals(before.Element("Configurations"), after.Element("Configurations")), after.ToString());
                Assert.Equal(new[] { "lib.cpp", "lib.h" }, after.Descendants("File").Select(f => f.Attribute("RelativePath").Value));
            }
        }

        [Fact]
        public void CompileSolutionFailsWhenASourceFileIsMissing()
        {
            using (var src = new Sources(false))
            using (var compiling = new Compiling())
            {
                // With its source gone the stub reports C1083 for Lib and the solution build
                // fails.
                File.Delete(src["Lib/lib.cpp"]);
                string message;
                LogFile log;

                Assert.False(compiling.Compile_Solution(src["App.sln"], VisualStudioVersion.VS2012, out message, out log));
                Assert.True(log.HasError);
                Assert.Contains("lib.cpp : fatal error C1083", log.Content);
            }
        }

        [Fact]
        public void CompileSolutionRefusesASolutionOfAnotherVersion()
        {
            using (var src = new Sources(false))
            using (var compiling = new Compiling())
            {
                src.Write("App.sln", File.ReadAllText(src["App.sln"]).Replace("Format Version 10.00", "Format Version 11.00"));
                string message;
                LogFile log;

                Assert.False(compiling.Compile_Solution(src["App.sln"], VisualStudioVersion.VS2008, out message, out log));
                Assert.StartsWith("Fehlerhafte Version in Solution", message);
                // The version is refused before any build starts, so no log exists.
                Assert.Null(log);
            }
        }
    }
}
