using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    /// <summary>
    /// Keeps Keys parallel to the base list so a key's position in Keys is also the pair's index;
    /// lookups depend on that order.
    /// </summary>
    [Serializable]
    public class Property_List :
        List<Property_KVP>, IDisposable
    {
        private bool disposed;

        public List<string> Keys
        {
            get;
            private set;
        }

        public Property_List()
        {
            Keys = new List<string>();
        }

        /// <summary>
        /// Any exception, including an index that drifted out of range, is turned into null.
        /// </summary>
        public Property GetValue(string key)
        {
            try
            {
                // Rebuilds Keys when items were added through base List methods, as the
                // XmlSerializer does.
                if (Count > Keys.Count)
                {
                    Keys.Clear();
                    foreach (Property_KVP item in this)
                    {
                        Keys.Add(item.Key);
                    }
                }
                int index = Keys.IndexOf(key);
                if (index < 0)
                    return null;

                return this[index].Value;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Removes only the first pair with the key.
        /// </summary>
        public new void Remove(string key)
        {
            Property_KVP remove = null;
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
            }
        }

        /// <summary>
        /// A duplicate key is silently ignored.
        /// </summary>
        public new void Add(string key, Property value)
        {
            if (Count > Keys.Count)
                GetValue(key);
            if (!Keys.Contains(key))
            {
                base.Add(new Property_KVP(key, value));
                Keys.Add(key);
            }
        }

        /// <summary>
        /// Pairs are matched by key in both directions, so two empty lists are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            Property_List pl = obj as Property_List;

            bool equalsInnerObject = true;

            foreach (Property_KVP kvp in this)
            {
                equalsInnerObject &= kvp.Value.Equals(pl.GetValue(kvp.Key));
            }

            foreach (Property_KVP kvp in pl)
            {
                equalsInnerObject &= kvp.Value.Equals(GetValue(kvp.Key));
            }

            return equalsInnerObject;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            int prime = 111;
            int tmp = 0;

            foreach (Property_KVP kvp in this)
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

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            this.Keys.Clear();
            this.Keys = null;

            foreach (Property_KVP kvp in this)
            {
                kvp.Dispose();
            }
            this.Clear();

            disposed = true;
        }

        #endregion
    }
}
