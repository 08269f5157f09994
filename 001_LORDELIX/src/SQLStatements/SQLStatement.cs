using System;

namespace LORDELIX.SQLStatements
{
	/// <summary>
	/// Ein benanntes SQL-Statement mit seinen Parametern
	/// </summary>
	[Serializable()]
	public class SQLStatement
	{
		public string Name { get; set; }

		public string SQLText { get; set; }

		public Parameters Parameters { get; set; } = new Parameters();
	}
}
