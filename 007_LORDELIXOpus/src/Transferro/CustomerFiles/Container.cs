/*
 * Groups an AdditionalFile_List and a CustomerFile_List, both empty at construction. They are
 * exposed as settable properties that XML serialization writes as
 * AdditionalFileList/AdditionalFile and CustomerFileList/CustomerFile elements.
 */
using System;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.CustomerFiles
{
    [System.Serializable()]
    public class Container : BaseClass
    {
        [XmlArray("AdditionalFileList")]
        [XmlArrayItem("AdditionalFile")]
        private AdditionalFile_List _additionalFiles = new AdditionalFile_List();

        [XmlArray("CustomerFileList")]
        [XmlArrayItem("CustomerFile")]
        private CustomerFile_List _customerFiles = new CustomerFile_List();

        public Container() { }

        [XmlArray("AdditionalFileList")]
        [XmlArrayItem("AdditionalFile")]
        public AdditionalFile_List AdditionalFiles { get { return _additionalFiles; } set { _additionalFiles = value; } }

        [XmlArray("CustomerFileList")]
        [XmlArrayItem("CustomerFile")]
        public CustomerFile_List CustomerFiles { get { return _customerFiles; } set { _customerFiles = value; } }
    }
}
