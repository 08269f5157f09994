/*
 * Declares where the application finds its paths: plannings, deleted plannings, configuration,
 * application, projects and user-interface files, with temporary locations grouped in a nested
 * ITempPaths.
 */
using System;
using System.Runtime.CompilerServices;

namespace LORDELIX.Weltanix.Objects
{
    public interface IConfigurationPaths
    {
        String GetPathPlannings();

        string GetPathPlanningsDeleted();

        string GetBaseDirectoryForRelativePath(string path);

        /// <summary>
        /// Get-only, so callers reach temporary paths through the instance it returns.
        /// </summary>
        ITempPaths TemporaryPaths { get; }

        string ConfigPath
        {
            get;
            set;
        }

        string PathApplication
        {
            get;
            set;
        }

        string PathProjects
        {
            get;
            set;
        }

        string UserInterface
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only, unlike UserInterface, which can also be set.
        /// </summary>
        string UserInterface_Default
        {
            get;
        }

        string UserInterface_GridView
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only, unlike UserInterface_GridView, which can also be set.
        /// </summary>
        string UserInterface_GridView_Default
        {
            get;
        }

        String GetApplicationDirectory();

        String GetFullExecutablePath();
    }


    /// <summary>
    /// Groups temporary locations; TempFolderName is its only settable member.
    /// </summary>
    public interface ITempPaths
    {
        string TempFolderName
        {
            get;
            set;
        }

        string GetTempDirectory();

        string GetTempPath();

        string GetTempPath_Pdf();

        string GetTempPath_Plannings();

        string GetTempPath_ParameterPlanning();
    }
}
