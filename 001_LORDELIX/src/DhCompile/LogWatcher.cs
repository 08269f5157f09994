using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace LORDELIX.DhCompile
{
	/// <summary>
	/// Follows a log file while a build writes it and reports each batch of lines added since the
	/// last look. The file need not exist yet; if it is written anew it is read from the start.
	/// Dispose stops the watch after reporting what is still unread, up to the end of the file.
	/// </summary>
	public sealed class LogWatcher : IDisposable
	{
		public delegate void Delegate_OnLogWatcherChanged(string fileName, List<string> newLines);

		public event Delegate_OnLogWatcherChanged OnLogWatcherChanged;

		private const int Interval = 200;
		private readonly string _fileName;
		private readonly object _lock = new object();
		private Timer _timer;
		private long _position;

		public LogWatcher(string fileName)
		{
			_fileName = fileName;
			_timer = new Timer(delegate { ReadNewLines(false); }, null, Interval, Interval);
		}

		private void ReadNewLines(bool toEnd)
		{
			lock (_lock)
			{
				List<string> newLines = new List<string>();
				try
				{
					if ((!toEnd && _timer == null) || !File.Exists(_fileName))
					{
						return;
					}
					using (FileStream fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
					{
						if (fs.Length < _position)
						{
							_position = 0;
						}
						byte[] buffer = new byte[fs.Length - _position];
						fs.Seek(_position, SeekOrigin.Begin);
						int count = 0;
						int read;
						while (count < buffer.Length && (read = fs.Read(buffer, count, buffer.Length - count)) > 0)
						{
							count += read;
						}
						// A line still being written is left for the next look.
						if (count == 0)
						{
							return;
						}
						int end = toEnd ? count : Array.LastIndexOf(buffer, (byte)'\n', count - 1) + 1;
						if (end <= 0)
						{
							return;
						}
						_position += end;
						foreach (string line in Encoding.UTF8.GetString(buffer, 0, end).Split('\n'))
						{
							string l = line.TrimEnd('\r');
							if (l.Length > 0)
							{
								newLines.Add(l);
							}
						}
					}
				}
				catch (IOException)
				{
					return;
				}
				if (newLines.Count > 0 && OnLogWatcherChanged != null)
				{
					OnLogWatcherChanged(_fileName, newLines);
				}
			}
		}

		public void Dispose()
		{
			lock (_lock)
			{
				if (_timer == null)
				{
					return;
				}
				_timer.Dispose();
				_timer = null;
				ReadNewLines(true);
			}
		}
	}
}
