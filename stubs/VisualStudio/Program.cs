// Stand-in for Visual Studio's command-line build, the host programs that LORDELIX.DhCompile.Compiling
// starts: devenv.exe (VS2008/VS2012, "<sln|proj> /Out <log> [/Project <name>] [/ProjectConfig <conf>]
// /Build|/Rebuild") and MSBuild.exe (.NET 3.5/4.0, "<sln|proj> /t:<target> /p:Configuration=<conf>
// [/p:Platform=<plat>] /flp:LogFile=<log> [/noconsolelogger]"). One program, built as devenv.exe and
// copied as MSBuild.exe; which one it is it takes from its file name.
// It compiles nothing: it reads the named solution and its C++ projects (.vcproj/.vcxproj), checks the
// chosen project and configuration are there and each source file exists, and writes the log line by
// line as it goes, in the form Compiling reads (devenv: the German summary line "Fehler bei N";
// MSBuild: "Build succeeded." or "Build FAILED."). Exit code 0 if all of it could be read, else 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace VisualStudio
{
	internal static class Program
	{
		private static StreamWriter _log;
		private static bool _console;

		private static int Main(string[] args)
		{
			bool devenv = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location).ToLower() == "devenv";
			// devenv.exe (unlike devenv.com) writes only to its /Out file; MSBuild also to the console.
			_console = !devenv;
			string input = null, logFile = null, project = null, configuration = null, platform = null, target = "Build";
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				string lower = a.ToLower();
				if (devenv && lower == "/out" && i + 1 < args.Length)
				{
					logFile = args[++i];
				}
				else if (devenv && lower == "/project" && i + 1 < args.Length)
				{
					project = args[++i];
				}
				else if (devenv && lower == "/projectconfig" && i + 1 < args.Length)
				{
					string[] cp = args[++i].Split('|');
					configuration = cp[0];
					platform = cp.Length > 1 ? cp[1] : null;
				}
				else if (devenv && (lower == "/build" || lower == "/rebuild"))
				{
					target = lower == "/build" ? "Build" : "Rebuild";
				}
				else if (!devenv && (lower.StartsWith("/t:") || lower.StartsWith("/target:")))
				{
					target = a.Substring(a.IndexOf(':') + 1);
				}
				else if (!devenv && (lower.StartsWith("/p:") || lower.StartsWith("/property:")))
				{
					// Properties other than Configuration and Platform, such as
					// BuildProjectReferences, are ignored here, whereas MSBuild applies them to
					// the build.
					string[] nv = a.Substring(a.IndexOf(':') + 1).Split(new[] { '=' }, 2);
					if (nv[0].ToLower() == "configuration" && nv.Length > 1)
					{
						configuration = nv[1];
					}
					else if (nv[0].ToLower() == "platform" && nv.Length > 1)
					{
						platform = nv[1];
					}
				}
				else if (!devenv && (lower.StartsWith("/flp:") || lower.StartsWith("/fileloggerparameters:")))
				{
					foreach (string p in a.Substring(a.IndexOf(':') + 1).Split(';'))
					{
						if (p.ToLower().StartsWith("logfile="))
						{
							logFile = p.Substring(8);
						}
					}
				}
				else if (!devenv && lower == "/noconsolelogger")
				{
					_console = false;
				}
				else if (input == null && (File.Exists(a) || Path.HasExtension(a)))
				{
					// Any other argument with a file name names the solution or project.
					input = a;
				}
			}
			if (!devenv)
			{
				logFile = logFile ?? "msbuild.log";
				// A target other than these names the project of the solution to build.
				if (target.ToLower() != "build" && target.ToLower() != "rebuild")
				{
					// MSBuild also accepts a solution target such as "App:Rebuild"; this stub
					// takes such a target whole as a project name, so that build is reported as
					// missing rather than rebuilt.
					project = target;
					target = "Build";
				}
			}
			if (!string.IsNullOrEmpty(logFile))
			{
				_log = new StreamWriter(new FileStream(logFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete), new UTF8Encoding(false));
				_log.AutoFlush = true;
			}
			try
			{
				return Build(devenv, input, project, configuration, platform, target) ? 0 : 1;
			}
			finally
			{
				if (_log != null)
				{
					_log.Dispose();
				}
			}
		}

		private static bool Build(bool devenv, string input, string project, string configuration, string platform, string target)
		{
			if (!devenv)
			{
				Write("Build started {0}.", DateTime.Now);
			}
			List<string> projects = new List<string>();
			string error = null;
			if (string.IsNullOrEmpty(input) || !File.Exists(input))
			{
				error = devenv ? string.Format("Die Datei \"{0}\" wurde nicht gefunden.", input) : "MSBUILD : error MSB1009: Project file does not exist.";
			}
			else if (input.ToLower().EndsWith(".sln"))
			{
				error = ReadSolution(input, project, projects, devenv);
			}
			else
			{
				projects.Add(input);
			}

			int succeeded = 0, failed = 0;
			if (error != null)
			{
				Write(error);
				failed = 1;
			}
			foreach (string p in projects)
			{
				if (BuildProject(devenv, p, configuration, platform, target))
				{
					succeeded++;
				}
				else
				{
					failed++;
				}
			}

			if (devenv)
			{
				Write("========== {0}: {1} erfolgreich, Fehler bei {2}, 0 aktuell, 0 übersprungen ==========", target == "Rebuild" ? "Alles neu erstellen" : "Erstellen", succeeded, failed);
			}
			else
			{
				Write("");
				Write(failed == 0 ? "Build succeeded." : "Build FAILED.");
				Write("    0 Warning(s)");
				Write("    {0} Error(s)", failed);
			}
			return failed == 0;
		}

		/// <summary>
		/// Lists the solution's projects (only the one asked for, if any); returns an error text or null.
		/// </summary>
		private static string ReadSolution(string solution, string project, List<string> projects, bool devenv)
		{
			string[] lines = File.ReadAllLines(solution);
			bool header = false;
			foreach (string line in lines)
			{
				header |= line.StartsWith("Microsoft Visual Studio Solution File");
				if (!line.StartsWith("Project(\""))
				{
					continue;
				}
				// Project("{type}") = "name", "relative path", "{guid}"
				string[] parts = line.Split('"');
				if (parts.Length < 6 || !(parts[5].ToLower().EndsWith(".vcproj") || parts[5].ToLower().EndsWith(".vcxproj")))
				{
					continue;
				}
				string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(solution)), parts[5].Replace('\\', Path.DirectorySeparatorChar));
				if (project == null || project == parts[3] || Path.GetFileNameWithoutExtension(project) == parts[3] || (File.Exists(project) && Path.GetFullPath(project) == path))
				{
					projects.Add(path);
				}
			}
			if (!header)
			{
				return devenv ? string.Format("Die Projektmappe \"{0}\" ist ungültig.", solution) : string.Format("{0} : error MSB5009: Error parsing the solution file.", solution);
			}
			if (project != null && projects.Count == 0)
			{
				return devenv ? string.Format("Das Projekt \"{0}\" ist in der Projektmappe nicht vorhanden.", project) : string.Format("{0} : error MSB4057: The target \"{1}\" does not exist in the project.", solution, project);
			}
			return null;
		}

		private static bool BuildProject(bool devenv, string project, string configuration, string platform, string target)
		{
			string name = Path.GetFileNameWithoutExtension(project);
			List<string> configurations = new List<string>();
			List<string> sources = new List<string>();
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(project);
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				nsm.AddNamespace("m", "http://schemas.microsoft.com/developer/msbuild/2003");
				if (doc.DocumentElement.Name == "VisualStudioProject")
				{
					name = doc.DocumentElement.GetAttribute("Name");
					foreach (XmlElement c in doc.SelectNodes("/VisualStudioProject/Configurations/Configuration"))
					{
						configurations.Add(c.GetAttribute("Name"));
					}
					foreach (XmlElement f in doc.SelectNodes("/VisualStudioProject/Files//File"))
					{
						string ext = Path.GetExtension(f.GetAttribute("RelativePath")).ToLower();
						if (ext == ".c" || ext == ".cc" || ext == ".cpp" || ext == ".cxx")
						{
							sources.Add(f.GetAttribute("RelativePath"));
						}
					}
				}
				else if (doc.SelectSingleNode("/m:Project", nsm) != null)
				{
					foreach (XmlElement c in doc.SelectNodes("/m:Project/m:ItemGroup/m:ProjectConfiguration", nsm))
					{
						configurations.Add(c.GetAttribute("Include"));
					}
					foreach (XmlElement f in doc.SelectNodes("/m:Project/m:ItemGroup/m:ClCompile", nsm))
					{
						sources.Add(f.GetAttribute("Include"));
					}
				}
				else
				{
					throw new Exception("unknown project format");
				}
			}
			catch (Exception ex)
			{
				Write(devenv ? "Das Projekt \"{0}\" konnte nicht geladen werden: {1}" : "{0} : error MSB4025: The project file could not be loaded. {1}", project, ex.Message);
				return false;
			}

			string conf = configuration ?? (configurations.Count > 0 ? configurations[0].Split('|')[0] : "Debug");
			string found = configurations.Find(c => c.Split('|')[0] == conf && (platform == null || c.EndsWith("|" + platform)));
			string plat = found != null && found.Contains("|") ? found.Split('|')[1] : (platform ?? "Win32");
			if (devenv)
			{
				Write("------ {0} gestartet: Projekt: {1}, Konfiguration: {2} {3} ------", target == "Rebuild" ? "Neues Erstellen" : "Erstellen", name, conf, plat);
			}
			else
			{
				Write("Project \"{0}\" ({1} target(s)):", project, target);
			}
			int errors = 0;
			if (found == null)
			{
				Write(devenv ? "{0} : Fehler: Die Konfiguration \"{1}|{2}\" ist im Projekt nicht vorhanden." : "{0} : error MSB8013: This project doesn't contain the Configuration and Platform combination of {1}|{2}.", project, conf, plat);
				errors++;
			}
			else
			{
				foreach (string source in sources)
				{
					string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(project)), source.Replace('\\', Path.DirectorySeparatorChar));
					if (File.Exists(path))
					{
						// The compiler names each file it compiles.
						Write("  {0}", Path.GetFileName(path));
					}
					else
					{
						Write(devenv ? "{0} : fatal error C1083: Datei (Quelle) kann nicht geöffnet werden: \"{0}\": No such file or directory" : "{0} : fatal error C1083: Cannot open source file: '{0}': No such file or directory", source);
						errors++;
					}
				}
			}
			if (devenv)
			{
				Write("{0} - {1} Fehler, 0 Warnung(en)", name, errors);
			}
			else
			{
				Write("Done Building Project \"{0}\" ({1} target(s)){2}.", project, target, errors == 0 ? "" : " -- FAILED");
			}
			return errors == 0;
		}

		private static void Write(string format, params object[] args)
		{
			string line = args.Length == 0 ? format : string.Format(format, args);
			if (_log != null)
			{
				_log.WriteLine(line);
			}
			if (_console)
			{
				Console.WriteLine(line);
			}
		}
	}
}
