using System;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML5
{
    /// <summary>
    /// XML5: a request to the server; Send tells it from the other messages by its root.
    /// </summary>
    [Serializable]
    [XmlRoot("REQUEST", Namespace = "", IsNullable = false)]
    public class REQUEST
    {
        [XmlAttribute]
        public REQUESTType type;
    }
}
