// Stand-in for the Access/Jet OLE DB engine (Microsoft.Jet.OLEDB.4.0) that the code reaches through
// DbProviderFactories.GetFactory("System.Data.OleDb"). Registered under that invariant name in the
// app.config of the programs and tests; it hands every command on to SQLite (Mono.Data.Sqlite).
// DbProviderFactories lists the framework's own providers before the app.config's and drops an
// app.config entry of the same invariant name (on .NET Framework and Mono alike), so the host calls
// JetOleDbFactory.Register() once at start; it applies the app.config's entries over those.
// A database file may also be in plain form: SQL text (a schema and its rows). The first open
// turns such a file into an SQLite database in place, so a copied template becomes a real database.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Mono.Data.Sqlite;

namespace JetOleDb
{
    public sealed class JetOleDbFactory : DbProviderFactory
    {
        public static readonly JetOleDbFactory Instance = new JetOleDbFactory();

        private static readonly object RegisterLock = new object();
        private static bool _registered;

        /// <summary>
        /// Puts the app.config's DbProviderFactories entries in place of the framework entries of
        /// the same invariant name, once per process (later calls wait for the first one). The
        /// entries are read from the configuration file itself.
        /// </summary>
        public static void Register()
        {
            lock (RegisterLock)
            {
                if (_registered)
                    return;
                string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                if (!File.Exists(file))
                    return;
                var config = new XmlDocument();
                config.Load(file);
                DbProviderFactories.GetFactoryClasses();
                var table = (DataTable)typeof(DbProviderFactories).GetField("_providerTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                foreach (XmlElement entry in config.SelectNodes("/configuration/system.data/DbProviderFactories/add"))
                {
                    DataRow row = table.Rows.Find(entry.GetAttribute("invariant"));
                    if (row != null)
                        table.Rows.Remove(row);
                    row = table.NewRow();
                    row["Name"] = entry.GetAttribute("name");
                    row["Description"] = entry.GetAttribute("description");
                    row["InvariantName"] = entry.GetAttribute("invariant");
                    row["AssemblyQualifiedName"] = entry.GetAttribute("type");
                    table.Rows.Add(row);
                }
                table.AcceptChanges();
                _registered = true;
            }
        }

        public override DbConnection CreateConnection() { return new JetConnection(); }
        public override DbCommand CreateCommand() { return new JetCommand(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new JetDataAdapter(); }
    }

    public sealed class JetDataAdapter : DbDataAdapter
    {
    }

    public sealed class JetConnection : DbConnection
    {
        private static readonly byte[] SqliteHeader = Encoding.ASCII.GetBytes("SQLite format 3\0");
        private string _connectionString = string.Empty;
        private string _dataSource = string.Empty;
        internal readonly SqliteConnection Inner = new SqliteConnection();

        /// <summary>
        /// Takes the Jet form "Provider=...;Data Source=path"; only the data source is used.
        /// </summary>
        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value ?? string.Empty;
                var builder = new DbConnectionStringBuilder();
                builder.ConnectionString = _connectionString;
                object source;
                _dataSource = builder.TryGetValue("Data Source", out source) ? Convert.ToString(source) : string.Empty;
                Inner.ConnectionString = "Data Source=" + _dataSource + ";Version=3;FailIfMissing=True";
            }
        }

        public override string Database { get { return string.Empty; } }
        public override string DataSource { get { return _dataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        /// <summary>
        /// Like Jet, a missing file cannot be opened.
        /// </summary>
        public override void Open()
        {
            if (!File.Exists(_dataSource))
                throw new FileNotFoundException("Could not find file '" + _dataSource + "'.", _dataSource);
            if (!IsSqlite(_dataSource))
                Materialize(_dataSource);
            Inner.Open();
        }

        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new JetCommand { Connection = this }; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }

        private static bool IsSqlite(string path)
        {
            var head = new byte[SqliteHeader.Length];
            using (var stream = File.OpenRead(path))
            {
                int read = stream.Read(head, 0, head.Length);
                if (read == 0)
                    return false;
                for (int i = 0; i < head.Length; i++)
                    if (i >= read || head[i] != SqliteHeader[i])
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the file's SQL text into a new SQLite database that then replaces the file.
        /// </summary>
        private static void Materialize(string path)
        {
            string script = File.ReadAllText(path, Encoding.UTF8);
            string temp = path + ".building";
            if (File.Exists(temp))
                File.Delete(temp);
            SqliteConnection.CreateFile(temp);
            using (var con = new SqliteConnection("Data Source=" + temp + ";Version=3"))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = script;
                    cmd.ExecuteNonQuery();
                }
                con.Close();
            }
            SqliteConnection.ClearAllPools();
            File.Delete(path);
            File.Move(temp, path);
        }
    }

    public sealed class JetCommand : DbCommand
    {
        // Jet changes a column's type in place; SQLite columns take any value of their affinity,
        // so such a statement only has to find the table and the column.
        private static readonly Regex AlterColumn = new Regex(@"^\s*ALTER\s+TABLE\s+\[?(\w+)\]?\s+ALTER\s+COLUMN\s+\[?(\w+)\]?", RegexOptions.IgnoreCase);

        private readonly SqliteCommand _inner = new SqliteCommand();
        private JetConnection _connection;

        public override string CommandText { get { return _inner.CommandText; } set { _inner.CommandText = value; } }
        public override int CommandTimeout { get { return _inner.CommandTimeout; } set { _inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return _inner.CommandType; } set { _inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return _inner.UpdatedRowSource; } set { _inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return _inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return _inner.Transaction; } set { _inner.Transaction = (SqliteTransaction)value; } }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = (JetConnection)value;
                _inner.Connection = _connection == null ? null : _connection.Inner;
            }
        }

        public override void Cancel() { _inner.Cancel(); }
        public override void Prepare() { _inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }

        public override int ExecuteNonQuery()
        {
            Match alter = AlterColumn.Match(CommandText ?? string.Empty);
            if (alter.Success)
                return CheckColumn(alter.Groups[1].Value, alter.Groups[2].Value);
            return _inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar() { return _inner.ExecuteScalar(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return _inner.ExecuteReader(behavior);
        }

        private int CheckColumn(string table, string column)
        {
            using (var cmd = _connection.Inner.CreateCommand())
            {
                cmd.CommandText = "PRAGMA table_info([" + table.Replace("]", "]]") + "])";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        if (string.Equals(Convert.ToString(reader["name"]), column, StringComparison.OrdinalIgnoreCase))
                            return 0;
                }
            }
            throw new SqliteException("no such column: " + table + "." + column);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
