/*
 * Writes leveled log messages to one log file per day, using the NSpring Logger. Error,
 * Information, Warning and DebugMessage each add a trailing newline and pass the text to
 * LogMessage. LogMessage builds, opens, writes to and closes a new file logger for every message,
 * under a mutex owned by this instance. Debug output is written only after the Debug setter has
 * been set to true.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Xml.Serialization;
using System.Web.Services.Protocols;


namespace LORDELIX.Opus.Nucleus
{
    using NSpring.Logging;
    
    public class Trace
    {
        private Logger _logger;
        private Mutex mutex = new Mutex();
        private bool _debug;
        private bool _onlydebug;
        private string _path;
        private string _applicationName;

        public Trace(string path,string applicationName)
        {
            _path = path;
            _applicationName = applicationName;
        }

        private void InitializeLogging()
        {
            // The file name is the path, the directory separator, the current date as yyyyMMdd,
            // then ".log". It is recomputed for every message, so entries written after midnight
            // go to the next day's file.
            _logger = Logger.CreateFileLogger(string.Format("{0}{1}{2:yyyyMMdd}.log",
                _path, Path.DirectorySeparatorChar, DateTime.Now),
                "{yyyy}{mm}{dd} {h}:{m}:{s}.{ms}  <{cat}> [{ln:uc}]  {msg}");

            _logger.IsBufferingEnabled = true;
            _logger.BufferSize = 1000;
        }
           
        public void LogMessage(Level level,string message, params string[] function)
        {
            // A new logger is created, opened and closed on every message, and the mutex keeps
            // concurrent callers from sharing it. The mutex is released even if an exception is
            // thrown.
            mutex.WaitOne();
            try
            {
                InitializeLogging();
                _logger.Open();

                // Only the first element of function is used, joined to the message by a space.
                // Any further elements are ignored, and a null or empty array logs the message
                // alone.
                if (function != null && function.Length > 0)
                {
                    _logger.Log(level, function[0] + " " + message, _applicationName);
                }
                else
                {
                    _logger.Log(level, message, _applicationName);
                }
                _logger.Close();
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Debug is write-only and starts as false, so DebugMessage writes nothing until a caller
        /// sets it.
        /// </summary>
        public bool Debug
        {
            set
            {
                this._debug = value;
            }
        }

        public string LogFile
        {
            get
            {
                // This builds the same name as InitializeLogging from the current time, so it
                // names today's file rather than the file an earlier message went to.
                return string.Format("{0}{1}{2:yyyyMMdd}.log",
                _path, Path.DirectorySeparatorChar, DateTime.Now);
            }
        }

        public bool ShowOnlyDebug
        {
            get
            {
                return _onlydebug;
            }
            set
            {
                _onlydebug = value;
            }
        }

        #region"Public methods"

        public void Error(string text)
        {
            // This logs at Level.Exception.
            LogMessage(Level.Exception, string.Format("{0}{1}", text, Environment.NewLine));
        
        }

        /// <summary>
        /// 调试信息
        /// </summary>
        /// <param name="text"></param>
        public void DebugMessage(string text)
        {
            // Both branches write only when _debug is true, so ShowOnlyDebug does not change what
            // this method logs.
            if (_onlydebug)
            {
                if (_debug)
                {
                    LogMessage(Level.Debug, string.Format("{0}{1}", text, Environment.NewLine));
                }
            }
            else
            {
                if(_debug)
                {
                    LogMessage(Level.Debug, string.Format("{0}{1}", text, Environment.NewLine));
                }        
            }
        }

        /// <summary>
        /// 输出信息
        /// </summary>
        /// <param name="text"></param>
        public void Information(string text)
        {
            LogMessage(Level.Info, string.Format("{0}{1}", text, Environment.NewLine));
        }

        /// <summary>
        /// 输出警告信息
        /// </summary>
        /// <param name="text"></param>
        public void Warning(string text)
        {
            LogMessage(Level.Warning, string.Format("{0}{1}", text, Environment.NewLine));
        }

        #endregion
    }

}
