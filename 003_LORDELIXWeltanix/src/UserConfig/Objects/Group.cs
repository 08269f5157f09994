/*
 * Models user groups and an in-memory collection of them for the user configuration. A Group holds
 * either a pair of language-text indices or, when UserDefined is true, its own name and
 * description, plus a list of right GUIDs and a list of store IDs. Its setters clamp or normalise
 * input and raise the static Group.OnChanged unless InternalCall is set. GroupCollection is a
 * List<Group> keyed by Guid: it rejects nulls and duplicate GUIDs, loads from a DataTable in Fill
 * and exports non-deleted groups in GetDataTable. It signals collection-level changes through
 * CallChange, which runs the delegates stored in Events. Loading code sets InternalCall around
 * batches of assignments so that handlers do not run once per field.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
    public class Group : ChangeBase
    {
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        /// <summary>
        /// Signature for per-instance change notifications; the changed group is passed as the
        /// argument.
        /// </summary>
        public delegate void Delegate_OnChanged(Group group);
        private static Delegate_OnChanged _onChanged;
        /// <summary>
        /// Static event shared by all Group instances: a change on any group reaches every
        /// subscriber, which must inspect the argument to tell which group changed.
        /// </summary>
        public static event Delegate_OnChanged OnChanged
        {
            // Lock-free subscribe: read the current delegate, combine it with the new handler, and
            // CompareExchange the result back only if no other thread replaced the delegate
            // meanwhile; otherwise retry with the fresh value.
            add { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Combine(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // added leaves the delegate unchanged.
            remove { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Remove(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
        }

        /// <summary>
        /// Language-text indices, used when UserDefined is false; the setters keep them at zero or
        /// above.
        /// </summary>
        private int _indexText;
        private int _indexDescription;
        /// <summary>
        /// Own texts, which Get_Name and Get_Description return only when UserDefined is true.
        /// </summary>
        private string _name;
        private string _description;
        /// <summary>
        /// Right GUIDs granted to the group and store IDs it applies to; the property getters
        /// recreate these lists if they are null.
        /// </summary>
        private List<string> _rights;
        private List<int> _stores;

        public Group()
        {
            Initialize();
        }

        /// <summary>
        /// Language-text group: negative indices become 0, and InternalCall suppresses the
        /// OnChanged each setter would otherwise raise during construction.
        /// </summary>
        public Group(int indexText, int indexDescription)
        {
            Initialize();

            InternalCall = true;

            IndexText = indexText < 0 ? 0 : indexText;
            IndexDescription = indexDescription < 0 ? 0 : indexDescription;

            InternalCall = false;
        }

        /// <summary>
        /// User-defined group with the fresh GUID from Initialize; a null or empty name or
        /// description becomes an empty string through the setters.
        /// </summary>
        public Group(string name, string description)
        {
            Initialize();

            InternalCall = true;

            UserDefined = true;
            Name = name;
            Description = description;

            InternalCall = false;
        }

        public Group(string guid, int indexText, int indexDescription)
        {
            Initialize();

            InternalCall = true;

            // A null or empty guid is replaced by a newly generated one.
            Guid = string.IsNullOrEmpty(guid) ? System.Guid.NewGuid().ToString() : guid;
            IndexText = indexText < 0 ? 0 : indexText;
            IndexDescription = indexDescription < 0 ? 0 : indexDescription;

            InternalCall = false;
        }

        public Group(string guid, string name, string description)
        {
            Initialize();

            InternalCall = true;

            // Stored as given, without the empty check used by the index-based overload.
            _guid = guid;
            UserDefined = true;
            Name = name;
            Description = description;

            InternalCall = false;
        }

        public Group(Group group)
        {
            // Initialize is not called here; the lazy Rights and Stores getters create the lists
            // that Set then fills.
            Set(group);
        }

        #region Properties

        /// <summary>
        /// When true, property setters skip OnChanged; callers set it for batch initialisation and
        /// must reset it to false afterwards.
        /// </summary>
        public bool InternalCall { get; set; }

        public int IndexText
        {
            get { return _indexText; }
            set {
                // Negative input becomes 0, e.g. -5 is stored as 0.
                _indexText = value < 0 ? 0 : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        public int IndexDescription
        {
            get { return _indexDescription; }
            set 
            {
                _indexDescription = value < 0 ? 0 : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        public string Name
        {
            // Never returns null: a null backing field reads as an empty string.
            get { return string.IsNullOrEmpty(_name) ? string.Empty : _name; }
            set
            {
                _name = string.IsNullOrEmpty(value) ? string.Empty : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        public string Description
        {
            get { return string.IsNullOrEmpty(_description) ? string.Empty : _description; }
            set
            {
                _description = string.IsNullOrEmpty(value) ? string.Empty : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        /// <summary>
        /// The getter returns the live list, so callers that Add to it or Remove from it directly
        /// change the group without raising OnChanged. The setter replaces the list and does raise
        /// it, turning null into an empty list.
        /// </summary>
        public List<string> Rights
        {
            get
            {
                if (_rights == null) _rights = new List<string>();
                return _rights;
            }
            set
            {
                _rights = value == null ? new List<string>() : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        public List<int> Stores
        {
            get
            {
                if (_stores == null) _stores = new List<int>();
                return _stores;
            }
            set
            {
                _stores = value == null ? new List<int>() : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        /// <summary>
        /// Chooses between own Name/Description (true) and language-text indices (false) in
        /// Get_Name, Get_Description and GetDataTable.
        /// </summary>
        public bool UserDefined { get; set; }
        #endregion

        #region List
        /// <summary>
        /// Does nothing if Contains_Right already finds the GUID; otherwise it appends the GUID and
        /// raises OnChanged even when InternalCall is set.
        /// </summary>
        public void Add_Right(string guidRight)
        {
            if (Contains_Right(guidRight)) return;

            Rights.Add(guidRight);

            if (_onChanged != null) _onChanged(this);
        }

        /// <summary>
        /// A null right is ignored. Otherwise this delegates to the string overload and then raises
        /// OnChanged itself.
        /// </summary>
        public void Add_Right(Right right)
        {
            if (right == null) return;

            Add_Right(right.Guid);

            if (_onChanged != null) _onChanged(this);
        }

        /// <summary>
        /// Linear scan with case-insensitive comparison, so differently-cased spellings of the same
        /// GUID count as present.
        /// </summary>
        public bool Contains_Right(string guidRight)
        {
            foreach (string it in Rights)
                if (string.Compare(guidRight, it, true) == 0)
                    return true;
            return false;
        }

        /// <summary>
        /// List.Remove returns false for an absent item; OnChanged is raised whether or not
        /// anything was removed.
        /// </summary>
        public void Remove_Right(string guidRight)
        {
            try
            {
                Rights.Remove(guidRight);
            }
            catch { }

            if (_onChanged != null) _onChanged(this);
        }

        /// <summary>
        /// Duplicate store IDs are skipped; OnChanged is still raised unless InternalCall is set.
        /// </summary>
        public void Add_Store(int storeId)
        {
            if (!Stores.Contains(storeId)) Stores.Add(storeId);

            if (!InternalCall && _onChanged != null) _onChanged(this);
        }

        public bool Contains_Store(int storeId)
        {
            return Stores.Contains(storeId);
        }

        public void Remove_Store(int storeId)
        {
            try
            {
                Stores.Remove(storeId);
            }
            catch { }

            if (!InternalCall && _onChanged != null) _onChanged(this);
        }
        #endregion

        #region Methods
        public string Get_Name()
        {
            // For system groups the text is looked up by index through Core.GetLanguageText. The
            // user-defined branch reads _name directly rather than through the Name property.
            return UserDefined ? _name : Core.GetLanguageText(_indexText);
        }

        public string Get_Description()
        {
            return UserDefined ? _description : Core.GetLanguageText(_indexDescription);
        }

        /// <summary>
        /// Scans every user in config and collects those whose HasGroup accepts this group's Guid;
        /// returns an empty collection when none match.
        /// </summary>
        public UserCollection GetUser(CUserConfig config)
        {
            UserCollection users = new UserCollection();

            foreach (User user in config.User)
                if (user.HasGroup(Guid))
                    users.Add(user);

            return users;
        }

        /// <summary>
        /// Turns this group into a field-by-field copy of group. The lists are cleared and refilled
        /// element by element, so the two groups never share list instances. Name and description
        /// are written to the fields, bypassing the setters, while IndexText and IndexDescription
        /// go through setters that raise OnChanged when InternalCall is false.
        /// </summary>
        public void Set(Group group)
        {
            Rights.Clear();
            Stores.Clear();

            Guid = group.Guid;
            IndexText = group.IndexText;
            IndexDescription = group.IndexDescription;
            UserDefined = group.UserDefined;
            _name = group.Name;
            _description = group.Description;

            // The change-tracking state is copied as well, so the copy carries the same state
            // value as its source.
            _state = group._state;

            foreach (string right in group.Rights)
                Rights.Add(right);

            foreach (int store in group.Stores)
                Stores.Add(store);

            // Final notification, raised regardless of InternalCall.
            if (_onChanged != null) _onChanged(this);
        }

        /// <summary>
        /// Gives a new group a fresh GUID and empty values; it writes the fields directly, so no
        /// event fires.
        /// </summary>
        private void Initialize()
        {
            _guid = System.Guid.NewGuid().ToString();
            _indexText = 0;
            _indexDescription = 0;
            _rights = new List<string>();
            _stores = new List<int>();
            UserDefined = false;
            _name = string.Empty;
            _description = string.Empty;
        }
        #endregion
    }

    public class GroupCollection : List<Group>
    {
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        public delegate void Delegate_OnChanged();
        private static Delegate_OnChanged _onChanged;
        public static event Delegate_OnChanged OnChanged
        {
            add { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Combine(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
            remove { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Remove(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
        }

        /// <summary>
        /// Guards single adds, removals and scans of the underlying list.
        /// </summary>
        private readonly object _lock = new object();

        private bool internalCall;
        /// <summary>
        /// When true, Add, AddRange and Remove skip CallChange; Fill sets it for the length of a
        /// load.
        /// </summary>
        public bool InternalCall
        {
            get { return internalCall; }
            set { internalCall = value; }
        }

        /// <summary>
        /// Returns false for null or for a group whose Guid is already present (case-sensitive
        /// comparison); otherwise it appends the group and runs CallChange unless InternalCall is
        /// set.
        /// </summary>
        public bool Add(Group group)
        {
            if (group == null) 
                return false;

            if (Contains(group))
                return false;

            lock (_lock)
                base.Add(group);

            if (!internalCall) CallChange();

            return true;
        }

        /// <summary>
        /// Nulls are skipped without affecting the result, while any duplicate makes it return
        /// false as the rest are still added; e.g. [a, a, b] adds a and b and returns false. Unless
        /// InternalCall is set, CallChange runs once per added group and once more at the end.
        /// </summary>
        public bool AddRange(IEnumerable<Group> groups)
        {
            bool success = true;

            foreach (Group group in groups)
                if (group != null)
                    if (!Add(group))
                        success = false;

            if (!internalCall) CallChange();

            return success;
        }

        private bool Contains(Group group)
        {
            return group == null ? false : Contains(group.Guid);
        }

        /// <summary>
        /// A null or empty guid is never considered present; string.Compare here is case-sensitive.
        /// </summary>
        private bool Contains(string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return false;

            lock (_lock)
                foreach (Group group in this)
                    if (string.Compare(group.Guid, guid) == 0)
                        return true;

            return false;
        }

        /// <summary>
        /// A null group counts as already removed: true is returned and CallChange still runs.
        /// </summary>
        public bool Remove(Group group, bool realRemove)
        {
            if (group == null)
            {
                if (!internalCall) CallChange();

                return true;
            }

            return Remove(group.Guid, realRemove);
        }

        /// <summary>
        /// Defaults to a soft removal.
        /// </summary>
        public bool Remove(string guid)
        {
            return Remove(guid, false);
        }

        /// <summary>
        /// Returns true when the guid is null, empty or not found, and false only when a real
        /// removal fails. A soft removal (realRemove false) calls SetStateDeleted and leaves the
        /// group in the list; GetDataTable skips groups whose IsDeleted is set.
        /// </summary>
        public bool Remove(string guid, bool realRemove)
        {
            if (string.IsNullOrEmpty(guid))
            {
                if (!internalCall) CallChange();

                return true;
            }

            Group group = null;
            lock (_lock)
                foreach (Group it in this)
                    if (string.Compare(it.Guid, guid) == 0)
                    {
                        group = it;
                        break;
                    }

            bool success = true;
            if (group != null)
            {
                if (!realRemove)
                    group.SetStateDeleted();
                else
                    lock (_lock)
                        success = base.Remove(group);
            }

            if (!internalCall) CallChange();

            return success;
        }

        /// <summary>
        /// Strips one right GUID from every group; each Group.Remove_Right raises Group.OnChanged,
        /// including for groups that never held the right.
        /// </summary>
        public void Remove_Right(string rightGuid)
        {
            lock (_lock)
                foreach (Group group in this)
                    group.Remove_Right(rightGuid);
        }

        /// <summary>
        /// Replaces the contents with one group per row. Clear runs before the null check, so a
        /// null table leaves the collection empty. A row whose guid already appeared is skipped,
        /// and no CallChange runs because internalCall stays true throughout.
        /// </summary>
        public void Fill(DataTable table)
        {
            Clear();
            if (table == null) return;

            internalCall = true;
            foreach (DataRow row in table.Rows)
            {
                // InternalCall comes first in the initializer so the setters that follow raise no
                // Group.OnChanged. NULL index columns become 0 and NULL texts become empty, while
                // uDef must hold a value because Convert.ToBoolean throws on DBNull.
                Group group = new Group()
                {
                    InternalCall = true,
                    Guid = row["guid"].ToString(),
                    IndexText = (row["gName"] == DBNull.Value ? 0 : Convert.ToInt32(row["gName"])),
                    IndexDescription = (row["gDescr"] == DBNull.Value ? 0 : Convert.ToInt32(row["gDescr"])),
                    Name = (row["nameUDef"] == DBNull.Value ? string.Empty : row["nameUDef"].ToString()),
                    Description = (row["descrUDef"] == DBNull.Value ? string.Empty : row["descrUDef"].ToString()),
                    UserDefined = Convert.ToBoolean(row["uDef"])
                };

                group.InternalCall = false;

                if (Get(group.Guid) == null)
                    Add(group);

                group.InternalCall = false;
            }

            internalCall = false;
        }

        /// <summary>
        /// Builds a Groups table of non-deleted entries. System groups get language text resolved
        /// from their indices; user-defined ones get their own texts and 0 for both indices, e.g. a
        /// user-defined group with IndexText 7 exports IndexText 0.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable table = new DataTable("Groups");
            table.Columns.Add("Guid", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Description", typeof(string));
            table.Columns.Add("IndexText", typeof(int));
            table.Columns.Add("IndexDescription", typeof(int));
            table.Columns.Add("UserDefined", typeof(bool));

            DataRow row;

            lock (_lock)
                foreach (Group group in this)
                    if (!group.IsDeleted)
                    {
                        row = table.NewRow();

                        row["Guid"] = group.Guid;
                        row["UserDefined"] = group.UserDefined;

                        if (!group.UserDefined)
                        {
                            row["IndexText"] = group.IndexText;
                            row["IndexDescription"] = group.IndexDescription;

                            row["Name"] = Core.GetLanguageText(group.IndexText);
                            row["Description"] = Core.GetLanguageText(group.IndexDescription);
                        }
                        else
                        {
                            row["IndexText"] = 0;
                            row["IndexDescription"] = 0;

                            row["Name"] = group.Name;
                            row["Description"] = group.Description;
                        }

                        table.Rows.Add(row);
                    }

            return table;
        }

        /// <summary>
        /// First group whose Guid matches exactly (case-sensitive), or null.
        /// </summary>
        public Group Get(string guid)
        {
            lock (_lock)
                foreach (Group group in this)
                    if (string.Compare(group.Guid, guid) == 0)
                        return group;

            return null;
        }

        /// <summary>
        /// Matching goes through Group.Contains_Right, so it is case-insensitive; the result holds
        /// the same Group instances, not copies.
        /// </summary>
        public List<Group> GetWithRight(string rightGuid)
        {
            List<Group> groups = new List<Group>();

            lock (_lock)
                foreach (Group g in this)
                    if (g.Contains_Right(rightGuid))
                        groups.Add(g);

            return groups;
        }

        /// <summary>
        /// A group is included when its Stores list contains storeID; the result holds the same
        /// instances, not copies.
        /// </summary>
        public GroupCollection GetByStore(int storeID)
        {
            GroupCollection groups = new GroupCollection();

            lock (_lock)
                foreach (Group group in this)
                    if (group.Stores.Contains(storeID))
                        groups.Add(group);

            return groups;
        }

        /// <summary>
        /// Each group is copied through the Group copy constructor, so edits to the clone's groups
        /// leave the originals untouched; each copy raises Group.OnChanged while it is built.
        /// </summary>
        public GroupCollection Clone()
        {
            GroupCollection groups = new GroupCollection();

            lock (_lock)
                foreach (Group group in this)
                    groups.Add(new Group(group));

            return groups;
        }

        /// <summary>
        /// Runs only the delegates stored in Events; handlers attached through the OnChanged event
        /// are not invoked here.
        /// </summary>
        public void CallChange()
        {
            foreach (Delegate_OnChanged del in Events)
                del();
        }
    }
}
