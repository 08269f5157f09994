/*
 * Core is a static bridge between this assembly and its host application. The host attaches
 * handlers to the public static events, and code in this assembly reads the internal static
 * properties and calls the internal methods, which forward to those handlers. Each accessor first
 * checks whether a handler is attached: if one is, it invokes it and passes its result back; if
 * not, it returns a fixed default or does nothing. The class holds no state beyond the event
 * fields, so calls made before the host subscribes silently get defaults rather than failing.
 */
using System;
using System.Windows.Forms;

using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.WebService;

namespace LORDELIX.Opus.Minor.Pattern
{
    public class Core
    {
        #region Delegaten
        
        /// <summary>
        /// The type argument selects the fallback icon in ShowToolTip: 2 means warning, 3 means
        /// error, and any other value means information.
        /// </summary>
        public delegate void Delegate_ShowToolTip(int type,String caption, String message);
        /// <summary>
        /// The replaceValues array goes to the handler unchanged; GetLoadedText applies no
        /// substitution itself.
        /// </summary>
        public delegate String Delegate_GetLoadedText(String key, params String[] replaceValues);
        public delegate void Delegate_SetActiveForm(Form form);
        public delegate void Delegate_SetMainWindowText(String text);
        public delegate void Delegate_RemoveMenuItem(Form form);
        public delegate String Delegate_GetUserIdentity();
        public delegate Int32 Delegate_GetLoadedLanguage();
        public delegate Boolean Delegate_OnGetDebugMode();
        public delegate LORDELIX.Opus.Nucleus.WebService.Service Delegate_GetWebService();

        /// <summary>
        /// Each of the four mail properties returns the host's answer, or String.Empty when no
        /// handler is attached, so an unset value and a genuinely empty one look the same to
        /// callers.
        /// </summary>
        public class Mail
        {
            #region Delegaten

            public delegate String Delegate_GetMailServer();
            public delegate String Delegate_GetMailSender();
            public delegate String Delegate_GetMailUser();
            public delegate String Delegate_GetMailPassword();

            #endregion

            #region Events

            /// <summary>
            /// These are value-returning events: if several handlers are added, invoking one runs
            /// them all but yields only the last handler's return value.
            /// </summary>
            public static event Delegate_GetMailServer GetMailServer;
            public static event Delegate_GetMailSender GetMailSender;
            public static event Delegate_GetMailUser GetMailUser;
            public static event Delegate_GetMailPassword GetMailPassword;

            #endregion

            #region Properties

            public static String Server
            {
                get
                {
                    if (GetMailServer != null)
                        return GetMailServer();
                    else
                        return String.Empty;
                }
            }
            public static String Sender
            {
                get
                {
                    if (GetMailSender != null)
                        return GetMailSender();
                    else
                        return String.Empty;
                }
            }
            public static String User
            {
                get
                {
                    if (GetMailUser != null)
                        return GetMailUser();
                    else
                        return String.Empty;
                }
            }
            public static String Password
            {
                get
                {
                    if (GetMailPassword != null)
                        return GetMailPassword();
                    else
                        return String.Empty;
                }
            }

            #endregion


        }

        /// <summary>
        /// User data is read through key lookups, and each property fixes the key string that the
        /// host's handler must recognise.
        /// </summary>
        public class User
        {  
            #region Delegaten

            public delegate String Delegate_GetField(String key);
            public delegate Int32 Delegate_GetFieldInt(String key);
            public delegate Int32 Delegate_GetFieldBoolean(String key);
            public delegate String[] Delegate_GetUserRightManufacturer(String key);
            public delegate Boolean Delegate_UserIsAdmin();

            #endregion

            #region Events

            /// <summary>
            /// GetField answers the string keys "nachname" and "vorname", and GetFieldInt answers
            /// "guid", "land" and "manufacturer".
            /// </summary>
            public static event Delegate_GetField GetField;
            public static event Delegate_GetFieldInt GetFieldInt;
            public static event Delegate_GetUserRightManufacturer OnGetUserRightsManufacturer;
            public static event Delegate_UserIsAdmin UserIsAdmin;

            #endregion

            #region Properties

            /// <summary>
            /// Returns 0 when no GetFieldInt handler is attached, as do _Land and _Manufacturer.
            /// </summary>
            internal static Int32 _Guid
            {
                get
                {
                    if (GetFieldInt != null)
                        return GetFieldInt("guid");
                    else
                        return 0;
                }
            }
            /// <summary>
            /// Returns String.Empty when no GetField handler is attached, as does _Vorname.
            /// </summary>
            internal static String _Nachname
            {
                get
                {
                    if (GetField != null)
                        return GetField("nachname");
                    else
                        return String.Empty;
                }
            }
            internal static String _Vorname
            {
                get
                {
                    if (GetField != null)
                        return GetField("vorname");
                    else
                        return String.Empty;
                }
            }
            internal static Int32 _Land
            {
                get
                {
                    if (GetFieldInt != null)
                        return GetFieldInt("land");
                    else
                        return 0;
                }
            }
            internal static Int32 _Manufacturer
            {
                get
                {
                    if (GetFieldInt != null)
                        return GetFieldInt("manufacturer");
                    else
                        return 0;
                }
            }

            #endregion

            #region Methoden

            /// <summary>
            /// Returns null, not an empty array, when nothing is subscribed, so callers must check
            /// for null before iterating the result.
            /// </summary>
            internal static String[] GetUserRightManufacturers(String key)
            {
                if (OnGetUserRightsManufacturer != null)
                    return OnGetUserRightsManufacturer(key);
                else
                    return null;
            }

            /// <summary>
            /// Defaults to false, so without a host handler no user is treated as an administrator.
            /// </summary>
            internal static Boolean IsAdmin
            {
                get
                {
                    if (UserIsAdmin != null)
                        return UserIsAdmin();
                    else
                        return false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Each trace method forwards its text to the matching event; with no subscriber, the
        /// message is dropped without any output.
        /// </summary>
        public class TraceObject
        {
            #region Delegaten

            public delegate void Delegate_TraceError(String text);
            public delegate void Delegate_TraceWarning(String text);
            public delegate void Delegate_TraceInformation(String text);
            public delegate void Delegate_TraceDebug(String text);

            #endregion

            #region Events

            public static event Delegate_TraceError TraceError;
            public static event Delegate_TraceWarning TraceWarning;
            public static event Delegate_TraceInformation TraceInformation;
            public static event Delegate_TraceDebug TraceDebug;

            #endregion

            #region Methods

            /// <summary>
            /// Warning, Information and Debug below follow the same pattern, each on its own event.
            /// </summary>
            internal static void Error(String text)
            {
                if (TraceError != null)
                    TraceError(text);
            }
            internal static void Warning(String text)
            {
                if (TraceWarning != null)
                    TraceWarning(text);
            }
            internal static void Information(String text)
            {
                if (TraceInformation != null)
                    TraceInformation(text);
            }
            internal static void Debug(String text)
            {
                if (TraceDebug != null)
                    TraceDebug(text);
            }

            #endregion
        }


        #endregion

        #region Events

        /// <summary>
        /// These handlers back the internal members below; the host subscribes to them, typically
        /// with += at startup.
        /// </summary>
        public static event Delegate_ShowToolTip OnShowToolTip;
        public static event Delegate_GetLoadedText OnGetLoadedText;
        public static event Delegate_SetActiveForm SetActiveForm;
        public static event Delegate_SetMainWindowText SetMainWindowText;
        public static event Delegate_RemoveMenuItem OnRemoveMenuItem;
        public static event Delegate_GetUserIdentity GetUserIdentity;
        public static event Delegate_GetLoadedLanguage GetLoadedLanguage;
        public static event Delegate_OnGetDebugMode OnGetDebugMode;
        public static event Delegate_GetWebService GetWebService;

        #endregion

        #region Properties

        /// <summary>
        /// Returns String.Empty when the host supplies no identity.
        /// </summary>
        internal static String UserIdentity
        {
            get
            {
                if (GetUserIdentity != null)
                    return GetUserIdentity();
                else
                    return String.Empty;
            }
        }
        /// <summary>
        /// Defaults to 1, unlike the integer user fields, which default to 0.
        /// </summary>
        internal static Int32 LoadedLanguage
        {
            get
            {
                if (GetLoadedLanguage != null)
                    return GetLoadedLanguage();
                else
                    return 1;
            }
        }
        /// <summary>
        /// Debug mode is off unless the host supplies a handler that says otherwise.
        /// </summary>
        internal static Boolean DebugMode
        {
            get
            {
                if (OnGetDebugMode != null)
                    return OnGetDebugMode();
                else
                    return false;
            }
        }
        /// <summary>
        /// Calls Clone on the Service the handler returns, on every read, and passes back that
        /// result; with no handler it returns null. If the handler itself returns null, the Clone
        /// call throws NullReferenceException.
        /// </summary>
        internal static LORDELIX.Opus.Nucleus.WebService.Service WebService 
        { 
            get 
            {
                if (GetWebService != null)
                    return GetWebService().Clone();
                else
                    return null;
            } 
        }

        #endregion

        #region Methods

        /// <summary>
        /// An attached handler takes over completely; the early return keeps the fallback message
        /// box from appearing as well.
        /// </summary>
        internal static void ShowToolTip(Int32 type, String caption, String message)
        {
            if (OnShowToolTip != null)
            {
                OnShowToolTip(type, caption, message);
                return;
            }

            // Without a handler, a modal OK message box is shown instead. For example, type 3 maps
            // to MessageBoxIcon.Error, while type 0 or 5 keeps the Information default.
            MessageBoxIcon icon = MessageBoxIcon.Information;
            switch (type)
            {
                case 2:
                    icon = MessageBoxIcon.Warning;
                    break;
                case 3:
                    icon = MessageBoxIcon.Error;
                    break;
            }
            MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// With no handler, the key itself is returned and replaceValues are ignored, so
        /// GetLoadedText("k", "a") gives "k".
        /// </summary>
        internal static String GetLoadedText(String key, params String[] replaceValues)
        {
            if (OnGetLoadedText != null)
                return OnGetLoadedText(key, replaceValues);
            else
                return key;
        }

        /// <summary>
        /// Write-only: the form goes to the host's handler, and the assignment is a no-op when none
        /// is attached.
        /// </summary>
        internal static Form ActiveForm
        {
            set
            {
                if (SetActiveForm != null)
                    SetActiveForm(value);
            }
        }
        /// <summary>
        /// Write-only like ActiveForm: the text is passed on only if a handler is attached.
        /// </summary>
        internal static String MainWíndowText
        {
            set
            {
                if (SetMainWindowText != null)
                    SetMainWindowText(value);
            }
        }

        /// <summary>
        /// Asks the host to drop the menu entry linked to this form; it does nothing without a
        /// subscriber.
        /// </summary>
        internal static void RemoveMenuItem(Form form)
        {
            if (OnRemoveMenuItem != null)
                OnRemoveMenuItem(form);
        }
 

        #endregion
    }
}
