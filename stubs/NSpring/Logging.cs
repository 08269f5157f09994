// Stand-in for NSpring.Logging (the NSpring file logger), which can't be had here.
// Written from its one caller, 007 Nucleus/Trace.cs: Logger.CreateFileLogger(path, format),
// IsBufferingEnabled, BufferSize, Open(), Log(Level, message, category), Close(), and the levels
// Exception, Debug, Info and Warning. Each Open/Log/Close appends the formatted lines to the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace NSpring.Logging
{
    /// <summary>Severity of a log entry; its name fills the {ln} token of the format.</summary>
    public sealed class Level
    {
        public static readonly Level Debug = new Level("Debug", 10);
        public static readonly Level Info = new Level("Info", 20);
        public static readonly Level Warning = new Level("Warning", 30);
        public static readonly Level Exception = new Level("Exception", 40);

        private Level(string name, int priority)
        {
            Name = name;
            Priority = priority;
        }

        public string Name { get; }
        public int Priority { get; }

        public override string ToString() => Name;
    }

    /// <summary>
    /// Writes entries to one file, appending. The format holds tokens in braces: {yyyy} {mm} {dd}
    /// {h} {m} {s} {ms} for the time, {cat} the category, {ln} the level name and {msg} the text;
    /// a ":uc" or ":lc" suffix writes the token in upper or lower case.
    /// </summary>
    public class Logger
    {
        private static readonly Regex Token = new Regex(@"\{(\w+)(?::(\w+))?\}");

        private readonly string _filePath;
        private readonly string _format;
        private readonly List<string> _buffer = new List<string>();
        private StreamWriter _writer;

        private Logger(string filePath, string format)
        {
            _filePath = filePath;
            _format = format;
            BufferSize = 1;
        }

        public static Logger CreateFileLogger(string filePath, string format)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));
            return new Logger(filePath, format ?? "{msg}");
        }

        /// <summary>With buffering on, lines are written once BufferSize of them are held, and on Close.</summary>
        public bool IsBufferingEnabled { get; set; }

        public int BufferSize { get; set; }

        public bool IsOpen => _writer != null;

        public void Open()
        {
            if (_writer != null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(_filePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            _writer = new StreamWriter(new FileStream(_filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), new UTF8Encoding(false));
        }

        public void Log(Level level, string message, string category)
        {
            if (_writer == null) throw new InvalidOperationException("The logger is not open.");
            _buffer.Add(Format(level, message, category, DateTime.Now));
            if (!IsBufferingEnabled || _buffer.Count >= BufferSize) Flush();
        }

        public void Close()
        {
            if (_writer == null) return;
            Flush();
            _writer.Dispose();
            _writer = null;
        }

        private void Flush()
        {
            foreach (string line in _buffer) _writer.WriteLine(line);
            _buffer.Clear();
            _writer.Flush();
        }

        private string Format(Level level, string message, string category, DateTime time)
        {
            return Token.Replace(_format, m =>
            {
                string value;
                switch (m.Groups[1].Value)
                {
                    case "yyyy": value = time.ToString("yyyy"); break;
                    case "mm": value = time.ToString("MM"); break;
                    case "dd": value = time.ToString("dd"); break;
                    case "h": value = time.ToString("HH"); break;
                    case "m": value = time.ToString("mm"); break;
                    case "s": value = time.ToString("ss"); break;
                    case "ms": value = time.ToString("fff"); break;
                    case "cat": value = category ?? ""; break;
                    case "ln": value = level != null ? level.Name : ""; break;
                    case "msg": value = message ?? ""; break;
                    default: return m.Value;
                }
                switch (m.Groups[2].Value)
                {
                    case "uc": return value.ToUpperInvariant();
                    case "lc": return value.ToLowerInvariant();
                    default: return value;
                }
            });
        }
    }
}
