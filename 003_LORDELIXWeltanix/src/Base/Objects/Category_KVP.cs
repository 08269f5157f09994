/*
 * Pairs a string key with a Category so that lists can store categories under a key that may
 * differ from the category's own Key.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    [DebuggerDisplay("Category_KVP: Name = {Value.Name}")]
    [Serializable]
    public class Category_KVP : IDisposable
    {
        public string Key;
        public Category Value;
	
        public Category_KVP()
        { }
        public Category_KVP(string key, Category value)
        {
            this.Key = key;
            this.Value = value;
        }

        public void SetKey(string Key)
        {
            this.Key = Key;
        }

        public void Dispose()
        {
            Key = null;
            // Forwards disposal to the held category, so Value must be non-null here.
            Value.Dispose();
        }

        public override bool Equals(object obj)
        {
            if(obj == null || GetType() != obj.GetType())
                return false;

            Category_KVP kvp = obj as Category_KVP;

            // A null key or value on this side makes the pair unequal, even to another pair whose
            // key or value is also null.
            bool keyEquals = Key != null && Key.Equals(kvp.Key);
            bool valueEquals = Value != null && Value.Equals(kvp.Value);

            if (keyEquals)
                return valueEquals;

            return false;
        }

        public override int GetHashCode()
        {
            // The result is 13 * 79 = 1027 plus the key and value hashes; a null key contributes
            // the empty string's hash and a null value contributes 0.
            int hash = 13;
            int prime = 79;

            int tmp = Key != null ? Key.GetHashCode() : string.Empty.GetHashCode();
            tmp += Value != null ? Value.GetHashCode() : 0;

            return hash * prime + tmp;
        }
    }
}
