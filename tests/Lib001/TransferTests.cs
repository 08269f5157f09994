using System.Collections.Generic;
using System.IO;
using System.Threading;
using LORDELIX.TransferLib;
using LORDELIX.TransferLib.Objects;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    public class TransferTests
    {
        /// <summary>
        /// Starts the copy and waits up to 30 s for OnCopyFinished, so a hang fails the test
        /// instead of blocking the run. Messages and progress arrive on other threads, hence the
        /// locks. wasError is written before Set, and Wait makes it visible here.
        /// </summary>
        private static (List<TransferMessage> messages, List<int> progress, bool wasError) Run(Transfer transfer)
        {
            var messages = new List<TransferMessage>();
            var progress = new List<int>();
            bool wasError = false;
            var finished = new ManualResetEventSlim();
            transfer.OnGetMessage += (sender, message, text) => { lock (messages) messages.Add(message); };
            transfer.OnReportProgress += (sender, percent) => { lock (progress) progress.Add(percent); };
            transfer.OnCopyFinished += (sender, error) => { wasError = error; finished.Set(); };
            transfer.CopyProcess_Start(true);
            Assert.True(finished.Wait(30000));
            return (messages, progress, wasError);
        }

        [Fact]
        public void CopiesFilesAndFoldersWithProgressAndDeletesThem()
        {
            using (var dir = new TestDir())
            {
                Directory.CreateDirectory(dir["src/sub"]);
                File.WriteAllText(dir["src/a.txt"], "a");
                File.WriteAllText(dir["src/sub/b.txt"], "b");
                File.WriteAllText(dir["c.txt"], "c");
                // The destination folders are new; the file's lies two levels deep below the absolute test folder.

                using (var transfer = new Transfer("10042"))
                {
                    // A folder named with or without a trailing separator both copy its contents
                    // into the destination; dst and dst2 end up alike.
                    transfer.Add_CopyData(dir["src"], dir["dst"]);
                    transfer.Add_CopyData(dir["c.txt"], dir["new/deep/c.txt"]);
                    transfer.Add_CopyData(dir["src"] + Path.DirectorySeparatorChar, dir["dst2"]);
                    var (messages, progress, wasError) = Run(transfer);

                    Assert.False(wasError);
                    Assert.Equal("b", File.ReadAllText(dir["dst/sub/b.txt"]));
                    Assert.Equal("a", File.ReadAllText(dir["dst/a.txt"]));
                    Assert.Equal("c", File.ReadAllText(dir["new/deep/c.txt"]));
                    Assert.Equal("b", File.ReadAllText(dir["dst2/sub/b.txt"]));
                    // Five files are copied: a.txt and sub/b.txt into dst, the same two into dst2,
                    // and c.txt once.
                    Assert.Equal(5, messages.FindAll(m => m == TransferMessage.CopyFile).Count);
                    // Finished is always the last message.
                    Assert.Equal(TransferMessage.Finished, messages[messages.Count - 1]);
                    // Progress reports come through the thread pool: in any order, and possibly after the end.
                    Assert.True(SpinWait.SpinUntil(() => { lock (progress) return progress.Contains(0) && progress.Contains(100); }, 5000));

                    var copy = transfer._TransferObject;
                    Assert.True(copy.GetFile(dir["c.txt"], dir["d.txt"], true));
                    Assert.True(copy.FileOrDirectoryExists(dir["d.txt"], true));
                    // With a trailing separator, GetFile copies the whole tree, sub folders
                    // included.
                    Assert.True(copy.GetFile(dir["src"] + Path.DirectorySeparatorChar, dir["e"], true));
                    Assert.Equal("b", File.ReadAllText(dir["e/sub/b.txt"]));
                    // A path that does not exist does not make DeleteFiles return false.
                    Assert.True(copy.DeleteFiles(new[] { dir["dst"], dir["d.txt"], dir["missing"] }, true));
                    Assert.False(copy.FileOrDirectoryExists(dir["dst"], true));
                    Assert.False(File.Exists(dir["d.txt"]));
                }
            }
        }

        [Fact]
        public void FailedWindowsLogonStopsTheCopy()
        {
            using (var dir = new TestDir())
            {
                File.WriteAllText(dir["c.txt"], "c");
                using (var transfer = new Transfer("10042"))
                {
                    transfer.Add_CopyData(dir["c.txt"], dir["d.txt"]);
                    // Logging on as another Windows user (advapi32) fails here, as with a wrong password.
                    transfer.SetUserIdentity("kopierer", "falsch", "FIRMA");
                    var (messages, progress, wasError) = Run(transfer);

                    Assert.True(wasError);
                    // Exactly two messages arrive, so no file copy is attempted after the logon
                    // fails; one error is recorded.
                    Assert.Equal(new[] { TransferMessage.LogOnError, TransferMessage.Finished }, messages.ToArray());
                    Assert.Single(transfer._Errors);
                    Assert.False(File.Exists(dir["d.txt"]));
                }
            }
        }
    }
}
