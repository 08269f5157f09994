/*
 * Stores categories as an ordered list of key/category pairs alongside a parallel Keys list whose
 * positions match the base list, so a key's index in Keys is also its pair's index. Lookups go
 * through Keys and rebuild it from the pairs when the list holds more entries than Keys, which
 * happens when pairs were added without going through Add(key, value). The mutating methods keep
 * both lists in step and raise OnListChanged. Equality matches categories by name in both
 * directions, and disposal tears down the pairs and their categories.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    public class Category_List :
        List<Category_KVP>, IDisposable
    {
        public delegate void ListChangedDelegate();

        /// <summary>
        /// Raised after Add, Remove, SetKey and SetValue change the list; handlers learn nothing
        /// about what changed.
        /// </summary>
        public event ListChangedDelegate OnListChanged;

        private bool disposed;

        /// <summary>
        /// Must stay index-aligned with the base list; it is rebuilt only when it is shorter than
        /// the list, so a Keys list that is longer or in a different order is not repaired.
        /// </summary>
        public List<string> Keys
        {
            get;
            private set;
        }

        public Category_List()
        {
            Keys = new List<string>();
        }

        /// <summary>
        /// Reads Keys without the resync the getters perform, so pairs not yet mirrored in Keys are
        /// not found.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return Keys.Contains(key);
        }

        /// <summary>
        /// Matches by the category's Key only, not by reference or by full equality.
        /// </summary>
        public bool ContainsValue(Category value)
        {
            if (Count > Keys.Count)
            {
                // Rebuilds Keys from the pairs in list order so that indices line up again.
                Keys.Clear();
                foreach (Category_KVP item in this)
                {
                    Keys.Add(item.Key);
                }
            }
            int index = Keys.IndexOf(value.Key);

            if (index < 0)
                return false;

            return true;
        }

        /// <summary>
        /// Returns null for an unknown key, and also when any exception occurs during the lookup.
        /// </summary>
        public Category GetValue(string key)
        {
            try
            {
                if (Count > Keys.Count)
                {
                    Keys.Clear();
                    foreach (Category_KVP item in this)
                    {
                        Keys.Add(item.Key);
                    }
                }
                int index = Keys.IndexOf(key);
                if (index < 0)
                    return null;

                var tmp = this[index];

                return tmp.Value;
            }
            catch
            {
                return null;
            }
        }

        public Category GetValueByBezeichnung(string bezeichnung)
        {
            try
            {
                if (Count > Keys.Count)
                {
                    Keys.Clear();
                    foreach (Category_KVP item in this)
                    {
                        Keys.Add(item.Key);
                    }
                }
                // Takes the first pair whose category Name equals bezeichnung, comparing
                // case-sensitively. A pair with a null Value or Name makes Find throw, and the
                // catch turns that into null.
                Category_KVP kvp = this.Find(x => x.Value.Name.Equals(bezeichnung));
                if (kvp == null)
                    return null;

                int index = Keys.IndexOf(kvp.Key);
                if (index < 0)
                    return null;

                var tmp = this[index];

                return tmp.Value;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Works like GetValue but returns the pair itself, so callers can reach its Key.
        /// </summary>
        public Category_KVP GetValueRAW(string key)
        {
            try
            {
                if (Count > Keys.Count)
                {
                    Keys.Clear();
                    foreach (Category_KVP item in this)
                    {
                        Keys.Add(item.Key);
                    }
                }
                int index = Keys.IndexOf(key);
                if (index < 0)
                    return null;

                Category_KVP tmp = this[index];
                return tmp;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces the category in every pair with this key and raises OnListChanged once per
        /// match; an unknown key changes nothing and raises no event. Keys needs no update because
        /// the key itself stays the same.
        /// </summary>
        public void SetValue(string key, Category value)
        {
            foreach (Category_KVP item in this)
            {
                if (item.Key == key)
                {
                    item.Key = key;
                    item.Value = value;
                    OnListChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Renames the key in place in both Keys and the pair, so positions still match the base
        /// list.
        /// </summary>
        public void SetKey(string oldKey, string newKey)
        {
            if (Keys.Contains(oldKey))
            {
                int index = Keys.IndexOf(oldKey);
                Keys[index] = newKey;
                // Renames at the same index in both lists, so Keys stays aligned with the pairs.
                this[index].Key = newKey;

                OnListChanged?.Invoke();
            }
        }

        /// <summary>
        /// Removes only the first pair with this key; Keys.Remove likewise drops only the first
        /// matching string, which keeps the two lists aligned.
        /// </summary>
        public new void Remove(string key)
        {
            Category_KVP remove = null;
            foreach (var item in this)
            {
                if (item.Key == key)
                {
                    remove = item;
                    break;
                }
            }
            if (remove != null)
            {
                base.Remove(remove);
                Keys.Remove(key);

                OnListChanged?.Invoke();
            }
        }

        /// <summary>
        /// A duplicate key is ignored silently and raises no event; otherwise the base list and
        /// Keys grow together, so their indices stay matched.
        /// </summary>
        public new void Add(string key, Category value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new Category_KVP(key, value));
                Keys.Add(key);

                OnListChanged?.Invoke();
            }
        }

        /// <summary>
        /// Files the category under its own Key.
        /// </summary>
        public void Add(Category category)
        {
            Add(category.Key, category);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            Category_List cl = obj as Category_List;

            // Order does not matter: every category must have an equal counterpart with the same
            // Name in the other list, checked in both directions. Two empty lists are equal. A
            // name missing on the other side yields a null lookup, which Category.Equals treats as
            // unequal.
            bool equalsInnerObject = true;

            foreach (Category_KVP kvp in this)
            {
                Category category = cl.GetValueByBezeichnung(kvp.Value.Name);

                equalsInnerObject &= kvp.Value.Equals(category);
            }

            foreach (Category_KVP kvp in cl)
            {
                Category category = GetValueByBezeichnung(kvp.Value.Name);

                equalsInnerObject &= kvp.Value.Equals(category);
            }

            return equalsInnerObject;
        }

        public override int GetHashCode()
        {
            // Sums the pair hashes so that order does not change the result; an empty list gives
            // 17 * 111 = 1887.
            int hash = 17;
            int prime = 111;
            int tmp = 0;

            foreach (Category_KVP kvp in this)
            {
                tmp += kvp.GetHashCode();
            }

            return hash * prime + tmp;
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        // Dieser Code wird hinzugefügt, um das Dispose-Muster richtig zu implementieren.
        protected virtual void Dispose(bool disposing)
        {
            // Ignores the disposing argument. The first call detaches the handlers, drops Keys and
            // disposes every pair and its category, and any later call returns here.
            if (disposed)
                return;

            if (OnListChanged != null)
                OnListChanged = null;

            this.Keys.Clear();
            // From here on Keys is null, so the key-based methods can no longer be used on this
            // list.
            this.Keys = null;

            foreach (Category_KVP kvp in this)
            {
                kvp.Dispose();
            }
            this.Clear();

            disposed = true;
        }

        #endregion
    }
}
