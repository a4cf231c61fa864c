namespace TalvoNix.SAPWebServices
{
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using TalvoNix.WebServices;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PIAsyncProxy : System.ServiceModel.ClientBase<ITalvoNix_Async_Out>, ITalvoNix_Async_Out {
        
        public PIAsyncProxy() {
        }
        
        public PIAsyncProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PIAsyncProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PIAsyncProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PIAsyncProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITalvoNix_Async_Out.ProjectWBS_Out(ProjectWBS_Out request) {
            base.Channel.ProjectWBS_Out(request);
        }
        
        public void ProjectWBS_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata) {
            ProjectWBS_Out inValue = new ProjectWBS_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            ((ITalvoNix_Async_Out)(this)).ProjectWBS_Out(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITalvoNix_Async_Out.BeginProjectWBS_Out(ProjectWBS_Out request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginProjectWBS_Out(request, callback, asyncState);
        }
        
        public System.IAsyncResult BeginProjectWBS_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata, System.AsyncCallback callback, object asyncState) {
            ProjectWBS_Out inValue = new ProjectWBS_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            return ((ITalvoNix_Async_Out)(this)).BeginProjectWBS_Out(inValue, callback, asyncState);
        }
        
        public void EndProjectWBS_Out(System.IAsyncResult result) {
            base.Channel.EndProjectWBS_Out(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITalvoNix_Async_Out.ForecastValue_Out(ForecastValue_Out request) {
            base.Channel.ForecastValue_Out(request);
        }
        
        public void ForecastValue_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata) {
            ForecastValue_Out inValue = new ForecastValue_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            ((ITalvoNix_Async_Out)(this)).ForecastValue_Out(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITalvoNix_Async_Out.BeginForecastValue_Out(ForecastValue_Out request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginForecastValue_Out(request, callback, asyncState);
        }
        
        public System.IAsyncResult BeginForecastValue_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata, System.AsyncCallback callback, object asyncState) {
            ForecastValue_Out inValue = new ForecastValue_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            return ((ITalvoNix_Async_Out)(this)).BeginForecastValue_Out(inValue, callback, asyncState);
        }
        
        public void EndForecastValue_Out(System.IAsyncResult result) {
            base.Channel.EndForecastValue_Out(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITalvoNix_Async_Out.Invoice_Out(Invoice_Out request) {
            base.Channel.Invoice_Out(request);
        }
        
        public void Invoice_Out(JobData GetPayRequestsResult, NameValuePair[] transactionMetadata) {
            Invoice_Out inValue = new Invoice_Out();
            inValue.GetPayRequestsResult = GetPayRequestsResult;
            inValue.transactionMetadata = transactionMetadata;
            ((ITalvoNix_Async_Out)(this)).Invoice_Out(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITalvoNix_Async_Out.BeginInvoice_Out(Invoice_Out request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInvoice_Out(request, callback, asyncState);
        }
        
        public System.IAsyncResult BeginInvoice_Out(JobData GetPayRequestsResult, NameValuePair[] transactionMetadata, System.AsyncCallback callback, object asyncState) {
            Invoice_Out inValue = new Invoice_Out();
            inValue.GetPayRequestsResult = GetPayRequestsResult;
            inValue.transactionMetadata = transactionMetadata;
            return ((ITalvoNix_Async_Out)(this)).BeginInvoice_Out(inValue, callback, asyncState);
        }
        
        public void EndInvoice_Out(System.IAsyncResult result) {
            base.Channel.EndInvoice_Out(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITalvoNix_Async_Out.SalesOrder_Out(SalesOrder_Out request) {
            base.Channel.SalesOrder_Out(request);
        }
        
        public void SalesOrder_Out(JobData GetPayItemsResult, NameValuePair[] transactionMetadata) {
            SalesOrder_Out inValue = new SalesOrder_Out();
            inValue.GetPayItemsResult = GetPayItemsResult;
            inValue.transactionMetadata = transactionMetadata;
            ((ITalvoNix_Async_Out)(this)).SalesOrder_Out(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITalvoNix_Async_Out.BeginSalesOrder_Out(SalesOrder_Out request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSalesOrder_Out(request, callback, asyncState);
        }
        
        public System.IAsyncResult BeginSalesOrder_Out(JobData GetPayItemsResult, NameValuePair[] transactionMetadata, System.AsyncCallback callback, object asyncState) {
            SalesOrder_Out inValue = new SalesOrder_Out();
            inValue.GetPayItemsResult = GetPayItemsResult;
            inValue.transactionMetadata = transactionMetadata;
            return ((ITalvoNix_Async_Out)(this)).BeginSalesOrder_Out(inValue, callback, asyncState);
        }
        
        public void EndSalesOrder_Out(System.IAsyncResult result) {
            base.Channel.EndSalesOrder_Out(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITalvoNix_Async_Out.BudgetValue_Out(BudgetValue_Out request) {
            base.Channel.BudgetValue_Out(request);
        }
        
        public void BudgetValue_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata) {
            BudgetValue_Out inValue = new BudgetValue_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            ((ITalvoNix_Async_Out)(this)).BudgetValue_Out(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITalvoNix_Async_Out.BeginBudgetValue_Out(BudgetValue_Out request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBudgetValue_Out(request, callback, asyncState);
        }
        
        public System.IAsyncResult BeginBudgetValue_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata, System.AsyncCallback callback, object asyncState) {
            BudgetValue_Out inValue = new BudgetValue_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            return ((ITalvoNix_Async_Out)(this)).BeginBudgetValue_Out(inValue, callback, asyncState);
        }
        
        public void EndBudgetValue_Out(System.IAsyncResult result) {
            base.Channel.EndBudgetValue_Out(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITalvoNix_Async_Out.BudgetValueACU_Out(BudgetValueACU_Out request) {
            base.Channel.BudgetValueACU_Out(request);
        }
        
        public void BudgetValueACU_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata) {
            BudgetValueACU_Out inValue = new BudgetValueACU_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            ((ITalvoNix_Async_Out)(this)).BudgetValueACU_Out(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITalvoNix_Async_Out.BeginBudgetValueACU_Out(BudgetValueACU_Out request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBudgetValueACU_Out(request, callback, asyncState);
        }
        
        public System.IAsyncResult BeginBudgetValueACU_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata, System.AsyncCallback callback, object asyncState) {
            BudgetValueACU_Out inValue = new BudgetValueACU_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            return ((ITalvoNix_Async_Out)(this)).BeginBudgetValueACU_Out(inValue, callback, asyncState);
        }
        
        public void EndBudgetValueACU_Out(System.IAsyncResult result) {
            base.Channel.EndBudgetValueACU_Out(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITalvoNix_Async_Out.ProjectWBSACU_Out(ProjectWBSACU_Out request) {
            base.Channel.ProjectWBSACU_Out(request);
        }
        
        public void ProjectWBSACU_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata) {
            ProjectWBSACU_Out inValue = new ProjectWBSACU_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            ((ITalvoNix_Async_Out)(this)).ProjectWBSACU_Out(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITalvoNix_Async_Out.BeginProjectWBSACU_Out(ProjectWBSACU_Out request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginProjectWBSACU_Out(request, callback, asyncState);
        }
        
        public System.IAsyncResult BeginProjectWBSACU_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata, System.AsyncCallback callback, object asyncState) {
            ProjectWBSACU_Out inValue = new ProjectWBSACU_Out();
            inValue.GetObjectsByKeyResult = GetObjectsByKeyResult;
            inValue.transactionMetadata = transactionMetadata;
            return ((ITalvoNix_Async_Out)(this)).BeginProjectWBSACU_Out(inValue, callback, asyncState);
        }
        
        public void EndProjectWBSACU_Out(System.IAsyncResult result) {
            base.Channel.EndProjectWBSACU_Out(result);
        }
    }
}
