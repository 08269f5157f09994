/*
 * Remoting endpoint that hands each string request to the handlers subscribed to a static event
 * and returns their reply. Calls to Request run one at a time under a mutex.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LORDELIX.Opus.ComLib.Pipe
{
	public class ComObject : MarshalByRefObject
	{
		private static OnGetRequestDelegate _onGetRequest;
		public delegate String OnGetRequestDelegate(String request);
		public static event OnGetRequestDelegate OnGetRequest
		{
			add
			{
				OnGetRequestDelegate onGetRequest;
				OnGetRequestDelegate value2;
				// The delegate is swapped with compare-exchange and retried whenever another
				// thread changed it in between, so concurrent subscriptions are not lost.
				do
				{
					onGetRequest = _onGetRequest;
					value2 = (OnGetRequestDelegate)Delegate.Combine(onGetRequest, value);
				}while (onGetRequest != Interlocked.CompareExchange<OnGetRequestDelegate>(ref _onGetRequest, value2, onGetRequest));
			}
			remove
			{
				OnGetRequestDelegate onGetRequest;
				OnGetRequestDelegate value2;
				do
				{
					onGetRequest = _onGetRequest;
					value2 = (OnGetRequestDelegate)Delegate.Remove(onGetRequest, value);
				}while (onGetRequest != Interlocked.CompareExchange<OnGetRequestDelegate>(ref _onGetRequest, value2, onGetRequest));
			}
		}

		private System.Threading.Mutex mutex = new Mutex();

		public ComObject()
		{

		}
		public String Request(String request)
		{
			mutex.WaitOne();
			String result = null;
			try
			{
				if (_onGetRequest != null)
				{
					// With several handlers, every one runs but only the last one's return value
					// is kept. With none, null is returned.
					result = _onGetRequest(request);
				}
			}
			finally
			{
				mutex.ReleaseMutex();
			}
			return result;
		}
	}
}
