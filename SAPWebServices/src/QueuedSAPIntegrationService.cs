/*
 * Wraps SAP integration calls so they run through a job-keyed queue instead of immediately. Each
 * queued method captures its arguments in a closure over the delegating service. It wraps that
 * closure in an IntegrationRequest labelled with an interface name and with the user name and log
 * handle read from the transaction metadata. The request is then handed to one static queue
 * manager under the job code. Deletes, pings, generic requests and contact or resource inserts
 * skip the queue and return the delegating service's result directly. Queue inspection and control
 * calls are forwarded to the shared manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    /// <summary>
    /// Proxy implementation. All requests to this service will be queued for execution.
    /// </summary>
    public class QueuedSAPIntegrationService : ISAPIntegrationService, IQueueManager
    {
        /// <remarks/>
        public const string RequestType = "SAPServerPluginRequest";

        /// <summary>
        /// Static and created once in the static constructor, so every instance of this service
        /// enqueues into, inspects and clears the same set of queues.
        /// </summary>
        private static RequestQueueManager mQueueManager;

        /// <summary>
        /// Each instance builds its own SAPIntegrationService, which performs the real work when a
        /// queued action is invoked.
        /// </summary>
        private ISAPIntegrationService mDelegatingService;
        private readonly ISAPLogger mLogger;
        
        /// <remarks/>
        static QueuedSAPIntegrationService()
        {
            mQueueManager = new RequestQueueManager();
        }

        /// <remarks/>
        public QueuedSAPIntegrationService()
        {
            mDelegatingService = new SAPIntegrationService();
            mLogger = SAPLogger.GetSAPLogger();
        }

        /// <summary>
        /// A null metadata array, or one lacking UserName or LogHandle, gives an empty string for
        /// that value, so a request can always be built.
        /// </summary>
        private IntegrationRequest CreateRequest(string interfaceName, 
            NameValuePair[] transactionMetadata, Action action)
        {
            return new IntegrationRequest(interfaceName,
                GetTransField(transactionMetadata, "UserName"),
                GetTransField(transactionMetadata, "LogHandle"),
                action);
        }


        #region ISAPIntegrationService Interface Methods Wrapped In Queuing

        /// <inheritdoc/>
        public void SendPayItemsForSalesOrder(string jobCode, string salesOrderNumber, NameValuePair[] transactionMetadata)
        {
            // The lambda only captures the arguments; the delegating call happens whenever the
            // queue manager invokes the action, not during this method.
            var action = new Action(() => mDelegatingService.SendPayItemsForSalesOrder(jobCode, salesOrderNumber, transactionMetadata));

            var request = CreateRequest("Sales Order", transactionMetadata, action);

            // Requests are keyed by job code, so work for one job lines up in that job's queue.
            mQueueManager.EnqueueRequest(jobCode, request);
        }

        /// <inheritdoc/>
        public void SendPayRequestDetailsForBillingDocument(string jobCode, string salesOrderNumber, NameValuePair[] transactionMetadata)
        {
            var action = new Action(() => mDelegatingService.SendPayRequestDetailsForBillingDocument(jobCode, salesOrderNumber, transactionMetadata));
            var request = CreateRequest("Billing Document", transactionMetadata, action);

            mQueueManager.EnqueueRequest(jobCode, request);
        }

        /// <inheritdoc/>
        public void SendCostItemsForWbs(string jobCode, bool trackingByAccount, Guid requestId, NameValuePair[] transactionMetadata)
        {
            var action = new Action(() => mDelegatingService.SendCostItemsForWbs(jobCode, trackingByAccount, requestId, transactionMetadata));

            var request = CreateRequest("WBS", transactionMetadata, action);

            mQueueManager.EnqueueRequest(jobCode, request);
        }

        /// <inheritdoc/>
        public void SendCostItemsForBudgetValues(string jobCode, bool trackingByAccount, Guid requestId, NameValuePair[] transactionMetadata)
        {
            var action = new Action(() => mDelegatingService.SendCostItemsForBudgetValues(jobCode, trackingByAccount, requestId, transactionMetadata));

            var request = CreateRequest("Budget", transactionMetadata, action);

            mQueueManager.EnqueueRequest(jobCode, request);
        }

        /// <inheritdoc/>
        public void SendTrackingItemsForForecast(string jobCode, bool trackingByAccount, Guid requestId, NameValuePair[] transactionMetadata, NameValuePair[] additionalOptions = null)
        {
            var action = new Action(() => mDelegatingService.SendTrackingItemsForForecast(jobCode, trackingByAccount, requestId, transactionMetadata, additionalOptions));

            var request = CreateRequest("Forecast", transactionMetadata, action);

            mQueueManager.EnqueueRequest(jobCode, request);
        }

        /// <summary>
        /// Wbs update needs to budget to run behind wbs. First run Wbs to account for new wbs items, then budget and then the forecast.
        /// </summary>
        /// <remarks>Used specifically by Forecast and Budget Replacement to Queue requests .</remarks>
        public void SendWbsBudgetAndForecast(string jobCode, bool trackingByAccount, NameValuePair[] transactionMetadata, 
            bool runBudget, bool runForecast, Guid requestId, NameValuePair[] additionalOptions)
        {
            // Tracking by account switches the interface label, e.g. trackingByAccount true gives
            // "WBS-ACUR".
            var wbsType = trackingByAccount
                            ? "WBS-ACUR"
                            : "WBS";

            #region Wbs portion of Wbs/Budget/Forecast Request

            var wbsAction = new Action(() => mDelegatingService.SendCostItemsForWbs(jobCode, trackingByAccount, requestId, transactionMetadata));

            var wbsRequest = CreateRequest(wbsType, transactionMetadata, wbsAction);
            // The first request opens the batch and the last one closes it, marking the requests
            // as one group for the queue manager.
            wbsRequest.OpenBatchedJob = true;

            #endregion

            #region Budget Portion of Wbs/Budget/Forecast Request

            IntegrationRequest budgetRequest = null;
            var userName = GetTransField(transactionMetadata, "UserName");

            if (runBudget)
            {
                // Budget gets its own freshly created log entry rather than sharing the caller's
                // log handle.
                var budgetLogHandle = mLogger.InsertInitializedLogEntry(jobCode, "Budget", userName);

                // The copy matters because the lambdas capture the array. Writing the new handle
                // into the original would also change the handle seen by the WBS request. First
                // throws if no entry is named exactly "LogHandle", so callers that run budget or
                // forecast must supply one.
                var budgetTransData = CloneTransactionMetaData(transactionMetadata);
                budgetTransData.First(entry => entry.Name == "LogHandle").Value = budgetLogHandle;

                var budgetAction = new Action(() => mDelegatingService.SendCostItemsForBudgetValues(jobCode, trackingByAccount, requestId, budgetTransData));

                // The variable is reused here to hold the budget interface label, "Budget-ACUR" or
                // "Budget".
                wbsType = trackingByAccount
                            ? "Budget-ACUR"
                            : "Budget";

                budgetRequest = CreateRequest(wbsType, budgetTransData, budgetAction);
            }

            #endregion

            #region Forecast Portion of Wbs/Budget/Forecast Request

            IntegrationRequest forecastRequest = null;

            if (runForecast)
            {
                // Same pattern as budget: a new log entry and a cloned metadata array, so the
                // forecast logs separately from the WBS and budget requests.
                var forecastLogHandle = mLogger.InsertInitializedLogEntry(jobCode, "Forecast", userName);

                var forecastTransData = CloneTransactionMetaData(transactionMetadata);
                forecastTransData.First(entry => entry.Name == "LogHandle").Value = forecastLogHandle;

                var forecastAction = new Action(() => mDelegatingService.SendTrackingItemsForForecast(jobCode, trackingByAccount, requestId, forecastTransData, additionalOptions));

                forecastRequest = CreateRequest("Forecast", forecastTransData, forecastAction);
            }

            #endregion

            // Order is WBS, then budget, then forecast, so budget runs after new WBS items exist.
            // With both flags false the list holds only the WBS request, which then both opens and
            // closes the batch.
            var requests = new List<IntegrationRequest>()
            {
                wbsRequest
            };

            if (runBudget)
                requests.Add(budgetRequest);

            if (runForecast)
                requests.Add(forecastRequest);

            // Close the batched request
            requests.Last().CloseBatchedJob = true;

            // Enqueue
            mQueueManager.EnqueueMultipleRequests(jobCode, requests);
        }
        
        /// <inheritdoc/>
        public Dictionary<string, string> DeleteWbsItems(string jobCode, string[] wbsItems, NameValuePair[] transactionMetadata)
        {
            // Not queued: the delete runs synchronously, and its result dictionary goes straight
            // back to the caller.
            return mDelegatingService.DeleteWbsItems(jobCode, wbsItems, transactionMetadata);
        }

	    /// <summary>
	    /// Builds new NameValuePair objects, so changing a Value in the copy leaves the original
	    /// pair unchanged. A null array makes Select throw.
	    /// </summary>
	    private NameValuePair[] CloneTransactionMetaData(NameValuePair[] transData)
	    {
		    return transData.Select(pair => new NameValuePair(pair.Name, pair.Value)).ToArray();
	    }

        /// <inheritdoc/>
        public bool GetActualsToInsertTrackingItemDetails(string jobCode, Guid requestId, NameValuePair[] transactionMetadata)
        {
            var action = new Action(() => mDelegatingService.GetActualsToInsertTrackingItemDetails(jobCode, requestId, transactionMetadata));

            var request = CreateRequest("Actuals", transactionMetadata, action);

            mQueueManager.EnqueueRequest(jobCode, request);

            // True means only that the request was enqueued. The delegating call's own return
            // value is discarded when the action runs.
            return true;
        }

        /// <inheritdoc/>
        public void InsertOrUpdateContacts(string jobCode, ContactData[] contacts, List<DataContractObject> referencedData, List<NameValuePair> transactionMetadata, NameValuePair[] options)
        {
            // Contact and resource updates bypass the queue and complete before this method
            // returns.
            mDelegatingService.InsertOrUpdateContacts(jobCode, contacts, referencedData, transactionMetadata, options);
        }

        /// <inheritdoc/>
        public void InsertOrUpdateResources(string jobCode, ResourceData[] resources, List<DataContractObject> referencedData, List<NameValuePair> transactionMetadata, NameValuePair[] options)
        {
            mDelegatingService.InsertOrUpdateResources(jobCode, resources, referencedData, transactionMetadata, options);
        }

        #endregion

        #region ISAPIntegrationService Methods Only Available In Generic Service

        /// <inheritdoc/>
        public bool IsWbsInterfacePending(string jobCode)
        {
            // Answered from the queue manager's state rather than by the delegating service.
            return mQueueManager.IsWbsInterfacePending(jobCode);
        }

        /// <inheritdoc/>
        public void Ping(string jobCode)
        {
            mDelegatingService.Ping(jobCode);
        }

        /// <inheritdoc/>
        public List<RequestQueueInfo> GetAllInterfaceQueues()
        {
            return mQueueManager.GetSnapshotOfAllQueues();
        }

        /// <inheritdoc/>
        public object SendRequest(string methodName, object[] args)
        {
            return mDelegatingService.SendRequest(methodName, args);
        }

        /// <inheritdoc/>
        public void TerminateQueue(string jobCode)
        {
            // Clears whatever is queued for this job code.
            mQueueManager.ClearQueue(jobCode);
        }

        /// <inheritdoc/>
        public void BypassCurrentInterface(string jobCode, string logHandle, string bypassMessage)
        {
            mQueueManager.BypassCurrentInterface(jobCode, logHandle, bypassMessage);
        }

        #endregion
       
        #region Private Methods

        /// <summary>
        /// Null metadata or a missing field gives an empty string. Names must match exactly, and if
        /// a name repeats, the first entry wins.
        /// </summary>
        private string GetTransField(IEnumerable<NameValuePair> transactionMetadata, string fieldName)
        {
            if (transactionMetadata == null)
                return string.Empty;

            var fieldEntry = transactionMetadata.FirstOrDefault(entry => entry.Name == fieldName);

            return fieldEntry == null ? string.Empty : fieldEntry.Value;
        }
        #endregion
    }
}
