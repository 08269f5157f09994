/*
 * Pairs an int key with a TypeObject. The parameterless constructor leaves Key at 0 and Value
 * null.
 */
using System;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class TypeObject_KVP
    {
        public int Key;
        public TypeObject Value;
        public TypeObject_KVP() { }
        public TypeObject_KVP(int key, TypeObject value)
        {
            Key = key;
            Value = value;
        }
    }
}
