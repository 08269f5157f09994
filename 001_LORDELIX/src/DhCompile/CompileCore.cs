using System;
using System.Collections.Generic;

namespace LORDELIX.DhCompile
{
	/// <summary>
	/// Helpers shared by the build driver and the project converters.
	/// </summary>
	public static class CompileCore
	{
		/// <summary>
		/// "rebuild" (any case) gives Rebuild, anything else Build, as compile.txt lines are read.
		/// </summary>
		public static BuildTypes GetBuildType(string buildType)
		{
			if (buildType != null && buildType.Trim().ToLower() == "rebuild")
			{
				return BuildTypes.Rebuild;
			}
			return BuildTypes.Build;
		}

		// ConfigurationType and CharacterSet: the numbers a .vcproj holds and the names a .vcxproj holds.
		internal static readonly string[,] ConfigurationTypes = { { "0", "Makefile" }, { "1", "Application" }, { "2", "DynamicLibrary" }, { "4", "StaticLibrary" }, { "10", "Utility" } };
		internal static readonly string[,] CharacterSets = { { "0", "NotSet" }, { "1", "Unicode" }, { "2", "MultiByte" } };

		// Macros that VS2010 and later renamed.
		private static readonly string[,] Macros = { { "$(ConfigurationName)", "$(Configuration)" }, { "$(PlatformName)", "$(Platform)" } };

		/// <summary>
		/// Looks a value up in one column of a table and gives the other column's value, or null.
		/// </summary>
		internal static string Map(string[,] table, string value, bool fromVcproj)
		{
			for (int i = 0; i < table.GetLength(0); i++)
			{
				if (string.Equals(table[i, fromVcproj ? 0 : 1], value, StringComparison.OrdinalIgnoreCase))
				{
					return table[i, fromVcproj ? 1 : 0];
				}
			}
			return null;
		}

		internal static string MapMacros(string value, bool fromVcproj)
		{
			if (value == null)
			{
				return null;
			}
			for (int i = 0; i < Macros.GetLength(0); i++)
			{
				value = value.Replace(Macros[i, fromVcproj ? 0 : 1], Macros[i, fromVcproj ? 1 : 0]);
			}
			return value;
		}

		/// <summary>
		/// Splits a list at the given separators, leaving out empty entries and the inherited
		/// "%(...)" entries of a .vcxproj.
		/// </summary>
		internal static List<string> SplitList(string value, params char[] separators)
		{
			List<string> items = new List<string>();
			if (value == null)
			{
				return items;
			}
			foreach (string item in value.Split(separators, StringSplitOptions.RemoveEmptyEntries))
			{
				string s = item.Trim();
				if (s.Length > 0 && !s.StartsWith("%("))
				{
					items.Add(s);
				}
			}
			return items;
		}
	}
}
