/*
 * Pairs an int key with a Transferro Manufacturer. The parameterless constructor leaves Key at 0
 * and Value null.
 */
using System;

namespace LORDELIX.Opus.Transferro
{
    [System.Serializable()]
    public class Manufacturer_KVP
    {
        public int Key;
        public Manufacturer Value;
        public Manufacturer_KVP() { }
        public Manufacturer_KVP(int key, Manufacturer value)
        {
            Key = key;
            Value = value;
        }
    }
}
