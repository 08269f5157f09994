using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML5
{

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    public enum REQUESTType
    {
        /// <remarks/>
        data,
    }
}
