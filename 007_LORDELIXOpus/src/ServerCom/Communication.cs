/*
 * Sends a ServerRequest to a web service and turns the reply back into a ServerRequest.
 * Response_Get does this synchronously; Response_Get_Async does it on a BackgroundWorker and
 * delivers the reply through the OnResponseGetAsync event. CreateWebServiceObject, or the
 * WebService setter, must run first, because both paths call methods on the _webService field
 * without a null check. Each call optionally packs the request with Convert_ToDhNi, stamps
 * checksums with SCS, serializes it, passes it through Hash.EncryptMessage and
 * Nucleus.Coding.Request.Make, then reverses those steps on the reply. Most failures set the
 * shared LastError field and yield null instead of a reply.
 */
using System;
using System.ComponentModel;
using System.Net;
using LORDELIX.Cypher;

namespace LORDELIX.Opus.ServerCom
{
    using Hash = LORDELIX.Cypher.Hash;
    public class Communication
    {
        /// <summary>
        /// Handler signature for OnResponseGetAsync; it receives the decoded reply, or null when
        /// the call failed at any handled stage.
        /// </summary>
        public delegate void Delegate_OnResponseGet_Async(Server_Requests.ServerRequest sRequest);

        #region Private Member-Attributes

        private readonly string _userIdentity;
        /// <summary>
        /// Null until CreateWebServiceObject or the WebService setter assigns it.
        /// </summary>
        private Nucleus.WebService.Service _webService;

        #endregion

        #region Constructors

        public Communication(string userIdentity)
        {
            _userIdentity = userIdentity;
        }

        /// <summary>
        /// When useDhNi is true, every request sent by Response_Get or the worker is forced to
        /// UseDhNi, whatever flag the request itself carries.
        /// </summary>
        public Communication(string userIdentity, bool useDhNi)
        {
            _userIdentity = userIdentity;
            _useDhNi = useDhNi;
        }

        #endregion

        #region Public Methodes

        #region Get / Set

        public string UserIdentity
        {
            get { return _userIdentity; }
        }

        public Nucleus.WebService.Service WebService
        {
            get { return _webService; }
            set { _webService = value; }
        }

        private bool _useDhNi = false;
        public bool UseDhNi { get { return _useDhNi; } set { _useDhNi = value; } }
        #endregion

        /// <summary>
        /// Replaces any existing service object, applies the proxy, then initializes it. On a false
        /// result, the first entry of the service's Errors list, if there is one, is copied to
        /// LastError. Any exception becomes LastError and the method returns false.
        /// </summary>
        public bool CreateWebServiceObject(string service_Url, string service_Name, WebProxy proxy)
        {
            bool retValue;

            try
            {
                _webService = new Nucleus.WebService.Service();
                _webService.SetProxyInfo(proxy);
                retValue = _webService.Initialize(service_Url, service_Name);
                if (!retValue && _webService.Errors.Count > 0)
                    LastError = _webService.Errors[0];
            }
            catch (Exception exp)
            {
                LastError = exp.Message;
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Written by every failure path, including the worker thread, without locking, so it holds
        /// only the most recent failure text.
        /// </summary>
        public string LastError;

        public Server_Requests.ServerRequest CreateServerRequest()
        {
            return CreateServerRequest(_useDhNi);
        }

        /// <summary>
        /// The UseDhNi flag decides whether Convert_ToDhNi later packs the whole request into one
        /// zipped RequestObject before sending.
        /// </summary>
        public Server_Requests.ServerRequest CreateServerRequest(bool useDhNi)
        {
            var retValue = new Server_Requests.ServerRequest()
                {
                    UseDhNi = useDhNi
                };

            return retValue;
        }

        #region Response

        /// <summary>
        /// An empty retryCall keeps retry true; otherwise its first element chooses between
        /// CallService, which retries and has its exceptions caught, and CallServiceWithoutRetries.
        /// Example: the two-argument overload passes false, so it sends without retries, while
        /// calling this overload with no extra argument retries.
        /// </summary>
        public Server_Requests.ServerRequest Response_Get(Server_Requests.ServerRequest sRequest, bool showError,
                                                          params bool[] retryCall)
        {
            bool retry = true;

            // The instance flag can only turn the request's flag on; a request already marked
            // UseDhNi is converted even when the instance flag is false.
            if (_useDhNi)
                sRequest.UseDhNi = true;

            // Conversion runs before SCS. In the packed case the checksum covers the single new
            // RequestObject whose SQL is the base64 zip, and the objects inside the zip keep
            // whatever Control values they already had.
            sRequest = sRequest.Convert_ToDhNi();
            sRequest.SCS();

            string[] args = new string[1];

            args[0] = sRequest.Serialize();
            // The XML is transformed with the request key string; the reply is reversed with the
            // response key string once parameter 1 has been extracted.
            args[0] = Hash.EncryptMessage(args[0], "REQUEST_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512);

            if (retryCall.Length > 0)
                retry = retryCall[0];

            // Combines the user identity, the Universal main type, the Get sub type and the single
            // argument into the string the service's Request method receives.
            string request = Nucleus.Coding.Request.Make(_userIdentity, Nucleus.Core.Request.MainType.Universal.ToString(), Nucleus.Core.Request.Type.Get.ToString(), args);

            string result;
            if (retry)
            {
                try
                {
                    // ToString is called on the return value directly, so a null return throws
                    // here, and the catch turns that into LastError and a null result.
                    result = _webService.CallService(Nucleus.WebService.ServiceMethods.Request, request).ToString();
                }
                catch (Exception exp)
                {
                    LastError = exp.Message;
                    result = null;
                }
            }
            else
            {
                // A null return stays null through the null-conditional operator; exceptions from
                // this call are not caught here.
                result = _webService.CallServiceWithoutRetries(Nucleus.WebService.ServiceMethods.Request, request)?.ToString();
            }

            // A missing reply is always reported as the ConnectingToPipe code, which overwrites
            // any exception message stored just above.
            if (result == null)
            {
                LastError = Nucleus.Core.Error.Codes.ConnectingToPipe.ToString();
                if (showError)
                    Nucleus.Core.Show_Error(Nucleus.Core.Error.Codes.ConnectingToPipe.ToString(), "Error");
                return null;
            }

            // Decompression comes first, so IsError and Get_Parameter both work on the
            // decompressed text.
            result = Nucleus.Coding.Compress.DeCompressData(result);

            if (Nucleus.Coding.Response.IsError(result))
            {
                LastError = Nucleus.Coding.Response.Get_Error(result).Message;
                if (showError)
                    Nucleus.Core.Show_Error(Nucleus.Coding.Response.Get_Error(result).Message, "Error");
                return null;
            }

            try
            {
                // Failures in extraction, decryption, deserialization or Convert_FromDhNi all land
                // in the catch below.
                string xml = Nucleus.Coding.Response.Get_Parameter(result, 1);
                xml = Hash.DecryptMessage(xml, "RESPONSE_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512);

                Server_Requests.ServerRequest sr = (Server_Requests.ServerRequest)Server_Requests.BaseClass._Deserialze(typeof(Server_Requests.ServerRequest), xml);
                // Convert_FromDhNi returns null when the zip holds no entry, so the caller can
                // receive null here without LastError changing.
                sr = sr.Convert_FromDhNi();
                return sr;
            }
            catch (Exception exp)
            {
                LastError = exp.Message;
                return null;
            }
        }

        /// <summary>
        /// Passes false for retryCall, so this overload never retries.
        /// </summary>
        public Server_Requests.ServerRequest Response_Get(Server_Requests.ServerRequest sRequest, bool showError)
        {
            return Response_Get(sRequest, showError, false);
        }

        /// <summary>
        /// Shows no error dialog and does not retry.
        /// </summary>
        public Server_Requests.ServerRequest Response_Get(Server_Requests.ServerRequest sRequest)
        {
            return Response_Get(sRequest, false, false);
        }

        /// <summary>
        /// Runs the same pipeline as Response_Get on a new BackgroundWorker; the outcome arrives
        /// only through OnResponseGetAsync. Unlike the synchronous method, an omitted retryCall
        /// means false here. The retry flag is captured now, while the UseDhNi property is read
        /// only when the worker runs.
        /// </summary>
        public void Response_Get_Async(Server_Requests.ServerRequest sRequest, bool showError, params bool[] retryCall)
        {
            var bw_getRequest = new BackgroundWorker();
            bw_getRequest.RunWorkerCompleted += bwGetRequest_RunWorkerCompleted;
            bw_getRequest.DoWork += bwGetRequest_DoWork;
            var args = false;
            if (retryCall.Length > 0)
                args = retryCall[0];
            bw_getRequest.RunWorkerAsync(new AsyncCallObject(sRequest, showError, args));
        }

        public void Response_Get_Async(Server_Requests.ServerRequest sRequest)
        {
            Response_Get_Async(sRequest, false, false);
        }

        /// <summary>
        /// Worker-thread copy of the Response_Get pipeline. Instead of returning, it stores the
        /// reply or null in asyncObj.ServerRequest and sets e.Result to asyncObj on each handled
        /// outcome. An exception thrown outside the try blocks reaches the completion handler as
        /// e.Error instead.
        /// </summary>
        private void bwGetRequest_DoWork(object sender, DoWorkEventArgs e)
        {
            var asyncObj = (AsyncCallObject)e.Argument;

            if (UseDhNi)
                asyncObj.ServerRequest.UseDhNi = true;

            asyncObj.ServerRequest = asyncObj.ServerRequest.Convert_ToDhNi();
            asyncObj.ServerRequest.SCS();

            string[] args = new string[1];
            args[0] = asyncObj.ServerRequest.Serialize();
            args[0] = Hash.EncryptMessage(args[0], "REQUEST_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512);

            string request = Nucleus.Coding.Request.Make(_userIdentity, Nucleus.Core.Request.MainType.Universal.ToString(), Nucleus.Core.Request.Type.Get.ToString(), args);

            string result;
            if (asyncObj.RetryCall)
            {
                try
                {
                    result = _webService.CallService(Nucleus.WebService.ServiceMethods.Request, request).ToString();
                }
                catch (Exception exp)
                {
                    LastError = exp.Message;
                    result = null;
                }
            }
            else
            {
                result = _webService.CallServiceWithoutRetries(Nucleus.WebService.ServiceMethods.Request, request)?.ToString();
            }

            if (result == null)
            {
                LastError = Nucleus.Core.Error.Codes.ConnectingToPipe.ToString();
                if (asyncObj.ShowError)
                    Nucleus.Core.Show_Error(Nucleus.Core.Error.Codes.ConnectingToPipe.ToString(), "Error");
                // The ServerRequest slot doubles as the result; setting it to null tells the
                // completion handler that the call failed.
                asyncObj.ServerRequest = null;
                e.Result = asyncObj;
                return;
            }

            result = Nucleus.Coding.Compress.DeCompressData(result);

            if (Nucleus.Coding.Response.IsError(result))
            {
                LastError = Nucleus.Coding.Response.Get_Error(result).Message;
                if (asyncObj.ShowError)
                    Nucleus.Core.Show_Error(Nucleus.Coding.Response.Get_Error(result).Message, "Error");
                asyncObj.ServerRequest = null;
                e.Result = asyncObj;
                return;
            }

            try
            {
                string xml = Nucleus.Coding.Response.Get_Parameter(result, 1);
                xml = Hash.DecryptMessage(xml, "RESPONSE_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512);

                Server_Requests.ServerRequest sr = (Server_Requests.ServerRequest)Server_Requests.BaseClass._Deserialze(typeof(Server_Requests.ServerRequest), xml);
                asyncObj.ServerRequest = sr.Convert_FromDhNi();
            }
            catch (Exception exp)
            {
                LastError = exp.Message;
                asyncObj.ServerRequest = null;
            }

            e.Result = asyncObj;
        }

        /// <summary>
        /// An exception thrown in DoWork is copied to LastError and, like a missing result,
        /// delivered to subscribers as null. With no subscribers the reply is dropped.
        /// </summary>
        private void bwGetRequest_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                LastError = e.Error.Message;

            if (OnResponseGetAsync != null)
            {
                // e.Error is tested first because reading e.Result after a worker exception
                // throws.
                if (e.Error != null || e.Result == null)
                {
                    OnResponseGetAsync(null);
                }
                else
                {
                    OnResponseGetAsync(((AsyncCallObject)e.Result).ServerRequest);
                }
            }
        }

        public event Delegate_OnResponseGet_Async OnResponseGetAsync;

        /// <summary>
        /// Carries the request and both flags into the worker and brings the reply back in the same
        /// ServerRequest property. Dispose disposes whichever request is in the slot at that
        /// moment, which after the worker has run is the reply or null.
        /// </summary>
        internal class AsyncCallObject : IDisposable
        {
            private Server_Requests.ServerRequest _serverRequest;
            private readonly bool _showError;
            private readonly bool _retryCall;

            private AsyncCallObject()
            {
                _serverRequest = null;
            }

            internal AsyncCallObject(Server_Requests.ServerRequest serverRequest, bool showError, bool retryCall)
            {
                _serverRequest = serverRequest;
                _showError = showError;
                _retryCall = retryCall;
            }

            internal Server_Requests.ServerRequest ServerRequest
            {
                get { return _serverRequest; }
                set { _serverRequest = value; }
            }

            internal bool ShowError
            {
                get { return _showError; }
            }

            internal bool RetryCall
            {
                get { return _retryCall; }
            }

            public void Dispose()
            {
                if (_serverRequest != null)
                    _serverRequest.Dispose();

                _serverRequest = null;
            }
        }
        #endregion

        #endregion
    }
}
