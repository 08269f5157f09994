/*
 * Holds a delivery time rule keyed by program, parameter and key for one manufacturer, along with
 * the new, changed and deleted flags that DeliveryTimeList reads. Values come from the field
 * constructors or from a DataRow, and after that every setter sets ChangedAfterInit. Assigning
 * ToDelete clears the other two flags when true and raises visibilityChange either way.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Data;

namespace LORDELIX.Opus.DeliveryTimeObjects
{
    [Serializable]
    public class ParameterData: IDeliveryTimeData
    {
        #region Attributes
        private int _id;
        private string _program;
        private int _manufacturer_id;
        private int _deliverytime;
        private int _type_deliveryTime;
        private string _parameter;
        private string _key;
        private bool _changedAfterInitialization;
        /// <summary>
        /// Set only through the isNew constructor or the IsNew setter; the DataRow constructor
        /// leaves it false.
        /// </summary>
        private bool _isNew;
        private bool _toDelete;

        /// <summary>
        /// DeliveryTimeList subscribes here and drops the row from its visible list whenever the
        /// event fires.
        /// </summary>
        public event EventHandler visibilityChange;

        #endregion


        #region Constructor
        public ParameterData()
        { }

        public ParameterData(int id, string program, int manufacturer, int deliverytime, int type_deliverytime, string parameter, string key)
        {
            this._id = id;
            this._program = program;
            this._manufacturer_id = manufacturer;
            this._deliverytime = deliverytime;
            this._type_deliveryTime = type_deliverytime;
            this._parameter = parameter;
            this._key = key;
            this._changedAfterInitialization = false;
            this._isNew = false;
        }

        /// <summary>
        /// Chains to the seven-argument constructor first, then applies isNew; ChangedAfterInit
        /// stays false.
        /// </summary>
        public ParameterData(int id, string program, int manufacturer, int deliverytime, int type_deliverytime, string parameter, string key, bool isNew):
                             this(id, program, manufacturer, deliverytime, type_deliverytime, parameter, key)
        {
            this._isNew = isNew;
        }

        /// <summary>
        /// Reads id, program, deliverytime, type, manufacturer (not manufacturer_id as in the other
        /// row types), Parameter and key. Integer columns that do not parse become 0, and string
        /// columns take the value's ToString as is. A column name the table lacks makes the indexer
        /// throw.
        /// </summary>
        public ParameterData(DataRow row)
        {
            if (!int.TryParse(row["id"].ToString(), out _id))
                _id = 0;

            _program = row["program"].ToString();

            if (!int.TryParse(row["deliverytime"].ToString(), out _deliverytime))
                _deliverytime = 0;

            if (!int.TryParse(row["type"].ToString(), out _type_deliveryTime))
                _type_deliveryTime = 0;

            if (!int.TryParse(row["manufacturer"].ToString(), out _manufacturer_id))
                _manufacturer_id = 0;

            _parameter = row["Parameter"].ToString();

            _key = row["key"].ToString();
        }


        #endregion

        #region properties

        [Browsable(false)]
        public int ID
        {
            get { return this._id; }
            set { this._id = value;
            _changedAfterInitialization = true;
            }
        }

        /// <summary>
        /// Like the other setters, Program, Parameter and Key set ChangedAfterInit, so an
        /// edit to them alone is picked up by GetChangedItems.
        /// </summary>
        [Browsable(true)]
        public string Program
        {
            get { return this._program; }
            set { this._program = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public string Parameter
        {
            get { return this._parameter; }
            set { this._parameter = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public string Key
        {
            get { return this._key; }
            set { this._key = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(false)]
        public int Manufacturer_Id
        {
            get { return this._manufacturer_id; }
            set { this._manufacturer_id = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public int DeliveryTime
        {
            get { return this._deliverytime; }
            set
            {
                this._deliverytime = value;
                _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public int Type_DeliveryTime
        {
            get { return this._type_deliveryTime; }
            set
            { this._type_deliveryTime = value;
            _changedAfterInitialization = true;
            }
        }

        /// <summary>
        /// Set by every data setter; GetChangedItems in DeliveryTimeList collects rows where this
        /// is true.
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

        [Browsable(false)]
        public bool ToDelete
        {
            get { return _toDelete; }
            set
            {
                // Example: a loaded row that was then edited has ChangedAfterInit true; setting
                // ToDelete true clears it, so the row is no longer returned as changed, and the
                // list hides it.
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
