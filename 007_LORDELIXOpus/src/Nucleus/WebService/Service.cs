/*
 * Wraps a generated web-service client so that callers can invoke its operations by name: with
 * retries, with a single attempt, or on a background worker. Callers set the URL with Initialize
 * and may set a proxy or cookie container. They then call CallService or
 * CallServiceWithoutRetries, and both of these route through CallServiceMethod, which matches the
 * name against ServiceMethods and forwards the parameters. The typed overloads first pack a user
 * ID, request types and parameters into one request string, then decode the reply through
 * Coding.Response. The _Async methods run the same calls on a BackgroundWorker and deliver the
 * result through OnCallServiceResponse, all sharing one client instance and its proxy settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Permissions;
using LORDELIX.Opus.Nucleus.OpusGeminum;
using System.ComponentModel;
using System.Threading;
using System.Net;

namespace LORDELIX.Opus.Nucleus.WebService
{
    /// <summary>
    /// List of error strings exposed through Service.Errors; it adds no members to
    /// List&lt;string&gt;.
    /// </summary>
    public sealed class ErrorList : System.Collections.Generic.List<string>
    {
    }
    /// <summary>
    /// Owns the client in _webService: Dispose releases it, and Clone shares it rather than copying
    /// it.
    /// </summary>
    public sealed class Service : IDisposable
    {
        /// <summary>
        /// Signature for OnCallServiceResponse handlers. response is the raw object for CallType 1
        /// and 3, the decoded string for 2 and 4, or null when the background work failed.
        /// </summary>
        public delegate void Delegate_OnCallService_Async(object response);
        /// <summary>
        /// Backing field for OnCallServiceResponse; null while nobody is subscribed.
        /// </summary>
        private Delegate_OnCallService_Async responseHandler;
        public event Delegate_OnCallService_Async OnCallServiceResponse
        {
            // Adds a handler without a lock. It combines the handler into a new delegate and swaps
            // that in only if the field still holds the delegate that was read. If another thread
            // changed the field in between, CompareExchange returns the newer value and the loop
            // retries with it, so no concurrent subscription is lost.
            add
            {
                Delegate_OnCallService_Async previous;
                Delegate_OnCallService_Async current = this.responseHandler;
                do
                {
                    previous = current;
                    Delegate_OnCallService_Async combined = (Delegate_OnCallService_Async)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<Delegate_OnCallService_Async>(ref this.responseHandler, combined, previous);
                }
                while (current != previous);
            }
            // Mirror of add: Delegate.Remove builds the reduced list, and the same
            // compare-and-swap loop retries until no other thread changed the field in between.
            remove
            {
                Delegate_OnCallService_Async previous;
                Delegate_OnCallService_Async current = this.responseHandler;
                do
                {
                    previous = current;
                    Delegate_OnCallService_Async reduced = (Delegate_OnCallService_Async)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<Delegate_OnCallService_Async>(ref this.responseHandler, reduced, previous);
                }
                while (current != previous);
            }
        }
        /// <summary>
        /// Returns the same list instance on every call, so all callers share it; after Dispose it
        /// returns null.
        /// </summary>
        public ErrorList Errors
        {
            get
            {
                return this.errors;
            }
        }
        /// <summary>
        /// The single client used by every call; its Url, Proxy, Timeout and cookies are all set
        /// through this class.
        /// </summary>
        private service.Opus.OpusGeminum _webService = new service.Opus.OpusGeminum();
        private ErrorList errors = new ErrorList();
        private WebProxy webProxy = null;
        /// <summary>
        /// Timeout recorded by the constructors; the default 180000 ms is three minutes.
        /// </summary>
        private int _timeoutspan = 180000;
        private string _webUrl;
        public Service()
        {
        }
        /// <summary>
        /// The value goes to the client's Timeout unchanged, and a request that runs past it
        /// throws, which CallService counts as a failed attempt.
        /// </summary>
        public Service(int timeoutSpan)
        {
            this._webService.Timeout = timeoutSpan;
            this._timeoutspan = timeoutSpan;
        }
        public Service(WebProxy proxy, int timeoutSpan)
        {
            this._webService.Proxy = proxy;
            this._webService.Timeout = timeoutSpan;
            this.webProxy = proxy;
            this._timeoutspan = timeoutSpan;
        }
        /// <summary>
        /// A null address clears the proxy; otherwise the proxy is built to bypass local addresses
        /// (the true argument).
        /// </summary>
        public void SetProxyInfo(string proxyadress)
        {
            if (proxyadress == null)
            {
                this.webProxy = null;
            }
            else
            {
                this.webProxy = new WebProxy(proxyadress, true);
            }
            this._webService.Proxy = this.webProxy;
        }
        /// <summary>
        /// Only proxyadress and user are checked for null; pwd is passed to NetworkCredential as
        /// given.
        /// </summary>
        public void SetProxyInfo(string proxyadress, string user, string pwd)
        {
            if (proxyadress == null || user == null)
            {
                this.webProxy = null;
            }
            else
            {
                this.webProxy = new WebProxy(proxyadress, true);
                this.webProxy.Credentials = new NetworkCredential(user, pwd);
            }
            this._webService.Proxy = this.webProxy;
        }
        /// <summary>
        /// A null domain clears the proxy completely rather than falling back to credentials
        /// without a domain.
        /// </summary>
        public void SetProxyInfo(string proxyadress, string user, string pwd, string domain)
        {
            if (proxyadress == null || user == null || domain == null)
            {
                this.webProxy = null;
            }
            else
            {
                this.webProxy = new WebProxy(proxyadress, true);
                this.webProxy.Credentials = new NetworkCredential(user, pwd, domain);
            }
            this._webService.Proxy = this.webProxy;
        }
        /// <summary>
        /// Stores the given proxy as is; passing null clears it.
        /// </summary>
        public void SetProxyInfo(WebProxy Proxy)
        {
            this.webProxy = Proxy;
            this._webService.Proxy = this.webProxy;
        }
        /// <summary>
        /// Detaches the proxy from the client only; webProxy keeps its previous value.
        /// </summary>
        public void SetProxyInfo()
        {
            this._webService.Proxy = null;
        }
        /// <summary>
        /// Points the client at url and keeps a copy in _webUrl; name is not read, and the result
        /// is always true.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool Initialize(string url, string name)
        {
            this._webUrl = url;
            this._webService.Url = url;
            return true;
        }
        /// <summary>
        /// Dispatches by name: method is compared, ignoring case, with each ServiceMethods entry in
        /// turn, and the first match forwards to the client. An unknown name returns null without
        /// calling anything. Exceptions from the client, or from a missing or null parameter[0],
        /// propagate to the caller, and CallService counts them as failed attempts.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private object CallServiceMethod(string method, params object[] parameter)
        {
            if (string.Compare(method, ServiceMethods.CheckUpdate, true) == 0)
            {
                return this._webService.CheckUpdate(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.UploadFile, true) == 0)
            {
                // UploadFile is the only operation with two arguments; parameter[1] must be a byte
                // array, or the cast throws InvalidCastException.
                return this._webService.UploadFile(parameter[0].ToString(), (byte[])parameter[1]);
            }
            if (string.Compare(method, ServiceMethods.ComponentDownload, true) == 0)
            {
                return this._webService.ComponentDownload(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.CreateVersion, true) == 0)
            {
                return this._webService.CreateVersion(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.DeleteFile, true) == 0)
            {
                return this._webService.DeleteFile(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.DownloadFile, true) == 0)
            {
                return this._webService.DownloadFile(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.Request, true) == 0)
            {
                return this._webService.Request(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.ServerInformation, true) == 0)
            {
                return this._webService.ServerInformation(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.GetFilesFromDirectory, true) == 0)
            {
                return this._webService.GetFilesFromDirectory(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.SupportNotification_Generate, true) == 0)
            {
                return this._webService.SupportNotification_Generate(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.BackUp_DownloadFile, true) == 0)
            {
                return this._webService.BackUp_DownloadFile(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.BackUp_GetFiles, true) == 0)
            {
                return this._webService.BackUp_GetFiles(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.CheckForUpdate, true) == 0)
            {
                return this._webService.CheckForUpdate(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.CheckWeltanixUpdaterUpdate, true) == 0)
            {
                return this._webService.CheckWeltanixUpdaterUpdate(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.SVNGetInfo, true) == 0)
            {
                return this._webService.SVNGetInfo(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.UncompressCustomerComponent, true) == 0)
            {
                return this._webService.UncompressCustomerComponent(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.DownloadWeltanixUpdaterFile, true) == 0)
            {
                return this._webService.DownloadWeltanixUpdaterFile(parameter[0].ToString());
            }
            if (string.Compare(method, ServiceMethods.SendEMail, true) == 0)
            {
                // The e-mail operations take every parameter, each turned into a string in order;
                // for example, ("a", 5) becomes ["a", "5"].
                string[] array = new string[parameter.Length];
                for (int i = 0; i < parameter.Length; i++)
                {
                    array[i] = parameter[i].ToString();
                }
                return this._webService.SendEMail(array);
            }
            if (string.Compare(method, ServiceMethods.SendEMail1, true) == 0)
            {
                string[] array2 = new string[parameter.Length];
                for (int j = 0; j < parameter.Length; j++)
                {
                    array2[j] = parameter[j].ToString();
                }
                return this._webService.SendEMail1(array2);
            }

            // Unknown method name: no call is made.
            return null;
        }
        /// <summary>
        /// Retrying call with up to 23 attempts, num counting 1 to 23, and a 5 s sleep after every
        /// failure. Any exception counts as a failure, while a successful call returns at once,
        /// even when its result is null. After the 23rd failure num reaches 24, and the method
        /// returns the lost-connection response from Coding.Response.Make instead of throwing.
        /// Built with Service(180000), the worst case blocks the caller for 23 × (180 s + 5 s),
        /// about 71 minutes.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public object CallService(string method, params object[] parameter)
        {
            bool flag = false;
            int num = 1;
            object result;
            do
            {
                // Checked before each attempt, so attempts run only while num is 1 to 23.
                if (num >= 24)
                {
                    result = Coding.Response.Make(new Exception("Lost connection to the webservice."));
                    return result;
                }
                try
                {
                    object obj = this.CallServiceMethod(method, parameter);
                    result = obj;
                    return result;
                }
                catch (Exception)
                {
                    // Blocks the calling thread 5 s before the next attempt; the exception itself
                    // is discarded.
                    Thread.Sleep(5000);
                    flag = true;
                    num++;
                    continue;
                }
            }
            while (flag);
            result = null;
            return result;
        }
        /// <summary>
        /// Packs UserID, the enum names of mainType and type, and parameter into one request
        /// string, then sends it with retries to serviceMethod. error is set by ConvertResponse, or
        /// to UnknownError when no result came back, for example for an unknown serviceMethod.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public string CallService(string UserID, string serviceMethod, Core.Request.MainType mainType, Core.Request.Type type, out Exception error, params string[] parameter)
        {
            error = null;
            string text = Coding.Request.Make(UserID, mainType.ToString(), type.ToString(), parameter);
            object obj = this.CallService(serviceMethod, new object[]
            {
                text
            });
            if (obj == null)
            {
                error = new Exception(Core.Error.Codes.UnknownError.ToString());
                return null;
            }
            return Coding.Response.ConvertResponse(obj.ToString(), out error);
        }
        /// <summary>
        /// Same as the overload above, except that Make receives the parameters as name/value
        /// pairs.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public string CallService(string UserID, string serviceMethod, Core.Request.MainType mainType, Core.Request.Type type, out Exception error, Dictionary<string, string> Params)
        {
            error = null;
            string text = Coding.Request.Make(UserID, mainType.ToString(), type.ToString(), Params);
            object obj = this.CallService(serviceMethod, new object[]
            {
                text
            });
            if (obj == null)
            {
                error = new Exception(Core.Error.Codes.UnknownError.ToString());
                return null;
            }
            return Coding.Response.ConvertResponse(obj.ToString(), out error);
        }
        /// <summary>
        /// Single attempt: any exception yields null, so a null result can mean a failure, an
        /// unknown method name or a null reply.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public object CallServiceWithoutRetries(string method, params object[] parameter)
        {
            object result;
            try
            {
                object obj = this.CallServiceMethod(method, parameter);
                result = obj;
            }
            catch
            {
                result = null;
            }
            return result;
        }
        /// <summary>
        /// One attempt at method. As in CallService, the parameters are packed into one request
        /// string, a null result is reported as UnknownError, and ConvertResponse decodes the reply
        /// and sets error. serviceMethod is not used.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public string CallServiceWithoutRetries(string method, string UserID, string serviceMethod, Core.Request.MainType mainType, Core.Request.Type type, out Exception error, params string[] parameter)
        {
            error = null;
            string result;
            try
            {
                string text = Coding.Request.Make(UserID, mainType.ToString(), type.ToString(), parameter);
                object obj = this.CallServiceMethod(method, new object[] { text });
                if (obj != null)
                {
                    result = Coding.Response.ConvertResponse(obj.ToString(), out error);
                }
                else
                {
                    error = new Exception(Core.Error.Codes.UnknownError.ToString());
                    result = null;
                }
            }
            catch
            {
                // Any exception from packing, the call or decoding ends here and is reported as
                // UnknownError with a null result.
                error = new Exception(Core.Error.Codes.UnknownError.ToString());
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Starts a retrying call on a new BackgroundWorker and returns at once. CallType 1 tells
        /// BwGetRequest_DoWork which synchronous overload to run, and the result later reaches
        /// OnCallServiceResponse. Each call gets its own worker, so several calls can be in flight
        /// at once on the shared client.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CallService_Async(string method, params object[] parameter)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(this.BwGetRequest_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BwGetRequest_RunWorkerCompleted);
            backgroundWorker.RunWorkerAsync(new Service.AsyncCallObject
            {
                Method = method,
                CallType = 1,
                Parameter_AsObject = parameter
            });
        }
        /// <summary>
        /// CallType 2, the typed retrying call; serviceMethod is stored in Method because that
        /// overload dispatches on it.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CallService_Async(string userID, string serviceMethod, Core.Request.MainType mainType, Core.Request.Type type, params string[] parameter)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(this.BwGetRequest_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BwGetRequest_RunWorkerCompleted);
            backgroundWorker.RunWorkerAsync(new Service.AsyncCallObject
            {
                UserID = userID,
                Method = serviceMethod,
                MainType = mainType,
                SubType = type,
                Parameter_AsString = parameter,
                CallType = 2
            });
        }
        /// <summary>
        /// CallType 3: a single attempt with a raw object result.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CallServiceWithoutRetries_Async(string method, params object[] parameter)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(this.BwGetRequest_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BwGetRequest_RunWorkerCompleted);
            backgroundWorker.RunWorkerAsync(new Service.AsyncCallObject
            {
                Method = method,
                CallType = 3,
                Parameter_AsObject = parameter
            });
        }
        /// <summary>
        /// CallType 4, the typed single attempt; method and serviceMethod are kept separately so
        /// DoWork can pass both in the same positions.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CallServiceWithoutRetries_Async(string method, string userID, string serviceMethod, Core.Request.MainType mainType, Core.Request.Type type, params string[] parameter)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(this.BwGetRequest_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BwGetRequest_RunWorkerCompleted);
            backgroundWorker.RunWorkerAsync(new Service.AsyncCallObject
            {
                UserID = userID,
                Method = method,
                ServiceMethod = serviceMethod,
                MainType = mainType,
                SubType = type,
                Parameter_AsString = parameter,
                CallType = 4
            });
        }
        /// <summary>
        /// Runs on a thread-pool thread. It fills the result fields of the AsyncCallObject that
        /// came in and hands that same object back as e.Result; the out arguments write straight
        /// into its Result_Exception field. An unknown CallType yields a null result, which the
        /// completion handler reports as null.
        /// </summary>
        private void BwGetRequest_DoWork(object sender, DoWorkEventArgs e)
        {
            Service.AsyncCallObject asyncCallObject = e.Argument as Service.AsyncCallObject;
            switch (asyncCallObject.CallType)
            {
                case 1:
                    asyncCallObject.Result_AsObject = this.CallService(asyncCallObject.Method, asyncCallObject.Parameter_AsObject);
                    break;
                case 2:
                    asyncCallObject.Result_AsString = this.CallService(asyncCallObject.UserID, asyncCallObject.Method, asyncCallObject.MainType, asyncCallObject.SubType, out asyncCallObject.Result_Exception, asyncCallObject.Parameter_AsString);
                    break;
                case 3:
                    asyncCallObject.Result_AsObject = this.CallServiceWithoutRetries(asyncCallObject.Method, asyncCallObject.Parameter_AsObject);
                    break;
                case 4:
                    asyncCallObject.Result_AsString = this.CallServiceWithoutRetries(asyncCallObject.Method, asyncCallObject.UserID, asyncCallObject.ServiceMethod, asyncCallObject.MainType, asyncCallObject.SubType, out asyncCallObject.Result_Exception, asyncCallObject.Parameter_AsString);
                    break;
                default:
                    asyncCallObject = null;
                    break;
            }
            e.Result = asyncCallObject;
        }
        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured by RunWorkerAsync,
        /// for example the UI thread when the call started from a form. Subscribers get null for an
        /// exception in DoWork, a null result or an unknown CallType. Otherwise they get
        /// Result_AsObject for CallType 1 and 3 and Result_AsString for 2 and 4; Result_Exception
        /// is not passed on.
        /// </summary>
        private void BwGetRequest_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            if (this.responseHandler != null)
            {
                if (e.Error != null || e.Result == null)
                {
                    this.responseHandler(null);
                }
                else
                {
                    Service.AsyncCallObject asyncCallObject = e.Result as Service.AsyncCallObject;
                    switch (asyncCallObject.CallType)
                    {
                        case 1:
                        case 3:
                            this.responseHandler(asyncCallObject.Result_AsObject);
                            break;
                        case 2:
                        case 4:
                            this.responseHandler(asyncCallObject.Result_AsString);
                            break;
                        default:
                            this.responseHandler(null);
                            break;
                    }
                }
            }
            // The worker is disposed whether or not anyone was subscribed; with no subscriber the
            // result is simply dropped.
            if (backgroundWorker != null)
            {
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }
        }
        /// <summary>
        /// Carries one async call's inputs and outputs from the _Async method through DoWork to the
        /// completion handler.
        /// </summary>
        private class AsyncCallObject : IDisposable
        {
            /// <summary>
            /// Types 1 and 3 use Parameter_AsObject and Result_AsObject; types 2 and 4 use
            /// Parameter_AsString, UserID, the type fields and Result_AsString.
            /// </summary>
            internal int CallType;
            internal string Method;
            internal string ServiceMethod;
            internal object[] Parameter_AsObject;
            internal string[] Parameter_AsString;
            internal string UserID;
            internal Core.Request.MainType MainType;
            internal Core.Request.Type SubType;
            internal Exception Result_Exception;
            internal object Result_AsObject;
            internal string Result_AsString;
            public void Dispose()
            {
            }
        }
        /// <summary>
        /// Shallow copy: the clone shares the same client, error list, proxy and event subscribers,
        /// so disposing either one disposes the client under both.
        /// </summary>
        public Service Clone()
        {
            return (Service)base.MemberwiseClone();
        }
        /// <summary>
        /// Disposes the client and clears the fields; afterwards calls on this instance fail, and
        /// Errors returns null.
        /// </summary>
        public void Dispose()
        {
            this.errors = null;
            this.webProxy = null;
            this._webService.Dispose();
            this._webService = null;
        }
        /// <summary>
        /// Assigns a new, empty cookie container to the client; calling this again discards the
        /// cookies held in the previous one.
        /// </summary>
        public void CreateCookieContainer()
        {
            this._webService.CookieContainer = new System.Net.CookieContainer();
        }
    }
}
