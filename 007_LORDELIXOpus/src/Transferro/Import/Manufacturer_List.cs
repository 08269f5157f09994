/*
 * Stores Import Manufacturer objects as int-keyed pairs in list order, with a Keys list that
 * ContainsKey and Add check for duplicates. Add and Remove update both and raise OnListChanged,
 * and SetValue replaces values in place. Inherited List members change neither Keys nor the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class Manufacturer_List : List<Manufacturer_KVP>
    {
        public List<int> Keys = new List<int>();

        public Manufacturer_List()
        {
            Keys = new List<int>();
        }

        public bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        public bool ContainsValue(Manufacturer value)
        {
            foreach (Manufacturer_KVP tempKVP in this)
            {
                if (tempKVP.Value == value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first value whose pair key matches, or null when there is none.
        /// </summary>
        public Manufacturer GetValue(int key)
        {
            foreach (Manufacturer_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Swaps Value on every pair with this key and raises the event once per match. Keys is
        /// left as it was.
        /// </summary>
        public void SetValue(int key, Manufacturer value)
        {
            foreach (Manufacturer_KVP kvp in this)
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
        /// The int overload drops the first matching pair and one Keys entry, then raises the
        /// event; an unknown key does nothing.
        /// </summary>
        public new void Remove(int key)
        {
            Manufacturer_KVP kvp1 = null;
            foreach (Manufacturer_KVP kvp in this)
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
        /// Appends a new pair only for a key not already in Keys. Repeats are ignored silently.
        /// </summary>
        public void Add(int key, Manufacturer value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new Manufacturer_KVP(key, value));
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
            // Lock-free subscribe: combines the handler with the last-read delegate and retries
            // whenever CompareExchange shows another thread changed the field first.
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
            // Same retry pattern with Delegate.Remove.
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
