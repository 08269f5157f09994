using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.Tickets {
    /// <summary>
    /// Filter um die Tickets zu laden, die angezeigt werden sollen.
    /// </summary>
    [Serializable]
    public class LoadFilter : BaseClass {
        /// <summary>
        /// Fixed id of a row in wobjects.ticketstates. It must match the database value exactly.
        /// </summary>
        public const string _OpenTicketState = "8098e1bb-db1a-4357-83b7-cea56894deaf"; //Magic number kommt aus der Tabelle wobjects.ticketstates

        /// <summary>
        /// Defaults to true, so a new filter loads only tickets that are not closed unless a caller
        /// turns this off.
        /// </summary>
        bool _fShowNotClosedTickets = true;

        /// <summary>
        /// True alle Tickets laden, die noch nicht die State ticketstates = fixed haben.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool ShowNotClosedTickets {
            get { return _fShowNotClosedTickets; }
            set { _fShowNotClosedTickets = value; }
        }

        bool _loadOnlyCaseCustomer;

        public bool LoadOnlyCaseCustomer {
            get { return _loadOnlyCaseCustomer; }
            set { _loadOnlyCaseCustomer = value; }
        }

        /// <summary>
        /// lade nur Tickets zu diesem Case
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        int _caseId;

        /// <summary>
        /// Flag that asks only for the number of tickets in the case instead of the tickets
        /// themselves.
        /// </summary>
        bool _fCountCaseTickets; public bool OnlyCountCaseTickets { get { return _fCountCaseTickets; } set { _fCountCaseTickets = value; } }

        /// <summary>
        /// Lade nur ein Ticket Tree anhand der ParentIDs
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool LoadOnlyTreeTickets {
            get { return _loadOnlyTree; }
            set { _loadOnlyTree = value; }
        }

        /// <summary>
        /// Lade nur ein Ticket Tree anhand der ParentIDs
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        bool _loadOnlyTree;

        /// <summary>
        /// lade nur Tickets zu diesem Case
        ///
        ///falls Null wird jedes Ticket geladen
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CaseId {
            get { return _caseId; }
            set { _caseId = value; }
        }

        [XmlArray("CaseIdentifierList")]
        [XmlArrayItem("CaseIdentifier")]
        List<string> _caseIdentifier = new List<string>();

        [XmlArray("CaseIdentifierList")]
        [XmlArrayItem("CaseIdentifier")]
        /// <summary>
        /// Parameter den die Ticketnummer beinhalet
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public List<string> CaseIdentifier {
            get {
                return _caseIdentifier;
            }
            // A null assignment is turned into an empty list, so readers never get null. The XML
            // serializer may also set this property.
            set {
                if (value != null) {
                    _caseIdentifier = value;
                } else {
                    _caseIdentifier = new List<string>();
                }
            }
        }

        [XmlArray("LoadColumnDataList")]
        [XmlArrayItem("LoadColumnData")]
        List<string> _columns = new List<string>();

        [XmlArray("LoadColumnDataList")]
        [XmlArrayItem("LoadColumnData")]
        /// <summary>
        /// Daten zu Tickets, die noch als Zusatzinformation übergeben werden sollen
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public List<string> LoadColumns {
            // Unlike CaseIdentifier and ParentTicketIds, this setter accepts null, so callers must
            // check for null before using the list.
            get { return _columns; }
            set { _columns = value; }
        }

        [XmlArray("ParentTicketIds")]
        [XmlArrayItem("Id")]
        List<int> _parentTicketIds = new List<int>();

        [XmlArray("ParentTicketIds")]
        [XmlArrayItem("Id")]
        /// <summary>
        /// Tickets, die zu diesen Parents angehören
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public List<int> ParentTicketIds {
            get {
                return _parentTicketIds;
            }
            // Null becomes an empty list, so an empty list and a null assignment mean the same
            // thing.
            set {
                if (value != null) {
                    _parentTicketIds = value;
                } else {
                    _parentTicketIds = new List<int>();
                }
            }
        }

        [XmlArray("LoadFilterDataList")]
        [XmlArrayItem("LoadFilterData")]
        LoadFilterValue_List _filterValues = new LoadFilterValue_List();

        [XmlArray("LoadFilterDataList")]
        [XmlArrayItem("LoadFilterData")]
        /// <summary>
        /// Parameter, wenn der Filter Tickets herausgeben soll, die eine gewisse Eigenschaft besitzen
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public LoadFilterValue_List FilterValues {
            get { return _filterValues; }
            // Accepts null, like LoadColumns.
            set { _filterValues = value; }
        }
    }
}
