/*
 * Extracts one installable archive into its output folder on the calling thread, and reports
 * progress and completion through two events. UnzipComponent is the entry point. On an update it
 * moves an existing Uninstall.exe aside, calls UnzipArchive, then restores or removes that copy
 * and raises ThreadFinished. UnzipArchive picks the format from the file's first two bytes and
 * falls back to UnzipArchiveOld, which tries SevenZip and then Zip. Every attempt goes through
 * UnzipWithCompressionType, which builds a Decompress around the 7z.dll beside this assembly and
 * re-raises its progress as ProgressChange.
 */
using LORDELIX.IO;
using LORDELIX.ZipLib.General;
using LORDELIX.ZipLib.LZMA;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

namespace LORDELIX.ZipLib.External
{

	public class UnzipWorker
	{
		/// <summary>
		/// Backing delegate for ThreadFinished; UnzipComponent invokes it directly once all work
		/// and cleanup are done.
		/// </summary>
		private ThreadFinishedEventHandler threadFinishedEvent;
		/// <summary>
		/// Backing delegate for ProgressChange, read each time the Decompress progress handler
		/// runs.
		/// </summary>
		private ProgressChangeEventHandler progressChangeEvent;

		private string s_archivePath;
		private string s_outputPath;
		private string s_visibleManufacturer;

		private enum ArchiveType { UNKNOWN, ZIP, SEVENZIP}

		public delegate void ProgressChangeEventHandler(int progress, string id, string visibleManufacturer);
		public delegate void ThreadFinishedEventHandler(string id, string manufacturer, string visibleManufacturerName);

		/// <summary>
		/// Component becomes the archive path and Manufacturer the folder extracted into; the
		/// display name is only passed on to event handlers and logs.
		/// </summary>
		public UnzipWorker(InnoKeyValuePair<string, string, string> installable)
		{
			this.s_archivePath = installable.Component;
			this.s_outputPath = installable.Manufacturer;
			this.s_visibleManufacturer = installable.ManufacturerDisplayName;
		}

		/// <summary>
		/// Event thrown when Unzip Thread finished. returns the path to the archive which has been unzipped
		/// </summary>
		public event ThreadFinishedEventHandler ThreadFinished
		{
			// Adds the handler without a lock: Combine builds a new delegate, and CompareExchange
			// stores it only if the field still holds the one read; if another thread changed it
			// meanwhile, the loop retries with the newer value.
			add
			{
				ThreadFinishedEventHandler handler = threadFinishedEvent;
				ThreadFinishedEventHandler oldEventHandler;
				do
				{
					oldEventHandler = handler;
					ThreadFinishedEventHandler newEventHandler = (ThreadFinishedEventHandler)Delegate.Combine(oldEventHandler, value);
					handler = Interlocked.CompareExchange(ref threadFinishedEvent, newEventHandler, oldEventHandler);
				} while ((object)handler != (object)oldEventHandler);
			}
			// Same retry loop as add, using Remove; removing a handler that was never added leaves
			// the list unchanged.
			remove
			{
				ThreadFinishedEventHandler handler = threadFinishedEvent;
				ThreadFinishedEventHandler oldEventHandler;
				do
				{
					oldEventHandler = handler;
					ThreadFinishedEventHandler newEventHandler = (ThreadFinishedEventHandler)Delegate.Remove(oldEventHandler, value);
					handler = Interlocked.CompareExchange(ref threadFinishedEvent, newEventHandler, oldEventHandler);
				} while ((object)handler != (object)oldEventHandler);
			}
		}

		/// <summary>
		/// Event thrown when the unzip progress changed. returns the percent unzipped and the archive
		/// </summary>
		public event ProgressChangeEventHandler ProgressChange
		{
			// Same compare-and-swap loop as ThreadFinished.add.
			add
			{
				ProgressChangeEventHandler handler = progressChangeEvent;
				ProgressChangeEventHandler oldEventHandler;
				do
				{
					oldEventHandler = handler;
					ProgressChangeEventHandler newEventHandler = (ProgressChangeEventHandler)Delegate.Combine(oldEventHandler, value);
					handler = Interlocked.CompareExchange(ref progressChangeEvent, newEventHandler, oldEventHandler);
				} while ((object)handler != (object)oldEventHandler);
			}
			// Same compare-and-swap loop as ThreadFinished.remove.
			remove
			{
				ProgressChangeEventHandler handler = progressChangeEvent;
				ProgressChangeEventHandler oldEventHandler;
				do
				{
					oldEventHandler = handler;
					ProgressChangeEventHandler newEventHandler = (ProgressChangeEventHandler)Delegate.Remove(oldEventHandler, value);
					handler = Interlocked.CompareExchange(ref progressChangeEvent, newEventHandler, oldEventHandler);
				} while ((object)handler != (object)oldEventHandler);
			}
		}

		/// <summary>
		/// Sniffs the first two bytes: '7','z' gives SEVENZIP and 'P','K' gives ZIP. A missing
		/// file, a file shorter than two bytes or any other pair gives UNKNOWN. An exception while
		/// opening or reading reaches UnzipArchive's catch.
		/// </summary>
		private ArchiveType GetArchiveType()
		{
			if (IO.File.Exists(s_archivePath) == false)
			{
				return ArchiveType.UNKNOWN;
			}
			using (FileStream fileStream = IO.File.OpenRead(this.s_archivePath))
			{
				byte[] bytes = new byte[2];
				int bytesRead = fileStream.Read(bytes, 0, bytes.Length);
				if (bytesRead != 2)
					return ArchiveType.UNKNOWN;
				if ((bytes[0] == '7' && bytes[1] == 'z'))
					return ArchiveType.SEVENZIP;
				else if (bytes[0] == 'P' && bytes[1] == 'K')
					return ArchiveType.ZIP;
			}
			return ArchiveType.UNKNOWN;
		}

		/// <summary>
		/// Determine filetype and start correct Method
		/// </summary>
		public void UnzipArchive()
		{
			try
			{
				// A successful typed extraction returns from the method. UNKNOWN breaks out of the
				// switch, and any exception is logged; both cases end in UnzipArchiveOld, which
				// retries both formats.
				ArchiveType archiveType = GetArchiveType();
				switch (archiveType)
				{
					case ArchiveType.SEVENZIP:
						{
							ZipEx.WriteLog("Unzip file '" + this.s_archivePath + "' with 7zip because FileType is '7z' (SevenZip)");
							UnzipWithCompressionType(CompressionType.SevenZip);
						}
						return;
					case ArchiveType.ZIP:
						{
							ZipEx.WriteLog("Unzip file '" + this.s_archivePath + "' with ZIP because FileType is 'PK' (Zip)");
							UnzipWithCompressionType(CompressionType.Zip);
						}
						return;
					default:
						{
							ZipEx.WriteLog("Unknown filetype, falling back to previous method");
						}
						break;
				}
			}
			catch (Exception ex)
			{
				ZipEx.WriteLog("Error while extracting with FileType. Falling back to previous method. \nMessage: "
					+ ex.ToString() + " " + ex.StackTrace + " ||||| s_archivePath: " + this.s_archivePath + " s_outputPath: " + s_outputPath + " s_visibleManufacturer: " + s_visibleManufacturer);
			}
			// Exceptions from UnzipArchiveOld are not caught here and propagate to the caller.
			UnzipArchiveOld();
		}

		/// <summary>
		/// Starts Unzipping selected Archive
		/// </summary>
		public void UnzipArchiveOld()
		{
			// Tries SevenZip first and Zip second. Only when Zip also throws does the outer catch
			// log and rethrow, so the caller sees the Zip exception.
			try
			{
				try
				{
					UnzipWithCompressionType(CompressionType.SevenZip);
				}
				catch (Exception ex)
				{
					ZipEx.WriteLog("First chance exception: will try zip instead of sevenzip _:" + ex.ToString() + " " + ex.StackTrace + " ||||| s_archivePath: " + this.s_archivePath + " s_outputPath: " + s_outputPath + " s_visibleManufacturer: " + s_visibleManufacturer);
					UnzipWithCompressionType(CompressionType.Zip);
				}
			}
			catch (Exception ex)
			{
				ZipEx.WriteLog("second chance exception: will try zip instead of sevenzip _:" + ex.ToString() + " " + ex.StackTrace + " ||||| s_archivePath: " + this.s_archivePath + " s_outputPath: " + s_outputPath + " s_visibleManufacturer: " + s_visibleManufacturer);
				Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
				ZipEx.WriteLog(ex.ToString() + " " + ex.StackTrace + " ||||| s_archivePath: " + this.s_archivePath + " s_outputPath: " + s_outputPath + " s_visibleManufacturer: " + s_visibleManufacturer);
				throw ex;
			}
		}

		private void UnzipWithCompressionType(CompressionType compressionType)
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			// 7z.dll is expected in the folder of the executing assembly; the Decompress
			// constructor only sets the library path when that file exists.
			string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string libPath = System.IO.Path.Combine(path, "7z.dll");

			Decompress decompress = new Decompress(libPath, compressionType);
			// Each Decompress progress event is re-raised as ProgressChange with the archive path
			// as id. The field is read at call time, so handlers added during extraction are also
			// reached.
			decompress.ProgressChanged += (sender, args) =>
			{
				if (progressChangeEvent != null)
				{
					progressChangeEvent(args.Progress, s_archivePath, s_visibleManufacturer);
				}
			};
			// true makes UnzipAbsolut subscribe to the extractor's Extracting event; without it no
			// progress is raised.
			decompress.UnzipAbsolut(this.s_archivePath, this.s_outputPath, true);
			Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// extract zip file and delete old files
		/// </summary>
		public void UnzipComponent()
		{
			ZipEx.WriteLog("UnzipComponent");
			string basePath = AppDomain.CurrentDomain.BaseDirectory;

			// An update is recognised only by a FilesToDelete.dat file in the application base
			// directory. The flag is read again in finally.
			bool isUpdate = IO.File.Exists(basePath + IO.Path.DirectorySeparatorChar + "FilesToDelete.dat");
			try
			{
				if (isUpdate)
				{
					ZipEx.WriteLog("setup is an update");
					string uninstallPath = s_outputPath + IO.Path.DirectorySeparatorChar + "_global" + IO.Path.DirectorySeparatorChar + "bin" + IO.Path.DirectorySeparatorChar +
					  "Uninstall.exe";

					// If an uninstall.exe exists then rename it and delete it later, after everything is back again
					if (IO.File.Exists(uninstallPath))
					{
						// Each failure to rename sets its own SetupError code but is not rethrown,
						// so extraction still runs.
						try
						{
							IO.File.Move(uninstallPath, uninstallPath + "_");
						}
						catch (UnauthorizedAccessException uae)
						{
							ZipEx.SetupError = ZipEx.errorCodes.AccesDeniedError;
							ZipEx.WriteLog(uae.ToString());
						}
						catch (PathTooLongException ptl)
						{
							ZipEx.SetupError = ZipEx.errorCodes.FormatError;
							ZipEx.WriteLog(ptl.ToString());

						}
						catch (IOException io)
						{
							ZipEx.SetupError = ZipEx.errorCodes.ZipCorruptError;
							ZipEx.WriteLog(io.ToString());

						}
						catch (Exception e)
						{
							ZipEx.SetupError = ZipEx.errorCodes.InternalError;
							ZipEx.WriteLog(e.ToString() + " " + e.StackTrace + " s_outputPath: " + s_outputPath);
						}
					}
				}
				// Any failure, including the rethrow from UnzipArchiveOld, is logged as
				// UnknownError and swallowed, so ThreadFinished below is still raised.
				UnzipArchive();
			}
			catch (Exception ex)
			{
				ZipEx.SetupError = ZipEx.errorCodes.UnknownError;
				Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
				ZipEx.WriteLog(ex.ToString() + " " + ex.StackTrace + " s_outputPath: " + s_outputPath);
			}
			finally
			{
				ZipEx.WriteLog("Finally. finished Unzip");
				// If extraction produced Uninstall.exe again, the renamed copy is deleted;
				// otherwise the copy is renamed back so an uninstaller remains. Errors in either
				// step set RightsError.
				if (isUpdate)
				{
					string uninstallPath = s_outputPath + IO.Path.DirectorySeparatorChar + "_global" + IO.Path.DirectorySeparatorChar + "bin" + IO.Path.DirectorySeparatorChar +
						  "Uninstall.exe";
					if (IO.File.Exists(uninstallPath))
					{
						try
						{
							IO.File.Delete(uninstallPath + "_");
						}
						catch (Exception ex)
						{
							ZipEx.SetupError = ZipEx.errorCodes.RightsError;
							ZipEx.WriteLog(ex.ToString());
						}
					}
					else
					{
						if (IO.File.Exists(uninstallPath + "_"))
						{
							try
							{
								IO.File.Move(uninstallPath + "_", uninstallPath);
							}
							catch (Exception ex)
							{
								ZipEx.SetupError = ZipEx.errorCodes.RightsError;
								ZipEx.WriteLog(ex.ToString() + " " + ex.StackTrace + " s_outputPath: " + s_outputPath);
							}
						}
					}
				}
			}
			// Raised after success and failure alike; handlers receive the output path as the
			// manufacturer argument.
			if (threadFinishedEvent != null)
			{
				ZipEx.WriteLog(string.Format("Call thread finished for archive:{0} output: {1} manufacturer:{2}", this.s_archivePath, this.s_outputPath, this.s_visibleManufacturer));
				threadFinishedEvent(this.s_archivePath, this.s_outputPath, this.s_visibleManufacturer);
			}
		}

	}
}
