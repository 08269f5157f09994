/*
 * Tests three pieces of local job plumbing, each against a temporary folder or a unique name.
 * DoWork jobs are saved as .JOB files and read back by Base.Deserialize as their concrete subtype,
 * and AdmOverview must accept a text table that already belongs to a DataSet. The TDBridgeWatcher
 * test writes a settings file and an INI-like status file, takes the first snapshot reported after
 * Start, then rewrites the file until a change is reported, and finally parses a file directly
 * with StatusWatcher.Get. The pipe test runs a server and a client on a fresh port name and routes
 * the request through the static ComObject.OnGetRequest event.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using LORDELIX.Opus.DoWork;
using LORDELIX.Opus.TDBridgeWatcher;
using LORDELIX.Opus.TDBridgeWatcher.Objects;
using Xunit;
using Pipe = LORDELIX.Opus.ComLib.Pipe;
using WatcherSettings = LORDELIX.Opus.TDBridgeWatcher.Configuration.Settings;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// The local jobs: job files for the worker, the disc publisher watcher and the IPC pipe.
    /// </summary>
    public class JobsTests
    {
        [Fact]
        public void DoWork_JobFile_IsSavedAndReadBackAsItsType()
        {
            using (TempDir dir = new TempDir())
            {
                Mail mail = new Mail { Server = "127.0.0.1", MailTo = "dealer@test.example", Subject = "Rechnung", Body = "anbei" };
                // The time stamp is set before saving so that the later comparison checks that it
                // survives the round trip.
                mail.SetTimeStamp();
                Assert.True(mail.Save(dir.Path));
                Assert.EndsWith(".JOB", mail.FileName);

                // Deserialize returns the base type, and IsType asserts the exact runtime type
                // before the fields are read.
                Mail back = Assert.IsType<Mail>(Base.Deserialize(mail.FileName));
                Assert.Equal(Base.WorkType.Mail, back.TypeOfWork);
                Assert.Equal("Rechnung", back.Subject);
                Assert.Equal(mail.TimeStamp, back.TimeStamp);

                ServerRequest request = new ServerRequest { Request = "req" };
                Assert.True(request.Save(dir.Path));
                Assert.Equal("req", Assert.IsType<ServerRequest>(Base.Deserialize(request.FileName)).Request);

                // a text table that already belongs to a DataSet is taken, also a second time
                DataTable texts = new DataTable("Texts");
                texts.Columns.Add("Key");
                texts.Rows.Add("e_file");
                // An ADO.NET table can belong to only one DataSet, so the setter must cope with a
                // table that already has an owner.
                new DataSet().Tables.Add(texts);
                AdmOverview overview = new AdmOverview();
                overview.LanguageTextsAsTable = texts;
                overview.LanguageTextsAsTable = texts;
                Assert.Equal("e_file", overview.LanguageTextsAsTable.Rows[0]["Key"]);
            }
        }

        [Fact]
        public void TDBridgeWatcher_ReadsStatusAndReportsChanges()
        {
            using (TempDir dir = new TempDir())
            {
                new WatcherSettings { MonitoringDirectory = dir.Path }.Write(Path.Combine(dir.Path, "Watcher.config"));
                // The test expects Stacker1 to be read into Stacker[0].Discs, Status=2 as
                // Processing and Publication_Number into Disc_Publication.
                string content = "[Publisher1]\nName=Robot A\nStacker1=25\nInk_C=80\n[JOB_42]\nPublisher=Robot A\nStatus=2\nPublication_Number=10\n";
                string status = dir.File("TDBStatus.txt", content);
                // Reports are raised by the watcher, and the blocking collection lets the test
                // thread wait for them with a timeout.
                BlockingCollection<StatusWatcher> reports = new BlockingCollection<StatusWatcher>();
                Watcher watcher = new Watcher();
                watcher.OnTDBStatusChanged += reports.Add;
                Assert.True(watcher.Start(dir.Path));
                try
                {
                    StatusWatcher first;
                    // The first snapshot may take up to 10 seconds to arrive after Start.
                    Assert.True(reports.TryTake(out first, 10000));
                    Assert.Equal("Robot A", first.GetPublisherTable().Rows[0]["name"]);
                    Assert.Equal(25, first.Publisher[0].Stacker[0].Discs);
                    Job job = first.Jobs.Single();
                    Assert.Equal(Job.JobStatus.Processing, job.Status);
                    Assert.Equal(10, job.Disc_Publication);

                    // The file is watched only once the first snapshot is out, so the change is
                    // written until the watcher reports it.
                    StatusWatcher changed = null;
                    // At most 30 rewrites with a 1-second wait each, so roughly 30 seconds before
                    // the assertion gives up.
                    for (int i = 0; i < 30 && changed == null; i++)
                    {
                        File.WriteAllText(status, content + "[Publisher2]\nName=Robot B\n");
                        reports.TryTake(out changed, 1000);
                    }
                    Assert.NotNull(changed);
                    Assert.Equal(new[] { "Robot A", "Robot B" }, changed.Publisher.Select(p => p.Name).ToArray());
                }
                finally
                {
                    // Stop sits in finally so a failed assertion does not leave the watcher
                    // running.
                    watcher.Stop();
                }

                // Blank lines between the sections, never ten in a row.
                string gap = "\n\n\n\n\n\n";
                // Get parses the file without a running watcher, and because the ACTIVE_JOB
                // section names JOB_42, that job's CompleteStatus is Active.
                StatusWatcher spaced = StatusWatcher.Get(dir.File("Spaced.txt", "[Publisher1]\nName=Robot A\n" + gap + "[JOB_42]\nStatus=2\n" + gap + "[ACTIVE_JOB]\nJOB1=JOB_42\n"));
                Assert.Equal(Job.JobCompleteStatus.Active, spaced.Jobs.Single().CompleteStatus);
            }
        }

        [Fact]
        public void Pipe_ServerAndClient_ExchangeARequest()
        {
            // A GUID in the port name keeps this run from meeting any other pipe server.
            string port = "opus007_" + Guid.NewGuid().ToString("N");
            new Pipe.Server("opus007server", port);
            // OnGetRequest is static, so the handler is removed in finally to keep it out of other
            // tests.
            Pipe.ComObject.OnGetRequestDelegate answer = request => "answer to " + request;
            Pipe.ComObject.OnGetRequest += answer;
            try
            {
                Pipe.Client client = new Pipe.Client("opus007client", port);
                string seen = null;
                client.OnServerRequest += r => seen = r;
                // The server's handler builds the reply, and the client both returns it and raises
                // OnServerRequest with it.
                Assert.Equal("answer to status", client.ServerRequest("status"));
                Assert.Equal("answer to status", seen);
            }
            finally
            {
                Pipe.ComObject.OnGetRequest -= answer;
            }
        }
    }
}
