/*
 * Holds a program-level delivery time for one manufacturer: id, program name, manufacturer id,
 * delivery time and type. It also carries the IsNew, ChangedAfterInit and ToDelete flags that
 * DeliveryTimeList uses. Constructors set values without marking a change, and each setter
 * afterwards sets ChangedAfterInit. ToDelete raises visibilityChange so the list that holds the
 * row hides it.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Data;

namespace LORDELIX.Opus.DeliveryTimeObjects
{
    [Serializable]
    public class ProgramData : IDeliveryTimeData
    {
        #region Attributes
        private int _id;
        private string _program;
        private int _manufacturer_id;
        private int _deliverytime;
        private int _type_deliveryTime;
        /// <summary>
        /// False after construction; becomes true on the first data setter call and stays true
        /// until reset through ChangedAfterInit or ToDelete=true.
        /// </summary>
        private bool _changedAfterInitialization;
        private bool _isNew;
        private bool _toDelete;

        /// <summary>
        /// Fired on every ToDelete assignment, whatever the new value.
        /// </summary>
        public event EventHandler visibilityChange;

        #endregion


        #region Constructor
        public ProgramData()
        { }

        public ProgramData(int id, string program, int manufacturer_id, int deliverytime, int type_deliverytime)
        {
            this._id = id;
            this._program = program;
            this._manufacturer_id = manufacturer_id;
            this._deliverytime = deliverytime;
            this._type_deliveryTime = type_deliverytime;
            this._changedAfterInitialization = false;
            this._isNew = false;
        }

        /// <summary>
        /// Runs the five-argument constructor, which sets both flags to false, then applies isNew.
        /// </summary>
        public ProgramData(int id, string program, int manufacturer_id, int deliverytime, int type_deliverytime, bool isNew):
                   this(id, program, manufacturer_id, deliverytime, type_deliverytime)
        {
            this._isNew = isNew;
        }

        /// <summary>
        /// Reads id, manufacturer_id, deliverytime, type and program; any integer that fails to
        /// parse, such as a DBNull, ends as 0. IsNew and ChangedAfterInit keep their default false,
        /// so a loaded row is neither new nor changed.
        /// </summary>
        public ProgramData(DataRow row) 
        {
            if (!int.TryParse(row["id"].ToString(), out _id))
                _id = 0;

            if (!int.TryParse(row["manufacturer_id"].ToString(), out _manufacturer_id))
                _manufacturer_id = 0;

            if (!int.TryParse(row["deliverytime"].ToString(), out _deliverytime))
                _deliverytime = 0;

            if (!int.TryParse(row["type"].ToString(), out _type_deliveryTime))
                _type_deliveryTime = 0;

            _program = row["program"].ToString();
        }

        #endregion

        #region properties

        /// <summary>
        /// Browsable(false) keeps ID, Manufacturer_Id and the state flags out of property grids and
        /// generated grid columns.
        /// </summary>
        [Browsable(false)]
        public int ID
        {
            get { return this._id; }
            set { this._id = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(true)]
        public string Program
        {
            get { return this._program; }
            set { this._program = value;
            _changedAfterInitialization = true;
            }
        }

        [Browsable(false)]
        public int Manufacturer_Id
        {
            get { return this._manufacturer_id; }
            set
            {
                this._manufacturer_id = value;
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
            set { this._type_deliveryTime = value;
            _changedAfterInitialization = true;
            }
        }

        /// <summary>
        /// Unlike the data properties, setting this flag or IsNew does not itself mark the row
        /// changed.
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
                // True clears IsNew and ChangedAfterInit so the row leaves GetNewItems and
                // GetChangedItems; setting it back to false restores neither flag.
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
