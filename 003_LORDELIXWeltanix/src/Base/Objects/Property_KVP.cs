using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    /// <summary>
    /// Throws in the debugger view only when Value is null.
    /// </summary>
    [DebuggerDisplay("Property_KVP: Name = {Value.Name}")]
    [Serializable]
    public class Property_KVP : IDisposable
    {
        public string Key;
        public Property Value;

        public Property_KVP()
        { }
        public Property_KVP(string key, Property value)
        {
            this.Key = key;
            this.Value = value;
        }

        /// <summary>
        /// Throws if Value is null.
        /// </summary>
        public void Dispose()
        {
            // Key is cleared before Value.Dispose, so a throw leaves Key null.
            Key = null;
            Value.Dispose();
        }

        public override bool Equals(object obj)
        {
            // Equal only when both Key and Value are non-null and equal.
            if(obj == null || GetType() != obj.GetType())
                return false;

            Property_KVP kvp = obj as Property_KVP;

            // kvp is non-null here, since the types matched.
            bool keyEquals = Key != null && Key.Equals(kvp.Key);
            bool valueEquals = Value != null && Value.Equals(kvp.Value);

            if (keyEquals)
                return valueEquals;

            return false;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            int prime = 79;

            // A null Key hashes like an empty one, so null and "" keys with equal values collide.
            int tmp = Key != null ? Key.GetHashCode() : string.Empty.GetHashCode();
            tmp += Value != null ? Value.GetHashCode() : 0;

            // 13 * 79 = 1027 plus the sum; overflow wraps, because C# is unchecked by default.
            return hash * prime + tmp;
        }
    }
}
