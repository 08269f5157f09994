using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ABORTCause {
        @user,
        system,
    }

}
