/*
 * Wraps a native table library called through P/Invoke. The constructor gets an opaque handle, and
 * every later call passes that handle back to the DLL. A table is filled by ReadFile or
 * CreateData, read through the count, search and get methods, edited with SetString and written
 * out with SaveFile. Strings that cross into or out of the DLL are re-encoded byte by byte. Reset
 * passes the handle to the native reset and then sets it to zero.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace LORDELIX.TableImport_Wrapper
{
    public class DHTableImport
    {
        /// <summary>
        /// Opaque pointer returned by _CreateInstance. It is the first argument of every native
        /// call and becomes zero after Reset.
        /// </summary>
        IntPtr p_TableHandle;
		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr _CreateInstance ();

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern bool _CreateData (IntPtr pTable_, [MarshalAs(UnmanagedType.Bool)]bool bUseOldXLSFormat);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern void _ReadFile (IntPtr pTable_, [MarshalAs(UnmanagedType.LPStr)] string filename_);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern int _FindRow (IntPtr pTable_, [MarshalAs(UnmanagedType.LPStr)] string text_, [MarshalAs(UnmanagedType.I4)] int col_);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern int _GetRowCount (IntPtr pTable_);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern int _GetColCount (IntPtr pTable_);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern string _GetString (IntPtr pTable_, [MarshalAs(UnmanagedType.LPStr)] string default_, [MarshalAs(UnmanagedType.I4)] int col_, [MarshalAs(UnmanagedType.I4)] int row_);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern void _SetString (IntPtr pTable_, [MarshalAs(UnmanagedType.LPStr)] string text_, [MarshalAs(UnmanagedType.I4)] int col_, [MarshalAs(UnmanagedType.I4)] int row_);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern void _SaveFile (IntPtr pTable_, [MarshalAs(UnmanagedType.LPStr)] string filename_);

		[DllImport("DHTableImport.DLL", CallingConvention = CallingConvention.Cdecl)]
		static extern void _Reset (IntPtr pTable_);


		/// <summary>
		/// Every public method except Reset checks this flag first. When it is true, the method
		/// returns early with false, -1, 0, an empty string or nothing.
		/// </summary>
		bool b_TableLoaded;

        public DHTableImport()
        {
            // Each wrapper object creates one native instance, and the wrapper holds no other
            // native state.
            p_TableHandle = _CreateInstance();
        }

        public bool ReadFile(string filename)
        {
            if(b_TableLoaded)
                return false;

            // GetEncoding() - https://stackoverflow.com/questions/18636772/encoding-a-string-to-byte-with-different-encoding/29570532
            Encoding encIso = Encoding.GetEncoding("ISO-8859-15");
            // Decoding the UTF-8 bytes as ISO-8859-15 gives one char per byte, so "ä" (bytes C3
            // A4) becomes two chars that the LPStr marshaling then passes on.
            byte[] utf8Bytes = Encoding.UTF8.GetBytes(filename);
            filename = encIso.GetString(utf8Bytes);

            _ReadFile(p_TableHandle, filename);

            return true;
        }

        public bool CreateData(bool bUseOldXLSFormat = false)
        {
            if (b_TableLoaded)
                return false;

            // The native bool result is discarded, so true only means the call was made.
            _CreateData(p_TableHandle, bUseOldXLSFormat);

            return true;
        }

        public int FindRow (string text, int col)
        {
            // Each search first fetches the column count. Only a col greater than that count is
            // rejected here; any other value goes on to the native search.
            if (b_TableLoaded || col > GetColCount())
                return -1;

            return _FindRow (p_TableHandle, text, col);
        }

        public int GetRowCount ()
        {
            if (b_TableLoaded)
                return 0;
            
            return _GetRowCount(p_TableHandle);
        }

        public int GetColCount()
        {
            if (b_TableLoaded)
                return 0;

            return _GetColCount(p_TableHandle);
        }

        public string GetString (int col, int row, string default_)
        {
            // Both counts are fetched from the DLL on every cell read.
            if (b_TableLoaded || col > GetColCount() || row > GetRowCount())
                return "";

            // The returned string is turned into bytes with Encoding.Default, and those bytes are
            // decoded as UTF-8 before being handed to the caller.
            string tmp = _GetString(p_TableHandle, default_, col, row);

            // https://stackoverflow.com/questions/7665712/converting-std-string-with-utf-8-content-to-string-in-c-sharp
            return System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Default.GetBytes(tmp));
        }

        public void SetString (int col, int row, string text)
        {
            // Uses the same bounds check as GetString, and an out-of-range write is silently
            // skipped. The text goes through the reverse of the read path: its UTF-8 bytes are
            // decoded with Encoding.Default before marshaling.
            if (b_TableLoaded || col > GetColCount() || row > GetRowCount())
                return;

            // https://stackoverflow.com/questions/7665712/converting-std-string-with-utf-8-content-to-string-in-c-sharp
            _SetString(p_TableHandle, System.Text.Encoding.Default.GetString(System.Text.Encoding.UTF8.GetBytes(text)), col, row);
        }

        public void SaveFile (string filename)
        {
            if (b_TableLoaded)
                return;

            // GetEncoding() - https://stackoverflow.com/questions/18636772/encoding-a-string-to-byte-with-different-encoding/29570532
            Encoding encIso = Encoding.GetEncoding("ISO-8859-15");
            // Applies the same UTF-8 to ISO-8859-15 byte mapping as ReadFile.
            byte[] utf8Bytes = Encoding.UTF8.GetBytes(filename);
            filename = encIso.GetString(utf8Bytes);

            _SaveFile(p_TableHandle, filename);
        }

        public void Reset ()
        {
            _Reset(p_TableHandle);
            // From here on, every native call from this object receives IntPtr.Zero, since no new
            // instance is created.
            p_TableHandle = System.IntPtr.Zero;
        }

    }
}
