namespace LORDELIX.SQLStatements
{
	/// <summary>
	/// Settings of the statement files.
	/// </summary>
	public static class Core
	{
		/// <summary>
		/// Folder that Save and Read put before a file name; empty uses the name as given.
		/// </summary>
		public static string BasePath { get; set; }
	}
}
