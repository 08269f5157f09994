/*
 * Wraps one DbCommand whose connection is opened when the command is created through
 * DatabaseManager.GetSQLCommand and closed on Dispose. Callers set the text with SetCommand, add
 * parameters with AddParam or AddMSParam, then run GetData for a DataSet or SetData for a
 * statement, reading LastException after a false result. Parameters stay on the command across
 * runs until ClearParams, so reusing one instance for another statement needs a clear first. The
 * finalizer asserts, with the requesting file and line, when an instance was never disposed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using LORDELIX.Logging;

namespace LORDELIX.Database
{
    public class SQLCommand : System.IDisposable
    {
        private DatabaseManager _DBMan;
        private DbCommand _DBCmd;
        private bool _bIsDisposed = false;
        private Exception _LastException;
        /// <summary>
        /// Holds the file and line of the code that requested this command, shown in the
        /// finalizer's assertion; it stays null when the constructor returns early.
        /// </summary>
        readonly string _sFileAndLine;

        /// <summary>
        /// Never returns null: when nothing is stored, the getter stores and returns a placeholder
        /// exception, so later reads return that same object. A successful run does not reset it,
        /// so a value here may come from an earlier failure.
        /// </summary>
        public Exception LastException
        {
            get
            {
                if (_LastException == null)
                {
                    _LastException = new Exception("_LastException was Null");
                }

                return _LastException;
            }

            internal set
            {
                this._LastException = value;
            }
        }

        private SQLCommand()
        {
            //to avoid using
            CDHTraceEx.Assert(false);
        }

        /// <summary>
        /// With a null or uninitialized manager it returns early and leaves _DBMan and _DBCmd null,
        /// so every later method asserts and returns false, null, 0 or an empty string.
        /// </summary>
        internal SQLCommand(DatabaseManager DBMan)
        {
            if (DBMan == null)
            {
                CDHTraceEx.Assert(false);
                return;
            }

            if (!DBMan.IsInitialized())
            {
                CDHTraceEx.Assert(false);
                return;
            }

            
            //Debugcode: BEGIN
            StackFrame sfStackFrame = new StackFrame(2, true);
            // Frame 0 is this constructor and frame 1 is DatabaseManager.GetSQLCommand, so frame 2
            // is the code that asked for the command; file and line come from debug symbols and
            // may be missing.
            _sFileAndLine = String.Format("{0}({1})",
                sfStackFrame.GetFileName(),
                sfStackFrame.GetFileLineNumber());
            //Debugcode: END

            DatabaseManager.LogEntry("SQLCommand Constructor:" + _sFileAndLine);
            _DBMan = DBMan;
            // Opens the connection at once, so it is held from construction until Dispose.
            InitDBCommand();
        }

        /// <summary>
        /// Runs on the finalizer thread. It leaves the command and connection alone, since they
        /// may already have been finalized.
        /// </summary>
        ~SQLCommand()
        {
            DatabaseManager.LogEntry("SQLCommand destruct");
            // An undisposed instance means Dispose(true) never closed the connection;
            // Dispose(false) only clears the manager reference.
            if (!_bIsDisposed)
            {
                CDHTraceEx.Assert(false, "SQLCommand not in using: " + _sFileAndLine);

                Dispose(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The flag is set first, so when the finalizer runs after an explicit Dispose it only logs
        /// and skips the assertion; Dispose() does not suppress finalization.
        /// </summary>
        private void Dispose(bool bDisposing)
        {
            DatabaseManager.LogEntry("SQLCommand Dispose");
            _bIsDisposed = true;

            if (_DBMan != null)
            {
                DatabaseManager.LogEntry("SQLCommand Dispose 1");
                _DBMan = null;
            }

            // Only the explicit path touches the command, closing the connection before disposing
            // the command; setting _DBCmd to null makes a second Dispose skip this block.
            if (bDisposing && _DBCmd != null)
            {
                DatabaseManager.LogEntry("SQLCommand Dispose 2");
                _DBCmd.Connection.Close();
                _DBCmd.Dispose();
                _DBCmd = null;
            }
        }

        public DataSet GetData()
        {
            if (_DBMan == null)
            {
                CDHTraceEx.Assert(false);
                return null;
            }

            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return null;
            }

            // An empty query asserts and returns null without reaching the database.
            if (_DBCmd.CommandText.Length == 0)
            {
                CDHTraceEx.Assert(false, "No Query");
                return null;
            }

            // Returns null on failure; the cause appears only in the log, because the manager's
            // GetData does not set LastException.
            return _DBMan.GetData(_DBCmd);
        }

        public bool SetData()
        {
            if (_DBMan == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            if (_DBCmd.CommandText.Length == 0)
            {
                CDHTraceEx.Assert(false, "No Query");
                return false;
            }

            // Passes this instance so the manager can store a failure in LastException; the guard
            // failures above do not set it.
            return _DBMan.SetData(_DBCmd, this);
        }


        private void InitDBCommand()
        {
            _DBCmd = _DBMan.GetDBCommand();

            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
            }
        }

        /// <summary>
        /// The command type is set on every call, so switching between stored procedure and text
        /// works; existing parameters are kept.
        /// </summary>
        public void SetCommand(string sText, bool bIsStoredProcedure = false)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return;
            }

            if (bIsStoredProcedure)
            {
                _DBCmd.CommandType = System.Data.CommandType.StoredProcedure;
            }
            else
            {
                _DBCmd.CommandType = System.Data.CommandType.Text;
            }
            _DBCmd.CommandText = sText;

        }

        public string GetCommand()
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return "";
            }

            return _DBCmd.CommandText;

        }

        /// <summary>
        /// Lets the caller choose the DbType, while the AddParam overloads below fix it by value
        /// type. Parameters are added in call order.
        /// </summary>
        public bool AddMSParam(string sName, DbType Type, object Value)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            DbParameter Param = _DBMan.CreateParameter();
            Param.ParameterName = sName;
            Param.DbType = Type;
            Param.Value = Value;
            _DBCmd.Parameters.Add(Param);
            return true;
        }


        public bool AddParam(string sName, int iValue)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            DbParameter Param = _DBMan.CreateParameter();
            Param.ParameterName = sName;
            Param.DbType = DbType.Int32;
            Param.Value = iValue;
            _DBCmd.Parameters.Add(Param);
            return true;
        }

        public bool AddParam(string sName, double dValue)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            DbParameter Param = _DBMan.CreateParameter();
            Param.ParameterName = sName;
            Param.DbType = DbType.Double;
            Param.Value = dValue;
            _DBCmd.Parameters.Add(Param);
            return true;
        }

        public bool AddParam(string sName, bool bValue)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            DbParameter Param = _DBMan.CreateParameter();
            Param.ParameterName = sName;
            Param.DbType = DbType.Boolean;
            Param.Value = bValue;
            _DBCmd.Parameters.Add(Param);
            return true;
        }

        public int GetParamCount()
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return 0;
            }

            return _DBCmd.Parameters.Count;
        }

        public bool ClearParams()
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }
            _DBCmd.Parameters.Clear();

            return true;
        }

        public bool AddParam(string sName, string sValue)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            DbParameter Param = _DBMan.CreateParameter();
            Param.ParameterName = sName;
            Param.DbType = DbType.String;
            // A null string becomes DBNull.Value, so the parameter is sent as SQL NULL.
            if(sValue == null)
            {
                Param.Value = DBNull.Value;
            }
            else
            {
                Param.Value = sValue;
            }
            
            _DBCmd.Parameters.Add(Param);
            return true;
        }

        /// <summary>
        /// Size sets the declared parameter length, such as 50 for a name column. Unlike the
        /// overload without a size, this one stores a null value as null rather than converting it
        /// to DBNull.
        /// </summary>
        public bool AddParam(string sName, int iSize, string sValue)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            DbParameter Param = _DBMan.CreateParameter();
            Param.ParameterName = sName;
            Param.DbType = DbType.String;
            Param.Size = iSize;
            Param.Value = sValue;
            _DBCmd.Parameters.Add(Param);
            return true;
        }

        public bool AddParam(string sName, DateTime tValue)
        {
            if (_DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            DbParameter Param = _DBMan.CreateParameter();
            Param.ParameterName = sName;
            Param.DbType = DbType.DateTime;
            Param.Value = tValue;
            _DBCmd.Parameters.Add(Param);
            return true;
        }
    }
}
