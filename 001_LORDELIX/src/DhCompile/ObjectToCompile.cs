namespace LORDELIX.DhCompile
{
	/// <summary>
	/// One solution or project to build, with its build type, configuration and platform.
	/// </summary>
	public class ObjectToCompile
	{
		/// <summary>
		/// Path of the solution or project, or a project's name to look up under the source
		/// directory.
		/// </summary>
		public string Project { get; set; }

		public BuildTypes BuildType { get; set; }

		public string Configuration { get; set; }

		public string Platform { get; set; }

		/// <summary>
		/// The project is built through the solution rather than from its own project file.
		/// </summary>
		public bool UseSolution { get; set; }

		/// <summary>
		/// Identifier of the compile run this object belongs to.
		/// </summary>
		public string Identifier { get; set; }
	}
}
