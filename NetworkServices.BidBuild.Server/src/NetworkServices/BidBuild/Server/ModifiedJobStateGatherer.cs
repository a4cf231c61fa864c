/*
 * Collects the modified state of a job from remote clients for a load request, keyed by the
 * original request UID. A gather request registers a placeholder result for that UID. It then
 * repeatedly picks a client, preferring those that have sent a ready notification, in arrival
 * order. The chosen client is asked asynchronously, and the table is polled until the callback
 * replaces the placeholder or that client disconnects. Ready notifications, the send callback and
 * the gather loop share the result table and the ready-client table, each locked on its SyncRoot.
 * A bounded queue of finished UIDs lets late notifications be told apart from unexpected ones.
 * Afterwards every remote consumer is told to clear the state, and the entries are removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using TalvoNix.CommonLogging;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
    public class ModifiedJobStateGatherer : BaseRequestConsumer
    {
        /// <summary>
        /// Creates the single instance on the first call and ignores later calls. Instance stays
        /// null until this runs.
        /// </summary>
        public static void Initialize(NetworkBidBuildServer server)
        {
            if (mInstance == null)
            {
                mInstance = new ModifiedJobStateGatherer(server);
            }
        }

        public static ModifiedJobStateGatherer Instance { get { return mInstance; } }

        /// <summary>
        /// A placeholder that is compared by reference. Any real result, including null, differs
        /// from it and counts as complete.
        /// </summary>
        private static readonly object mNeedsResult = new object();

        /// <summary>
        /// Maps OriginalRequestUID to ModifiedJobState result (mNeedsResult if results are not complete yet).
        /// </summary>
        private Hashtable mModifiedStates = new Hashtable();

        /// <summary>
        /// Maps each original request UID to a List&lt;Guid&gt; of sender UIDs that reported ready,
        /// in arrival order. Each list is locked on itself when read or changed.
        /// </summary>
        private Hashtable mAvailableClientUids = new Hashtable();

        /// <summary>
        /// Holds the most recent finished request UIDs, up to MaxCompletedRequestUids (1000).
        /// </summary>
        private Queue<Guid> mCompletedRequestUids = new Queue<Guid>(MaxCompletedRequestUids);
        private object mCompletedRequestUidsLock = new object();

        private const int MaxCompletedRequestUids = 1000;

        private static ModifiedJobStateGatherer mInstance;

        private NetworkBidBuildServer mServer;
        private AsyncResponseEventHandler mCallback;

        // The constructor is private; the single instance is created through Initialize.
        private ModifiedJobStateGatherer(NetworkBidBuildServer server)
            : base(ThreadingModel.RequestConsumer)
        {
            this.IsCurrentRequestTracked = true;
            mServer = server;
            // One delegate is reused for every BeginSend. The send context it receives is the
            // original request UID.
            mCallback = new AsyncResponseEventHandler(HandleGetModifiedStateComplete);
        }

        public override string[] GetTypesConsumed()
        {
            return new string[] { "GatherModifiedJobStateRequest", "ModifiedJobStateReadyNotification" };
        }

        protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
        {
            response = null;
            result = null;

            if (request.Type == "GatherModifiedJobStateRequest")
            {
                response = GatherModifiedJobState(request);
            }
            else if (request.Type == "ModifiedJobStateReadyNotification")
            {
                ProcessModifiedJobStateReadyNotification(request);
            }

            return true;
        }

        /// <summary>
        /// A notification may arrive before the matching gather has registered. In that case the
        /// list is created here, and the gather later reuses it rather than creating its own.
        /// </summary>
        private void ProcessModifiedJobStateReadyNotification(IRequest request)
        {
            Guid originalRequestUid = (Guid)request.Data;

            List<Guid> availableConsumerUids;

            lock (mAvailableClientUids.SyncRoot)
            {

                availableConsumerUids = (List<Guid>)mAvailableClientUids[originalRequestUid];
                if (availableConsumerUids == null)
                {
                    // The completed-queue lock is taken inside the table lock here. The finally
                    // block in GatherModifiedJobState takes these locks one after the other, never
                    // nested the other way round.
                    lock (mCompletedRequestUidsLock)
                    {
                        if (mCompletedRequestUids.Contains(originalRequestUid))
                        {
                            LogManager.Log(Level.Debug, "ModifiedJobStateGatherer received {0} from Sender UID={1} for Original Request UID={2} after ModifiedJobState was already received", request.Type, request.SenderUID, originalRequestUid);
                            // A UID that is still in the recent completed queue means the gather
                            // has already finished, so the notification is dropped without
                            // creating an entry.
                            return;
                        }
                    }

                    LogManager.Log(Level.Error, "ModifiedJobStateGatherer received unexpected {0} from Sender UID={1} for Original Request UID={2}", request.Type, request.SenderUID, originalRequestUid);
                    availableConsumerUids = new List<Guid>();
                    mAvailableClientUids.Add(originalRequestUid, availableConsumerUids);
                }
            }

            // The sender is appended outside the table lock, under the list's own lock.
            // GetNextAvailableConsumer reads the list under that same lock.
            lock (availableConsumerUids)
            {

                availableConsumerUids.Add(request.SenderUID);
            }

            LogManager.Log(Level.Debug, "ModifiedJobStateGatherer received {0} from Sender UID={1} for Original Request UID={2}", request.Type, request.SenderUID, originalRequestUid);
        }

        /// <summary>
        /// The request data must contain "JobUID", "OriginalRequestUID" and an ArrayList of
        /// IRequestConsumer under "RemoteConsumers". If no client supplies a state, the response is
        /// returned without its Data set.
        /// </summary>
        private IRequest GatherModifiedJobState(IRequest request)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            using (HDMethodDependencyLogger logger = new HDMethodDependencyLogger("ModifiedJobStateGatherer.GatherModifiedJobState", "Code"))
            {
                logger.Success = false;
                IRequest response = request.CreateResponse("GetModifiedJobStateResponse");

                Guid jobUid = (Guid)request.GetDataValue("JobUID");
                Guid originalRequestUid = (Guid)request.GetDataValue("OriginalRequestUID");
                ArrayList remoteConsumers = (ArrayList)request.GetDataValue("RemoteConsumers");
                List<Guid> availableConsumerUids = null;
                bool registered = false;

                logger.CustomProperties["JobUID"] = jobUid;
                logger.CustomProperties["OriginalRequestUID"] = originalRequestUid;
                logger.CustomProperties["NumberOfRemoteConsumers"] = remoteConsumers.Count;

                try
                {
                    lock (mModifiedStates.SyncRoot)
                    {
                        // Hashtable.Add throws on a UID that is already registered. In that case
                        // registered stays false, so the finally block does not remove the other
                        // gather's entries.
                        mModifiedStates.Add(originalRequestUid, mNeedsResult);
                        registered = true;
                    }

                    lock (mAvailableClientUids.SyncRoot)
                    {

                        availableConsumerUids = (List<Guid>)mAvailableClientUids[originalRequestUid];
                        if (availableConsumerUids == null)
                        {
                            availableConsumerUids = new List<Guid>();
                            mAvailableClientUids.Add(originalRequestUid, availableConsumerUids);
                        }
                    }

                    LogManager.Log(Level.Debug, "ModifiedJobStateGatherer waiting to receive {0} for Original Request UID={1} from {2} clients in Job UID={3}", "ModifiedJobStateReadyNotification", originalRequestUid, remoteConsumers.Count, jobUid);

                    // The boolean result is ignored; success shows only as response.Data being
                    // filled in.
                    GetModifiedJobState(request, response, jobUid, originalRequestUid, remoteConsumers, availableConsumerUids);

                    Guid[] remoteConsumerUids = new Guid[remoteConsumers.Count];
                    for (int i = 0; i < remoteConsumers.Count; i++)
                    {
                        remoteConsumerUids[i] = ((IRequestConsumer)remoteConsumers[i]).UID;
                    }

                    // The clear request goes to every remote consumer, whether or not a state was
                    // obtained. It is skipped if an exception occurred earlier.
                    IRequest irequest = new Request(mServer.ClientUID, "ClearModifiedJobStateRequest", false, remoteConsumerUids);
                    irequest.Data = originalRequestUid;
                    mServer.Post(irequest, false);
                }
                finally
                {
                    if (registered)
                    {
                        lock (mModifiedStates.SyncRoot)
                        {
                            mModifiedStates.Remove(originalRequestUid);
                        }

                        lock (mAvailableClientUids.SyncRoot)
                        {
                            mAvailableClientUids.Remove(originalRequestUid);
                        }
                    }

                    // The UID is recorded as completed even when registration failed. When the
                    // count reaches 1001, the oldest entry is dropped, which keeps 1000.
                    lock (mCompletedRequestUidsLock)
                    {
                        mCompletedRequestUids.Enqueue(originalRequestUid);

                        if (mCompletedRequestUids.Count > MaxCompletedRequestUids)
                        {
                            mCompletedRequestUids.Dequeue();
                        }
                    }
                    sw.Stop();

                    LogManager.LogImportant(Level.Detail, $"Job: ({jobUid}) - gathering modified job state from peers for load request {originalRequestUid} took {sw.ElapsedMilliseconds} ms.");
                }

                // Success is marked only when the try block finished without throwing.
                logger.Success = true;

                return response;

            }
        }

        /// <summary>
        /// The outer loop picks one untried client at a time, and the inner loop waits on that
        /// client. The loop ends when a result arrives or when GetNextAvailableConsumer returns
        /// null.
        /// </summary>
        private bool GetModifiedJobState(IRequest irequest, IRequest response, Guid jobUid, Guid originalRequestUid, ArrayList remoteConsumers, List<Guid> availableConsumerUids)
        {
            bool success = false;

            Guid[] target = new Guid[] { mServer.ClientUID };
            IRequestConsumer[] consumers = (IRequestConsumer[])remoteConsumers.ToArray(typeof(IRequestConsumer));

            HashSet<Guid> consumersAttempted = new HashSet<Guid>();
            Request logRequest = irequest as Request;

            while (success == false)
            {
                IRequestConsumer consumer = GetNextAvailableConsumer(consumers, consumersAttempted, availableConsumerUids);

                if (consumer == null)
                {
                    LogManager.LogImportant(Level.Error, "No users available to provide a modified job state (Original Request UID={0}) (Job UID={1}).", originalRequestUid, jobUid);
                    break;
                }

                // The request is addressed to the chosen client and names the server's own
                // ClientUID as the target. The original request UID is passed as the send context,
                // so the callback can find the table entry.
                IRequest request = new Request(mServer.ClientUID, "GetModifiedJobStateRequest", true, new Guid[] { consumer.UID }, target);
                request.AppendDataValue("RespondWithModifiedJobState", true);
                request.AppendDataValue("OriginalRequestUID", originalRequestUid);
                if (logRequest != null)
                {
                    logRequest.SetTagValue("CurrentConsumer", consumer.ToString());
                    logRequest.SetTagValue("GetModifiedJobStateRequest", request.ToString());
                }

                LogManager.LogImportant(Level.Debug, "ModifiedJobStateGatherer requesting ModifiedJobState from {0} for Original Request UID={1} Job UID={2}", consumer, originalRequestUid, jobUid);
                mServer.BeginSend(request, false, originalRequestUid, mCallback);

                int sleepMilliseconds = 100;
                // Polls every 100 ms. Only a disconnect ends the wait for a client, so a connected
                // client that never replies is polled indefinitely.
                while (success == false)
                {
                    Thread.Sleep(sleepMilliseconds);

                    lock (mModifiedStates.SyncRoot)
                    {
                        // Any reply carrying this UID is accepted, even one from a client that was
                        // already given up on.
                        if (mModifiedStates[originalRequestUid] != mNeedsResult)
                        {
                            success = true;
                            response.Data = mModifiedStates[originalRequestUid];
                            // Removing the entry here makes later callbacks for this UID fall into
                            // the "already complete" branch.
                            mModifiedStates.Remove(originalRequestUid);
                        }
                    }

                    if (success == false)
                    {
                        if (consumer.IsConnected == false)
                        {
                            // A disconnected client is dropped from the server before the next
                            // client is tried.
                            mServer.DropRemoteConsumer(consumer, string.Format("Client was not connected to the server when another client requested a modified job state (Original Request UID={0}) (Job UID={1}).", originalRequestUid, jobUid));
                            break;
                        }
                    }
                }
            }

            return success;
        }

        private void HandleGetModifiedStateComplete(object context, object result)
        {
            lock (mModifiedStates.SyncRoot)
            {
                // A missing key means the gather already took a result or has finished, so the
                // result is discarded.
                if (!mModifiedStates.ContainsKey(context))
                {
                    LogManager.Log(Level.Debug, "ModifiedJobStateGatherer ignoring ModifiedJobState for Original Request UID={0} (already complete)", context);
                    return;
                }

                mModifiedStates[context] = result;
                LogManager.LogImportant(Level.Debug, "ModifiedJobStateGatherer received ModifiedJobState for Original Request UID={0}", context);
            }
        }

        /// <summary>
        /// First waits until a ready client has not yet been tried, every client has been tried, or
        /// no client is connected. It then returns the best-ranked untried client, or null when all
        /// have been tried.
        /// </summary>
        private IRequestConsumer GetNextAvailableConsumer(IRequestConsumer[] consumers, HashSet<Guid> consumersAttempted, List<Guid> availableConsumerUids)
        {
            ulong waitingTimeInMilliseconds = 0;

            // We know when one of the users who worked on the job has sent his result to the Server.  We wait until a user
            // not yet attempted is available, every user has been attempted, or no user is connected, polling less often
            // after five seconds.  Either way, we want to request a complete, final job state.
            while (true)
            {
                lock (availableConsumerUids)
                {
                    if (availableConsumerUids.Any(x => !consumersAttempted.Contains(x)))
                    {
                        break;
                    }
                }

                if (consumers.All(x => consumersAttempted.Contains(x.UID)))
                {
                    break;
                }

                if (consumers.All(x => !x.IsConnected))
                {
                    break;
                }

                // The limit is MaxCompletedRequestUids × 5, which is 5000 ms. Sleeps are 100 ms
                // while the total is at most 5000. That gives 51 short sleeps up to 5100 ms, after
                // which each sleep is 1000 ms.
                int sleepTimeInMilliseconds = waitingTimeInMilliseconds <= (ulong)MaxCompletedRequestUids * 5 ? 100 : MaxCompletedRequestUids;
                Thread.Sleep(sleepTimeInMilliseconds);
                waitingTimeInMilliseconds += (ulong)sleepTimeInMilliseconds;
            }

            // Ready clients rank by their arrival index. The others rank at consumers.Length plus
            // their RequestCount, or plus 0 if they do not implement IRequestCount. With three
            // clients, a ready B ranks 0, a C without a count ranks 3, and an A with a count of 2
            // ranks 5, so the order is B, C, A.
            IRequestConsumer[] sortedConsumers = (from x in consumers
                                                  orderby GetPriority(x)
                                                  select x).ToArray();

            foreach (IRequestConsumer consumer in sortedConsumers.Where(x => x.IsConnected))
            {
                if (CanAttempt(consumer, consumersAttempted))
                {
                    return consumer;
                }
            }

            // If no connected client is left, an untried disconnected one is returned. The
            // caller's poll then sees it disconnected after 100 ms and drops it.
            foreach (IRequestConsumer consumer in sortedConsumers)
            {
                if (CanAttempt(consumer, consumersAttempted))
                {
                    return consumer;
                }
            }

            return null;

            // GetPriority reads the shared ready list under its lock, so it stays consistent with
            // the notification handler.
            int GetPriority(IRequestConsumer x)
            {
                int availableIndex;
                lock (availableConsumerUids)
                {
                    availableIndex = availableConsumerUids.IndexOf(x.UID);
                }

                return availableIndex >= 0 ? availableIndex : consumers.Length + (x is IRequestCount ? ((IRequestCount)x).RequestCount : 0);
            }
        }

        private bool CanAttempt(IRequestConsumer consumer, HashSet<Guid> consumersAttempted)
        {
            // HashSet.Add both checks and marks the client in one step. It returns false for a
            // client that was already tried, so no client is returned twice.
            return consumersAttempted.Add(consumer.UID);
        }
    }
}
