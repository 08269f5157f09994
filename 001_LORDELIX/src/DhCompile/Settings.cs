namespace LORDELIX.DhCompile
{
	/// <summary>
	/// Default build type, configuration and platform of the solution or project builds; a
	/// compile.txt or sln.txt line or a call's arguments override them.
	/// </summary>
	public class Settings
	{
		public Settings()
		{
			BuildType = BuildTypes.Build;
			Configuration = "Release";
		}

		public BuildTypes BuildType { get; set; }

		public string Configuration { get; set; }

		/// <summary>
		/// Left empty, no platform is passed and the build takes the project's own default.
		/// </summary>
		public string Platform { get; set; }
	}
}
