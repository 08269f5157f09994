/*
 * Holds the delivery time setting of one manufacturer, keyed by manufacturer id, with the same
 * edit-state flags and visibilityChange event as the other row types. ID is a read-only alias for
 * Manufacturer_Id. The DataRow constructor marks a row with neither a usable delivery time nor a
 * usable type as IsNew, so DeliveryTimeList.GetNewItems returns it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;

namespace LORDELIX.Opus.DeliveryTimeObjects
{
    [Serializable]
    public class ManufacturerData: IDeliveryTimeData
    {
        #region Attributes

        private string _manufacturerName;
        private int _manufacturer_id;
        private int _deliverytime;
        private int _type_deliveryTime;
        private bool _changedAfterInitialization;
        private bool _isNew;
        private bool _toDelete;

        /// <summary>
        /// Raised on each ToDelete assignment; DeliveryTimeList removes the sender from its visible
        /// list when it fires.
        /// </summary>
        public event EventHandler visibilityChange;
        #endregion


        #region Constructor
        public ManufacturerData()
        { }

        public ManufacturerData(string manufacturerName, string program, int manufacturer_id, int deliverytime, int type_deliverytime)
        {
            this._manufacturerName = manufacturerName;
            this._manufacturer_id = manufacturer_id;
            this._deliverytime = deliverytime;
            this._type_deliveryTime = type_deliverytime;
            this._changedAfterInitialization = false;
            this._isNew = false;
        }

        public ManufacturerData(string manufacturerName, string program, int manufacturer_id, int deliverytime, int type_deliverytime, bool isNew) :
                                this(manufacturerName, program, manufacturer_id, deliverytime, type_deliverytime)
        {
            this._isNew = isNew;
        }


        /// <summary>
        /// Reads columns manu, deliverytime, type and name, and integers that fail to parse become
        /// 0. count records how many of deliverytime and type failed, and IsNew is set only when
        /// both failed. Example: deliverytime 5 with type DBNull gives count 1 and IsNew false;
        /// both DBNull give count 2 and IsNew true.
        /// </summary>
        public ManufacturerData(DataRow row)
        {
            int count = 0;

            if (!int.TryParse(row["manu"].ToString(), out _manufacturer_id))
                _manufacturer_id = 0;

            if (!int.TryParse(row["deliverytime"].ToString(), out _deliverytime))
            { _deliverytime = 0; count++; }

            if (!int.TryParse(row["type"].ToString(), out _type_deliveryTime))
            { _type_deliveryTime = 0; count++; }

            if (count > 1)
                _isNew = true;

            _manufacturerName = row["name"].ToString();
        }

        #endregion


        #region properties
        /// <summary>
        /// Returns the same field as Manufacturer_Id, so GetDataObject with "ID" or with
        /// "Manufacturer_Id" finds the same row.
        /// </summary>
        public int ID
        {
            get { return _manufacturer_id; }
        }

        /// <summary>
        /// No property here carries a Browsable attribute, so bound grids and property grids show
        /// all of them, the flags included.
        /// </summary>
        public string ManufacturerName
        {
            get { return this._manufacturerName; }
            set
            {
                this._manufacturerName = value;
                _changedAfterInitialization = true;
            }
        }

        public int Manufacturer_Id
        {
            get { return this._manufacturer_id; }
            set
            {
                this._manufacturer_id = value;
                _changedAfterInitialization = true;
            }
        }

        public int DeliveryTime
        {
            get { return this._deliverytime; }
            set
            {
                this._deliverytime = value;
                _changedAfterInitialization = true;
            }
        }


        public int Type_DeliveryTime
        {
            get { return this._type_deliveryTime; }
            set
            {
                this._type_deliveryTime = value;
                _changedAfterInitialization = true;
            }
        }

        public bool ChangedAfterInit
        {
            get { return _changedAfterInitialization; }
            set { _changedAfterInitialization = value; }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        /// <summary>
        /// Builds a fresh struct from the id and name on each read, and it has no setter.
        /// </summary>
        public SimpleDataFormats.KeyValuePair<int, string> Manufacturer
        {
            get
            {
                SimpleDataFormats.KeyValuePair<int, string> da = new SimpleDataFormats.KeyValuePair<int, string>(_manufacturer_id, _manufacturerName);
                return da;
            }
        }

        public bool ToDelete
        {
            get { return _toDelete; }
            set
            {
                // True clears IsNew and ChangedAfterInit; every assignment, true or false, raises
                // visibilityChange, which the list treats as a request to hide the row.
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
