/*
 * Wraps a native table library so that managed code can load, edit, query and save a grid of
 * string cells that lives in native memory. Each instance creates a fresh GUID string, and every
 * native call passes it so the library can tell one instance's table apart from another's. All
 * native calls go through one static lock, and most failures are reported through
 * CDHTraceEx.Assert and turned into a default return value instead of an exception. Rows can be
 * enumerated as string arrays, and typed getters parse cell text into numbers with a fallback
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using LORDELIX.Logging;

namespace LORDELIX.DHTable
{
    /// <summary>
    /// Must be disposed, ideally in a using block, because the table stays in native memory until
    /// Reset is called for its GUID, and the finalizer reports instances that were never disposed.
    /// </summary>
    public class CSimpleTableEditor : IDisposable, IEnumerable<string[]>
    {
        /// <summary>
        /// Set by Dispose so that the finalizer can tell whether the native table was already
        /// released.
        /// </summary>
        private bool m_bIsDisposed;
        /// <summary>
        /// Static, so one lock is shared by all instances and every native call in the process is
        /// serialized, not just the calls made through one instance.
        /// </summary>
        private static object m_DHTFileLock = new object();

        #region IEnumerable support
        public IEnumerator<string[]> GetEnumerator()
        {
            return GenerateEnumerable().GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GenerateEnumerable().GetEnumerator();
        }
        /// <summary>
        /// Reads the table lazily, one row per step, so each row's cells are fetched only when the
        /// caller moves to that row.
        /// </summary>
        IEnumerable<string[]> GenerateEnumerable()
        {
            // The error codes -1 and -2 from GetRowCount are negative, so in those cases the loop
            // body never runs and the sequence is empty.
            long rows = GetRowCount();

            for (long row = 0; row < rows; row++)
            {
                long cols = GetColCount(row);
                string[] list = new string[cols];
                for (long col = 0; col < cols; col++)
                {
                    // Empty cells come back as "" through GetString's default value, so each array
                    // slot holds a string.
                    list[col] = GetString(col, row);
                }
                yield return list;
            }
        }
        #endregion

        #region LORDELIX-T-FileTable Touch
        /// <summary>
        /// Each entry point takes the instance GUID as its first argument, and that GUID selects
        /// which native table the call acts on.
        /// </summary>
        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ReadFileG(string sGUID, string sFileName);

        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DHSetAccessMode(string sKey);

        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SaveFileG(string sGUID, string sFileName);

        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void Reset(string sGUID);

        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetValueStringG(string sGUID, Int32 iCol, Int32 iRow, string sValue);

        /// <summary>
        /// The marshaller copies the returned ANSI string into a managed string and then frees the
        /// native buffer with CoTaskMemFree, so the library must allocate the buffer with the COM
        /// task allocator.
        /// </summary>
        [DllImport("DHTableXII.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        private static extern string GetValueStringSaveTaskMemAlloc(string sGUID, Int32 iCol, Int32 iRow);
            
        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 GetRowCountG(string sGUID);

        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 GetColCountG(string sGUID, Int32 iRow);

        [DllImport("DHTableXII.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DelRowG(string sGUID, Int32 iRow);


        #endregion

        #region Konstruktion
        /// <summary>
        /// Key for this instance's table in the native library, and the first argument of every
        /// native call; methods check it is non-empty before any call.
        /// </summary>
        private string m_sGuid = "";
        /// <summary>
        /// Source location of the code that created the object, kept so the finalizer's report can
        /// point at an instance that was not disposed.
        /// </summary>
        private string m_sFileAndLine = "";
        public CSimpleTableEditor()
        {
            m_sGuid = System.Guid.NewGuid().ToString();
            // Skips two frames above this constructor to record the creator's location; without
            // debug symbols the file name can be null and the line number 0.
            System.Diagnostics.StackFrame oFrame = new System.Diagnostics.StackFrame(2, true);
            m_sFileAndLine = string.Format("{0}({1})", oFrame.GetFileName(), oFrame.GetFileLineNumber());
            lock (m_DHTFileLock)
            { 
                try
                {
                    // Passes a fixed key to the library under the shared lock before the table is
                    // used; a failure is only reported through the assertion and construction
                    // continues.
                    DHSetAccessMode("<ACCESS_MODE_KEY>");
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }
        }

        /// <summary>
        /// Loads the table on initialisation
        /// </summary>
        /// <param name="path">Path of the table file</param>
        public CSimpleTableEditor(string path)
        {
            m_sGuid = System.Guid.NewGuid().ToString();
            System.Diagnostics.StackFrame oFrame = new System.Diagnostics.StackFrame(2, true);
            m_sFileAndLine = string.Format("{0}({1})", oFrame.GetFileName(), oFrame.GetFileLineNumber());
            lock (m_DHTFileLock)
            {
                try
                {
                    DHSetAccessMode("<ACCESS_MODE_KEY>");
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }

            // ReadFile returns false only when the GUID is empty, so this exception is not raised
            // for a missing file; such a file is skipped and the table stays empty.
            if (!ReadFile(path))
            {
                throw new FileLoadException("Couldn't load file \"" + path + "\"", path);
            }
        }

        /// <summary>
        /// Releases the native table by calling Reset with this instance's GUID; the flag is set
        /// before the call, so a failing Reset still counts as disposed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (string.IsNullOrEmpty(m_sGuid))
                {
                    CDHTraceEx.Assert(false, "Empty m_sGuid");
                    return;
                }

                m_bIsDisposed = true;
                lock (m_DHTFileLock)
                {
                    try
                    {
                        Reset(m_sGuid);
                    }
                    catch (Exception ex)
                    {
                        CDHTraceEx.Assert(false, ex.Message);
                    }
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Destruktor
        /// Meldet, wenn Dispose nicht aufgerufen wurde.
        /// Es muss darauf geachtet werden, dass Dispose aufgerufen wird.
        /// </summary>
        ~CSimpleTableEditor()
        {
            // Runs only when Dispose was never called: it reports the creator's location and then
            // releases the native table itself.
            if (!m_bIsDisposed)
            {
                CDHTraceEx.Assert(false, "CSimpleTableEditor not in using: " + m_sFileAndLine);
                Dispose();
            }
        }
        #endregion
        
        /// <summary>
        /// Loads the file into this instance's table; a nonexistent path is skipped without error,
        /// and native exceptions are reported, so the result is true whenever the GUID is set.
        /// </summary>
        public bool ReadFile(string sFileName)
        {
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return false;
            }

            lock (m_DHTFileLock)
            {
                try
                {
                    if (File.Exists(sFileName))
                    {
                        ReadFileG(m_sGuid, sFileName);
                    }
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike the other native wrappers, this one rethrows a native exception after reporting
        /// it, so a failed save reaches the caller.
        /// </summary>
        public bool SaveFile(string sFileName)
        {
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return false;
            }
            lock (m_DHTFileLock)
            {
                try
                {
                    SaveFileG(m_sGuid, sFileName);
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the native row count, -1 when the GUID is empty, or -2 when the native call
        /// threw; callers must treat negative values as errors.
        /// </summary>
        public int GetRowCount()
        {
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return -1;
            }

            Int32 iRow;
            lock (m_DHTFileLock)
            {
                try
                {
                    iRow = GetRowCountG(m_sGuid);
                }
                catch (Exception ex)
                {
                    // Chosen so callers can tell a native failure (-2) apart from a missing GUID
                    // (-1).
                    iRow = -2;
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }
            return iRow;
        }

        /// <summary>
        /// Narrows the long row index to int for the native call; the int overload returns -1 or -2
        /// on error, just as GetRowCount does.
        /// </summary>
        public int GetColCount(long iRow)
        {
            return GetColCount((int)iRow);
        }

        public int GetColCount(int iRow)
        {
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return -1;
            }

            Int32 iCol;
            lock (m_DHTFileLock)
            {
                try
                {
                    iCol = GetColCountG(m_sGuid, iRow);
                }
                catch (Exception ex)
                {
                    iCol = -2;
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }
            return iCol;
        }

        public bool SetValue(long iCol, int iRow, string sValue)
        {
            return SetValue((int)iCol, iRow, sValue);
        }
        public bool SetValue(int iCol, long iRow, string sValue)
        {
            return SetValue(iCol, (int)iRow, sValue);
        }
        public bool SetValue(long iCol, long iRow, string sValue)
        {
            return SetValue((int)iCol, (int)iRow, sValue);
        }
        /// <summary>
        /// All SetValue overloads end here after narrowing their indexes to int; the result is
        /// false only when the GUID is empty, even if the native write throws.
        /// </summary>
        public bool SetValue(int iCol, int iRow, string sValue)
        {
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return false;
            }

            // A null value leaves the cell unchanged and still counts as success, because nothing
            // is sent to the library.
            if (sValue == null)
            {
                return true;
            }

            lock (m_DHTFileLock)
            {
                try
                {
                    SetValueStringG(m_sGuid, iCol, iRow, sValue);
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }
            return true;
        }

        public bool SetValue(int iCol, int iRow, int iValue)
        {
            return SetValue(iCol, iRow, iValue.ToString());
        }

        /// <summary>
        /// Reads the cell as text and parses it: for example, "42" gives true and 42, while "abc"
        /// or an empty cell gives false and 0.
        /// </summary>
        public bool GetValue(int iCol, int iRow, out int iValue)
        {
            string sValue = "";
            iValue = 0;
            if (!GetValue(iCol, iRow, out sValue))
            {
                return false;
            }

            return int.TryParse(sValue, out iValue);
        }

        /// <summary>
        /// Returns true whenever the GUID is set; a native exception leaves the value as "", so a
        /// read that failed looks like an empty cell.
        /// </summary>
        public bool GetValue(int iCol, int iRow, out string sValue)
        {
            sValue = "";
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return false;
            }

            lock (m_DHTFileLock)
            {
                try
                {
                    sValue = GetValueStringSaveTaskMemAlloc(m_sGuid, iCol, iRow);
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                    sValue = "";
                }
            }
            return true;
        }

        /// <summary>
        /// Falls back to lDefault both when the GUID is empty and when the text does not parse, so
        /// an empty cell or "12x" gives lDefault, while "12" gives 12.
        /// </summary>
        public long GetLong(int iCol, int iRow, long lDefault)
        {
            long lRet = 0;
            string sValue = "";
            if (!GetValue(iCol, iRow, out sValue))
            {
                return lDefault;
            }

            if (!long.TryParse(sValue, out lRet))
            {
                return lDefault;
            }

            return lRet;
        }

        /// <summary>
        /// double.TryParse without a format provider uses the current culture, so "1.5" can parse
        /// to a different value, or fail and return dDefault, under a culture whose decimal
        /// separator is a comma.
        /// </summary>
        public double GetDouble(int iCol, int iRow, double dDefault)
        {
            double dRet = 0;
            string sValue = "";
            if (!GetValue(iCol, iRow, out sValue))
            {
                return dDefault;
            }

            if (!double.TryParse(sValue, out dRet))
            {
                return dDefault;
            }

            return dRet;
        }

        /// <summary>
        /// Treats an empty cell the same as a failed read and returns sDefault in both cases, so
        /// callers cannot tell an empty cell from a missing one.
        /// </summary>
        public string GetString(int iCol, int iRow, string sDefault = "")
        {
            string sRet = "";
            if (!GetValue(iCol, iRow, out sRet))
            {
                return sDefault;
            }
            else if (sRet == "")
            {
                return sDefault;
            }

            return sRet;
        }

        /// <summary>
        /// Narrows the column index to int and then applies the same empty-cell and failure rules
        /// as the int overload.
        /// </summary>
        public string GetString(long iCol, int iRow, string sDefault = "")
        {
            string sRet = "";
            if (!GetValue((int)iCol, iRow, out sRet))
            {
                return sDefault;
            }
            else if (sRet == "")
            {
                return sDefault;
            }

            return sRet;
        }

        public string GetString(int iCol, long iRow, string sDefault = "")
        {
            string sRet = "";
            if (!GetValue(iCol, (int)iRow, out sRet))
            {
                return sDefault;
            }
            else if (sRet == "")
            {
                return sDefault;
            }

            return sRet;
        }

        public string GetString(long iCol, long iRow, string sDefault = "")
        {
            string sRet = "";
            if (!GetValue((int)iCol, (int)iRow, out sRet))
            {
                return sDefault;
            }
            else if (sRet == "")
            {
                return sDefault;
            }

            return sRet;
        }

        /// <summary>
        /// The row index is narrowed to int before the native delete, and a native exception is
        /// only reported, so the result is true whenever the GUID is set.
        /// </summary>
        public bool DelRow(long row)
        {
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return false;
            }

            lock (m_DHTFileLock)
            {
                try
                {
                    DelRowG(m_sGuid, (int)row);
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }
            return true;
        }

        /// <summary>
        /// Clears this instance's table through the same native Reset that Dispose uses, but does
        /// not mark the object as disposed, so the instance stays usable afterwards.
        /// </summary>
        public bool Reset()
        {
            if (string.IsNullOrEmpty(m_sGuid))
            {
                CDHTraceEx.Assert(false, "Empty m_sGuid");
                return false;
            }

            lock (m_DHTFileLock)
            {
                try
                {
                    Reset(m_sGuid);
                }
                catch (Exception ex)
                {
                    CDHTraceEx.Assert(false, ex.Message);
                }
            }
            return true;
        }
    }
}
