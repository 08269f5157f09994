using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LORDELIX.Logging;
using LORDELIX.Properties;

namespace LORDELIX.DhCompile
{
	/// <summary>
	/// Converts a Visual Studio 2012 C++ project (.vcxproj) into a Visual Studio 2008 one
	/// (.vcproj), written from the vcproj template: name, GUID, root namespace, the configurations
	/// with their type, character set, output and intermediate folders, preprocessor definitions,
	/// include folders and libraries, and the files. Project references are not written: a
	/// VS2008 solution holds them as project dependencies (see GetProjectsFromSolution).
	/// Also reads what a solution file says about its version and projects.
	/// </summary>
	public class Vcxproj2Vcproj
	{
		private const string MSBuildNamespace = "http://schemas.microsoft.com/developer/msbuild/2003";
		private XmlDocument _vcxproj;
		private XmlNamespaceManager _nsm;
		private string _name;

		/// <summary>
		/// "Format Version 10.00" is a VS2008 solution, "Format Version 12.00" a VS2012 one; any
		/// other or an unreadable file gives UNKOWN.
		/// </summary>
		public static VisualStudioVersion GetVersionFromSolution(string pathToSolution)
		{
			try
			{
				foreach (string line in File.ReadAllLines(pathToSolution))
				{
					if (line.StartsWith("Microsoft Visual Studio Solution File"))
					{
						if (line.EndsWith("Format Version 10.00"))
						{
							return VisualStudioVersion.VS2008;
						}
						if (line.EndsWith("Format Version 12.00"))
						{
							return VisualStudioVersion.VS2012;
						}
						break;
					}
				}
			}
			catch (Exception ex)
			{
				CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "Vcxproj2Vcproj", string.Format("{0} konnte nicht gelesen werden: {1}", pathToSolution, ex.Message));
			}
			return VisualStudioVersion.UNKOWN;
		}

		/// <summary>
		/// Gives the paths of the solution's .vcxproj projects, and the GUIDs of the projects that
		/// its "..._init" projects reference: these become the init project's dependencies when the
		/// solution is written for VS2008. False if the solution or one of its projects can't be read.
		/// </summary>
		public static bool GetProjectsFromSolution(string pathToSolution, out List<string> projects, out List<string> initProjects)
		{
			projects = new List<string>();
			initProjects = new List<string>();
			try
			{
				string solutionDir = Path.GetDirectoryName(Path.GetFullPath(pathToSolution));
				foreach (string line in File.ReadAllLines(pathToSolution))
				{
					// Project("{type}") = "name", "relative path", "{guid}"
					if (!line.StartsWith("Project(\""))
					{
						continue;
					}
					string[] parts = line.Split('"');
					if (parts.Length < 6 || !parts[5].EndsWith(".vcxproj", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					string project = Path.Combine(solutionDir, parts[5].Replace('\\', Path.DirectorySeparatorChar));
					if (!File.Exists(project))
					{
						throw new FileNotFoundException("Projekt nicht gefunden.", project);
					}
					projects.Add(project);

					if (parts[3].EndsWith("_init"))
					{
						XmlDocument doc = new XmlDocument();
						doc.Load(project);
						XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
						nsm.AddNamespace("m", MSBuildNamespace);
						foreach (XmlNode guid in doc.SelectNodes("/m:Project/m:ItemGroup/m:ProjectReference/m:Project", nsm))
						{
							string g = guid.InnerText.Trim().ToUpper();
							if (!initProjects.Contains(g))
							{
								initProjects.Add(g);
							}
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "Vcxproj2Vcproj", string.Format("Projekte in {0} konnten nicht gelesen werden: {1}", pathToSolution, ex.Message));
				return false;
			}
		}

		/// <summary>
		/// Reads the .vcxproj; if it can't be read, ConvertToVCPROJ fails.
		/// </summary>
		public void LoadVCXPROJ(string path)
		{
			_vcxproj = null;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				nsm.AddNamespace("m", MSBuildNamespace);
				if (doc.SelectSingleNode("/m:Project", nsm) == null)
				{
					throw new Exception("Keine vcxproj-Datei.");
				}
				// The project is named after its file unless it says otherwise.
				XmlNode name = doc.SelectSingleNode("/m:Project/m:PropertyGroup[@Label='Globals']/m:ProjectName", nsm);
				_name = name != null ? name.InnerText : Path.GetFileNameWithoutExtension(path);
				_nsm = nsm;
				_vcxproj = doc;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "Vcxproj2Vcproj", string.Format("{0} konnte nicht gelesen werden: {1}", path, ex.Message));
			}
		}

		public bool ConvertToVCPROJ(string path)
		{
			if (_vcxproj == null)
			{
				return false;
			}
			try
			{
				XmlElement vcxproj = _vcxproj.DocumentElement;
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(Resources.vcproj_template);
				XmlElement root = doc.DocumentElement;
				XmlNode platforms = root.SelectSingleNode("Platforms");
				XmlNode configurations = root.SelectSingleNode("Configurations");
				XmlNode files = root.SelectSingleNode("Files");

				root.SetAttribute("Name", _name);
				root.SetAttribute("ProjectGUID", Value(vcxproj, "m:PropertyGroup[@Label='Globals']/m:ProjectGuid"));
				root.SetAttribute("RootNamespace", Value(vcxproj, "m:PropertyGroup[@Label='Globals']/m:RootNamespace"));

				foreach (XmlElement item in vcxproj.SelectNodes("m:ItemGroup/m:ProjectConfiguration", _nsm))
				{
					string confName = item.GetAttribute("Include");
					string platform = Value(item, "m:Platform");
					if (platforms.SelectSingleNode(string.Format("Platform[@Name='{0}']", platform)) == null)
					{
						Append(platforms, "Platform").SetAttribute("Name", platform);
					}

					// The settings of a configuration are in the groups whose condition names it.
					string condition = string.Format("[contains(translate(@Condition,' ',''),\"=='{0}'\")]", confName);
					string type = Property("ConfigurationType", condition);
					XmlElement conf = Append(configurations, "Configuration");
					conf.SetAttribute("Name", confName);
					Attribute(conf, "OutputDirectory", Folder(Property("OutDir", condition)));
					Attribute(conf, "IntermediateDirectory", Folder(Property("IntDir", condition)));
					Attribute(conf, "ConfigurationType", CompileCore.Map(CompileCore.ConfigurationTypes, type, false));
					Attribute(conf, "CharacterSet", CompileCore.Map(CompileCore.CharacterSets, Property("CharacterSet", condition), false));

					XmlElement compiler = Append(conf, "Tool");
					compiler.SetAttribute("Name", "VCCLCompilerTool");
					Attribute(compiler, "PreprocessorDefinitions", List(Value(vcxproj, "m:ItemDefinitionGroup" + condition + "/m:ClCompile/m:PreprocessorDefinitions"), ";"));
					Attribute(compiler, "AdditionalIncludeDirectories", List(Value(vcxproj, "m:ItemDefinitionGroup" + condition + "/m:ClCompile/m:AdditionalIncludeDirectories"), ";"));
					XmlElement linker = Append(conf, "Tool");
					linker.SetAttribute("Name", type == "StaticLibrary" ? "VCLibrarianTool" : "VCLinkerTool");
					Attribute(linker, "AdditionalDependencies", List(Value(vcxproj, "m:ItemDefinitionGroup" + condition + (type == "StaticLibrary" ? "/m:Lib" : "/m:Link") + "/m:AdditionalDependencies"), " "));
				}

				foreach (XmlElement item in vcxproj.SelectNodes("m:ItemGroup/m:ClCompile|m:ItemGroup/m:ClInclude|m:ItemGroup/m:ResourceCompile|m:ItemGroup/m:None", _nsm))
				{
					Append(files, "File").SetAttribute("RelativePath", item.GetAttribute("Include"));
				}

				doc.Save(path);
				return true;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "Vcxproj2Vcproj", string.Format("{0} konnte nicht geschrieben werden: {1}", path, ex.Message));
				return false;
			}
		}

		/// <summary>
		/// A property of one configuration: in a group with its condition, or with the condition
		/// on the property itself.
		/// </summary>
		private string Property(string name, string condition)
		{
			return Value(_vcxproj.DocumentElement, string.Format("m:PropertyGroup{1}/m:{0}|m:PropertyGroup/m:{0}{1}", name, condition));
		}

		private string Value(XmlNode node, string xpath)
		{
			XmlNode value = node.SelectSingleNode(xpath, _nsm);
			return value == null ? null : value.InnerText.Trim();
		}

		/// <summary>
		/// VS2008 writes folders without the closing separator that a .vcxproj needs.
		/// </summary>
		private static string Folder(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			return CompileCore.MapMacros(value, false).TrimEnd('\\', '/');
		}

		/// <summary>
		/// A list of the .vcxproj without its inherited values, joined the VS2008 way.
		/// </summary>
		private static string List(string value, string separator)
		{
			return string.Join(separator, CompileCore.SplitList(CompileCore.MapMacros(value, false), ';').ToArray());
		}

		private static XmlElement Append(XmlNode parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		/// <summary>
		/// Sets an attribute; one without a value is left out.
		/// </summary>
		private static void Attribute(XmlElement element, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				element.SetAttribute(name, value);
			}
		}
	}
}
