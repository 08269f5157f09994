/*
 * Models a case with its ticket columns, users, tickets and allowed and assigned column values,
 * serialized as XML through BaseClass. Case_List stores cases as Case_KVP pairs and keeps a
 * separate Keys list of the integer keys, which Add checks to refuse duplicates. Add, Remove and
 * SetValue raise OnListChanged when they change the list. Lookups walk the pairs in order and stop
 * at the first matching key.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using LORDELIX.Opus.Transferro.Tickets;

namespace LORDELIX.Opus.Transferro
{
    [Serializable()]
    public class Case : BaseClass
    {
        private int _id = 0;
        private string _name;
        private int _caseTicketCounter;
        /// <summary>
        /// XmlSerializer writes public members only, so the XML names come from the matching
        /// properties below; each list field starts empty rather than null.
        /// </summary>
        [XmlArray("CaseTicketColumns"), XmlArrayItem("CaseTicketColumn")]        
        private CaseConfig_List _caseTicketColumns = new CaseConfig_List();
        [XmlArray("UserList"), XmlArrayItem("User")]
        private User_List _users = new User_List();
        [XmlArray("CaseTickets"), XmlArrayItem("CaseTicket")]        
        private Ticket_List _caseTickets = new Ticket_List();
        [XmlArray("AllowedColumnValuesList"), XmlArrayItem("AllowedColumnValue")]        
        private ColumnValue_List _allowedColumnValues = new ColumnValue_List();
        [XmlArray("AssignedColumnValuesList"), XmlArrayItem("AssignedColumnValue")]
        private ColumnValue_List _assignedColumnValues = new ColumnValue_List();

        #region "ctor"
        /// <summary>
        /// Needed by XmlSerializer; Id stays 0 and Name null.
        /// </summary>
        public Case()
        {
            Initialize();
        }

        public Case(int id, string name)
        {
            _id = id;
            _name = name;
            Initialize();
        }

        private void Initialize()
        {
        }
        #endregion

        #region "variables"
        /// <summary>
        /// XMLCase.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlArray("CaseTicketColumns"), XmlArrayItem("CaseTicketColumn")]
        public CaseConfig_List CaseTicketColumns
        {
            get { return _caseTicketColumns; }
            set { _caseTicketColumns = value; }
        }

        [XmlArray("CaseTickets"), XmlArrayItem("CaseTicket")]
        public Ticket_List CaseTickets
        {
            get { return _caseTickets; }
            set { _caseTickets = value; }
        }

        [XmlArray("AllowedColumnValuesList"), XmlArrayItem("AllowedColumnValue")]
        public ColumnValue_List AllowedColumnValues
        {
            get { return _allowedColumnValues; }
            set { _allowedColumnValues = value; }
        }

        [XmlArray("AssignedColumnValuesList"), XmlArrayItem("AssignedColumnValue")]
        public ColumnValue_List AssignedColumnValues
        {
            get { return _assignedColumnValues; }
            set { _assignedColumnValues = value; }
        }

        [XmlArray("UserList"), XmlArrayItem("User")]
        public User_List User
        {
            get { return _users; }
            set { _users = value; }
        }

        public int CaseTicketCounter
        {
            get { return _caseTicketCounter; }
            // Negative values are stored as 0: setting -3 leaves 0, setting 7 leaves 7.
            set
            {
                if (value >= 0)
                {
                    _caseTicketCounter = value;
                }
                else
                {
                    _caseTicketCounter = 0;
                }
            }
        }
        #endregion


    }

    /// <summary>
    /// Pairs an integer key with a Case; public fields and a parameterless constructor let
    /// XmlSerializer handle it.
    /// </summary>
    [Serializable()]
    public class Case_KVP 
    {
        public int Key = 0;
        public Case Value;

        public Case_KVP() { }
        public Case_KVP(int key, Case value)
        {
            Key = key;
            Value = value;
        }
    }

    [Serializable()]
    public class Case_List : List<Case_KVP>
    {
        /// <summary>
        /// Holds the keys added through Add(int, Case) and removed through Remove(int); pairs put
        /// in through the inherited List methods get no entry here, and ContainsKey and Add consult
        /// only this list.
        /// </summary>
        public List<int> Keys = new List<int>();

        /// <summary>
        /// Raised with no arguments after Add, Remove or SetValue changes the list; each call site
        /// checks for null first, so nothing happens when there are no subscribers.
        /// </summary>
        public delegate void ListChangedDelegate();

        public event ListChangedDelegate OnListChanged;

        public Case_List()
        {
            Keys = new List<int>();
        }

        public new bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        /// <summary>
        /// Compares references, so a separate Case object with equal contents does not count.
        /// </summary>
        public bool ContainsValue(Case value)
        {
            foreach (Case_KVP item in this)
            {
                if ((object)item.Value == (object)value) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first pair's Case for this key, or null when none matches.
        /// </summary>
        public Case GetValue(int key)
        {
            foreach (Case_KVP item in this)
            {
                if (item.Key == key) return item.Value;
            }
            return null;
        }

        /// <summary>
        /// Replaces the Case in every pair with this key and raises OnListChanged once per match;
        /// an unknown key adds nothing and raises nothing, and Keys is left as it is.
        /// </summary>
        public void SetValue(int key, Case value)
        {
            foreach (Case_KVP item in this)
            {
                if (item.Key == key)
                {
                    item.Key = key;
                    item.Value = value;
                    if (OnListChanged != null) OnListChanged();
                }
            }
        }

        /// <summary>
        /// Removes only the first pair with this key; Keys and the event are touched only when such
        /// a pair was found.
        /// </summary>
        public void Remove(int key)
        {
            Case_KVP _foundItem = null;
            foreach (Case_KVP item in this)
            {
                if (item.Key == key)
                {
                    _foundItem = item;
                    break;
                }
            }
            if (_foundItem != null)
            {
                base.Remove(_foundItem);
                Keys.Remove(key);
                if (OnListChanged != null) OnListChanged();
            }
        }

        /// <summary>
        /// A key already in Keys is ignored with no error and no event, so the Case stored first
        /// stays.
        /// </summary>
        public void Add(int key, Case value)
        {
            if (Keys.Contains(key) == false)
            {
                base.Add(new Case_KVP(key, value));
                Keys.Add(key);
                if (OnListChanged != null) OnListChanged();
            }
        }

    }

}
