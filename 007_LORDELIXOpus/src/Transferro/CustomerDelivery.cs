/*
 * Models a customer's delivery and licence record for XML transfer: contact ids, billing and
 * licence dates, payment and updater switches, association and manufacturer id lists, customer
 * files and three keyed lists of contacts. DynamicContactList, CustomerContact_Weltanix_List,
 * ChangedContact_List and CustomerDelivery_List share one pattern: a List of key/value pair
 * objects plus a parallel Keys list, which Add checks to refuse duplicate keys and from which
 * Remove(int) deletes the key. Three flags are exposed twice, as int and as bool, both reading and
 * writing the same field. The record itself is serialized and copied through BaseClass.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using static LORDELIX.Opus.Nucleus.Core;

namespace LORDELIX.Opus.Transferro
{
    [Serializable()]
    public sealed class CustomerDelivery : BaseClass
    {
        #region "Dynamic Contact List"
        /// <summary>
        /// Holds DynamicContact values under integer keys; unlike Case_List it raises no change
        /// event.
        /// </summary>
        [Serializable()]
        public class DynamicContactList : List<DynamicContact_NVP>
        {
            /// <summary>
            /// Filled only by Add(int, DynamicContact) and emptied only by Remove(int); ContainsKey
            /// and the duplicate check in Add read this list, not the pairs.
            /// </summary>
            public List<int> Keys = new List<int>();
            public DynamicContactList()
            {
                this.Keys = new List<int>();
            }
            public new bool ContainsKey(int key)
            {
                return this.Keys.Contains(key);
            }
            /// <summary>
            /// Compares references, so a different DynamicContact with the same ContactId and
            /// ContactType is not found.
            /// </summary>
            public bool ContainsValue(DynamicContact value)
            {
                foreach (DynamicContact_NVP item in this)
                {
                    if ((Object)item.Value == (Object)value) return true;
                }
                return false;
            }
            /// <summary>
            /// Linear search that returns the first pair's value for the key, or null, so a missing
            /// key and a stored null look the same.
            /// </summary>
            public DynamicContact GetValue(int key)
            {

                foreach (DynamicContact_NVP item in this)
                {
                    if (item.Key == key) return item.Value;
                }
                return null;
            }
            /// <summary>
            /// Overwrites the value in every pair with this key; with an unknown key nothing is
            /// added and Keys is unchanged.
            /// </summary>
            public void SetValue(int key, DynamicContact value)
            {
                foreach (DynamicContact_NVP item in this)
                {
                    if (item.Key == key)
                    {
                        item.Key = key;
                        item.Value = value;
                    }
                }
            }
            /// <summary>
            /// Only the first matching pair leaves the list, and the key leaves Keys even when no
            /// pair was found.
            /// </summary>
            public void Remove(int key)
            {
                DynamicContact_NVP _foundItem = null;
                foreach (DynamicContact_NVP item in this)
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
                }
                this.Keys.Remove(key);
            }
            /// <summary>
            /// Duplicate keys are skipped silently and the earlier value stays: Add(5, a) then
            /// Add(5, b) leaves a under key 5.
            /// </summary>
            public void Add(int key, DynamicContact value)
            {
                if (this.Keys.Contains(key) == false)
                {
                    base.Add(new DynamicContact_NVP(key, value));
                    this.Keys.Add(key);
                }
            }
        }
        /// <summary>
        /// Contact entry with public fields so XmlSerializer writes them; CanDownload is false
        /// unless set.
        /// </summary>
        [Serializable()]
        public class DynamicContact
        {
            public int ContactId;
            public int ContactType;
            public bool CanDownload;
            public DynamicContact() { }
            public DynamicContact(int contactId, int contactType)
            {
                this.ContactId = contactId;
                this.ContactType = contactType;
            }
        }
        /// <summary>
        /// Pair type stored by DynamicContactList; the parameterless constructor is for
        /// XmlSerializer.
        /// </summary>
        [Serializable()]
        public class DynamicContact_NVP
        {
            public int Key;
            public DynamicContact Value;
            public DynamicContact_NVP() { }
            public DynamicContact_NVP(int key, DynamicContact value)
            {
                this.Key = key;
                this.Value = value;
            }
        }
        #endregion

        #region "CustomerContact_Weltanix_List"
        /// <summary>
        /// Same keyed-list pattern as DynamicContactList, here for CustomerContact_Weltanix values,
        /// with no change event.
        /// </summary>
        [Serializable()]
        public class CustomerContact_Weltanix_List : List<CustomerContact_Weltanix_NVP>
        {
            public List<int> Keys = new List<int>();
            public CustomerContact_Weltanix_List()
            {
                this.Keys = new List<int>();
            }
            /// <summary>
            /// Answers from Keys alone, not from the stored pairs.
            /// </summary>
            public new bool ContainsKey(int key)
            {
                return this.Keys.Contains(key);
            }
            /// <summary>
            /// Matches by reference, not by ContactId.
            /// </summary>
            public bool ContainsValue(CustomerContact_Weltanix value)
            {
                foreach (CustomerContact_Weltanix_NVP item in this)
                {
                    if ((Object)item.Value == (Object)value) return true;
                }
                return false;
            }
            public CustomerContact_Weltanix GetValue(int key)
            {

                foreach (CustomerContact_Weltanix_NVP item in this)
                {
                    if (item.Key == key) return item.Value;
                }
                return null;
            }
            public void SetValue(int key, CustomerContact_Weltanix value)
            {
                foreach (CustomerContact_Weltanix_NVP item in this)
                {
                    if (item.Key == key)
                    {
                        item.Key = key;
                        item.Value = value;
                    }
                }
            }
            /// <summary>
            /// As in DynamicContactList, the key is dropped from Keys whether or not a pair
            /// matched.
            /// </summary>
            public void Remove(int key)
            {
                CustomerContact_Weltanix_NVP _foundItem = null;
                foreach (CustomerContact_Weltanix_NVP item in this)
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
                }
                this.Keys.Remove(key);
            }
            /// <summary>
            /// Adds the pair and its key together; a key already present is ignored.
            /// </summary>
            public void Add(int key, CustomerContact_Weltanix value)
            {
                if (this.Keys.Contains(key) == false)
                {
                    base.Add(new CustomerContact_Weltanix_NVP(key, value));
                    this.Keys.Add(key);
                }
            }
        }
        /// <summary>
        /// Entry for the CustomerContacts list; the two-argument constructor sets ContactId and
        /// GetWeltanixHomeVersion and leaves CanDownload false.
        /// </summary>
        [Serializable()]
        public class CustomerContact_Weltanix
        {
            public int ContactId;
            public int GetWeltanixHomeVersion;
            public bool CanDownload;
            public CustomerContact_Weltanix() { }
            public CustomerContact_Weltanix(int contactId, int getWeltanixHomeVersion)
            {
                this.ContactId = contactId;
                this.GetWeltanixHomeVersion = getWeltanixHomeVersion;
            }
        }
        [Serializable()]
        public class CustomerContact_Weltanix_NVP
        {
            public int Key;
            public CustomerContact_Weltanix Value;
            public CustomerContact_Weltanix_NVP() { }
            public CustomerContact_Weltanix_NVP(int key, CustomerContact_Weltanix value)
            {
                this.Key = key;
                this.Value = value;
            }
        }
        #endregion

        #region "ChangedContact_List""
        /// <summary>
        /// Same keyed-list pattern again, holding User values for the ChangedContacts property.
        /// </summary>
        [Serializable()]
        public class ChangedContact_List : List<ChangedContact_KVP>
        {
            public List<int> Keys = new List<int>();
            public ChangedContact_List()
            {
                this.Keys = new List<int>();
            }
            public new bool ContainsKey(int key)
            {
                return this.Keys.Contains(key);
            }
            /// <summary>
            /// Matches by reference, as in the other lists.
            /// </summary>
            public bool ContainsValue(User value)
            {
                foreach (ChangedContact_KVP item in this)
                {
                    if ((Object)item.Value == (Object)value) return true;
                }
                return false;
            }
            public User GetValue(int key)
            {

                foreach (ChangedContact_KVP item in this)
                {
                    if (item.Key == key) return item.Value;
                }
                return null;
            }
            /// <summary>
            /// Changes the value for every pair with this key; an unknown key adds nothing.
            /// </summary>
            public void SetValue(int key, User value)
            {
                foreach (ChangedContact_KVP item in this)
                {
                    if (item.Key == key)
                    {
                        item.Key = key;
                        item.Value = value;
                    }
                }
            }
            public void Remove(int key)
            {
                ChangedContact_KVP _foundItem = null;
                foreach (ChangedContact_KVP item in this)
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
                }
                this.Keys.Remove(key);
            }
            /// <summary>
            /// Ignores a key already present, keeping the first User.
            /// </summary>
            public void Add(int key, User value)
            {
                if (this.Keys.Contains(key) == false)
                {
                    base.Add(new ChangedContact_KVP(key, value));
                    this.Keys.Add(key);
                }
            }
        }
        [Serializable()]
        public class ChangedContact_KVP
        {
            public int Key;
            public User Value;
            public ChangedContact_KVP() { }
            public ChangedContact_KVP(int key, User value)
            {
                this.Key = key;
                this.Value = value;
            }
        }
        #endregion

        #region "internal vars"
        /// <summary>
        /// Insert is a public property, so this value is written to and read from the XML like the
        /// data fields.
        /// </summary>
        private bool _insert = false;
        #endregion

        #region "variables"
        /// <summary>
        /// XmlCustomerDelivery.
        /// </summary>
        private int _kdnr_dh = 0;
        /// <summary>
        /// XmlSerializer writes public members, so the element names actually used come from the
        /// DynamicContacts property.
        /// </summary>
        [XmlArray("DynamicContacts"), XmlArrayItem("DynamicContact")]
        private DynamicContactList _dynamicContacts = new DynamicContactList();
        private string _iln;
        private int _contactHome = 0;
        private int _contactInstall = 0;
        private int _contactAdmin = 0;
        private int _contactGeneral = 0;
        private int _contactBill = 0;
        private int _customerBill = 0;
        private bool _billToSpecifiedDate = false;
        private int _getWeltanix = 0;
        
        /// <summary>
        /// Licence start and end and the specified bill date default to 1 January 1700, whereas
        /// Date_Contract and Date_Service default to 1 January of year 1, which equals
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _licStart = new DateTime(1700, 1, 1);
        private DateTime _licEnd = new DateTime(1700, 1, 1);
        /// <summary>
        /// A new record has the CD_Rechnung customer type until set otherwise.
        /// </summary>
        private CustomerDeliveryType _customerType = CustomerDeliveryType.CD_Rechnung;
        private DateTime _specifiedBillDate = new DateTime(1700, 1, 1);

        [XmlArrayItem("AssociationId"), XmlArray("Associations")]
        private List<int> _associations = new List<int>();
        private int _cdCount = 0;

        [XmlArrayItem("Manufacturer_Adm"), XmlArray("Manufacturer_Adm_List")]
        private List<int> _admManufacturer = new List<int>();
        private bool _isAdm = false;
        
        private string _ustId;

        [XmlArray("CustomerContacts"), XmlArrayItem("CustomerContact")]
        private CustomerContact_Weltanix_List _customerContacts = new CustomerContact_Weltanix_List();

        /// <summary>
        /// State starts at 1, not 0.
        /// </summary>
        private int _state = 1;

        private DateTime _date_contract = new DateTime(1, 1, 1);
        [XmlArray("CustomerFiles"), XmlArrayItem("CustomerFile")]

        private CustomerFiles.CustomerFile_List _customerFiles = new CustomerFiles.CustomerFile_List();

        private DateTime _date_service = new DateTime(1, 1, 1);
        /// <summary>
        /// Both start at 0, and their setters fold any input to 0 or 1, so these fields hold only
        /// those two values.
        /// </summary>
        private int _noPayment = 0, _fpupdater = 0;
        /// <summary>
        /// Licence phase and pay interval start at 1, pay type at 0.
        /// </summary>
        private int _licensePhase = 1, _licensePayIntervall = 1, _payType = 0;
        private double _payMoney = 0;
        
        [XmlArray("ChangedContacts"), XmlArrayItem("ChangedContact")]
        private ChangedContact_List _changedContacts = new ChangedContact_List();

        private bool _pm2009 = false;

        #endregion

        #region "ctors"
        /// <summary>
        /// Parameterless constructor for XmlSerializer; every field keeps the default given above.
        /// </summary>
        public CustomerDelivery() { }
        #endregion

        #region "properties"
        public bool BillToSpecifiedDate
        {
            get { return _billToSpecifiedDate; }
            set { _billToSpecifiedDate = value; }
        }
        public int CdCount
        {
            get { return _cdCount; }
            set { _cdCount = value; }
        }
        public int ContactAdmin
        {
            get { return _contactAdmin; }
            set { _contactAdmin = value; }
        }
        public int ContactBill
        {
            get { return _contactBill; }
            set { _contactBill = value; }
        }
        public int ContactGeneral
        {
            get { return _contactGeneral; }
            set { _contactGeneral = value; }
        }
        public int ContactHome
        {
            get { return _contactHome; }
            set { _contactHome = value; }
        }
        public int ContactInstall
        {
            get { return _contactInstall; }
            set { _contactInstall = value; }
        }
        public int CustomerBill
        {
            get { return _customerBill; }
            set { _customerBill = value; }
        }
        public CustomerDeliveryType CustomerType
        {
            get { return _customerType; }
            set { _customerType = value; }
        }
        public int GetWeltanix
        {
            get { return _getWeltanix; }
            set { _getWeltanix = value; }
        }
        public bool IsAdm
        {
            get { return _isAdm; }
            set { _isAdm = value; }
        }
        public DateTime LicEnd
        {
            get { return _licEnd; }
            set { _licEnd = value; }
        }

        public DateTime LicStart
        {
            get { return _licStart; }
            set { _licStart = value; }
        }
        public string Iln
        {
            get { return _iln; }
            set { _iln = value; }
        }
        public int Kdnr_dh
        {
            get { return _kdnr_dh; }
            set { _kdnr_dh = value; }
        }
        public DateTime SpecifiedBillDate
        {
            get { return _specifiedBillDate; }
            set { _specifiedBillDate = value; }
        }
        public bool Insert
        {
            get { return _insert; }
            set { _insert = value; }
        }
        public string UstId
        {
            get { return _ustId; }
            set { _ustId = value; }
        }
        public int State
        {
            get { return _state; }
            set { _state = value; }
        }
        public int NoPayment
        {
            get
            {
                return _noPayment;
            }
            // Folds any int into a 0/1 flag: 0 or -4 store 0, 1 or 12 store 1.
            set
            {
                if (value <= 0)
                {
                    _noPayment = 0;
                }
                else
                {
                    _noPayment = 1;
                }
            }
        }
        public int FPUpdater
        {
            get
            {
                return _fpupdater;
            }
            // Same folding as NoPayment: values up to 0 store 0, anything above stores 1.
            set
            {
                if (value <= 0)
                {
                    _fpupdater = 0;
                }
                else
                {
                    _fpupdater = 1;
                }
            }
        }
        /// <summary>
        /// A bool view of the field behind FPUpdater; true stores 1, false stores 0, and reading
        /// yields true for any positive stored value.
        /// </summary>
        public bool FPUpdater_Boolean
        {
            get
            {

                if (_fpupdater > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    _fpupdater = 1;
                }
                else
                {
                    _fpupdater = 0;
                }
            }
        }

        /// <summary>
        /// Bool view of the field behind NoPayment, so the two properties always agree; as both are
        /// public, XmlSerializer writes both.
        /// </summary>
        public bool NoPayment_Boolean
        {
            get
            {

                if (_noPayment > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    _noPayment = 1;
                }
                else
                {
                    _noPayment = 0;
                }
            }
        }

        public int LicensePhase
        {
            get { return _licensePhase; }
            set { _licensePhase = value; }
        }
        public int LicensePayIntervall
        {
            get { return _licensePayIntervall; }
            set { _licensePayIntervall = value; }
        }

        public int PayType
        {
            get
            {
                return _payType;
            }
            set
            {
                _payType = value;
            }
        }

        public double PayMoney
        {
            get { return _payMoney; }
            set
            {
                _payMoney = value;
            }
        }

        public DateTime Date_Contract
        {
            get { return _date_contract; }
            set { _date_contract = value; }
        }

        public DateTime Date_Service
        {
            get { return _date_service; }
            set { _date_service = value; }
        }

        /// <summary>
        /// Written as a Manufacturer_Adm_List element with one Manufacturer_Adm entry per int.
        /// </summary>
        [XmlArrayItem("Manufacturer_Adm"), XmlArray("Manufacturer_Adm_List")]
        public List<int> AdmManufacturer
        {
            get { return _admManufacturer; }
            set { _admManufacturer = value; }
        }

        /// <summary>
        /// Written as an Associations element with one AssociationId entry per int.
        /// </summary>
        [XmlArrayItem("AssociationId"), XmlArray("Associations")]
        public List<int> Associations
        {
            get { return _associations; }
            set { _associations = value; }
        }

        /// <summary>
        /// The setter replaces the list object itself; assigning null leaves the property null
        /// rather than an empty list.
        /// </summary>
        [XmlArray("CustomerFiles"), XmlArrayItem("CustomerFile")]
        public CustomerFiles.CustomerFile_List CustomerFiles
        {
            get { return _customerFiles; }
            set { _customerFiles = value; }
        }

        [XmlArrayItem("CustomerContact"), XmlArray("CustomerContacts")]
        public CustomerContact_Weltanix_List CustomerContacts
        {
            get { return _customerContacts; }
            set { _customerContacts = value; }
        }
        [XmlArray("DynamicContacts"), XmlArrayItem("DynamicContact")]
        public DynamicContactList DynamicContacts
        {
            get { return _dynamicContacts; }
            set { _dynamicContacts = value; }
        }
        [XmlArrayItem("ChangedContact"), XmlArray("ChangedContacts")]
        public ChangedContact_List ChangedContacts
        {
            get { return _changedContacts; }
            set { _changedContacts = value; }
        }

        /// <summary>
        /// Here the bool is the stored form and PM2009 below is the int view of it.
        /// </summary>
        public bool PM2009_Boolean
        {
            get
            {
                return _pm2009;
            }
            set
            {
                _pm2009 = value;
            }
        }

        /// <summary>
        /// Reads back 1 for true and 0 for false.
        /// </summary>
        public int PM2009
        {
            get
            {
                if (_pm2009 == true)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            // Any positive value sets the flag: 3 gives true, which later reads back as 1; 0 or a
            // negative value gives false.
            set
            {
                if (value > 0)
                {
                    _pm2009 = true;
                }
                else
                {
                    _pm2009 = false;
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Pairs an integer key with a CustomerDelivery for CustomerDelivery_List; the parameterless
    /// constructor is for XmlSerializer.
    /// </summary>
    [Serializable()]
    public sealed class CustomerDelivery_KVP
    {
        public int Key = 0;
        public CustomerDelivery Value;
        public CustomerDelivery_KVP() { }
        public CustomerDelivery_KVP(int key, CustomerDelivery value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
    /// <summary>
    /// Keyed list of CustomerDelivery records in the same pattern as the nested lists: parallel
    /// Keys, duplicate keys ignored, no change event.
    /// </summary>
    [Serializable()]
    public sealed class CustomerDelivery_List : List<CustomerDelivery_KVP>
    {
        public List<int> Keys = new List<int>();
        public CustomerDelivery_List()
        {
            this.Keys = new List<int>();
        }
        public new bool ContainsKey(int key)
        {
            return this.Keys.Contains(key);
        }
        /// <summary>
        /// Reference comparison only; an equal but separate record is not found.
        /// </summary>
        public bool ContainsValue(CustomerDelivery value)
        {
            foreach (CustomerDelivery_KVP item in this)
            {
                if ((Object)item.Value == (Object)value) return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the first pair's value for the key, or null when none matches.
        /// </summary>
        public CustomerDelivery GetValue(int key)
        {
            foreach (CustomerDelivery_KVP item in this)
            {
                if (item.Key == key) return item.Value;
            }
            return null;
        }
        /// <summary>
        /// Updates every pair carrying the key and leaves Keys alone; an unknown key adds no pair.
        /// </summary>
        public void SetValue(int key, CustomerDelivery value)
        {
            foreach (CustomerDelivery_KVP item in this)
            {
                if (item.Key == key)
                {
                    item.Key = key;
                    item.Value = value;
                }
            }
        }
        /// <summary>
        /// Drops the first pair with the key, then the key from Keys whether or not a pair existed.
        /// </summary>
        public void Remove(int key)
        {
            CustomerDelivery_KVP _foundItem = null;
            foreach (CustomerDelivery_KVP item in this)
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
            }
            this.Keys.Remove(key);
        }

        /// <summary>
        /// Adds the pair and its key together, so Keys and the pairs stay in step for entries made
        /// this way; a repeated key is skipped.
        /// </summary>
        public void Add(int key, CustomerDelivery value)
        {
            if (this.Keys.Contains(key) == false)
            {
                base.Add(new CustomerDelivery_KVP(key, value));
                this.Keys.Add(key);
            }
        }
    }
}
