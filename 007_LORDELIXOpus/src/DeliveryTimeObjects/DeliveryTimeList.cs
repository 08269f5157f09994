/*
 * Generic container for delivery time rows that keeps two BindingLists: the full list and a
 * visible list of rows not hidden by a ToDelete change. It subscribes to each item's
 * visibilityChange, so marking a row ToDelete removes it from the visible list while it stays in
 * the full list. IListSource.GetList hands data binding the visible list normally and the full
 * list in sending mode, where enumeration also yields rows marked for deletion. GetNewItems and
 * GetChangedItems read the item flags across the full list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;

namespace LORDELIX.Opus.DeliveryTimeObjects
{
    /// <summary>
    /// XmlInclude lists the concrete row types so XmlSerializer can handle them where T is
    /// expected.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ProgramData))]
    [XmlInclude(typeof(CountryData))]
    [XmlInclude(typeof(ManufacturerData))]
    public class DeliveryTimeList<T> : IEnumerable<T>, IDeliveryTimeObject, IListSource where T : IDeliveryTimeData
    {
        /// <summary>
        /// When true, GetList and both enumerators return the full list instead of the visible one.
        /// </summary>
        private bool _sendingMode;
        private BindingList<T> _visibleList; 

        /// <summary>
        /// Replacing the list rebuilds the visible list and attaches visibilityChange handlers to
        /// the new items, so later ToDelete changes will hide them.
        /// </summary>
        public BindingList<T> List
        {
            get { return _list; }
            set { _list = value;
                _visibleList = new BindingList<T>();
                foreach (T datum in _list)
                {
                    datum.visibilityChange += new EventHandler(data_visibilityChange);
                    if (!datum.ToDelete)
                        _visibleList.Add(datum);
                }
            }
        }

        private BindingList<T> _list;

        public bool SendingMode 
        {
            get { return _sendingMode; }
            set { _sendingMode = value; }
        }

        #region constructors
        public DeliveryTimeList()
        {
            _list = new BindingList<T>();
            _visibleList = new BindingList<T>();
        }
        #endregion

        #region public functions

        /// <summary>
        /// Adds to both lists without checking ToDelete, so a row already marked for deletion stays
        /// visible until its next ToDelete assignment.
        /// </summary>
        public void Add(T data)
        {
            _list.Add(data);
            _visibleList.Add(data);

            data.visibilityChange += new EventHandler(data_visibilityChange);
        }

        /// <summary>
        /// Runs on any ToDelete assignment and only removes; nothing in this class puts a row back
        /// into the visible list.
        /// </summary>
        void data_visibilityChange(object sender, EventArgs e)
        {
            T data = (T)sender;

            if (_visibleList.Contains(data))
                _visibleList.Remove(data);
        }

        public void Remove(T data)
        {
            _list.Remove(data);
            _visibleList.Remove(data);
            // A new delegate over the same method and target compares equal, so this unsubscribes
            // the handler that Add attached.
            data.visibilityChange -= new EventHandler(data_visibilityChange);
        }

        /// <summary>
        /// Update a row with a new Dataobject. Only change in local list, NOT in database.
        /// </summary>
        public void UpdateRow(int rowIndex, T newData)
        {
            if (newData != null)
            {
                T oldData = _list[rowIndex];
                // The new row takes the old row's place in both lists. Example: an old row at full
                // index 3 and visible index 1 is replaced at index 3 and visible index 1. If the
                // old row was hidden (visible index -1), the new row is left out of the visible
                // list.
                int visibleIndex = _visibleList.IndexOf(oldData);
                _list.RemoveAt(rowIndex);
                if (visibleIndex >= 0)
                    _visibleList.RemoveAt(visibleIndex);
                oldData.visibilityChange -= new EventHandler(data_visibilityChange);

                _list.Insert(rowIndex, newData);
                if (visibleIndex >= 0)
                    _visibleList.Insert(visibleIndex, newData);
                newData.visibilityChange += new EventHandler(data_visibilityChange);
            }
        }

        public int Count()
        {
            int count = _list.Count;
            return count;

        }

        public int VisibleCount()
        {
            int count = _visibleList.Count;
            return count;

        }

        /// <summary>
        /// Reads the named property of each row by reflection and converts it with Convert.ToInt32.
        /// Rows where this fails, through an unknown property or an unconvertible value, are
        /// skipped. Returns the first match, or null for class row types when none matches.
        /// </summary>
        public T GetDataObject(string property, int value)
        {
            object dataObject = null;
            object o;
            Type t;
            PropertyInfo info;
            int result;

            foreach (T del in _list)
            {
                o = (object)del;

                try
                {
                    t = typeof(T);
                    info = t.GetProperty(property);
                    result = Convert.ToInt32(info.GetValue(o, null));

                    if (result == value)
                    {
                        dataObject = o;
                        break;
                    }
                }
                catch
                { }
            }

            return (T)dataObject;
        }

        /// <summary>
        /// Same search, matching the property's ToString text case-sensitively.
        /// </summary>
        public T GetDataObject(string property, string value)
        {
            object dataObject = null;
            object o;
            Type t;
            PropertyInfo info;
            string result;

            foreach (T del in _list)
            {
                o = (object)del;

                try
                {
                    t = typeof(T);
                    info = t.GetProperty(property);
                    result = info.GetValue(o, null).ToString();

                    if (result == value)
                    {
                        dataObject = o;
                        break;
                    }
                }
                catch
                { }
            }

            return (T)dataObject;
        }

        /// <summary>
        /// Returns default(T) for an empty list; otherwise an out-of-range position makes the
        /// BindingList indexer throw.
        /// </summary>
        public T GetObjectAtPosition(int position)
        {
            if (_list.Count > 0)
            {
                T dataObject = _list[position];
                return dataObject;
            }
            return default(T);
        }

        /// <summary>
        /// Scans the full list, hidden rows included, but ToDelete=true clears IsNew and
        /// ChangedAfterInit, so deleted rows appear here or in GetChangedItems only if flagged
        /// again later.
        /// </summary>
        public BindingList<T> GetNewItems()
        {
            BindingList<T> newItems = new BindingList<T>();

            foreach (T data in _list)
            {
                if (data.IsNew)
                    newItems.Add(data);
            }

            return newItems;
        }

        public BindingList<T> GetChangedItems()
        {
            BindingList<T> changedItems = new BindingList<T>();

            foreach (T data in _list)
            {
                if (data.ChangedAfterInit)
                    changedItems.Add(data);
            }

            return changedItems;
        }


        /// <summary>
        /// Adds only when the runtime type is exactly T; other objects, subclasses of T included,
        /// are ignored without notice.
        /// </summary>
        public void Add(object obj)
        {
            if (obj.GetType().Equals(typeof(T)))
            {
                T data = (T)obj;
                Add(data);
            }
        }

        #endregion

        #region IListSource Member

        public bool ContainsListCollection
        {
            get { return false; }
        }

        public System.Collections.IList GetList()
        {
            if (!_sendingMode)
                return _visibleList;
            else
                return _list;
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetList().GetEnumerator();
        }

        
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            BindingList<T> data = this.GetList() as BindingList<T>;
            return data.GetEnumerator();
        }

        #endregion


    }
}
