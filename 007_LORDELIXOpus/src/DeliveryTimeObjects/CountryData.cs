/*
 * Holds one country-specific delivery time row (id, guid, country name, manufacturer, delivery
 * time and its type). It also carries the edit state that DeliveryTimeList uses to find new,
 * changed and deleted rows. Every data setter marks ChangedAfterInit while the constructors leave
 * it false, so only edits made after loading count as changes. Setting ToDelete raises
 * visibilityChange, which the list uses to hide the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Data;

namespace LORDELIX.Opus.DeliveryTimeObjects
{
    [Serializable]
    public class CountryData: IDeliveryTimeData
    {
        #region Attributes
        private int _id; 
        private int _guid;
        private string _land;
        private int _manufacturer_id;
        private int _deliverytime;
        private int _type_deliveryTime;
        private bool _changedAfterInitialization;
        /// <summary>
        /// True for rows created as new; only the isNew constructor or the IsNew setter sets it,
        /// and ToDelete=true clears it.
        /// </summary>
        private bool _isNew;
        private bool _toDelete;

        /// <summary>
        /// Raised by every ToDelete assignment, true or false; DeliveryTimeList subscribes to drop
        /// the row from its visible list.
        /// </summary>
        public event EventHandler visibilityChange;
        #endregion


        #region Constructor
        public CountryData()
        { }

        public CountryData(int id, int guid, string land, int manufacturer_id, int deliverytime, int type_deliverytime)
        {
            this._id = id;
            this._guid = guid;
            this._land = land;
            this._manufacturer_id = manufacturer_id;
            this._deliverytime = deliverytime;
            this._type_deliveryTime = type_deliverytime;
            this._changedAfterInitialization = false;
            this._isNew = false;
        }

        public CountryData(int id, int guid, string land, int manufacturer_id, int deliverytime, int type_deliverytime, bool isNew): 
            this(id, guid, land, manufacturer_id, deliverytime, type_deliverytime)
        {
            this._isNew = isNew;
        }


        /// <summary>
        /// Reads columns id, guid, manufacturer_id, deliverytime, type and land. Any numeric value
        /// that does not parse as an int, such as a DBNull, becomes 0. A column name the table
        /// lacks makes the indexer throw. The state flags keep their default false.
        /// </summary>
        public CountryData(DataRow row)
        {
            if (!int.TryParse(row["id"].ToString(), out _id))
                _id = 0;

            if (!int.TryParse(row["guid"].ToString(), out _guid))
                _guid = 0;

            if (!int.TryParse(row["manufacturer_id"].ToString(), out _manufacturer_id))
                _manufacturer_id = 0;

            if (!int.TryParse(row["deliverytime"].ToString(), out _deliverytime))
                _deliverytime = 0;

            if (!int.TryParse(row["type"].ToString(), out _type_deliveryTime))
                _type_deliveryTime = 0;

            _land = row["land"].ToString();
        }

        #endregion


        #region properties

        [Browsable(false)]
        public int ID
        {
            get { return this._id; }
            set 
            { this._id = value;
                _changedAfterInitialization = true;
            }
        }

        [Browsable(false)]
        public int Guid
        {
            get { return this._guid; }
            set
            {
                this._guid = value;  
                _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public string Land
        {
            get { return this._land; }
            set {this._land = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(false)]
        public int Manufacturer_Id
        {
            get { return this._manufacturer_id; }
            set
            { this._manufacturer_id = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public int DeliveryTime 
        {
            get { return this._deliverytime; }
            set 
            { this._deliverytime = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public int Type_DeliveryTime
        {
            get { return this._type_deliveryTime; }
            set { this._type_deliveryTime = value;
            _changedAfterInitialization = true;
            }
        }

        /// <summary>
        /// Read by DeliveryTimeList.GetChangedItems; set by each data setter and cleared when
        /// ToDelete becomes true.
        /// </summary>
        [Browsable(false)]
        public bool ChangedAfterInit
        {
            get { return _changedAfterInitialization; }
            set { _changedAfterInitialization = value; }
        }

        [Browsable(false)]
        public bool IsNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }


        /// <summary>
        /// Builds a new struct from the current guid and land on each read, so changing the
        /// returned copy does not touch this row.
        /// </summary>
        [Browsable(false)]
        public SimpleDataFormats.KeyValuePair<int, string> GuidAndLand
        {
            get
            {
                return new SimpleDataFormats.KeyValuePair<int, string>(_guid, _land) { Key = _guid, Value = _land };
            }
        }

        /// <summary>
        /// Marking for deletion clears IsNew and ChangedAfterInit, so the row drops out of both
        /// GetNewItems and GetChangedItems; setting it back to false restores neither flag.
        /// </summary>
        [Browsable(false)]
        public bool ToDelete
        {
            get { return _toDelete; }
            set
            {
                _toDelete = value;
                if (_toDelete)
                {
                    _isNew = false;
                    _changedAfterInitialization = false;
                }
                if (visibilityChange != null)
                {
                    EventArgs args = new EventArgs();
                    visibilityChange(this, args);
                }
            }
        }
        #endregion

    }
}
