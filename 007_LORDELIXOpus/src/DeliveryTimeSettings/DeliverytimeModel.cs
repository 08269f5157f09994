using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using LORDELIX.Opus.DeliveryTimeObjects;


namespace LORDELIX.Opus.DeliveryTimeSettings
{
    /// <summary>
    /// Model holding the delivery time data in memory.
    /// </summary>
    class DeliverytimeModel : IDisposable
    {

         /// <summary>
        /// Store the informations about the countries in
        ///  the memory as a DeliveryTimeList
        /// </summary>
        private DeliveryTimeList<CountryData> _listCountryData;
        /// <summary>
        /// Looks up a display text by its id and falls back to the id itself. With no texts loaded,
        /// or no entry for the id, GetText("week") returns "week".
        /// </summary>
        public string GetText(string id)
        {
            string text = id;
            if (LoadedTexts != null && LoadedTexts.Count > 0)
            {
                try
                {
                    // A missing key makes the Hashtable indexer return null, so ToString throws.
                    // The empty catch then keeps the id as the text.
                    text = _loadedTexts[id].ToString();
                    Console.WriteLine(text);
                }
                catch
                {
                    
                } 
                
            }
            return text;
        }
        /// <summary>
        /// Store the informations about the manufacturer in
        ///  the memory as a DeliveryTimeList
        /// </summary>
        private DeliveryTimeList<ManufacturerData> _listManufacturerData;

        /// <summary>
        /// Store the informations about the program in
        /// the memory as a DeliveryTimeList
        /// </summary>
        private DeliveryTimeList<ProgramData> _listProgramData;

        /// <summary>
        /// Store the information about the parameters in the memory
        /// as a DeliveryTimeList
        /// </summary>
        private DeliveryTimeList<ParameterData> _listParameterData;

        /// <summary>
        /// Store the types in the memory, the names
        /// are obtained from the loaded texts
        /// </summary>
        private Dictionary<int, string> _typeNames;

        /// <summary>
        /// Store the manufacturs as a Dictionary the id and
        ///  the name of the manufacturer is stored
        /// </summary>
        private Dictionary<int, string> _manufacturers;

        /// <summary>
        /// Localised texts keyed by text id. They are set through LoadedTexts so the type names are
        /// rebuilt with them.
        /// </summary>
        private Hashtable _loadedTexts; 

        public delegate void CountryChangeHandler(DeliveryTimeList<CountryData> countrys);
        public delegate void ProgramsChangeHandler(DeliveryTimeList<ProgramData> programs);
        public delegate void ManufacturerChangeHandler(DeliveryTimeList<ManufacturerData> manufacturers);
        public delegate void ParamsChangeHandler(DeliveryTimeList<ParameterData> parameters);
        public delegate void TypeChangeHandler(Dictionary<int,string> types);
       
        public delegate void AvailableManufacturersChangeHandler(Dictionary<int, string> manufacturers);
        /// <summary>
        /// Passes the manufacturer id together with its stored delivery time and unit key.
        /// </summary>
        public delegate void CurrentManufacturerChangeHandler(int currentManufacturer, int time, int type);
        /// <summary>
        /// The events are static, so subscriptions outlive the instance and survive Dispose.
        /// </summary>
        public static event CountryChangeHandler CountryChange;
        public static event ProgramsChangeHandler ProgramChange;
        public static event ManufacturerChangeHandler ManufacturerChange;
        public static event ParamsChangeHandler ParamsChange;
        public static event TypeChangeHandler TypeChange;
        public static event AvailableManufacturersChangeHandler AvailableManufacturersChange;
        public static event CurrentManufacturerChangeHandler CurrentManufacturerChange;

        private int _currentManufacturer;


        #region Methods

        /// <summary>
        /// Creates the model on first use. After Dispose has cleared the static field, the next
        /// call builds a fresh, empty instance.
        /// </summary>
        public static DeliverytimeModel Instanz()
        {
            if (_instanz == null)
            {
              _instanz = new DeliverytimeModel();
            }
            return _instanz;
        }

        /// <summary>
        /// Private Ctor => it't a Singleton
        /// </summary>
        private DeliverytimeModel()
        {
            GenerateTypeNamesDictionary(); 
            // No texts are loaded yet at this point, so the names are the raw ids until
            // LoadedTexts is set. TypeChange is not raised because the field is assigned directly.
            _typeNames = GenerateTypeNamesDictionary();
            _manufacturers = new Dictionary<int, string>();
        }

        /// <summary>
        /// The keys are the unit values stored in Type_DeliveryTime and used as the grid dropdown's
        /// ValueMember: 1 = day, 2 = week, 3 = month. Key 0 stands for no unit and has no display
        /// name.
        /// </summary>
        private Dictionary<int, string> GenerateTypeNamesDictionary()
        {
            string day = GetText("day");
            string week = GetText("week");
            string month = GetText("Month");
            
            Dictionary<int, string> tempDictionary = new Dictionary<int, string>()
            {
                 {0,""},
                 { 1, day}, 
                 { 2, week }, 
                 { 3, month }
                                   
             };
            return tempDictionary;
        }
        #endregion

        #region Properties

        public Hashtable LoadedTexts
        {
            get
            {
                return _loadedTexts;
            }
            set
            {
                _loadedTexts = value;
                // Goes through the TypeNames property so TypeChange fires with the translated
                // names. Setting null or an empty table falls back to the raw ids.
                TypeNames = GenerateTypeNamesDictionary(); 
            }
        }


        /// <summary>
        /// Get and set the informations about the countries
        /// in the memory in form of DeliveryTimeList
        /// </summary>
        public DeliveryTimeList<CountryData> ListCountryData
        {
            get { return _listCountryData; }
            set
            {
                _listCountryData = value;

                if (CountryChange != null)
                {
                    // Notify the observer about the change
                    CountryChange(_listCountryData);
                }
            }
        }

        /// <summary>
        /// Get and set the informations about the manufacturers
        /// in the memory in form of DeliveryTimeList
        /// </summary>
        public DeliveryTimeList<ManufacturerData> ListManufacturerData
        {
            get { return _listManufacturerData; }
            set
            {
                _listManufacturerData = value;

                // Observers are notified before the current manufacturer is updated below.
                if (ManufacturerChange != null)
                {
                    // Notify the observer about the change
                    ManufacturerChange(_listManufacturerData);
                }

                // The value must not be null: List is read after the handlers have already run. An
                // empty list keeps the previous current manufacturer.
                if (value.List.Count > 0)
                {
                    // Defaults to the first manufacturer. Only the field is set, so
                    // CurrentManufacturerChange is not raised here.
                    _currentManufacturer = _listManufacturerData.List[0].ID;
                }
            }
        }

        /// <summary>
        /// Get and set the inforamtions about the programs
        /// in the memory in form of DeliveryTimeList
        /// </summary>
        public DeliveryTimeList<ProgramData> ListProgramData
        {
            get { return _listProgramData; }
            set
            {
                _listProgramData = value;

                if (ProgramChange != null)
                {
                    // Notify the observer about the change
                    ProgramChange(_listProgramData);
                }
            }
        }

        /// <summary>
        /// Get and set the informations about the paramaters
        /// in the memory in form of DeliveryTimeList
        /// </summary>
        public DeliveryTimeList<ParameterData> ListParameterData
        {
            get { return _listParameterData; }
            set
            {
                _listParameterData = value;

                if (ParamsChange != null)
                {
                    // Notify the observer about the change
                    ParamsChange(_listParameterData);
                }
            }
        }

        /// <summary>
        /// Get and set the informations about the types
        /// which are stored in memory in form of Dictionary
        /// </summary>
        public Dictionary<int, string> TypeNames
        {
            get { return _typeNames; }
            set
            {
                _typeNames = value;

                if (TypeChange != null)
                {
                    // Notify the observer about the change
                    TypeChange(_typeNames);
                }
            }
        }

        /// <summary>
        /// Get and set the informations about the manufacturers
        /// which are stored in memory in form of Dictionary
        /// </summary>
        public Dictionary<int, string> Manufacturers
        {
            get { return _manufacturers; }
            set
            {
                _manufacturers = value;

                // An empty dictionary is stored but not announced to observers.
                if (_manufacturers.Count > 0 && AvailableManufacturersChange != null)
                {
                    // Notify the observer about the change
                    AvailableManufacturersChange(_manufacturers);
                }
            }
        }

        public int CurrentManufacturer
        {
            get { return _currentManufacturer; }
            set
            {
                _currentManufacturer = value;

                if (CurrentManufacturerChange != null)
                {

                    // The lookup runs only when there is a subscriber. ListManufacturerData must
                    // be set by then, and the result is dereferenced directly.
                    ManufacturerData manufacturer = _listManufacturerData.GetDataObject("Manufacturer_Id", _currentManufacturer);
                    CurrentManufacturerChange(_currentManufacturer, manufacturer.DeliveryTime,  manufacturer.Type_DeliveryTime);
                }
            }
        }
        #endregion

        private static DeliverytimeModel _instanz = null;

        

        // Dispose Pattern

        public void Dispose()
        {
            _listCountryData = null;
            _listManufacturerData = null;
            _listProgramData = null;
            _listParameterData = null;
            _typeNames = null;
            _manufacturers = null;


            // Clearing the static field makes Instanz create a new model on its next call.
            _instanz = null;
        }
    }
}
