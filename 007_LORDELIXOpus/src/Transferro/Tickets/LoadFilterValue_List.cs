/*
 * Keeps filter conditions as LoadFilterValue_KVP pairs in insertion order, with a Keys list that
 * Add and both Remove overloads keep in step, and raises OnListChanged on each change. Entries can
 * be addressed by int key or by ColumnName. SetValue(string, string) updates or adds an entry and
 * picks a free key for new ones. ColumnNames and ColumnValues join the entries in list order into
 * separated strings.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class LoadFilterValue_List : List<LoadFilterValue_KVP> {
        public event ListChangedDelegate OnListChanged;

        public delegate void ListChangedDelegate();

        public List<int> Keys = new List<int>();

        public LoadFilterValue_List() {
            this.Keys = new List<int>();
        }

        public bool ContainsKey(int key) {
            return this.Keys.Contains(key);
        }

        public bool ContainsValue(LoadFilterValue value) {
            foreach (LoadFilterValue_KVP data in this) {
                if (data.Value == value) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares names exactly, so "Status" and "status" count as different columns.
        /// </summary>
        public bool ContainsColumnName(string columnName) {
            foreach (LoadFilterValue_KVP data in this) {
                if (data.Value.ColumnName == columnName) {
                    return true;
                }
            }
            return false;
        }

        public LoadFilterValue GetValue(int key) {
            foreach (LoadFilterValue_KVP data in this) {
                if (data.Key == key) {
                    return data.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Ignores case by comparing ToLower forms, unlike ContainsColumnName, SetValue(string,
        /// string) and Remove(string), which compare exactly. A null columnName, or a stored null
        /// ColumnName, throws NullReferenceException.
        /// </summary>
        public LoadFilterValue GetValue(string columnName) {
            foreach (LoadFilterValue_KVP data in this) {
                if (data.Value.ColumnName.ToLower() == columnName.ToLower()) {
                    return data.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the value of each entry with this key and raises the event once per match. An
        /// unknown key adds nothing, and Keys is left as it is.
        /// </summary>
        public void SetValue(int key, LoadFilterValue value) {
            foreach (LoadFilterValue_KVP data in this) {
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
        /// Updates every entry whose name matches exactly, otherwise adds a new one. The new key is
        /// Count + 1. After a removal that key can already exist: with keys 1,2,3, removing 1
        /// leaves Count 2, so the next free key above it is used instead.
        /// </summary>
        public void SetValue(string columnName, string columnValue) {
            // toAdd becomes true as soon as any entry matches, and then no new entry is added.
            bool toAdd = false;
            foreach (LoadFilterValue_KVP data in this) {
                if (data.Value.ColumnName == columnName) {
                    data.Value.ColumnName = columnName;
                    data.Value.ColumnValue = columnValue;
                    toAdd = true;
                    if (this.OnListChanged != null) {
                        this.OnListChanged();
                    }
                }
            }

            if (!toAdd) {
                int newKey = this.Count + 1;
                while (this.Keys.Contains(newKey)) {
                    newKey++;
                }
                this.Add(newKey, new LoadFilterValue(columnName, columnValue));
            }
        }

        public new void Remove(int key) {
            LoadFilterValue_KVP rem = null;
            foreach (LoadFilterValue_KVP data in this) {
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
        /// Only the first entry with this exact name is removed. Its key is saved before removal so
        /// that Keys can be cleaned up.
        /// </summary>
        public void Remove(string columnName) {
            LoadFilterValue_KVP rem = null;
            foreach (LoadFilterValue_KVP data in this) {
                if (data.Value.ColumnName == columnName) {
                    rem = data;
                    break;
                }
            }

            if (rem != null) {
                int remKey = rem.Key;
                base.Remove(rem);
                this.Keys.Remove(remKey);
                if (this.OnListChanged != null) {
                    this.OnListChanged();
                }
            }
        }

        public void Add(int key, LoadFilterValue value) {
            if (!this.Keys.Contains(key)) {
                base.Add(new LoadFilterValue_KVP(key, value));
                this.Keys.Add(key);

                if (this.OnListChanged != null) {
                    this.OnListChanged();
                }
            }
        }

        /// <summary>
        /// Returns null for an empty list; otherwise the separator goes between names, so names A
        /// and B with "," give "A,B".
        /// </summary>
        public string ColumnNames(string sepperator) {
            string toret = null;

            for (int i = 0; i <= this.Count - 1; i++) {
                if (toret != null) {
                    toret += sepperator;
                }

                toret += this[i].Value.ColumnName;
            }
            return toret;
        }

        /// <summary>
        /// Separators are added by position, so null values still keep their slot: values x, null
        /// and z with ";" give "x;;z". An empty list, or a single entry with a null value, returns
        /// null, while two null values give ";".
        /// </summary>
        public string ColumnValues(string sepperator) {
            string toret = null;

            for (int i = 0; i <= this.Count - 1; i++) {
                if (i > 0) {
                    toret += sepperator;
                }

                if (this[i].Value.ColumnValue != null) {
                    toret += this[i].Value.ColumnValue;
                }
            }
            return toret;
        }
    }
}
