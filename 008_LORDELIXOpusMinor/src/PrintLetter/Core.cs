/*
 * A static hub through which the host application supplies user data, texts, a web service, tool
 * tips and sounds by attaching handlers to static events. Each accessor returns a fallback value
 * when no handler is attached, so the component still runs on its own. Response_Get builds on
 * UserIdentity and WebService to send a single request to the server and return its result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LORDELIX.Opus.Minor.PrintLetter
{
    public class Core
    {
        #region delegs declaration
        public delegate void Delegate_ShowToolTip(int type, string caption, string message);
        public delegate LORDELIX.Opus.Nucleus.WebService.Service Delegate_GetWebService();
        public delegate string Delegate_GetUserIdentity();
        public delegate string Delegate_GetLoadedText(string key, params string[] replaceValues);
        public delegate Hashtable Delegate_GetLoadedTexts();
        public delegate bool Delegate_PlaySound(string sound);
        #endregion


        #region events declaration
        /// <summary>
        /// These events are static, so one set of handlers serves the whole process; with several
        /// subscribers, a value-returning event yields the last handler's result.
        /// </summary>
        public static event Delegate_GetUserIdentity GetUserIdentity;
        public static event Delegate_GetLoadedTexts GetLoadedTexts;
        public static event Delegate_GetLoadedText OnGetLoadedText;
        public static event Delegate_GetWebService GetWebService;
        public static event Delegate_ShowToolTip OnShowToolTip;
        public static event Delegate_PlaySound OnPlaySound;
        #endregion


        #region properties
        // benötigte Nutzerinformationen für diese Komponente
        public class User
        {
          public delegate int Delegate_GetFieldInt(string key);
          public static event Delegate_GetFieldInt GetFieldInt;

          /// <summary>
          /// Returns 0 when no handler is attached.
          /// </summary>
          internal static int _Guid => GetFieldInt == null ? 0 : GetFieldInt("guid");
        }
        #endregion


        #region methods
        internal static string UserIdentity
        {
            get
            {
                // An empty string stands in for the identity when the host supplies none.
                return (GetUserIdentity == null) ? string.Empty : GetUserIdentity();
            }
        }

        internal static Hashtable LoadedTexts
        {
            get
            {
                // Without a handler, each call returns a new empty Hashtable, so entries added to
                // it are not kept.
                return (GetLoadedTexts == null) ? new Hashtable() : GetLoadedTexts();
            }
        }

        internal static string GetLoadedText(string key, params string[] replaceValues)
        {
            // Without a handler the key itself is returned and replaceValues are ignored.
            return (OnGetLoadedText == null) ? key : OnGetLoadedText(key, replaceValues);
        }



        internal static LORDELIX.Opus.Nucleus.WebService.Service WebService
        {
            get
            {
                // Returns null with no handler; otherwise returns the result of calling Clone on
                // the handler's service.
                return (GetWebService == null) ? null : GetWebService().Clone();
            }
        }


        internal static void ShowToolTip(int type, string caption, string message)
        {
            if (OnShowToolTip != null)
            {
                OnShowToolTip(type, caption, message);
            }
            else
            {
                // default icon type use info icon
                MessageBoxIcon iconType = MessageBoxIcon.Information;

                // Any type other than 2 or 3 keeps the information icon. For example, type 1 shows
                // Information and type 3 shows Error.
                switch (type)
                {
                    case 2: // warn
                        iconType = MessageBoxIcon.Warning;
                        break;
                    case 3: // error
                        iconType = MessageBoxIcon.Error;
                        break;
                }

                MessageBox.Show(message, caption, MessageBoxButtons.OK, iconType);
            }
        }

        internal static bool PlaySound(String soundfile)
        {
            // Reports false when no handler is attached.
            return OnPlaySound == null ? false : OnPlaySound(soundfile);
        }

        internal static string Response_Get(LORDELIX.Opus.Nucleus.Core.Request.MainType mainType, LORDELIX.Opus.Nucleus.Core.Request.Type type, params object[] reqValues)
        {
            var communication = new LORDELIX.Opus.ServerCom.Communication(UserIdentity) { WebService = WebService };
            var serverRequest = communication.CreateServerRequest(true);
            var reqObj = serverRequest.CreateRequestObject();
            // The parameters are passed on in the order given, wrapped in a list.
            reqObj.CreateSpecificRequest(mainType, type, new List<object>(reqValues));
            serverRequest.AddRequestObject(reqObj);
            serverRequest = communication.Response_Get(serverRequest);
            // Exactly one request object was added, so index 0 is that request; a request with an
            // error yields null.
            if (!serverRequest.RequestObjects[0].HasError)
            {
                return serverRequest.RequestObjects[0].SpecificRequest.Result;
            }
            return null;
        }
        #endregion
    }
}
