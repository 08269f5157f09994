/*
 * Holds one user account: profile fields, a hashed password, password-expiry data, and the user's
 * rights, groups, stores and store-bound sections. Unless InternalCall is true, almost every
 * setter and Add or Remove method stamps _timestamp with the current ticks and raises the static
 * OnChanged event with the changed user. That event is one subscriber list shared by every
 * instance. Set merges another user into this one. It picks scalar fields by comparing timestamps
 * and the Org* baseline values, and it always replaces the membership lists. Loaders turn
 * InternalCall on while they fill fields, so loading neither moves the timestamp nor raises
 * events.
 */
using LORDELIX.Cypher;
using LORDELIX.Weltanix.UserConfig.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
  public class User : ChangeBase, IUser
  {
    #region internal fields...
    /// <summary>
    /// String fields never hold null after construction, because Initialize sets them to
    /// String.Empty and every string setter maps null or empty input to String.Empty.
    /// </summary>
    private string _nameFirst;
    private string _nameLast;
    private string _username;
    private string _password;
    private string _telefon;
    /// <summary>
    /// Both are stored as text: _lastPasswordChange as a tick count and _passwordLifeTime as a
    /// number of days, which MustUpdatePassword parses.
    /// </summary>
    private string _lastPasswordChange;
    private string _passwordLifeTime;
    private Boolean _changePwOnNextLogin;
    private Boolean _active;
    /// <summary>
    /// Ticks of the last local change; Set compares it with the other user's value to decide
    /// whether the incoming scalar fields win.
    /// </summary>
    private Int64 _timestamp;
    private String _userCreationDate;
    private String _lastLoginTime;

    /// <summary>
    /// Initialize does not create _rights or _groups; the Rights and Groups getters create them on
    /// first access.
    /// </summary>
    private List<String> _rights;
    private List<String> _groups;
    private List<int> _stores;

    private int _currentStore;
    private UserSectionCollection _sections;
    private bool _isNullUser;


    #endregion

    #region public getter/setter methods...
    /// <summary>
    /// Baseline values captured right after UserCollection.Fill loads the user. Set copies an
    /// incoming username, password or name only when it differs from this baseline, so an incoming
    /// value that still equals what was loaded does not overwrite a local edit.
    /// </summary>
    public string OrgUsername { get; set; }

    public string OrgPassword { get; set; }

    public string OrgNameFirst { get; set; }

    public string OrgNameLast { get; set; }

    public object Tag { get; set; }
    #endregion

    #region C`tor...   
    public User()
    {
      Initialize();
    }

    /// <summary>
    /// InternalCall is on while the fields are assigned, so construction leaves TimeStamp at 0 and
    /// raises no OnChanged; an empty guid is replaced by a fresh one.
    /// </summary>
    public User(string guid, string nameFirst, string nameLast, string userName, string password, string passwordLifeTime, string lastPasswordChange, Boolean changePwOnNextLogin)
    {
      Initialize();
      InternalCall = true;
      Guid = String.IsNullOrEmpty(guid) ? System.Guid.NewGuid().ToString() : guid;
      Username = userName;
      Password = password;
      Name_Last = nameLast;
      Name_First = nameFirst;
      PasswordLifeTime = passwordLifeTime;
      LastPasswordChange = lastPasswordChange;
      ChangePwOnNextLogin = changePwOnNextLogin;
      InternalCall = false;
    }

    /// <summary>
    /// While true, setters and the Add/Remove methods skip both the timestamp update and OnChanged;
    /// callers must set it back to false, or later edits stay unstamped and silent.
    /// </summary>
    public bool InternalCall { get; set; }

    /// <summary>
    /// Set takes every scalar field here because a fresh instance has TimeStamp 0 and null Org*
    /// values. Rights, Groups and Stores are copied element by element, but the Sections entries
    /// are the same UserSection objects as the source's.
    /// </summary>
    public User(User user)
    {
      this.Initialize();
      this.Set(user);
    }
    #endregion

    #region public Property...

    /// <summary>
    /// Null becomes String.Empty; outside InternalCall the change is stamped and reported through
    /// OnChanged. The other string, bool and list setters below follow the same pattern.
    /// </summary>
    public String Username
    {
      get { return _username; }
      set
      {
        _username = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public String Name_First
    {
      get { return _nameFirst; }
      set
      {
        _nameFirst = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public String Name_Last
    {
      get { return _nameLast; }
      set
      {
        _nameLast = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public String Telefon
    {
      get { return _telefon; }
      set
      {
        _telefon = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public String Password
    {
      get
      {
        return _password;
      }
      set
      {
        _password = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public String LastPasswordChange
    {
      get { return _lastPasswordChange; }
      set
      {
        _lastPasswordChange = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
          if (User._onChanged != null) User._onChanged.Invoke(this);
        }
      }
    }

    public String PasswordLifeTime
    {
      get { return _passwordLifeTime; }
      set
      {
        _passwordLifeTime = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
          if (User._onChanged != null) User._onChanged.Invoke(this);
        }
      }
    }

    public Boolean ChangePwOnNextLogin
    {
      get { return _changePwOnNextLogin; }
      set
      {
        _changePwOnNextLogin = value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
          if (User._onChanged != null) User._onChanged.Invoke(this);
        }
      }
    }

    /// <summary>
    /// The getter never returns null. The setter keeps the caller's list instance itself, so later
    /// edits made directly through that list set no timestamp and raise no event.
    /// </summary>
    public List<String> Rights
    {
      get
      {
        if (this._rights == null) this._rights = new List<string>();
        return this._rights;
      }
      set
      {
        this._rights = value == null ? new List<string>() : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public List<String> Groups
    {
      get
      {
        if (this._groups == null) this._groups = new List<string>();
        return this._groups;
      }
      set
      {
        this._groups = value == null ? new List<string>() : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    /// <summary>
    /// Like Rights: never null, and an assigned collection is kept as it is.
    /// </summary>
    public UserSectionCollection Sections
    {
      get
      {
        if (this._sections == null) this._sections = new UserSectionCollection();
        return this._sections;
      }
      set
      {
        this._sections = value == null ? new UserSectionCollection() : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public List<int> Stores
    {
      get
      {
        if (this._stores == null) this._stores = new List<int>();
        return this._stores;
      }
      set
      {
        this._stores = value == null ? new List<int>() : value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public Boolean Active
    {
      get { return _active; }
      set
      {
        _active = value;
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    /// <summary>
    /// Gets or sets the time stamp.
    /// if value lower zero, TimeStamp equals zero.
    /// </summary>
    /// <value>The time stamp.</value>
    public Int64 TimeStamp
    {
      get { return _timestamp; }
      set
      {
        // Fill uses this setter to restore the stored stamp while InternalCall is on; unlike the
        // other setters, it stores the given value instead of the current time.
        if (value <= 0) this._timestamp = 0;
        else this._timestamp = value;
        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    /// <summary>
    /// UserCreationDate and LastLogin raise OnChanged but leave the timestamp untouched, so editing
    /// only these does not make this user win in Set.
    /// </summary>
    public String UserCreationDate
    {
      get { return this._userCreationDate; }
      set
      {
        _userCreationDate = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }

    public String LastLogin
    {
      get { return this._lastLoginTime; }
      set
      {
        _lastLoginTime = String.IsNullOrEmpty(value) ? String.Empty : value;
        if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
      }
    }
    #endregion

    #region public functions....

    /// <summary>
    /// returns if the user must change teh password on next login or if the password has been expired.
    /// </summary>
    /// <returns></returns>
    public bool MustUpdatePassword()
    {
      // erstmal prüfen ob das "Passwort zurücksetzen" Flag gesetzt ist.
      // wenn es gesetzt ist, müssen wir nicht lange überlegen. Es wird gleich zurückgegeben
      // dass der Benutzer das Passwort ändern muss.
      if (this.ChangePwOnNextLogin) return true;

      //Hier wird geprüft ob dass Passwort abgelaufen ist.
      //wenn passwordLifeTime auf 0 gesetzt ist, wird der Benutzer niemals gezwungen das Passwort ändern zu müssen.
      int iPasswordLifeTime = 0;
      // TryParse leaves the value at 0 for empty or non-numeric text, so such a lifetime also
      // means the password never expires.
      int.TryParse(this.PasswordLifeTime, out iPasswordLifeTime);

      // wenn iPasswordLifeTime auf 0 gesetzt ist, ist der Rückgabewert auf false zu setzen,
      // weil der Benutzer das Passwort niemals ändern muss.
      if (iPasswordLifeTime == 0) return false;

      long lLastPasswordChange = 0;
      // Once a lifetime is set, an empty or non-numeric LastPasswordChange counts as expired.
      if (!long.TryParse(this.LastPasswordChange, out lLastPasswordChange)) return true;

      // berechnen ob die angegebene Anzahl der Tage die der letzte Wechsel zurückliegt, die
      // Passwort lebensdauer überschreitet.
      long iTicks = DateTime.Now.Ticks - lLastPasswordChange;
      TimeSpan tTimeSpan = new TimeSpan(iTicks);
      // Only whole days count and the test is strict. With a lifetime of 90, a change 90 days and
      // 23 hours ago gives Days = 90 and returns false; a change 91 days ago returns true.
      if (tTimeSpan.Days > iPasswordLifeTime) return true;

      return false;
    }

    public void AddRight(String guidRight)
    {
      // A right already present, compared case-insensitively, returns early without a timestamp or
      // event.
      if (this.HasRight(guidRight)) return;
      this.Rights.Add(guidRight);
      if (!InternalCall)
      {
        _timestamp = DateTime.Now.Ticks;
      }

      if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
    }

    public void AddSection(string guidSection, int store)
    {
      // A section counts as present only with the same guid and the same store, so one section can
      // be held for several stores.
      if (this.HasSection(guidSection, store)) return;
      this.Sections.Add(new UserSection(guidSection, store));
      if (!InternalCall)
      {
        _timestamp = DateTime.Now.Ticks;
      }

      if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
    }

    public void AddGroup(String guidGroup)
    {
      if (this.HasGroup(guidGroup)) return;
      this.Groups.Add(guidGroup);
      if (!InternalCall)
      {
        _timestamp = DateTime.Now.Ticks;
      }

      if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
    }

    public Boolean HasRight(String guidRight)
    {
      foreach (String sR in this.Rights)
      {
        if (string.Compare(guidRight, sR, true) == 0) return true;
      }
      return false;
    }

    public Boolean HasSection(String guidSection, int store)
    {
      return this.Sections.Contains(guidSection, store);
    }

    public Boolean HasGroup(String guidGroup)
    {
      foreach (String sR in this.Groups)
      {
        if (string.Compare(guidGroup, sR, true) == 0) return true;
      }
      return false;
    }

    internal void RemoveRight(String guidRight)
    {
      try
      {
        // List.Remove matches case-sensitively, unlike HasRight. The timestamp and event follow
        // even when nothing matched.
        this.Rights.Remove(guidRight);
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

      }
      catch { }

      if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
    }

    /// <summary>
    /// Removes the section for every store. Matches are collected first because changing a List
    /// during its foreach throws. This method sets no timestamp and raises no event.
    /// </summary>
    internal void RemoveSection(string guidSection)
    {
      UserSectionCollection removing = new UserSectionCollection();
      foreach (UserSection sec in Sections)
      {
        if (string.Compare(sec.Section, guidSection) == 0)
        {
          removing.Add(sec);
        }
      }

      foreach (UserSection rsec in removing)
      {
        Sections.Remove(rsec);
      }
    }

    internal void RemoveGroup(String guidGroup)
    {
      try
      {
        this.Groups.Remove(guidGroup);
        if (!InternalCall)
        {
          _timestamp = DateTime.Now.Ticks;
        }

      }
      catch { }

      if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
    }

    public void AddStore(int storeId)
    {
      // The timestamp and event follow even when storeId was already present.
      if (!this.Stores.Contains(storeId)) this.Stores.Add(storeId);
      if (!InternalCall)
      {
        _timestamp = DateTime.Now.Ticks;
      }

      if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
    }

    public Boolean HasStore(int storeId)
    {
      return this.Stores.Contains(storeId);
    }

    public Boolean ComparePassword(string password)
    {
      // Hashes the plain text with SHA256 through Cypher.Hash. It matches only if Password holds a
      // hash produced the same way, as SetPassword stores it.
      string newPw = Cypher.Hash.GetHashFromString(password, Cypher.Hash.HashAlgorithm.SHA256);
      return string.Compare(newPw, this.Password) == 0;
    }

    /// <summary>
    /// Example: first "A" and last "B" give "A B"; only last "B" gives "B"; with neither name,
    /// Username is returned.
    /// </summary>
    public String GetRealName()
    {
      String real = null;
      if (!String.IsNullOrEmpty(this._nameFirst)) real = this._nameFirst;
      if (!String.IsNullOrEmpty(this._nameLast))
      {
        if (!string.IsNullOrEmpty(real)) real = real + " " + this._nameLast;
        else real = this._nameLast;
      }
      if (String.IsNullOrEmpty(real)) real = this.Username;
      return real;
    }

    public bool IsAdmin()
    {
      // True when Groups contains this fixed group identifier, matched case-insensitively by
      // HasGroup.
      if (this.HasGroup("0b099285-5187-4df5-ac63-f79ff95c2d34")) return true;
      return false;
    }

    public void Set(User user)
    {
      // The guid is always taken from the other user, or a new one is generated if it is empty.
      this._guid = String.IsNullOrEmpty(user.Guid) ? System.Guid.NewGuid().ToString() : user.Guid;
      // Equal timestamps let the incoming user win. Example: local 500 and incoming 400 keep every
      // local scalar field, yet the four lists below are still replaced.
      if (this.TimeStamp <= user.TimeStamp)
      {
        if (string.Compare(this.OrgUsername, user.Username, false) != 0)
        {
          this._username = user._username;
        }

        // An empty incoming password never overwrites the stored one.
        if (!String.IsNullOrEmpty(user.Password))
        {
          if (string.Compare(this.OrgPassword, user.Password, false) != 0)
          {
            this._password = user._password;
          }
        }

        if (string.Compare(this.OrgNameLast, user.Name_Last, false) != 0)
        {
          this._nameLast = user.Name_Last;
        }

        if (string.Compare(this.OrgNameFirst, user.Name_First, false) != 0)
        {
          this._nameFirst = user.Name_First;
        }

        this._changePwOnNextLogin = user.ChangePwOnNextLogin;
        this._passwordLifeTime = user.PasswordLifeTime;
        this._lastPasswordChange = user.LastPasswordChange;
        this._active = user.Active;
        this._telefon = user.Telefon;
        this._state = user._state;
        this._timestamp = user._timestamp;
        this._userCreationDate = user.UserCreationDate;
        this._lastLoginTime = user.LastLogin;
      }

      this.Rights.Clear();
      foreach (String sR in user.Rights)
      {
        this.Rights.Add(sR);
      }

      this.Groups.Clear();
      foreach (String sG in user.Groups)
      {
        this.Groups.Add(sG);
      }

      this.Stores.Clear();
      foreach (int storeId in user.Stores)
      {
        Stores.Add(storeId);
      }

      // The same UserSection objects are added, not copies, so both users share them.
      this.Sections.Clear();
      foreach (UserSection sec in user.Sections)
      {
        this.Sections.Add(sec);
      }

      // One OnChanged for the whole merge; the timestamp is not set to now but copied from the
      // winner.
      if (!InternalCall && User._onChanged != null) User._onChanged.Invoke(this);
    }
    #endregion

    #region internl functions...
    /// <summary>
    /// Gives a new guid, empty strings, and empty Stores and Sections; Rights and Groups stay null
    /// for their lazy getters.
    /// </summary>
    private void Initialize()
    {
      this._guid = System.Guid.NewGuid().ToString();
      this._username = string.Empty;
      this._password = string.Empty;
      this._nameFirst = string.Empty;
      this._nameLast = string.Empty;
      this._telefon = string.Empty;
      this._lastPasswordChange = string.Empty;
      this._passwordLifeTime = string.Empty;
      this._changePwOnNextLogin = false;
      this._active = false;
      this._stores = new List<int>();
      _sections = new UserSectionCollection();
      _timestamp = 0;
      _userCreationDate = string.Empty;
      _lastLoginTime = String.Empty;
    }

    public string GetUserFolderName()
    {
      String real = String.IsNullOrEmpty(this.Name_First) ? string.Empty : this.Name_First;
      if (!String.IsNullOrEmpty(this.Name_Last))
      {
        if (String.IsNullOrEmpty(real)) real = this.Name_Last;
        else real = real + " " + this.Name_Last;
      }
      if (string.IsNullOrEmpty(real)) real = this.Username;
      // Same name rule as GetRealName, wrapped in square brackets, e.g. "[A B]" or "[username]".
      return @"[" + real + "]";
    }

    public String GetUserFolderIdentifier()
    {
      // Depends only on Guid, so renaming the user keeps the same identifier; the deleted form
      // below adds "d_" to the same checksum.
      return Base.Quadladug.CRC32.CRC32OfString(Guid);
    }

    public string GetDeletedFolderIdentifier()
    {
      return @"d_" + Base.Quadladug.CRC32.CRC32OfString(Guid);
    }

    public delegate void Delegate_OnChanged(User user);
    private static Delegate_OnChanged _onChanged;
    /// <summary>
    /// Handlers are added and removed without a lock. The current delegate is read, the combined
    /// one is built, and CompareExchange stores it only if no other thread replaced the field in
    /// between; otherwise the loop retries.
    /// </summary>
    public static event Delegate_OnChanged OnChanged
    {
      add
      {
        Delegate_OnChanged Old;
        Delegate_OnChanged New;

        do
        {
          Old = User._onChanged;
          New = (Delegate_OnChanged)Delegate.Combine(Old, value);
        } while (Interlocked.CompareExchange(ref User._onChanged, New, Old) != Old);
      }
      remove
      {
        Delegate_OnChanged Old;
        Delegate_OnChanged New;
        do
        {
          Old = User._onChanged;
          New = (Delegate_OnChanged)Delegate.Remove(Old, value);
        } while (Interlocked.CompareExchange(ref User._onChanged, New, Old) != Old);
      }
    }

    public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();
    #endregion
    #region nullUser methods
    public static User GetNullUser()
    {
      // The empty guid is replaced with a fresh one, so the null user still has a unique Guid;
      // UserCollection.Remove uses it as a not-found marker.
      User user = new User(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false);
      user.IsNullUser = true;
      return user;
    }

    public bool IsNullUser
    {
      get { return _isNullUser; }
      private set { _isNullUser = value; }
    }
    #endregion nullUser methods

    /// <summary>
    /// Setting CurrentStore neither stamps the user nor raises OnChanged.
    /// </summary>
    public int CurrentStore { get { return _currentStore; } set { _currentStore = value; } }

    public void SetPassword(string plainPassword)
    {
      // Goes through the Password setter, so the hash is stamped and reported unless InternalCall
      // is on.
      this.Password = Cypher.Hash.GetHashFromString(plainPassword, Cypher.Hash.HashAlgorithm.SHA256);
    }

    /// <summary>
    /// These checks go through the getters, so the first call creates an empty list rather than
    /// failing on null.
    /// </summary>
    public bool HasRights()
    {
      return this.Rights.Count > 0;
    }

    public bool HasStores()
    {
      return this.Stores.Count > 0;
    }

    public bool HasGroups()
    {
      return this.Groups.Count > 0;
    }

    public bool HasSections()
    {
      return this.Sections.Count > 0;
    }
  }
}
