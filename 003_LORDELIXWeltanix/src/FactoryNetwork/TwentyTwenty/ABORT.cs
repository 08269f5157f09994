using System;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty
{
    /// <summary>
    /// Ends the exchange; the cause says whether the user or the system aborted.
    /// </summary>
    [Serializable]
    [XmlRoot("ABORT", Namespace = "", IsNullable = false)]
    public class ABORT
    {
        [XmlAttribute]
        public ABORTCause cause;
    }
}
