using System;
using System.Xml;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1
{
    /// <summary>
    /// XML1: the order head the factory-network server sends first. Only the state and the
    /// addresses are typed (their enums are in XML1Types.cs); the schema is not in the sources, so
    /// every other element and attribute is kept as it came.
    /// </summary>
    [Serializable]
    [XmlRoot("ORDER", Namespace = "", IsNullable = false)]
    public class ORDER
    {
        [XmlElement("ADDRESS")]
        public ADDRESS[] ADDRESS;

        [XmlAnyElement]
        public XmlElement[] Any;

        [XmlAttribute]
        public ORDERORDER_STATE ORDER_STATE;

        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr;
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ADDRESS
    {
        [XmlAnyElement]
        public XmlElement[] Any;

        [XmlAttribute]
        public ADDRESSType type;

        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr;
    }
}
