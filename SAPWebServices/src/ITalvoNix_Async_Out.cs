namespace TalvoNix.SAPWebServices
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;

    using SyncProxy;

    /// <summary>
    /// The TalvoNix Async Out interface.
    /// </summary>
    [GeneratedCode("System.ServiceModel", "4.0.0.0"),
    ServiceContract(Namespace = "http://vendor.example/pi/TALVONIX/WebServices/13.1")]
    public interface ITalvoNix_Async_Out
    {
        /// <summary>
        /// Commit WBS Info
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        void ProjectWBS_Out(ProjectWBS_Out request);

        /// <summary>
        /// Commit WBS Info
        /// </summary>
        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        System.IAsyncResult BeginProjectWBS_Out(ProjectWBS_Out request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Commit WBS Info.
        /// </summary>
        void EndProjectWBS_Out(System.IAsyncResult result);

        /// <summary>
        /// Forecast Value
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        void ForecastValue_Out(ForecastValue_Out request);

        /// <summary>
        /// Forecast Value
        /// </summary>
        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        System.IAsyncResult BeginForecastValue_Out(ForecastValue_Out request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Forecast Value.
        /// </summary>
        void EndForecastValue_Out(System.IAsyncResult result);

        /// <summary>
        /// Commit Invoice Data
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        void Invoice_Out(Invoice_Out request);

        /// <summary>
        /// Commit Invoice Data
        /// </summary>
        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        System.IAsyncResult BeginInvoice_Out(Invoice_Out request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Commit Invoice Data.
        /// </summary>
        void EndInvoice_Out(System.IAsyncResult result);

        /// <summary>
        /// Commit Sales Order
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        void SalesOrder_Out(SalesOrder_Out request);

        /// <summary>
        /// Commit Sales Order
        /// </summary>
        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        System.IAsyncResult BeginSalesOrder_Out(SalesOrder_Out request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Commit Sales Order.
        /// </summary>
        void EndSalesOrder_Out(System.IAsyncResult result);

        /// <summary>
        /// Budget Value
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        void BudgetValue_Out(BudgetValue_Out request);

        /// <summary>
        /// Budget Value
        /// </summary>
        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        System.IAsyncResult BeginBudgetValue_Out(BudgetValue_Out request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Budget Value.
        /// </summary>
        void EndBudgetValue_Out(System.IAsyncResult result);

        /// <summary>
        /// Commit Budget Value ACU
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        void BudgetValueACU_Out(BudgetValueACU_Out request);

        /// <summary>
        /// Commit Budget Value ACU
        /// </summary>
        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        System.IAsyncResult BeginBudgetValueACU_Out(BudgetValueACU_Out request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Commit Budget Value ACU.
        /// </summary>
        void EndBudgetValueACU_Out(System.IAsyncResult result);

        /// <summary>
        /// Commit WBS Info ACU
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        void ProjectWBSACU_Out(ProjectWBSACU_Out request);

        /// <summary>
        /// Commit WBS Info ACU
        /// </summary>
        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://sap.com/xi/WebService/soap1.1")]
        System.IAsyncResult BeginProjectWBSACU_Out(ProjectWBSACU_Out request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Commit WBS Info ACU.
        /// </summary>
        void EndProjectWBSACU_Out(System.IAsyncResult result);
    }
}
