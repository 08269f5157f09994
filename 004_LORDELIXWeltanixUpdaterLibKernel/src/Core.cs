/*
 * Static gateway between the updater and its web service, plus shared dialog helpers. Each
 * Response_Get overload builds a request string, sends it through the client held by
 * Configuration._WebService, decompresses the reply and checks it for a service error. On such an
 * error it traces, optionally shows a localized dialog, records the code in _LastWSError and
 * returns null; a thrown exception also ends in null. The Show methods each wrap one dialog call,
 * taking captions and button labels from Configuration.LanguageTexts with English fallbacks.
 * _Trace has to be set before any request, since every failure path writes to it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Net.NetworkInformation;

using System.Diagnostics;
using System.Drawing;

using static LORDELIX.Opus.Nucleus.Coding;
using static LORDELIX.Opus.Nucleus.Core.Request;
using Error = LORDELIX.Opus.Nucleus.Core.Error;
using LORDELIX.Opus.Nucleus.Data;


namespace LORDELIX.Weltanix.UpdaterLib.Kernel
{
    public class Core
    {
        public static LORDELIX.Opus.Nucleus.Data.User UserIdentity;
        public static int Kdnr_dh = 0;


        #region Eigenschaften


        /// <summary>
        /// Written only when the service reports an error; successes and exceptions leave the
        /// previous value, so read it right after Response_Get returns null.
        /// </summary>
        public static Opus.Nucleus.Core.Error.Codes _LastWSError;


        /// <summary>
        /// Response_Get and Configuration.Read use this without a null check, so it has to be
        /// assigned first.
        /// </summary>
        public static Logging.DhTrace.Trace _Trace { get; set; }

        public static string Password { get; set; }

        #endregion

        #region Datenmanipulation


        #region Schlüsselgenerierung

        // privater Schlüssel dieses Providers. 
        private static string _privatKey = "RSA_PRIVATE_KEY_PLACEHOLDER";
        private static string _publicKey = "<RSAKeyValue><Modulus>zCx7MfLTLE7K/2uIej9k+3/96dDPTr0ls+Uhi/5Ds0YD8AIvp1Fjr4bB/8yybqyNfXNdwDvJ8K7WBH114n7NAw6lWBWIz0INNynVGTtDdYFo+v6a5Yj9mCB4uMHuLHbbyGq+CPrNAKC3crkMNnAuM1/h+8v34OlY6W9eVMzc5e0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public static string GetPrivateKey()
        {
            return _privatKey;
        }

        public static string GetPublicKey()
        {
            return _publicKey;
        }

        #endregion


        #endregion

        #region Serviceverbindung

        /// <summary>
        /// showError controls only the dialog; tracing and the _LastWSError update happen either
        /// way. The values in p go to Request.Make in the order given.
        /// </summary>
        public static string Response_Get(string uid, bool showError, LORDELIX.Opus.Nucleus.Core.Request.MainType mainRequest, LORDELIX.Opus.Nucleus.Core.Request.Type SubRequest,params string[] p)
        {
            string _request = Request.Make(uid, mainRequest.ToString(), SubRequest.ToString(), p);
            string _response = null;

            try
            {
                _response = Configuration._WebService.Service.Request(_request);
                // The reply is decompressed before the error check, so a reply that fails to
                // decompress ends in the catch and returns null without touching _LastWSError.
                _response = Compress.DeCompressData(_response);

                if (Response.IsError(_response))
                {
                    _Trace.Error(Response.Get_Error(_response).Message);
                    if (showError)
                        ShowError(Configuration.LanguageTexts.GetText(Response.Get_Error(_response).Message.ToString()));
                    _LastWSError = Error.GetErrorCode(Response.Get_Error(_response).Message);

                    return null;
                }
            }
            catch (Exception fail)
            {
                _Trace.Error(fail.Message);
                _response = null;
            }

            return _response;
        }

        public static string Response_Get(string url, int timeout, string uid, bool showError, LORDELIX.Opus.Nucleus.Core.Request.MainType mainRequest, LORDELIX.Opus.Nucleus.Core.Request.Type SubRequest, params string[] p)
        {
            string _request = Request.Make(uid, mainRequest.ToString(), SubRequest.ToString(), p);
            string _response = null;

            try
            {
                // InitializeWebService catches its own exceptions and its bool result is ignored
                // here, so a failure there shows up only if the request itself then throws.
                Configuration.InitializeWebService(url, timeout);

                _response = Configuration._WebService.Service.Request(_request);
                _response = Compress.DeCompressData(_response);

                if (Response.IsError(_response))
                {
                    _Trace.Error(Response.Get_Error(_response).Message);
                    if (showError)
                        ShowError(Configuration.LanguageTexts.GetText(Response.Get_Error(_response).Message.ToString()));
                    _LastWSError = Error.GetErrorCode(Response.Get_Error(_response).Message);

                    return null;
                }
            }
            catch (Exception fail)
            {
                // This overload also writes the full exception to the console.
                Console.WriteLine(fail.ToString());
                _Trace.Error(fail.Message);
                _response = null;
            }

            return _response;
        }

        /// <summary>
        /// Same flow as the first overload, but the parameters go to Request.Make as a
        /// name-to-value dictionary.
        /// </summary>
        public static string Response_Get(string uid, bool showError, Opus.Nucleus.Core.Request.MainType mainRequest, LORDELIX.Opus.Nucleus.Core.Request.Type SubRequest,
            System.Collections.Generic.Dictionary<string, string> Params)
        {
            string _request = Request.Make(uid, mainRequest.ToString(), SubRequest.ToString(), Params);
            string _response = null;

            try
            {
                _response = Configuration._WebService.Service.Request(_request);
                _response = Compress.DeCompressData(_response);

                if (Response.IsError(_response))
                {
                    _Trace.Error(Response.Get_Error(_response).Message);
                    if (showError)
                        ShowError(Configuration.LanguageTexts.GetText(Response.Get_Error(_response).Message.ToString()));
                    _LastWSError = Error.GetErrorCode(Response.Get_Error(_response).Message);

                    return null;
                }
            }
            catch (Exception fail)
            {
                _Trace.Error(fail.Message);
                _response = null;
            }

            return _response;
        }



        #endregion

        /// <summary>
        /// Without a title, the same localized caption fills both of the first two dialog
        /// arguments; the same applies to ShowWarning and ShowInformation.
        /// </summary>
        public static void ShowError(string message)
        {
            LORDELIX.Weltanix.UpdaterLib.UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("error_t", "Error"), Configuration.LanguageTexts.GetText("error_t", "Error"), message, Configuration.LanguageTexts.GetText("ok_t", "Ok"), System.Drawing.SystemIcons.Error.ToBitmap());
        }

        public static void ShowError(string title,string message)
        {
            LORDELIX.Weltanix.UpdaterLib.UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("error_t", "Error"), title, message, Configuration.LanguageTexts.GetText("ok_t", "Ok"), System.Drawing.SystemIcons.Error.ToBitmap());
        }

        public static void ShowWarning(string message)
        {
            UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("warning_t", "Warning"), Configuration.LanguageTexts.GetText("warning_t", "Warning"), message, Configuration.LanguageTexts.GetText("ok_t", "Ok"), System.Drawing.SystemIcons.Warning.ToBitmap());
        }

        public static void ShowWarning(string title, string message)
        {
            UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("warning_t", "Warning"), title, message, Configuration.LanguageTexts.GetText("ok_t", "Ok"), System.Drawing.SystemIcons.Warning.ToBitmap());
        }

        public static void ShowInformation(string message)
        {
            UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("information", "Information"), Configuration.LanguageTexts.GetText("information", "Information"), message, Configuration.LanguageTexts.GetText("ok_t", "Ok"), System.Drawing.SystemIcons.Information.ToBitmap());
        }

        public static void ShowInformation(string title, string message)
        {
            UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("information", "Information"), title, message, Configuration.LanguageTexts.GetText("ok_t", "Ok"), System.Drawing.SystemIcons.Information.ToBitmap());
        }

        /// <summary>
        /// Returns whichever DialogResult the dialog yields for its two buttons, labelled Yes and
        /// No from the text table.
        /// </summary>
        public static DialogResult ShowQuestion(string title, string message)
        {
            return UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("question_t", "Question"), title, message, Configuration.LanguageTexts.GetText("yes", "Yes"), Configuration.LanguageTexts.GetText("no", "No"), System.Drawing.SystemIcons.Question.ToBitmap());
        }

        public static DialogResult ShowQuestion(string message)
        {
            return UI.BetterDialog.ShowDialog(Configuration.LanguageTexts.GetText("question_t", "Question"), Configuration.LanguageTexts.GetText("question_t", "Question"), message, Configuration.LanguageTexts.GetText("yes", "Yes"), Configuration.LanguageTexts.GetText("no", "No"), System.Drawing.SystemIcons.Question.ToBitmap());
        }
    }
}
