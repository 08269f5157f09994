using System;
using System.IO;
using LORDELIX.Logging;
using LORDELIX.Logging.DhTrace;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    public class LoggingTests
    {
        // CDHTraceEx keeps its file for the whole process, so the entries are written in a fresh
        // AppDomain whose first Trace chooses the file.
        private static void WriteEntries()
        {
            // The first Trace in this domain fixes the folder for the whole domain.
            var trace = new Trace((string)AppDomain.CurrentDomain.GetData("dir"), "Updater", "1.2");
            trace.Error("disk full");
            trace.Warning("slow answer");
            // The SPAM level appears as [10] in the written line.
            CDHTraceEx.Log(CDHTraceEx.TraceLevel.SPAM, "Database", "select done");
            // A true assertion writes nothing; only the false one is logged.
            CDHTraceEx.Assert(true, "never written");
            CDHTraceEx.Assert(false, "table missing");
        }

        [Fact]
        public void TraceWritesTheDaysLogWithLevels()
        {
            using (var dir = new TestDir())
            {
                var domain = AppDomain.CreateDomain("trace", null, AppDomain.CurrentDomain.SetupInformation);
                domain.SetData("dir", dir.Path);
                domain.DoCallBack(WriteEntries);
                // The file is read only after the domain is unloaded.
                AppDomain.Unload(domain);

                // The name is the current day's date, so a run that crosses midnight looks for the
                // wrong file.
                string[] lines = File.ReadAllLines(dir[DateTime.Now.ToString("yyyyMMdd") + ".log"]);
                // Four lines: two Trace entries, one Log and the failed assertion.
                Assert.Equal(4, lines.Length);
                Assert.EndsWith("[Error] OpusService Updater:1.2: disk full", lines[0]);
                Assert.EndsWith("[Warning] OpusService Updater:1.2: slow answer", lines[1]);
                Assert.EndsWith("[10] OpusService Database: select done", lines[2]);
                Assert.EndsWith("Assert: LoggingTests.WriteEntries table missing", lines[3]);
            }
        }
    }
}
