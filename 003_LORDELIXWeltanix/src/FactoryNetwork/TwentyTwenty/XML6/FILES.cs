using System;
using System.Xml;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML6
{
    /// <summary>
    /// XML6: a file list. The schema is not in the sources, so its elements and attributes are
    /// kept as they came.
    /// </summary>
    [Serializable]
    [XmlRoot("FILES", Namespace = "", IsNullable = false)]
    public class FILES
    {
        [XmlAnyElement]
        public XmlElement[] Any;

        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr;
    }
}
