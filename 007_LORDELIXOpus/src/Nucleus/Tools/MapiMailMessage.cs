using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace LORDELIX.Opus.Nucleus.Tools
{
    /// <summary>
    /// A message handed to the system's Simple MAPI mail client (mapi32.dll), which shows it in
    /// its own compose window for the user to send.
    /// </summary>
    public class MapiMailMessage
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;

        private List<string> _recipients = new List<string>();
        private List<string> _files = new List<string>();
        private int _lastError;

        public string Subject;
        public string Body;
        public List<string> Recipients { get { return _recipients; } }
        public List<string> Files { get { return _files; } }

        /// <summary>
        /// The MAPI result of the last ShowDialog: 0 success, 1 cancelled by the user, other values
        /// MAPI errors.
        /// </summary>
        public int LastError { get { return _lastError; } }

        /// <summary>
        /// MAPI wants a single-threaded apartment, so the call runs on its own STA thread; this
        /// returns when the compose window is closed. A failure there, such as a system without
        /// mapi32, is thrown here on the caller's thread.
        /// </summary>
        public void ShowDialog()
        {
            Exception failure = null;
            Thread t = new Thread(delegate()
            {
                try { SendMail(); }
                catch (Exception ex) { failure = ex; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (failure != null)
                throw failure;
        }

        private void SendMail()
        {
            MapiMessage msg = new MapiMessage();
            msg.subject = Subject;
            msg.noteText = Body;
            List<IntPtr> allocated = new List<IntPtr>();
            try
            {
                msg.recipCount = _recipients.Count;
                msg.recips = Allocate(_recipients, allocated, delegate(string r)
                {
                    MapiRecipDesc d = new MapiRecipDesc();
                    d.recipClass = MAPI_TO;
                    d.name = r;
                    d.address = "SMTP:" + r;
                    return d;
                });
                msg.fileCount = _files.Count;
                msg.files = Allocate(_files, allocated, delegate(string f)
                {
                    MapiFileDesc d = new MapiFileDesc();
                    d.position = -1;
                    d.path = f;
                    d.name = System.IO.Path.GetFileName(f);
                    return d;
                });
                _lastError = MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                foreach (IntPtr p in allocated)
                    Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>
        /// Lays the descriptors out one after another in unmanaged memory, as MAPI expects arrays.
        /// </summary>
        private static IntPtr Allocate<T>(List<string> values, List<IntPtr> allocated, Converter<string, T> make) where T : struct
        {
            if (values.Count == 0)
                return IntPtr.Zero;
            int size = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(size * values.Count);
            allocated.Add(ptr);
            for (int i = 0; i < values.Count; i++)
                Marshal.StructureToPtr(make(values[i]), new IntPtr(ptr.ToInt64() + i * size), false);
            return ptr;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flg, int rsv);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
