using LORDELIX.Extensions;
using System.IO;
using System.Threading;

namespace LORDELIX.ZipLib
{
	/// <summary>
	/// Schreibt den Fortschritt in eine Datei auf der Festplatte.
	/// </summary>
	internal class InfoFile : General.IInfoWriter
	{
		private string m_FilePath;

		/// <summary>
		/// Pfad im die Datei mit dem Fortschritt geschrieben wird.
		/// </summary>
		public string FilePath
		{
			get { return m_FilePath; }
			set { m_FilePath = value; }
		}

		/// <summary>
		/// Without a FilePath nothing is written and true is returned; the result is always true.
		/// </summary>
		public bool WriteInfo(string info)
		{
			if (string.IsNullOrEmpty(FilePath))
			{
				return true;
			}

			bool tryAgain = false;
			// Only the final "ready" and "error" states are retried until the write succeeds;
			// other progress text is dropped when the file is locked.
			if (string.Compare(info, "ready", true) == 0 || string.Compare(info, "error", true) == 0)
			{
				tryAgain = true;
			}

			do
			{
				try
				{
					// FileMode.Create truncates, so the file holds only the latest info;
					// FileShare.Read lets readers keep it open meanwhile.
					using (var fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.Read))
					{
						using (var sw = new StreamWriter(fs))
						{
							sw.Write(info);
							sw.Close();
							sw.Dispose();
						}

						fs.Close();
						fs.Dispose();
					}

					tryAgain = false;
				}
				catch
				{
					if (tryAgain)
					{
						// Waits 10 ms between retries; there is no retry limit, so the loop runs
						// until the file can be written.
						Thread.Sleep(10);
					}
				}
			}
			while (tryAgain);

			return true;
		}
	}
}
