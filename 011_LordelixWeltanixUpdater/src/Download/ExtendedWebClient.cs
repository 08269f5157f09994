/*
 * A WebClient that cancels an asynchronous download when the received byte count stops changing
 * for longer than Timeout milliseconds. GetWebRequest applies the timeout to each request and
 * starts a timer. On every tick the timer compares the time since the last progress change with
 * the timeout, and completing the download stops it.
 */
using System;
using System.Net;
using System.Timers;
using LORDELIX.Weltanix.UpdaterLib.Kernel;

namespace Lordelix.Weltanix.Updater.Download
{
    /// <summary>
    /// WebClient with timeout only during read operation implemented
    /// </summary>
    public class ExtendedWebClient : WebClient
	{
		System.Timers.Timer m_Timer;
		int timeout;
		private DateTime m_lastProgressChanged;
		private long m_lastProgress;

        /// <summary>
        /// Gets or sets the read write timeout.
        /// </summary>
        /// <value>The read write timeout.</value>
		public int Timeout
		{
			get
			{
				return timeout;
			}
			set
			{
				timeout = value;

				// If the timer is running when the value changes, it is restarted so the new
				// interval counts from now.
				m_Timer.Interval = timeout;
				if (m_Timer.Enabled)
				{
					m_Timer.Stop ();
					m_Timer.Enabled = false;
					m_Timer.Enabled = true;
					m_Timer.Start ();					
				}
			}
		}

		public ExtendedWebClient()
		{
			// The default of 100000 ms is 100 seconds, used both as the timer interval and as the
			// request timeout.
			timeout = 100000;
			m_Timer = new System.Timers.Timer(timeout);
			m_Timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
		}

		void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// m_lastProgressChanged starts at DateTime's default value, so a tick that comes
			// before any progress event cancels the download.
			if (timeout < DateTime.Now.Subtract(m_lastProgressChanged).TotalMilliseconds)
			{
				m_Timer.Enabled = false;
				m_Timer.Stop();
				var zMessage = "Timner elapsed after " + timeout + ". Will cancel the download";
				Core._Trace.Information(zMessage);
				CancelAsync();
			}
		}
		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest request = base.GetWebRequest(address);
			request.Timeout = timeout;
			m_Timer.Enabled = true;
			m_Timer.Start();
			return request;
		}
		protected override void OnDownloadProgressChanged(System.Net.DownloadProgressChangedEventArgs e)
		{
			base.OnDownloadProgressChanged(e);
			// Every change in the bytes received counts as progress and resets the stall clock.
			if (m_lastProgress != e.BytesReceived)
			{
				m_lastProgressChanged = DateTime.Now;
				m_lastProgress = e.BytesReceived;
			}
		}

		protected override void OnDownloadFileCompleted(System.ComponentModel.AsyncCompletedEventArgs e)
		{
			m_lastProgressChanged = DateTime.Now;
			m_lastProgress = 100;
			m_Timer.Enabled = false;
			m_Timer.Stop();
			base.OnDownloadFileCompleted(e);
		}
	}
}
