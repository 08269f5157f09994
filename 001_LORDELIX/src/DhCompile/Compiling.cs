/*
 * Builds Visual Studio solutions and projects by starting either devenv or MSBuild as a child
 * process, then reads the log file each run writes to decide whether the build succeeded. The
 * synchronous Compile, Compile_Solution and Compile_Project overloads, and their _Async twins that
 * run the same work on a BackgroundWorker, all end in Compile_With_VisualStudio or
 * Compile_With_MSBuild; UseVisualStudio picks which one. Compile first goes through DoWork, which
 * reads the build list from compile.txt and sln.txt in a source directory. Settings_Solution and
 * Settings_Project supply default build type, configuration and platform, and any non-empty
 * argument overrides them. Each finished log goes through CheckLogFile. Progress goes out through
 * OnShowMessage, live log lines through OnLogWatcherChanged when WatchLog is set, and async
 * results through OnCompileReady.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace LORDELIX.DhCompile
{
	/// <summary>
	/// One instance can start several async builds, each on its own BackgroundWorker. Those workers
	/// read the same option properties and share the _logWatcher list, so the options set when a
	/// build starts are the ones its worker thread sees.
	/// </summary>
	public sealed class Compiling : IDisposable
	{
		/// <summary>
		/// Raised once per async build, including failed ones; identifier is the caller's value or
		/// a generated GUID, and logs may be null when the worker threw or was given too few
		/// arguments.
		/// </summary>
		public delegate void Delegate_OnCompileReady(bool success, string identifier, string lastExceptionMessage, LogFiles logs);
		/// <summary>
		/// Carries the file name a LogWatcher reports and the lines it reports as new; it is raised
		/// only while WatchLog created watchers.
		/// </summary>
		public delegate void Delegate_OnLogWatcherChanged(string fileName, List<string> newLines);
		/// <summary>
		/// The message already carries m_sLogPrefix; type is Debug when ShowMessage was called
		/// without one.
		/// </summary>
		public delegate void Delegate_OnShowMessage(string message, MessageType type);

		public event Delegate_OnLogWatcherChanged OnLogWatcherChanged;
		public event Delegate_OnCompileReady OnCompileReady;
		public event Delegate_OnShowMessage OnShowMessage;

		/// <summary>
		/// Filled by LogWatcher_Generate for each log file a build starts, disposed and set to null
		/// by LogWatcher_Destroy at the end of DoWork; Generate re-creates the list when it is
		/// null, so a later build still works.
		/// </summary>
		private List<LogWatcher> _logWatcher;
		/// <summary>
		/// Prepended to every message in ShowMessage, so prefix "[A] " turns "Prüfe x" into "[A]
		/// Prüfe x", which lets a caller tell several instances apart on one message sink.
		/// </summary>
		private string m_sLogPrefix = "";
		/// <summary>
		/// Every option defaults to off and both settings objects start fresh, so a new instance
		/// builds with MSBuild, hidden, without live log watching.
		/// </summary>
		public Compiling(string sLogPrefix = "")
		{
			m_sLogPrefix = sLogPrefix;
			UseVisualStudio = false;
			WatchLog = false;
			ShowMsBuildWindow = false;
			_logWatcher = new List<LogWatcher>();
			Settings_Solution = new Settings();
			Settings_Project = new Settings();
		}

		/// <summary>
		/// Besides choosing devenv over MSBuild, true makes a missing sln.txt or solution fatal in
		/// DoWork, marks every compile.txt entry to build through the solution unless it says
		/// false, and switches CheckLogFile to its devenv success test.
		/// </summary>
		public bool UseVisualStudio { get; set; }

		/// <summary>
		/// Only when true does LogWatcher_Generate attach a watcher to each log file before the
		/// build process starts.
		/// </summary>
		public bool WatchLog { get; set; }

		/// <summary>
		/// When false, each MSBuild run gets /noconsolelogger and a hidden window with no console;
		/// the devenv path does not read this flag.
		/// </summary>
		public bool ShowMsBuildWindow { get; set; }

		/// <summary>
		/// Defaults for the solution object; every compile entry point replaces a null value with
		/// new Settings() before reading it.
		/// </summary>
		public Settings Settings_Solution { get; set; }

		/// <summary>
		/// Defaults for each project entry, both those read from compile.txt and the one
		/// Compile_Project builds.
		/// </summary>
		public Settings Settings_Project { get; set; }

		#region Compile_WithoutCallBack

		/// <summary>
		/// A new GUID becomes the identifier; DoWork then takes the whole build list from the files
		/// in pathToSourceDirectory.
		/// </summary>
		public bool Compile(string pathToSourceDirectory, VisualStudioVersion vsVersion, out string lastExceptionMessage, out LogFiles logs)
		{
			return Compile(Guid.NewGuid().ToString(), pathToSourceDirectory, vsVersion, out lastExceptionMessage, out logs);
		}
		/// <summary>
		/// identifier is passed through to DoWork, which replaces a null or empty one with a new
		/// GUID.
		/// </summary>
		public bool Compile(string identifier, string pathToSourceDirectory, VisualStudioVersion vsVersion, out string lastExceptionMessage, out LogFiles logs)
		{
			return DoWork(pathToSourceDirectory, identifier, vsVersion, out lastExceptionMessage, out logs);
		}
		/// <summary>
		/// These overloads only fill the omitted arguments with null; in the full overload null or
		/// empty identifier means a new GUID and null buildType, configuration or platform means
		/// keep the Settings_Solution value.
		/// </summary>
		public bool Compile_Solution(string pathToSolution, VisualStudioVersion vsVersion, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Solution(null, pathToSolution, vsVersion, null, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Solution(string pathToSolution, VisualStudioVersion vsVersion, string buildType, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Solution(null, pathToSolution, vsVersion, buildType, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Solution(string pathToSolution, VisualStudioVersion vsVersion, string buildType, string configuration, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Solution(null, pathToSolution, vsVersion, buildType, configuration, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Solution(string pathToSolution, VisualStudioVersion vsVersion, string buildType, string configuration, string platform, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Solution(null, pathToSolution, vsVersion, buildType, configuration, platform, out lastExceptionMessage, out log);
		}
		public bool Compile_Solution(string identifier, string pathToSolution, VisualStudioVersion vsVersion, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Solution(identifier, pathToSolution, vsVersion, null, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Solution(string identifier, string pathToSolution, VisualStudioVersion vsVersion, string buildType, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Solution(identifier, pathToSolution, vsVersion, buildType, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Solution(string identifier, string pathToSolution, VisualStudioVersion vsVersion, string buildType, string configuration, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Solution(identifier, pathToSolution, vsVersion, buildType, configuration, null, out lastExceptionMessage, out log);
		}
		/// <summary>
		/// Builds one solution file directly, without compile.txt or sln.txt; the source directory
		/// passed on is the folder holding the solution, and the returned log is the single one the
		/// chosen compile method checked.
		/// </summary>
		public bool Compile_Solution(string identifier, string pathToSolution, VisualStudioVersion vsVersion, string buildType, string configuration, string platform, out string lastExceptionMessage, out LogFile log)
		{
			log = null;

			if (string.IsNullOrEmpty(identifier))
			{
				identifier = Guid.NewGuid().ToString();
			}

			// The properties are public and may have been set to null; recreating them here keeps
			// the object initialisers below from failing.
			if (Settings_Solution == null)
			{
				Settings_Solution = new Settings();
			}

			if (Settings_Project == null)
			{
				Settings_Project = new Settings();
			}

			lastExceptionMessage = null;
			// The log folder sits under Pathes.ApplicationPath and is created on first use, since
			// the build tools write their log files into it.
			string logDir = string.Format("{0}{1}log", Pathes.ApplicationPath, System.IO.Path.DirectorySeparatorChar);
			if (!System.IO.Directory.Exists(logDir))
			{
				System.IO.Directory.CreateDirectory(logDir);
			}
			// A GUID name keeps concurrent builds apart; the compile methods append ".log" or
			// "_<project>.log", so this base becomes e.g. ".../log/compile_<guid>.log".
			string logFile = string.Format("{0}{1}compile_{2}", logDir, System.IO.Path.DirectorySeparatorChar, System.Guid.NewGuid().ToString());

			// Start from Settings_Solution, then let each non-empty argument win over its default.
			ObjectToCompile compileSolution = new ObjectToCompile() { Project = pathToSolution, BuildType = Settings_Solution.BuildType, Configuration = Settings_Solution.Configuration, Platform = Settings_Solution.Platform, Identifier = identifier };

			if (!string.IsNullOrEmpty(configuration))
			{
				compileSolution.Configuration = configuration;
			}

			if (!string.IsNullOrEmpty(platform))
			{
				compileSolution.Platform = platform;
			}

			if (!string.IsNullOrEmpty(buildType))
			{
				// The text form, such as "rebuild", is turned into a build type by
				// CompileCore.GetBuildType.
				compileSolution.BuildType = CompileCore.GetBuildType(buildType);
			}

			LogFiles logs = new LogFiles();
			bool success = true;
			// Passing null for the project dictionary sends both compile methods into their
			// single-solution branch.
			if (UseVisualStudio)
			{
				success = Compile_With_VisualStudio(compileSolution, null, logFile, vsVersion, System.IO.Path.GetDirectoryName(pathToSolution), out lastExceptionMessage, out logs);
			}
			else
			{
				//Visual Studio unabhängig
				success = Compile_With_MSBuild(vsVersion, compileSolution, null, logFile, System.IO.Path.GetDirectoryName(pathToSolution), out lastExceptionMessage, out logs);
			}
			// Both single-solution branches check exactly one log, so logs[0] is its result; when
			// the method failed before any check, logs is empty and log stays null.
			if (logs != null && logs.Count > 0)
			{
				log = logs[0];
			}
			else
			{
				log = null;
			}

			return success;
		}

		/// <summary>
		/// These overloads only forward with null for the omitted arguments; the full overload
		/// resolves them against Settings_Project and Settings_Solution.
		/// </summary>
		public bool Compile_Project(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Project(pathToSolution, pathToProject, vsVersion, null, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Project(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Project(pathToSolution, pathToProject, vsVersion, buildType, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Project(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Project(pathToSolution, pathToProject, vsVersion, buildType, configuration, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Project(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration, string platform, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Project(null, pathToSolution, pathToProject, vsVersion, buildType, configuration, platform, out lastExceptionMessage, out log);
		}
		public bool Compile_Project(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Project(identifier, pathToSolution, pathToProject, vsVersion, null, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Project(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Project(identifier, pathToSolution, pathToProject, vsVersion, buildType, null, null, out lastExceptionMessage, out log);
		}
		public bool Compile_Project(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration, out string lastExceptionMessage, out LogFile log)
		{
			return Compile_Project(identifier, pathToSolution, pathToProject, vsVersion, buildType, configuration, null, out lastExceptionMessage, out log);
		}
		/// <summary>
		/// Builds one project, either through the given solution or alone when pathToSolution is
		/// null or empty; it reuses the multi-project branch of the compile methods with a
		/// one-entry dictionary.
		/// </summary>
		public bool Compile_Project(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration, string platform, out string lastExceptionMessage, out LogFile log)
		{
			log = null;

			if (string.IsNullOrEmpty(identifier))
			{
				identifier = Guid.NewGuid().ToString();
			}

			if (Settings_Solution == null)
			{
				Settings_Solution = new Settings();
			}

			if (Settings_Project == null)
			{
				Settings_Project = new Settings();
			}

			lastExceptionMessage = null;
			string logDir = string.Format("{0}{1}log", Pathes.ApplicationPath, System.IO.Path.DirectorySeparatorChar);
			if (!System.IO.Directory.Exists(logDir))
			{
				System.IO.Directory.CreateDirectory(logDir);
			}
			string logFile = string.Format("{0}{1}compile_{2}", logDir, System.IO.Path.DirectorySeparatorChar, System.Guid.NewGuid().ToString());

			ObjectToCompile compileSolution = null;
			Dictionary<string, ObjectToCompile> compileProjects = new Dictionary<string, ObjectToCompile>();
			// Project holds only the bare name, e.g. "C:\s\Core\Core.vcxproj" becomes "Core",
			// while the dictionary key keeps the full path; UseSolution is true only when a
			// solution path was given.
			ObjectToCompile compileProject = new ObjectToCompile() { Project = System.IO.Path.GetFileNameWithoutExtension(pathToProject), BuildType = Settings_Project.BuildType, Configuration = Settings_Project.Configuration, Platform = Settings_Project.Platform, UseSolution = (!string.IsNullOrEmpty(pathToSolution)), Identifier = identifier };
			compileProjects.Add(pathToProject, compileProject);

			if (!string.IsNullOrEmpty(configuration))
			{
				compileProject.Configuration = configuration;
			}

			if (!string.IsNullOrEmpty(platform))
			{
				compileProject.Platform = platform;
			}

			if (!string.IsNullOrEmpty(buildType))
			{
				compileProject.BuildType = CompileCore.GetBuildType(buildType);
			}

			// The solution object exists only when a solution path was given; otherwise it stays
			// null and the project must be found and built alone.
			if (!string.IsNullOrEmpty(pathToSolution))
			{
				compileSolution = new ObjectToCompile() { Project = pathToSolution, BuildType = Settings_Solution.BuildType, Configuration = Settings_Solution.Configuration, Platform = Settings_Solution.Platform, Identifier = identifier };

				if (!string.IsNullOrEmpty(configuration))
				{
					compileSolution.Configuration = configuration;
				}

				if (!string.IsNullOrEmpty(platform))
				{
					compileSolution.Platform = platform;
				}

				if (!string.IsNullOrEmpty(buildType))
				{
					compileSolution.BuildType = CompileCore.GetBuildType(buildType);
				}
			}

			LogFiles logs = new LogFiles();
			bool success = true;
			// Project files are searched under this folder, so it is the solution's folder when
			// there is one and otherwise the project's own folder.
			string _sourceDirectory = string.IsNullOrEmpty(pathToSolution) ? System.IO.Path.GetDirectoryName(pathToProject) : System.IO.Path.GetDirectoryName(pathToSolution);
			if (UseVisualStudio)
			{
				success = Compile_With_VisualStudio(compileSolution, compileProjects, logFile, vsVersion, _sourceDirectory, out lastExceptionMessage, out logs);
			}
			else
			{
				//Visual Studio unabhängig
				success = Compile_With_MSBuild(vsVersion, compileSolution, compileProjects, logFile, _sourceDirectory, out lastExceptionMessage, out logs);
			}

			if (logs != null && logs.Count > 0)
			{
				log = logs[0];
			}
			else
			{
				log = null;
			}

			return success;
		}

		#endregion

		#region Async

		public void Compile_Async(string pathToSourceDirectory, VisualStudioVersion vsVersion)
		{
			Compile_Async(Guid.NewGuid().ToString(), pathToSourceDirectory, vsVersion);
		}

		/// <summary>
		/// The identifier is settled here so the value reported through OnCompileReady matches the
		/// one the caller can see; the array order must match the indices read in bwCompile_DoWork.
		/// </summary>
		public void Compile_Async(string identifier, string pathToSourceDirectory, VisualStudioVersion vsVersion)
		{
			if (string.IsNullOrEmpty(identifier))
			{
				identifier = Guid.NewGuid().ToString();
			}
			// Each call gets its own worker, which bwCompile_RunWorkerCompleted disposes after
			// raising OnCompileReady.
			BackgroundWorker bwCompile = new BackgroundWorker();
			bwCompile.DoWork += new DoWorkEventHandler(bwCompile_DoWork);
			bwCompile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwCompile_RunWorkerCompleted);
			bwCompile.RunWorkerAsync(new object[] { pathToSourceDirectory, vsVersion, identifier });
		}

		public void Compile_Solution_Async(string pathToSolution, VisualStudioVersion vsVersion)
		{
			Compile_Solution_Async(null, pathToSolution, vsVersion, null, null, null);
		}
		public void Compile_Solution_Async(string pathToSolution, VisualStudioVersion vsVersion, string buildType)
		{
			Compile_Solution_Async(null, pathToSolution, vsVersion, buildType, null, null);
		}
		public void Compile_Solution_Async(string pathToSolution, VisualStudioVersion vsVersion, string buildType, string configuration)
		{
			Compile_Solution_Async(null, pathToSolution, vsVersion, buildType, configuration, null);
		}

		public void Compile_Solution_Async(string identifier, string pathToSolution, VisualStudioVersion vsVersion)
		{
			Compile_Solution_Async(identifier, pathToSolution, vsVersion, null, null, null);
		}
		public void Compile_Solution_Async(string identifier, string pathToSolution, VisualStudioVersion vsVersion, string buildType)
		{
			Compile_Solution_Async(identifier, pathToSolution, vsVersion, buildType, null, null);
		}
		public void Compile_Solution_Async(string identifier, string pathToSolution, VisualStudioVersion vsVersion, string buildType, string configuration)
		{
			Compile_Solution_Async(identifier, pathToSolution, vsVersion, buildType, configuration, null);
		}
		/// <summary>
		/// The six array slots are read by position in bwCompileSolution_DoWork, so their order
		/// here and there must stay the same.
		/// </summary>
		public void Compile_Solution_Async(string identifier, string pathToSolution, VisualStudioVersion vsVersion, string buildType, string configuration, string platform)
		{
			if (string.IsNullOrEmpty(identifier))
			{
				identifier = Guid.NewGuid().ToString();
			}
			BackgroundWorker bwCompile = new BackgroundWorker();
			bwCompile.DoWork += new DoWorkEventHandler(bwCompileSolution_DoWork);
			bwCompile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwCompile_RunWorkerCompleted);
			//object passing
			bwCompile.RunWorkerAsync(new object[] { pathToSolution, vsVersion, buildType, configuration, platform, identifier });
		}

		public void Compile_Project_Async(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion)
		{
			Compile_Project_Async(null, pathToSolution, pathToProject, vsVersion, null, null, null);
		}
		public void Compile_Project_Async(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType)
		{
			Compile_Project_Async(null, pathToSolution, pathToProject, vsVersion, buildType, null, null);
		}
		public void Compile_Project_Async(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration)
		{
			Compile_Project_Async(null, pathToSolution, pathToProject, vsVersion, buildType, configuration, null);
		}
		public void Compile_Project_Async(string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration, string platform)
		{
			Compile_Project_Async(null, pathToSolution, pathToProject, vsVersion, buildType, configuration, platform);
		}

		public void Compile_Project_Async(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion)
		{
			Compile_Project_Async(identifier, pathToSolution, pathToProject, vsVersion, null, null, null);
		}
		public void Compile_Project_Async(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType)
		{
			Compile_Project_Async(identifier, pathToSolution, pathToProject, vsVersion, buildType, null, null);
		}
		public void Compile_Project_Async(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration)
		{
			Compile_Project_Async(identifier, pathToSolution, pathToProject, vsVersion, buildType, configuration, null);
		}
		/// <summary>
		/// The seven array slots are read by position in bwCompileProject_DoWork, which also
		/// rejects any other length.
		/// </summary>
		public void Compile_Project_Async(string identifier, string pathToSolution, string pathToProject, VisualStudioVersion vsVersion, string buildType, string configuration, string platform)
		{
			if (string.IsNullOrEmpty(identifier))
			{
				identifier = Guid.NewGuid().ToString();
			}
			BackgroundWorker bwCompile = new BackgroundWorker();
			bwCompile.DoWork += new DoWorkEventHandler(bwCompileProject_DoWork);
			bwCompile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwCompile_RunWorkerCompleted);
			//object passing
			bwCompile.RunWorkerAsync(new object[] { pathToSolution, pathToProject, vsVersion, buildType, configuration, platform, identifier });
		}

		#region BackgroundWorker

		/// <summary>
		/// Runs on the worker thread and leaves [success, message, logs, identifier] in e.Result,
		/// which bwCompile_RunWorkerCompleted reads by position; on a bad argument it leaves only
		/// the first two.
		/// </summary>
		private void bwCompile_DoWork(object sender, DoWorkEventArgs e)
		{
			string lastExceptionMessage = null;
			//object passing
			object[] args = e.Argument as object[];
			if (args == null || args.Length == 0)
			{
				lastExceptionMessage = "Asynchroner Aufruffehler: Es wurden 3 Parameter erwartet.";
				e.Result = new object[] { false, lastExceptionMessage };
				return;
			}
			LogFiles logs = new LogFiles();
			// Slot 1 is unboxed as VisualStudioVersion and slot 2 is the identifier, matching the
			// array Compile_Async builds.
			bool success = DoWork(args[0].ToString(), args[2].ToString(), (VisualStudioVersion)args[1], out lastExceptionMessage, out logs);
			e.Result = new object[] { success, lastExceptionMessage, logs, args[2].ToString() };
		}

		private void bwCompileProject_DoWork(object sender, DoWorkEventArgs e)
		{
			object[] args = e.Argument as object[];
			string lastExceptionMessage = null;
			string identifier = null;
			bool success = false;
			// Exactly 7 arguments are expected, in the order used by Compile_Project_Async.
			if (args == null || args.Length != 7)
			{
				lastExceptionMessage = "Asynchroner Aufruffehler: Es wurden 7 Parameter erwartet.";
				e.Result = new object[] { success, lastExceptionMessage };
				return;
			}
			// A null slot stays null, so Compile_Project falls back to its settings defaults for
			// that value.
			string solution = args[0] == null ? null : args[0].ToString();
			string project = args[1] == null ? null : args[1].ToString();
			string buildType = args[3] == null ? null : args[3].ToString();
			string configuration = args[4] == null ? null : args[4].ToString();
			string platform = args[5] == null ? null : args[5].ToString();
			identifier = args[6] == null ? Guid.NewGuid().ToString() : args[6].ToString();
			VisualStudioVersion vs = (VisualStudioVersion)args[2];
			LogFile log = new LogFile();
			LogFiles logs = new LogFiles();
			// The out value replaces the placeholder LogFile, and only a non-null result is added,
			// so logs is empty when no log was checked.
			success = Compile_Project(identifier, solution, project, vs, buildType, configuration, platform, out lastExceptionMessage, out log);
			if (log != null)
			{
				logs.Add(log);
			}
			e.Result = new object[] { success, lastExceptionMessage, logs, identifier };
		}

		private void bwCompileSolution_DoWork(object sender, DoWorkEventArgs e)
		{
			object[] args = e.Argument as object[];
			string lastExceptionMessage = null;
			string identifier = null;
			bool success = false;
			if (args == null || args.Length != 6)
			{
				lastExceptionMessage = "Asynchroner Aufruffehler: Es wurden 6 Parameter erwartet.";
				e.Result = new object[] { success, lastExceptionMessage };
				return;
			}
			// Same unpacking as for projects, with one slot fewer because there is no project
			// path; slot 1 is the version.
			string solution = args[0] == null ? null : args[0].ToString();
			string buildType = args[2] == null ? null : args[2].ToString();
			string configuration = args[3] == null ? null : args[3].ToString();
			string platform = args[4] == null ? null : args[4].ToString();
			identifier = args[5] == null ? Guid.NewGuid().ToString() : args[5].ToString();
			VisualStudioVersion vs = (VisualStudioVersion)args[1];
			LogFile log = new LogFile();
			LogFiles logs = new LogFiles();
			success = Compile_Solution(identifier, solution, vs, buildType, configuration, platform, out lastExceptionMessage, out log);
			if (log != null)
			{
				logs.Add(log);
			}
			e.Result = new object[] { success, lastExceptionMessage, logs, identifier };
		}

		/// <summary>
		/// Here e.Result is read only when e.Error is null, because BackgroundWorker throws on
		/// Result after DoWork raised; in that case success stays false and the exception message
		/// is reported. Each slot is read only if present, so the two-slot error arrays leave logs
		/// and identifier null.
		/// </summary>
		private void bwCompile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			object[] args = e.Error == null ? e.Result as object[] : null;
			bool success = false;
			string lastExceptionMessage = e.Error == null ? null : e.Error.Message;
			LogFiles logFiles = null;
			string identifier = null;
			if (args != null)
			{
				if (args.Length > 0)
				{
					success = (bool)args[0];
				}
				if (args.Length > 1)
				{
					lastExceptionMessage = args[1] == null ? null : args[1].ToString();
				}

				if (args.Length > 2)
				{
					logFiles = args[2] == null ? null : (LogFiles)args[2];
				}
				if (args.Length > 3)
				{
					identifier = args[3] == null ? null : args[3].ToString();
				}
			}
			// The event fires for every finished worker, failed or not, before the worker is
			// disposed.
			if (OnCompileReady != null)
			{
				OnCompileReady(success, identifier, lastExceptionMessage, logFiles);
			}

			BackgroundWorker _bw = sender as BackgroundWorker;
			if (_bw != null)
			{
				_bw.Dispose();
			}
		}

		#endregion

		#endregion

		#region Main
		/// <summary>
		/// Builds the list of solution and projects from compile.txt and sln.txt in the source
		/// directory, fills the rest from the settings, then hands everything to the chosen compile
		/// method and disposes the log watchers.
		/// </summary>
		private bool DoWork(string pathToSourceDirectory, string identifier, VisualStudioVersion vsVersion, out string lastExceptionMessage, out LogFiles logs)
		{
			logs = new LogFiles();
			lastExceptionMessage = null;
			if (string.IsNullOrEmpty(identifier))
			{
				identifier = Guid.NewGuid().ToString();
			}

			if (Settings_Solution == null)
			{
				Settings_Solution = new Settings();
			}

			if (Settings_Project == null)
			{
				Settings_Project = new Settings();
			}
			string _sep = System.IO.Path.DirectorySeparatorChar.ToString();
			string _sourceDirectory = pathToSourceDirectory;
			// Trailing separators are stripped so GetDirectoryName returns the parent: "C:\w\src\"
			// becomes "C:\w\src", and the bin folder becomes "C:\w\bin".
			while (_sourceDirectory.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				_sourceDirectory = _sourceDirectory.Substring(0, _sourceDirectory.Length - 1);
			}

			string _baseDirectory = string.Format("{0}{1}bin", System.IO.Path.GetDirectoryName(_sourceDirectory), _sep);

			string pathToSln = string.Format("{0}{1}sln.txt", _sourceDirectory, _sep);
			string pathToCompile = string.Format("{0}{1}compile.txt", _sourceDirectory, _sep);
			string msg = null;
			string logFile = null;
			ObjectToCompile compileSolution = null;
			Dictionary<string, ObjectToCompile> compileProjects = new Dictionary<string, ObjectToCompile>();

			#region Checks

			if (!System.IO.Directory.Exists(_sourceDirectory))
			{
				lastExceptionMessage = string.Format("Quellverzeichnis {0} wurde nicht gefunden.", _sourceDirectory);
				return false;
			}

			// The bin folder beside the source folder is created if missing; a failure there ends
			// the build before anything is read.
			if (!System.IO.Directory.Exists(_baseDirectory))
			{
				try
				{
					System.IO.Directory.CreateDirectory(_baseDirectory);
				}
				catch (Exception ex)
				{
					lastExceptionMessage = ex.Message;
					return false;
				}
			}

			//compile.txt
			ShowMessage(string.Format("Prüfe {0}.", pathToCompile));
			// Each non-empty line reads like "Core:false:Release|Win32>rebuild": splitting on ">"
			// gives build type Rebuild, then splitting "Core:false:Release|Win32" on ":" gives
			// Project "Core", UseSolution false, Configuration "Release" and Platform "Win32".
			if (System.IO.File.Exists(pathToCompile))
			{
				ShowMessage(string.Format("{0} wird eingelesen.", pathToCompile));
				using (System.IO.StreamReader sr = new System.IO.StreamReader(pathToCompile))
				{
					try
					{
						while (!sr.EndOfStream)
						{
							// A fresh entry per line starts from Settings_Project, with
							// UseSolution defaulting to true in devenv mode and false otherwise,
							// so only the tokens on that line override it.
							compileSolution = new ObjectToCompile() { UseSolution = false, BuildType = Settings_Project.BuildType, Configuration = Settings_Project.Configuration, Platform = Settings_Project.Platform, Identifier = identifier };
							if (UseVisualStudio)
							{
								compileSolution.UseSolution = true;
							}
							string line = sr.ReadLine();
							if (string.IsNullOrEmpty(line))
							{
								continue;
							}
							//BuildType aktualisieren
							string[] _projVariables = line.Split(new string[] { ">" }, StringSplitOptions.RemoveEmptyEntries);
							if (_projVariables.Length > 1)
							{
								for (int i = 1; i < _projVariables.Length; i++)
								{
									// Tokens are compared in lower case; unknown ones are ignored
									// and, when several appear, the last known one wins.
									switch (_projVariables[i].ToLower())
									{
										case "build":
											compileSolution.BuildType = BuildTypes.Build;
											break;
										case "rebuild":
											compileSolution.BuildType = BuildTypes.Rebuild;
											break;
									}
								}
							}
							line = _projVariables[0];
							//Projekt
							_projVariables = line.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
							compileSolution.Project = _projVariables[0];
							if (_projVariables.Length > 1)
							{
								for (int i = 1; i < _projVariables.Length; i++)
								{
									switch (_projVariables[i].ToLower())
									{
										case "true":
											compileSolution.UseSolution = true;
											break;
										case "false":
											compileSolution.UseSolution = false;
											break;
										// Only a token containing "|" sets the configuration and,
										// with two parts, the platform; any other extra token is
										// ignored.
										default:
											//configuration
											if (_projVariables[i].Contains("|"))
											{
												string[] _confPlat = _projVariables[i].Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
												if (_confPlat.Length > 1)
												{
													compileSolution.Configuration = _confPlat[0];
													compileSolution.Platform = _confPlat[1];
												}
												else
												{
													compileSolution.Configuration = _projVariables[i];
												}
											}
											break;
									}
								}
							}
							// A later line naming the same project replaces the earlier entry, so
							// each project appears at most once.
							if (false == string.IsNullOrEmpty(compileSolution.Project))
							{
								if (false == compileProjects.ContainsKey(compileSolution.Project))
								{
									compileProjects.Add(compileSolution.Project, compileSolution);
								}
								else
								{
									compileProjects[compileSolution.Project] = compileSolution;
								}
							}
						}
					}
					catch (Exception ex)
					{
						ShowMessage(string.Format("Konnte {0} nicht lesen. Grund: {1}", pathToCompile, ex.Message), MessageType.Warning);
					}
					sr.Close();
					sr.Dispose();
				}
				// Lists the dictionary keys joined by ", " for the progress message.
				string msgProjects = null;
				foreach (string _p in compileProjects.Keys)
				{
					if (false == string.IsNullOrEmpty(msgProjects))
					{
						msgProjects += ", ";
					}
					msgProjects += _p;
				}
				ShowMessage(string.Format("Gefundene Projekte: {0}", msgProjects));
			}
			else
			{
				ShowMessage(string.Format("{0} nicht vorhanden.", pathToCompile));
			}

			// The last compile.txt entry is still in this variable, so it is cleared before it is
			// rebuilt as the solution.
			compileSolution = null;

			//sln.txt
			if (false == System.IO.File.Exists(pathToSln))
			{
				msg = string.Format("Die Datei sln.txt war nicht im Verzeichnis {0} vorhanden.", _sourceDirectory);
				if (UseVisualStudio)
				{
					ShowMessage(msg, MessageType.Error);
					lastExceptionMessage = msg;
					return false;
				}
				ShowMessage(msg, MessageType.Information);
			}

			try
			{
				// Only the first line of sln.txt is read, in the form
				// "Name.sln:Configuration|Platform>build", parsed like a compile.txt line but
				// without the true/false token.
				compileSolution = new ObjectToCompile();

				compileSolution.BuildType = Settings_Solution.BuildType;
				compileSolution.Configuration = Settings_Solution.Configuration;
				compileSolution.Platform = Settings_Solution.Platform;
				compileSolution.Identifier = identifier;

				using (System.IO.StreamReader sr = new System.IO.StreamReader(pathToSln))
				{
					//solution:Configuration|Platform
					string line = sr.ReadLine();
					if (false == string.IsNullOrEmpty(line))
					{
						//BuildType aktualisieren
						string[] _projVariables = line.Split(new string[] { ">" }, StringSplitOptions.RemoveEmptyEntries);
						if (_projVariables.Length > 1)
						{
							for (int i = 1; i < _projVariables.Length; i++)
							{
								switch (_projVariables[i].ToLower())
								{
									case "build":
										compileSolution.BuildType = BuildTypes.Build;
										break;
									case "rebuild":
										compileSolution.BuildType = BuildTypes.Rebuild;
										break;
								}
							}
						}
						line = _projVariables[0];
						//Projekt
						_projVariables = line.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
						compileSolution.Project = _projVariables[0];
						//configuration
						if (_projVariables.Length > 1)
						{
							if (_projVariables[1].Contains("|"))
							{
								string[] _confPlat = _projVariables[1].Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
								if (_confPlat.Length > 1)
								{
									compileSolution.Configuration = _confPlat[0];
									compileSolution.Platform = _confPlat[1];
								}
								else
								{
									// Empty parts are removed by the split, so "Debug|" leaves
									// only "Debug" and sets just the configuration.
									compileSolution.Configuration = _confPlat[0];
								}
							}
						}
					}
					sr.Close();
					sr.Dispose();
				}
			}
			catch (Exception ex)
			{
				msg = string.Format("Die Datei sln.txt konnte nicht gelesen werden. Grund: {0}", ex.Message);
				if (UseVisualStudio)
				{
					ShowMessage(msg, MessageType.Error);
					lastExceptionMessage = msg;
					return false;
				}
				ShowMessage(msg, MessageType.Warning);
			}

			string path2Solution = null;
			// A solution name that does not exist as given is tried relative to the source
			// directory; if that fails too, the original value stays and the check below reports
			// it.
			if (false == string.IsNullOrEmpty(compileSolution.Project) && false == System.IO.File.Exists(compileSolution.Project))
			{
				path2Solution = string.Format("{0}{1}{2}", _sourceDirectory, System.IO.Path.DirectorySeparatorChar, compileSolution.Project);
				if (System.IO.File.Exists(path2Solution))
				{
					compileSolution.Project = path2Solution;
				}
			}

			// Missing or unknown solution paths are fatal only in devenv mode; MSBuild mode can
			// still build projects listed in compile.txt.
			if (string.IsNullOrEmpty(compileSolution.Project))
			{
				msg = string.Format("Es konnte keine Pfadangabe zur Solution ermittelt werden.");
				if (UseVisualStudio)
				{
					ShowMessage(msg, MessageType.Error);
					lastExceptionMessage = msg;
					return false;
				}
				ShowMessage(msg, MessageType.Information);
			}
			else if (false == System.IO.File.Exists(compileSolution.Project))
			{
				msg = string.Format("Die angegebene Solution {0} existiert nicht.", compileSolution.Project);
				if (UseVisualStudio)
				{
					ShowMessage(msg, MessageType.Error);
					lastExceptionMessage = msg;
					return false;
				}
				ShowMessage(msg, MessageType.Information);
			}

			logFile = string.Format("{0}{1}log", Pathes.ApplicationPath, _sep);
			if (!System.IO.Directory.Exists(logFile))
			{
				System.IO.Directory.CreateDirectory(logFile);
			}
			// The base name comes from the grandparent of the source folder: "C:\w\Prod\v1\src"
			// gives "Prod", so the base is ".../log/compile_Prod"; an old file of exactly that
			// name is deleted and a failure to do so is ignored.
			logFile = string.Format("{0}{1}compile_{2}", logFile, _sep, System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(_sourceDirectory))));
			if (System.IO.File.Exists(logFile))
			{
				try
				{
					System.IO.File.Delete(logFile);
				}
				catch
				{
				}
			}
			#endregion

			// Watchers made during the build are disposed after it, whether it succeeded or not.
			bool success = true;
			if (UseVisualStudio)
			{
				success = Compile_With_VisualStudio(compileSolution, compileProjects, logFile, vsVersion, _sourceDirectory, out lastExceptionMessage, out logs);
			}
			else
			{
				//Visual Studio unabhängig
				success = Compile_With_MSBuild(vsVersion, compileSolution, compileProjects, logFile, _sourceDirectory, out lastExceptionMessage, out logs);
			}

			LogWatcher_Destroy();
			return success;
		}

		/// <summary>
		/// Runs devenv either once for the whole solution, when no projects are listed, or once per
		/// listed project in turn. The project branch checks each log right after its run and stops
		/// at the first failure; the solution branch checks its single log at the end through
		/// CheckLogFiles.
		/// </summary>
		private bool Compile_With_VisualStudio(ObjectToCompile solution, Dictionary<string, ObjectToCompile> compileProjects, string logFile, VisualStudioVersion vsVersion, string sourceDirectory, out string lastExceptionMessage, out LogFiles logs)
		{
			logs = new LogFiles();
			lastExceptionMessage = null;

			string msg = null;
			//um bei einer Projektumwandlung die Logdateien richtig zuordnen zu können
			Dictionary<string, ObjectToCompile> dictLogFiles = new Dictionary<string, ObjectToCompile>();

			//VisualStudio-Pfad
			string vsDevenv = Pathes.VisualStudioPath(vsVersion);
			// Pathes.VisualStudioPath must give an existing devenv executable for the version, or
			// nothing is started.
			if (string.IsNullOrEmpty(vsDevenv) || !System.IO.File.Exists(vsDevenv))
			{
				lastExceptionMessage = "Pfad zum VisualStudio wurde nicht angegeben oder stimmt nicht.";
				ShowMessage(lastExceptionMessage, MessageType.Error);
				return false;
			}

			//Einzelkompilierung
			string _logFile = null;
			if (compileProjects == null || compileProjects.Count == 0)
			{
				try
				{
					if (solution == null || string.IsNullOrEmpty(solution.Project) || !System.IO.File.Exists(solution.Project))
					{
						throw new Exception("Es soll eine Solution kompiliert werden, es wurde jedoch keine oder ein fehlerhafter Pfad angegeben.");
					}

					_logFile = string.Format("{0}.log", logFile);
					//im Visual Studio-Kommandozeilen-Modus kompilieren
					//	vsDevenv /Out newLogFile.txt /Project ProjektName /projectconfig "Configuration Name|Platform" /build

					using (System.Diagnostics.Process p = new Process())
					{
						p.StartInfo.FileName = vsDevenv;
						// For "C:\s\A.sln" with Release and x64 the arguments read "\"C:\s\A.sln\"
						// /Out \"<log>\" /ProjectConfig \"Release|x64\"" followed by "/" and the
						// build type's ToString; an empty platform leaves only the configuration
						// in quotes.
						p.StartInfo.Arguments = string.Format("\"{0}\" /Out \"{1}\" /ProjectConfig \"{2}\" /{3}", solution.Project, _logFile, string.IsNullOrEmpty(solution.Platform) ? solution.Configuration : solution.Configuration + "|" + solution.Platform, solution.BuildType);
						dictLogFiles.Add(_logFile, solution);
						// The watcher is attached before Start so it can follow the log while
						// devenv writes it.
						LogWatcher_Generate(_logFile);
						ShowMessage(string.Format("Starte Kompilierung: {0} {1}", p.StartInfo.FileName, p.StartInfo.Arguments));
						p.Start();
						// WaitForExit blocks the calling thread, which is the worker thread for
						// async builds, until devenv ends.
						p.WaitForExit();
					}
				}
				catch (Exception ex)
				{
					msg = string.Format("Kompilierung konnte nicht erfolgreich abgeschlossen werden. Grund: {0}", ex.Message);
					ShowMessage(msg, MessageType.Error);
					lastExceptionMessage = msg;
					return false;
				}
			}
			else
			{
				bool retCheck = true;
				//Projekt- oder Solution-Kompilierung
				foreach (string prj in compileProjects.Keys)
				{
					// Each project gets its own log "<base>_<name>.log", where name is the key's
					// file name without extension; a stale copy is deleted so it cannot be
					// mistaken for this run's output.
					_logFile = string.Format("{0}_{1}.log", logFile, System.IO.Path.GetFileNameWithoutExtension(prj));
					if (System.IO.File.Exists(_logFile))
					{
						try
						{
							System.IO.File.Delete(_logFile);
						}
						catch
						{
						}
					}

					ObjectToCompile currentComp = compileProjects[prj];

					try
					{
						//im Visual Studio-Kommandozeilen-Modus kompilieren
						//	vsDevenv /Out newLogFile.txt /Project ProjektName /projectconfig "Configuration Name|Platform" /build

						using (System.Diagnostics.Process p = new Process())
						{
							p.StartInfo.FileName = vsDevenv;
							// An entry marked UseSolution is built as a project of the solution
							// through /Project; otherwise its own project file must be found.
							if (currentComp.UseSolution)
							{
								if (solution == null || string.IsNullOrEmpty(solution.Project))
								{
									lastExceptionMessage = string.Format("Projekt {0} soll über eine Solution kompiliert werden, es wurde jedoch keine angegeben.", currentComp.Project);
									ShowMessage(lastExceptionMessage, MessageType.Error);
									return false;
								}
								p.StartInfo.Arguments = string.Format("\"{0}\" /Out \"{1}\" /Project \"{2}\"", solution.Project, _logFile, prj);
							}
							else
							{
								//Pfad zur Projektdatei aufsuchen
								string path2Project = null;
								// Lookup order: the path as given, then relative to the source
								// directory, then a recursive search for "<name>.??proj" in which
								// the last match found wins.
								if (System.IO.File.Exists(currentComp.Project))
								{
									path2Project = currentComp.Project;
								}
								else
								{
									path2Project = string.Format("{0}{1}{2}", sourceDirectory, System.IO.Path.DirectorySeparatorChar, currentComp.Project);
									if (!System.IO.File.Exists(path2Project))
									{
										path2Project = null;
										foreach (string file in System.IO.Directory.GetFiles(sourceDirectory, string.Format("{0}.??proj", currentComp.Project), System.IO.SearchOption.AllDirectories))
										{
											path2Project = file;
										}
									}
								}

								if (string.IsNullOrEmpty(path2Project))
								{
									lastExceptionMessage = string.Format("Projekt {0} soll ohne Solution kompiliert werden, es wurde jedoch keine Projektdatei gefunden.", currentComp.Project);
									ShowMessage(lastExceptionMessage, MessageType.Error);
									return false;
								}

								p.StartInfo.Arguments = string.Format("\"{0}\" /Out \"{1}\"", path2Project, _logFile);
							}
							// /ProjectConfig is added only when a configuration is set, and the
							// closing quote comes after the platform if there is one, so "Debug"
							// without platform gives /ProjectConfig "Debug".
							if (false == string.IsNullOrEmpty(compileProjects[prj].Configuration))
							{
								p.StartInfo.Arguments += string.Format(" /ProjectConfig \"{0}", compileProjects[prj].Configuration);
								if (false == string.IsNullOrEmpty(compileProjects[prj].Platform))
								{
									p.StartInfo.Arguments += string.Format("|{0}\"", compileProjects[prj].Platform);
								}
								else
								{
									p.StartInfo.Arguments += "\"";
								}
							}
							p.StartInfo.Arguments += string.Format(" /{0}", compileProjects[prj].BuildType);
							dictLogFiles.Add(_logFile, compileProjects[prj]);
							LogWatcher_Generate(_logFile);
							ShowMessage(string.Format("Starte Kompilierung: {0} {1}", p.StartInfo.FileName, p.StartInfo.Arguments));
							p.Start();
							p.WaitForExit();

							//Log auswerten
							LogFile log = new LogFile();
							// The log is judged right after this run; a failed check returns false
							// at once, so later projects are not built.
							retCheck = CheckLogFile(_logFile, currentComp, out lastExceptionMessage, out log);
							if (log != null)
							{
								logs.Add(log);
							}
							if (false == retCheck)
							{
								return false;
							}
						}
					}
					catch (Exception ex)
					{
						msg = string.Format("Kompilierung konnte nicht erfolgreich abgeschlossen werden. Grund: {0}", ex.Message);
						ShowMessage(msg, MessageType.Error);
						return false;
					}
				}
				return true;
			}

			//Log auswerten
			return CheckLogFiles(dictLogFiles, out lastExceptionMessage, out logs);
		}


		/// <summary>
		/// Prepares project and solution files for the requested version before MSBuild runs. With
		/// no project list it only acts when a VS2012 solution is to be built with VS2008: it
		/// converts each listed vcxproj to vcproj and writes a converted copy of the solution,
		/// pointing solution.Project at that copy. With a project list it locates each entry's file
		/// and converts it to the target format when the counterpart file does not exist yet.
		/// </summary>
		private bool AdjustVSProjectFilesAndSolution(VisualStudioVersion vsVersion, ObjectToCompile solution, Dictionary<string, ObjectToCompile> compileProjects, string sourceDirectory, out string sLastExceptionMessage)
		{
			sLastExceptionMessage = "";

			if (compileProjects == null || compileProjects.Count == 0)
			{
				if (string.IsNullOrEmpty(solution.Project))
				{
					sLastExceptionMessage = "Es soll eine Solution kompiliert werden, es wurde jedoch keine angegeben.";
					LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
					ShowMessage(sLastExceptionMessage, MessageType.Error);
					return false;
				}
				try
				{
					// The solution's own version decides whether conversion is needed; an unknown
					// version ends the build.
					VisualStudioVersion solution_version = Vcxproj2Vcproj.GetVersionFromSolution(solution.Project);
					if (solution_version == VisualStudioVersion.UNKOWN)
					{
						sLastExceptionMessage = "Fehlerhafte Version in Solution: " + solution.Project;
						LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
						ShowMessage(sLastExceptionMessage, MessageType.Error);
						return false;
					}

					//ggf. muss die Projekt und die Solution jetzt gewandelt werden!
					// falls die Solution in einer neuen Version vorliegt und mit der alten Version kompiliert werden soll!
					if (vsVersion == VisualStudioVersion.VS2008 && solution_version == VisualStudioVersion.VS2012)
					{
						List<string> projects;
						List<string> projects_init;
					    // projects_init is read here as well and is used below when the converted
					    // solution is written.
					    if (!Vcxproj2Vcproj.GetProjectsFromSolution(solution.Project, out projects, out projects_init))
					    {
							sLastExceptionMessage = "Fehler beim Auslesen der Projecte in " + solution.Project;
							LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
							ShowMessage(sLastExceptionMessage, MessageType.Error);
							return false;
						}

						foreach (string p in projects)
						{
							Vcxproj2Vcproj prj = new Vcxproj2Vcproj();

							// The converted file goes next to the source by replacing "vcxproj" in
							// the path, so "a\Lib.vcxproj" becomes "a\Lib.vcproj".
							string new_proj = p.Replace("vcxproj", "vcproj");

							prj.LoadVCXPROJ(p);

							if (!prj.ConvertToVCPROJ(new_proj))
							{
								sLastExceptionMessage = string.Format("Fehler beim konvertieren der vcxproj-Datei. '{0}', '{1}'", solution.Project, new_proj);
								LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
								ShowMessage(sLastExceptionMessage, MessageType.Error);
								return false;
							}
						}

						// dann die Solution in den Input ändern damit im Compile.txt auf die .gen. Solution verwiesen wird!
						try
						{
							// The reader opens the original before Project is changed, so it reads
							// the old solution while the output goes to "<solution>.gen.sln", e.g.
							// "A.sln.gen.sln".
							System.IO.StreamReader r = new System.IO.StreamReader(solution.Project);

							solution.Project = solution.Project + ".gen.sln";

							// Load BOM for UTF8 safe
							byte[] bom = new byte[3];
							bom[0] = 0xEF;
							bom[1] = 0xBB;
							bom[2] = 0xBF;
							// WriteAllBytes creates or overwrites the output with these three
							// bytes, and every converted line is then appended after them.
							System.IO.File.WriteAllBytes(solution.Project, bom);

							string line;
							// Each line gets the text replacements and a CRLF; right after a
							// project declaration whose line contains _init", a
							// ProjectDependencies section is appended listing every init entry, so
							// {X, Y} gives "X = X" and "Y = Y".
							while ((line = r.ReadLine()) != null)
							{
								line = line.Replace("vcxproj", "vcproj");
								line = line.Replace("2012", "2008");
								line = line.Replace("Format Version 12.00", "Format Version 10.00");
								System.IO.File.AppendAllText(solution.Project, line + "\r\n");

								// add project section for the init things.
								if(projects_init.Count > 0 
									&& 
									line.Contains("Project(\"")
									&&
									line.Contains("_init\""))
								{
									string section = "\tProjectSection(ProjectDependencies) = postProject\r\n";
									foreach (string i in projects_init)
									{
										section += "\t\t" + i + " = " + i + "\r\n";
									}
									section += "\tEndProjectSection\r\n";
									System.IO.File.AppendAllText(solution.Project, section);
								}
							}
							r.Close();
						}
						catch
						{
							sLastExceptionMessage = "Fehler beim konvertiere der Solution " + solution.Project;
							LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
							ShowMessage(sLastExceptionMessage, MessageType.Error);
							return false;
						}
					}

					return true;
				}
				catch (Exception ex)
				{
					sLastExceptionMessage = string.Format("Kompilierung konnte nicht erfolgreich abgeschlossen werden. Grund: {0}", ex.Message);
					ShowMessage(sLastExceptionMessage, MessageType.Error);
					LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
					return false;
				}
			}
			else
			{
				//Projekt- oder Solution-Kompilierung
				foreach (string prj in compileProjects.Keys)
				{
					ObjectToCompile currentComp = compileProjects[prj];

					try
					{
						using (System.Diagnostics.Process p = new Process())
						{
							p.StartInfo.FileName = Pathes.MSBuildPath(vsVersion);

							if (currentComp.UseSolution)
							{
								sLastExceptionMessage = "Fehler: Noch nicht implementiert [1] ";
								LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
								ShowMessage(sLastExceptionMessage, MessageType.Error);
								return false;
							}
							else
							{
								//Pfad zur Projektdatei aufsuchen
								string path2Project = null;
								if (System.IO.File.Exists(currentComp.Project))
								{
									path2Project = currentComp.Project;
								}
								else
								{
									path2Project = string.Format("{0}{1}{2}", sourceDirectory, System.IO.Path.DirectorySeparatorChar, currentComp.Project);
									if (!System.IO.File.Exists(path2Project))
									{
										path2Project = null;
										foreach (string file in System.IO.Directory.GetFiles(sourceDirectory, string.Format("{0}.vcxproj", currentComp.Project), System.IO.SearchOption.AllDirectories))
										{
											path2Project = file;
										}
										if (string.IsNullOrEmpty(path2Project))
										{
											foreach (string file in System.IO.Directory.GetFiles(sourceDirectory, string.Format("{0}.vcproj", currentComp.Project), System.IO.SearchOption.AllDirectories))
											{
												path2Project = file;
											}
										}
									}
								}

								if (string.IsNullOrEmpty(path2Project))
								{
									sLastExceptionMessage = string.Format("Projekt {0} soll ohne Solution kompiliert werden, es wurde jedoch keine Projektdatei gefunden.", currentComp.Project);
									ShowMessage(sLastExceptionMessage, MessageType.Error);
									return false;
								}

								//Prüfen, ob Projektfile vom alten zum neuen Format gewandelt werden muss
								if (vsVersion == VisualStudioVersion.VS2008)
								{
									Vcxproj2Vcproj conv = new Vcxproj2Vcproj();

									string path2Project_eW = path2Project.Replace("vcxproj", "vcproj");
									if (!System.IO.File.Exists(path2Project_eW))
									{
										//wir müssen konvertieren.
										conv.LoadVCXPROJ(path2Project);
										if (!conv.ConvertToVCPROJ(path2Project_eW))
										{
											sLastExceptionMessage = string.Format("Fehler beim konvertieren der vcxproj-Datei. '{0}', '{1}'", currentComp.Project, path2Project_eW);
											LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
											ShowMessage(sLastExceptionMessage, MessageType.Error);
											return false;
										}
									}
								}
								else if (vsVersion == VisualStudioVersion.VS2012)
								{
									Vcproj2Vcxproj conv = new Vcproj2Vcxproj();

									string path2Project_eW = path2Project.Replace("vcproj", "vcxproj");
									if (!System.IO.File.Exists(path2Project_eW))
									{
										//wir müssen konvertieren.
										conv.LoadVCPROJ(path2Project);
										if (!conv.ConvertToVCXPROJ(path2Project_eW))
										{
											sLastExceptionMessage = string.Format("Fehler beim konvertieren der vcproj-Datei. '{0}', '{1}'", currentComp.Project, path2Project_eW);
											LORDELIX.Logging.CDHTraceEx.Assert(false, sLastExceptionMessage);
											ShowMessage(sLastExceptionMessage, MessageType.Error);
											return false;
										}
									}
								}
							}
						}
					}
					catch (Exception)
					{
						LORDELIX.Logging.CDHTraceEx.Assert(false, "Todo [3]!!");
						return false;
					}
				}
				return true;
			}
		}


		/// <summary>
		/// Runs MSBuild after AdjustVSProjectFilesAndSolution has prepared the files, either once
		/// for the solution or once per listed project in turn. Each run writes a file log through
		/// /flp, which is checked before the next project is started.
		/// </summary>
		private bool Compile_With_MSBuild(VisualStudioVersion vsVersion, ObjectToCompile solution, Dictionary<string, ObjectToCompile> compileProjects, string logFile, string sourceDirectory, out string lastExceptionMessage, out LogFiles logs)
		{
			logs = new LogFiles();
			lastExceptionMessage = null;

			string msg = null;
			//um bei einer Projektumwandlung die Logdateien richtig zuordnen zu können
			Dictionary<string, ObjectToCompile> dictLogFiles = new Dictionary<string, ObjectToCompile>();

			if (false == AdjustVSProjectFilesAndSolution(vsVersion, solution, compileProjects, sourceDirectory, out lastExceptionMessage))
			{
				ShowMessage(lastExceptionMessage, MessageType.Error);
				LORDELIX.Logging.CDHTraceEx.Assert(false, "Error in AdjustVSProjectFilesAndSolution");
				return false;
			}

			//Einzelkompilierung
			string _logFile = null;
			if (compileProjects == null || compileProjects.Count == 0)
			{
				if (string.IsNullOrEmpty(solution.Project))
				{
					lastExceptionMessage = "Es soll eine Solution kompiliert werden, es wurde jedoch keine angegeben.";
					ShowMessage(lastExceptionMessage, MessageType.Error);
					return false;
				}
				try
				{
					// The old log is deleted first, so the check afterwards cannot read a previous
					// run's result.
					_logFile = string.Format("{0}.log", logFile);
					if (System.IO.File.Exists(_logFile))
					{
						try
						{
							System.IO.File.Delete(_logFile);
						}
						catch
						{
						}
					}

					// http://msdn.microsoft.com/en-us/library/vstudio/ms164311.aspx

					using (System.Diagnostics.Process p = new Process())
					{
						p.StartInfo.FileName = Pathes.MSBuildPath(vsVersion);
						if (string.IsNullOrEmpty(solution.Platform))
						{
							// For "A.sln", build type Rebuild and Release this gives "\"A.sln\"
							// /t:\"Rebuild\" /p:Configuration=\"Release\"", assuming the build
							// type's ToString is "Rebuild"; a platform adds /p:Platform.
							p.StartInfo.Arguments = string.Format("\"{0}\" /t:\"{1}\" /p:Configuration=\"{2}\"", solution.Project, solution.BuildType, solution.Configuration);
						}
						else
						{
							p.StartInfo.Arguments = string.Format("\"{0}\" /t:\"{1}\" /p:Configuration=\"{2}\" /p:Platform=\"{3}\"", solution.Project, solution.BuildType, solution.Configuration, solution.Platform);
						}

						// /flp:LogFile sends MSBuild's file logger to _logFile, the file
						// CheckLogFiles reads afterwards.
						p.StartInfo.Arguments += string.Format(" /p:BuildProjectReferences=false /flp:LogFile=\"{0}\"", _logFile);
						dictLogFiles.Add(_logFile, solution);
						LogWatcher_Generate(_logFile);
						// The message is shown before /noconsolelogger is appended, so the printed
						// command line lacks that switch.
						ShowMessage(string.Format("Starte Kompilierung: {0} {1}", p.StartInfo.FileName, p.StartInfo.Arguments));
						if (!ShowMsBuildWindow)
						{
							p.StartInfo.Arguments += " /noconsolelogger";
							p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
							p.StartInfo.CreateNoWindow = true;
						}
						p.Start();
						p.WaitForExit();
						int exitcode = p.ExitCode;

						bool ret = CheckLogFiles(dictLogFiles, out lastExceptionMessage, out logs);
						// For VS2012 an exit code of 1 marks the build failed even when the log
						// text passed; other versions are judged by the log alone.
						if (exitcode.Equals(1) && vsVersion.Equals(VisualStudioVersion.VS2012))
						{
							ret = false;
						}
						return ret;
					}
				}
				catch (Exception ex)
				{
					msg = string.Format("Kompilierung konnte nicht erfolgreich abgeschlossen werden. Grund: {0}", ex.Message);
					ShowMessage(msg, MessageType.Error);
					lastExceptionMessage = msg;
					return false;
				}
			}
			else
			{
				bool retCheck = true;
				//Projekt- oder Solution-Kompilierung
				foreach (string prj in compileProjects.Keys)
				{
					ObjectToCompile currentComp = compileProjects[prj];

					// The log name uses the entry's Project value rather than the key, so
					// "compile_Prod" with project "Core" gives "compile_Prod_Core.log".
					_logFile = string.Format("{0}_{1}.log", logFile, currentComp.Project);
					if (System.IO.File.Exists(_logFile))
					{
						try
						{
							System.IO.File.Delete(_logFile);
						}
						catch
						{
						}
					}

					try
					{
						using (System.Diagnostics.Process p = new Process())
						{
							p.StartInfo.FileName = Pathes.MSBuildPath(vsVersion);

							// Through a solution the project name is the MSBuild target, so only
							// that project of the solution is built and the entry's build type is
							// not passed.
							if (currentComp.UseSolution)
							{
								if (solution == null || string.IsNullOrEmpty(solution.Project))
								{
									lastExceptionMessage = string.Format("Projekt {0} soll über eine Solution kompiliert werden, es wurde jedoch keine angegeben.", currentComp.Project);
									ShowMessage(lastExceptionMessage, MessageType.Error);
									return false;
								}
								if (string.IsNullOrEmpty(currentComp.Platform))
								{
									p.StartInfo.Arguments = string.Format("\"{0}\" /t:\"{1}\" /p:Configuration=\"{2}\"", solution.Project, currentComp.Project, currentComp.Configuration);
								}
								else
								{
									p.StartInfo.Arguments = string.Format("\"{0}\" /t:\"{1}\" /p:Configuration=\"{2}\" /p:Platform=\"{3}\"", solution.Project, currentComp.Project, currentComp.Configuration, currentComp.Platform);
								}
								p.StartInfo.Arguments += string.Format(" /p:BuildProjectReferences=false /flp:LogFile=\"{0}\"", _logFile);
							}
							else
							{
								string path2Project = null;
								if (System.IO.File.Exists(currentComp.Project))
								{
									path2Project = currentComp.Project;
								}
								else
								{
									path2Project = string.Format("{0}{1}{2}", sourceDirectory, System.IO.Path.DirectorySeparatorChar, currentComp.Project);
									if (!System.IO.File.Exists(path2Project))
									{
										path2Project = null;
										foreach (string file in System.IO.Directory.GetFiles(sourceDirectory, string.Format("{0}.vcxproj", currentComp.Project), System.IO.SearchOption.AllDirectories))
										{
											path2Project = file;
										}
										// The vcproj search runs only for VS2008, so VS2012 builds
										// need a vcxproj somewhere under the source directory.
										if (string.IsNullOrEmpty(path2Project) && vsVersion == VisualStudioVersion.VS2008)
										{
											foreach (string file in System.IO.Directory.GetFiles(sourceDirectory, string.Format("{0}.vcproj", currentComp.Project), System.IO.SearchOption.AllDirectories))
											{
												path2Project = file;
											}
										}
									}
								}

								if (string.IsNullOrEmpty(path2Project))
								{
									lastExceptionMessage = string.Format("Projekt {0} soll ohne Solution kompiliert werden, es wurde jedoch keine Projektdatei gefunden.", currentComp.Project);
									ShowMessage(lastExceptionMessage, MessageType.Error);
									return false;
								}

								//Prüfen, ob Projektfile vom alten zum neuen Format gewandelt werden muss
								if (vsVersion == VisualStudioVersion.VS2008)
								{
									path2Project = path2Project.Replace("vcxproj", "vcproj");
								}
								if (vsVersion == VisualStudioVersion.VS2012)
								{
									path2Project = path2Project.Replace("vcproj", "vcxproj");
								}

								if (string.IsNullOrEmpty(currentComp.Platform))
								{
									p.StartInfo.Arguments = string.Format("\"{0}\" /t:\"{1}\" /p:Configuration=\"{2}\"", path2Project, currentComp.BuildType, currentComp.Configuration);
								}
								else
								{
									p.StartInfo.Arguments = string.Format("\"{0}\" /t:\"{1}\" /p:Configuration=\"{2}\" /p:Platform=\"{3}\"", path2Project, currentComp.BuildType, currentComp.Configuration, currentComp.Platform);
								}
								p.StartInfo.Arguments += string.Format(" /p:BuildProjectReferences=false /flp:LogFile=\"{0}\"", _logFile);
							}
							// Add throws if two entries map to the same log path; the catch below
							// then reports that as a failed build.
							dictLogFiles.Add(_logFile, compileProjects[prj]);
							LogWatcher_Generate(_logFile);
							ShowMessage(string.Format("Starte Kompilierung: {0} {1}", p.StartInfo.FileName, p.StartInfo.Arguments));
							if (!ShowMsBuildWindow)
							{
								p.StartInfo.Arguments += " /noconsolelogger";
								p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
								p.StartInfo.CreateNoWindow = true;
							}
							p.Start();
							p.WaitForExit();
							int exitcode = p.ExitCode;
							LogFile log = new LogFile();
							// The log is checked before the exit code, so a LogFile is collected
							// even when the exit code then fails the project.
							retCheck = CheckLogFile(_logFile, compileProjects[prj], out lastExceptionMessage, out log);
							if (log != null)
							{
								logs.Add(log);
							}
							if (exitcode.Equals(1) && vsVersion.Equals(VisualStudioVersion.VS2012))
							{
								retCheck = false;
							}
							if (false == retCheck)
							{
								return false;
							}
						}
					}
					catch (Exception ex)
					{
						msg = string.Format("Kompilierung konnte nicht erfolgreich abgeschlossen werden. Grund: {0}", ex.Message);
						ShowMessage(msg, MessageType.Error);
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Checks each collected log in turn and stops at the first failure, returning the logs
		/// gathered so far; an empty dictionary gives true and no logs.
		/// </summary>
		private bool CheckLogFiles(Dictionary<string, ObjectToCompile> logFiles, out string lastExceptionMessage, out LogFiles logs)
		{
			logs = new LogFiles();
			lastExceptionMessage = null;
			bool success = true;
			foreach (string logFile in logFiles.Keys)
			{
				LogFile log;
				success = CheckLogFile(logFile, logFiles[logFile], out lastExceptionMessage, out log);
				if (log != null)
				{
					logs.Add(log);
				}
				if (!success)
				{
					return false;
				}
			}
			return success;
		}

		/// <summary>
		/// Reads the whole log and decides success from its text. A missing or unreadable file
		/// gives false and a LogFile whose content is the exception message and whose fourth
		/// argument is false; otherwise the LogFile holds the whole text with that argument true.
		/// </summary>
		private bool CheckLogFile(string logFilePath, ObjectToCompile compileObject, out string lastExceptionMessage, out LogFile log)
		{
			lastExceptionMessage = null;
			log = new LogFile();
			bool success = true;
			bool hasError = false;
			string content = null;
			string msg = null;
			string[] seps = new string[] { Environment.NewLine };
			string[] lines = null;
			string line = null;
			try
			{
				if (File.Exists(logFilePath) == false)
					throw new Exception("Projekt wurde nicht kompiliert.");
				using (System.IO.StreamReader sr = new System.IO.StreamReader(logFilePath))
				{
					content = sr.ReadToEnd();
					sr.Close();
					sr.Dispose();
				}
			}
			catch (Exception ex)
			{
				msg = string.Format("Die Ausgabedatei konnte nicht gelesen werden. Grund: {0}", ex.Message);
				ShowMessage(msg, MessageType.Error);
				lastExceptionMessage = msg;
				success = false;
				log = new LogFile(logFilePath, ex.Message, hasError, false, compileObject);
				return success;
			}

			// Beautify unusual lines breaks
			content = content.Replace(Environment.NewLine, "\r");
			content = content.Replace("\r", Environment.NewLine);

			lines = content.Split(seps, StringSplitOptions.RemoveEmptyEntries);
			// The devenv test starts from failure and needs a summary line; the MSBuild test
			// starts from success and fails on any line with its failure text.
			if (UseVisualStudio)
			{
				hasError = true;
				success = false;
			}
			foreach (string l in lines)
			{
				// Lower-casing makes both searches case-insensitive, and both the German and
				// English wording of the markers are matched.
				line = l.ToLower();
				if (UseVisualStudio)
				{
					if (line.StartsWith("==========") && (line.Contains("fehler bei 0") || line.Contains("error on 0")))
					{
						hasError = false;
						success = true;
					}
				}
				else
				{
					if (line.IndexOf("fehler beim erstellen") != -1 || line.IndexOf("build failed") != -1)
					{
						hasError = true;
						success = false;
					}
				}
			}

			log = new LogFile(logFilePath, content, hasError, true, compileObject);

			// The error message points at the log path, since the details are only in that file.
			if (!success)
			{
				msg = string.Format("Es traten Fehler während der Kompilierung auf. Näheres entnehmen Sie bitte der Log-Datei {0}", logFilePath);
				ShowMessage(msg, MessageType.Error);
				lastExceptionMessage = msg;
			}

			return success;
		}

		#region LogWatcher

		/// <summary>
		/// Does nothing unless WatchLog is set; each watcher's changes are forwarded through
		/// LogWatcher_OnLogWatcherChanged to OnLogWatcherChanged.
		/// </summary>
		private void LogWatcher_Generate(string logFile)
		{
			if (!WatchLog)
			{
				return;
			}
			LogWatcher logWatcher = new LogWatcher(logFile);
			logWatcher.OnLogWatcherChanged += new LogWatcher.Delegate_OnLogWatcherChanged(LogWatcher_OnLogWatcherChanged);
			if (_logWatcher == null)
			{
				_logWatcher = new List<LogWatcher>();
			}

			_logWatcher.Add(logWatcher);
		}

		/// <summary>
		/// Disposes every watcher and sets the list to null; the next LogWatcher_Generate call
		/// creates a new list.
		/// </summary>
		private void LogWatcher_Destroy()
		{
			if (_logWatcher == null)
			{
				return;
			}

			foreach (LogWatcher logWatcher in _logWatcher)
			{
				logWatcher.Dispose();
			}
			_logWatcher.Clear();
			_logWatcher = null;
		}

		private void LogWatcher_OnLogWatcherChanged(string fileName, List<string> newLines)
		{
			if (OnLogWatcherChanged != null)
			{
				OnLogWatcherChanged(fileName, newLines);
			}
		}

		#endregion

		/// <summary>
		/// Without a subscriber the message is dropped; with no type it goes out as Debug, and only
		/// the first of several given types is used.
		/// </summary>
		private void ShowMessage(string message, params MessageType[] messageType)
		{
			message = m_sLogPrefix + message;
			if (OnShowMessage == null)
			{
				return;
			}
			if (messageType.Length == 0)
			{
				OnShowMessage(message, MessageType.Debug);
				return;
			}
			OnShowMessage(message, messageType[0]);
		}

		/// <summary>
		/// Releases only the log watchers, catching each failure so one watcher that throws does
		/// not keep the others from being disposed.
		/// </summary>
		public void Dispose()
		{
			#region LogWatcher - Destroy
			if (_logWatcher != null)
			{
				foreach (LogWatcher logWatcher in _logWatcher)
				{
					try
					{
						logWatcher.Dispose();
					}
					catch { }
				}
				try
				{
					_logWatcher.Clear();
				}
				catch { }
				_logWatcher = null;
			}
			#endregion
		}

		#endregion
	}

}
