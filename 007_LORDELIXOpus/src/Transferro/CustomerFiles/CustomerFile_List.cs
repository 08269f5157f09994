/*
 * Stores CustomerFile objects as int-keyed pairs in list order, with a parallel Keys list that
 * ContainsKey and Add consult. Besides key lookups, it searches by each value's FileId and builds
 * a detached list of cloned entries whose ObjectAction is not Flag._None. Add, Remove, SetValue
 * and SetKey change the pairs and raise OnListChanged; of these, Add, Remove and SetKey also
 * update Keys. Inherited List members such as Add(CustomerFile_KVP) or Clear change neither Keys
 * nor the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELIX.Opus.Transferro.CustomerFiles
{
    [System.Serializable()]
    public class CustomerFile_List : List<CustomerFile_KVP>
    {
        public List<int> Keys = new List<int>();

        public CustomerFile_List()
        {
            Keys = new List<int>();
        }

        public bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        /// <summary>
        /// Matches on Value.FileId rather than on the pair key and returns true at the first hit. A
        /// pair with a null Value throws NullReferenceException.
        /// </summary>
        public bool ContainsFileId(int additionalFileId)
        {
            foreach (CustomerFile_KVP file in this)
            {
                if (file.Value.FileId == additionalFileId)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsValue(CustomerFile value)
        {
            foreach (CustomerFile_KVP tempKVP in this)
            {
                if (tempKVP.Value == value)
                {
                    return true;
                }
            }
            return false;
        }

        public CustomerFile GetValue(int key)
        {
            foreach (CustomerFile_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first value in list order whose FileId equals fileId, or null. Later entries
        /// with the same FileId are never reached.
        /// </summary>
        public CustomerFile GetValueByFileId(int fileId)
        {
            foreach (CustomerFile_KVP tempValue in this)
            {
                if (tempValue.Value.FileId == fileId)
                {
                    return tempValue.Value;
                }
            }

            return null;
        }

        public CustomerFile_KVP GetValueRAW(int key)
        {
            foreach (CustomerFile_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    return kvp;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces Value on every pair with this key and raises the event once per match; Keys is
        /// left unchanged.
        /// </summary>
        public void SetValue(int key, CustomerFile value)
        {
            foreach (CustomerFile_KVP kvp in this)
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
        /// Renames the key in Keys and on the matching pair.
        /// </summary>
        public void SetKey(int oldKey, int newKey)
        {
            // Ignored unless oldKey is in Keys. The key moves to the end of Keys, e.g. [2,4,6]
            // with SetKey(4,8) gives [2,6,8].
            if (Keys.Contains(oldKey))
            {
                Keys.Remove(oldKey);
                Keys.Add(newKey);
                // GetValueRAW stops at the first pair with oldKey, so only that pair is renamed,
                // unlike the loop in AdditionalFile_List.SetKey.
                CustomerFile_KVP kvp = GetValueRAW(oldKey);
                if (kvp != null)
                {
                    kvp.Key = newKey;
                }
                if (_onListChanged != null)
                {
                    _onListChanged();
                }
            }
        }

        /// <summary>
        /// The int overload removes the first pair with this key and one occurrence of it from
        /// Keys, then raises the event. An unknown key changes nothing.
        /// </summary>
        public new void Remove(int key)
        {
            CustomerFile_KVP kvp1 = null;
            foreach (CustomerFile_KVP kvp in this)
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
        /// A key already present is dropped silently, with no event.
        /// </summary>
        public void Add(int key, CustomerFile value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new CustomerFile_KVP(key, value));
                Keys.Add(key);
                if (_onListChanged != null)
                {
                    _onListChanged();
                }
            }
        }

        /*
         * calculate which items of the list are Changed and return a list only containing these items
         */
        public CustomerFile_List GetChanged()
        {
            // The result is a new list with no OnListChanged subscribers, so changes to it notify
            // nobody listening on this list.
            CustomerFile_List changedItems = new CustomerFile_List();

            foreach (CustomerFile_KVP item in this)
            {
                // Entries with Flag._None are left out; a null Value throws.
                if (item.Value.ObjectAction != BaseClass.Flag._None)
                {
                    // Keeps the original key and stores the object Clone returns instead of
                    // item.Value itself. Because Add rejects repeated keys, only the first pair
                    // per key reaches the result.
                    changedItems.Add(item.Key, (CustomerFile)item.Value.Clone());
                }
            }

            return changedItems;
        }

        /// <summary>
        /// Null until a handler subscribes, hence the null check before every raise.
        /// </summary>
        private ListChangedDelegate _onListChanged;
        public delegate void ListChangedDelegate();
        public event ListChangedDelegate OnListChanged
        {
            // Compare-and-swap loop: combines the handler with the delegate last read and stores
            // the result only if the field still holds it. Otherwise it retries with the value
            // CompareExchange returned.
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
            // Same loop with Delegate.Remove; an unknown handler leaves the field unchanged.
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
