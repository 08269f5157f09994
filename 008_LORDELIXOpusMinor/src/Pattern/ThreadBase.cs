using System;
using System.Threading;
using System.Windows.Forms;

namespace LORDELIX.Opus.Minor.Pattern
{
	/// <summary>
	/// Basisklasse für einen Thread.
	/// </summary>
	public class ThreadBase
	{
		#region Var.

		private Thread _thread = null;

		#endregion

		#region Public Properties.

		/// <summary>
		/// Gibt oder setzt eine Bezeichnung für den Thread.
		/// </summary>
		public string _Identifier { get { return _identifier; } set { _identifier = value; } }
		private string _identifier;

		/// <summary>
		/// Setzt, ob der Thread ein Background-Thread ist.
		/// </summary>
		public bool _IsBackgroundThread { set { _background = value; } }
		private bool _background = false;

		/// <summary>
		/// Gibt die Möglichkeit auszuführende Methoden im Thread abzubrechen.
		/// </summary>
		public bool _CancelAction { get { return _cancel; } set { _cancel = value; } }
		private bool _cancel = false;

		/// <summary>
		/// Gibt den aktuellen Zustand des Threads zurück.
		/// </summary>
		public ThreadState _ThreadState 
		{ 
			get 
			{
				if (_thread == null)
				{
					// A missing thread is reported as Aborted, both before Start and after Stop
					// has cleared it.
					return ThreadState.Aborted;
				}
				else
				{
					return _thread.ThreadState; 
				}
			} 
		}

		/// <summary>
		/// Schlafzeit des Threads in Millisekunden.
		/// </summary>
		public int _SleepTime { get { return _sleeptime; } set { _sleeptime = value; } }
		private int _sleeptime = 500;
	

		#endregion

		#region Public Function.

		/// <summary>
		/// Startet den Thread.
		/// </summary>
		public virtual void Start()
		{
			// Every Start creates a fresh thread and resets the cancel flag, so a stopped worker
			// can be started again.
			this._thread = new Thread(new ThreadStart(StartThread));
			this._cancel = false;
			this._thread.IsBackground = _background;
			this._thread.Start();
		}

		/// <summary>
		/// Stoppt sofort!!! den Thread.
		/// </summary>
		public virtual void Stop()
		{
			// The flag is set first, so the loop ends at its next check even if the interrupt or
			// abort fails.
			_cancel = true;
			try
			{
				try
				{
					if (_thread != null)
					{
						_thread.Interrupt();
						_thread.Abort();
					}
				}
				catch
				{
				}
				finally
				{
					// The reference is dropped whether or not the abort succeeded; afterwards
					// _ThreadState reports Aborted.
					_thread = null;
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception ex)
			{
				if (_thread != null && (_thread.ThreadState & ~ThreadState.Background) == ThreadState.Running)
				{
					Core.TraceObject.Error(ex.ToString());
					if (Core.DebugMode == true)
					{
						Core.ShowToolTip((int)ToolTipIcon.Error, "[" + _identifier + "] Exception", ex.Message);
					}
				}
			}
			finally
			{
				_thread = null;
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
		}

		#endregion


		#region Private Function.

		private void StartThread()
		{
			try
			{
				// One pass runs DoAction and then sleeps _SleepTime milliseconds (500 by default);
				// with 500 ms the action repeats about twice a second plus its own run time.
				while (!_cancel)
				{
					// This loop checks the state of the thread it runs on, which reads Running
					// (plus Background for a background thread) while it executes.
					if ((this._thread != null) && ((this._thread.ThreadState & ~ThreadState.Background) == ThreadState.Running))
					{
						DoAction();
						System.Threading.Thread.Sleep(_sleeptime);
					}
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception ex)
			{
				if (_thread != null && (_thread.ThreadState & ~ThreadState.Background) == ThreadState.Running)
				{
					Core.TraceObject.Error(ex.ToString());
					if (Core.DebugMode == true)
					{
						Core.ShowToolTip((int)ToolTipIcon.Error, "[" + _identifier + "] Exception", ex.Message);
					}
				}
			}
			finally
			{
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
		}

		/// <summary>
		/// Returns true only when the thread is running and no cancel is pending; overrides can
		/// call the base first and stop on false.
		/// </summary>
		protected virtual bool DoAction()
		{
			if ((_thread == null) || ((_thread.ThreadState & ~ThreadState.Background) != ThreadState.Running))
			{
				this._thread = null;
				GC.WaitForPendingFinalizers();
				GC.Collect();
				return false;
			}

			if (_cancel)
			{
				if (_thread != null)
				{
					try
					{
						if ((_thread.ThreadState & ~ThreadState.Background) == ThreadState.Running)
						{
							try
							{
								_thread.Interrupt();
								_thread.Abort();
							}
							catch
							{
							}
							finally
							{
								_thread = null;
							}
							return false;
						}
					}
					catch (ThreadAbortException)
					{
					}
					catch (Exception ex)
					{
						if (_thread != null && (_thread.ThreadState & ~ThreadState.Background) == ThreadState.Running)
						{
							Core.TraceObject.Error(ex.ToString());
							if (Core.DebugMode == true)
							{
								Core.ShowToolTip((int)ToolTipIcon.Error, "[" + _identifier + "] Exception", ex.Message);
							}
						}
					}
					finally
					{
						_thread = null;
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Disposed dieses Objekt und erzwingt die Grabage Collection.
		/// </summary>
		public void Dispose()
		{
			this._cancel = true;
			this._thread = null;
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		#endregion
	}
}
