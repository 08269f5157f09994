using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using LORDELIX.Cypher;

namespace LORDELIX.SQLStatements
{
	/// <summary>
	/// Alle SQL-Statements
	/// </summary>
	[Serializable()]
	public class sdSQLStatements : List<SQLStatement>
	{

		/// <summary>
		/// Standartconstructor der Klasse
		/// </summary>
		public sdSQLStatements() { }

		/// <summary>
		/// Specialconstructor zur Steuerung der Anfangsspeichermenge
		/// </summary>
		private sdSQLStatements(int capacity)
		    : base(capacity)
		{
		    
		}

		/// <summary>
		/// Specialconstructor zur Weitergabe eines zweitypigen Objects
		/// </summary>
		private sdSQLStatements(IEnumerable<SQLStatement> collection)
		    : base(collection)
		{
		    
		}

		/// <summary>
		/// Hinzufügen von Statementdaten
		/// </summary>
		/// <param name="name">Name des Statements</param>
		/// <param name="sqlText">SQL-Statement</param>
		/// <param name="parameter">Parameter</param>
		public bool Add(string name,
		                string sqlText,
		                params Parameter[] parameter)
		{
			// Statement names are unique ignoring case; on a duplicate nothing is added and false
			// is returned.
			foreach (SQLStatement statement in this)
			{
				if (String.Compare(statement.Name, name, true) == 0)
				{
					return false;
				}
			}

			SQLStatement obj = new SQLStatement() { Name = name };

			// A null or empty SQL text leaves SQLText as the new SQLStatement sets it.
			if (!String.IsNullOrEmpty(sqlText))
			    obj.SQLText = sqlText;

			if (parameter.Length > 0)
			{
			    // The given parameters are passed on in their order to the statement's own
			    // parameter collection.
			    foreach (Parameter param in parameter)
					obj.Parameters.Add(param);
			}

		   base.Add(obj);
		   return true;
		}

		/// <summary>
		/// Hinzufügen eines SQL-Statements in die Collection
		/// </summary>
		/// <param name="sqlStatement">SQL-Statementofobject, welches zur Collection hinzugefügt werden soll</param>
		public bool Add(SQLStatement sqlStatement)
		{
			// Same case-insensitive name rule as above; the passed object itself is stored.
			foreach (SQLStatement sqlParameter in this)
			{
				if (String.Compare(sqlParameter.Name, sqlStatement.Name, true) == 0)
				{
					return false;
				}
			}

			base.Add(sqlStatement);
			return true;
		}

		/// <summary>
		/// Holt ein SQL-Statement der Collection
		/// </summary>
		/// <param name="name">Name des Statements</param>
		public SQLStatement Get(string name)
		{
			// Returns the first match ignoring case, or null when no name matches.
			foreach (SQLStatement sqlStatement in this)
			{
				if (String.Compare(sqlStatement.Name, name, true) == 0)
				{
					return sqlStatement;
				}
			}

			return null;
		}

		/// <summary>
		/// Serialisiert die SQL-Statements
		/// </summary>
		public string Serialize()
		{
			string xmlString = null;

			XmlSerializer serialize = new XmlSerializer(typeof(sdSQLStatements));

			using (MemoryStream memoryStream = new MemoryStream())
			{
				serialize.Serialize(memoryStream, this);
				xmlString = Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);

				memoryStream.Close();
				memoryStream.Dispose();
			}

			return xmlString;
		}

		/// <summary>
		/// Deserialisiert die SQL-Statements
		/// </summary>
		/// <param name="xmlString">Serialisiertes SQL-Statements</param>
		public static sdSQLStatements Deserialize(string xmlString)
		{
			sdSQLStatements sqlStatements = null;

			XmlSerializer serialize = new XmlSerializer(typeof(sdSQLStatements));

			try
			{
				// A null string, invalid XML or another root element all end in the catch, so
				// callers get null instead of an exception.
				byte[] xmlByte = Encoding.UTF8.GetBytes(xmlString);
				using (MemoryStream memoryStream = new MemoryStream(xmlByte))
				{
					sqlStatements =
						serialize.Deserialize(memoryStream) as sdSQLStatements;
					memoryStream.Close();
					memoryStream.Dispose();
				}
			}
			catch
			{
				sqlStatements = null;
			}

			return sqlStatements;
		}

		private static readonly string _pwd = "{ENCRYPTION-PASSWORD-PLACEHOLDER}";

		/// <summary>
		/// Speichert den Inhalt der Abfragen in einer Datei
		/// </summary>
		/// <param name="fileName">Name der Datei unter der die Informationen gespeichert werden sollen</param>
		public bool Save(string fileName)
		{
		    string file = null;
		    // With a base path set, the name is placed under it, e.g. base "data" and "queries"
		    // give "data", separator, "queries.sql".
		    if (!String.IsNullOrEmpty(Core.BasePath))
				file = String.Format("{0}{1}{2}", Core.BasePath, Path.DirectorySeparatorChar, fileName);
			else
			    file = fileName;

		    // The extension is added unless already present in any letter case; Read builds the
		    // path the same way, so both must stay in step.
		    if (!file.ToLower().EndsWith(".sql"))
		        file = String.Format("{0}.sql", file);

			string xmlString = Serialize();

			// Nothing is written when serialization produced no text.
			if (String.IsNullOrEmpty(xmlString))
				return false;

			// Any NUL characters in the text are stripped so only the XML is encrypted.
			xmlString = xmlString.Replace("\0", null);
			// Encrypt first, then compress; Read undoes these in reverse order, so both sequences
			// must be changed together.
			xmlString = Cypher.Hash.EncryptMessage(xmlString, _pwd, Cypher.Hash.HashAlgorithm.SHA256);
			xmlString = Compression.CompressString(xmlString);

			try
			{
				// OpenOrCreate does not truncate, so a longer existing file would keep its old
				// tail after the new text; deleting it first prevents that.
				if (File.Exists(file))
					File.Delete(file);

				using (FileStream lsFile = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
				{
					using (StreamWriter lsWrite = new StreamWriter(lsFile))
					{
						lsWrite.Write(xmlString);

						lsWrite.Close();
						lsWrite.Dispose();
					}

					lsFile.Close();
					lsFile.Dispose();
				}
			}
			catch
			{
				// Any failure while writing is reported only as false.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Läd den Inhalt der Abfragen aus einer Datei
		/// </summary>
		/// <param name="fileName">Name der Datei von der die Statements geHolt bzw. hinzugefügt werden sollen</param>
		public static sdSQLStatements Read(string fileName)
		{
		    string file = null;
		    if (!String.IsNullOrEmpty(Core.BasePath))
		        file = String.Format("{0}{1}{2}", Core.BasePath, Path.DirectorySeparatorChar, fileName);
		    else
		        file = fileName;

		    if (!file.ToLower().EndsWith(".sql"))
		        file = String.Format("{0}.sql", file);

			// A missing file, a read error or an empty file all give null.
			if (!File.Exists(file))
				return null;

			string xmlString = null;

			try
			{
				using (FileStream lsFile = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					using (StreamReader lsRead = new StreamReader(lsFile))
					{
						xmlString = lsRead.ReadToEnd();

						lsRead.Close();
						lsRead.Dispose();
					}

					lsFile.Close();
					lsFile.Dispose();
				}
			}
			catch
			{
				return null;
			}

			if (String.IsNullOrEmpty(xmlString))
				return null;

			// Mirror of Save: decompress before decrypting.
			xmlString = Compression.DecompressString(xmlString);
			xmlString = Cypher.Hash.DecryptMessage(xmlString, _pwd, Cypher.Hash.HashAlgorithm.SHA256);
			
			return Deserialize(xmlString);
		}
	}
}
