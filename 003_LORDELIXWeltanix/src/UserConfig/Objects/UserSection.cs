/*
 * Pairs a section identifier with a store number for one user's section membership, and keeps a
 * list of such pairs whose adding, lookup and removal run under a per-collection lock. Lookups
 * match the section text case-sensitively, and the two-argument forms also require the same store.
 */
using System;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
  [Serializable]
  public class UserSection : ChangeBase
  {
    #region internl fields...
    private string _section;
    private int _store;
    #endregion internl fields...

    #region public getter/setter methods...
    public string Section 
    { 
      get { return this._section; } 
      set { this._section = value; } 
    }

    public int Store 
    { 
      get { return this._store; }
      set { this._store = value; } 
    }
    #endregion

    #region C`tor...    
    public UserSection()
    {
      this.Initialize();
    }

    /// <summary>
    /// Values are stored as given, without checks.
    /// </summary>
    public UserSection(string section, int store)
    {
      this.Initialize();
      this._section = section;
      this._store = store;
    }

    public UserSection(UserSection userSection)
    {
      this.Initialize();
      this.Set(userSection);
    }

    public bool InternalCall { get; set; }
    #endregion

    private void Initialize()
    {
      this._section = string.Empty;
      this._store = 0;
    }

    public void Set(UserSection userSection)
    {
      // Section and store are copied, but the guid is cleared to String.Empty rather than copied.
      this._guid = string.Empty;
      this._section = userSection._section;
      this._store = userSection._store;
    }
  }
}

namespace LORDELIX.Weltanix.UserConfig.Objects
{
  public class UserSectionCollection : System.Collections.Generic.List<UserSection>
  {
    #region internal fields...
    private readonly object _lock = new object(); // Needed for thread sync...
    #endregion internal fields...

    #region external function...
    public void Add(UserSection userSection)
    {
      lock(_lock)
      {
        base.Add(userSection);
      }
    }

    public void AddRange(System.Collections.Generic.IEnumerable<UserSection> section)
    {
      lock (_lock)
      {
        base.AddRange(section);
      }
    }

    public Boolean Contains(String sectionGuid, int store)
    {
      lock (_lock)
      {
        foreach (UserSection secUser in this)
        {
          if (string.Compare(secUser.Section, sectionGuid) == 0 && secUser.Store == store)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Matches the section for any store.
    /// </summary>
    public Boolean Contains(String sectionGuid)
    {
      lock (_lock)
      {
        foreach (UserSection userSection in this)
        {
          if (string.Compare(userSection.Section, sectionGuid) == 0)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Removes every entry with this section and store. Matches are collected first because
    /// changing the list during its foreach would throw.
    /// </summary>
    public new void Remove(String sectionGuid, int store)
    {
      UserSectionCollection removing = new UserSectionCollection();

      lock (_lock)
      {
        foreach (UserSection section in this)
        {
          if (string.Compare(section.Section, sectionGuid) == 0 && section.Store == store)
          {
            removing.Add(section);
          }
        }

        foreach (UserSection remove in removing)
        {
          try
          {
            base.Remove(remove);
          }
          catch { }
        }
      }
    }
    #endregion external function
  }
}
