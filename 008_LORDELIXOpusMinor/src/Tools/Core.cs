using System;
using System.Windows.Forms;

namespace LORDELIX.Opus.Minor.Tools
{
    /// <summary>
    /// Static hub between the tools (database viewer, server explorer) and their host, in the
    /// event style of Pattern.Core: the host subscribes to the public events, the tools read the
    /// internal members, which fall back to defaults when no handler is attached.
    /// </summary>
    public class Core
    {
        #region Delegaten

        public delegate void Delegate_ShowToolTip(int type, String caption, String message);
        public delegate String Delegate_GetLoadedText(String key, params String[] replaceValues);
        public delegate String Delegate_GetUserIdentity();
        public delegate LORDELIX.Opus.Nucleus.WebService.Service Delegate_GetWebService();
        public delegate String Delegate_GetApplicationPath();
        public delegate Int32 Delegate_GetUploadBytes();
        public delegate void Delegate_SetCheckUserStateOnServer(Boolean check);

        public class User
        {
            public delegate Int32 Delegate_GetFieldInt(String key);
            public delegate Boolean Delegate_UserIsAdmin();

            public static event Delegate_GetFieldInt GetFieldInt;
            public static event Delegate_UserIsAdmin UserIsAdmin;

            /// <summary>
            /// 0 when no host is attached.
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
            /// False without a host, so admin-only paths stay closed.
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
        }

        #endregion

        #region Events

        public static event Delegate_ShowToolTip OnShowToolTip;
        public static event Delegate_GetLoadedText OnGetLoadedText;
        public static event Delegate_GetUserIdentity GetUserIdentity;
        public static event Delegate_GetWebService GetWebService;
        public static event Delegate_GetApplicationPath GetApplicationPath;
        public static event Delegate_GetUploadBytes GetUploadBytes;
        public static event Delegate_SetCheckUserStateOnServer SetCheckUserStateOnServer;

        #endregion

        #region Properties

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
        /// A clone of the host's client on every read; null without a host.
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

        /// <summary>
        /// Base folder of the "temp" and "download" folders; the program's folder without a host.
        /// </summary>
        internal static String ApplicationPath
        {
            get
            {
                if (GetApplicationPath != null)
                    return GetApplicationPath();
                else
                    return Application.StartupPath;
            }
        }

        /// <summary>
        /// Bytes per upload chunk (also used to count the chunks of a download); 64 KB without a host.
        /// </summary>
        internal static Int32 UploadBytes
        {
            get
            {
                if (GetUploadBytes != null)
                    return GetUploadBytes();
                else
                    return 64 * 1024;
            }
        }

        /// <summary>
        /// Switches the host's check of the user's state on the server off during a transfer and
        /// on again afterwards; does nothing without a host.
        /// </summary>
        internal static Boolean CheckUserStateOnServer
        {
            set
            {
                if (SetCheckUserStateOnServer != null)
                    SetCheckUserStateOnServer(value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// With a host attached the host shows the notice; without one, type 2 gives a warning
        /// icon, 3 an error icon and any other value the information icon.
        /// </summary>
        internal static void ShowToolTip(Int32 type, String caption, String message)
        {
            if (OnShowToolTip != null)
            {
                OnShowToolTip(type, caption, message);
                return;
            }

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
        /// ToolTipIcon Info, Warning and Error are 1, 2 and 3, the types of the overload above.
        /// </summary>
        internal static void ShowToolTip(ToolTipIcon icon, String caption, String message)
        {
            ShowToolTip((Int32)icon, caption, message);
        }

        /// <summary>
        /// Without a host the key itself is returned.
        /// </summary>
        internal static String GetLoadedText(String key, params String[] replaceValues)
        {
            if (OnGetLoadedText != null)
                return OnGetLoadedText(key, replaceValues);
            else
                return key;
        }

        #endregion
    }
}
