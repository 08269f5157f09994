/*
 * Stores language texts as an ordered list of key/text pairs and keeps a parallel Keys list, so a
 * lookup finds the key's index in Keys and then reads the pair at that same list position. Add,
 * Remove and SetKey update both lists together. GetValue, GetValueRAW and ContainsValue rebuild
 * Keys from the pairs whenever there are more pairs than keys, as after loading a list whose Keys
 * were not filled. Clone builds new texts, and Equals and GetHashCode work on the pairs
 * themselves.
 */
using LORDELIX.Logging;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    public class PCLanguageText_List : List<PCLanguageText_KVP>, IDisposable
    {
        /// <summary>
        /// Keys must hold the pairs' keys in the same order as the pairs, because an index found in
        /// Keys is used directly as an index into this list.
        /// </summary>
        public List<string> Keys = new List<string>();

        public PCLanguageText_List()
        {
            Keys = new List<string>();
        }

        public bool ContainsKey(string key)
        {
            // Reads Keys only, without the rebuild the lookups do, so it does not see pairs added
            // through the inherited Add(PCLanguageText_KVP).
            return Keys.Contains(key);
        }

        public bool ContainsValue(PCLanguageText value)
        {
            // The rebuild runs only when pairs outnumber keys: 3 pairs and 0 keys give Keys = the
            // 3 pair keys in list order, while equal counts leave Keys as it is.
            if (Count > Keys.Count)
            {
                Keys.Clear();
                foreach (PCLanguageText_KVP kvp in this)
                {
                    Keys.Add(kvp.Key);
                }
            }
            // The text's Short is looked up among the keys, so a text counts as contained when
            // some pair's key equals its Short, whatever text that pair holds.
            int index = Keys.IndexOf(value.Short);
            if (index < 0)
            {
                return false;
            }
            return true;
        }

        public PCLanguageText GetValue(string key)
        {
            try
            {
                //Geschwindigkeit hat vor Speicherverbrauch vorgehen
                //Wenn alte alte PCLangugageText_List beim aufstart geladen wurde,
                //So gibt es die Keys aufjedenfall nicht als Liste, welche aber benötigt wird
                if (Count > Keys.Count)
                {
                    Keys.Clear();
                    foreach (PCLanguageText_KVP kvp in this)
                    {
                        Keys.Add(kvp.Key);
                    }
                }

                // IndexOf returns the first matching key, so with duplicate keys the earliest pair
                // wins; a missing key, or any exception during the lookup, yields null.
                int index = Keys.IndexOf(key);
                if (index < 0)
                {
                    return null;
                }

                PCLanguageText_KVP kvp2 = this[index];

                return kvp2.Value;
            }
            catch
            {
                return null;
            }
        }

        public PCLanguageText_KVP GetValueRAW(string key)
        {
            try
            {
                //Geschwindigkeit hat vor Speicherverbrauch vorgehen
                //Wenn alte alte PCLangugageText_List beim aufstart geladen wurde,
                //So gibt es die Keys aufjedenfall nicht als Liste, welche aber benötigt wird
                if (Count > Keys.Count)
                {
                    Keys.Clear();
                    foreach (PCLanguageText_KVP kvp in this)
                    {
                        Keys.Add(kvp.Key);
                    }
                }

                // Same lookup as GetValue, but returns the whole pair so callers can reach its Key
                // as well.
                int index = Keys.IndexOf(key);
                if (index < 0)
                {
                    return null;
                }

                PCLanguageText_KVP kvp2 = this[index];

                return kvp2;
            }
            catch
            {
                return null;
            }
        }

        public void SetValue(string key, PCLanguageText value)
        {
            // Every pair with the key gets the new text; Keys stays as it is because the key does
            // not change, and an unknown key adds nothing.
            foreach (PCLanguageText_KVP kvp2 in this)
            {
                if (kvp2.Key == key)
                {
                    kvp2.Key = key;
                    kvp2.Value = value;
                }
            }
        }

        public void SetKey(string oldKey, string newKey)
        {
            // Changes the pair's Key and the entry in Keys at the same position, so Keys positions
            // still match list positions afterwards.
            if (Keys.Contains(oldKey))
            {
                // Only the first matching entry in Keys and the first matching pair are renamed.
                Keys[Keys.IndexOf(oldKey)] = newKey;
                foreach (PCLanguageText_KVP kvp in this)
                {
                    if (kvp.Key == oldKey)
                    {
                        kvp.Key = newKey;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first pair with the key and the first matching entry in Keys; does nothing
        /// when no pair has the key.
        /// </summary>
        public void Remove(string key)
        {
            PCLanguageText_KVP foundValue = null;
            foreach (PCLanguageText_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    foundValue = kvp;
                    break;
                }
            }
            if (foundValue != null)
            {
                Remove(foundValue);
                Keys.Remove(key);
            }
        }

        public void Add(string key, PCLanguageText value)
        {
            // A key already in Keys is ignored, so the first text added under a key stays and
            // later adds do not replace it.
            if (!Keys.Contains(key))
            {
                Add(new PCLanguageText_KVP(key, value));
                Keys.Add(key);
            }
        }

        public void Add(PCLanguageText PCLanguageText)
        {
            // The text's Short becomes the key.
            this.Add(PCLanguageText.Short, PCLanguageText);
        }

        public void Dispose()
        {
            Keys.Clear();
            // After this Keys is null, so the list is not usable for lookups or adds once
            // disposed.
            Keys = null;
            foreach (PCLanguageText_KVP kvp in this)
            {
                kvp.Dispose();
            }
            Clear();
        }

        public PCLanguageText_List Clone()
        {
            // Building the copy through Add fills its Keys too, so the copy needs no rebuild.
            PCLanguageText_List langList = new PCLanguageText_List();
            foreach (PCLanguageText_KVP kvt in this)
            {
                // The copy creates new texts from Short and Text, so later changes to the copy do
                // not reach the source texts. Keys come from the original pair's Key.
                langList.Add(kvt.Key, new PCLanguageText(kvt.Value.Short, kvt.Value.Text));
            }

            return langList;
        }

        public override bool Equals(object obj)
        {
            if (obj == null
                || this.GetType() != obj.GetType())
            {
                return false;
            }
            bool isEqually = true;

            try
            {
                PCLanguageText_List comparable = obj as PCLanguageText_List;
                foreach (PCLanguageText_KVP key in this)
                {
                    // When the other list lacks the key, cValue is null and calling Equals on it
                    // throws, which the catch below turns into false.
                    PCLanguageText_KVP cValue = comparable.GetValueRAW(key.Key);

                    isEqually &= cValue.Equals(cValue);
                }

                foreach (PCLanguageText_KVP key in comparable)
                {
                    // Each pair of the other list must equal the pair with the same key here; a
                    // key missing here gives null, and the pair's Equals returns false for it.
                    PCLanguageText_KVP cValue = GetValueRAW(key.Key);

                    isEqually &= key.Equals(cValue);
                }
            }
            catch (Exception ex)
            {
                // Any exception during the comparison is logged and the lists count as different.
                Logging.DhTrace.Logger.Send(ex);
                return false;
            }


            return isEqually;
        }

        public override int GetHashCode()
        {
            int primeNumber1 = 17;
            int primeNumber2 = 111;

            int hashCode = 0;
            foreach (PCLanguageText_KVP kvp in this)
            {
                // Summing makes the hash independent of pair order: pairs a,b and b,a both give
                // 1887 + hash(a) + hash(b), since 17 * 111 = 1887.
                hashCode += kvp.GetHashCode();
            }

            return primeNumber1 * primeNumber2 + hashCode;
        }
    }
}
