/*
 * Pairs an int key with a CustomerFile. SetKey changes only this pair's Key, never an owning
 * list's Keys.
 */
using System;

namespace LORDELIX.Opus.Transferro.CustomerFiles
{
    [System.Serializable()]
    public class CustomerFile_KVP
    {
        public int Key;
        public CustomerFile Value;
        public CustomerFile_KVP() { }
        public CustomerFile_KVP(int key, CustomerFile value)
        {
            Key = key;
            Value = value;
        }
        public void SetKey(int Key)
        {
            this.Key = Key;
        }

    }
}
