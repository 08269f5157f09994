/*
 * Downloads or copies a queue of update files one at a time through a web service, reporting
 * progress to named UI controls. Download_Do builds the service and then polls a loop that
 * dequeues a file, copies it or fetches it chunk by chunk via DownloadAndSaveFile, and passes each
 * finished file to WorkOnDownloadedFile before taking the next one. DownloadAndSaveFile calls
 * GetTransferInfo once per chunk. Each reply is kept in the shared _transferInfo field and sent
 * back with the next request. CalculateSpeed adds a rate to the chunk counter, measured from the
 * start time set just before each download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Lordelix.Weltanix.Updater.Tools;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using static LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using LORDELIX.Opus.Nucleus.FileTransfer;
using LORDELIX.Opus.Nucleus.WebService;
using Service = LORDELIX.Opus.Nucleus.WebService.Service;

namespace Lordelix.Weltanix.Updater.Download
{
	class Download_WebService : cIDownload
	{
		Service _webService;
		/// <summary>
		/// Holds the last reply from the server. It is passed into every DownloadComponent call and
		/// replaced by the result, so it carries over between chunks and also between files.
		/// </summary>
		FileTransferInfo _transferInfo = null;

		public override bool Download_Do(Queue<DownloadFile> downloadFiles, ref String updateDir, ref String tempDir)
		{
			// The configured timeout is multiplied by 60 * 1000, so a setting of 5 becomes 300000
			// ms.
			_webService = new Service(ProxyInformation.GenerateProxy(), ServiceInformation._timeout * 60 * 1000);
			_webService.Initialize(ServiceInformation._url, ServiceInformation._name);
			_webService.CreateCookieContainer();

			_downloading = false;
			bool exception = false;
			DownloadFile downloadFile = null;

			try
			{
				SetText("lblFiles", LanguageTexts.GetText("downloadfiles", "Downloading/Copying files"));
				SetProgressMax("pbcFiles", downloadFiles.Count);
				// Each pass sleeps 10 ms. While _downloading is false, a pending file is first
				// handed to WorkOnDownloadedFile, and only after that is the next file dequeued. A
				// copied file leaves _downloading false, so it also goes through
				// WorkOnDownloadedFile on the next pass.
				while (true)
				{
					// Cancelling returns false without taking the cleanup path below.
					if (_cancelDownload)
						return false;

					if (!_downloading)
					{
						if (downloadFile != null)
						{
							if (!WorkOnDownloadedFile(downloadFile, tempDir, updateDir))
							{
								downloadFile = null;
								exception = true;
								break;
							}

							downloadFile = null;
						}
						else if (downloadFiles.Count != 0)
						{
							downloadFile = downloadFiles.Dequeue();

							if (!String.IsNullOrEmpty(downloadFile.Destination))
								SetText("lblFileCurrent", Path.GetFileName(downloadFile.Destination));
							else
								SetText("lblFileCurrent", Path.GetFileName(downloadFile.FileName));

							PerformProgressStep("pbcFiles");
							// This maximum of 1000 is provisional. DownloadAndSaveFile replaces it
							// with the chunk count once the first reply arrives.
							SetProgressMax("pbcFileCurrent", 1000);
							if (downloadFile.Copy) // direct copy, no zip
							{
								File.Copy(downloadFile.Directory + Path.DirectorySeparatorChar + downloadFile.FileName, downloadFile.Destination, true);
								SetText("lblFileCurrentValue", LanguageTexts.GetText("copyfile", "Copying file"));
							}
							else
							{
								SetText("lblFileCurrentValue", "");
								if (downloadFile.Extract)
								{
									// downloading zip
									_downloading = true;
									_timeDownloadStart = DateTime.Now.Ticks;
									// A file to be extracted is saved under tempDir with its own
									// file name, not at its Destination.
									if (!DownloadAndSaveFile(downloadFile.FileName, tempDir + Path.DirectorySeparatorChar + downloadFile.FileName, downloadFile.DownloadParameter))
									{
										exception = true;
										break;
									}
								}
								else
								{
									// downloading file
									_downloading = true;
									_timeDownloadStart = DateTime.Now.Ticks;
									if (!DownloadAndSaveFile(downloadFile.FileName, downloadFile.Destination, downloadFile.DownloadParameter))
									{
										exception = true;
										break;
									}
								}
							}
						}
						else
							break;
					}
					System.Threading.Thread.Sleep(10);
				}
			}
			catch (Exception e)
			{
				exception = true;
				Core.ShowError(LanguageTexts.GetText("error_t"), e.Message);
				Core._Trace.Error(e.Message + " " + e.StackTrace);
			}

			// delete temporary dir when transfer finished or cancelled due to error
			if (exception)
			{
				try
				{
					// Any failure removes the whole updateDir recursively, including a false
					// result from WorkOnDownloadedFile. If that delete fails, the error is only
					// written to the console.
					Directory.Delete(updateDir, true);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}

			_downloading = false;

			// Returns true only when an error occurred. Success, an emptied queue and cancellation
			// all return false.
			return exception;
		}

		/// <summary>
		/// Downloads a file and indicates the progress the user.
		/// </summary>
		bool DownloadAndSaveFile(String fileName, String destination, string[] downloadParameter)
		{
			String file = null;
			FileStream fs = null;

			int paramIndex = 0;
			String zParammeters = null;
			// Joins the parameters into one trace string, e.g. {"a","b"} gives "p[0] a p[1] b ".
			// An empty array leaves zParammeters null.
			foreach (String download in downloadParameter)
			{
				zParammeters += string.Format("p[{0}] {1} ", paramIndex, download);
				paramIndex++;
			}
			Core._Trace.Information(String.Format("Downloading file {0} to {1} Parameters: {2}", fileName, destination, zParammeters));

			{
				long zBytesDownloadedTotal = 0;
				SetText("lblFileCurrentValue", @"1 / ??");
				// The first request uses the parameters unchanged. It returns chunk 1 together
				// with the chunk count and the file size.
				if (!GetTransferInfo(downloadParameter))
				{
					_downloading = false;
					return false;
				}
				zBytesDownloadedTotal += _transferInfo._Bytes.Length;
				SetText("lblFileCurrentValue", $@"1 / {_transferInfo._Chunks}{CalculateSpeed(zBytesDownloadedTotal, _transferInfo._FileSize)}");
				SetProgressMax("pbcFileCurrent", _transferInfo._Chunks);

				try
				{
					// create new file
					PerformProgressStep("pbcFileCurrent");
					file = destination;
					fs = new FileStream(file, FileMode.Create, FileAccess.Write);

					// write bytes of first chunk
					fs.Write(_transferInfo._Bytes, 0, _transferInfo._Bytes.Length);

					if (_transferInfo._Chunk < _transferInfo._Chunks)
					{
						// Chunks 2 to _Chunks are requested by writing the chunk number into
						// element 2 of the caller's array. The array therefore needs at least
						// three entries, and it keeps the last chunk number afterwards.
						for (int i = 2; i <= _transferInfo._Chunks; i++)
						{
							// when cancel download is called (has to be checked)
							if (_cancelDownload)
							{
								fs.Close();
								fs = null;
								_downloading = false;
								return false;
							}

							// download next chunk
							downloadParameter[2] = i.ToString();
							if (!GetTransferInfo(downloadParameter))
							{
								fs.Close();
								fs = null;
								_downloading = false;
								return false;
							}
							zBytesDownloadedTotal += _transferInfo._Bytes.Length;
							SetText("lblFileCurrentValue", $@"{i} / {_transferInfo._Chunks}{CalculateSpeed(zBytesDownloadedTotal, _transferInfo._FileSize)}");


							// write bytes to file
							fs.Write(_transferInfo._Bytes, 0, _transferInfo._Bytes.Length);
							PerformProgressStep("pbcFileCurrent");
						}
					}

					fs.Close();
					fs = null;
				}
				catch (Exception e)
				{
					Core._Trace.Error(e.ToString());
					Core.ShowError(LanguageTexts.GetText("error_t"), e.Message);

					if (fs != null) fs.Close();
					// A partly written file is deleted here, and a failing delete is ignored.
					if (file != null) try { File.Delete(file); } catch { }
					_downloading = false;
					return false;
				}
				_downloading = false;

				return true;
			}
		}

		/// <summary>
		/// Gets a file from the server.
		/// </summary>
		bool GetTransferInfo(string[] parameter)
		{
			// Every call builds a new downloader on a clone of the service.
			LORDELIX.Opus.Nucleus.FileTransfer.Download downloader = new LORDELIX.Opus.Nucleus.FileTransfer.Download(_webService.Clone());

			Exception exception = null;
			// Three outcomes count as failure: an exception handed back through the ref parameter,
			// a null reply, or an error code other than Nothing. Each one shows a localized
			// message and disposes the downloader.
			_transferInfo = downloader.DownloadComponent(Core.UserIdentity.UserIdentity, _transferInfo, parameter, ref exception);
			if (exception != null)
			{
				Core._Trace.Error(exception.ToString());
				Core.ShowError(LanguageTexts.GetText("error_t"), exception.Message);
				downloader.Dispose();
				return false;
			}
			if (_transferInfo == null)
			{
				Core.ShowError(LanguageTexts.GetText("error_t"), LanguageTexts.GetText("err_downloadcomp"));
				downloader.Dispose();
				return false;
			}
			if (_transferInfo._Error != Errors.Codes.Nothing)
			{
				// The enum name of the error code is used as the key for the localized text.
				Core._Trace.Error(LanguageTexts.GetText(_transferInfo._Error.ToString()));
				Core.ShowError(LanguageTexts.GetText("error_t"), LanguageTexts.GetText(_transferInfo._Error.ToString()));
				downloader.Dispose();
				return false;
			}
			return true;
		}

		String CalculateSpeed(long bytesTransfered, long bytesTotal)
		{
			long ticks;
			double bytes;
			String unit;
			try
			{
				// ticks needed for measurement
				ticks = DateTime.Now.Ticks - _timeDownloadStart;

				// 100 = 1 Percent
				bytes = bytesTotal / 100.0 * ((double)bytesTransfered / bytesTotal * 100.0);
				unit = @"KB/s";
				// No rate is given during the first second. Null is returned instead, and the
				// callers' string interpolation renders it as nothing.
				if (ticks >= TimeSpan.FromSeconds(1).Ticks)
				{
					// calculate bytes per seconds
					bytes = bytes / DateTime.Now.Subtract(new DateTime(_timeDownloadStart)).TotalSeconds;

					// calculate current speed
					if (bytes < 1024)
					{
						unit = "Bytes/s";
					}
					else
					{
						bytes /= 1024;
						if (bytes >= 1024)
						{
							bytes /= 1024;
							unit = "MB/s";
						}
					}
					return $@" ~ {Math.Round(bytes, 2)} {unit}";
				}
			}
			catch
			{
			}
			// Also reached when the calculation throws, because the exception is swallowed.
			return null;
		}
	}
}
