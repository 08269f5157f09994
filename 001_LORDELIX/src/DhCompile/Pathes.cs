using System;
using System.IO;

namespace LORDELIX.DhCompile
{
	/// <summary>
	/// Where the application and the build programs are. devenv.exe is taken from the tools folder
	/// that Visual Studio's setup names in VS90COMNTOOLS (2008) or VS110COMNTOOLS (2012), MSBuild.exe
	/// from the .NET Framework folder of its version under %windir%. Where the variable is not set,
	/// the program is looked for along PATH, as in a Visual Studio command prompt.
	/// </summary>
	public static class Pathes
	{
		/// <summary>
		/// The application's folder, without a trailing separator.
		/// </summary>
		public static string ApplicationPath
		{
			get
			{
				return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			}
		}

		public static string VisualStudioPath(VisualStudioVersion vsVersion)
		{
			string tools = Environment.GetEnvironmentVariable(vsVersion == VisualStudioVersion.VS2008 ? "VS90COMNTOOLS" : "VS110COMNTOOLS");
			if (!string.IsNullOrEmpty(tools))
			{
				return Path.GetFullPath(Path.Combine(tools, "..", "IDE", "devenv.exe"));
			}
			return FindOnPath("devenv.exe");
		}

		public static string MSBuildPath(VisualStudioVersion vsVersion)
		{
			string windir = Environment.GetEnvironmentVariable("windir");
			if (!string.IsNullOrEmpty(windir))
			{
				return Path.Combine(windir, "Microsoft.NET", "Framework", vsVersion == VisualStudioVersion.VS2008 ? "v3.5" : "v4.0.30319", "MSBuild.exe");
			}
			return FindOnPath("MSBuild.exe");
		}

		private static string FindOnPath(string fileName)
		{
			string path = Environment.GetEnvironmentVariable("PATH");
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			foreach (string dir in path.Split(Path.PathSeparator))
			{
				if (dir.Length > 0 && File.Exists(Path.Combine(dir, fileName)))
				{
					return Path.Combine(dir, fileName);
				}
			}
			return null;
		}
	}
}
