using System;
using System.Xml;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3
{
    /// <summary>
    /// XML3: the order's positions. The schema is not in the sources, so its elements and
    /// attributes are kept as they came.
    /// </summary>
    [Serializable]
    [XmlRoot("ORDER", Namespace = "", IsNullable = false)]
    public class ORDER
    {
        [XmlAnyElement]
        public XmlElement[] Any;

        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr;
    }
}
