/*
 * Keeps one FIFO queue per job code and drains each on its own thread-pool worker, so requests for
 * the same job run one at a time in enqueue order while different jobs run in parallel. The first
 * request for a job creates the queue and starts ProcessQueue. That worker dequeues under mLock,
 * and once it finds the queue empty it removes it in the same locked step, so a later enqueue just
 * starts a fresh queue and worker. A per-job counter tracks pending WBS requests and open batched
 * jobs, and both dictionaries are only touched while mLock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    /// <summary>
    /// Handles the queueing and processing of SAP integration requests.
    /// Must ensure all requests for a given job must be performed in the order they are queued.
    /// </summary>
    public class RequestQueueManager
    {
        /// <summary>
        /// Holds only jobs whose worker is still running; the worker removes its own entry when the
        /// queue runs dry.
        /// </summary>
        private readonly Dictionary<string, RequestQueue> mQueuesByJob;
        /// <summary>
        /// Per job, the number of pending WBS requests plus batched jobs opened but not yet closed;
        /// read by IsWbsInterfacePending.
        /// </summary>
        private readonly Dictionary<string, int> mWbsInterfaceCountInProgressByJob;
        /// <summary>
        /// Guards both dictionaries; Monitor locks are reentrant, so methods that take it may call
        /// each other while it is held.
        /// </summary>
        private readonly object mLock = new object();
        private readonly ISAPLogger mLogger;

        public RequestQueueManager()
        {
            mLogger = SAPLogger.GetSAPLogger();
            mQueuesByJob = new Dictionary<string, RequestQueue>();
            mWbsInterfaceCountInProgressByJob = new Dictionary<string, int>();
        }

        public void EnqueueRequest(string jobCode, IntegrationRequest request)
        {
            lock (mLock)
            {
                // Counted at enqueue time so IsWbsInterfacePending reports true even before the
                // worker reaches the request.
                IncrementWbsInterfacePending(jobCode, request);
                RequestQueue queue;
                if (mQueuesByJob.TryGetValue(jobCode, out queue))
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Enqueuing request for {0} into existing queue", Description(jobCode, request)));
                    LogManager.Log(Level.Trace, string.Format("Enqueuing request for {0} into existing queue", Description(jobCode, request)));
                    queue.Enqueue(request);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Enqueuing request for {0} into new queue", Description(jobCode, request)));
                    LogManager.Log(Level.Trace, string.Format("Enqueuing request for {0} into new queue", Description(jobCode, request)));
                    EnqueueRequestToNewQueue(jobCode, request);
                }
            }
            // When called directly this runs after the lock is released; when called from
            // EnqueueMultipleRequests the outer lock is still held.
            mLogger.UpdateLogEntry(jobCode, request.InterfaceName, request.UserName, request.LogHandle, "QUEUED");
        }

        public void EnqueueMultipleRequests(string jobCode, List<IntegrationRequest> requests)
        {
            // The outer lock keeps the whole list contiguous in the job's queue, so no other
            // caller's request for the same job is interleaved; the nested lock in EnqueueRequest
            // re-enters it.
            lock (mLock)
            {
                foreach (IntegrationRequest request in requests)
                {
                    EnqueueRequest(jobCode, request);
                }
            }
        }

        public bool IsWbsInterfacePending(string jobCode)
        {
            lock (mLock)
            {
                int count;
                return mWbsInterfaceCountInProgressByJob.TryGetValue(jobCode, out count) && count > 0;
            }
        }

        private void IncrementWbsInterfacePending(string jobCode, IntegrationRequest request)
        {
            // Example: a request with OpenBatchedJob set and InterfaceName "WBS" adds 2, while a
            // plain request for any other interface adds nothing. The batch part is only taken
            // back when a later request with CloseBatchedJob finishes, so the count stays above
            // zero for the whole batch.
            var delta = 0;
            if (request.OpenBatchedJob)
            {
                delta += 1;
            }

            if (request.InterfaceName == "WBS" || request.InterfaceName == "WBS-ACUR")
            {
                delta += 1;
            }

            UpdateWbsInterfacePending(jobCode, delta);
        }

        private void DecrementWbsInterfacePending(string jobCode, IntegrationRequest request)
        {
            var delta = 0;
            // Mirrors IncrementWbsInterfacePending but keys the batch part on CloseBatchedJob, so
            // the +1 from an opening request is balanced by the closing request rather than by
            // itself.
            if (request.CloseBatchedJob)
            {
                delta -= 1;
            }

            if (request.InterfaceName == "WBS" || request.InterfaceName == "WBS-ACUR")
            {
                delta -= 1;
            }

            UpdateWbsInterfacePending(jobCode, delta);
        }

        /// <summary>
        /// Callers must hold mLock. A missing key reads as 0, and the result is clamped at 0, so an
        /// unmatched decrement (count 0, delta -1) stores 0 instead of going negative.
        /// </summary>
        private void UpdateWbsInterfacePending(string jobCode, int delta)
        {
            if (delta != 0)
            {
                int count;
                mWbsInterfaceCountInProgressByJob.TryGetValue(jobCode, out count);
                count += delta;
                if (count < 0)
                {
                    count = 0;
                }
                mWbsInterfaceCountInProgressByJob[jobCode] = count;
            }
        }

        public List<RequestQueueInfo> GetSnapshotOfAllQueues()
        {
            lock (mLock)
            {
                // Copies each queue into a RequestQueueInfo while locked, so callers can read the
                // result without the lock.
                return mQueuesByJob.Values.Select(q => new RequestQueueInfo(q)).ToList();
            }
        }

        public void BypassCurrentInterface(string jobCode, string logHandle, string bypassMessage)
        {
            lock (mLock)
            {
                RequestQueue queue;
                if (mQueuesByJob.TryGetValue(jobCode, out queue))
                {
                    IntegrationRequest request = queue.CurrentlyProcessingRequest;
                    // The log handle must match the request now running; if the worker has moved
                    // on, nothing is marked. Only the Bypassed flag and the log entry are changed
                    // here.
                    if (request != null && request.LogHandle == logHandle)
                    {
                        request.Bypassed = true;
                        mLogger.UpdateLogEntryWithMessage(jobCode, request.InterfaceName, request.UserName, request.LogHandle, "BYPASSED", bypassMessage);
                    }
                }
            }
        }

        public void ClearQueue(string jobCode)
        {
            lock (mLock)
            {
                RequestQueue queue;
                if (mQueuesByJob.TryGetValue(jobCode, out queue))
                {
                    // The snapshot is taken first because Clear empties the queue, and the
                    // cancelled log entries are built from the snapshot.
                    RequestQueueInfo queueInfo = new RequestQueueInfo(queue);
                    queue.Clear();
                    // The counter is dropped along with the queued requests. A request still
                    // running will later decrement the missing entry, which
                    // UpdateWbsInterfacePending recreates at 0.
                    mWbsInterfaceCountInProgressByJob.Remove(jobCode);

                    // The logger calls for each entry run on a pool thread, outside mLock.
                    ThreadPool.QueueUserWorkItem(CancelQueuedLogEntries, queueInfo);
                }
            }
        }

        /// <summary>
        /// Each logging failure is caught per entry in MarkLogEntryCancelled, so one failure does
        /// not stop the rest from being marked.
        /// </summary>
        private void CancelQueuedLogEntries(object requestQueueInfo)
        {
            RequestQueueInfo queueInfo = (RequestQueueInfo)requestQueueInfo;
            foreach (IntegrationRequestInfo request in queueInfo.Requests)
            {
                MarkLogEntryCancelled(queueInfo.JobCode, request);
            }
        }

        private void MarkLogEntryCancelled(string jobCode, IntegrationRequestInfo requestInfo)
        {
            try
            {
                mLogger.UpdateLogEntry(jobCode, requestInfo.InterfaceName, requestInfo.UserName, requestInfo.LogHandle, "CANCELLED");
            }
            catch (Exception e)
            {
                EventLogHelper.WriteToLog(string.Format(LocalizedStrings.FailedToUpdateLogStatus, requestInfo.LogHandle, jobCode, 
                    EventLogHelper.ExceptionToMessage(e)), System.Diagnostics.EventLogEntryType.Error, 500);
            }
        }

        private void EnqueueRequestToNewQueue(string jobCode, IntegrationRequest request)
        {
            RequestQueue queue = new RequestQueue(jobCode);
            queue.Enqueue(request);
            mQueuesByJob.Add(jobCode, queue);
            // Called under mLock, so the queue is registered before its worker can try to dequeue
            // from it or remove it.
            ThreadPool.QueueUserWorkItem(ProcessQueue, queue);
        }

        private void RemoveQueue(RequestQueue queue)
        {
            // Already held when called from ProcessQueue; re-entering keeps the empty check and
            // the removal atomic with respect to EnqueueRequest.
            lock (mLock)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Removing queue for job {0}", queue.JobCode));
                mQueuesByJob.Remove(queue.JobCode);
                mWbsInterfaceCountInProgressByJob.Remove(queue.JobCode);
            }
        }

        private void ProcessQueue(object state)
        {
            RequestQueue queue = state as RequestQueue;
            IntegrationRequest request = null;
            while (true)
            {
                lock (mLock)
                {
                    // The dequeue and emptiness check share the lock with EnqueueRequest, so each
                    // request is either taken by this worker or, after removal, starts a new
                    // queue; none is stranded.
                    if (!queue.TryDequeue(ref request))
                    {
                        // Queue is empty, stop processing it
                        RemoveQueue(queue);
                        break;
                    }
                }
                try
                {
                    // Runs outside the lock so a long action or poll wait does not block other
                    // jobs.
                    ProcessRequest(request, queue);
                }
                catch (Exception e)
                {
                    // One failed request must not stop the rest of the job's queue from draining.
                    EventLogHelper.WriteToLog(string.Format("Request for {0} failed: {1}", Description(queue.JobCode, request),
                        EventLogHelper.ExceptionToMessage(e)), System.Diagnostics.EventLogEntryType.Error, 500);
                }
            }
        }

        private void ProcessRequest(IntegrationRequest request, RequestQueue queue)
        {
            try
            {
                // Published so BypassCurrentInterface can find the running request; it is cleared
                // again in the outer finally.
                queue.CurrentlyProcessingRequest = request;
                System.Diagnostics.Trace.WriteLine(string.Format("Processing request for {0}", Description(queue.JobCode, request)));
                SAPLogger.GetSAPLogger().UpdateLogEntry(queue.JobCode, request.InterfaceName, request.UserName, request.LogHandle, "HD PROCESSING");

                try
                {
                    // Opening a batch enters the job scope and loads the job. The matching close
                    // in the finally runs even if Action throws, so the scope is still exited.
                    if (request.OpenBatchedJob)
                    {
                        JobScope.Enter(queue.JobCode);
                        PreloadJobForBatching(queue.JobCode);
                    }

                    request.Action();
                }
                finally
                {
                    if (request.CloseBatchedJob)
                    {
                        CloseBatchedJob(queue.JobCode);
                        JobScope.Exit(queue.JobCode);
                    }
                }

                // After the action, the worker waits for the LogPoller callback before taking the
                // next request, for at most LogPoller.TimeoutMinutes. The WaitOne result is
                // ignored, so a timeout simply lets the queue move on.
                ManualResetEvent completeEvent = new ManualResetEvent(false);
                Action<bool, SAPLogEntry, object> delayedAction = (completed, logEntry, state) =>
                {
                    completeEvent.Set();
                };

                queue.LogPoller = new LogPoller(mLogger, request.LogHandle, delayedAction, queue.JobCode, request, request.InterfaceName);
                completeEvent.WaitOne(new TimeSpan(0, LogPoller.TimeoutMinutes, 0));
            }
            finally
            {
                queue.CurrentlyProcessingRequest = null;
                lock (mLock)
                {
                    // Taken under mLock because the counter dictionary is shared with enqueuing
                    // threads.
                    DecrementWbsInterfacePending(queue.JobCode, request);
                }
            }
        }

        private void PreloadJobForBatching(string jobCode)
        {
            Job job = JobFactory.GetFactory().GetJob(jobCode);
            // Loads only when the job is not already loaded; exceptions from the tracking-form
            // handler are swallowed so they do not stop the batch.
            if (!job.IsLoaded)
            {
                job.Load(true, false, true);
                try
                {
                    ProgressItemFactory.GetFactory().HandleJobTrackingFormOpened(job);
                }
                catch (Exception)
                {
                }
            }
        }

        private void CloseBatchedJob(string jobCode)
        {
            Job job = JobFactory.GetFactory().GetJob(jobCode);
            // Close runs only for a loaded job, after the tracking-form handler, whose exceptions
            // are swallowed.
            if (job.IsLoaded)
            {
                try
                {
                    ProgressItemFactory.GetFactory().HandleJobTrackingFormClosed(job);
                }
                catch (Exception)
                {
                }
                job.Close();
            }
        }

        private string Description(string jobCode, IntegrationRequest request)
        {
            // Example: job "job1", interface "int1" and handle "LogHandle1" give "job1:int1
            // (LogHandle1)".
            return string.Format("{0}:{1} ({2})", jobCode, request.InterfaceName, request.LogHandle);
        }
    }
}
