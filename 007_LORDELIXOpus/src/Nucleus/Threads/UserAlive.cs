/*
 * Runs a background loop that raises OnAction and then sleeps for a fixed interval, repeating
 * until cancellation is requested. Start attaches the DoWork handler and launches the
 * BackgroundWorker. Stop requests cancellation and releases the worker reference. An exception
 * thrown by a subscriber is caught on each pass and reported through the optional Trace object, so
 * the loop keeps running.
 */
using System;

namespace LORDELIX.Opus.Nucleus.Threads
{
	public class UserAlive
	{
        public delegate void DoAction();
        public event DoAction OnAction;

		private Trace _traceObject = null;
		private bool _fStarted = false;

        System.ComponentModel.BackgroundWorker tUserAlive = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Interval in milliseconds. The Start trace divides it by 1000 with integer division, so
        /// 10000 logs as 10 seconds and any value under 1000 logs as 0.
        /// </summary>
        int _sleepTime = 10000;
        string _identifier = "bwUserAlive";

		public UserAlive()
		{
		}
		public UserAlive(int sleepTime, string identifier, Trace traceObject)
		{
			this._sleepTime = sleepTime;
			this._identifier = identifier;
			this._traceObject = traceObject;
		}

		public bool ThreadStarted
		{
			get
			{
				return this._fStarted;
			}
		}

		public void Start()
        {
            this.tUserAlive.WorkerSupportsCancellation = true;
            this.tUserAlive.DoWork += new System.ComponentModel.DoWorkEventHandler(tUserAlive_DoWork);
            this.tUserAlive.RunWorkerAsync();

			if (this._traceObject != null)
				this._traceObject.Information("Thread " + _identifier + " started. SleepTime=" + Convert.ToString(this._sleepTime / 1000) + " seconds");
			this._fStarted = true;
		}

		public void Stop()
		{
			if (this._traceObject != null)
				this._traceObject.Information("Thread " + _identifier + " stopped.");
			this.tUserAlive.CancelAsync();
			this.tUserAlive = null;
			this._fStarted = false;
		}

        private void tUserAlive_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // The action runs before the first sleep, so subscribers fire as soon as the
                // worker starts. Cancellation is checked only after a full sleep, so a Stop can
                // take up to _sleepTime to end the loop.
                do
                {
                    if (this.OnAction != null)
                    {
                        try
                        {
                            // This inner catch lets one failing handler be logged without leaving
                            // the do-while loop.
                            this.OnAction();
                        }
                        catch (Exception ex)
                        {
                            if (this._traceObject != null)
                                this._traceObject.Information("Thread " + _identifier + " action failed: " + ex.Message);
                        }
                    }

                    System.Threading.Thread.Sleep(_sleepTime);
                }
                while (this.tUserAlive.CancellationPending == false);
            }
            catch { }
        }
	}
}
