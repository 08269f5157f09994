/*
 * Synchronous HTTP client built on HttpWebRequest. Callers configure an instance through its
 * setters (proxy, content type, response encoding, extra headers) and then call GetGETResponse,
 * GetPOSTResponse or GetPUTResponse. These return true only for status 200 OK or 201 Created, and
 * they leave the body for GetResponseAsString. WasTimeout reports the flag the last call left
 * behind. State persists between calls: headers accumulate, and the last successful body stays
 * until another success overwrites it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LORDELIX.Logging;

namespace LORDELIX.Network.REST
{
    // note: when you use fiddler to debug your rest service you might need to remove your proxy on your local pc
    public class CRestApi
    {
        // variables
        public int m_iTimeout = 100000;
        /// <summary>
        /// When true, each request method only asserts and returns false.
        /// </summary>
        private bool m_bAsyncCommunication = false;

        private bool m_bTimeout = false; // true if the last call was a timeout false if not, initially false

        /// <summary>
        /// Set only in async mode and for a null response; exceptions and unexpected status codes
        /// do not write it.
        /// </summary>
        private string m_sLastError = "";
        /// <summary>
        /// Not cleared by failing calls, so after a false result it still holds the previous
        /// successful body.
        /// </summary>
        private string m_sResponse = "";
        private System.Net.IWebProxy m_Proxy = null;
        /// <summary>
        /// Updated only when a response object is obtained.
        /// </summary>
        private System.Net.HttpStatusCode m_LastStatusCode = System.Net.HttpStatusCode.OK;

        //request headers
        private string m_sContentType = "text/plain";

        /// <summary>
        /// Used only to decode response bodies; request bodies are written by a StreamWriter with
        /// its own default UTF-8.
        /// </summary>
        private Encoding m_ResponseEncoding = System.Text.Encoding.UTF8;
        /// <summary>
        /// Copied into every later request. Dictionary.Add makes adding the same key twice throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<string, string> m_AdditionalHeader = new Dictionary<string, string>();

        public CRestApi()
        {
        }

        public CRestApi(bool bUseAsyncCommunication)
        {
            m_bAsyncCommunication = bUseAsyncCommunication;
            // Passing true asserts at once, while m_sLastError is still empty.
            if (bUseAsyncCommunication)
                CDHTraceEx.Assert(false, m_sLastError);
        }

        public void SetProxy(IWebProxy Proxy)
        {
            m_Proxy = Proxy;
        }

        public IWebProxy GetProxy()
        {
            return m_Proxy;
        }

        public void SetResponseEncoding(Encoding ResponseEncoding)
        {
            m_ResponseEncoding = ResponseEncoding;
        }

        public void SetContentType(string sContentType)
        {
            m_sContentType = sContentType;
        }

        public string GetResponseAsString()
        {
            return m_sResponse;
        }

        public void AddHeader(string sKey, string sValue)
        {
            m_AdditionalHeader.Add(sKey, sValue);
        }

        public void AddBasicAuth(string sUsername, string sPassword)
        {
            // Skips only exact empty strings. Example: "u" and "p" give "u:p" as UTF-8, which is
            // sent as "Basic dTpw". A second call adds "Authorization" again and throws through
            // AddHeader.
            if (sUsername == "" || sPassword == "")
                return;

            string sKey = "Authorization";
            string sValue = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(sUsername + ":" + sPassword));
            AddHeader(sKey, sValue);
        }

        public bool WasTimeout()
        {
            return m_bTimeout;
        }

        public bool GetGETResponse(string sURL)
        {
            // The flag is reset on every call, so WasTimeout describes only the most recent
            // request.
            m_bTimeout = false;
            if (m_bAsyncCommunication)
            {
                m_sLastError = "async not implemented";
                CDHTraceEx.Assert(false, m_sLastError);
                return false;
            }
            return GetSyncGETResponse(sURL);
        }

        public bool GetPOSTResponse(string sURL, string sPOSTData)
        {
            m_bTimeout = false;
            if (m_bAsyncCommunication)
            {
                m_sLastError = "async not implemented";
                CDHTraceEx.Assert(false, m_sLastError);
                return false;
            }
            return GetSyncPOSTResponse(sURL, sPOSTData);
        }

        public bool GetPUTResponse(string sURL, string sPOSTData)
        {
            m_bTimeout = false;
            if (m_bAsyncCommunication)
            {
                m_sLastError = "async not implemented";
                CDHTraceEx.Assert(false, m_sLastError);
                return false;
            }
            return GetSyncPUTResponse(sURL, sPOSTData);
        }


        private bool GetSyncGETResponse(string sURL)
        {
            // WebRequest.Create runs before the try block, so a malformed URL or an unsupported
            // scheme throws straight to the caller.
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(sURL);
            request.Timeout = m_iTimeout;
            request.Method = "GET";

            foreach (var kvp in m_AdditionalHeader)
            {
                request.Headers.Add(kvp.Key, kvp.Value);
            }
            
            {
                // This is usefull when proxy gets null due to machine.config
                // proxyaddress defined but proxy switched off
                // exception during GetResponse looked like: 
                // Exception: ##System.Net.WebException: The remote server returned an error: (20)Unknown proxy.
                // System.Net.WebException: The remote server returned an error: (20)Unknown proxy.
                if (m_Proxy != null)
                    request.Proxy = m_Proxy;
                bool retValue = false;

                try
                {
                    // HttpWebRequest throws a WebException with ProtocolError status for 4xx and
                    // 5xx responses, so the switch below sees only statuses that did not throw.
                    System.Net.HttpWebResponse resp = (System.Net.HttpWebResponse) request.GetResponse();
                    if (resp == null)
                    {
                        m_sLastError = "resp == null";
                        CDHTraceEx.Assert(false, m_sLastError);
                        return false;
                    }

                    m_LastStatusCode = resp.StatusCode;

                    // Only OK and Created read the body. Any other status that reaches here, such
                    // as 204 No Content, returns false.
                    switch (m_LastStatusCode)
                    {
                        case HttpStatusCode.OK:
                        case HttpStatusCode.Created:
                        {
                            using (System.IO.StreamReader sr = new StreamReader(resp.GetResponseStream(), m_ResponseEncoding))
                                m_sResponse = sr.ReadToEnd();
                            retValue = true;
                        }
                            break;
                        default:
                            CDHTraceEx.Assert(false);
                            retValue = false;
                            // On the GET path such a status also sets the timeout flag.
                            m_bTimeout = true;
                            resp.Close();
                            break;
                    }
                }
                catch (Exception exc)
                {
                    WebException webExc = exc as WebException;
                    if (webExc != null && webExc.Response != null)
                        webExc.Response.Close();
                    // Here any WebException other than a protocol error counts as a timeout,
                    // including connection and name-resolution failures. Exceptions of other types
                    // leave the flag false.
                    if (webExc != null && webExc.Status != WebExceptionStatus.ProtocolError)
                    {
                        m_bTimeout = true;
                    }
                    CDHTraceEx.Assert(false, exc);
                    return false;
                }

                return retValue;
            }

        }

        private bool GetSyncPOSTResponse(string sURL, string sPOSTData)
        {
            return GetSyncResponse(sURL, sPOSTData, "POST");
        }

        private bool GetSyncPUTResponse(string sURL, string sPUTData)
        {
            return GetSyncResponse(sURL, sPUTData, "PUT");
        }

        /// <summary>
        /// Shared by POST and PUT. m_Proxy is not applied here, so these requests use the default
        /// proxy, and the content type is set only on this path.
        /// </summary>
        private bool GetSyncResponse(string sURL, string sData, string sType)
        {
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(sURL);
            request.Timeout = m_iTimeout;
            request.Method = sType;
            request.ContentType = m_sContentType;

            foreach (var kvp in m_AdditionalHeader)
            {
                request.Headers.Add(kvp.Key, kvp.Value);
            }
            
            // The body is sent before the try block, so failures while opening the request stream,
            // such as an unreachable host, propagate to the caller instead of returning false.
            using (var streamwriter = new StreamWriter(request.GetRequestStream()))
            {
                streamwriter.Write(sData);
                streamwriter.Flush();
                streamwriter.Close();
            }

            {
                bool retValue = false;

                try
                {
                    System.Net.HttpWebResponse resp = (HttpWebResponse)request.GetResponse();
                    if (resp == null)
                    {
                        m_sLastError = "resp == null";
                        CDHTraceEx.Assert(false, m_sLastError);
                        return false;
                    }

                    m_LastStatusCode = resp.StatusCode;
                    switch (m_LastStatusCode)
                    {
                        case HttpStatusCode.OK:
                        case HttpStatusCode.Created:
                        {
                            using (System.IO.StreamReader sr = new StreamReader(resp.GetResponseStream(), m_ResponseEncoding))
                                m_sResponse = sr.ReadToEnd();
                            retValue = true;
                        }
                            break;
                        // Unlike the GET path, an unexpected status here leaves the timeout flag
                        // unset.
                        default:
                            CDHTraceEx.Assert(false);
                            retValue = false;
                            resp.Close();
                            break;
                    }
                }
                catch (Exception exc)
                {
                    WebException webExc = exc as WebException;
                    if (webExc != null && webExc.Response != null)
                        webExc.Response.Close();
                    // On this path only a real WebExceptionStatus.Timeout sets the flag.
                    if (webExc != null && webExc.Status == WebExceptionStatus.Timeout)
                    {
                        m_bTimeout = true;
                    }
                    CDHTraceEx.Assert(false, exc);
                    return false;
                }

                return retValue;
            }
        }
    }
}
