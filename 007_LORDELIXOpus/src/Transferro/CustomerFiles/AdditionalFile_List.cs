/*
 * Keeps AdditionalFile objects as int-keyed pairs in list order, with a parallel Keys list that
 * holds the keys so key checks scan only ints. Lookups walk the pairs from the front, stop at the
 * first match and return null when nothing matches. Add, Remove, SetValue and SetKey change the
 * pairs and then raise OnListChanged. Of these, Add, Remove and SetKey also update Keys. Items
 * added or removed through the inherited List members change neither Keys nor the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELIX.Opus.Transferro.CustomerFiles
{
    [System.Serializable()]
    public class AdditionalFile_List : List<AdditionalFile_KVP>
    {
        /// <summary>
        /// ContainsKey and Add consult only this list, so it has to stay in step with the pairs. An
        /// entry added behind its back can be duplicated, and a removed one still reports as
        /// present.
        /// </summary>
        public List<int> Keys = new List<int>();

        public AdditionalFile_List()
        {
            Keys = new List<int>();
        }

        public bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        /// <summary>
        /// Scans the pairs in order and compares each Value with the argument through ==, stopping
        /// at the first hit.
        /// </summary>
        public bool ContainsValue(AdditionalFile value)
        {
            foreach (AdditionalFile_KVP tempKVP in this)
            {
                if (tempKVP.Value == value)
                {
                    return true;
                }
            }
            return false;
        }

        public AdditionalFile GetValue(int key)
        {
            foreach (AdditionalFile_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the pair itself rather than its Value, so a caller can change Key or Value in
        /// place. Such edits do not update Keys.
        /// </summary>
        public AdditionalFile_KVP GetValueRAW(int key)
        {
            foreach (AdditionalFile_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    return kvp;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces Value on every pair whose Key equals key and raises OnListChanged once per
        /// match. An absent key changes nothing and fires no event, and Keys is never touched here.
        /// </summary>
        public void SetValue(int key, AdditionalFile value)
        {
            foreach (AdditionalFile_KVP kvp in this)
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
        /// Renames the entry in Keys and the matching pair's own Key, so GetValue finds it under
        /// newKey.
        /// </summary>
        public void SetKey(int oldKey, int newKey)
        {
            // Nothing happens unless oldKey is in Keys. Removing and re-adding moves the key to
            // the end of Keys, e.g. Keys [3,5,7] with SetKey(5,9) becomes [3,7,9], while the pairs
            // keep their positions.
            if (Keys.Contains(oldKey))
            {
                Keys.Remove(oldKey);
                Keys.Add(newKey);
                // Every pair carrying oldKey is renamed, not just the first one.
                foreach (AdditionalFile_KVP kvp in this)
                {
                    if (kvp.Key == oldKey)
                    {
                        kvp.Key = newKey;
                    }
                }
                if (_onListChanged != null)
                {
                    _onListChanged();
                }
            }
        }

        /// <summary>
        /// The int overload finds the first pair with this key, removes it and one occurrence of
        /// the key from Keys, then raises the event. An unknown key changes nothing.
        /// </summary>
        public new void Remove(int key)
        {
            AdditionalFile_KVP kvp1 = null;
            foreach (AdditionalFile_KVP kvp in this)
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
        /// A key already in Keys is ignored without error or event. Otherwise the new pair goes to
        /// the end of the list.
        /// </summary>
        public void Add(int key, AdditionalFile value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new AdditionalFile_KVP(key, value));
                Keys.Add(key);
                if (_onListChanged != null)
                {
                    _onListChanged();
                }
            }
        }

        /// <summary>
        /// Null while nobody is subscribed, which is why each raise is guarded by a null check.
        /// </summary>
        private ListChangedDelegate _onListChanged;
        public delegate void ListChangedDelegate();
        public event ListChangedDelegate OnListChanged
        {
            // Lock-free subscribe: combines the handler with the delegate just read and stores the
            // result only if the field still holds that delegate. If another thread changed it
            // meanwhile, CompareExchange returns the newer delegate and the loop retries with it.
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
            // Same retry loop using Delegate.Remove; removing a handler that is not subscribed
            // leaves the field as it was.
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
