/*
 * Wraps the generated SOAP client in Opus.OpusGeminum, giving one place to set its endpoint
 * address, request timeout and HTTP proxy. Field initializers create the client and set the
 * defaults before any constructor body runs. Each constructor then fills missing arguments from
 * those defaults and calls Initialize, and, where a proxy is given, one SetProxyInfo overload.
 * Initialize overwrites the Url the client read from application settings in its own constructor.
 * Callers reach the configured client through Service.
 */
namespace service {
    using System;
    using System.Net;
    using System.Web.Services.Protocols;

    public class OpusGeminum {
        private Opus.OpusGeminum _webService = new Opus.OpusGeminum();
        /// <summary>
        /// Default timeout in milliseconds: 300000 is five minutes. It is also the fallback for
        /// non-positive TimeOut values.
        /// </summary>
        private int _timeOut = 300000;
        private string _baseUrl = "http://opus.example/opus/OpusGeminum.asmx";
        public OpusGeminum() {
            Initialize(_baseUrl, _timeOut);
        }

        public OpusGeminum(Int32 timeout) {
            Initialize(_baseUrl, timeout);
        }
        public OpusGeminum(string url) {
            Initialize(url, this._timeOut);
        }

        public OpusGeminum(WebProxy proxy) {
            Initialize(_baseUrl, _timeOut);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(int timeout, WebProxy proxy) {
            Initialize(_baseUrl, timeout);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(string url, int timeout) {
            Initialize(url, timeout);
        }

        public OpusGeminum(string url, WebProxy proxy) {
            Initialize(url, _timeOut);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(string url, int timeout, WebProxy proxy) {
            Initialize(url, timeout);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(string url, string proxyAddress) {
            Initialize(url, _timeOut);
            SetProxyInfo(proxyAddress);
        }

        public OpusGeminum(string url, Int32 timeout, string proxyAddress) {
            Initialize(url, timeout);
            SetProxyInfo(proxyAddress);
        }

        public OpusGeminum(string url, string proxyAddress, string userName, string password) {
            Initialize(url, _timeOut);
            SetProxyInfo(proxyAddress, userName, password);
        }

        public OpusGeminum(string url, Int32 timeout, string proxyAddress, string userName, string password) {
            Initialize(url, timeout);
            SetProxyInfo(proxyAddress, userName, password);
        }

        public OpusGeminum(string url, string proxyAddress, string userName, string password, string domain) {
            Initialize(url, _timeOut);
            SetProxyInfo(proxyAddress, userName, password, domain);
        }

        public OpusGeminum(string url, Int32 timeout, string proxyAddress, string userName, string password, string domain) {
            Initialize(url, timeout);
            SetProxyInfo(proxyAddress, userName, password, domain);
        }

        /// <summary>
        /// Returns the fixed default address held in _baseUrl; a url passed to a constructor goes
        /// only to the client's Url.
        /// </summary>
        public string BaseUrl {
            get { return _baseUrl; }
        }

        public int TimeOut {
            get { return _timeOut; }
            // Non-positive values fall back to the default: 0 or -5 gives 300000, while 60000
            // stays 60000. The result is pushed to the client at once.
            set {
                if (value > 0) {
                    _timeOut = value;
                } else {
                    _timeOut = 300000;
                }
                _webService.Timeout = _timeOut;
            }
        }

        /// <summary>
        /// Replacing the client drops the Url, timeout and proxy set on the old one. The new client
        /// keeps whatever it was built with until Initialize, TimeOut or SetProxyInfo is used
        /// again.
        /// </summary>
        public Opus.OpusGeminum Service {
            get { return _webService; }
            set { _webService = value; }
        }

        public void Initialize(string url, int timeout) {
            _webService.Url = url;
            _webService.Timeout = timeout;
        }

        public void SetProxyInfo(WebProxy proxy) {
            _webService.Proxy = proxy;
        }

        public void SetProxyInfo(String proxyAddress) {
            // Credentials are set to null so the proxy is contacted without any credentials.
            _webService.Proxy = new WebProxy(proxyAddress);
            _webService.Proxy.Credentials = null;
        }

        public void SetProxyInfo(String proxyAddress, String userName, String password) {
            _webService.Proxy = new WebProxy(proxyAddress);
            _webService.Proxy.Credentials = new NetworkCredential(userName, password);
        }

        /// <summary>
        /// Same as the three-argument overload, but the credentials also carry the given domain.
        /// </summary>
        public void SetProxyInfo(String proxyAddress, String userName, String password, String domain) {
            _webService.Proxy = new WebProxy(proxyAddress);
            _webService.Proxy.Credentials = new NetworkCredential(userName, password, domain);
        }
    } //OpusGeminum
} //service
