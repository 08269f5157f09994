/*
 * Writes leveled log lines through CDHTraceEx, each prefixed with "name:version". Each instance
 * holds one target path. A path that does not end in .log or .txt is treated as a directory, and
 * on the first message it is replaced by a dated file inside that directory. Every logging method
 * funnels into LogMessage, which holds the instance's mutex for the whole write.
 */
using System;
using System.IO;

namespace LORDELIX.Logging.DhTrace
{
    public class Trace
    {
        private bool _debug = false;
        private string _path;
        private string _applicationName;
        private string _applicationVersion;

        #region Konstructors

        public Trace(string path, string applicationName, string applicationVersion)
            : this(path, applicationName)
        {
            if (!String.IsNullOrEmpty(applicationVersion))
                _applicationVersion = applicationVersion;
        }

        /// <summary>
        /// The mutex is unnamed, so it only serializes callers that share this Trace instance
        /// within the process.
        /// </summary>
        private readonly System.Threading.Mutex mutex = new System.Threading.Mutex();

        /// <summary>
        /// A null or empty path falls back to the user's temp directory, and a null or empty name
        /// falls back to a fixed default.
        /// </summary>
        public Trace(string path, string applicationName)
        {
            if (!String.IsNullOrEmpty(path))
                _path = path;
            else
                _path = Path.GetTempPath();

            if (!String.IsNullOrEmpty(applicationName))
                _applicationName = applicationName;
            else
                _applicationName = "Weltanix standard log";
        }

        #endregion

        #region Settings

        public bool Debug
        {
            set { _debug = value; }
        }

        #endregion

        #region LogMessage

        /// <summary>
        /// Holds the mutex for the whole call and releases it on both the normal and the failing
        /// path; any exception is rethrown.
        /// </summary>
        private void LogMessage(LogLevel level, string message)
        {
            mutex.WaitOne();

            try
            {
                if (!(_path.EndsWith(".log") || _path.EndsWith(".txt"))) //if no path is set do own log
                {
                    if (!Directory.Exists(_path))
                        Directory.CreateDirectory(_path);

                    // Because _path is overwritten with a name ending in ".log", this branch runs
                    // only once. Later messages keep going to the file named for the first
                    // message's day until AppPath is set to a directory again. Example: "C:\logs"
                    // becomes "C:\logs\" + yyyyMMdd + ".log".
                    string logDay = System.DateTime.Now.ToString("yyyyMMdd");

                    _path = String.Format("{0}{1}{2}.log", _path, Path.DirectorySeparatorChar, logDay);

                    if (!File.Exists(_path))
                    {
                        // Creates an empty file so that it exists before CDHTraceEx is pointed at
                        // it.
                        using (StreamWriter sw = File.CreateText(_path))
                        {
                        }
                    }
                }


                // An unset version formats as empty, giving e.g. "Weltanix standard log:".
                var appNameAndVersion = string.Format("{0}:{1}", _applicationName, _applicationVersion);
                // SetPrintOutFile is called only when IsLoggingActive returns false; otherwise the
                // current _path is not passed on.
                if (!CDHTraceEx.IsLoggingActive())
                    CDHTraceEx.SetPrintOutFile(_path, "OpusService");

                CDHTraceEx.Log(
                    (int) level,
                    appNameAndVersion,
                    message);
            }
            catch (Exception)
            {
                mutex.ReleaseMutex();
                throw;
            }

            mutex.ReleaseMutex();
        }

        #endregion

        #region Standard-Logging-Methods

        public void Error(string text)
        {
            LogMessage(LogLevel.Error, text);
        }

        public void DebugMessage(string text)
        {
            LogMessage(LogLevel.Debug, text);
        }

        public void Information(string text)
        {
            LogMessage(LogLevel.Info, text);
        }

        public void Warning(string text)
        {
            LogMessage(LogLevel.Warning, text);
        }

        #endregion

        #region Properties

        public string AppPath
        {
            get { return _path; }
            set { _path = value; }
        }

        public string AppName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        #endregion
    }
}
