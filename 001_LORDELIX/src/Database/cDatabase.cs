/*
 * Wraps an ADO.NET provider factory: Initialize builds a connection from a provider name and
 * connection string and checks it with one test open and close, and only then may Data_Get and
 * Data_Set run SQL text or prepared commands against it. Open and Close share a reference count so
 * that nested callers reuse one physical connection. The provider name is static, so it is shared
 * by every instance and decides how the static date helpers format and parse values. Failures are
 * caught, stored as the last exception (per instance, or static for the static factory helpers)
 * and reported as null or false. The remaining helpers convert values and merge, sort and
 * serialise DataSets.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Reflection;

using LORDELIX.Logging;

namespace LORDELIX.Database
{
	public class cDatabase
	{
		#region Constructors
		public cDatabase()
		{
			_con			= null;
			_logData		= false;
		}

		public cDatabase(bool logData)
		{
			_con			= null;
			_logData		= logData;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Static, so a later Initialize with another provider changes it for every instance and
		/// for all static helpers.
		/// </summary>
		private static string _provider			= "System.Data.SqlClient";

		private DbConnection	_con				= null;
		/// <summary>
		/// Set only by the static factory helpers; instance methods store their failures in
		/// lastError instead.
		/// </summary>
		private static Exception _lastError			= null;
		private Exception lastError				= null;

		public Exception _LastException
		{
			get
			{
				if (lastError != null)
					return lastError;
				else
					return null;
			}
		}

		public static Exception _LastExcecption_
		{
			get
			{
				if (_lastError != null)
					return _lastError;
				else
					return null;
			}
		}

		public string _LastException_Message
		{
			get
			{
				if (lastError != null)
					return lastError.Message;
				else
					return null;
			}
		}

		public static string _LastException_Message_
		{
			get
			{
				if (_lastError != null)
					return _lastError.Message;
				else
					return null;
			}
		}

		#region Logging
		/// <summary>
		/// Both constructors overwrite this initializer, so the parameterless constructor leaves
		/// logging off.
		/// </summary>
		private bool _logData				= true;
		public bool LogData
		{
			get
			{
				return _logData;
			}
			set
			{
				_logData = value;
			}
		}
		#endregion

		/// <summary>
		/// Built lazily on the first type lookup and then reused by all callers.
		/// </summary>
		private static Hashtable _dbTypeTable	= null;

		private bool initialized				= false;
		#endregion

		#region Logging
		private void InitializeLogging()
		{
		}

		/// <summary>
		/// Levels outside 0..10 are clamped to 10, so 12 or -1 is logged as 10; the first optional
		/// argument is prefixed, giving for example "Data_Get(string sql) &lt;message&gt;".
		/// </summary>
		private void LogMessage(int iLevel, string message, params string[] function)
		{
			if (iLevel > 10 || iLevel < 0)
				iLevel = 10;
			string order = "";
			if (function != null && function.Length > 0)
				order = function[0] + " " + message;
			else
				order = message;
			CDHTraceEx.Log(iLevel, "cDdatabase", order);
		}
		#endregion

		public bool Initialize(string dbConnectionString)
		{
			return Initialize(_provider, dbConnectionString);
		}

		/// <summary>
		/// Returns false rather than throwing: a null provider or connection string, an unknown
		/// provider or a failed test open all end in the catch, which records lastError.
		/// initialized becomes true only after a successful open and close, and Data_Get and
		/// Data_Set depend on it.
		/// </summary>
		public bool Initialize(string dbProvider, string dbConnectionString)
		{
			try
			{
				if (dbProvider == null)
					throw(new Exception("No Providername"));
				_provider = dbProvider;

				DbProviderFactory dbFactory = DbProviderFactories.GetFactory(dbProvider);
				_con = dbFactory.CreateConnection();
				if (dbConnectionString == null)
					throw(new Exception("No Connectionstring"));

				_con.ConnectionString = dbConnectionString;
				string progPath = getProgPath();
				if (this.Open())
				{
					this.Close();
					initialized = true;
					return true;
				}
				else
					return false;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				LogMessage(10, ex.Message, "Initialize(string dbProvider, string dbConnectionString)");
				lastError = ex;
				return false;
			}
		}

		static string getProgPath()
		{
			string progPath = "";
			try
			{
				progPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location.ToString());

			}
			catch
			{
			}
			return progPath;
		}

		/// <summary>
		/// Count of outstanding Open calls; the physical connection is opened only on the first and
		/// closed only when the count returns to zero.
		/// </summary>
		private int nOpen = 0;

		/// <summary>
		/// The count is raised before anything else, so a nested call returns true without touching
		/// the connection. If the real open fails, the count is lowered again so a later call
		/// retries the open.
		/// </summary>
		public bool Open()
		{
			nOpen++;
			if (nOpen > 1)
				return true;
			try
			{
				_con.Open();
				return true;
			}
			catch(Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				lastError = ex;
				nOpen--;
				return false;
			}	
		}
	
		/// <summary>
		/// Each Close must match one successful Open: Open, Open, Close, Close opens and closes the
		/// connection once. An extra Close clamps the count to zero and closes again.
		/// </summary>
		public void Close()
		{
			nOpen--;
			if (nOpen > 0)
				return;
			if (nOpen < 0)
				nOpen = 0;
			try
			{
				_con.Close();
			}
			catch(Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
			}
		}

		#region Type Convert

		public static string Convert_Date2Sql(DateTime d)
		{
			return Convert_Date2Sql_(d);
		}

		/// <summary>
		/// For SqlClient the value is quoted as yyyyMMdd with padded month and day but unpadded
		/// time, so month 3, day 5, 9:07:04 gives '...0305 9:7:4'. For OleDb it is #M/D/Y H:M:S#
		/// with no padding. Any other provider gives null.
		/// </summary>
		public static string Convert_Date2Sql_(DateTime d)
		{
			string convertedDate = null;

			if (_provider.ToLower() == "system.data.sqlclient")
			{ 
				convertedDate = "'" + d.Year.ToString();
				if (d.Month < 10)
					convertedDate += "0" + d.Month.ToString();
				else
					convertedDate += d.Month.ToString();

				if (d.Day < 10)
					convertedDate += "0" + d.Day.ToString();
				else
					convertedDate += d.Day.ToString();

				convertedDate += " " + d.Hour + ":" + d.Minute + ":" + d.Second;
				convertedDate += "'";
			}
			else if (_provider.ToLower() == "system.data.oledb")
			{ 
				convertedDate = "#" + d.Month + "/" + d.Day + "/" + d.Year + " " + d.Hour + ":" + d.Minute + ":" + d.Second + "#";
			}

			return convertedDate;
		}

		public static DateTime Convert_Sql2Date(string dateString)
		{
			return Convert_Sql2Date_(dateString);
		}
		/// <summary>
		/// Reads the formats written by Convert_Date2Sql_; seconds are never parsed and the result
		/// always has zero seconds.
		/// </summary>
		public static DateTime Convert_Sql2Date_(string dateString)
		{
			int month	= 0;
			int day		= 0;
			int year	= 0;
			int hour	= 0;
			int minute	= 0;
			if (_provider.ToLower() == "system.data.sqlclient")
			{ 
				// Offset 1 skips the opening quote; year, month and day sit at fixed positions
				// because they are zero-padded.
				year		= Convert.ToInt32(dateString.Substring(1, 4));
				month		= Convert.ToInt32(dateString.Substring(5, 2));
				day			= Convert.ToInt32(dateString.Substring(7, 2));
				try
				{
					// The hour may be one or two digits: for "9:7" the two-character slice "9:"
					// fails to convert, so the catch reads one digit and the minute then starts at
					// 12 instead of 13.
					hour	= Convert.ToInt32(dateString.Substring(10, 2));
					try
					{
					// A one-digit minute makes the two-character slice include the following
					// colon, so the fallback reads a single digit.
					minute	= Convert.ToInt32(dateString.Substring(13, 2));
					}
					catch (Exception ex2)
					{
						CDHTraceEx.Assert(false, ex2);
						minute	= Convert.ToInt32(dateString.Substring(13, 1));
					}
				}
				catch (Exception ex1)
				{
					CDHTraceEx.Assert(false, ex1);
					hour	= Convert.ToInt32(dateString.Substring(10, 1));
					try
					{
					minute	= Convert.ToInt32(dateString.Substring(12, 2));
					}
					catch (Exception ex2)
					{
						CDHTraceEx.Assert(false, ex2);
						minute	= Convert.ToInt32(dateString.Substring(12, 1));
					}
				}

			}
			else if (_provider.ToLower() == "system.data.oledb")
			{ 
				// The OleDb form is split field by field on its separators, after dropping the
				// leading '#'.
				int idx = -1;
				string s = dateString;
				s = s.Substring(1);			//durch '#' entfernen
				idx = s.IndexOf("/");
				month = Convert.ToInt32(s.Substring(0, idx));
				s = s.Substring(idx + 1);
				idx = s.IndexOf("/");
				day = Convert.ToInt32(s.Substring(0, idx));
				s = s.Substring(idx + 1);
				idx = s.IndexOf(" ");
				year = Convert.ToInt32(s.Substring(0, idx));
				s = s.Substring(idx + 1);
				idx = s.IndexOf(":");
				hour = Convert.ToInt32(s.Substring(0, idx));
				s = s.Substring(idx + 1);
				idx = s.IndexOf(":");
				minute = Convert.ToInt32(s.Substring(0, idx));
			}
			return new DateTime(year, month, day, hour, minute,0);
		}

		public string Convert_Number2Sql(object number)
		{
			return Convert_Number2Sql_(number);
		}

		public static string Convert_Number2Sql_(object number)
		{
			// Only commas are replaced, so a value written with a comma decimal separator such as
			// 3,5 becomes 3.5.
			return number.ToString().Replace(",", ".");
		}

		public DbType Convert_Type2Dbtype (Type t)
		{
			return Convert_Type2DbType_ (t);
		}

		public static DbType Convert_Type2DbType_ (Type t)
		{
			if (_dbTypeTable == null)
				GenerateDbTypeTable();

			DbType ret = DbType.Object;
			try
			{
				// A type missing from the table (byte, for example) yields null, the unboxing cast
				// throws, and the catch returns DbType.Object.
				ret = (DbType)_dbTypeTable [t];
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				ret = DbType.Object;
			}

			return ret;
		}

		public void Convert_DataSetDates2Local (DataSet ds)
		{
			Convert_DataSetDates2Local_ (ds);
		}
		/// <summary>
		/// Converts every non-null DateTime cell of every table in place; DBNull cells are skipped.
		/// </summary>
		public static void Convert_DataSetDates2Local_ (DataSet ds)
		{
			foreach (DataTable dt in ds.Tables)
			{ 
				foreach (DataRow dr in dt.Rows)
				{
					foreach (DataColumn col in dt.Columns)
					{
						if (col.DataType == typeof(DateTime) && dr[col] != DBNull.Value)
						{
							dr[col] = Convert.ToDateTime(dr[col]).ToLocalTime();
						}
					}
				}
			}
		}

		public static void Convert_DataSetDates2Universal (DataSet ds)
		{
			Convert_DataSetDates2Universal_ (ds);
		}
		/// <summary>
		/// Same walk as the local conversion, but converting each value to universal time.
		/// </summary>
		public static void Convert_DataSetDates2Universal_ (DataSet ds)
		{
			foreach (DataTable dt in ds.Tables)
			{ 
				foreach (DataRow dr in dt.Rows)
				{
					foreach (DataColumn col in dt.Columns)
					{
						if (col.DataType == typeof(DateTime) && dr[col] != DBNull.Value)
						{
							dr[col] = Convert.ToDateTime(dr[col]).ToUniversalTime();
						}
					}
				}
			}
		}

		public object Convert_Nothing2Null (string param)
		{
			return Convert_Nothing2Null_ (param);
		}
		/// <summary>
		/// Null and empty strings both become DBNull.Value so they are stored as SQL NULL;
		/// whitespace is kept as text.
		/// </summary>
		public static object Convert_Nothing2Null_ (string param)
		{
			object ret;
			if (param == null || param.ToString().Length == 0)
				ret = DBNull.Value;
			else
				ret = param;
			return ret;
		}
		#endregion

		#region XML <-> DataSet

		public string Convert_DataSet2XML(DataSet ds)
		{
			return Convert_DataSet2XML_(ds);
		} 
		public static string Convert_DataSet2XML_(DataSet ds)
		{
			// Create the string writer object to hold the XML data
			StringWriter sw = new StringWriter();

			// Write the XML schema as well as the data to the string
			ds.WriteXml(sw, XmlWriteMode.WriteSchema);
			string ret = sw.ToString();
			sw.Close();

			return ret;
		}

		public DataSet Convert_XML2DataSet(string xmlString)
		{
			return Convert_XML2DataSet_(xmlString);
		}
		public static DataSet Convert_XML2DataSet_(string xmlString)
		{
			// create a string reader and DataSet
			StringReader sr = new StringReader(xmlString);
			DataSet ds = new DataSet();

			// read the XML into the string reader and then close
			ds.ReadXml(sr);
			sr.Close();

			return ds;
		}

		#endregion

		private static void GenerateDbTypeTable()
		{
			_dbTypeTable = new Hashtable();
			_dbTypeTable.Add(typeof(bool),	 DbType.Boolean);
			_dbTypeTable.Add(typeof(short),	 DbType.Int16);
			_dbTypeTable.Add(typeof(int),	 DbType.Int32);
			_dbTypeTable.Add(typeof(long),	 DbType.Int64);
			_dbTypeTable.Add(typeof(double),	 DbType.Double);
			_dbTypeTable.Add(typeof(decimal),	 DbType.Decimal);
			_dbTypeTable.Add(typeof(string), DbType.String);
			_dbTypeTable.Add(typeof(DateTime), DbType.DateTime);
			_dbTypeTable.Add(typeof(Guid),	 DbType.Guid);
			_dbTypeTable.Add(typeof(Object), DbType.Object);
			_dbTypeTable.Add(typeof(sbyte),	 DbType.SByte);
			_dbTypeTable.Add(typeof(float),	 DbType.Single);
			_dbTypeTable.Add(typeof(ushort), DbType.UInt16);
			_dbTypeTable.Add(typeof(uint),	 DbType.UInt32);
			_dbTypeTable.Add(typeof(ulong),	 DbType.UInt64);
		}

		/// <summary>
		/// Each helper asks the factory of the current static provider; the instance versions
		/// record failures in lastError and the static ones in _lastError.
		/// </summary>
		public DbDataAdapter Create_DbDataAdapter()
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbDataAdapter adapter = factory.CreateDataAdapter();
				return adapter;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				lastError = ex;
				return null;
			}
		}

		public static DbDataAdapter Create_DbDataAdapter_()
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbDataAdapter adapter = factory.CreateDataAdapter();
				return adapter;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				_lastError = ex;
				return null;
			}
		}


		#region DbCommand

		public DbCommand Create_DbCommand()
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbCommand cmd = factory.CreateCommand();
				return cmd;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				lastError = ex;
				return null;
			}
		}

		public static DbCommand Create_DbCommand_()
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbCommand cmd = factory.CreateCommand();
				return cmd;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				_lastError = ex;
				return null;
			}
		}

		public DbCommand Create_DbCommand_StoredProcedure()
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbCommand cmd = factory.CreateCommand();
				cmd.CommandType = CommandType.StoredProcedure;
				return cmd;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				lastError = ex;
				return null;
			}
		}

		public static DbCommand Create_DbCommand_StoredProcedure_()
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbCommand cmd = factory.CreateCommand();
				cmd.CommandType = CommandType.StoredProcedure;
				return cmd;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				_lastError = ex;
				return null;
			}
		}

		public DbParameter Create_DbParameter(string name, DbType type, object value)
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbParameter param = factory.CreateParameter();
				param.ParameterName = name;
				param.DbType = type;
				param.Value = value;
				return param;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				lastError = ex;
				return null;
			}
		}

		public static DbParameter Create_DbParameter_(string name, DbType type, object value)
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbParameter param = factory.CreateParameter();
				param.ParameterName = name;
				param.DbType = type;
				param.Value = value;
				return param;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				_lastError = ex;
				return null;
			}
		}

		public DbParameter Create_DbParameter(string name, DbType type, int size, object value)
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbParameter param = factory.CreateParameter();
				param.ParameterName = name;
				param.DbType = type;
				param.Size = size;
				param.Value = value;
				return param;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				lastError = ex;
				return null;
			}
		}

		public static DbParameter Create_DbParameter_(string name, DbType type, int size, object value)
		{
			try
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(_provider);
				DbParameter param = factory.CreateParameter();
				param.ParameterName = name;
				param.DbType = type;
				param.Size = size;
				param.Value = value;
				return param;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Assert(false, ex);
				_lastError = ex;
				return null;
			}
		}
		#endregion

		#region DataQuerys

		public DataSet Data_Get(string sql) 
		{
			bool bOpen = false;
			DataSet ds = new DataSet(); 
			// This check is outside the try, so an uninitialized object throws to the caller
			// instead of returning null.
			if (!initialized)
				throw(new Exception("Database class not initialisied"));
			try
			{
				DbDataAdapter myCommand = this.Create_DbDataAdapter();
				DbCommand cmd = this.Create_DbCommand();
				cmd.Connection = _con;
				cmd.CommandText = sql;
				myCommand.SelectCommand = cmd;
				if (!this.Open())
					return null;
				// Marks that Open succeeded, so the catch closes only then and the open count
				// stays balanced.
				bOpen = true;
				myCommand.Fill(ds);
				this.Close();
			}
			catch( Exception ex )
			{
				CDHTraceEx.Assert(false, ex);
				LogMessage(10, ex.Message, "Data_Get(string sql)");
				lastError = ex;
				if (bOpen)
					this.Close();
				return null;
			}
			return ds;
		}


		/// <summary>
		/// The command's Connection is replaced by this object's connection whatever it held
		/// before.
		/// </summary>
		public DataSet Data_Get(DbCommand cmd)
		{
			bool bOpen = false;
			DataSet ds = new DataSet(); 
			if (!initialized)
				throw(new Exception("Database class not initialisied"));
			try
			{
				cmd.Connection = _con;
				DbDataAdapter myCommand = this.Create_DbDataAdapter();
				myCommand.SelectCommand = cmd;
				if (!this.Open())
					return null;
				bOpen = true;
				myCommand.Fill(ds);
				this.Close();
			}
			catch( Exception ex )
			{
				CDHTraceEx.Assert(false, ex);
				ds = null;
				lastError = ex;
				LogMessage(10, ex.Message, "Data_Get(DbCommand cmd)");
				if (bOpen)
					this.Close();
			}
			return ds;
		}

		/// <summary>
		/// Runs a non-query; the affected row count is discarded and only success or failure is
		/// returned.
		/// </summary>
		public bool Data_Set(string sql) 
		{
			bool bOpen = false;
			if (!initialized)
				throw(new Exception("Database class not initialisied"));			
			try
			{
				DbCommand cmd = this.Create_DbCommand();
				cmd.Connection = _con;
				cmd.CommandText = sql;
				if (!this.Open())
					return false;
				bOpen = true;
				cmd.ExecuteNonQuery();
				this.Close();
			}
			catch( Exception ex )
			{
				CDHTraceEx.Assert(false, ex);
				lastError = ex;
				LogMessage(10, ex.Message, "Data_Set(string sql)");
				if (bOpen)
					this.Close();
				return false;
			}
			return true;
		} 

		/// <summary>
		/// Same flow as the string version, using the caller's command with this object's
		/// connection.
		/// </summary>
		public bool Data_Set(DbCommand cmd)
		{
			bool bOpen = false;
			if (!initialized)
				throw(new Exception("Database class not initialisied"));			
			try
			{
				cmd.Connection = _con;
				if (!this.Open())
					return false;
				bOpen = true;
				cmd.ExecuteNonQuery();
				this.Close();
			}
			catch( Exception ex )
			{
				CDHTraceEx.Assert(false, ex);
				LogMessage(10, ex.Message, "Data_Set(DbCommand cmd)");
				lastError = ex;
				if (bOpen)
					this.Close();
				return false;
			}
			return true;
		} 

		#endregion

		#region DataSet manipulation
		public void Add_Table2DataSet(DataSet ds, DataTable dt)
		{
			Add_Table2DataSet_ (ds, dt);
		}
		/// <summary>
		/// An empty DataSet takes a copy under its own name. Otherwise existing tables are renamed
		/// Table0..Table(n-1) and the copy becomes Table(n): with two tables present, the new one
		/// is Table2, which keeps names unique within the collection.
		/// </summary>
		public static void Add_Table2DataSet_(DataSet ds, DataTable dt)
		{
			if (ds.Tables.Count == 0)
			{
				// A copy is added because a DataTable can belong to only one DataSet at a time.
				ds.Tables.Add(dt.Copy());
				return;
			}
			
			for (int i = 0; i < ds.Tables.Count; i++)
			{ 
				ds.Tables[i].TableName = "Table" + i;
			}

			DataTable newTable = dt.Copy();
			newTable.TableName = "Table" + ds.Tables.Count;

			ds.Tables.Add(newTable.Copy());
		}

		public void Add_Table2DataSet(DataSet ds, DataSet ds1, int tableNumber)
		{
			Add_Table2DataSet_ (ds, ds1, tableNumber);
		}
		public static void Add_Table2DataSet_(DataSet ds, DataSet ds1, int tableNumber)
		{
			Add_Table2DataSet_ (ds, ds1.Tables[tableNumber]);
		}

		public void Add_DataSet2DataSet(DataSet ds, DataSet ds1)
		{
			Add_DataSet2DataSet_ (ds, ds1);
		}
		/// <summary>
		/// Appends the source tables in order, each through the renaming path above.
		/// </summary>
		public static void Add_DataSet2DataSet_(DataSet ds, DataSet ds1)
		{
			for (int i = 0; i < ds1.Tables.Count; i++)
			{
				Add_Table2DataSet_(ds, ds1, i);
			}
		}

		

		public DataTable Sort_Table(DataTable table, bool asc, string column)
		{
			return Sort_Table_ (table, asc, column);
		}
		/// <summary>
		/// Returns a new table with the same column names and types but no keys or constraints; the
		/// input is left unchanged. With no column name, the first column is used, and the order is
		/// ascending or descending.
		/// </summary>
		public static DataTable Sort_Table_(DataTable table, bool asc, string column)
		{
			DataTable t = new DataTable();
			foreach (DataColumn col in table.Columns)
			{
				t.Columns.Add(col.ColumnName, col.DataType);
			}

			string sort = null;
			if (column == null || column.Length == 0)
				sort = t.Columns[0].ColumnName;
			else
				sort = column;
			if (asc)
				sort += " asc";
			else
				sort += " desc";
			DataRow[] oRow;
			// The filter refers to a column named "guid". When a table has no such column or the
			// filter cannot be evaluated on it, all rows are sorted instead.
			try
			{
				oRow = table.Select("guid <> 000000000000000000000000000000000000000000", sort);
			}
			catch (Exception)
			{
				oRow = table.Select(null, sort);
			}
			DataRow newRow;
			// Values are copied by column name into rows of the new table in the sorted order.
			for(int i = 0; i < oRow.Length; i++)
			{
				newRow = t.NewRow();

				foreach (DataColumn col in t.Columns)
				{
					newRow[col.ColumnName] = oRow[i][col.ColumnName];
				}
				t.Rows.Add(newRow);
			}
			return t;
		}

		#endregion

		/// <summary>
		/// The clone gets its own connection from the current provider with the same connection
		/// string and a zero open count, so its Open and Close calls do not affect this object.
		/// initialized is copied without a new test open.
		/// </summary>
		public cDatabase Clone()
		{
			cDatabase clone = new cDatabase();

			DbProviderFactory dbFactory = DbProviderFactories.GetFactory(_provider);
			clone._con = dbFactory.CreateConnection();

			clone._con.ConnectionString = _con.ConnectionString;
			clone._logData = this._logData;
			clone.InitializeLogging();
			clone.nOpen = 0;
			clone.initialized = this.initialized;
			return clone;
		}
	}
}
