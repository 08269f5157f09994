/*
 * Carries the settings and payload of one import: the import type, a manufacturer id, a ClearData
 * flag, a Manufacturer_List and an ImportData_List. Both lists start empty, and their properties
 * are written by XML serialization as ManufacturerList/Manufacturer and ImportDataList/ImportData.
 */
using System;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.Import
{
    [System.Serializable()]
    public class Container : BaseClass
    {
        private bool _clearData;
        private int _manufacturerId;
        /// <summary>
        /// Without this initializer the field would hold 0, which is not a named member of
        /// ImportTypes.Type, whose values start at 1.
        /// </summary>
        private ImportTypes.Type _importType = ImportTypes.Type.Roles;

        [XmlArray("ManufacturerList")]
        [XmlArrayItem("Manufacturer")]
        private Manufacturer_List _manufacturer = new Manufacturer_List();


        [XmlArray("ImportDataList")]
        [XmlArrayItem("ImportData")]
        private ImportData_List _importData = new ImportData_List();

        public Container() { }

        public ImportTypes.Type ImportType { get { return _importType; } set { _importType = value; } }

        [XmlArray("ManufacturerList")]
        [XmlArrayItem("Manufacturer")]
        public Manufacturer_List Manufacturer { get { return _manufacturer; } set { _manufacturer = value; } }


        [XmlArray("ImportDataList")]
        [XmlArrayItem("ImportData")]
        public ImportData_List ImportData { get { return _importData; } set { _importData = value; } }
        public bool ClearData { get { return _clearData; } set { _clearData = value; } }
        public int ManufacturerID { get { return _manufacturerId; } set { _manufacturerId = value; } }
    }
}
