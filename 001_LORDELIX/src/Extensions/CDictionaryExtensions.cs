/*
 * Adds Dictionary helpers for reading the first entry, merging two dictionaries and adding a range
 * that can skip duplicates; AddRange also runs HasEqualKey, a linear Equals scan over the keys.
 */
using System;
using System.Collections.Generic;
using System.Net.Mime;

namespace LORDELIX.Extensions
{
    public static class CDictionaryExtensions
    {
        /// <summary>
        /// First means first in the dictionary's enumeration order; the result of MoveNext is not
        /// checked, so on an empty dictionary Current is not a real key.
        /// </summary>
        public static K GetFirstKey<K, V>(this Dictionary<K, V> dictionary)
        {
            IEnumerator<K> enumerator = dictionary.Keys.GetEnumerator() as IEnumerator<K>;// Enumerate foreach 
            enumerator.MoveNext();
            return enumerator.Current;
        }

        public static V GetFirstValue<K, V>(this Dictionary<K, V> dictionary)
        {
            IEnumerator<V> enumerator = dictionary.Values.GetEnumerator() as IEnumerator<V>; // Enumerate foreach 
            enumerator.MoveNext();
            return enumerator.Current;
        }

        /// <summary>
        /// Builds a new dictionary with the default comparer and leaves both inputs unchanged; a
        /// key present in both makes Add throw ArgumentException.
        /// </summary>
        public static Dictionary<K, V> Merge<K, V>(this Dictionary<K, V> first, Dictionary<K, V> second)
        {
            Dictionary<K, V> result = new Dictionary<K, V>();
            foreach (KeyValuePair<K, V> item in first)
            {
                result.Add(item.Key, item.Value);
            }
            foreach (KeyValuePair<K, V> item in second)
            {
                result.Add(item.Key, item.Value);
            }
            return result;
        }

        /// <summary>
        /// With ignoreDuplicate true, a key found by ContainsKey or HasEqualKey is skipped; with
        /// false, both tests fail and every item is added, so a repeated key throws from Add.
        /// </summary>
        public static void AddRange<K, V>(this Dictionary<K, V> dictionary, Dictionary<K, V> range, bool ignoreDuplicate = true)
        {
            foreach (KeyValuePair<K, V> item in range)
            {
                //Key is always unqiue
                if (!(dictionary.ContainsKey(item.Key) && ignoreDuplicate))
                    if (!(dictionary.HasEqualKey(item.Key) && ignoreDuplicate))
                        dictionary.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Key types are not always strings.
        /// The Key Object has .Equals overridden
        /// In this case dictionary.ContainsKey(item.Key) does not work to check key equality
        /// </summary>
        /// <typeparam name="K"></typeparam>
        /// <typeparam name="V"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool HasEqualKey<K, V>(this Dictionary<K, V> dictionary, K key)
        {
            foreach (K item in dictionary.Keys)
                if (item.Equals(key))
                    return true;

            return false;
        }
   

    }
}
