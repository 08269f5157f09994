/*
 * Stands in for a missing user with an IUser that reports nothing. It returns fixed placeholder
 * strings, -1 for the current store, empty collections, and false for Active, IsAdmin,
 * MustUpdatePassword and every Has check. Every setter and mutator throws
 * InvalidOperationException, so code can read it freely but any attempt to configure it fails at
 * once. Callers can tell it apart through IsNullUser, the only flag that returns true.
 */
using System;
using System.Collections.Generic;

using LORDELIX.Weltanix.UserConfig.Interfaces;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
    internal class NullUser : IUser
    {
        public string Username
        {
            get { return "NullUser"; }
            set { throw new InvalidOperationException("Null User can't have Username"); }
        }

        public string Name_First
        {
            get { return "NullUser"; }
            set { throw new InvalidOperationException("Null User can't have first name"); }
        }

        public string Name_Last
        {
            get { return "NullUser"; }
            set { throw new InvalidOperationException("Null User can't have last name"); }
        }

        public void SetPassword(string plainPassword)
        {
            throw new InvalidOperationException("Null User can't have Password");
        }

        public bool Active
        {
            get { return false; }
            set { throw new InvalidOperationException("Null User can't be active"); }
        }

        public int CurrentStore
        {
            get { return -1; }
            set { throw new InvalidOperationException("Null User can't have Store"); }
        }

        public bool IsNullUser
        {
            get { return true; }
        }


        /// <summary>
        /// A new empty list on each read, so anything a caller adds is discarded rather than
        /// stored.
        /// </summary>
        public List<int> Stores
        {
            get { return new List<int>(); }
            set { throw new InvalidOperationException("Null User can't have Stores"); }
        }

        /// <summary>
        /// Also new and empty on each read, and read-only at the property level.
        /// </summary>
        public List<string> Rights
        {
            get { return new List<string>(); }
        }

        public List<string> Groups
        {
            get { return new List<string>(); }
        }


        /// <summary>
        /// Folder and display helpers return the same placeholder name as the other text
        /// properties.
        /// </summary>
        public string GetUserFolderName()
        {
            return "NullUser";
        }

        public bool IsAdmin()
        {
            return false;
        }

        public bool MustUpdatePassword()
        {
            return false;
        }

        public string GetRealName()
        {
            return "NullUser";
        }

        /// <summary>
        /// Tag always reads as null.
        /// </summary>
        public object Tag
        {
            get { return null; }
            set { throw new InvalidOperationException("Null User can't have Tag"); }
        }

        public bool HasRights()
        {
            return false;
        }

        public bool HasStores()
        {
            return false;
        }

        public bool HasGroups()
        {
            return false;
        }

        /// <summary>
        /// Every mutation path throws, so a NullUser never acquires rights, sections or groups.
        /// </summary>
        public void AddRight(string guidRight)
        {
            throw new InvalidOperationException("Null User can't have Rights");
        }

        public void AddSection(string guidSection, int store)
        {
            throw new InvalidOperationException("Null User can't have Sections");
        }

        public void AddGroup(string guidGroup)
        {
            throw new InvalidOperationException("Null User can't have Groups");
        }

        /// <summary>
        /// All membership checks report false regardless of the argument.
        /// </summary>
        public bool HasRight(string guidRight)
        {
            return false;
        }

        public bool HasSection(string guidSection, int store)
        {
            return false;
        }

        public bool HasGroup(string guidGroup)
        {
            return false;
        }

        public string OrgUsername
        {
            get { return "NullUser"; }
            set { throw new InvalidOperationException("Null User can't have a username"); }
        }

        public string OrgPassword
        {
            // The only text property that returns an empty string instead of the placeholder name.
            get { return ""; }
            set { throw new InvalidOperationException("Null User can't have a password"); }
        }

        public string OrgNameFirst
        {
            get { return "NullUser"; }
            set { throw new InvalidOperationException("Null User can't have a first name"); }
        }

        public string OrgNameLast
        {
            get { return "NullUser"; }
            set { throw new InvalidOperationException("Null User can't have a last name"); }
        }

        public string GetUserFolderIdentifier()
        {
            return "NullUser";
        }

        public string GetDeletedFolderIdentifier()
        {
            // Prefixed form of the value returned by GetUserFolderIdentifier.
            return "d_NullUser";
        }

        public string Guid
        {
            // A fixed identifier, identical for every NullUser instance, so it compares equal
            // across instances.
            get { return "5A022F05-C209-44A8-B3C0-C5990F04782D"; }
        }

        public UserSectionCollection Sections
        {
            // New empty collection on each read, like Stores.
            get { return new UserSectionCollection(); }
        }
    }
}
