using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LORDELIX.Logging;
using LORDELIX.Properties;

namespace LORDELIX.DhCompile
{
	/// <summary>
	/// Converts a Visual Studio 2008 C++ project (.vcproj) into a Visual Studio 2012 one
	/// (.vcxproj), written from the vcxproj template: name, GUID, root namespace, the configurations
	/// with their type, character set, output and intermediate folders, preprocessor definitions,
	/// include folders and libraries, and the files (the filter folders are not kept).
	/// </summary>
	public class Vcproj2Vcxproj
	{
		private const string MSBuildNamespace = "http://schemas.microsoft.com/developer/msbuild/2003";
		private XmlDocument _vcproj;

		/// <summary>
		/// Reads the .vcproj; if it can't be read, ConvertToVCXPROJ fails.
		/// </summary>
		public void LoadVCPROJ(string path)
		{
			// Cleared first, so a failed load also drops a project loaded earlier and
			// ConvertToVCXPROJ then returns false.
			_vcproj = null;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				// Any well-formed XML file is readable, so the root name is checked before the
				// document is kept.
				if (doc.DocumentElement == null || doc.DocumentElement.Name != "VisualStudioProject")
				{
					throw new Exception("Keine vcproj-Datei.");
				}
				_vcproj = doc;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "Vcproj2Vcxproj", string.Format("{0} konnte nicht gelesen werden: {1}", path, ex.Message));
			}
		}

		public bool ConvertToVCXPROJ(string path)
		{
			if (_vcproj == null)
			{
				return false;
			}
			try
			{
				XmlElement vcproj = _vcproj.DocumentElement;
				XmlDocument doc = new XmlDocument();
				// The template must hold the ProjectConfigurations item group and the Globals
				// property group with ProjectGuid and RootNamespace. If one is missing, the null
				// reference is caught below and the result is false.
				doc.LoadXml(Resources.vcxproj_template);
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				nsm.AddNamespace("m", MSBuildNamespace);
				XmlElement root = doc.DocumentElement;
				XmlNode configurations = root.SelectSingleNode("m:ItemGroup[@Label='ProjectConfigurations']", nsm);
				XmlNode globals = root.SelectSingleNode("m:PropertyGroup[@Label='Globals']", nsm);
				XmlNode cppProps = root.SelectSingleNode("m:Import[contains(@Project,'Microsoft.Cpp.props')]", nsm);
				XmlNode cppTargets = root.SelectSingleNode("m:Import[contains(@Project,'Microsoft.Cpp.targets')]", nsm);

				globals.SelectSingleNode("m:ProjectGuid", nsm).InnerText = vcproj.GetAttribute("ProjectGUID");
				globals.SelectSingleNode("m:RootNamespace", nsm).InnerText = vcproj.GetAttribute("RootNamespace");
				string name = vcproj.GetAttribute("Name");
				// ProjectName is written only when Name is set and differs from the name of the
				// written file.
				if (name.Length > 0 && name != Path.GetFileNameWithoutExtension(path))
				{
					Property(globals, "ProjectName", name);
				}

				foreach (XmlElement conf in vcproj.SelectNodes("Configurations/Configuration"))
				{
					string confName = conf.GetAttribute("Name");
					// "Debug|Win32" gives "Debug" and "Win32"; a name without '|' gets the
					// platform Win32.
					string[] confPlat = confName.Split('|');
					string condition = string.Format("'$(Configuration)|$(Platform)'=='{0}'", confName);

					XmlElement item = Append(configurations, "ProjectConfiguration");
					item.SetAttribute("Include", confName);
					Property(item, "Configuration", confPlat[0]);
					Property(item, "Platform", confPlat.Length > 1 ? confPlat[1] : "Win32");

					string type = CompileCore.Map(CompileCore.ConfigurationTypes, conf.GetAttribute("ConfigurationType"), true);
					// Configuration groups go before the Microsoft.Cpp.props import, which reads
					// ConfigurationType and CharacterSet. Inserting before the same node keeps the
					// loop order of the configurations.
					XmlElement group = Insert(root, cppProps, "PropertyGroup", condition);
					group.SetAttribute("Label", "Configuration");
					Property(group, "ConfigurationType", type);
					Property(group, "CharacterSet", CompileCore.Map(CompileCore.CharacterSets, conf.GetAttribute("CharacterSet"), true));
					Property(group, "PlatformToolset", "v110");

					// Output folders and item definitions go before the Microsoft.Cpp.targets
					// import, so the targets see them.
					group = Insert(root, cppTargets, "PropertyGroup", condition);
					Property(group, "OutDir", Folder(conf.GetAttribute("OutputDirectory")));
					Property(group, "IntDir", Folder(conf.GetAttribute("IntermediateDirectory")));

					group = Insert(root, cppTargets, "ItemDefinitionGroup", condition);
					XmlElement compiler = (XmlElement)conf.SelectSingleNode("Tool[@Name='VCCLCompilerTool']");
					if (compiler != null)
					{
						XmlElement cl = Append(group, "ClCompile");
						// VS2008 separated these lists with ';' or ','.
						Property(cl, "PreprocessorDefinitions", List(compiler.GetAttribute("PreprocessorDefinitions"), "PreprocessorDefinitions", ';', ','));
						Property(cl, "AdditionalIncludeDirectories", List(compiler.GetAttribute("AdditionalIncludeDirectories"), "AdditionalIncludeDirectories", ';', ','));
					}
					// A static library has the librarian tool and a Lib item in place of the
					// linker tool and a Link item.
					XmlElement linker = (XmlElement)conf.SelectSingleNode(type == "StaticLibrary" ? "Tool[@Name='VCLibrarianTool']" : "Tool[@Name='VCLinkerTool']");
					if (linker != null)
					{
						XmlElement link = Append(group, type == "StaticLibrary" ? "Lib" : "Link");
						// Here the .vcproj separates libraries with spaces.
						Property(link, "AdditionalDependencies", List(linker.GetAttribute("AdditionalDependencies"), "AdditionalDependencies", ' '));
					}
				}

				// Inserted after all configuration groups and still before the targets import.
				XmlElement files = Insert(root, cppTargets, "ItemGroup", null);
				// '//' finds files at any depth, so files inside filter folders land in one flat
				// list.
				foreach (XmlElement file in vcproj.SelectNodes("Files//File"))
				{
					string relativePath = file.GetAttribute("RelativePath");
					// ".\src\a.cpp" becomes "src\a.cpp".
					if (relativePath.StartsWith(".\\"))
					{
						relativePath = relativePath.Substring(2);
					}
					Append(files, ItemType(relativePath)).SetAttribute("Include", relativePath);
				}

				// Overwrites an existing file at path.
				doc.Save(path);
				return true;
			}
			catch (Exception ex)
			{
				CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "Vcproj2Vcxproj", string.Format("{0} konnte nicht geschrieben werden: {1}", path, ex.Message));
				return false;
			}
		}

		/// <summary>
		/// The MSBuild item a file becomes, by its extension.
		/// </summary>
		private static string ItemType(string file)
		{
			// Lower-cased, so ".CPP" matches as well; a file without an extension becomes None.
			switch (Path.GetExtension(file).ToLower())
			{
				case ".c":
				case ".cc":
				case ".cpp":
				case ".cxx":
					return "ClCompile";
				case ".h":
				case ".hh":
				case ".hpp":
				case ".hxx":
				case ".inl":
					return "ClInclude";
				case ".rc":
					return "ResourceCompile";
				default:
					return "None";
			}
		}

		/// <summary>
		/// A .vcxproj folder property ends with a separator; VS2008 wrote it without.
		/// </summary>
		private static string Folder(string value)
		{
			// A missing attribute gives an empty string, so null here leaves the property out.
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			value = CompileCore.MapMacros(value, true);
			// "Release" becomes "Release\"; a value that already ends with '\' or '/' is kept.
			return value.EndsWith("\\") || value.EndsWith("/") ? value : value + "\\";
		}

		/// <summary>
		/// A list of the .vcproj joined with ';' and followed by the inherited values.
		/// </summary>
		private static string List(string value, string property, params char[] separators)
		{
			List<string> items = CompileCore.SplitList(CompileCore.MapMacros(value, true), separators);
			// Null makes Property leave the element out, not write a bare inherited value.
			if (items.Count == 0)
			{
				return null;
			}
			// If SplitList yields WIN32 and _DEBUG, the result is
			// "WIN32;_DEBUG;%(PreprocessorDefinitions)".
			items.Add(string.Format("%({0})", property));
			return string.Join(";", items.ToArray());
		}

		private static XmlElement Insert(XmlElement root, XmlNode before, string name, string condition)
		{
			XmlElement element = root.OwnerDocument.CreateElement(name, MSBuildNamespace);
			if (condition != null)
			{
				element.SetAttribute("Condition", condition);
			}
			// With before null, InsertBefore appends at the end, so a template without the import
			// still gets the element.
			return (XmlElement)root.InsertBefore(element, before);
		}

		private static XmlElement Append(XmlNode parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name, MSBuildNamespace));
		}

		/// <summary>
		/// Adds a property element; one without a value is left out.
		/// </summary>
		private static void Property(XmlNode parent, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				Append(parent, name).InnerText = value;
			}
		}
	}
}
