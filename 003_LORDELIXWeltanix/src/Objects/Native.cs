/*
 * Wraps Win32 calls from user32, shell32, kernel32 and advapi32 and builds small helpers on them:
 * reading a window's title, moving a window in the z-order, locating the taskbar and finding who
 * owns a process. GetTaskbarInformation finds the tray window, asks the shell for its rectangle,
 * classifies the screen edge with GetEdge and copies the result into a TaskbarInformation value.
 * ExGetProcessInfoByPID passes a process handle to DumpUserInfo, which opens the process token and
 * calls ProcessTokenToSid to copy the owning user's SID into unmanaged memory; the caller turns
 * that into a SID string and frees it. GetProcessInfoByPID reaches similar owner data through WMI
 * instead. Failures are caught and reported as false, an empty string or "Unknown" rather than
 * thrown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace LORDELIX.Weltanix.Objects
{
    public class Native
    {
        //
        // Methods from the LORDELIX.Weltanix.Native
        //

        #region Native

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct HWND__
        {
            internal int unused;
        }

        #endregion

        //
        // Methods from CAD2D_OpenFile
        //

        #region CAD2D_OpenFile

        internal struct tagRECT
        {
            internal int left;
            internal int top;
            internal int right;
            internal int bottom;
        }

        /// <summary>
        /// A C# struct is laid out sequentially by default, so the field order here is the order
        /// the shell reads; cbSize must hold the marshalled size before the struct is passed to
        /// SHAppBarMessage.
        /// </summary>
        internal struct APPBARDATA
        {
            internal uint cbSize;
            internal IntPtr hWnd;
            internal uint uCallbackMessage;
            internal uint uEdge;
            /// <summary>
            /// Filled in by the shell call in GetTaskbarInformation, which then reads it as the
            /// taskbar bounds and hands it to GetEdge.
            /// </summary>
            internal tagRECT rc;
            internal int lParam;
        }

        internal const int NO_ERROR = 0;
        internal const int MIB_TCP_STATE_CLOSED = 1, MIB_TCP_STATE_LISTEN = 2, MIB_TCP_STATE_SYN_SENT = 3,
            MIB_TCP_STATE_SYN_RCVD = 4, MIB_TCP_STATE_ESTAB = 5, MIB_TCP_STATE_FIN_WAIT1 = 6,
            MIB_TCP_STATE_FIN_WAIT2 = 7, MIB_TCP_STATE_CLOSE_WAIT = 8, MIB_TCP_STATE_CLOSING = 9,
            MIB_TCP_STATE_LAST_ACK = 10, MIB_TCP_STATE_TIME_WAIT = 11, MIB_TCP_STATE_DELETE_TCB = 12;
        internal const int TOKEN_QUERY = 8;
        /// <summary>
        /// These edge numbers match the values GetEdge returns and the Position_ constants of
        /// TaskbarInformation, so an edge means the same number in all three places.
        /// </summary>
        private const int ABE_LEFT = 0, ABE_TOP = 1, ABE_RIGHT = 2, ABE_BOTTOM = 3;
        private const int ERROR_NO_MORE_ITEMS = 259;
        private const int MAXSIZE = 16384;

        /// <summary>
        /// Read straight from the buffer that GetTokenInformation fills; its Sid field points into
        /// that same buffer rather than to separate memory.
        /// </summary>
        private struct TOKEN_USER
        {

            internal _SID_AND_ATTRIBUTES User;
        }

        internal struct _SID_AND_ATTRIBUTES
        {
            internal IntPtr Sid;
            internal int Attributes;
        }

        private enum TOKEN_INFORMATION_CLASS
        {
            /// <summary>
            /// The buffer receives a TOKEN_USER structure that contains the user account of the token.
            /// </summary>
            TokenUser = 1,
            /// <summary>
            /// The buffer receives a TOKEN_GROUPS structure that contains the group accounts associated with the token.
            /// </summary>
            TokenGroups,
            /// <summary>
            /// The buffer receives a TOKEN_PRIVILEGES structure that contains the privileges of the token.
            /// </summary>
            TokenPrivileges,
            /// <summary>
            /// The buffer receives a TOKEN_OWNER structure that contains the default owner security identifier (SID) for newly created objects.
            /// </summary>
            TokenOwner,
            /// <summary>
            /// The buffer receives a TOKEN_PRIMARY_GROUP structure that contains the default primary group SID for newly created objects.
            /// </summary>
            TokenPrimaryGroup,
            /// <summary>
            /// The buffer receives a TOKEN_DEFAULT_DACL structure that contains the default DACL for newly created objects.
            /// </summary>
            TokenDefaultDacl,

            /// <summary>
            /// The buffer receives a TOKEN_SOURCE structure that contains the source of the token. TOKEN_QUERY_SOURCE access is needed to retrieve this information.
            /// </summary>
            TokenSource,
            /// <summary>
            /// The buffer receives a TOKEN_TYPE value that indicates whether the token is a primary or impersonation token.
            /// </summary>
            TokenType,
            /// <summary>
            /// The buffer receives a SECURITY_IMPERSONATION_LEVEL value that indicates the impersonation level of the token. If the access token is not an impersonation token, the function fails.
            /// </summary>
            TokenImpersonationLevel,
            /// <summary>
            /// The buffer receives a TOKEN_STATISTICS structure that contains various token statistics.
            /// </summary>
            TokenStatistics,
            /// <summary>
            /// The buffer receives a TOKEN_GROUPS structure that contains the list of restricting SIDs in a restricted token.
            /// </summary>
            TokenRestrictedSids,
            /// <summary>
            /// The buffer receives a DWORD value that indicates the Terminal Services session identifier that is associated with the token.
            /// </summary>
            TokenSessionId,
        }

        [DllImport("advapi32", EntryPoint = "OpenProcessToken")]
        private static extern bool OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess,

           ref System.IntPtr TokenHandle);
        [DllImport("kernel32", EntryPoint = "GetCurrentProcess")]
        private static extern System.IntPtr GetCurrentProcess();

        [DllImport("advapi32", EntryPoint = "GetTokenInformation",
        CharSet = CharSet.Auto)]
        private static extern bool GetTokenInformation(
        IntPtr hToken,
        TOKEN_INFORMATION_CLASS tokenInfoClass,
        IntPtr TokenInformation,
        int tokeInfoLength,
        ref int reqLength);

        [DllImport("kernel32", EntryPoint = "CloseHandle")]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32", EntryPoint = "LookupAccountSid",
        CharSet = CharSet.Auto)]
        private static extern bool LookupAccountSid([MarshalAs(UnmanagedType.LPTStr), In]string lpSystemName,
           IntPtr pSid,
           StringBuilder Account,
           ref int cbName,
           StringBuilder DomainName,
           ref int cbDomainName,
           ref int peUse);
        [DllImport("advapi32", EntryPoint = "ConvertSidToStringSid",
        CharSet = CharSet.Auto)]
        private static extern bool ConvertSidToStringSid(IntPtr pSID, [MarshalAs(UnmanagedType.LPTStr), In, Out]ref string pStringSid);

        [DllImport("advapi32", EntryPoint = "ConvertStringSidToSid",
        CharSet = CharSet.Auto)]
        private static extern bool ConvertStringSidToSid([MarshalAs(UnmanagedType.LPTStr), In]string pStringSid, ref IntPtr pSID);
        [DllImport("user32.dll", EntryPoint = "GetWindowTextLength",
        CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowText",
        CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// Asks for the title length first and sizes the buffer to it plus one for the terminating
        /// null, so a 12-character title gets a 13-character buffer and is read in full; a window
        /// without a title gives length 0 and an empty string.
        /// </summary>
        public static string GetWindowText(IntPtr hWnd)
        {

            int len = GetWindowTextLength(hWnd);
            StringBuilder sb = new StringBuilder(len + 1);
            GetWindowText(hWnd, sb, sb.Capacity);
            return sb.ToString();

        }

        [DllImport("user32.dll", EntryPoint = "GetTopWindow")]
        public static extern IntPtr GetTopWindow([In] IntPtr hWnd);


        /// <summary>
        /// Imported under another name; uCmd takes the GW_ values declared below, for example
        /// GW_HWNDNEXT to step to the window below hWnd in the z-order.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindow")]
        public static extern IntPtr GetNextWindow([In] IntPtr hWnd, int uCmd);

        [DllImport("user32.dll", EntryPoint = "GetParent")]
        public static extern IntPtr GetParent([In] IntPtr hWnd);

        internal const int GW_HWNDFIRST = 0, GW_HWNDLAST = 1;
        public const int GW_HWNDNEXT = 2, GW_HWNDPREV = 3;

        [DllImport("user32.dll", EntryPoint = "FindWindowW")]
        private static extern IntPtr FindWindowW(
        [MarshalAs(UnmanagedType.LPWStr), In]string lpClassName,
        [MarshalAs(UnmanagedType.LPWStr), In]string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        /// <summary>
        /// ZOrder combines NOMOVE and NOSIZE so the position and size arguments are ignored and
        /// only the z-order changes, NOACTIVATE so focus stays where it is, and SHOWWINDOW so the
        /// window is shown.
        /// </summary>
        private const uint SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_SHOWWINDOW = 0x0040, SWP_NOACTIVATE = 0x0010;

        [DllImport("shell32.dll", EntryPoint = "SHAppBarMessage", CallingConvention = CallingConvention.StdCall)]
        internal static extern uint SHAppBarMessage(uint dwMessage, ref APPBARDATA pData);

        [DllImport("user32.dll", EntryPoint = "PostMessageA", CharSet = CharSet.Auto)]
        internal static extern int PostMessage(int hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// Value returned by GetTaskbarInformation; Postion holds one of the Position_ constants,
        /// or -1 from the switch default, and Height and Width are made non-negative before they
        /// are stored.
        /// </summary>
        [Serializable]
        public struct TaskbarInformation
        {
            public const int Position_Top = 1;
            public const int Position_Left = 0;
            public const int Position_Right = 2;
            public const int Position_Bottom = 3;
            public int Postion;
            public int Left, Right, Top, Bottom;
            public int Height, Width;
            public IntPtr Handle;
        }

        /// <summary>
        /// Guesses the edge from the rectangle's shape alone, written here as (left, top, right,
        /// bottom). A bar whose top equals its left is left-docked when taller than wide, so
        /// (0,0,60,1080) gives 0, and top-docked when wider than tall, so (0,0,1920,40) gives 1.
        /// Otherwise a top greater than left, as in (0,1040,1920,1080), gives 3 for bottom, and
        /// anything else, as in (1860,0,1920,1080), gives 2 for right; a rectangle with top equal
        /// to left and bottom equal to right also falls through to 2.
        /// </summary>
        private static uint GetEdge(tagRECT rc)
        {
            uint edge = 0;
            if ((rc.top == rc.left) && (rc.bottom > rc.right))
                edge = 0;
            else if ((rc.top == rc.left) && (rc.bottom < rc.right))
                edge = 1;
            else if (rc.top > rc.left)
                edge = 3;
            else
                edge = 2;
            return edge;
        }

        /// <summary>
        /// Reads the token's user into a fixed 256-byte buffer and, on success, copies the SID into
        /// a fresh HGlobal block owned by the caller; SID stays IntPtr.Zero when
        /// GetTokenInformation fails.
        /// </summary>
        private static bool ProcessTokenToSid(IntPtr token, out IntPtr SID)
        {
            TOKEN_USER tokUser;
            IntPtr pstr = Marshal.AllocHGlobal(256);
            bool bSuccess = false;
            SID = IntPtr.Zero;



            try
            {


                // Serves both as the buffer size given to GetTokenInformation and as the variable
                // that receives the length the API reports.
                int Access = 256;

                bSuccess = GetTokenInformation(token, TOKEN_INFORMATION_CLASS.TokenUser, pstr, Access, ref Access);
                if (bSuccess)
                {
                    tokUser = (TOKEN_USER)Marshal.PtrToStructure(pstr, typeof(TOKEN_USER));

                    // tokUser.User.Sid points inside pstr, which the finally block frees, so the
                    // SID is rebuilt as a SecurityIdentifier and its bytes are copied into memory
                    // that outlives this method.
                    SecurityIdentifier sidCopy = new SecurityIdentifier(tokUser.User.Sid);
                    byte[] sidBytes = new byte[sidCopy.BinaryLength];
                    sidCopy.GetBinaryForm(sidBytes, 0);
                    SID = Marshal.AllocHGlobal(sidBytes.Length);
                    Marshal.Copy(sidBytes, 0, SID, sidBytes.Length);
                }

                return bSuccess;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The buffer is released on every path, including after a successful read; the
                // returned SID is a separate copy that the caller frees with FreeHGlobal.
                Marshal.FreeHGlobal(pstr);
            }
        }




        /// <summary>
        /// Returns the process name for PID and sets SID to the owner's SID string when the token
        /// can be read, leaving it empty otherwise. Any exception, such as GetProcessById throwing
        /// for a PID with no running process or access to the handle being refused, yields
        /// "Unknown".
        /// </summary>
        internal static string ExGetProcessInfoByPID(int PID,out string SID)
        {
            IntPtr pVoid = IntPtr.Zero;
            SID = string.Empty;


            try
            {


                System.Diagnostics.Process ThisProcess = System.Diagnostics.Process.GetProcessById(PID);
                // DumpUserInfo is given the process handle, not a token; it opens the token
                // itself.
                if (DumpUserInfo(ThisProcess.Handle, out pVoid))
                {
                    // pVoid was allocated with AllocHGlobal in ProcessTokenToSid, so FreeHGlobal
                    // is the matching release once the string form has been produced.
                    ConvertSidToStringSid(pVoid, ref SID);
                    Marshal.FreeHGlobal(pVoid);
                }

                return ThisProcess.ProcessName;



            }
            catch
            {
                return "Unknown";
            }




        }

        /// <summary>
        /// Looks the process up through the WMI class Win32_Process. On a match it fills User and
        /// Domain from GetOwner, turning a null from WMI into an empty string, and returns the
        /// owner SID string from GetOwnerSid. With no match it returns "Unknown" and leaves User
        /// and Domain empty; on an exception it returns an empty string.
        /// </summary>
        internal static string GetProcessInfoByPID(int PID, out string User, out string Domain)
        {
            User = string.Empty;
            Domain = string.Empty;
            string ProcessName = string.Empty;
            string key = string.Empty;



            try
            {


                ObjectQuery sq = new ObjectQuery("Select * from Win32_Process Where ProcessID = '" + PID + "'");

                //Execute the query

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(sq);
                // Get is called here and again for the loop, so the WMI query runs twice; this
                // count check lets a missing PID return "Unknown" instead of an empty string.
                if (searcher.Get().Count == 0)
                {
                    return "Unknown";
                }

                foreach (ManagementObject mo in searcher.Get())
                {
                    string[] argList = new string[2];


                    // WMI writes the method's out parameters into the array it is given, with the
                    // user at index 0 and the domain at index 1.
                    mo.InvokeMethod("GetOwner", (object[])argList);
                    ProcessName = (string)mo["Name"];
                    User = argList[0];
                    if (User == null)
                    {
                        User = string.Empty;
                    }

                    Domain = argList[1];
                    if (Domain == null)
                    {
                        Domain = string.Empty;
                    }

                    object[] argList2 = new string[1];

                    mo.InvokeMethod("GetOwnerSid", (object[])argList2);
                    key = (string)argList2[0];
                    // Returns from inside the loop, so only the first matching object is read.
                    return key;
                }


            }
            catch
            {
                return key;
            }

            return key;
        }

        [DllImport("shell32.dll", EntryPoint = "FindExecutable")]
        private static extern long FindExecutableA(string lpFile, string lpDirectory, StringBuilder lpResult);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", EntryPoint = "BringWindowToTop")]
        public static extern bool BringWindowToTop([In] IntPtr hWnd);

        /// <summary>
        /// Asks the shell which program opens the file at Path; a return value of 32 or more is
        /// taken as success and Name then holds that program's path, while anything lower gives an
        /// empty string.
        /// </summary>
        internal static string FindExe(string Path)
        {
            StringBuilder Name = new StringBuilder(1024);
            long s = 0L;
            s = FindExecutableA(Path, string.Empty, Name);
            if (s >= 32)
            {
                return Name.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// pToken is a process handle passed to OpenProcessToken with query access only. The token
        /// handle opened here is closed after ProcessTokenToSid has copied the SID, and on success
        /// SID is unmanaged memory the caller frees with FreeHGlobal.
        /// </summary>
        internal static bool DumpUserInfo(IntPtr pToken, out IntPtr SID)
        {
            // Same value as the class constant TOKEN_QUERY, which this local hides.
            int TOKEN_QUERY = 0x00000008;
            System.IntPtr token = System.IntPtr.Zero;
            bool bSuccess = false;
            SID = IntPtr.Zero;

            try
            {



                if (OpenProcessToken(pToken, TOKEN_QUERY, ref token))
                {
                    bSuccess = ProcessTokenToSid(token, out SID);
                    CloseHandle(token);
                }

                return bSuccess;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Change the z order of a window
        /// </summary>
        /// <param name="window">Z-order moving</param>
        /// <param name="behindWindow">Z-Order unmoving</param>
        public static void ZOrder(IntPtr window, IntPtr behindWindow)
        {
            // window is placed directly after behindWindow in the z-order, that is just beneath
            // it; the zero position and size are ignored because of the flags.
            SetWindowPos(window, behindWindow, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE | SWP_SHOWWINDOW);
        }
        #endregion

        //
        // Methods from LORDELIX.WELTANIX
        //

        #region ToolAdapter

        public static TaskbarInformation GetTaskbarInformation()
        {
            // Reports the bounds, size, edge and handle of the window of class Shell_TrayWnd,
            // taking its rectangle from the shell rather than from the window itself.
            TaskbarInformation info = new TaskbarInformation();
            Native.APPBARDATA data = new Native.APPBARDATA();
            // cbSize is set from the marshalled size, as the shell requires for APPBARDATA.
            data.cbSize = (uint)Marshal.SizeOf(typeof(Native.APPBARDATA));
            // Taskbar windows hook
            IntPtr wHandle = FindWindowW("Shell_TrayWnd", null);
            data.hWnd = wHandle;
            // Message 5 is sent with the tray handle, and the lines after it read data.rc as the
            // taskbar rectangle.
            SHAppBarMessage((uint)5, ref data);
            uint edge = GetEdge(data.rc);
            info.Left = data.rc.left;
            info.Right = data.rc.right;
            info.Top = data.rc.top;
            info.Bottom = data.rc.bottom;
            info.Handle = data.hWnd;
            // Differences are made non-negative, so a rectangle with top 1080 and bottom 1040
            // still yields a Height of 40.
            info.Height = info.Bottom - info.Top;
            if (info.Height < 0)
                info.Height = info.Height * -1;
            info.Width = info.Right - info.Left;
            if (info.Width < 0)
                info.Width = info.Width * -1;
            // Maps the GetEdge number to the matching Position_ constant; the numbers coincide, so
            // 3 becomes Position_Bottom, which is also 3.
            switch (edge)
            {
                case 0: info.Postion = TaskbarInformation.Position_Left;
                    break;
                case 2: info.Postion = TaskbarInformation.Position_Right;
                    break;
                case 1: info.Postion = TaskbarInformation.Position_Top;
                    break;
                case 3: info.Postion = TaskbarInformation.Position_Bottom;
                    break;
                default:
                    info.Postion = -1;
                    break;

            }
            return info;
        }

        #endregion
    }
}
