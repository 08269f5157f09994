using System;
using System.Diagnostics;
using System.IO;

namespace LORDELIX.Logging
{
    /// <summary>
    /// Levels of the DhTrace logger, cast to int for CDHTraceEx.Log.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Values 0 to 3. LevelName prints these names, so TERSE (1) shows as "Error" and SPAM (10)
        /// shows as "10".
        /// </summary>
        Info,
        Error,
        Debug,
        Warning
    }

    /// <summary>
    /// Process-wide levelled file logger. Every entry is one line with time, level, source and
    /// message; a failed Assert is logged with its caller.
    /// </summary>
    public static class CDHTraceEx
    {
        /// <summary>
        /// Named levels for Log (lower is more important).
        /// </summary>
        public static class TraceLevel
        {
            public const int TERSE = 1;
            public const int SPAM = 10;
        }

        /// <summary>
        /// One lock guards both the file setting and the writes, so lines from several threads
        /// never interleave.
        /// </summary>
        private static readonly object _lock = new object();
        private static string _logFile;
        private static string _appName;

        public static void SetLogFile(string path)
        {
            SetPrintOutFile(path, null);
        }

        public static void SetPrintOutFile(string path, string appName)
        {
            lock (_lock)
            {
                string dir = Path.GetDirectoryName(path);
                // Creating the folder here keeps File.AppendAllText from failing on a missing
                // folder.
                if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                _logFile = path;
                _appName = appName;
            }
        }

        public static bool IsLoggingActive()
        {
            // Read without the lock; a stale answer is possible while SetPrintOutFile runs.
            return _logFile != null;
        }

        public static void Log(int level, string source, string message)
        {
            // The line is built outside the lock, so formatting never holds up other writers.
            string line = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}: {4}",
                DateTime.Now, LevelName(level), String.IsNullOrEmpty(_appName) ? "" : _appName + " ", source, message);
            lock (_lock)
            {
                if (_logFile == null)
                {
                    // Without a log file, entries go to the Trace listeners.
                    System.Diagnostics.Trace.WriteLine(line);
                    return;
                }
                // Opens and closes the file for every line; an IO error reaches the caller.
                File.AppendAllText(_logFile, line + Environment.NewLine);
            }
        }

        private static string LevelName(int level)
        {
            if (Enum.IsDefined(typeof(LogLevel), level))
                return ((LogLevel)level).ToString();
            return level.ToString();
        }

        public static void Assert(bool condition)
        {
            Assert(condition, (string)null);
        }

        public static void Assert(bool condition, Exception ex)
        {
            Assert(condition, ex == null ? null : ex.ToString());
        }

        public static void Assert(bool condition, string message)
        {
            if (condition)
                return;
            string where = "";
            // Skips this frame and every other CDHTraceEx frame, so the other Assert overloads are
            // not named as the caller.
            foreach (StackFrame frame in new StackTrace(1, false).GetFrames())
            {
                var method = frame.GetMethod();
                if (method != null && method.DeclaringType != typeof(CDHTraceEx))
                {
                    where = method.DeclaringType?.Name + "." + method.Name;
                    break;
                }
            }
            // Level 0 is logged as "Info".
            Log(0, "Assert", where + (message == null ? "" : " " + message));
        }
    }
}
