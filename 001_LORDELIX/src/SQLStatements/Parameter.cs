using System;
using System.Data;

namespace LORDELIX.SQLStatements
{
	/// <summary>
	/// Ein Parameter eines SQL-Statements
	/// </summary>
	[Serializable()]
	public class Parameter
	{
		/// <summary>
		/// DefaultValue is held as text; Value takes any object.
		/// </summary>
		public string Name { get; set; }

		public DbType DbType { get; set; }

		public string DefaultValue { get; set; }

		public object Value { get; set; }
	}
}
