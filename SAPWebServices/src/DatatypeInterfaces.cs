/*
 * Declares the WCF service contracts for sending job data to SAP and for managing the per-job
 * interface queue, along with the ISAPLogger contract for transaction log entries.
 * ISAPIntegrationService inherits IQueueManager, so a client of the integration service also sees
 * the queue operations on the same contract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using  TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices 
{
    [ServiceContract(Namespace = "http://www.integration-vendor.example/webservices")]
    public interface ISAPIntegrationService : IQueueManager
    {
        [OperationContract]
        void SendPayItemsForSalesOrder(string jobCode, string salesOrderNumber, NameValuePair[] transactionMetadata);

        [OperationContract]
        void SendPayRequestDetailsForBillingDocument(string jobCode, string salesOrderNumber, NameValuePair[] transactionMetadata);

        [OperationContract]
        void SendCostItemsForWbs(string jobCode, bool trackingByAccount, Guid requestId,
            NameValuePair[] transactionMetadata);

        [OperationContract]
        void SendCostItemsForBudgetValues(string jobCode, bool trackingByAccount, Guid requestId,
            NameValuePair[] transactionMetadata);

        /// <summary>
        /// additionalOptions defaults to null, so C# callers may leave it out, whereas
        /// SendWbsBudgetAndForecast declares the same parameter with no default.
        /// </summary>
        [OperationContract]
        void SendTrackingItemsForForecast(string jobCode, bool trackingByAccount, Guid requestId,
           NameValuePair[] transactionMetadata, NameValuePair[] additionalOptions = null);

        [OperationContract]
        void SendWbsBudgetAndForecast(string jobCode, bool trackingByAccount, NameValuePair[] transactionMetadata,
            bool runBudget, bool runForecast, Guid requestId, NameValuePair[] additionalOptions);
     
        [OperationContract]
        Dictionary<string, string> DeleteWbsItems(string jobCode, string[] wbsItems, NameValuePair[] transactionMetadata);

        [OperationContract]
        bool GetActualsToInsertTrackingItemDetails(string jobCode, Guid requestId, NameValuePair[] transactionMetadata);

        /// <summary>
        /// This is a one-way operation, so the client gets no reply or fault back once the message
        /// is sent, and that is why the method must return void.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void InsertOrUpdateContacts(string jobCode, ContactData[] contacts, List<DataContractObject> referencedData,
            List<NameValuePair> transactionMetadata, NameValuePair[] options);

        [OperationContract(IsOneWay = true)]
        void InsertOrUpdateResources(string jobCode, ResourceData[] resources, List<DataContractObject> referencedData,
            List<NameValuePair> transactionMetadata, NameValuePair[] options);

        [OperationContract]
        void Ping(string jobCode);

        /// <summary>
        /// Takes the target method by name and its arguments as object, so no typed signature
        /// checks them at compile time.
        /// </summary>
        [OperationContract]
        object SendRequest(string methodName, object[] args);
    }

    [ServiceContract(Namespace = "http://www.integration-vendor.example/webservices")]
    public interface IQueueManager
    {
        [OperationContract]
        List<RequestQueueInfo> GetAllInterfaceQueues();

        [OperationContract]
        void TerminateQueue(string jobCode);

        [OperationContract]
        void BypassCurrentInterface(string jobCode, string logHandle, string bypassMessage);

        [OperationContract]
        bool IsWbsInterfacePending(string jobCode);
    }

    /// <summary>
    /// Implemented by InMemorySAPLogger. InsertInitializedLogEntry returns the transaction ID that
    /// the update and lookup methods take back to find the entry.
    /// </summary>
    public interface ISAPLogger
    {
         string InsertInitializedLogEntry(string jobCode, string interfaceName, string username);

        /// <summary>
        /// The null default for interfaceLogMessage applies only to calls made through this
        /// interface, because the in-memory implementation declares the parameter without one and
        /// C# takes defaults from the call's static type.
        /// </summary>
        void UpdateLogEntryAsError(string jobCode, string interfaceName, string username, string transactionID, List<string> messages,
                                  string interfaceLogMessage = null);

        void UpdateLogEntry(string jobCode, string interfaceName, string username, string transactionID, string status);

        void UpdateLogEntryWithMessage(string jobCode, string interfaceName, string username, string transactionID, string status,
                                      string message);

        /// <summary>
        /// In the in-memory implementation, "All" for interfaceName or status means no filter.
        /// </summary>
        List<SAPLogEntry> GetLogEntriesByDate(string jobCode, DateTime from, DateTime to, string interfaceName, string status);

        SAPLogEntry GetLogEntriesByTransactionID(string transactionID, string jobCode);


        List<SAPLogEntry> GetLogEntriesByTransactionIDs(string[] jobCodes, string[] transactionIDs);
    }
}
