/*
 * Models a section with a GUID, a name, a description and the store IDs it applies to. The Name,
 * Description and Stores setters normalise null input and raise the static Section.OnChanged
 * unless InternalCall is set, and the store helpers add, test and remove single IDs. Set copies
 * another section into this one and then notifies the delegates in Events rather than the
 * OnChanged event.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
    public class Section : ChangeBase
    {
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        public delegate void Delegate_OnChanged(Section section);
        private static Delegate_OnChanged _onChanged;
        public static event Delegate_OnChanged OnChanged
        {
            add { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Combine(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
            remove { Delegate_OnChanged _old, _assumed; do { _old = _onChanged; _assumed = (Delegate_OnChanged)Delegate.Remove(_old, value); } while (_old != System.Threading.Interlocked.CompareExchange<Delegate_OnChanged>(ref _onChanged, _assumed, _old)); }
        }

        private string _name;
        private string _description;
        private List<int> _stores;
        public Section()
        {
            Initialize();
        }

        /// <summary>
        /// Values are stored as given, so a null name or description passed here reads back as
        /// null; only the setters turn null into an empty string.
        /// </summary>
        public Section(string guid, string name, string description)
        {
            Initialize();

            _guid = guid;
            _name = name;
            _description = description;
        }

        /// <summary>
        /// Initialize is not called; Set supplies the guid, texts and state, and the Stores getter
        /// creates the list on first use.
        /// </summary>
        public Section(Section section)
        {
            Set(section);
        }

        private void Initialize()
        {
            _guid = System.Guid.NewGuid().ToString();
            _name = string.Empty;
            _description = string.Empty;
            _stores = new List<int>();
        }

        #region Properties

        public bool InternalCall { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = string.IsNullOrEmpty(value) ? string.Empty : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = string.IsNullOrEmpty(value) ? string.Empty : value;

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }

        /// <summary>
        /// Returns the live list, so direct edits raise no OnChanged; assigning null installs a new
        /// empty list.
        /// </summary>
        public List<int> Stores
        {
            get
            {
                if (_stores == null) _stores = new List<int>();
                return _stores;
            }
            set
            {
                _stores = value ?? new List<int>();

                if (!InternalCall && _onChanged != null) _onChanged(this);
            }
        }
        #endregion

        #region List
        /// <summary>
        /// A duplicate ID is skipped, but the notification is raised either way unless InternalCall
        /// is set.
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

        /// <summary>
        /// An absent ID is simply left out; OnChanged still fires unless InternalCall is set.
        /// </summary>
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
        /// <summary>
        /// Copies guid, texts and state, then clears and refills Stores element by element, so this
        /// section never shares the source's list.
        /// </summary>
        public void Set(Section section)
        {
            Guid = section.Guid;
            _name = section.Name;
            _description = section.Description;

            _state = section._state;

            Stores.Clear();
            foreach (int store in section.Stores)
                Stores.Add(store);

            // Notifies the delegates stored in Events, passing this section, instead of the
            // OnChanged event, and does so regardless of InternalCall.
            foreach (Delegate_OnChanged del in Events)
                del(this);
        }
        #endregion
    }
}
