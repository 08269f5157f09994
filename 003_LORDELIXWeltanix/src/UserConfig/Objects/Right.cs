/*
 * Models access rights, each identified by a GUID and described by two language-text indices, and
 * a GUID-keyed collection of them. Right clamps negative indices to zero and raises the static
 * Right.OnChanged from its setters and Set unless InternalCall is set. RightCollection wraps a
 * private List<Right>, rejects nulls and duplicate GUIDs, and loads from a DataTable. It exports
 * non-deleted rights with resolved language texts and signals changes through CallChange, which
 * runs both the Events delegates and the OnChanged subscribers.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
    public class Right : ChangeBase
    {
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        public delegate void Delegate_OnChanged(Right right);
        private static Delegate_OnChanged _onChanged;
        /// <summary>
        /// Static event shared by all rights; the changed Right is passed as the argument.
        /// </summary>
        public static event Delegate_OnChanged OnChanged
        {
            // Same compare-and-swap subscription as Group.OnChanged, retrying until no other
            // thread changed the delegate in between.
            add { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Combine(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
            remove { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Remove(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
        }

        /// <summary>
        /// Zero or above; constructors leave 0 when they receive non-positive input.
        /// </summary>
        private int _indexText;
        private int _indexDescription;

        public Right()
        {
            Initialize();
        }

        /// <summary>
        /// Only positive indices are taken, so 0 or negative keeps the 0 from Initialize; e.g. (-3,
        /// 4) gives IndexText 0 and IndexDescription 4. Fields are written directly, so no
        /// OnChanged is raised.
        /// </summary>
        public Right(int indexText, int indexDescription)
        {
            Initialize();

            if (indexText > 0) _indexText = indexText;
            if (indexDescription > 0) _indexDescription = indexDescription;
        }

        public Right(string guid, int indexText, int indexDescription)
        {
            Initialize();

            // A null or empty guid keeps the freshly generated one.
            if (!string.IsNullOrEmpty(guid)) _guid = guid;
            if (indexText > 0) _indexText = indexText;
            if (indexDescription > 0) _indexDescription = indexDescription;
        }

        /// <summary>
        /// Initialize runs first, then Set overwrites every field; Set raises OnChanged because
        /// InternalCall is still false.
        /// </summary>
        public Right(Right right)
        {
            Initialize();

            Set(right);
        }

        private void Initialize()
        {
            _guid = System.Guid.NewGuid().ToString();
            _indexText = 0;
            _indexDescription = 0;
        }

        #region Properties

        public bool InternalCall { get; set; }

        public int IndexDescription
        {
            get { return _indexDescription; }
            set 
            {
                // Negative values are stored as 0.
                _indexDescription = value < 0 ? 0 : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        public int IndexText
        {
            get { return _indexText; }
            set 
            {
                _indexText = value < 0 ? 0 : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies the fields directly, including the change-tracking _state, so the setters'
        /// clamping is not applied again; one OnChanged follows unless InternalCall is set.
        /// </summary>
        public void Set(Right right)
        {
            _guid = right._guid;
            _indexText = right._indexText;
            _indexDescription = right._indexDescription;

            _state = right._state;

            if (!InternalCall && _onChanged != null) _onChanged(this);
        }
        #endregion
    }

    public class RightCollection : IEnumerable<Right>
    {
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        public delegate void Delegate_OnChanged();
        private static Delegate_OnChanged _onChanged;
        public static event Delegate_OnChanged OnChanged
        {
            add { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Combine(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
            remove { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Remove(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
        }

        private readonly object _lock = new object();

        /// <summary>
        /// Backing list, reachable from outside only through enumeration and the methods below.
        /// </summary>
        private List<Right> _this;
        public RightCollection()
        {
            _this = new List<Right>();
        }

        private bool internalCall;
        public bool InternalCall
        {
            get { return internalCall; }
            set { internalCall = value; }
        }

        /// <summary>
        /// False for null or for a Guid already present; otherwise the right is appended and
        /// CallChange runs unless InternalCall is set.
        /// </summary>
        public bool Add(Right right)
        {
            if (right == null) 
                return false;

            if (Contains(right))
                return false;

            _this.Add(right);

            if (!internalCall) CallChange();

            return true;
        }

        /// <summary>
        /// Nulls are skipped; a duplicate makes the result false while the others are still added.
        /// Unless InternalCall is set, CallChange runs per successful add and once more at the end.
        /// </summary>
        public bool AddRange(IEnumerable<Right> rights)
        {
            bool success = true;

            foreach (Right right in rights)
                if (right != null)
                    if (!Add(right))
                        success = false;

            if (!internalCall) CallChange();

            return success;
        }

        public bool Contains(Right right)
        {
            if (right == null) return false;
            return Contains(right.Guid);
        }

        /// <summary>
        /// Exact, case-sensitive match; a null or empty guid is never present.
        /// </summary>
        public bool Contains(string guid)
        {
            if (string.IsNullOrEmpty(guid)) return false;

            foreach (Right right in _this)
                if (string.Compare(right.Guid, guid) == 0)
                    return true;

            return false;
        }

        public bool Remove(Right right)
        {
            return Remove(right, false);
        }

        public bool Remove(Right right, bool realRemove)
        {
            // A null right counts as removed: true is returned and CallChange still runs.
            if (right == null)
            {
                if (!internalCall) CallChange();

                return true;
            }

            return Remove(right.Guid, realRemove);
        }

        public bool Remove(string guid)
        {
            return Remove(guid, false);
        }

        /// <summary>
        /// An empty guid returns true and raises CallChange, while an unknown guid returns true
        /// without raising it. With realRemove false the entry only gets SetStateDeleted and stays
        /// in the list.
        /// </summary>
        public bool Remove(string guid, bool realRemove)
        {
            if (string.IsNullOrEmpty(guid))
            {
                if (!internalCall) CallChange();

                return true;
            }

            Right right = null;
            foreach (Right it in _this)
                if (string.Compare(it.Guid, guid) == 0)
                {
                    right = it;
                    break;
                }

            bool success = true;
            if (right != null)
            {
                if (!realRemove)
                    right.SetStateDeleted();
                else
                    success = _this.Remove(right);

                if (!internalCall) CallChange();
            }

            return success;
        }

        /// <summary>
        /// Clears first, then builds one Right per row. rName and rDesc must be non-NULL because
        /// Convert.ToInt32 throws on DBNull, and the setters turn negatives into 0. A guid seen
        /// earlier in the table is skipped, and CallChange does not run.
        /// </summary>
        public void Fill(DataTable table)
        {
            _this.Clear();
            if (table == null) return;

            internalCall = true;
            foreach (DataRow row in table.Rows)
            {
                Right right = new Right()
                {
                    InternalCall = true,
                    Guid = row["guid"].ToString(),
                    IndexText = Convert.ToInt32(row["rName"]),
                    IndexDescription = Convert.ToInt32(row["rDesc"])
                };

                right.InternalCall = false;

                if (Get(right.Guid) == null)
                    Add(right);
            }

            internalCall = false;
        }

        /// <summary>
        /// Non-deleted rights only; Name and Description always come from Core.GetLanguageText
        /// applied to the indices.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable table = new DataTable("Rights");
            table.Columns.Add("Guid", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Description", typeof(string));
            table.Columns.Add("IndexText", typeof(int));
            table.Columns.Add("IndexDescription", typeof(int));

            DataRow row;

            foreach (Right right in _this)
                if (!right.IsDeleted)
                {
                    row = table.NewRow();

                    row["Guid"] = right.Guid;
                    row["Name"] = Core.GetLanguageText(right.IndexText);
                    row["Description"] = Core.GetLanguageText(right.IndexDescription);
                    row["IndexText"] = right.IndexText;
                    row["IndexDescription"] = right.IndexDescription;

                    table.Rows.Add(row);
                }

            return table;
        }

        /// <summary>
        /// Exact, case-sensitive match, or null when none is found.
        /// </summary>
        public Right Get(string guid)
        {
            foreach (Right right in _this)
                if (string.Compare(right.Guid, guid) == 0)
                    return right;

            return null;
        }

        /// <summary>
        /// Each Right is copied through the copy constructor, which raises Right.OnChanged as Set
        /// runs.
        /// </summary>
        public RightCollection Clone()
        {
            RightCollection rights = new RightCollection();

            foreach (Right right in _this)
                rights.Add(new Right(right));

            return rights;
        }

        /// <summary>
        /// Runs the Events delegates first, then the OnChanged subscribers through a local copy, so
        /// a concurrent unsubscribe cannot leave a null reference between the check and the call.
        /// </summary>
        public void CallChange()
        {
            foreach (Delegate_OnChanged del in Events)
                del();

            Delegate_OnChanged handler = _onChanged;
            if (handler != null) handler();
        }

        /// <summary>
        /// Enumerates the live list; changing the collection during enumeration makes the
        /// enumerator throw.
        /// </summary>
        public IEnumerator<Right> GetEnumerator()
        {
            return _this.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _this.GetEnumerator();
        }
    }
}
