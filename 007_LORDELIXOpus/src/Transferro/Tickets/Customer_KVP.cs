/*
 * Pairs an int key with a Customer as one entry of Customer_List; both fields are public and
 * writable.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public sealed class Customer_KVP {
        public Customer_KVP() {

        }

        public Customer_KVP(int key, Customer value) {
            this.Key = key;
            this.Value = value;
        }

        public int Key;
        public Customer Value;
    }
}
