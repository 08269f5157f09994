/*
 * Holds the state of one imported record as plain properties: Kdnr_DH and Kdnr_Manufacturer, a
 * type id and name, an Imported flag, an ImportErrors.ErrorCode with its message, and IsCustomer.
 */
using System;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class ImportData : BaseClass
    {
        private int _kdnr_dh;
        private int _kdnr_Manufacturer;
        private int _typeId;
        private bool _imported;
        private string _typeName;
        /// <summary>
        /// Starts as ErrorCode._None, the enum's zero value.
        /// </summary>
        private ImportErrors.ErrorCode _importError;
        private string _importErrorMessage;
        /// <summary>
        /// Nullable and null by default, so readers must handle three states: null, true and false.
        /// </summary>
        private bool? _isCustomer = null;

        public ImportData() { }

        public int Kdnr_DH { get { return _kdnr_dh; } set { _kdnr_dh = value; } }
        public int Kdnr_Manufacturer { get { return _kdnr_Manufacturer; } set { _kdnr_Manufacturer = value; } }
        public int TypeId { get { return _typeId; } set { _typeId = value; } }
        public bool Imported { get { return _imported; } set { _imported = value; } }
        public string TypeName { get { return _typeName; } set { _typeName = value; } }
        public ImportErrors.ErrorCode ErrorCode { get { return _importError; } set { _importError = value; } }
        public string ImportErrorMessage { get { return _importErrorMessage; } set { _importErrorMessage = value; } }
        public bool? IsCustomer { get { return _isCustomer; } set { _isCustomer = value; } }
    }
}
