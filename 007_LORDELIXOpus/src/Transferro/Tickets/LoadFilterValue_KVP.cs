/*
 * Pairs an int key with a LoadFilterValue as one entry of LoadFilterValue_List; both fields are
 * public.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class LoadFilterValue_KVP {
        public LoadFilterValue_KVP() {

        }

        public LoadFilterValue_KVP(int key, LoadFilterValue value) {
            this.Key = key;
            this.Value = value;
        }

        public int Key;
        public LoadFilterValue Value;
    }
}
