/*
 * Pairs an int key with a Contact as one entry of Contact_List; both fields are public and
 * writable.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public sealed class Contact_KVP {
        public Contact_KVP() {

        }

        public Contact_KVP(int key, Contact value) {
            this.Key = key;
            this.Value = value;
        }

        public int Key;
        public Contact Value;
    }
}
