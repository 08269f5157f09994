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
        
        private System.Threading.SendOrPostCallback ComponentDownloadOperationCompleted;
        private System.Threading.SendOrPostCallback DownloadWeltanixUpdaterFileOperationCompleted;
        private System.Threading.SendOrPostCallback BackUp_DownloadFileOperationCompleted;

        /// <remarks/>
        public event ComponentDownloadCompletedEventHandler ComponentDownloadCompleted;

        /// <remarks/>
        public event DownloadWeltanixUpdaterFileCompletedEventHandler DownloadWeltanixUpdaterFileCompleted;

        /// <remarks/>
        public event BackUp_DownloadFileCompletedEventHandler BackUp_DownloadFileCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/Request", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Request(string request) {
            object[] results = this.Invoke("Request", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/ServerInformation", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ServerInformation(string request) {
            object[] results = this.Invoke("ServerInformation", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/UploadFile", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UploadFile(string request, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            object[] results = this.Invoke("UploadFile", new object[] {
                        request, data});
            return ((int)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/ComponentDownload", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] ComponentDownload(string request) {
            object[] results = this.Invoke("ComponentDownload", new object[] {
                        request});
            return ((object[])(results[0]));
        }

        /// <remarks/>
        public void ComponentDownloadAsync(string request) {
            this.ComponentDownloadAsync(request, null);
        }

        /// <remarks/>
        public void ComponentDownloadAsync(string request, object userState) {
            if ((this.ComponentDownloadOperationCompleted == null)) {
                this.ComponentDownloadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnComponentDownloadOperationCompleted);
            }
            this.InvokeAsync("ComponentDownload", new object[] {
                        request}, this.ComponentDownloadOperationCompleted, userState);
        }

        private void OnComponentDownloadOperationCompleted(object arg) {
            if ((this.ComponentDownloadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ComponentDownloadCompleted(this, new ComponentDownloadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/CheckForUpdate", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckForUpdate(string request) {
            object[] results = this.Invoke("CheckForUpdate", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/DownloadWeltanixUpdaterFile", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadWeltanixUpdaterFile(string fileName) {
            object[] results = this.Invoke("DownloadWeltanixUpdaterFile", new object[] {
                        fileName});
            return ((byte[])(results[0]));
        }

        /// <remarks/>
        public void DownloadWeltanixUpdaterFileAsync(string fileName) {
            this.DownloadWeltanixUpdaterFileAsync(fileName, null);
        }

        /// <remarks/>
        public void DownloadWeltanixUpdaterFileAsync(string fileName, object userState) {
            if ((this.DownloadWeltanixUpdaterFileOperationCompleted == null)) {
                this.DownloadWeltanixUpdaterFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadWeltanixUpdaterFileOperationCompleted);
            }
            this.InvokeAsync("DownloadWeltanixUpdaterFile", new object[] {
                        fileName}, this.DownloadWeltanixUpdaterFileOperationCompleted, userState);
        }

        private void OnDownloadWeltanixUpdaterFileOperationCompleted(object arg) {
            if ((this.DownloadWeltanixUpdaterFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadWeltanixUpdaterFileCompleted(this, new DownloadWeltanixUpdaterFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/GetFilesFromDirectory", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetFilesFromDirectory(string path) {
            object[] results = this.Invoke("GetFilesFromDirectory", new object[] {
                        path});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/SendEMail", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SendEMail(string[] mail) {
            object[] results = this.Invoke("SendEMail", new object[] {
                        mail});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/SendEMail1", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SendEMail1(string[] mail) {
            object[] results = this.Invoke("SendEMail1", new object[] {
                        mail});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/CheckUpdate", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckUpdate(string request) {
            object[] results = this.Invoke("CheckUpdate", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/CreateVersion", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateVersion(string request) {
            object[] results = this.Invoke("CreateVersion", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/DeleteFile", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFile(string request) {
            object[] results = this.Invoke("DeleteFile", new object[] {
                        request});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/DownloadFile", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadFile(string request) {
            object[] results = this.Invoke("DownloadFile", new object[] {
                        request});
            return ((byte[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/SupportNotification_Generate", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SupportNotification_Generate(string request) {
            object[] results = this.Invoke("SupportNotification_Generate", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/BackUp_GetFiles", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string BackUp_GetFiles(string request) {
            object[] results = this.Invoke("BackUp_GetFiles", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/BackUp_DownloadFile", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] BackUp_DownloadFile(string fileName) {
            object[] results = this.Invoke("BackUp_DownloadFile", new object[] {
                        fileName});
            return ((byte[])(results[0]));
        }

        /// <remarks/>
        public void BackUp_DownloadFileAsync(string fileName) {
            this.BackUp_DownloadFileAsync(fileName, null);
        }

        /// <remarks/>
        public void BackUp_DownloadFileAsync(string fileName, object userState) {
            if ((this.BackUp_DownloadFileOperationCompleted == null)) {
                this.BackUp_DownloadFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBackUp_DownloadFileOperationCompleted);
            }
            this.InvokeAsync("BackUp_DownloadFile", new object[] {
                        fileName}, this.BackUp_DownloadFileOperationCompleted, userState);
        }

        private void OnBackUp_DownloadFileOperationCompleted(object arg) {
            if ((this.BackUp_DownloadFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BackUp_DownloadFileCompleted(this, new BackUp_DownloadFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/CheckWeltanixUpdaterUpdate", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckWeltanixUpdaterUpdate(string request) {
            object[] results = this.Invoke("CheckWeltanixUpdaterUpdate", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/SVNGetInfo", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SVNGetInfo(string request) {
            object[] results = this.Invoke("SVNGetInfo", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opus.example/opus/UncompressCustomerComponent", RequestNamespace="http://opus.example/opus/", ResponseNamespace="http://opus.example/opus/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UncompressCustomerComponent(string request) {
            object[] results = this.Invoke("UncompressCustomerComponent", new object[] {
                        request});
            return ((string)(results[0]));
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void ComponentDownloadCompletedEventHandler(object sender, ComponentDownloadCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ComponentDownloadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ComponentDownloadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public object[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void DownloadWeltanixUpdaterFileCompletedEventHandler(object sender, DownloadWeltanixUpdaterFileCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DownloadWeltanixUpdaterFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DownloadWeltanixUpdaterFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void BackUp_DownloadFileCompletedEventHandler(object sender, BackUp_DownloadFileCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BackUp_DownloadFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal BackUp_DownloadFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
}
