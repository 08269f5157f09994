/*
 * Pairs an int key with a TicketColumn as one keyed entry; both fields are public and writable.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public sealed class TicketColumn_KVP {
        public TicketColumn_KVP() {

        }

        public TicketColumn_KVP(int key, TicketColumn value) {
            this.Key = key;
            this.Value = value;
        }

        public int Key;
        public TicketColumn Value;
    }
}
