namespace LORDELIX.RemoteObject {
    using System;
    using System.Threading;

    public class CRemoteObject : MarshalByRefObject {
        public static event OnGetRequestDelegate OnGetRequest;

        public static event OnGetRequestDelegate_Simple OnGetRequest_Simple;

        /// <summary>
        /// Shared by both overloads, so calls on this instance run one at a time.
        /// </summary>
        private readonly Mutex mutex = new Mutex();

        public string Request(int processId, string request) {
            mutex.WaitOne();

            // Null when no handler is registered; with several, only the last handler's answer
            // returns.
            string result;
            try {
                result = OnGetRequest?.Invoke(processId, request);
            } finally {
                mutex.ReleaseMutex();
            }

            return result;
        }

        public string Request(string request) {
            mutex.WaitOne();

            string result;
            try {
                result = OnGetRequest_Simple?.Invoke(request);
            } finally {
                mutex.ReleaseMutex();
            }

            return result;
        }

        public delegate string OnGetRequestDelegate(int processId, string request);
        public delegate string OnGetRequestDelegate_Simple(string request);
    }
}
