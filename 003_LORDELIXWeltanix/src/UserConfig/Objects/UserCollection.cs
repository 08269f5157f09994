/*
 * Keeps an in-memory list of User objects, unique by Guid. Fill loads it from a DataTable and
 * GetDataTable exports a reduced table. Lookups and list changes run under _lock. Unless
 * internalCall is set, as it is during Fill, Add, AddRange and Remove notify listeners through
 * CallChange. By default removal only marks a user deleted and keeps the entry. Password updates
 * hash the plain text through Cypher.Hash before comparing or storing it.
 */
using LORDELIX.Cypher;
using System;
using System.Threading;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
  public class UserCollection : System.Collections.Generic.List<User>
  {
    #region internal fields...
    private readonly object _lock = new object(); // Needed for thread sync...
    #endregion internal fields...

    #region public getter/setter methods...
    /// <summary>
    /// Static and lock-free in the same way as User.OnChanged; handlers take no arguments, so they
    /// learn only that some collection changed.
    /// </summary>
    public static event Delegate_OnChanged OnChanged
    {
      add
      {
        Delegate_OnChanged Old;
        Delegate_OnChanged New;

        do
        {
          Old = _onChanged;
          New = (Delegate_OnChanged)Delegate.Combine(Old, value);
        } while (Interlocked.CompareExchange(ref _onChanged, New, Old) != Old);
      }
      remove
      {
        Delegate_OnChanged Old;
        Delegate_OnChanged New;
        do
        {
          Old = _onChanged;
          New = (Delegate_OnChanged)Delegate.Remove(Old, value);
        } while (Interlocked.CompareExchange(ref _onChanged, New, Old) != Old);
      }
    }

    /// <summary>
    /// While true, Add, AddRange and Remove skip CallChange.
    /// </summary>
    public bool InternalCall { get { return internalCall; } set { internalCall = value; } }
    #endregion

    #region C`tor...
    public UserCollection()
    {
    }
    #endregion

    #region external function...
    public void CallChange()
    {
      // The static Events list runs first, then the OnChanged handlers; a handler that throws
      // stops the ones after it.
      foreach (Delegate_OnChanged onChanged in UserCollection.Events)
      {
        onChanged();
      }
      // Copying to a local keeps the null check and the call on the same delegate even if a
      // handler is removed in between.
      Delegate_OnChanged handler = _onChanged;
      if (handler != null) handler();
    }

    /// <summary>
    /// Uniqueness is checked by Guid through Contains, not by reference; null or a duplicate
    /// returns false without notification. CallChange runs after the lock is released.
    /// </summary>
    public new bool Add(User user)
    {
      lock (_lock)
      {
        if (user == null) return false;
        if (this.Contains(user)) return false;
        base.Add(user);
      }

      if (!this.internalCall)
      {
        this.CallChange();
      }
      return true;
    }

    /// <summary>
    /// Add is called while _lock is held, which works because lock re-enters on the same thread.
    /// With internalCall false, each successful Add raises CallChange and one more call follows
    /// here. Null entries are skipped without clearing allDone; a duplicate sets it to false.
    /// </summary>
    public bool AddRange(System.Collections.Generic.IEnumerable<User> user)
    {
      bool allDone = true;
      lock (_lock)
      {
        foreach (User use in user)
        {
          if (use != null)
          {
            if(!this.Add(use)) allDone = false;
          }
        }
      }

      if (!this.internalCall)
      {
        this.CallChange();
      }
      return allDone;
    }

    public bool Contains(User user)
    {
      if (user == null) return false;
      return this.Contains(user.Guid);
    }

    public bool Contains(string guid)
    {
      // Empty guids never match; the comparison is case-sensitive.
      if (string.IsNullOrEmpty(guid)) return false;

      lock (_lock)
      {
        foreach (User user in this)
        {
          if (string.Compare(user.Guid, guid) == 0)
          {
            // user still exist
            return true;
          }
        }
      }
      // user does not exist anymore
      return false;
    }

    public new Boolean Remove(User user)
    {
      return this.Remove(user, false);
    }

    public Boolean Remove(User user, bool realRemove)
    {
      // A null user counts as removed.
      if (user == null) return true;
      return this.Remove(user.Guid, realRemove);
    }

    public new Boolean Remove(String guid)
    {
      return this.Remove(guid, false);
    }

    public Boolean Remove(String guid, bool realRemove)
    {
      if (string.IsNullOrEmpty(guid)) return true;
      // Starting from the null-user sentinel lets IsNullUser signal "not found"; in that case the
      // method returns true and still runs CallChange.
      User search = User.GetNullUser();
      bool b = true;

      lock (_lock)
      {
        // gefunden wurde der korrekte Eintrag. In der Datenbank wird dieser Benutzte nur
        // als "Gelöscht" markiert, damit alle Verknüpfungen zu diesem User erhalten bleiben.
        foreach (User user in this)
        {
          if (string.Compare(user.Guid, guid) == 0)
          {
            search = user;
            break;
          }
        }
      }
      if (search != null && !search.IsNullUser)
      {
        // A soft removal marks the user through SetStateDeleted and leaves it in the list; a real
        // removal returns List.Remove's result.
        if (!realRemove) search.SetStateDeleted();
        else b = base.Remove(search);
      }

      if (!this.internalCall)
      {
        this.CallChange();
      }
      return b;
    }

    /// <summary>
    /// Each RemoveRight stamps its user and raises User.OnChanged per user; CallChange is not run
    /// here.
    /// </summary>
    public void Remove_Right(string rightGuid)
    {
      lock (_lock)
      {
        foreach (User user in this)
        {
          user.RemoveRight(rightGuid);
        }
      }
    }

    public void Remove_Group(string groupGuid)
    {
      lock (_lock)
      {
        foreach (User user in this)
        {
          user.RemoveGroup(groupGuid);
        }
      }
    }

    /// <summary>
    /// Removes the section for every store from every user, with no events.
    /// </summary>
    public void Remove_Section(string guidSection)
    {
      lock (_lock)
      {
        foreach (User user in this)
        {
          user.RemoveSection(guidSection);
        }
      }
    }

    public void Fill(System.Data.DataTable table)
    {
      // Clear empties the list without notification; a null table leaves the collection empty.
      this.Clear();
      if (table == null) return;

      internalCall = true;
      foreach (System.Data.DataRow dr in table.Rows)
      {
        // InternalCall is set first in the initializer, so the setters below neither stamp nor
        // raise events. DBNull columns pass null, which the setters turn into String.Empty.
        User user = new User()
        {
          InternalCall = true,
          Guid = (dr["guid"]).ToString(),
          Username = (dr["userName"] != System.DBNull.Value) ? dr["userName"].ToString() : null,
          Password = (dr["password"] != System.DBNull.Value) ? dr["password"].ToString() : null,
          Name_First = (dr["nameFirst"] != System.DBNull.Value) ? dr["nameFirst"].ToString() : null,
          Name_Last = (dr["nameLast"] != System.DBNull.Value) ? dr["nameLast"].ToString() : null,
          Telefon = (dr["telefon"] != System.DBNull.Value) ? dr["telefon"].ToString() : null,
          ChangePwOnNextLogin = Convert.ToBoolean(dr["changePwOnNextLogin"]),
          PasswordLifeTime = (dr["passwordLifeTime"] != System.DBNull.Value) ? dr["passwordLifeTime"].ToString() : null,
          LastPasswordChange = (dr["lastPasswordChange"] != System.DBNull.Value) ? dr["lastPasswordChange"].ToString() : null,
          UserCreationDate = (dr["userCreationDate"] != System.DBNull.Value) ? dr["userCreationDate"].ToString() : null,
          LastLogin = (dr["lastLogin"] != System.DBNull.Value) ? dr["lastLogin"].ToString() : null,
          Active = Convert.ToBoolean(dr["active"])
        };
        // A missing or unconvertible timestamp is stored as 0.
        try
        {
          user.TimeStamp = Convert.ToInt64(dr["timestamp"]);
        }
        catch
        {
          user.TimeStamp = 0;
        }

        // These baseline values are what User.Set compares incoming edits against.
        user.OrgUsername = user.Username;
        user.OrgPassword = user.Password;
        user.OrgNameFirst = user.Name_First;
        user.OrgNameLast = user.Name_Last;
        user.InternalCall = false;

        // When the table holds the same guid more than once, only the first row is kept.
        if (this.Get(user.Guid) == null)
        {
          this.Add(user);
        }
      }
      // No CallChange is raised after loading.
      internalCall = false;
    }

    /// <summary>
    /// Soft-deleted users are left out, and the table has no password, phone, timestamp or
    /// membership columns.
    /// </summary>
    public System.Data.DataTable GetDataTable()
    {
      System.Data.DataTable table = new System.Data.DataTable("User");
      table.Columns.Add("Guid", typeof(string));
      table.Columns.Add("Username", typeof(string));
      table.Columns.Add("Name_First", typeof(string));
      table.Columns.Add("Name_Last", typeof(string));
      table.Columns.Add("PasswordLifeTime", typeof(string));
      table.Columns.Add("ChangePwOnNextLogin", typeof(bool));
      table.Columns.Add("LastPasswordChange", typeof(string));
      table.Columns.Add("Active", typeof(bool));

      lock (_lock)
      {
        foreach (User user in this)
        {
          if (!user.IsDeleted)
          {
            System.Data.DataRow row = table.NewRow();
            row["Guid"] = user.Guid;
            row["Active"] = user.Active;
            row["Username"] = user.Username;
            row["Name_First"] = user.Name_First;
            row["Name_Last"] = user.Name_Last;
            row["PasswordLifeTime"] = user.PasswordLifeTime;
            row["ChangePwOnNextLogin"] = user.ChangePwOnNextLogin;
            row["LastPasswordChange"] = user.LastPasswordChange;
            table.Rows.Add(row);
          }
        }
      }
      return table;
    }

    public User Get(string guid)
    {
      lock (_lock)
      {
        foreach (User user in this)
        {
          // Case-sensitive match; returns null when no user has the guid.
          if (string.Compare(user.Guid, guid) == 0)
          {
            return user;
          }
        }
      }
      return null;
    }

    public User GetByUserName(string userName)
    {
      lock (_lock)
      {
        foreach (User user in this)
        {
          // Case-insensitive match; returns the first user found, or null.
          if (string.Compare(user.Username, userName, true) == 0)
          {
            return user;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// A user is included if it holds the store directly, belongs to a group returned by
    /// Groups.GetByStore, or holds any configured section for that store. Add skips duplicates by
    /// Guid, so a user matching several ways appears once. The result holds the same User objects,
    /// and because its internalCall is false, every Add raises CallChange.
    /// </summary>
    public UserCollection GetUserByStore(int storeID, UserConfig.Interfaces.IUserConfig CUserConfig)
    {
      UserCollection users = new UserCollection();

      lock (_lock)
      {
        foreach (User user in this)
        {
          if (user.HasStore(storeID))
          {
            users.Add(user);
          }

          GroupCollection userGroup = CUserConfig.Groups.GetByStore(storeID);
          foreach (Group tmp in userGroup)
          {
            if (user.HasGroup(tmp.Guid))
            {
              users.Add(user);
            }
          }

          foreach (Section section in CUserConfig.Sections)
          {
            if (user.HasSection(section.Guid, storeID))
            {
              users.Add(user);
            }
          }
        }
      }
      return users;
    }

    public UserCollection GetUserBySection(String sectionGuid, int storeId)
    {
      UserCollection users = new UserCollection();

      lock (_lock)
      {
        foreach (User user in this)
        {
          if (user.HasSection(sectionGuid, storeId))
          {
            users.Add(user);
          }
        }
      }
      return users;
    }

    public void SetRight(string guidGroup, string guidRight)
    {
      // The argument is looked up as a user Guid.
      User user = this.Get(guidGroup);
      if (user == null) return;
      user.AddRight(guidRight);
    }

    public bool UpdatePassword(User User, string sOldPassword, string sNewPassword, ref bool bWrongPass)
    {
      if (User == null) return false;
      // bWrongPass is reset only after the null check, and it becomes true only when the old
      // password's hash differs from the stored one.
      bWrongPass = false;

      User user = this.Get(User.Guid);
      if (user == null) return false;
      string oldPw = Cypher.Hash.GetHashFromString(sOldPassword, Cypher.Hash.HashAlgorithm.SHA256);
      if (oldPw != user.Password)
      {
        bWrongPass = true;
        return false;
      }

      user.SetPassword(sNewPassword);
      // Stored as a tick count in text, the form MustUpdatePassword parses. These setters stamp
      // the user and raise User.OnChanged unless its InternalCall is on.
      user.LastPasswordChange = DateTime.Now.Ticks.ToString();
      user.ChangePwOnNextLogin = false;
      user.SetStateChanged();
      return true;
    }

    public void SetUserInformation(String userGuid, User user)
    {
      if (user == null) return;
      User setUser = this.Get(userGuid);
      if (setUser != null)
      {
        setUser.Name_First = user.Name_First;
        setUser.Name_Last = user.Name_Last;
        setUser.Username = user.Username;
        // The password is compared and copied as stored text, not hashed here. A different value
        // also resets LastPasswordChange and clears the forced-change flag. An unknown userGuid
        // does nothing.
        if (setUser.Password != user.Password)
        {
          setUser.Password = user.Password;
          setUser.LastPasswordChange = DateTime.Now.Ticks.ToString();
          setUser.ChangePwOnNextLogin = false;
        }
        setUser.SetStateChanged();
      }
    }

    public UserCollection Clone()
    {
      UserCollection users = new UserCollection();
      lock (_lock)
      {
        foreach (User user in this)
        {
          // Each user is copied through the User copy constructor, so edits to the clone's users
          // leave the originals alone, though UserSection objects stay shared.
          users.Add(new User(user));
        }
      }
      return users;
    }
    #endregion external function

    public delegate void Delegate_OnChanged();
    public static System.Collections.Generic.List<Delegate_OnChanged> Events = new System.Collections.Generic.List<Delegate_OnChanged>();
    private static Delegate_OnChanged _onChanged;
    private bool internalCall;
  }
}
