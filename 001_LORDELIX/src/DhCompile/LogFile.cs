using System.Collections.Generic;

namespace LORDELIX.DhCompile
{
	/// <summary>
	/// The log one build wrote: its path, its text (or the reason it could not be read), whether
	/// the build failed, and what was built.
	/// </summary>
	public class LogFile
	{
		public LogFile()
		{
		}

		public LogFile(string path, string content, bool hasError, bool read, ObjectToCompile compileObject)
		{
			FilePath = path;
			Content = content;
			HasError = hasError;
			Read = read;
			CompileObject = compileObject;
		}

		public string FilePath { get; private set; }

		public string Content { get; private set; }

		public bool HasError { get; private set; }

		/// <summary>
		/// False when the log could not be read; Content then holds the reason.
		/// </summary>
		public bool Read { get; private set; }

		public ObjectToCompile CompileObject { get; private set; }
	}

	/// <summary>
	/// The logs of one compile run, in build order.
	/// </summary>
	public class LogFiles : List<LogFile>
	{
	}
}
