/*
 * Stores ImportData objects as int-keyed pairs in list order, with a Keys list mirroring the keys
 * for ContainsKey and duplicate checks. Add and Remove update both and raise OnListChanged, while
 * SetValue only swaps values. It has no SetKey or GetValueRAW, and inherited List members change
 * neither Keys nor the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class ImportData_List : List<ImportData_KVP>
    {
        public List<int> Keys = new List<int>();

        public ImportData_List()
        {
            Keys = new List<int>();
        }

        public bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        public bool ContainsValue(ImportData value)
        {
            foreach (ImportData_KVP tempKVP in this)
            {
                if (tempKVP.Value == value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan in list order; returns the first match, or null when the key is absent.
        /// </summary>
        public ImportData GetValue(int key)
        {
            foreach (ImportData_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces Value for every pair with this key, raising the event once per match. An absent
        /// key is a silent no-op, and Keys is not touched.
        /// </summary>
        public void SetValue(int key, ImportData value)
        {
            foreach (ImportData_KVP kvp in this)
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
        /// the event.
        /// </summary>
        public new void Remove(int key)
        {
            ImportData_KVP kvp1 = null;
            foreach (ImportData_KVP kvp in this)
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
        /// Appends only when the key is not yet in Keys; a repeated key is dropped without an
        /// event.
        /// </summary>
        public void Add(int key, ImportData value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new ImportData_KVP(key, value));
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
            // Lock-free subscribe: repeats Delegate.Combine plus CompareExchange until no other
            // thread has changed the field in between.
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
            // Mirror of add, using Delegate.Remove.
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
