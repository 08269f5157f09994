/*
 * Declares a user account: identity and names, organisation login fields, a password setter,
 * active state, stores, rights, groups and sections, and methods for folder identifiers and
 * membership checks.
 */
using System;
using System.Collections.Generic;

using LORDELIX.Weltanix.UserConfig.Objects;

namespace LORDELIX.Weltanix.UserConfig.Interfaces
{
    public interface IUser
    {
        /// <summary>
        /// Get-only, so callers cannot replace a user's Guid through this interface.
        /// </summary>
        String Guid
        {
            get;
        }

        String Username
        {
            get;
            set;
        }

        String Name_First
        {
            get;
            set;
        }

        String Name_Last
        {
            get;
            set;
        }

        String OrgUsername
        {
            get;
            set;
        }

        /// <summary>
        /// OrgPassword can be read and set, while the user's own password is only written, as plain
        /// text, through SetPassword.
        /// </summary>
        String OrgPassword
        {
            get;
            set;
        }

        String OrgNameFirst
        {
            get;
            set;
        }

        String OrgNameLast
        {
            get;
            set;
        }

        void SetPassword(string plainPassword);

        Boolean Active
        {
            get;
            set;
        }

        int CurrentStore
        {
            get;
            set;
        }

        Boolean IsNullUser
        {
            get;
        }

        List<int> Stores
        {
            get;
            set;
        }

        /// <summary>
        /// Rights and Groups are get-only lists; the list reference cannot be swapped, and AddRight
        /// and AddGroup take a guid string.
        /// </summary>
        List<String> Rights
        {
            get;
        }

        List<String> Groups
        {
            get;
        }

        UserSectionCollection Sections
        {
            get;
        }

        String GetUserFolderName();
        Boolean IsAdmin();
        Boolean MustUpdatePassword();
        String GetRealName();

        /// <summary>
        /// Typed object, so any value can be stored here.
        /// </summary>
        object Tag
        {
            get;
            set;
        }

        String GetUserFolderIdentifier();

        String GetDeletedFolderIdentifier();

        void AddRight(String guidRight);

        /// <summary>
        /// AddSection and HasSection pair a section guid with a store number, while rights and
        /// groups use the guid alone.
        /// </summary>
        void AddSection(String guidSection, int store);

        void AddGroup(String guidGroup);

        Boolean HasRight(String guidRight);

        Boolean HasSection(String guidSection, int store);

        Boolean HasGroup(String guidGroup);

        Boolean HasRights();

        Boolean HasStores();

        Boolean HasGroups();
    }
}
