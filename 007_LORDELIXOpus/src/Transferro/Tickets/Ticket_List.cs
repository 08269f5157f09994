/*
 * Stores tickets as Ticket_KVP pairs in insertion order with a parallel Keys list, raising
 * OnListChanged after each change. Lookups scan the pairs by Key, while ContainsKey, Add and
 * SetKey work against Keys. The two must stay in step for lookups and duplicate checks to agree.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class Ticket_List : List<Ticket_KVP> {
        public event ListChangedDelegate OnListChanged;

        public delegate void ListChangedDelegate();

        public List<int> Keys = new List<int>();

        public Ticket_List() {
            this.Keys = new List<int>();
        }

        public bool ContainsKey(int key) {
            return this.Keys.Contains(key);
        }

        public bool ContainsValue(Ticket value) {
            foreach (Ticket_KVP data in this) {
                if (data.Value == value) {
                    return true;
                }
            }
            return false;
        }

        public Ticket GetValue(int key) {
            foreach (Ticket_KVP data in this) {
                if (data.Key == key) {
                    return data.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the pair itself rather than its Ticket, so a caller can change the stored Key,
        /// for example with Ticket_KVP.SetKey.
        /// </summary>
        public Ticket_KVP GetValueRAW(int key) {
            foreach (Ticket_KVP data in this) {
                if (data.Key == key) {
                    return data;
                }
            }
            return null;
        }

        public void SetValue(int key, Ticket value) {
            foreach (Ticket_KVP data in this) {
                if (data.Key == key) {
                    data.Key = key;
                    data.Value = value;
                    if (this.OnListChanged != null) {
                        this.OnListChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Only the Keys index changes here; no entry's Key is rewritten. The matching pair must
        /// therefore be given newKey separately before GetValue or Remove(int) can find it under
        /// that key. An unknown oldKey does nothing.
        /// </summary>
        public void SetKey(int oldKey, int newKey) {
            if (this.Keys.Contains(oldKey) == true) {
                this.Keys.Remove(oldKey);
                this.Keys.Add(newKey);
                if (this.OnListChanged != null) {
                    this.OnListChanged();
                }
            }
        }

        public new void Remove(int key) {
            Ticket_KVP rem = null;
            foreach (Ticket_KVP data in this) {
                if (data.Key == key) {
                    rem = data;
                    break;
                }
            }

            if (rem != null) {
                base.Remove(rem);
                this.Keys.Remove(key);
                if (this.OnListChanged != null) {
                    this.OnListChanged();
                }
            }
        }

        /// <summary>
        /// A key already in Keys is ignored and raises no event.
        /// </summary>
        public void Add(int key, Ticket value) {
            if (!this.Keys.Contains(key)) {
                base.Add(new Ticket_KVP(key, value));
                this.Keys.Add(key);

                if (this.OnListChanged != null) {
                    this.OnListChanged();
                }
            }
        }
    }
}
