namespace LORDELIX.RemoteObject {
    using System;

    public class ServerWatch : MarshalByRefObject {
        public static event OnGetRequestDelegate OnGetRequest;

        public string Request(string request) {
            // Not serialised, unlike CRemoteObject; returns null when no handler is registered.
            return OnGetRequest?.Invoke(request);
        }

        public delegate string OnGetRequestDelegate(string request);
    }
}
