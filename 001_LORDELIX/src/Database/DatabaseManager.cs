/*
 * Resolves an ADO.NET provider factory from a provider name and opens a fresh connection for each
 * command it hands out. Callers construct it with a provider and connection string, call Initalize
 * to resolve the factory, then call GetSQLCommand. The SQLCommand constructor calls back into
 * GetDBCommand, and its GetData, SetData and parameter methods call GetData, SetData and
 * CreateParameter here. The factory and connection string are the only shared state, and each
 * command owns its own connection.
 */
using LORDELIX.Logging;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;

namespace LORDELIX.Database
{
    public class DatabaseManager
    {
        private DbProviderFactory _Factory = null;
        private string _sProvider = "";
        private string _sDBConnection = "";

        /// <summary>
        /// Empty input asserts and leaves both fields empty, so a later Initalize returns false and
        /// IsInitialized stays false.
        /// </summary>
        public DatabaseManager(string sProvider, string sDBConnectionString)
        {
            if ( (string.IsNullOrEmpty(sProvider)) || (string.IsNullOrEmpty(sDBConnectionString)) )
            {
                CDHTraceEx.Assert(false);
                return;
            }

            _sProvider = sProvider;
            _sDBConnection = sDBConnectionString;
        }

        public bool Initalize()
        {
            if ((string.IsNullOrEmpty(_sProvider)) || (string.IsNullOrEmpty(_sDBConnection)))
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            // The factory is resolved only here; until this succeeds, CreateParameter returns null
            // and new SQLCommand instances get no command.
            _Factory = DbProviderFactories.GetFactory(_sProvider);

            if (_Factory == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the same conditions that Initalize establishes, without resolving anything; the
        /// SQLCommand constructor and CreateParameter rely on it.
        /// </summary>
        public bool IsInitialized()
        {
            if ((string.IsNullOrEmpty(_sProvider)) || (string.IsNullOrEmpty(_sDBConnection)))
            {
                return false;
            }

            if (_Factory == null)
            {
                return false;
            }

            return true;
        }

        public SQLCommand GetSQLCommand()
        {
            SQLCommand c = new SQLCommand(this);

            return c;
        }

        public static void LogEntry(string sLine)
        {
            // Prefixes the managed thread id, so a connect taking 12 ms on thread 7 logs "(7)
            // Database Connect: 12ms".
            CDHTraceEx.Log(10, "Database", "(" + Thread.CurrentThread.ManagedThreadId.ToString() + ") " + sLine);
        }

        /// <summary>
        /// Creates a command with its own new connection and opens it, returning null if creation
        /// or Open fails. The caller owns the open connection, and SQLCommand closes it in Dispose.
        /// </summary>
        internal DbCommand GetDBCommand()
        {
            DbCommand DBCmd = null;

            try
            {
                DBCmd = _Factory.CreateCommand();
            }
            catch (Exception ex)
            {
                CDHTraceEx.Assert(false, ex);
                return null;
            }
            // The timing covers creating the connection, setting its string and opening it, but
            // not creating the command.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            DBCmd.Connection = _Factory.CreateConnection();

            if (DBCmd.Connection == null)
            {
                CDHTraceEx.Assert(false);
                return null;
            }

            DBCmd.Connection.ConnectionString = _sDBConnection;

            try
            {
                DBCmd.Connection.Open();
            }
            catch (Exception ex)
            {
                CDHTraceEx.Assert(false, ex);
                return null;
            }
            sw.Stop();
            LogEntry("Database Connect: " + sw.ElapsedMilliseconds + "ms");


            return DBCmd;
        }

        private string GetSQLQueryForDebug(DbCommand DBCmd)
        {
            // Builds a block for the log: a dashed line, the command text, one line per parameter
            // and a closing dashed line. For example, @id = 5 yields the line Param "@id": "5"
            // between them.
            string sRetVal = "--------------------------------------";
            sRetVal += "\r\n";
            sRetVal += DBCmd.CommandText + "\r\n";

            foreach (DbParameter Param in DBCmd.Parameters)
            {
                sRetVal += "Param \"" + Param.ParameterName + "\": \"" + Param.Value + "\"\r\n";
            }

            sRetVal += "--------------------------------------" + "\r\n";

            return sRetVal;
        }

        /// <summary>
        /// Runs the command through a provider data adapter and returns the result sets Fill loads.
        /// It returns null on a null command, a missing factory, a missing adapter or a failed
        /// query. Only the adapter is disposed; the command and its open connection stay with the
        /// SQLCommand for reuse.
        /// </summary>
        internal DataSet GetData(DbCommand DBCmd)
        {
            if (DBCmd == null)
            {
                CDHTraceEx.Assert(false);
                return null;
            }
            LogEntry(this.GetSQLQueryForDebug(DBCmd));

            if (_Factory == null)
            {
                CDHTraceEx.Assert(false);
                return null;
            }

            DbDataAdapter DataAdapter = _Factory.CreateDataAdapter();

            if (DataAdapter == null)
            {
                CDHTraceEx.Assert(false);
                return null;
            }

            DataAdapter.SelectCommand = DBCmd;


            DataSet ResultSet = new DataSet();


            try
            {
                DataAdapter.Fill(ResultSet);
            }
            catch (Exception ex)
            {
                CDHTraceEx.Log(10, "DBManager", "Error while executing DBCommand");
                CDHTraceEx.Assert(false, ex);
                ResultSet = null;
            }

            DataAdapter.Dispose();

            return ResultSet;
        }

        /// <summary>
        /// Runs the command with ExecuteNonQuery, discards the affected-row count and reports only
        /// success. When the query fails or the factory is missing, the cause is stored in
        /// SQLCmd.LastException for the caller to read.
        /// </summary>
        internal bool SetData(DbCommand DBCmd, SQLCommand SQLCmd)
        {
            if (DBCmd == null || SQLCmd == null)
            {
                CDHTraceEx.Assert(false);
                if (SQLCmd != null)
                    SQLCmd.LastException = new Exception("Invalid Param");
                return false;
            }
            LogEntry(this.GetSQLQueryForDebug(DBCmd));

            if ( _Factory == null)
            {
                CDHTraceEx.Assert(false);
                SQLCmd.LastException = new Exception("Invalid Member");
                return false;
            }

            try
            {
                DBCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                CDHTraceEx.Log(10, "DBManager", "Error while executing ExecuteNonQuery");
                CDHTraceEx.Assert(false, ex);
                SQLCmd.LastException = ex;
                return false;
            }


            return true;
        }

        internal DbParameter CreateParameter()
        {
            if (!this.IsInitialized())
            {
                CDHTraceEx.Assert(false);
                return null;
            }

            return _Factory.CreateParameter();
        }

    }
}
