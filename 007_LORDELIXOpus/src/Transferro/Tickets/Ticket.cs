/*
 * Represents a ticket as an int Id plus a TicketData_List of column data. SetData merges another
 * ticket into this one by column name. It copies Id and ObjectAction, updates or adds an entry for
 * each incoming column, then removes local entries whose column the other ticket lacks.
 * NextDataKey chooses the keys for added entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class Ticket : BaseClass {
        private int _id;

        [XmlArray("TicketDataList")]
        [XmlArrayItem("TicketData")]
        private TicketData_List _ticketDataList = new TicketData_List();

        public Ticket() {
        }

        public Ticket(int id) {
            _id = id;
        }

        /// <summary>
        /// Ticket ID
        /// </summary>
        public int Id {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }

        /// <summary>
        /// TicketData
        /// </summary>
        [XmlArray("TicketDataList")]
        [XmlArrayItem("TicketData")]
        public TicketData_List DataList {
            get {
                return _ticketDataList;
            }
            set {
                _ticketDataList = value;
            }
        }

        /// <summary>
        /// Calls BaseClass.Clone and only casts the result; DataList is not copied separately here.
        /// </summary>
        public override object Clone() {
            Ticket toret = (Ticket)base.Clone();
            return toret;
        }

        public void SetData(Ticket ticket) {
            List<long> toRemove = new List<long>();

            _id = ticket.Id;
            ObjectAction = ticket.ObjectAction;

            foreach (TicketData_KVP data in ticket.DataList) {
                if (DataList.GetValue(data.Value.ColumnName) == null) {
                    // The new key is taken above every existing key, so it cannot clash after removals.
                    DataList.Add(NextDataKey(), (TicketData)data.Value.Clone());
                } else {
                    DataList.GetValue(data.Value.ColumnName).SetData(data.Value);
                }
            }

            // Runs after the merge loop, so newly added entries are checked too; they match
            // incoming columns and are kept.
            foreach (TicketData_KVP data in DataList) {
                if (ticket.DataList.GetValue(data.Value.ColumnName) == null) {
                    toRemove.Add(data.Key);
                }
            }

            foreach (long id in toRemove) {
                int rem = (int)id;

                DataList.Remove(rem);
            }
        }

        /// <summary>
        /// Returns one more than the larger of Count and the highest key. For example, keys 1, 2
        /// and 5 with Count 3 give 6, and an empty list gives 1.
        /// </summary>
        private int NextDataKey() {
            long max = DataList.Count;
            foreach (TicketData_KVP kvp in DataList) {
                if (kvp.Key > max) {
                    max = kvp.Key;
                }
            }
            return (int)max + 1;
        }
    }
}
