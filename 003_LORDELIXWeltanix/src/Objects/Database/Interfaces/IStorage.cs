/*
 * Joins the folder, planning and UI-configuration contracts into one storage interface, adding
 * index synchronisation, generation, removal and deletion.
 */
using System;

using LORDELIX.Weltanix.Base.Objects;

namespace LORDELIX.Weltanix.Objects.Database.Interfaces
{
    public interface IStorage : IFolderStorage, IPlanningStorage, IUserInterfaceConfigurationReader
    {
        void SynchronizeIndexWithFileSystem(string path);

        void GenerateStorage(string path);

        Boolean RemovePlanning(PlanningInfo info, string userGuid);

        Boolean Delete(string file, string planningDirectory);
    }
}
