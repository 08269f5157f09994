/*
 * Pairs an int key with a Ticket as one entry of Ticket_List; SetKey only overwrites the public
 * Key field.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class Ticket_KVP {
        public Ticket_KVP() {

        }

        public Ticket_KVP(int key, Ticket value) {
            this.Key = key;
            this.Value = value;
        }

        public int Key;
        public Ticket Value;

        public void SetKey(int Key) {
            this.Key = Key;
        }
    }
}
