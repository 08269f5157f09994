/*
 * Bundles five keyed lists (Cases, TicketColumns, User, Customer, AllDefinedColumnValues) and a
 * CaseDataId into one serializable object. Each list is created empty, so a fresh Container never
 * returns null from its getters. The XmlArray and XmlArrayItem names appear on both the private
 * fields and the public properties. XmlSerializer writes only public members, so the names on the
 * properties are the ones that shape the XML.
 */
using System;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public sealed class Container : BaseClass {
        public Container() {

        }

        private int _caseData;

        [XmlArray("CasesList")]
        [XmlArrayItem("Case")]
        private Case_List _cases = new Case_List();

        [XmlArray("TicketColumns")]
        [XmlArrayItem("TicketColumn")]
        private TicketColumn_List _ticketColumns = new TicketColumn_List();

        [XmlArray("UserList")]
        [XmlArrayItem("User")]
        private User_List _users = new User_List();

        public int CaseDataId {
            get {
                return this._caseData;
            }
            set {
                this._caseData = value;
            }
        }

        [XmlArray("CasesList")]
        [XmlArrayItem("Case")]
        public Case_List Cases {
            get {
                return this._cases;
            }
            set {
                // Like the other list setters, this one accepts any value, including null, which
                // replaces the empty list created at construction.
                this._cases = value;
            }
        }

        [XmlArray("TicketColumns")]
        [XmlArrayItem("TicketColumn")]
        public TicketColumn_List TicketColumns {
            get {
                return this._ticketColumns;
            }
            set {
                this._ticketColumns = value;
            }
        }

        [XmlArray("UserList")]
        [XmlArrayItem("User")]
        public User_List User {
            get {
                return this._users;
            }
            set {
                this._users = value;
            }
        }

        [XmlArray("CustomerList")]
        [XmlArrayItem("Customer")]
        private Customer_List _customers = new Customer_List();

        [XmlArray("CustomerList")]
        [XmlArrayItem("Customer")]
        public Customer_List Customer {
            get {
                return this._customers;
            }
            set {
                this._customers = value;
            }
        }

        [XmlArray("AllDefinedColumnValues")]
        [XmlArrayItem("DefinedColumnValue")]
        private ColumnValues_List _allDefinedColumnValues = new ColumnValues_List();

        [XmlArray("AllDefinedColumnValues")]
        [XmlArrayItem("DefinedColumnValue")]
        public ColumnValues_List AllDefinedColumnValues {
            get {
                return this._allDefinedColumnValues;
            }
            set {
                this._allDefinedColumnValues = value;
            }
        }

        /// <summary>
        /// This list has no public property, so XmlSerializer neither writes nor reads it.
        /// [Serializable] binary serialization copies all fields and so does include it.
        /// </summary>
        [XmlArray("UserListToDo")]
        [XmlArrayItem("UserToDo")]
        private User_List _todoUserDestination = new User_List();
    }
}
