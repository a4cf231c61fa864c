/*
 * Moves job data between the local job store and a remote integration endpoint reached through
 * generated WCF proxies. Outbound sends (sales orders, billing, WBS, budget, forecast) read a job
 * snapshot through DataTransferService and trim or zero parts of it. Each pushes the snapshot with
 * a blocking Begin/End proxy call and marks the log entry named by the metadata's log handle as
 * SENT. Billing and WBS sends then queue a LogPoller on the thread pool and wait on an event until
 * its callback writes results back to the job. Inbound paths insert actuals, contacts and
 * resources, and scheduled runs (non-empty request ID) validate first and report through
 * SendRequest.
 */
#region Using Directives

using TalvoNix.SAPWebServices.Common;
using TalvoNix.WebServices;
using TalvoNix.WebServices.BusinessObjectMapping;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Threading;
using AutoMapper;
using System.Collections;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;
using System.Xml.Linq;
using LM = TalvoNix.UtilityServices.Configuration.LogManager;
using System.Collections.Specialized;

#endregion

namespace TalvoNix.SAPWebServices
{
    public class SAPIntegrationService : ISAPIntegrationService, IQueueManager
    {
        /// <summary>
        /// Name of the transaction-metadata entry that holds the log handle;
        /// GetLogHandleFromTransactionData reads it and AddLogHandleToTransactionData writes it.
        /// </summary>
        public const string LOG_HANDLE_KEY = "LogHandle";
        /// <summary>
        /// Logger used by the methods here for the per-interface log entries; set once in the
        /// constructor.
        /// </summary>
        private ISAPLogger mLogger;
        /// <summary>
        /// Request type stamped on each request sent back through the server proxy by SendRequest
        /// and UpdateLastActualsImportDate.
        /// </summary>
        public const string RequestType = "SAPServerPluginRequest";

        /// <summary>
        /// Registers the AutoMapper maps from the sync proxy's types to the data-contract types
        /// once per process, before any instance exists. The nested maps (details, expenses, costs,
        /// references, quantities) let Mapper.Map in GetActualsToInsertTrackingItemDetails convert
        /// a whole proxy Job graph; without them that call fails at run time.
        /// </summary>
        static SAPIntegrationService()
        {
            AutoMapper.Mapper.CreateMap<SyncProxy.Job, JobData>();
            AutoMapper.Mapper.CreateMap<SyncProxy.TrackingItemDetail, TrackingItemDetailData>();
            AutoMapper.Mapper.CreateMap<SyncProxy.TrackingItemDetailExpense, TrackingItemDetailExpenseData>();
            AutoMapper.Mapper.CreateMap<SyncProxy.Costs, WebServices.Costs>();
            AutoMapper.Mapper.CreateMap<SyncProxy.CostData, WebServices.CostData>();
            AutoMapper.Mapper.CreateMap<SyncProxy.ObjectReference, WebServices.ObjectReference>();
            AutoMapper.Mapper.CreateMap<SyncProxy.ObjectReferenceKey, WebServices.ObjectReferenceKey>();
            AutoMapper.Mapper.CreateMap<SyncProxy.TrackingDetailQuantityCompleted, TrackingDetailQuantityCompleted>();
        }

        public SAPIntegrationService()
        {
            this.mLogger = SAPLogger.GetSAPLogger();
        }

        public void Ping(string jobCode)
        {
        }

        #region Sales Orders

        /// <summary>
        /// Returns the value of the first entry named "UserName", or an empty string when the
        /// metadata is null or has no such entry, so callers get an empty string rather than an
        /// error.
        /// </summary>
        private string GetUserName(IEnumerable<NameValuePair> transactionMetadata)
        {
            if (transactionMetadata == null)
            {
                return string.Empty;
            }

            var foundPair = transactionMetadata.FirstOrDefault(entry => entry.Name == "UserName");

            if (foundPair == null)
            {
                return string.Empty;
            }

            return foundPair.Value;
        }

        /// <summary>
        /// Reads the job's pay items with their currency, user tag and unit references, zeroes the
        /// amounts on suspended ones, and sends the job through the async proxy. Unlike billing and
        /// WBS, it does not poll the log afterwards: the entry is marked SENT as soon as the End
        /// call returns, and any exception becomes a log error through LogAnyErrors instead of
        /// reaching the caller.
        /// </summary>
        public void SendPayItemsForSalesOrder(string jobCode, string salesOrderNumber, NameValuePair[] transactionMetadata)
        {
            var userName = GetUserName(transactionMetadata);

            var logHandle = this.GetLogHandleFromTransactionData(transactionMetadata);

            this.LogAnyErrors(() =>
            {
                var payItemOptions = new NameValuePair[]
                {
                    new NameValuePair("IncludeInJob", "CurrencyRef, UserTag1Ref, UserTag2Ref, UserTag3Ref, UnitOfMeasureRef")
                };

                var jobWithPayItems = this.GetObjectsFromHDWebService(jobCode, "PayItem", payItemOptions, transactionMetadata);

                ZeroOutSuspendedPayItems(jobWithPayItems.PayItems.ToList());

                var proxy = this.GetPIAsyncProxy();
                this.UseProxy(proxy, piProxy =>
                {
                    var result = piProxy.BeginSalesOrder_Out(jobWithPayItems, transactionMetadata, null, null);
                    // Waiting on the async handle makes the call blocking; the End call then
                    // surfaces any fault from the remote call, so UseProxy can abort the channel
                    // and LogAnyErrors can record it.
                    result.AsyncWaitHandle.WaitOne();
                    piProxy.EndSalesOrder_Out(result);
                });

                this.mLogger.UpdateLogEntry(salesOrderNumber, "Sales Order", userName, logHandle, "SENT");

            }, jobCode, "Sales Order", userName, logHandle);
        }

        #endregion

        #region Billing Documents

        /// <summary>
        /// Sends the job's not-yet-billed pay request details, then blocks until a LogPoller
        /// callback reports the outcome. Only when the log entry completes with status SUCCESS are
        /// the details that were sent marked as billed. Waiting is capped at eight hours and
        /// happens only if the send reached the point of queuing the poller.
        /// </summary>
        public void SendPayRequestDetailsForBillingDocument(string jobCode, string salesOrderNumber, NameValuePair[] transactionMetadata)
        {
            var userName = this.GetUserName(transactionMetadata);

            var logHandle = this.GetLogHandleFromTransactionData(transactionMetadata);

            // Signalled by the polling callback; the method waits on it below so it does not
            // return before the billed flags are written or the log ends without success.
            var updateEvent = new ManualResetEvent(false);
            // Stays false when LogAnyErrors catches a failure before the poller is queued, so a
            // failed send returns at once instead of waiting on an event nothing will set.
            var waitingOnLogUpdate = false;

            this.LogAnyErrors(() =>
            {
                var payRequestDetailOptions = new NameValuePair[]
                {
                    new NameValuePair("IncludeInJob", "PayRequestRef")
                };

                var jobWithPayRequestDetails = this.GetObjectsFromHDWebService(jobCode, "PayRequestDetail", payRequestDetailOptions, transactionMetadata);

                // Filtering before sending means details already billed are neither resent nor
                // marked again.
                jobWithPayRequestDetails.PayRequestDetails = jobWithPayRequestDetails.PayRequestDetails.Where(detail => detail.IsBilled == false).ToList();

                // The IDs are captured now, while they match exactly what is sent, and the
                // callback marks only these.
                var billedIds = jobWithPayRequestDetails.PayRequestDetails.Select(detail => detail.ID.Value).ToArray();

                var proxy = this.GetPIAsyncProxy();
                this.UseProxy(proxy, piProxy =>
                {
                    var result = piProxy.BeginInvoice_Out(jobWithPayRequestDetails, transactionMetadata, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    piProxy.EndInvoice_Out(result);
                });

                this.mLogger.UpdateLogEntry(salesOrderNumber, "Billing Document", userName, logHandle, "SENT");

                // When the poller invokes it: a completed entry with a status other than SUCCESS
                // leaves the details unbilled, so the filter above picks them up on the next send;
                // the event is set in every case so the waiting request thread is released.
                Action<bool, SAPLogEntry, object> pollingCallback = (completed, logEntry, state) =>
                {
                    if (completed && logEntry.Status == "SUCCESS")
                    {
                        this.MarkPayRequestDetailsAsBilled(jobCode, billedIds, logHandle, userName);
                    }
                    updateEvent.Set();
                };

                WaitCallback logPoller = state =>
                {
                    // The poller receives the logger, log handle, callback, sales order number and
                    // billed IDs; it is created on a pool thread so the request thread can move on
                    // to waiting on updateEvent.
                    new LogPoller(this.mLogger, logHandle, pollingCallback, salesOrderNumber, billedIds, "Billing Document");
                };

                // Set just before queuing, inside the protected block, so it is true only when the
                // send and the SENT update succeeded.
                waitingOnLogUpdate = true;
                ThreadPool.QueueUserWorkItem(logPoller, null);

            }, jobCode, "Billing Document", userName, logHandle);

            if (waitingOnLogUpdate)
            {
                // Blocks the caller for up to eight hours; if the event is never set, the method
                // returns after the timeout without marking anything billed.
                updateEvent.WaitOne(new TimeSpan(8, 0, 0));
            }
        }

        /// <summary>
        /// Builds a text report of the exception chain under a header "&lt;interfaceName&gt;
        /// failed.". For an exception with one inner exception, the result holds the header, then
        /// the outer message and stack trace, then the inner ones, each followed by blank lines.
        /// Any error while building is swallowed and the text gathered so far is returned, so
        /// reporting itself cannot throw.
        /// </summary>
        private string InterfaceExceptionToMessage(Exception exception, string interfaceName)
        {
            var sb = new StringBuilder();
            try
            {
                sb.AppendLine(string.Format("{0} failed.", interfaceName));
                for (var exc = exception; exc != null; exc = exc.InnerException)
                {
                    sb.AppendLine(exc.Message + Environment.NewLine);
                    sb.AppendLine(exc.StackTrace);
                    sb.AppendLine(string.Empty);
                }
            }
            catch (Exception)
            { }
            return sb.ToString();
        }

        /// <summary>
        /// Sends one minimal detail object per ID, carrying only the UID reference and IsBilled =
        /// true. When the data service fails with an ApiException as the inner exception, its
        /// request and response are written to the log before the original exception is rethrown.
        /// </summary>
        private void MarkPayRequestDetailsAsBilled(string jobCode, Guid[] payRequestDetailIds, string logHandle, string userName)
        {
            var options = new List<NameValuePair>();

            var payRequestDetails = payRequestDetailIds.Select(id => new PayRequestDetailData
            {
                SelfRef = new ObjectReference("UID", id.ToString()),
                IsBilled = true
            }).Cast<DataContractObject>().ToArray();

            var dataService = new DataTransferService();
            try
            {
                dataService.UpdateObjects(jobCode, payRequestDetails, null, ref options, null);
            }
            catch (Exception exc)
            {
                var apiException = exc.InnerException as ApiException;
                if (apiException != null)
                {
                    LogApiException(apiException, jobCode, logHandle, userName);
                }
                // A bare throw keeps the original exception and stack trace.
                throw;
            }
        }
        #endregion

        #region WBS
        /// <summary>
        /// Adds a synthetic root account utilization coded "JOB" above the job's top-level
        /// utilizations. Each utilization without a parent is re-parented to it and listed as its
        /// child, and the root is inserted at index 0 so it precedes its children. Its three unit
        /// references point to the job's "each" unit; First throws if the job has none, which the
        /// caller's LogAnyErrors records as a failed send.
        /// </summary>
        private void AddSimulatedJobLevelAccountUtization(JobData job, string jobCode)
        {
            var jobLevelAccountUtilization = new AccountUtilizationData
            {
                ID = Guid.NewGuid(),
                AccountCode = "JOB",
                Description = "JOB"
            };

            // ToList fixes the set before the loop sets ParentAccountUtilizationRef; a lazy query
            // evaluated again at the child-list line would find no parentless items and the root's
            // child list would come out empty.
            var utilizationsWithNoParants = job.AccountUtilizations.Where(au => au.ParentAccountUtilizationRef == null).ToList();

            foreach (AccountUtilizationData au in utilizationsWithNoParants)
            {
                au.ParentAccountUtilizationRef = new ObjectReference(jobLevelAccountUtilization.ID.Value);
            }

            jobLevelAccountUtilization.ChildAccountUtilizationRefs = utilizationsWithNoParants.Select(au => new ObjectReference(au.ID.Value)).ToList();

            job.AccountUtilizations.Insert(0, jobLevelAccountUtilization);

            // The job is opened through JobScope only to read its unit-of-measure business
            // objects; the references use the business object's UID so they match the contract
            // units compared below.
            using (var jobScope = new JobScope(jobCode, true))
            {
                var uoms = UnitOfMeasureFactory.GetFactory().GetBusinessObjects(jobScope.Job).Cast<UnitOfMeasure>();
                var eachUomBo = uoms.First(uom => uom.IsEach);

                jobLevelAccountUtilization.UnitOfMeasureRef = new ObjectReference(eachUomBo.UID);
                jobLevelAccountUtilization.OriginalBudgetUnitOfMeasureRef = new ObjectReference(eachUomBo.UID);
                jobLevelAccountUtilization.CurrentBudgetUnitOfMeasureRef = new ObjectReference(eachUomBo.UID);

                // Adds the "each" unit to the job's unit list only when no unit with that ID is
                // present, so a job already carrying it gets no duplicate.
                if (job.UnitsOfMeasure.FirstOrDefault(uom => uom.ID == eachUomBo.UID) == null)
                {
                    var eachUomDo = new UnitOfMeasureToContractMapper().MapBusinessToContractObject(eachUomBo);
                    job.UnitsOfMeasure.Add(eachUomDo);
                }
            }
        }

        /// <summary>
        /// Sends the work breakdown either as account utilizations ("WBS-ACUR") or as cost items
        /// ("WBS"). With a non-empty request ID the job is validated first and the outcome reported
        /// through SendRequest; a failed validation logs an error and returns. After a successful
        /// send the method waits for the log poller, and when the entry finishes with SUCCESS the
        /// sent cost items and accounts are recorded in job settings and the tracking method is
        /// locked.
        /// </summary>
        public void SendCostItemsForWbs(string jobCode, bool trackingByAccount, Guid requestId, NameValuePair[] transactionMetadata)
        {
            var interfaceName = trackingByAccount ? "WBS-ACUR" : "WBS";

            var userName = GetUserName(transactionMetadata);

            var logHandle = this.GetLogHandleFromTransactionData(transactionMetadata);

            var updateEvent = new ManualResetEvent(false);
            var waitingOnLogUpdate = false;

            // Captured before validation so the scheduled-interface update carries the time
            // processing began.
            var dateTimeStarted = DateTime.UtcNow;

            // Direct calls pass Guid.Empty and skip both validation and the scheduled-interface
            // update.
            if (requestId != Guid.Empty)
            {
                bool valid;
                string failMessage;
                using (var scope = new JobScope(jobCode, true))
                {
                    // A job that cannot be loaded is reported to the log and to the scheduled
                    // interface, and the method returns without sending.
                    if (scope.Job == null)
                    {
                        this.mLogger.UpdateLogEntryAsError(jobCode, interfaceName, userName, logHandle, new List<string> { "Unable to Loading Job. Check logs for more details." }, "Job Loading Error ");
                        this.SendRequest("UpdateScheduledInterface", new object[] { requestId, dateTimeStarted, logHandle, 1, false });
                        return;
                    }

                    valid = InterfaceValidations.ValidateForWBS(scope.Job, out failMessage);
                }
                // The last argument is !valid, which is true when validation failed. A failure
                // inside SendRequest is rethrown and, being outside LogAnyErrors, reaches this
                // method's caller.
                this.SendRequest("UpdateScheduledInterface", new object[] { requestId, dateTimeStarted, logHandle, 1, !valid });

                if (!valid)
                {
                    this.mLogger.UpdateLogEntryAsError(jobCode, interfaceName, userName, logHandle, new List<string> { failMessage, "Check logs for more details." }, "Validation Failed");
                    return;
                }
            }

            this.LogAnyErrors(() =>
            {
                // Both lists stay null until a branch fills them; the cost-item branch never fills
                // accountIDs, and UpdateAccountsAsSent returns early on null.
                List<string> costItemIDs = null;
                List<string> accountIDs = null;

                if (trackingByAccount)
                {
                    var accountUtilizationOptions = new NameValuePair[]
                    {
                        new NameValuePair("IncludeInJob", "UnitOfMeasureRef, OriginalBudgetUnitOfMeasureRef, CurrentBudgetUnitOfMeasureRef, UserTag1Ref,UserTag2Ref,UserTag3Ref,UserTag4Ref,UserTag5Ref,UserTag6Ref,UserTag7Ref,UserTag8Ref,UserTag9Ref,UserTag10Ref,UserTag11Ref,UserTag12Ref,UserTag13Ref,UserTag14Ref,UserTag15Ref,UserTag16Ref,UserTag17Ref,UserTag18Ref,UserTag19Ref,UserTag20Ref"),
                        new NameValuePair("Include", "Account")
                    };

                    var jobWithAccountUtilizations = this.GetObjectsFromHDWebService(jobCode, "AccountUtilization", accountUtilizationOptions, transactionMetadata);

                    // Account IDs are taken before the synthetic "JOB" root is added, so that
                    // root, which has no Account, is never selected here or recorded as sent.
                    accountIDs = jobWithAccountUtilizations.AccountUtilizations.Select(item => item.Account.ID.ToString()).ToList();

                    this.AddSimulatedJobLevelAccountUtization(jobWithAccountUtilizations, jobCode);

                    // These cost items are read with no options and without the predefined-item
                    // filter; their IDs are what the success callback records.
                    var jobWithCostItems = this.GetObjectsFromHDWebService(jobCode, "CostItem", new NameValuePair[] { }, transactionMetadata);
                    costItemIDs = jobWithCostItems.CostItems.Select(item => item.ID.ToString()).ToList();

                    var proxy = this.GetPIAsyncProxy();
                    this.UseProxy(proxy, piProxy =>
                    {
                        var result = piProxy.BeginProjectWBSACU_Out(jobWithAccountUtilizations, transactionMetadata, null, null);
                        result.AsyncWaitHandle.WaitOne();
                        piProxy.EndProjectWBSACU_Out(result);
                    }); 
                }
                else
                {
                    var costItemOptions = new NameValuePair[]
                    {
                        new NameValuePair("IncludeInJob", "AccountRef,UserTag1Ref,UserTag2Ref,UserTag3Ref,UserTag4Ref,UserTag5Ref,UserTag6Ref,UserTag7Ref,UserTag8Ref,UserTag9Ref,UserTag10Ref,UserTag11Ref,UserTag12Ref,UserTag13Ref,UserTag14Ref,UserTag15Ref,UserTag16Ref,UserTag17Ref,UserTag18Ref,UserTag19Ref,UserTag20Ref"),
                    };

                    var jobWithCostItems = this.GetObjectsFromHDWebService(jobCode, "CostItem", costItemOptions, transactionMetadata);

                    // Drops items coded "0." and cuts the root's children down to item "1" before
                    // sending; see FilterOutPredefinedCostItems.
                    jobWithCostItems.CostItems = this.FilterOutPredefinedCostItems(jobWithCostItems.CostItems);

                    // The IDs collected next come from the same filtered list, so suspended items
                    // are still sent, with zero values, and recorded as sent.
                    ZeroOutSuspendedCostItems(jobWithCostItems.CostItems.ToList());
                    costItemIDs = jobWithCostItems.CostItems.Select(item => item.ID.ToString()).ToList();

                    var proxy = this.GetPIAsyncProxy();
                    this.UseProxy(proxy, piProxy =>
                    {
                        var result = piProxy.BeginProjectWBS_Out(jobWithCostItems, transactionMetadata, null, null);
                        result.AsyncWaitHandle.WaitOne();
                        piProxy.EndProjectWBS_Out(result);
                    });
                }

                this.mLogger.UpdateLogEntry(jobCode, interfaceName, userName, logHandle, "SENT");

                // The event is set first, so the waiting request thread can return while the job
                // settings below are still being written. Nothing is recorded unless the log entry
                // completed with SUCCESS.
                Action<bool, SAPLogEntry, object> pollingCallback = (logIsComplete, logEntry, state) =>
                {
                    updateEvent.Set();

                    // The outer scope wraps the three updates, each of which opens its own
                    // JobScope on the same job.
                    using (new JobScope(jobCode, false))
                    {
                        if (logIsComplete && logEntry.Status == "SUCCESS")
                        {
                            this.UpdateCostItemsAsSent(jobCode, costItemIDs);
                            this.UpdateAccountsAsSent(jobCode, accountIDs);
                            this.MarkJobTrackingMethodReadOnly(jobCode);
                        }
                    }
                };

                WaitCallback logPoller = state =>
                {
                    // No IDs are passed to the poller here; the cost item and account IDs reach
                    // the callback through the closure instead.
                    new LogPoller(this.mLogger, logHandle, pollingCallback, jobCode, null, interfaceName);
                };
                
                waitingOnLogUpdate = true;
                ThreadPool.QueueUserWorkItem(logPoller, null);

            }, jobCode, interfaceName, userName, logHandle);

            if (waitingOnLogUpdate)
            {
                // Returns after at most eight hours even if the event is never set.
                updateEvent.WaitOne(new TimeSpan(8, 0, 0));
            }
        }

        /// <summary>
        /// Runs the action and turns any exception into an error on the log entry instead of
        /// letting it reach the caller. Endpoint-not-found and message-security failures get their
        /// own localized captions; any other exception is logged with the exception text only.
        /// Because nothing is rethrown, callers learn of a failure only through flags set inside
        /// the action, such as waitingOnLogUpdate.
        /// </summary>
        private void LogAnyErrors(Action action, string jobCode, string interfaceName, string userName, string logHandle)
        {
            try
            {
                action();
            }
            catch (EndpointNotFoundException exception)
            {
                this.mLogger.UpdateLogEntryAsError(jobCode, interfaceName, userName, logHandle, new List<string> { EventLogHelper.ExceptionToMessage(exception) }, LocalizedStrings.UnableToFindSAPService);
            }
            catch (MessageSecurityException exception)
            {
                this.mLogger.UpdateLogEntryAsError(jobCode, interfaceName, userName, logHandle, new List<string> { EventLogHelper.ExceptionToMessage(exception) }, LocalizedStrings.SAPSecurityError);
            }
            catch (Exception exception)
            {
                this.mLogger.UpdateLogEntryAsError(jobCode, interfaceName, userName,  logHandle, new List<string> { EventLogHelper.ExceptionToMessage(exception) });
            }
        }

        /// <summary>
        /// Requests IsTrackingMethodReadOnly = true through the request manager and saves the job
        /// only if that made it dirty, so an unchanged job is not saved.
        /// </summary>
        private void MarkJobTrackingMethodReadOnly(string jobCode)
        {
            using (var scope = new JobScope(jobCode, false))
            {
                var job = scope.Job;
                TalvoNix.JobServices.BusinessObjectRequestManager.RequestWorkOnProperty(TalvoNix.JobServices.BidMaster.JobArray, job, "IsTrackingMethodReadOnly", true);

                if (job.IsJobDirty)
                {
                    job.Save();
                }
            }
        }

        /// <summary>
        /// Writes one job setting per sent cost item under the "SAPIntegration" group, plus
        /// WBSItemsMoved, in a single InsertOrUpdateMultipleJobSettings request. For a cost item
        /// with ID abc the entry is "IntegratedCostItem_abc" = "True", since bool.ToString yields
        /// "True" and "False".
        /// </summary>
        private void UpdateCostItemsAsSent(string jobCode, IEnumerable<string> costItemIDs)
        {
            using (var scope = new JobScope(jobCode, false))
            {
                var job = scope.Job;

                var prefix = "IntegratedCostItem_";
                var valuesToSave = new NameValueCollection();
                foreach (var id in costItemIDs)
                {
                    valuesToSave.Add(prefix + id, true.ToString());
                }

                // Added after the loop so the same request that records the items also writes this
                // flag as "False".
                valuesToSave.Add("WBSItemsMoved", false.ToString());

                var request = TalvoNix.JobServices.BusinessObjectRequestManager.CreateWorkRequest(new JobServices.Job[] { job }, new JobServices.Job[] { job }, TalvoNix.JobServices.JobSettingFactory.GetFactory(), "InsertOrUpdateMultipleJobSettings", false, true, false, true, null, new object[] { job, "SAPIntegration", valuesToSave });
                TalvoNix.JobServices.BusinessObjectRequestManager.SendRequestCommon(request, null, null);

                if (job.IsJobDirty)
                {
                    job.Save();
                }
            }

        }

        /// <summary>
        /// Same settings write as UpdateCostItemsAsSent but with the "IntegratedAccount_" prefix
        /// and no WBSItemsMoved entry. A null list, which the cost-item WBS path passes, means
        /// there is nothing to record.
        /// </summary>
        private void UpdateAccountsAsSent(string jobCode, List<string> accountIDs)
        {
            if (accountIDs == null)
                return;

            using (var scope = new JobScope(jobCode, false))
            {
                var job = scope.Job;

                var prefix = "IntegratedAccount_";
                var valuesToSave = new NameValueCollection();
                foreach (var id in accountIDs)
                {
                    valuesToSave.Add(prefix + id, true.ToString());
                }

                var request = TalvoNix.JobServices.BusinessObjectRequestManager.CreateWorkRequest(new JobServices.Job[] { job }, new JobServices.Job[] { job }, TalvoNix.JobServices.JobSettingFactory.GetFactory(), "InsertOrUpdateMultipleJobSettings", false, true, false, true, null, new object[] { job, "SAPIntegration", valuesToSave });
                TalvoNix.JobServices.BusinessObjectRequestManager.SendRequestCommon(request, null, null);

                if (job.IsJobDirty)
                {
                    job.Save();
                }
            }

        }

        /// <summary>
        /// Removes cost items whose WbsCode starts with "0." and keeps only the reference to item
        /// "1" among the root's children. Example: root (level 0), "0.1", "1", "1.1" with root
        /// children [0.1, 1] come back as root, "1", "1.1" with root children [1]; with no item
        /// coded "1" the root's child list becomes empty. The level-0 item is looked up after the
        /// removal, so the list must still contain one.
        /// </summary>
        public List<CostItemData> FilterOutPredefinedCostItems(List<CostItemData> costItems)
        {
            List<CostItemData> predefinedCostItems = costItems.Where(item => item.WbsCode.StartsWith("0.")).ToList();
            costItems = costItems.Except(predefinedCostItems).ToList();

            var job = costItems.FirstOrDefault(item => item.Level == 0);
            var wbsCode1Item = costItems.FirstOrDefault(item => item.WbsCode == "1");

            if (wbsCode1Item != null)
            {
                job.ChildCostItemRefs = job.ChildCostItemRefs.Where(itemRef => itemRef.ID == wbsCode1Item.ID).ToList();
            }
            else
            {
                job.ChildCostItemRefs = new List<ObjectReference>();
            }

            return costItems;
        }

        /// <summary>
        /// Drops the level-0 root and each item whose WbsCode starts with "0", so "0.2" goes along
        /// with the root while "1.2" stays. This match has no dot, so any code beginning with the
        /// digit 0 is removed.
        /// </summary>
        public List<TrackingItemData> FilterOutPredefinedTrackingItems(List<TrackingItemData> trackingItems)
        {
            var predefinedTrackingItems = trackingItems.Where(item => item.Level == 0 || item.WbsCode.StartsWith("0")).ToList();
            trackingItems = trackingItems.Except(predefinedTrackingItems).ToList();
            return trackingItems;
        }

        /// <summary>
        /// Clears forecast figures in two passes. First pass: items whose method is None or
        /// Subordinates. Second pass: items under any non-Subordinates item, matched by that item's
        /// WbsCode plus a dot. Example: 1 Subordinates, 1.1 None, 1.1.1 Plug, 2 Plug, 2.1 Plug, 3
        /// Subordinates, 3.1 Plug. Pass one clears 1, 1.1 and 3; the prefixes are "1.1.", "1.1.1.",
        /// "2.", "2.1.", "3.1.", so pass two clears 1.1.1 and 2.1. Only 2 and 3.1 keep their
        /// forecasts.
        /// </summary>
        public void ZeroOutAppropriateForecastCosts(List<TrackingItemData> trackingItems)
        {
            // Resets the forecast totals, variances, rates and per-unit figures, and replaces
            // ForecastCosts with a new Costs object rather than changing the old one.
            Action<TrackingItemData> zeroOutForecastCost = (item =>
            {
                item.TotalCostForecast = 0;
                item.TotalCostForecastVariance = 0;
                item.TotalCostForecastVariancePercent = 0;
                item.ForecastCosts = new WebServices.Costs();
                item.ManHoursForecast = 0;
                item.DaysPerUMForecast = 0;
                item.EquipHoursForecast = 0;
                item.EquipHoursForecastVariance = 0;
                item.EquipHoursForecastVariancePercent = 0;
                item.EquipHoursPerUMForecast = 0;
                item.ManHoursForecast = 0;
                item.ManHoursForecastVariance = 0;
                item.ManHoursForecastVariancePercent = 0;
                item.ManHoursPerUMForecast = 0;
                item.ShiftsPerUMForecast = 0;
                item.TotalForecastRevenue = 0;
                item.TotalProfitForecast = 0;
                item.TotalProfitForecastVariance = 0;
                item.TotalProfitForecastVariancePercent = 0;
                item.UMPerDayForecast = 0;
                item.UMPerEquipHourForecast = 0;
                item.UMPerHourForecast = 0;
                item.UMPerManHourForecast = 0;
                item.UMPerShiftForecast = 0;
                item.UnitCostForecast = 0;
                item.UnitCostForecastVariance = 0;
                item.UnitCostForecastVariancePercent = 0;
            });

            // GetValueOrDefault treats an unset flag as false, so an item with neither flag set is
            // not cleared in this pass.
            Func<TrackingItemData, bool> itemIsSubOrNone = ti => ti.ForecastMethodIsNone.GetValueOrDefault() || ti.ForecastMethodIsSubordinates.GetValueOrDefault();

            foreach (var item in trackingItems.Where(ti => itemIsSubOrNone(ti)))
            {
                zeroOutForecastCost(item);
            }

            // Items with an unset Subordinates flag count as non-Subordinates here. The appended
            // "." keeps "1" from matching "10" or "1" itself, so only strict descendants match.
            var nonSubWbsCodes = trackingItems.Where(ti => !ti.ForecastMethodIsSubordinates.GetValueOrDefault()).Select(ti => ti.WbsCode + ".").ToList();

            Func<TrackingItemData, bool> hasParentWithCostsOrNoneMethod = item => nonSubWbsCodes.Any(nonSubOrNoneCode => item.WbsCode.StartsWith(nonSubOrNoneCode));

            foreach (var item in trackingItems.Where(ti => hasParentWithCostsOrNoneMethod(ti)))
            {
                zeroOutForecastCost(item);
            }
        }

        /// <summary>
        /// Clears price, cost, profit, overhead, earnings and quantity figures on each pay item
        /// whose IsSuspended is true; an unset flag counts as not suspended. Items stay in the
        /// list, so suspended pay items are still sent, with zero values.
        /// </summary>
        private void ZeroOutSuspendedPayItems(List<PayItemData> payItems)
        {
            Action<PayItemData> zeroOutValue = (item =>
            {
                item.AssignedDirectCost = 0;
                item.AssignedDirectUnitCost = 0;
                item.AssignedEarningsAmount = 0;
                item.AssignedEarningsPercent = 0;
                item.BalancedBusinessOverhead = 0;
                item.BalancedDirectProfit = 0;
                item.BalancedIndirectProfit = 0;
                item.BalancedJobOverhead = 0;
                item.BalancedProfit = 0;
                item.BalancedTotalPrice = 0;
                item.BalancedUnitPrice = 0;
                item.BalancedUnitProfit = 0;
                item.CalculatedBalancedPrice = 0;
                item.CalculatedUnitPrice = 0;
                item.CurrentDirectProfit = 0;
                item.CurrentIndirectProfit = 0;
                item.CurrentPricePercent = 0;
                item.CurrentProfit = 0;
                item.CurrentUnitProfit = 0;
                item.DirectCost = 0;
                item.DirectUnitCost = 0;
                item.IndirectCost = 0;
                item.IndirectUnitCost = 0;
                item.Margin = 0;
                item.OriginalForecastQuantity = 0;
                item.OriginalPayQuantity = 0;
                item.QuantityVariance = 0;
                item.QuantityVariancePercentage = 0;
                item.RunningSubtotalAmount = 0;
                item.SubtotalAmount = 0;
                item.TotalCost = 0;
                item.TotalPrice = 0;
                item.TotalPriceVariance = 0;
                item.UnassignedDirectCost = 0;
                item.UnassignedDirectUnitCost = 0;
                item.UnassignedEarningsAmount = 0;
                item.UnassignedEarningsPercent = 0;
                item.UnitBusinessOverhead = 0;
                item.UnitCost = 0;
                item.UnitJobOverhead = 0;
                item.UnitPrice = 0;
                item.UnitPriceVariance = 0;
            });
            
            Func<PayItemData, bool> isSuspended = pi => pi.IsSuspended.GetValueOrDefault();

            foreach (var item in payItems.Where(i => isSuspended(i)))
            {
                zeroOutValue(item);
            }
        }

        /// <summary>
        /// Same pattern for cost items: suspended ones keep their place but lose quantities, hours,
        /// costs and both budget sets, with each Costs property replaced by a new object.
        /// </summary>
        private void ZeroOutSuspendedCostItems(List<CostItemData> costItems)
        {
            Action<CostItemData> zeroOutValue = (item =>
            {
                item.TakeOffQuantity = 0;
                item.ForecastQuantity = 0;
                item.PayQuantity = 0;
                item.EquipCountQuantity = 0;
                item.EquipHours = 0;
                item.EquipHoursQuantity = 0;
                item.EquipHoursSummary = 0;
                item.Hours = 0;
                item.HoursQuantity = 0;
                item.HoursSummary = 0;
                item.ManCountQuantity = 0;
                item.ManHours = 0;
                item.ManHoursSummaryWithMaintenance = 0;
                item.ManHoursQuantity = 0;
                item.ManHoursSummary = 0;
                item.Quantity = 0;
                item.TotalCost = 0;
                item.UnitCost = 0;
                item.Costs = new WebServices.Costs();
                item.OriginalBudgetQuantity = 0;
                item.OriginalBudgetManHours = 0;
                item.OriginalBudgetUnitCost = 0;
                item.OriginalBudgetTotalCost = 0;
                item.OriginalBudgetCosts = new WebServices.Costs();
                item.CurrentBudgetQuantity = 0;
                item.CurrentBudgetManHours = 0;
                item.CurrentBudgetUnitCost = 0;
                item.CurrentBudgetTotalCost = 0;
                item.CurrentBudgetCosts = new WebServices.Costs();
            });

            Func<CostItemData, bool> isSuspended = ci => ci.IsSuspended.GetValueOrDefault();

            foreach (var item in costItems.Where(i => isSuspended(i)))
            {
                zeroOutValue(item);
            }
        }

        private void SubordinateForecastTest()
        {
            var items = new List<TrackingItemData>
            {
                new TrackingItemData { WbsCode = "1", ForecastMethodIsSubordinates = true, TotalCostForecast = 1},
                new TrackingItemData { WbsCode = "1.1", ForecastMethodIsNone = true, TotalCostForecast = 11 },
                new TrackingItemData { WbsCode = "1.1.1", ForecastMethodIsPlug = true, TotalCostForecast = 111 },
                new TrackingItemData { WbsCode = "2", ForecastMethodIsPlug = true, TotalCostForecast = 2 },
                new TrackingItemData { WbsCode = "2.1", ForecastMethodIsPlug = true, TotalCostForecast = 21 },
                new TrackingItemData { WbsCode = "3", ForecastMethodIsSubordinates = true, TotalCostForecast = 3 },
                new TrackingItemData { WbsCode = "3.1", ForecastMethodIsPlug = true, TotalCostForecast = 31 }
            };
            this.ZeroOutAppropriateForecastCosts(items);
            items.Select(item => new { item.WbsCode, item.TotalCostForecast }).ToList();
        }
        #endregion

        #region Budget
        /// <summary>
        /// Sends budget values either as account utilizations with the synthetic root
        /// ("Budget-ACUR") or as filtered cost items ("Budget"). When the metadata has no log
        /// handle, a log entry is created and its handle appended, so LogAnyErrors and the proxy
        /// call use the same handle. Scheduled runs validate first as in the WBS send. There is no
        /// polling: the entry is marked SENT when the End call returns.
        /// </summary>
        public void SendCostItemsForBudgetValues(string jobCode, bool trackingByAccount, Guid requestId, NameValuePair[] transactionMetadata)
        {
            var interfaceName = trackingByAccount ? "Budget-ACUR" : "Budget";

            var userName = GetUserName(transactionMetadata);

            var logHandle = this.GetLogHandleFromTransactionData(transactionMetadata);

            if (string.IsNullOrEmpty(logHandle))
            {
                logHandle = mLogger.InsertInitializedLogEntry(jobCode, interfaceName, userName);
                // The returned array is a new one; reassigning the parameter makes the later proxy
                // call send metadata that includes the handle.
                transactionMetadata = AddLogHandleToTransactionData(logHandle, transactionMetadata);
            }

            if (requestId != Guid.Empty)
            {
                bool valid;
                string failMessage;
                using (var scope = new JobScope(jobCode, true))
                {
                    if (scope.Job == null)
                    {
                        this.mLogger.UpdateLogEntryAsError(jobCode, interfaceName, userName, logHandle, new List<string> { "Unable to Loading Job. Check logs for more details." }, "Job Loading Error ");
                        return;
                    }

                    valid = InterfaceValidations.ValidateForBudget(scope.Job, out failMessage);
                }
                this.SendRequest("UpdateScheduledInterface", new object[] { requestId, logHandle, 2, !valid });

                if (!valid)
                {
                    this.mLogger.UpdateLogEntryAsError(jobCode, interfaceName, userName, logHandle, new List<string> { string.Format("Validation Failed - {0}. Check logs for more details.", failMessage) }, string.Format("Validation Failed - {0}. Check logs for more details.", failMessage));
                    return;
                }
            }

            this.LogAnyErrors(() =>
            {
                if (trackingByAccount)
                {
                    var accountUtilizationOptions = new NameValuePair[]
                {
                    new NameValuePair("IncludeInJob", "UnitOfMeasureRef, OriginalBudgetUnitOfMeasureRef, CurrentBudgetUnitOfMeasureRef"),
                    new NameValuePair("Include", "Account")
                };

                    var jobWithAccountUtilizations = GetObjectsFromHDWebService(jobCode, "AccountUtilization", accountUtilizationOptions, transactionMetadata);
                    AddSimulatedJobLevelAccountUtization(jobWithAccountUtilizations, jobCode);

                    var proxy = this.GetPIAsyncProxy();
                    this.UseProxy(proxy, piProxy =>
                    {
                        var result = piProxy.BeginBudgetValueACU_Out(jobWithAccountUtilizations, transactionMetadata, null, null);
                        result.AsyncWaitHandle.WaitOne();
                        piProxy.EndBudgetValueACU_Out(result);
                    });
                }
                else
                {
                    var costItemOptions = new NameValuePair[]
                {
                    new NameValuePair("IncludeInJob", "UnitOfMeasureRef, OriginalBudgetUnitOfMeasureRef, CurrentBudgetUnitOfMeasureRef")
                };

                    var jobWithCostItems = GetObjectsFromHDWebService(jobCode, "CostItem", costItemOptions, transactionMetadata);

                    jobWithCostItems.CostItems = FilterOutPredefinedCostItems(jobWithCostItems.CostItems);

                    var proxy = this.GetPIAsyncProxy();
                    this.UseProxy(proxy, piProxy =>
                    {
                        var result = piProxy.BeginBudgetValue_Out(jobWithCostItems, transactionMetadata, null, null);
                        result.AsyncWaitHandle.WaitOne();
                        piProxy.EndBudgetValue_Out(result);
                    });
                }

                this.mLogger.UpdateLogEntry(jobCode, interfaceName, userName, logHandle, "SENT");
            }, jobCode, interfaceName, userName, logHandle);
        }
        #endregion

        #region Forecast

        /// <summary>
        /// Sends tracking items for forecast with their unit references, limited by
        /// OnlyIncludeUtilizedAccounts, plus any caller options. The predefined-item filter runs
        /// only when tracking by cost item; forecast zeroing runs in both modes. Log handle
        /// creation and scheduled validation follow the same steps as the budget send.
        /// </summary>
        public void SendTrackingItemsForForecast(string jobCode, bool trackingByAccount, Guid requestId, NameValuePair[] transactionMetadata, NameValuePair[] additionalOptions = null)
        {
            var userName = GetUserName(transactionMetadata);

            var logHandle = this.GetLogHandleFromTransactionData(transactionMetadata);

            if (string.IsNullOrEmpty(logHandle))
            {
                logHandle = mLogger.InsertInitializedLogEntry(jobCode, "Forecast", userName);
                transactionMetadata = AddLogHandleToTransactionData(logHandle, transactionMetadata);
            }

            if (requestId != Guid.Empty)
            {
                bool valid;
                string failMessage;
                using (var scope = new JobScope(jobCode, true))
                {
                    if (scope.Job == null)
                    {
                        this.mLogger.UpdateLogEntryAsError(jobCode, "Forecast", userName, logHandle, new List<string> { "Unable to Loading Job. Check logs for more details."}, "Job Loading Error ");
                        return;
                    }

                    valid = InterfaceValidations.ValidateForForecast(scope.Job, out failMessage);
                }
                this.SendRequest("UpdateScheduledInterface", new object[] { requestId, logHandle, 3, !valid });

                if (!valid)
                {
                    this.mLogger.UpdateLogEntryAsError(jobCode, "Forecast", userName, logHandle, new List<string> { string.Format("Validation Failed - {0}. Check logs for more details.", failMessage) }, string.Format("Validation Failed - {0}. Check logs for more details.", failMessage));
                    return;
                }
            }

            this.LogAnyErrors(() =>
            {
                var trackingItemOptions = new NameValuePair[]
            {
                new NameValuePair("IncludeInJob", "UnitOfMeasureRef, CurrentBudgetUnitOfMeasureRef"),
                new NameValuePair("OnlyIncludeUtilizedAccounts", "true"),
            };

                if (additionalOptions != null)
                {
                    // Passed by ref so AppendOptions can swap in the resized array; the options
                    // built here come first and the caller's follow.
                    AppendOptions(ref trackingItemOptions, additionalOptions);
                }

                var jobWithTrackingItems = GetObjectsFromHDWebService(jobCode, "TrackingItem", trackingItemOptions, transactionMetadata);

                if (!trackingByAccount)
                {
                    jobWithTrackingItems.TrackingItems = this.FilterOutPredefinedTrackingItems(jobWithTrackingItems.TrackingItems);
                }

                this.ZeroOutAppropriateForecastCosts(jobWithTrackingItems.TrackingItems);

                var proxy = this.GetPIAsyncProxy();
                this.UseProxy(proxy, piProxy =>
                {
                    var result = piProxy.BeginForecastValue_Out(jobWithTrackingItems, transactionMetadata, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    piProxy.EndForecastValue_Out(result);
                });

                this.mLogger.UpdateLogEntry(jobCode, "Forecast", userName, logHandle, "SENT");
            }, jobCode, "Forecast", userName, logHandle);
        }

        /// <summary>
        /// Grows options by the number of extra pairs and copies each extra pair into a new
        /// NameValuePair at the end. Example: two options and one extra give three slots; the loop
        /// runs once with i = 2 and fills options[2] from additionalOptions[0]. Array.Resize
        /// allocates a new array, which is why options is passed by ref.
        /// </summary>
        private void AppendOptions(ref NameValuePair[] options, NameValuePair[] additionalOptions)
        {
            int originalLength = options.Length;
            Array.Resize(ref options, options.Length + additionalOptions.Length);
            for (int i = originalLength; i < originalLength+additionalOptions.Length; i++)
            {
                options[i] = new NameValuePair()
                {
                    Name = additionalOptions[i-originalLength].Name,
                    Value = additionalOptions[i-originalLength].Value
                };
            }
        }

        public void SendWbsBudgetAndForecast(string jobCode, bool trackingByAccount, NameValuePair[] transactionMetadata, bool runBudget, bool runForecast, Guid requestId, NameValuePair[] additionalOptions)
        {
            throw new NotSupportedException();
        }

        #endregion

        public List<RequestQueueInfo> GetAllInterfaceQueues()
        {
            throw new NotSupportedException();
        }

        public void TerminateQueue(string jobCode)
        {
            throw new NotSupportedException();
        }

        public void BypassCurrentInterface(string jobCode, string logHandle, string bypassMessage)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Asks the remote side through the sync proxy to delete the given WBS elements and returns
        /// any errors keyed by phase code; an empty dictionary means success. Any exception,
        /// including duplicate phase codes in the reply that make ToDictionary throw, yields a
        /// single entry with an empty key and a localized message.
        /// </summary>
        public Dictionary<string, string> DeleteWbsItems(string jobCode, string[] wbsItems, NameValuePair[] transactionMetadata)
        {
            var errors = new Dictionary<string, string>();

            var userName = this.GetUserName(transactionMetadata);

            var logHandle = this.GetLogHandleFromTransactionData(transactionMetadata);

            try
            {
                var proxy = this.GetPISyncProxy();
                this.UseProxy(proxy, piProxy =>
                {
                    var input = wbsItems.Select(x => new SyncProxy._TORRITEC_DEL_WBS_ELEMENTS { PHASE_CODE = x }).ToArray();

                    this.mLogger.UpdateLogEntry(jobCode, "WBS Delete", userName, logHandle, "SENDING TO SAP");
                    SyncProxy._TORRITEC_WBS_RETURN_MESSAGES[] returnMessages = null;
                    // Both arrays go by ref; returnMessages starts null and is read back after the
                    // call.
                    piProxy.WBSDeletion_Out(jobCode, ref returnMessages, ref input);

                    if (returnMessages != null && returnMessages.Any())
                    {
                        // Each MESSAGE is a format string whose placeholders {0} to {3} take
                        // MESSAGE_V1 to MESSAGE_V4.
                        errors = returnMessages.ToDictionary(x => x.PHASE_CODE,
                                                             x => string.Format(x.MESSAGE, x.MESSAGE_V1, x.MESSAGE_V2, x.MESSAGE_V3, x.MESSAGE_V4));
                    }
                });

                if (!errors.Any())
                {
                    this.mLogger.UpdateLogEntry(jobCode, "WBS Delete", userName, logHandle, "SUCCESS");
                }
                else
                {
                    var messages = errors.OrderBy(x=>x.Key).Select(x=>x.Value).ToList();
                    // The summary message is set only when the sole error has an empty phase code;
                    // otherwise null is passed and only the list sorted by phase code is logged.
                    var message = errors.Count == 1 && string.Empty.Equals(errors.First().Key) ? errors.First().Value : null;
                    this.mLogger.UpdateLogEntryAsError(jobCode, "WBS Delete", userName, logHandle, messages, message);
                }
            }
            catch (Exception exc)
            {
                this.mLogger.UpdateLogEntryAsError(jobCode, "WBS Delete", userName, logHandle, new List<string> { EventLogHelper.ExceptionToMessage(exc) });
                errors = new Dictionary<string, string>();
                errors.Add(string.Empty, LocalizedStrings.ErrorDeletingWbsItems);
            }

            return errors;
        }

        /// <summary>
        /// Imports actual cost and hours for the window from the last recorded import time to now,
        /// both in UTC. After optional scheduled validation it calls the sync proxy, maps the
        /// returned job to data contracts, drops empty expenses, fills missing currencies and
        /// inserts the details. The stored import time advances only when the reply carried a
        /// parsable LastPostedActualsDate, so an empty reply leaves the next window starting at the
        /// same point. Returns true only after a successful insert.
        /// </summary>
        public bool GetActualsToInsertTrackingItemDetails(string jobCode, Guid requestId, NameValuePair[] transactionMetadata)
        {
            var userName = this.GetUserName(transactionMetadata);

            var logHandle = this.GetLogHandleFromTransactionData(transactionMetadata);

            var dateTimeStarted = DateTime.UtcNow;

            var importFrom = GetLastActualsImportDate(jobCode).ToUniversalTime();
            var importTo = DateTime.UtcNow;
            if (requestId != Guid.Empty)
            {
                bool valid;
                string failMessage;
                using (var scope = new JobScope(jobCode, true))
                {
                    if (scope.Job == null)
                    {
                        this.mLogger.UpdateLogEntryAsError(jobCode, "Actuals", userName, logHandle, new List<string> { "Unable to Loading Job. Check logs for more details." }, "Job Loading Error ");
                        this.SendRequest("UpdateScheduledInterface", new object[] { requestId, dateTimeStarted, logHandle, 1, false });
                        return false;
                    }

                    valid = InterfaceValidations.ValidateForActuals(scope.Job, out failMessage);
                }
                this.SendRequest("UpdateScheduledInterface", new object[] { requestId, dateTimeStarted, logHandle, 1, !valid });

                if (!valid)
                {
                    this.mLogger.UpdateLogEntryAsError(jobCode, "Actuals", userName, logHandle, new List<string> { string.Format("Validation Failed - {0}. Check logs for more details.", failMessage) }, string.Format("Validation Failed - {0}. Check logs for more details.", failMessage));
                    return false;
                }
            }

            try
            {
                var proxy = this.GetPISyncProxy();
                var jobWithTrackingDetailsAndExpenses = (SyncProxy.Job)null;
                var hasActualsFromSAP = false;
                var lastPostedActualsDateString = (string)null;

                this.UseProxy(proxy, piProxy =>
                {
                    // Dates go as yyyyMMdd and times as HH:mm:ss in separate fields; the log
                    // handle also serves as the request's UniqueID.
                    var actualsRequest = new SyncProxy.ActualCostAndHours
                    {
                        DateFrom = this.FormatDate(importFrom),
                        DateTo = this.FormatDate(importTo),
                        ProjectID = jobCode,
                        TimeFrom = this.FormatTime(importFrom),
                        TimeTo = this.FormatTime(importTo),
                        UniqueID = logHandle
                    };

                    this.mLogger.UpdateLogEntry(jobCode, "Actuals", userName, logHandle, "SENDING TO SAP");
                    var result = piProxy.ActualCostAndHours_Out(actualsRequest);

                    jobWithTrackingDetailsAndExpenses = result.GetObjectsByKeyResult;
                    // LastPostedActualsDate is read only when details came back; First throws if
                    // the metadata lacks it, which ends in the generic catch below.
                    hasActualsFromSAP = this.HasActualsFromSAP(jobWithTrackingDetailsAndExpenses);

                    if (result.transactionMetadata != null && hasActualsFromSAP)
                    {
                        lastPostedActualsDateString = result.transactionMetadata.First(tmd => tmd.Name == "LastPostedActualsDate").Value;
                    }
                });

                var lastPostedActualsDate = this.ParseDateTime(lastPostedActualsDateString);

                // Rejects the import before any insert when details arrived but the date was
                // missing or not in yyyyMMddHHmmss form.
                if (lastPostedActualsDate == null && hasActualsFromSAP)
                {
                    var message = LocalizedStrings.ErrorImportingActualsIncorectLastPostedDate;

                    this.mLogger.UpdateLogEntryAsError(jobCode, "Actuals", userName, logHandle, new List<string> { message }, LocalizedStrings.ErrorImportingActualsIncorectLastPostedDate);

                    return false;
                }

                // Relies on the maps registered in the static constructor.
                var jobWithTrackingDetailsAndExpendiresDataObject = AutoMapper.Mapper.Map<SyncProxy.Job, JobData>(jobWithTrackingDetailsAndExpenses);
                this.RemoveEmptyExpenses(jobWithTrackingDetailsAndExpendiresDataObject.TrackingItemDetails);

                // The array holds the same detail objects as the list, so the currencies set on
                // the next line still reach the insert.
                var detailsAndExpenses = jobWithTrackingDetailsAndExpendiresDataObject.TrackingItemDetails.Cast<DataContractObject>().ToArray();

                this.SetCurrenciesOnDetailsAndExpenses(jobCode, jobWithTrackingDetailsAndExpendiresDataObject.TrackingItemDetails);

                var options = transactionMetadata.ToList();
                var references = new List<DataContractObject>();
                var detailsByKey = new NameValuePair[0];

                var dataservice = new DataTransferService();
                // The caller's transaction metadata is passed as the options list, so the log
                // handle and user name go with the insert.
                dataservice.InsertObjects(jobCode, detailsAndExpenses, references, ref options, detailsByKey);

                if (lastPostedActualsDate != null)
                {
                    UpdateLastActualsImportDate(jobCode, lastPostedActualsDate.Value);
                }

                this.mLogger.UpdateLogEntryWithMessage(jobCode, "Actuals", userName, logHandle, "SUCCESS", LocalizedStrings.ActualsSuccessfullyImported);
                return true;
            }
            catch (Exception exc)
            {
                // Only an ApiException wrapped as the inner exception triggers rollback; its
                // request and response are logged, and each detail the response reports as
                // inserted is deleted again.
                var apiException = exc.InnerException as ApiException;

                if (apiException == null)
                {
                    this.mLogger.UpdateLogEntryAsError(jobCode, "Actuals", userName, logHandle, new List<string> { EventLogHelper.ExceptionToMessage(exc) });
                }
                else
                {
                    var successMessage = LocalizedStrings.ErrorImportingActuals;

                    this.mLogger.UpdateLogEntryAsError(jobCode, "Actuals", userName, logHandle, new List<string> { successMessage }, LocalizedStrings.ErrorImportingActualsSAPLog);

                    LogApiException(apiException, jobCode, logHandle, userName);

                    RollbackPartiallySuccessfulApiRequest(apiException.Response, logHandle, userName);
                }
            }

            // Reached only after one of the handled failures above.
            return false;
        }

        /// <summary>
        /// A reply with a null or empty TrackingItemDetails list counts as having no actuals.
        /// </summary>
        private bool HasActualsFromSAP(SyncProxy.Job jobWithTrackingDetailsAndExpenses)
        {
            return jobWithTrackingDetailsAndExpenses.TrackingItemDetails != null && jobWithTrackingDetailsAndExpenses.TrackingItemDetails.Any();
        }

        /// <summary>
        /// Gives each detail and expense lacking a currency a reference, keyed by Name, to the
        /// job's default currency. A single ObjectReference instance is shared by all of them.
        /// </summary>
        private void SetCurrenciesOnDetailsAndExpenses(string jobCode, List<TrackingItemDetailData> detailsWithExpenses)
        {
            var defaultCurrencyName = JobServices.JobFactory.GetFactory().GetJob(jobCode).DefaultCurrencyName;

            var currencyRef = new ObjectReference { Keys = new ObjectReferenceKey[] { new ObjectReferenceKey { Name = "Name", Value = defaultCurrencyName } } };
            // Both queries are lazy and run in the loops below; the expense query tests expense
            // references only, so filling detail currencies first does not change which expenses
            // it picks.
            var detailsWithBadCurrencyRef = detailsWithExpenses.Where(detail => detail.CurrencyRef == null);
            var expensesWithBadCurrencyRef = detailsWithExpenses.SelectMany(detail => detail.Expenses).Where(expense => expense.CurrencyRef == null);

            foreach (var detail in detailsWithBadCurrencyRef)
            {
                detail.CurrencyRef = currencyRef;
            }

            foreach (var expense in expensesWithBadCurrencyRef)
            {
                expense.CurrencyRef = currencyRef;
            }
        }

        /// <summary>
        /// Walks each detail's expenses from the end so RemoveAt does not shift an unvisited item
        /// into the current index. Example: with [A, B] both empty, a forward loop would remove A
        /// at 0, move B to 0, step to 1 and miss B; going backwards removes B, then A.
        /// </summary>
        private void RemoveEmptyExpenses(List<TrackingItemDetailData> trackingItemDetails)
        {
            foreach (var detail in trackingItemDetails)
            {
                if (detail.Expenses != null)
                {
                    for (var i = detail.Expenses.Count - 1; i >= 0; i--)
                    {
                        if (!this.ExpenseHasCosts(detail.Expenses[i]))
                        {
                            detail.Expenses.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An expense has costs only if Costs and CostValues exist and CostValues has at least one
        /// entry.
        /// </summary>
        private bool ExpenseHasCosts(TrackingItemDetailExpenseData expense)
        {
            return expense.Costs != null && expense.Costs.CostValues != null && expense.Costs.CostValues.Any();
        }

        /// <summary>
        /// Reads the last import time from the application setting "SAPActuals" plus the job code,
        /// parsed with DateTime.Parse in the current culture; with no setting a fixed start date is
        /// returned, so the first import covers everything since then.
        /// </summary>
        private DateTime GetLastActualsImportDate(string jobCode)
        {
            var setting = UserInterface.Utility.GetApplicationSetting("SAPActuals" + jobCode);

            if (setting != null)
            {
                return DateTime.Parse(setting.Setting);
            }

            return new DateTime(2012, 1, 1);
        }

        /// <summary>
        /// Sends SetLastActualsImportDate with the job code, time and log message, using the same
        /// request shape as SendRequest but without its error logging; a send failure propagates
        /// into the caller's catch.
        /// </summary>
        private static void UpdateLastActualsImportDate(string jobCode, DateTime lastImportDate)
        {
            var factory = JobServices.BusinessObjectFactory.ServerProxy;
            var request = new NetworkServices.Common.Request(factory.ClientUID, RequestType, false, null, new Guid[] { factory.ClientUID }, null, null);

            request.Data = new NetworkServices.Common.WorkRequest(null, "SetLastActualsImportDate", null, null, new object[] { jobCode, lastImportDate, LocalizedStrings.ActualsImportedLoggingMessage });

            factory.Send(request, false);
        }

        /// <summary>
        /// Undoes a partially applied insert. It reads the response as XML, takes the Records child
        /// of the first Insert element and the Code of the first Job element, and deletes each
        /// TrackingDetail record marked Success="true" that has a UID child. Example: one record
        /// with Success "true" and one with "false" yield one delete. A missing response, Insert,
        /// Records or Job ends the method without deleting; a failed delete is written to the event
        /// log and not rethrown.
        /// </summary>
        private static void RollbackPartiallySuccessfulApiRequest(string apiResponse, string logHandle, string userName)
        {
            if (string.IsNullOrEmpty(apiResponse))
            {
                return;
            }

            var document = XDocument.Parse(apiResponse);
            var insertRoot = document.Root.Descendants("Insert").FirstOrDefault();

            if (insertRoot == null)
            {
                return;
            }

            var recordsRoot = insertRoot.Element("Records");

            if (recordsRoot == null)
            {
                return;
            }

            var jobRoot = document.Root.Descendants("Job").FirstOrDefault();

            if (jobRoot == null)
            {
                return;
            }

            var jobCode = jobRoot.Attribute("Code").Value;
            // Each selected UID becomes a detail object carrying only a UID reference.
            var detailsWithExpenses = recordsRoot.Elements("Record").Where(recElement => recElement.Attribute("Type") != null && recElement.Attribute("Type").Value == "TrackingDetail" && recElement.Attribute("Success") != null && recElement.Attribute("Success").Value == "true").Select(element => element.Element("UID")).Where(element => element != null).Select(element => element.Value).ToList().Select(id => new TrackingItemDetailData { SelfRef = new ObjectReference("UID", id) }).Cast<DataContractObject>().ToArray();

            var dataService = new DataTransferService();
            var options = new List<NameValuePair>();
            try
            {
                dataService.DeleteObjects(jobCode, detailsWithExpenses, ref options, null);
            }
            catch (Exception exc)
            {
                EventLogHelper.WriteToLog(LocalizedStrings.UnableToRollbackApiRequest, EventLogEntryType.Error, 500);
                var apiException = exc.InnerException as ApiException;
                if (apiException != null)
                {
                    LogApiException(apiException, jobCode, logHandle, userName);
                }
            }
        }

        /// <summary>
        /// Writes the failed API request and response at Fatal level, each formatted with user
        /// name, job code and log handle.
        /// </summary>
        private static void LogApiException(ApiException apiException, string jobCode, string logHandle, string userName)
        {
            string requestMessage = string.Format(LocalizedStrings.FailedApiRequest, userName, jobCode, logHandle, apiException.Request);
            LM.Log(Level.Fatal, requestMessage);

            string responseMessage = string.Format(LocalizedStrings.FailedApiResponse, userName, jobCode, logHandle, apiException.Response);
            LM.Log(Level.Fatal, responseMessage);
        }

        /// <summary>
        /// Returns a new array with a LogHandle entry appended; the original array is not changed.
        /// </summary>
        private NameValuePair[] AddLogHandleToTransactionData(string logHandle, NameValuePair[] transMetadata)
        {
            var transmetdataList = transMetadata.ToList();
            transmetdataList.Add(new NameValuePair(LOG_HANDLE_KEY, logHandle));
            return transmetdataList.ToArray();
        }

        /// <summary>
        /// Accepts only the exact yyyyMMddHHmmss form with the invariant culture and treats it as
        /// UTC; null, empty or any other text gives null instead of an exception.
        /// </summary>
        private DateTime? ParseDateTime(string datetimestring)
        {
            DateTime parsedDate;
            if (DateTime.TryParseExact(datetimestring, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out parsedDate))
            {
                return parsedDate;
            }
            return null;
        }

        /// <summary>
        /// Used for the actuals request window; the caller converts both ends to UTC before
        /// formatting.
        /// </summary>
        private string FormatDate(DateTime date)
        {
            return date.ToString("yyyyMMdd");
        }

        private string FormatTime(DateTime time)
        {
            return time.ToString("HH:mm:ss");
        }

        /// <summary>
        /// Inserts or updates contacts through DataTransferService and records SUCCESS or the error
        /// on the "Contacts" log entry. Errors from the data service are logged, with ApiException
        /// details, and not rethrown; a failure outside that inner block, such as reading the
        /// metadata, goes to the event log through InterfaceExceptionToMessage.
        /// </summary>
        public void InsertOrUpdateContacts(string jobCode, ContactData[] contacts, List<DataContractObject> referencedData, List<NameValuePair> transactionMetadata, NameValuePair[] options)
        {
            try
            {
                var transmetaData = transactionMetadata;
                var logHandle = this.GetLogHandleFromTransactionData(transmetaData);
                var userName = this.GetUserName(transmetaData);

                try
                {
                    var dataService = new DataTransferService();
                    // The list goes by ref through a local copy of the reference, so a replacement
                    // list from the service stays local, while changes made to the list itself
                    // reach the caller's list.
                    dataService.InsertOrUpdateObjects(jobCode, contacts.Cast<DataContractObject>().ToArray(), referencedData, ref transmetaData, options);
                    this.mLogger.UpdateLogEntryWithMessage(jobCode, "Contacts", userName, logHandle, "SUCCESS", LocalizedStrings.VendorsImportedLoggingMessage);
                }
                catch (Exception exc)
                {
                    this.mLogger.UpdateLogEntryAsError(jobCode, "Contacts", userName, logHandle, new List<string> { EventLogHelper.ExceptionToMessage(exc) });

                    var apiException = exc.InnerException as ApiException;

                    if (apiException != null)
                    {
                        LogApiException(apiException, jobCode, logHandle, userName);
                    }
                }
            }
            catch (Exception exc)
            {
                this.WriteErrorToEventLog(this.InterfaceExceptionToMessage(exc, "Contacts"));
            }

        }

        /// <summary>
        /// Returns the first LogHandle entry's value, or an empty string when there is none; the
        /// budget and forecast sends treat empty as the cue to create a log entry.
        /// </summary>
        private string GetLogHandleFromTransactionData(IEnumerable<NameValuePair> transMetadata)
        {
            var pair = transMetadata.FirstOrDefault(item => item.Name == LOG_HANDLE_KEY);

            if (pair == null)
            {
                return string.Empty;
            }

            return pair.Value;
        }

        /// <summary>
        /// Same flow as InsertOrUpdateContacts, for resources, logged under "Resources".
        /// </summary>
        public void InsertOrUpdateResources(string jobCode, ResourceData[] resources, List<DataContractObject> referencedData, List<NameValuePair> transactionMetadata, NameValuePair[] options)
        {
            try
            {
                var transmetaData = transactionMetadata;
                var logHandle = this.GetLogHandleFromTransactionData(transmetaData);
                var userName = this.GetUserName(transmetaData);

                try
                {
                    var dataService = new DataTransferService();
                    dataService.InsertOrUpdateObjects(jobCode, resources.Cast<DataContractObject>().ToArray(), referencedData, ref transmetaData, options);
                    this.mLogger.UpdateLogEntryWithMessage(jobCode, "Resources", userName, logHandle, "SUCCESS", LocalizedStrings.MaterialsImportedLoggingMessage);
                }
                catch (Exception exc)
                {
                    this.mLogger.UpdateLogEntryAsError(jobCode, "Resources", userName, logHandle, new List<string> { EventLogHelper.ExceptionToMessage(exc) });

                    var apiException = exc.InnerException as ApiException;

                    if (apiException != null)
                    {
                        LogApiException(apiException, jobCode, logHandle, userName);
                    }
                }
            }
            catch (Exception exc)
            {
                this.WriteErrorToEventLog(this.InterfaceExceptionToMessage(exc, "Resources"));
            }
        }

        private void WriteErrorToEventLog(string errorMessage)
        {
            EventLogHelper.WriteToLog(errorMessage, EventLogEntryType.Error, 500);
        }

        /// <summary>
        /// Fetches a JobData holding objects of the given contract type, using an empty
        /// ObjectReference as the key. Null options become an empty array, and the metadata is
        /// copied into a list because the service takes it by ref, leaving the caller's array as it
        /// was.
        /// </summary>
        private JobData GetObjectsFromHDWebService(string jobCode, string contractObjectType, NameValuePair[] options, NameValuePair[] transactionMetadata)
        {
            var dataService = new DataTransferService();
            options = options ?? new NameValuePair[] { };
            var transmetaData = transactionMetadata.ToList();
            var key = new ObjectReference();

            return dataService.GetObjectsByKey(jobCode, contractObjectType, key, ref transmetaData, options);
        }

        /// <summary>
        /// Both proxy factories set user name credentials from the SAPUserName and SAPPassword app
        /// settings; a new proxy is built for each call and closed by UseProxy.
        /// </summary>
        private PIAsyncProxy GetPIAsyncProxy()
        {
            var proxy = new PIAsyncProxy();
            proxy.ClientCredentials.UserName.UserName = ConfigurationManager.AppSettings["SAPUserName"];
            proxy.ClientCredentials.UserName.Password = ConfigurationManager.AppSettings["SAPPassword"];
            return proxy;
        }

        private SyncProxy.TalvoNix_Sync_OutClient GetPISyncProxy()
        {
            var proxy = new SyncProxy.TalvoNix_Sync_OutClient();
            proxy.ClientCredentials.UserName.UserName = ConfigurationManager.AppSettings["SAPUserName"];
            proxy.ClientCredentials.UserName.Password = ConfigurationManager.AppSettings["SAPPassword"];
            return proxy;
        }

        /// <summary>
        /// Runs the action and closes the channel; if the action or Close throws, the channel is
        /// aborted instead and the exception rethrown. Abort avoids the further exception that
        /// Close can raise on a faulted WCF channel.
        /// </summary>
        private void UseProxy<TProxy>(TProxy proxy, Action<TProxy> proxyAction) where TProxy : ICommunicationObject
        {
            try
            {
                proxyAction(proxy);
                proxy.Close();
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Sends a work request naming methodName and args to the server proxy, addressed to this
        /// client's own ID with type RequestType, and returns the reply. Failures are logged and
        /// rethrown, so a failed scheduled-interface update ends the calling send.
        /// </summary>
        public object SendRequest(string methodName, object[] args)
        {
            var factory = JobServices.BusinessObjectFactory.ServerProxy;
            var request = new NetworkServices.Common.Request(factory.ClientUID, RequestType, false, null, new Guid[] { factory.ClientUID }, null, null);

            request.Data = new NetworkServices.Common.WorkRequest(null, methodName, null, null, args);

            try
            {
                return factory.Send(request, false);
            }
            catch (Exception exc)
            {
                LM.Log(Level.Error, "SAP Webservice is unable to send request back to SAP Server Plugin");
                LM.Log(Level.Fatal, exc);
                throw;
            }

        }
        #region IQueueManager

        public bool IsWbsInterfacePending(string jobCode)
        {
            throw new NotImplementedException("This should never be called, this method is present to just satisfy the interface");
        }
        #endregion
    }
}
