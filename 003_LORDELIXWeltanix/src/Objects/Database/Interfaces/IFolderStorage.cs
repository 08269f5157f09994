/*
 * Declares the folder side of a storage backend. Lookups return maps from FolderInfo to a string,
 * scoped to one user, shared folders, all folders or deleted ones. Changes go by string path or
 * folder id, or by FolderInfo with an IUser.
 */
using System;
using System.Collections.Generic;


using LORDELIX.Weltanix.Base.Objects;
using LORDELIX.Weltanix.FactoryNetwork;
using LORDELIX.Weltanix.UserConfig.Interfaces;

namespace LORDELIX.Weltanix.Objects.Database.Interfaces
{
    public interface IFolderStorage
    {
        Dictionary<FolderInfo, string> CreateStandardAll();
        Dictionary<FolderInfo, String> GetUserDirectory(IUser user);
        Dictionary<FolderInfo, string> GetOwnedAndSharedDirectories(IUser user);
        Dictionary<FolderInfo, string> GetAllDirectory();
        Dictionary<FolderInfo, String> GetDeletedDirectories(IUser user);
        /// <summary>
        /// Returns a single pair, while the other lookups return a whole map.
        /// </summary>
        KeyValuePair<FolderInfo, String> GetDeletedUserDirectory(IUser user);
        Boolean Remove(String folderId);
        /// <summary>
        /// Takes the user along with the source, while MoveDirectory takes only two paths.
        /// </summary>
        Boolean MoveFolderToRecycleBin(String source, IUser user);
        Boolean MoveDirectory(string source, string destination);

        string CreateDirectory(string relativePath, string virtualName);
        void CreateFolder(FolderInfo info, LORDELIX.Weltanix.UserConfig.Interfaces.IUser user);

        // modify directory element
        Boolean UpdateFolder(FolderInfo info, IUser user);
        string CopyFolder(string pathSource, string pathDestination);
    }
}
