namespace service.Opus {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="OpusGeminumSoap", Namespace="http://opus.example/opus/")]
    public class OpusGeminum : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public OpusGeminum() {
            this.Url = global::service.Properties.Settings.Default.service_Opus_OpusGeminum;
        }
    }
}
