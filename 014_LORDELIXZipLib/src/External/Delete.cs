/*
 * Deletes a file in-process, or a directory through a helper executable, and reports each outcome
 * as "ready" or "error" to an optional IInfoWriter. DeleteFile echoes the file name to the console
 * and stores the column after it in the shared _cursorLeft, where CalculatePercent later writes
 * its percentage on the same line.
 */
using System;
using LORDELIX.ZipLib.General;
using LORDELIX.IO;

namespace LORDELIX.ZipLib.External {
    public class Delete {
        private static int _cursorLeft;

        public static bool DeleteFile(string path, IInfoWriter workItem) {
                        var success = true;
            // Column just past the name plus one space; CalculatePercent moves the cursor back
            // here before each write.
            _cursorLeft = Path.GetFileName(path).Length + 1;
            Console.Write(Path.GetFileName(path));
            Console.CursorLeft = _cursorLeft;
            // A path that does not exist is not an error: success stays true and "ready" is
            // reported.
            if (File.Exists(path))
                try {
                    File.Delete(path);
                }
                catch {
                    success = false;
                }
            if (workItem != null)
                workItem.WriteInfo(success ? "ready" : "error");
            return success;
        }

        public static bool DeleteDirectory(string path, IInfoWriter workItem) {
                        var success = true;
            try {
                // Since the directory is used, delete it in a separate process.
                var relPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                var setupHelper = string.Format("{0}{1}SetupAdditionalTasks.exe", relPath,
                    Path.DirectorySeparatorChar);
                using (var p = new System.Diagnostics.Process()) {
                    p.StartInfo.FileName = setupHelper;
                    // Quotes are stripped so the path cannot close the quoted src= argument early;
                    // a null path becomes an empty one.
                    p.StartInfo.Arguments = string.Format("del src=\"{0}\"", (path ?? string.Empty).Replace("\"", string.Empty));
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    // The helper is not awaited, so true only means it started, not that the
                    // directory is gone.
                    p.Start();
                    // Wait 1.5 seconds to start another copy procedure.
                    System.Threading.Thread.Sleep(1500);
                }
            } catch {
                success = false;
            }
            if (workItem != null)
                workItem.WriteInfo(success ? "ready" : "error");
            return success;
        }

        /// <summary>
        /// Rounds workedSize / fullSize to a whole percent, e.g. 512 of 1024 gives 50, and returns
        /// 0 for zero work before dividing. A value that rounds to 100 is sent to workItem as "99",
        /// while the console still shows the rounded value.
        /// </summary>
        private static int CalculatePercent(long fullSize, long workedSize, IInfoWriter workItem) {
            var iPercent = 0;
            double fullSizeAsDouble = fullSize;
            double workedSizeAsDouble = workedSize;
            double dblPercent = 0;

            if (workedSize == 0)
                return iPercent;

            dblPercent = workedSizeAsDouble / fullSizeAsDouble * 100;
            iPercent = Convert.ToInt32(Math.Round(dblPercent));
            if (workItem != null)
                if (Math.Round(dblPercent) >= 100)
                    workItem.WriteInfo("99");
                else
                    workItem.WriteInfo(iPercent.ToString());
            Console.CursorLeft = _cursorLeft;
            Console.Write(iPercent.ToString().PadRight(3, ' '));
            return iPercent;
        }
    }
}
