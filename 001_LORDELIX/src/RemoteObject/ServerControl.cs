namespace LORDELIX.RemoteObject {
    using System;

    public class ServerControl : MarshalByRefObject {
        public static event OnGetRequestDelegate OnGetRequest;

        public string Request(string request) {
            // Handlers are static, shared by all instances; null when none registered.
            return OnGetRequest?.Invoke(request);
        }

        public delegate string OnGetRequestDelegate(string request);
    }
}
