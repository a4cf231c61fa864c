namespace TalvoNix.ActivationServices.com.talvonix.license
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2046.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TalvoNix License Fulfillment ServiceSoap", Namespace="http://www.vendor.example/webservices/")]
    public class TalvoNixLicenseFulfillmentService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback FulfillLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback FulfillLicenseExOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public TalvoNixLicenseFulfillmentService() {
            this.Url = "http://license.vendor.example/LicenseFulfillmentService.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }


        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event FulfillLicenseCompletedEventHandler FulfillLicenseCompleted;
        
        public event FulfillLicenseExCompletedEventHandler FulfillLicenseExCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/FulfillLicense", RequestNamespace="http://www.vendor.example/webservices/", ResponseNamespace="http://www.vendor.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FulfillLicense(string productKey, string userName, string machineID, bool isServer) {
            object[] results = this.Invoke("FulfillLicense", new object[] {
                        productKey,
                        userName,
                        machineID,
                        isServer});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginFulfillLicense(string productKey, string userName, string machineID, bool isServer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FulfillLicense", new object[] {
                        productKey,
                        userName,
                        machineID,
                        isServer}, callback, asyncState);
        }
        
        public string EndFulfillLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void FulfillLicenseAsync(string productKey, string userName, string machineID, bool isServer) {
            this.FulfillLicenseAsync(productKey, userName, machineID, isServer, null);
        }
        
        public void FulfillLicenseAsync(string productKey, string userName, string machineID, bool isServer, object userState) {
            if ((this.FulfillLicenseOperationCompleted == null)) {
                this.FulfillLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFulfillLicenseOperationCompleted);
            }
            this.InvokeAsync("FulfillLicense", new object[] {
                        productKey,
                        userName,
                        machineID,
                        isServer}, this.FulfillLicenseOperationCompleted, userState);
        }
        
        private void OnFulfillLicenseOperationCompleted(object arg) {
            if ((this.FulfillLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FulfillLicenseCompleted(this, new FulfillLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/FulfillLicenseEx", RequestNamespace="http://www.vendor.example/webservices/", ResponseNamespace="http://www.vendor.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string FulfillLicenseEx(string productKey, string userName, string machineID, bool isServer, object tag, string versionString) {
            object[] results = this.Invoke("FulfillLicenseEx", new object[] {
                        productKey,
                        userName,
                        machineID,
                        isServer,
                        tag,
                        versionString});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginFulfillLicenseEx(string productKey, string userName, string machineID, bool isServer, object tag, string versionString, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FulfillLicenseEx", new object[] {
                        productKey,
                        userName,
                        machineID,
                        isServer,
                        tag,
                        versionString}, callback, asyncState);
        }
        
        public string EndFulfillLicenseEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void FulfillLicenseExAsync(string productKey, string userName, string machineID, bool isServer, object tag, string versionString) {
            this.FulfillLicenseExAsync(productKey, userName, machineID, isServer, tag, versionString, null);
        }
        
        public void FulfillLicenseExAsync(string productKey, string userName, string machineID, bool isServer, object tag, string versionString, object userState) {
            if ((this.FulfillLicenseExOperationCompleted == null)) {
                this.FulfillLicenseExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFulfillLicenseExOperationCompleted);
            }
            this.InvokeAsync("FulfillLicenseEx", new object[] {
                        productKey,
                        userName,
                        machineID,
                        isServer,
                        tag,
                        versionString}, this.FulfillLicenseExOperationCompleted, userState);
        }
        
        private void OnFulfillLicenseExOperationCompleted(object arg) {
            if ((this.FulfillLicenseExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FulfillLicenseExCompleted(this, new FulfillLicenseExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
