/*
 * Runs requests handed to a consumer under one of three threading models and reports their outcome
 * through each request's processed handler. Enqueue sends a request either straight to the thread
 * pool or into a shared queue, which ReceiveThreadProc drains in order, either on a dedicated
 * background thread or on one pool work item at a time. A request flagged as waiting for data
 * holds the head of the queue until ReleaseWait wakes the dedicated thread or restarts the pool
 * drain. PulseQueue restarts a stopped drain and replays failed instant responses.
 * ProcessRequestInternal wraps the abstract ProcessRequest with retries, telemetry,
 * current-request tracking and exception reporting, while mLock guards the queue and the
 * mIsThreadActive flag so at most one drain loop runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TalvoNix.CommonLogging;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.Common
{
    public abstract class BaseRequestConsumer : IRequestConsumer, IRequestCount
    {
        static BaseRequestConsumer() { }

        #region Instance Fields

        /// <summary>
        /// Identity returned by UID and shown by ToString; fixed for the life of the instance.
        /// </summary>
        private Guid mInternalUid = Guid.NewGuid();
        private ThreadingModel mThreadingModel;

        /// <summary>
        /// Monitor used only in the dedicated-thread model: CheckWait waits on it while the head
        /// request is waiting for data, and ReleaseWait pulses it.
        /// </summary>
        private object mWaitObject = new object();
        private WaitQueue mRequests = new WaitQueue();
        private Thread mReceiveThread;
        private object mLock = new object();
        /// <summary>
        /// True while a drain loop owns the queue; set and cleared only under mLock, so
        /// StartDedicatedThread and ProcessThreadPoolSingleThreadedQueue never start a second loop.
        /// </summary>
        private bool mIsThreadActive;
        private bool mIsDedicatedThread;
        /// <summary>
        /// Instant responses whose failure OnFailedRequest did not accept; PulseQueue re-enqueues
        /// and then clears them. Locked on the list itself.
        /// </summary>
        private List<IRequest> mFailedInstantResponses = new List<IRequest>();

        /// <summary>
        /// Queue-drain callback, created only for the single-threaded pool model; the per-request
        /// callback below serves the multi-threaded model and every instant response.
        /// </summary>
        private WaitCallback mQueueWaitCallback;
        private WaitCallback mWaitCallback;

        private object mCurrentRequestsLock = new object();
        /// <summary>
        /// Request being processed on each thread, filled only while IsCurrentRequestTracked is
        /// true; read through CurrentRequests to build Status.
        /// </summary>
        private Dictionary<Thread, IRequest> mCurrentRequests = new Dictionary<Thread, IRequest>();

        private bool mIsCurrentRequestTracked = false;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Milliseconds passed to Thread.Sleep between failed attempts in ProcessRequestInternal.
        /// </summary>
        protected virtual int RetryFailedRequestDelay
        {
            get { return 0; }
        }

        /// <summary>
        /// Extra attempts after the first failure: a value of N allows N + 1 calls to
        /// ProcessRequest.
        /// </summary>
        protected virtual int MaxFailedRequestRetries
        {
            get { return 0; }
        }

        /// <summary>
        /// When false, a successful result is not passed to the request's ProcessedHandler; the
        /// UnhandledException response after a thrown exception is still delivered.
        /// </summary>
        protected virtual bool InvokeRequestProcessedHandler
        {
            get { return true; }
        }

        protected virtual string DedicatedThreadName
        {
            get { return null; }
        }

        /// <summary>
        /// When true, the drain loop removes the head before processing it, so a failed request is
        /// not kept at the head and failure alone never stops the loop.
        /// </summary>
        protected virtual bool DequeueBeforeProcessRequest
        {
            get { return false; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Dedicated and single-threaded pool models turn on current-request tracking because their
        /// requests run one at a time. The dedicated thread starts here, so an override of
        /// DedicatedThreadName runs before any derived constructor body. Shutdown undoes the
        /// RequestMonitor registration.
        /// </summary>
        public BaseRequestConsumer(ThreadingModel threadingModel)
        {
            mThreadingModel = threadingModel;

            if (mThreadingModel == ThreadingModel.DedicatedThread)
            {
                mIsCurrentRequestTracked = true;
                mIsDedicatedThread = true;
                StartDedicatedThread();
            }
            else if (mThreadingModel == ThreadingModel.ThreadPoolSingleThreaded)
            {
                mIsCurrentRequestTracked = true;
                mQueueWaitCallback = new WaitCallback(ThreadPoolProcessRequestQueue);
            }

            mWaitCallback = new WaitCallback(ThreadPoolProcessRequest);
            RequestMonitor.RegisterConsumer(this);
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Calls ProcessRequest inside a dependency logger, records request and response telemetry,
        /// and marks the dependency with the outcome; if ProcessRequest throws, success stays false
        /// and the exception reaches ProcessRequestInternal.
        /// </summary>
        private bool DoProcessRequest(IRequest request, out IRequest response, out object result)
        {
            bool success = false;
            using (HDMethodDependencyLogger dependency = new HDMethodDependencyLogger(GetType().Name+".ProcessRequest", "Code", request.Type))
            {
                try
                {
                    success = ProcessRequest(request, out response, out result);
                    dependency.AddCustomRequestTelemetry(request, false);
                    if (response != null)
                    {
                        dependency.AddCustomRequestTelemetry(response);
                    }
                }
                finally
                {
                    if (LogManager.IsRequestLoggingEnabled)
                    {
                        LogManager.Log(Level.RequestLogging, "{0}.DoProcessRequest Request.UID={1} success={2}",
                            ToString(), request.UID, success);
                    }
                    dependency.Success = success;
                }

                return success;
            }
        }

        /// <summary>
        /// The subclass decides first; a false result for an instant response parks it in
        /// mFailedInstantResponses, because instant responses never sit in the queue where they
        /// could be retried.
        /// </summary>
        private bool OnFailedRequestInternal(IRequest request)
        {
            bool result = OnFailedRequest(request);

            if (!result && request.IsInstantResponse)
            {
                lock (mFailedInstantResponses)
                {
                    mFailedInstantResponses.Add(request);
                }
            }

            return result;
        }

        /// <summary>
        /// Returning true lets the drain loop dequeue the failed request and carry on; returning
        /// false leaves it at the head and stops the loop until PulseQueue.
        /// </summary>
        protected virtual bool OnFailedRequest(IRequest request)
        {
            return true;
        }

        #endregion

        #region IRequestConsumer Members

        public abstract string[] GetTypesConsumed();

        protected abstract bool ProcessRequest(IRequest request, out IRequest response, out object result);

        public virtual Guid UID
        {
            get { return mInternalUid; }
        }

        public virtual bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Only the dedicated model has a thread to stop: the queue is disposed under mLock, then
        /// the thread is given up to timeout milliseconds to end.
        /// </summary>
        public virtual void Shutdown(int timeout)
        {
            if (mThreadingModel == ThreadingModel.DedicatedThread &&
                mReceiveThread != null)
            {
                lock (mLock)
                {
                    mRequests.Dispose();
                }

                mReceiveThread.Join(timeout);
                mReceiveThread = null;
            }
            RequestMonitor.UnregisterConsumer(this);
        }

        /// <summary>
        /// Log level for an exception thrown during processing; the Critical entry naming the
        /// consumer and request is logged regardless.
        /// </summary>
        protected virtual Level GetExceptionLevel(Exception exception)
        {
            return Level.Error;
        }

        /// <summary>
        /// Instant responses go straight to the pool under every model. Other requests join the
        /// queue except in the multi-threaded model, which never uses it; a waiting-for-data
        /// request is only stored here and started later through ReleaseWait.
        /// </summary>
        public void Enqueue(IRequest request)
        {
            if (LogManager.IsRequestLoggingEnabled)
            {
                LogManager.Log(Level.RequestLogging, "{0}.Enqueue {1}", ToString(), request);
            }

            BeforeEnqueue(request);

            if (request.IsInstantResponse)
            {
                if (request.IsWaitingForData)
                {
                    throw new Exception("IRequest.IsInstantResponse and IRequest.IsWaitingForData are mutually exclusive.");
                }

                ProcessThreadPoolMultiThreadedRequest(request);
                return;
            }

            if (mThreadingModel != ThreadingModel.ThreadPoolMultiThreaded)
            {
                lock (mLock)
                {
                    mRequests.Enqueue(request);
                }
            }

            // The dedicated model does nothing further here, since its receive thread reads the
            // queue.
            if (!request.IsWaitingForData)
            {
                if (mThreadingModel == ThreadingModel.ThreadPoolMultiThreaded)
                {
                    ProcessThreadPoolMultiThreadedRequest(request);
                }
                else if (mThreadingModel == ThreadingModel.ThreadPoolSingleThreaded &&
                    request == mRequests.Peek())
                {
                    // A drain starts only when the new request is at the head; otherwise it waits
                    // behind earlier requests for a running drain or the next PulseQueue.
                    ProcessThreadPoolSingleThreadedQueue();
                }
            }
        }

        protected virtual void BeforeEnqueue(IRequest request)
        {
            // Do nothing.
        }

        /// <summary>
        /// Starts a thread only if no loop is active, so PulseQueue can restart a receive thread
        /// that ended after a kept failure without creating a second one.
        /// </summary>
        private void StartDedicatedThread()
        {
            lock (mLock)
            {
                if (!mIsThreadActive)
                {
                    mIsThreadActive = true;
                    mReceiveThread = new Thread(new ThreadStart(ReceiveThreadProc));
                    mReceiveThread.Name = DedicatedThreadName;
                    mReceiveThread.IsBackground = true;
                    ThreadHelper.OnThreadCreated(this, mReceiveThread);
                    mReceiveThread.Start();
                }
            }
        }

        /// <summary>
        /// Dedicated model: wakes the receive thread blocked in CheckWait, which rechecks
        /// IsWaitingForData. Multi-threaded model: the request was never queued, so it goes to the
        /// pool now. Single-threaded model: the drain restarts only if the released request is
        /// still at the head.
        /// </summary>
        public void ReleaseWait(IRequest request)
        {
            if (LogManager.IsRequestLoggingEnabled)
            {
                LogManager.Log(Level.RequestLogging, "{0}.ReleaseWait Request.UID={1}",
                    ToString(), request.UID);
            }

            if (mThreadingModel == ThreadingModel.DedicatedThread)
            {
                lock (mWaitObject)
                {
                    Monitor.Pulse(mWaitObject);
                }
            }
            else
            {
                if (mThreadingModel == ThreadingModel.ThreadPoolMultiThreaded)
                {
                    ProcessThreadPoolMultiThreadedRequest(request);
                }
                else if (mThreadingModel == ThreadingModel.ThreadPoolSingleThreaded &&
                    request == mRequests.Peek())
                {
                    ProcessThreadPoolSingleThreadedQueue();
                }
            }
        }

        /// <summary>
        /// Replays failed instant responses first, then restarts the drain for the queued models;
        /// the multi-threaded model has no loop to restart.
        /// </summary>
        public void PulseQueue()
        {
            if (LogManager.IsRequestLoggingEnabled)
            {
                LogManager.Log(Level.RequestLogging, "{0}.PulseQueue", ToString());
            }

            lock (mFailedInstantResponses)
            {
                // A replayed request that fails again blocks on this lock in
                // OnFailedRequestInternal until Clear has run, so it is added back afterwards
                // rather than lost.
                foreach (IRequest request in mFailedInstantResponses)
                {
                    Enqueue(request);
                }
                mFailedInstantResponses.Clear();
            }

            switch (mThreadingModel)
            {
                case ThreadingModel.DedicatedThread:
                    StartDedicatedThread();
                    break;
                case ThreadingModel.ThreadPoolSingleThreaded:
                    ProcessThreadPoolSingleThreadedQueue();
                    break;
            }
        }

        private void ProcessThreadPoolMultiThreadedRequest(IRequest request)
        {
            ThreadPool.QueueUserWorkItem(mWaitCallback, request);
        }

        /// <summary>
        /// The flag check under mLock means one pool work item drains the queue at a time; calls
        /// made while it runs do nothing.
        /// </summary>
        private void ProcessThreadPoolSingleThreadedQueue()
        {
            lock (mLock)
            {
                if (!mIsThreadActive)
                {
                    mIsThreadActive = true;
                    ThreadPool.QueueUserWorkItem(mQueueWaitCallback, null);
                }
            }
        }

        /// <summary>
        /// Runs one request on a pool thread; the result of OnFailedRequestInternal is not needed
        /// because there is no queue entry to keep or remove.
        /// </summary>
        private void ThreadPoolProcessRequest(Object state)
        {
            ThreadHelper.OnThreadCreated(this, Thread.CurrentThread);

            IRequest request = (IRequest)state;
            if (!ProcessRequestInternal(request))
            {
                OnFailedRequestInternal(request);
            }
        }

        private void ThreadPoolProcessRequestQueue(Object state)
        {
            ThreadHelper.OnThreadCreated(this, Thread.CurrentThread);
            ReceiveThreadProc();
        }

        /// <summary>
        /// Drain loop shared by the dedicated thread and the single-threaded pool item. Each pass
        /// peeks the head, waits or yields if it is waiting for data, processes it, and removes it
        /// only on success or when OnFailedRequest accepts the failure. Every break clears
        /// mIsThreadActive so a later PulseQueue, ReleaseWait or Enqueue can start a new loop; an
        /// exception is logged and rethrown.
        /// </summary>
        private void ReceiveThreadProc()
        {
            lock (mLock)
            {
                mIsThreadActive = true;
            }

            try
            {
                while (true)
                {
                    IRequest request;

                    // The dedicated thread uses WaitPeek and the pool item uses Peek; in both
                    // cases a null head ends the loop.
                    if (mIsDedicatedThread)
                    {
                        request = mRequests.WaitPeek() as IRequest;
                    }
                    else
                    {
                        request = mRequests.Peek() as IRequest;
                    }

                    if (request == null)
                    {
                        lock (mLock)
                        {
                            mIsThreadActive = false;
                        }
                        break;
                    }

                    if (DequeueBeforeProcessRequest)
                    {
                        lock (mLock)
                        {
                            mRequests.Dequeue();
                        }
                    }

                    // A true result means the pool drain gave up its turn for ReleaseWait to
                    // resume.
                    if (CheckWait(request))
                    {
                        break;
                    }

                    // OnFailedRequestInternal runs only after a failed attempt. Example:
                    // processing fails and OnFailedRequest returns false, so dequeue is false and
                    // the head stays for the next PulseQueue.
                    bool dequeue = (ProcessRequestInternal(request) || OnFailedRequestInternal(request)) && !DequeueBeforeProcessRequest;
                    request = null;

                    lock (mLock)
                    {
                        if (dequeue)
                        {
                            mRequests.Dequeue();
                        }

                        // The loop stops when a failed head is kept; the pool drain also stops on
                        // an empty queue, while the dedicated thread goes back to WaitPeek.
                        if ((!dequeue && !DequeueBeforeProcessRequest) ||
                            (!mIsDedicatedThread && mRequests.Count == 0))
                        {
                            mIsThreadActive = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.Log(e);
                throw;
            }
        }

        /// <summary>
        /// Returns true only in the pool model when the head still waits for data: the drain clears
        /// mIsThreadActive and frees its pool thread instead of blocking. The dedicated thread
        /// blocks on mWaitObject, looping because each pulse only prompts a recheck of
        /// IsWaitingForData.
        /// </summary>
        private bool CheckWait(IRequest request)
        {
            if (mIsDedicatedThread)
            {
                lock (mWaitObject)
                {
                    while (request.IsWaitingForData)
                    {
                        if (LogManager.IsRequestLoggingEnabled)
                        {
                            LogManager.Log(Level.RequestLogging, "{0}.CheckWait is waiting on Request.UID={1}",
                                ToString(), request.UID);
                        }

                        Monitor.Wait(mWaitObject);
                    }
                }
            }
            else
            {
                lock (mLock)
                {
                    if (request.IsWaitingForData)
                    {
                        if (LogManager.IsRequestLoggingEnabled)
                        {
                            LogManager.Log(Level.RequestLogging, "{0}.CheckWait is waiting on Request.UID={1}",
                                ToString(), request.UID);
                        }

                        mIsThreadActive = false;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Retry loop around DoProcessRequest. Returns true on success after calling
        /// ProcessedHandler, or once the last attempt has thrown and an UnhandledException response
        /// carrying the exception has been sent; returns false only when every attempt returned
        /// false without throwing. Example with MaxFailedRequestRetries 2: retry goes 2, 1, 0, -1,
        /// giving three attempts and two sleeps.
        /// </summary>
        private bool ProcessRequestInternal(IRequest request)
        {
            using (HDMethodDependencyLogger dependency = new HDMethodDependencyLogger(GetType().Name + ".ProcessRequestInternal", "Code", request.Type, isTopLevelActivity: true))
            {
                dependency.AddCustomRequestTelemetry(request, false);

                IRequest response = null;
                object result = null;
                int retry = MaxFailedRequestRetries;

                try
                {
                    if (request is Request)
                    {
                        ((Request)request).StartExecutionTimer();
                    }

                    while (retry >= 0)
                    {
                        bool success = false;
                        Exception exception = null;

                        try
                        {
                            if (LogManager.IsRequestLoggingEnabled)
                            {
                                LogManager.Log(Level.RequestLogging, "{0}.ProcessRequestInternal Request.UID={1}",
                                    ToString(), request.UID);
                            }

                            // Read once, so the add and the removal below stay paired even if the
                            // property changes during processing.
                            bool isCurrentRequestTracked = IsCurrentRequestTracked;
                            try
                            {
                                if (isCurrentRequestTracked)
                                {
                                    lock (mCurrentRequestsLock)
                                    {
                                        mCurrentRequests[Thread.CurrentThread] = request;
                                    }
                                }
                                success = DoProcessRequest(request, out response, out result);
                            }
                            finally
                            {
                                if (isCurrentRequestTracked)
                                {
                                    lock (mCurrentRequestsLock)
                                    {
                                        mCurrentRequests.Remove(Thread.CurrentThread);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The exception sent in the UnhandledException response is unwrapped
                            // from TargetInvocationException, while both log entries use the
                            // exception as caught.
                            if (e is TargetInvocationException)
                            {
                                exception = e.InnerException;
                            }
                            else
                            {
                                exception = e;
                            }
                            LogManager.Log(Level.Critical, "Error executing request:{0}{1}{0}{2}",
                                Environment.NewLine, this, request);
                            LogManager.Log(GetExceptionLevel(e), e);
                        }

                        if (success)
                        {
                            if (InvokeRequestProcessedHandler && request.ProcessedHandler != null)
                            {
                                request.ProcessedHandler(request.ResponseUID, response, result);
                            }

                            return true;
                        }
                        else if (--retry >= 0)
                        {
                            Thread.Sleep(RetryFailedRequestDelay);
                        }
                        else if (exception != null)
                        {
                            if (request.ProcessedHandler != null)
                            {
                                result = null;
                                response = request.CreateResponse("UnhandledException");
                                response.Data = exception;
                                request.ProcessedHandler(request.ResponseUID, response, result);
                            }

                            // The thrown exception has been reported to the handler, so the
                            // request counts as handled and the drain loop dequeues it.
                            return true;
                        }
                    }
                }
                finally
                {
                    // Errors from the timer or the monitor are logged and swallowed so they cannot
                    // replace the method's result or exception.
                    try
                    {
                        if (request is Request)
                        {
                            ((Request)request).StopExecutionTimer();
                            RequestMonitor.OnRequestComplete(this, request);
                        }
                    }
                    catch (Exception e)
                    {
                        LogManager.Log(e);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Writable at any time; ProcessRequestInternal reads it once per attempt.
        /// </summary>
        public bool IsCurrentRequestTracked
        {
            get { return mIsCurrentRequestTracked; }
            set { mIsCurrentRequestTracked = value; }
        }

        #endregion

        /// <summary>
        /// Counts queued requests only; in the multi-threaded model the queue is never filled, so
        /// this stays zero.
        /// </summary>
        public int RequestCount
        {
            get { return mRequests.Count; }
        }

        protected IRequest PeekNextRequest()
        {
            return mRequests.Peek() as IRequest;
        }

        /// <summary>
        /// True only on the dedicated model's receive thread; mReceiveThread is set only by
        /// StartDedicatedThread, so pool threads never match.
        /// </summary>
        protected bool IsDedicatedReceiveThread
        {
            get { return Thread.CurrentThread == mReceiveThread; }
        }

        /// <summary>
        /// Snapshot copied under the lock, giving callers a stable array while processing threads
        /// keep adding and removing entries.
        /// </summary>
        internal IRequest[] CurrentRequests
        {
            get
            {
                lock (mCurrentRequestsLock)
                {
                    return mCurrentRequests.Values.ToArray();
                }
            }
        }

        #region Override

        public override string ToString()
        {
            return String.Format("{0} ({1})", GetType().Name, UID);
        }

        #endregion

        /// <summary>
        /// Serializable monitoring snapshot of a consumer. RequestCount is -1 for consumers that
        /// are not BaseRequestConsumer; otherwise it adds the queue count to the number of tracked
        /// in-progress requests, whose texts are joined with a blank line between them.
        /// </summary>
        [Serializable]
        public class Status
        {
            public Status(IRequestConsumer consumer)
            {
                ConsumerString = consumer.ToString();
                var baseRequestConsumer = consumer as BaseRequestConsumer;

                string[] currentRequestStrings = null;
                int requestCount = baseRequestConsumer == null ? -1 : baseRequestConsumer.RequestCount;
                if (baseRequestConsumer != null)
                {
                    var currentRequets = baseRequestConsumer.CurrentRequests;
                    requestCount += currentRequets.Length;

                    currentRequestStrings = currentRequets.ToList().ConvertAll(x => x == null ? null : x.ToString()).ToArray();
                }

                var pendingRequest = baseRequestConsumer == null ? null : baseRequestConsumer.PeekNextRequest();
                CurrentRequestString = currentRequestStrings == null ? null : String.Join(Environment.NewLine + Environment.NewLine, currentRequestStrings);
                PendingRequestString = pendingRequest == null || currentRequestStrings != null ? null : pendingRequest.ToString();
                RequestCount = requestCount;
            }

            public string ConsumerString { get; set; }

            public string CurrentRequestString { get; set; }
            public string PendingRequestString { get; set; }
            public int RequestCount { get; set; }
            public Guid[] LoadedJobUIDs { get; set; }
        }
    }
}
