namespace LORDELIX.DhCompile
{
	/// <summary>
	/// The Visual Studio a build runs with; a solution's format version tells which one wrote it.
	/// </summary>
	public enum VisualStudioVersion
	{
		UNKOWN,
		VS2008,
		VS2012
	}

	/// <summary>
	/// The build switch: its name is passed as devenv's /Build or /Rebuild and as MSBuild's /t:.
	/// </summary>
	public enum BuildTypes
	{
		Build,
		Rebuild
	}

	/// <summary>
	/// Kind of a message sent through Compiling.OnShowMessage.
	/// </summary>
	public enum MessageType
	{
		Debug,
		Information,
		Warning,
		Error
	}
}
