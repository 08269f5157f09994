/*
 * Declares the planning side of a storage backend: listing, searching, reading and numbering
 * plannings, and creating, moving, copying, changing and removing them by path or id.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using LORDELIX.Weltanix.Base.Objects;
using LORDELIX.Weltanix.FactoryNetwork;
using LORDELIX.Weltanix.UserConfig.Interfaces;

namespace LORDELIX.Weltanix.Objects.Database.Interfaces
{
    public interface IPlanningStorage
    {
        /// <summary>
        /// descending is optional and defaults to false.
        /// </summary>
        string[] GetPlanningNamesInDirectory(string path, string orderColumn, bool descending = false);
        Dictionary<String, String> GetPlanningNamesAndPathes();
        Dictionary<String, String> GetDeletedPlanningNamesAndPathes();
        Planning GetEmptyPlanning();
        Planning Read(string pathDhpx);
        string GetNewPlanningNumber();
        string GetStorageBaseDirectory();
        /// <summary>
        /// Returns an int and also hands back sFileGuid through an out parameter, which every
        /// implementation must assign before returning normally.
        /// </summary>
        int GetNewVariantNumber(string sDirName, out string sFileGuid, Int32 iOrigAufNr);


        /// <summary>
        /// The token is optional and defaults to default(CancellationToken).
        /// </summary>
        List<PlanningInfo> ListAllPlanningsInDirectory(string path, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Takes from and count on top of the path.
        /// </summary>
        List<PlanningInfo> ListPlanningsInDirectory(string path, int from, int count, CancellationToken token = default(CancellationToken));

        List<PlanningInfo> Find(string searchString);

        List<PlanningInfo> FindInDirectory(string searchString, string path);

        List<PlanningInfo> FindById(string id);

        /// <summary>
        /// An overload of FindById that also takes pathInProjects.
        /// </summary>
        List<PlanningInfo> FindById(string id, string pathInProjects);

        List<PlanningInfo> Find(Planning planning);

        /// <summary>
        /// Returns an int array, not a single number.
        /// </summary>
        int[] GetPlanningCount(string path);

        Boolean RemoveFromRecycleBin(FolderInfo wasteDirectory, string file, IUser user);

        Boolean CreatePlanning(string relativePath, PlanningInfo planning);
        Boolean Remove(string planningGuid, string virtualPath);
        Boolean MovePlanning(string path_source, string path_destination, string planningId);
        /// <summary>
        /// property_Value is typed object, so value types passed here are boxed.
        /// </summary>
        Boolean Change(string pathDhpx, string property_Id, Object property_Value);

        List<string> CopyPlannings(List<string> pathSource, string pathDestination);
    }
}
