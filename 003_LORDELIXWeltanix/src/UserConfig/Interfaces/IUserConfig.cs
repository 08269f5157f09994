/*
 * Declares the user configuration: collections of users, groups, rights, shares and sections,
 * reading and writing from a path, cloning and joining, and permission checks for an IUser.
 */
using System;

using LORDELIX.Weltanix.UserConfig.Objects;

namespace LORDELIX.Weltanix.UserConfig.Interfaces
{
    public interface IUserConfig
    {
        Boolean Active
        {
            get;
            set;
        }

        UserCollection User
        {
            get;
            set;
        }

        GroupCollection Groups
        {
            get;
            set;
        }

        RightCollection Rights
        {
            get;
            set;
        }

        ShareCollection Shares
        {
            get;
            set;
        }

        SectionCollection Sections
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only; Read and Write also have overloads that take a path explicitly.
        /// </summary>
        String PathConfig
        {
            get;
        }

        /// <summary>
        /// Returns the concrete CUserConfig, the same type Join accepts.
        /// </summary>
        CUserConfig Clone();

        void RemoveRight(String guid);

        void RemoveGroup(String guid);

        void RemoveUser(String guid);

        void RemoveSection(String guid);

        void Join(LORDELIX.Weltanix.UserConfig.Objects.CUserConfig CUserConfig);

        /// <summary>
        /// Read, ReadShares and Write report their outcome as a Boolean.
        /// </summary>
        Boolean Read();

        Boolean Read(String pathConfig);

        Boolean ReadShares();

        Boolean ReadShares(String userFromGuid);

        Boolean Write();

        Boolean Write(String pathConfig);

        void CallOnChange();

        /// <summary>
        /// Takes the current user and returns a UserCollection.
        /// </summary>
        UserCollection GetViewableUsers(IUser currentUser);

        Boolean CanChangeOwnData(IUser user);

        Boolean CanChangeLogInData(IUser user);

        Boolean CanViewSection(IUser user);

        Boolean CanViewOnlySection(IUser user);

        Boolean CanViewStore(IUser user);

        Boolean CanShareSection(IUser user);

        Boolean CanShareStore(IUser user);

        Boolean CanShare(IUser user);

        Boolean CanShareUser(IUser user);

        /// <summary>
        /// Takes a store id as well as the user, while the Can checks take only the user.
        /// </summary>
        ShareCollection GetAllShares(int storeId, IUser user);
    }
}
