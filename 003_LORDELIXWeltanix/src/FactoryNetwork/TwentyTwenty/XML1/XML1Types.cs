using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1
{

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    public enum ADDRESSType
    {
        /// <remarks/>
        company,

        /// <remarks/>
        customer,

        /// <remarks/>
        user,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum ORDERORDER_STATE
    {
        /// <remarks/>
        newOrder,

        /// <remarks/>
        changeOrder,

        /// <remarks/>
        displayOrder,
    }
}
