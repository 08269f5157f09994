/*
 * Stores contacts as Contact_KVP pairs in insertion order, with a parallel Keys list that Add and
 * Remove(int) maintain and that ContainsKey and the duplicate check consult. Every change made
 * through Add, SetValue or Remove(int) raises OnContactListChanged with CustomerId and the key,
 * and the flag is true only for Add.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public sealed class Contact_List : List<Contact_KVP> {
        public event OnContactListChangedDelegate OnContactListChanged;

        public delegate void OnContactListChangedDelegate(int customer, int key, bool add);

        public int CustomerId;
        public List<int> Keys = new List<int>();

        public Contact_List() {
            this.Keys = new List<int>();
        }

        public bool ContainsKey(int key) {
            return this.Keys.Contains(key);
        }

        public bool ContainsValue(Contact value) {
            foreach (Contact_KVP data in this) {
                if (data.Value == value) {
                    return true;
                }
            }
            return false;
        }

        public Contact GetValue(int key) {
            foreach (Contact_KVP data in this) {
                if (data.Key == key) {
                    return data.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the value of every entry with this key and raises the event once per match.
        /// Keys is not changed, and an unknown key does nothing.
        /// </summary>
        public void SetValue(int key, Contact value) {
            foreach (Contact_KVP data in this) {
                if (data.Key == key) {
                    data.Key = key;
                    data.Value = value;
                    if (this.OnContactListChanged != null) {
                        this.OnContactListChanged(this.CustomerId, key, false);
                    }
                }
            }
        }

        /// <summary>
        /// Hides List.Remove(T), so calling the inherited List methods directly would change
        /// entries without updating Keys or raising the event. The handler runs before the key
        /// leaves Keys, so inside it ContainsKey(key) is still true although the entry is gone.
        /// </summary>
        public new void Remove(int key) {
            Contact_KVP rem = null;
            foreach (Contact_KVP data in this) {
                if (data.Key == key) {
                    rem = data;
                    break;
                }
            }

            if (rem != null) {
                base.Remove(rem);
                if (this.OnContactListChanged != null) {
                    this.OnContactListChanged(this.CustomerId, key, false);
                }
                this.Keys.Remove(key);
            }
        }

        /// <summary>
        /// A key already in Keys is ignored and raises no event.
        /// </summary>
        public void Add(int key, Contact value) {
            if (!this.Keys.Contains(key)) {
                base.Add(new Contact_KVP(key, value));
                this.Keys.Add(key);

                if (this.OnContactListChanged != null) {
                    this.OnContactListChanged(this.CustomerId, key, true);
                }
            }
        }
    }
}
