/*
 * Pairs an int key with an ImportData. The parameterless constructor leaves Key at 0 and Value
 * null.
 */
using System;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class ImportData_KVP
    {
        public int Key;
        public ImportData Value;
        public ImportData_KVP() { }
        public ImportData_KVP(int key, ImportData value)
        {
            Key = key;
            Value = value;
        }
    }
}
