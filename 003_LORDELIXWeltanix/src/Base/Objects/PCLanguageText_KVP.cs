/*
 * Holds one language text under a string key and gives the pair value equality and a hash, so
 * lists of pairs can be compared and hashed; Dispose clears the key and passes disposal on to the
 * text.
 */
using LORDELIX.Extensions;
using System;
using System.Windows.Forms;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    public class PCLanguageText_KVP : IDisposable
    {
        public string Key;

        public PCLanguageText Value;

        public PCLanguageText_KVP()
        {
        }

        public PCLanguageText_KVP(string key, PCLanguageText value)
        {
            Key = key;
            Value = value;
        }

        public void SetKey(string Key)
        {
            this.Key = Key;
        }

        public void Dispose()
        {
            Key = null;
            Value.Dispose();
        }

        public override bool Equals(object obj)
        {
            if (obj == null
                || this.GetType() != obj.GetType())
            {
                return false;
            }
            PCLanguageText_KVP comparable = obj as PCLanguageText_KVP;

            // Both Key and Value must be non-null on this side, so a pair holding null in either
            // field compares unequal even to a copy of itself.
            bool isEqually = Key != null && Key.Equals(comparable.Key);
            isEqually &= Value != null && Value.Equals(comparable.Value);

            return isEqually;
        }

        public override int GetHashCode()
        {
            int primeNumber1 = 13;
            int primeNumber2 = 79;
            int hashCode = Key != null ? Key.GetHashCode() : string.Empty.GetHashCode();
            hashCode += Value != null ? Value.GetHashCode() : 0;
            // 13 * 79 adds a fixed 1027 to the summed key and value hashes, so equal pairs give
            // equal hashes.
            return primeNumber1 * primeNumber2 + hashCode;
        }
    }
}
