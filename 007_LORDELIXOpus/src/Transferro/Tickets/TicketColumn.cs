/*
 * Names one ticket column together with an int Position. Container keeps these in TicketColumns,
 * and both values can still be changed after construction through the setters.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public sealed class TicketColumn : BaseClass {
        public TicketColumn() {
        }

        public TicketColumn(int position, string name) {
            this._position = position;
            this._name = name;
        }

        private int _position;

        public int Position {
            get {
                return this._position;
            }
            set {
                this._position = value;
            }
        }

        private string _name;

        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
    }
}
