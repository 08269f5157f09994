/*
 * Stores TypeObject entries as int-keyed pairs in list order, with a Keys list that ContainsKey
 * and Add use to reject repeated keys. Add and Remove update both and raise OnListChanged, and
 * SetValue replaces values. Manufacturer.AddTypeObject fills it keyed by each object's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class TypeObject_List : List<TypeObject_KVP>
    {
        public List<int> Keys = new List<int>();
        public TypeObject_List()
        {
            Keys = new List<int>();
        }

        public bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        public bool ContainsValue(TypeObject value)
        {
            foreach (TypeObject_KVP tempKVP in this)
            {
                if (tempKVP.Value == value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans in list order and returns the first value with this key, or null.
        /// </summary>
        public TypeObject GetValue(int key)
        {
            foreach (TypeObject_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces Value on every pair with this key and raises the event per match, without
        /// touching Keys.
        /// </summary>
        public void SetValue(int key, TypeObject value)
        {
            foreach (TypeObject_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    kvp.Key = key;
                    kvp.Value = value;
                    if (_onListChanged != null)
                    {
                        _onListChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The int overload removes the first pair with this key and one Keys entry, then raises
        /// the event; absent keys change nothing.
        /// </summary>
        public new void Remove(int key)
        {
            TypeObject_KVP kvp1 = null;
            foreach (TypeObject_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    kvp1 = kvp;
                    break;
                }
            }
            if (kvp1 != null)
            {
                base.Remove(kvp1);
                Keys.Remove(key);
                if (_onListChanged != null)
                {
                    _onListChanged();
                }
            }
        }

        /// <summary>
        /// Keys already present are ignored, so a second TypeObject with the same Id never replaces
        /// the first.
        /// </summary>
        public void Add(int key, TypeObject value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new TypeObject_KVP(key, value));
                Keys.Add(key);
                if (_onListChanged != null)
                {
                    _onListChanged();
                }
            }
        }

        private ListChangedDelegate _onListChanged;
        public delegate void ListChangedDelegate();
        public event ListChangedDelegate OnListChanged
        {
            // Compare-and-swap subscribe that loops until the combined delegate is stored against
            // an unchanged field.
            add
            {
                ListChangedDelegate oldEvent;
                ListChangedDelegate newEvent = _onListChanged;
                do
                {
                    oldEvent = newEvent;
                    newEvent = System.Threading.Interlocked.CompareExchange(ref _onListChanged, (ListChangedDelegate)Delegate.Combine(oldEvent, value), oldEvent);
                } while ((object)newEvent != (object)oldEvent);
            }
            // Unsubscribe counterpart using Delegate.Remove.
            remove
            {
                ListChangedDelegate oldEvent;
                ListChangedDelegate newEvent = _onListChanged;
                do
                {
                    oldEvent = newEvent;
                    newEvent = System.Threading.Interlocked.CompareExchange(ref _onListChanged, (ListChangedDelegate)Delegate.Remove(oldEvent, value), oldEvent);
                } while ((object)newEvent != (object)oldEvent);
            }
        }
    }
}
