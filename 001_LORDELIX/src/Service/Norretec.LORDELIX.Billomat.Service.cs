/*
 * Wraps one client object, points it at a service address with a request timeout and, if asked,
 * routes it through a proxy. Every constructor calls Initialize first and then, where proxy
 * arguments are given, one SetProxyInfo overload, so the proxy is set on the client after its
 * address and timeout. Callers then reach the configured client through Service.
 */
namespace LORDELIX.Service
{
    using System.Net;

    public class OpusGeminum
    {
        /// <summary>
        /// Created by the field initializer before any constructor body runs, so Initialize and
        /// SetProxyInfo have an instance to configure unless Service is later set to null.
        /// </summary>
        private service.Opus.OpusGeminum _webService = new service.Opus.OpusGeminum();

        /// <summary>
        /// Holds only the default; constructors that take a timeout pass it straight to the client
        /// without updating this field, so TimeOut then still reads 300000.
        /// </summary>
        private int _timeOut = 300000;

        /// <summary>
        /// BaseUrl returns this field even when a constructor was given another url, because
        /// Initialize writes that url only to the client.
        /// </summary>
        private string _baseUrl = "http://opus-host.example/opus/OpusGeminum.asmx";

        public OpusGeminum()
        {
            Initialize(_baseUrl, _timeOut);
        }

        public OpusGeminum(int timeout)
        {
            Initialize(_baseUrl, timeout);
        }

        public OpusGeminum(string url)
        {
            Initialize(url, _timeOut);
        }

        public OpusGeminum(WebProxy proxy)
        {
            Initialize(_baseUrl, _timeOut);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(int timeout, WebProxy proxy)
        {
            Initialize(_baseUrl, timeout);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(string url, int timeout)
        {
            Initialize(url, timeout);
        }

        public OpusGeminum(string url, WebProxy proxy)
        {
            Initialize(url, _timeOut);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(string url, int timeout, WebProxy proxy)
        {
            Initialize(url, timeout);
            SetProxyInfo(proxy);
        }

        public OpusGeminum(string url, string proxyAddress)
        {
            Initialize(url, _timeOut);
            SetProxyInfo(proxyAddress);
        }

        public OpusGeminum(string url, int timeout, string proxyAddress)
        {
            Initialize(url, timeout);
            SetProxyInfo(proxyAddress);
        }

        public OpusGeminum(string url, string proxyAddress, string userName, string password)
        {
            Initialize(url, _timeOut);
            SetProxyInfo(proxyAddress, userName, password);
        }

        public OpusGeminum(string url, int timeout, string proxyAddress, string userName, string password)
        {
            Initialize(url, timeout);
            SetProxyInfo(proxyAddress, userName, password);
        }

        public OpusGeminum(string url, string proxyAddress, string userName, string password, string domain)
        {
            Initialize(url, _timeOut);
            SetProxyInfo(proxyAddress, userName, password, domain);
        }

        public OpusGeminum(string url, int timeout, string proxyAddress, string userName, string password, string domain)
        {
            Initialize(url, timeout);
            SetProxyInfo(proxyAddress, userName, password, domain);
        }

        public string BaseUrl
        {
            get
            {
                return _baseUrl;
            }
        }

        public int TimeOut
        {
            get
            {
                return _timeOut;
            }
            set
            {
                // Non-positive values fall back to the default, e.g. 0 or -5 become 300000, and
                // the result is copied to the client so the field and the client agree.
                _timeOut = (value > 0) ? value : 300000;
                _webService.Timeout = _timeOut;
            }
        }

        public service.Opus.OpusGeminum Service
        {
            get
            {
                return _webService;
            }
            set
            {
                // Replacing the client drops the url, timeout and proxy set on the previous
                // instance; call Initialize and SetProxyInfo again on the new one as needed.
                _webService = value;
            }
        }

        public void Initialize(string url, int timeout)
        {
            _webService.Url = url;
            // Unlike the TimeOut setter, nothing is checked here, so a non-positive timeout
            // reaches the client unchanged.
            _webService.Timeout = timeout;
        }

        public void SetProxyInfo(System.Net.WebProxy proxy)
        {
            _webService.Proxy = proxy;
        }

        public void SetProxyInfo(string proxyAddress)
        {
            _webService.Proxy = new System.Net.WebProxy(proxyAddress);
            // Credentials are cleared, so this proxy is used without authentication.
            _webService.Proxy.Credentials = null;
        }

        public void SetProxyInfo(string proxyAddress, string userName, string password)
        {
            _webService.Proxy = new System.Net.WebProxy(proxyAddress);
            _webService.Proxy.Credentials = new System.Net.NetworkCredential(userName, password);
        }

        public void SetProxyInfo(string proxyAddress, string userName, string password, string domain)
        {
            _webService.Proxy = new System.Net.WebProxy(proxyAddress);
            // Same as the three-argument overload, except that the credential also carries a
            // domain.
            _webService.Proxy.Credentials = new System.Net.NetworkCredential(userName, password, domain);
        }
    }
}
