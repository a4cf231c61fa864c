/*
 * Dispatches requests to registered consumers, doing all of its work on one background thread.
 * Callers put requests, and small wrapper objects for registering consumers, unregistering them
 * and releasing dependencies, into a WaitQueue; ProcessRequests takes them out in queue order and
 * handles each one. A request whose ResponseUID is being awaited goes into the dependencies
 * waiting on it and is not dispatched. Any other request passes through PreprocessRequest and is
 * sent to consumers chosen by recipient uid, or by type and affected jobs. A RequestDependency
 * holds a request back until every awaited response arrives or its timer fires, and the timer
 * sends its release back through the same queue.
 */
using TalvoNix.UtilityServices.Configuration;
using System;
using System.Collections;
using System.Threading;
using TalvoNix.UtilityServices;
namespace TalvoNix.NetworkServices.Common
{
	public class BaseServerProcessor
	{
		/// <summary>
		/// May be null, in which case the constructor gives this processor a fresh Guid as its uid.
		/// </summary>
		protected IServerProxy mServerProxy = null;
		/// <summary>
		/// Maps a request type string to the list of consumers of that type; the key is removed
		/// when its list becomes empty.
		/// </summary>
		private Hashtable mConsumersByType = new Hashtable();
		/// <summary>
		/// Maps a consumer uid to the consumer; recipient uids and job consumer uids are turned
		/// back into consumers through this map.
		/// </summary>
		private Hashtable mConsumerByUid = new Hashtable();
		/// <summary>
		/// Maps a consumer object to its job Guids, kept sorted so BinarySearch can find and insert
		/// them; it mirrors mConsumerUidsByJobUid.
		/// </summary>
		private Hashtable mJobUidsByConsumer = new Hashtable();
		/// <summary>
		/// Maps a job Guid to the sorted uids of the consumers working on it; AddConsumerToJob and
		/// RemoveConsumerFromJob keep it in step with mJobUidsByConsumer.
		/// </summary>
		private Hashtable mConsumerUidsByJobUid = new Hashtable();
		/// <summary>
		/// Maps an awaited ResponseUID to every RequestDependency waiting on that response.
		/// </summary>
		private Hashtable mRequestDependencies = new Hashtable();
		/// <summary>
		/// Maps the consumer given to CreateDependency to the dependencies made for it, so that
		/// releasing or unregistering that consumer can free them all.
		/// </summary>
		private Hashtable mRequestDependenciesByConsumerDependentOn = new Hashtable();
		private Guid mUID;
		private Thread mReceiveThread;
		/// <summary>
		/// Holds IRequest objects and the private wrapper objects together, so control operations
		/// run in order with requests.
		/// </summary>
		private WaitQueue mRequests = null;
		/// <summary>
		/// Created once and set as ProcessedHandler on every dispatched request, so that responses
		/// come back through AcceptResponse.
		/// </summary>
		private ResponseEventHandler mRequestProcessedHandler = null;

		public BaseServerProcessor(IServerProxy localServerProxy)
		{
			mUID = (localServerProxy == null) ? Guid.NewGuid() : localServerProxy.ClientUID;
			mServerProxy = localServerProxy;
			mRequestProcessedHandler = new ResponseEventHandler(AcceptResponse);

			mRequests = new WaitQueue();
			
			// The thread starts inside the constructor, so Enqueue can be called as soon as
			// construction returns; it is a background thread and does not keep the process alive.
			mReceiveThread = new Thread(ProcessRequests);
			mReceiveThread.Name = "ServerProcessorThread";
			mReceiveThread.IsBackground = true;
			ThreadHelper.OnThreadCreated(this, mReceiveThread);
			mReceiveThread.Start();
		}

		/// <summary>
		/// Disposing the queue makes WaitDequeue return WaitQueue.Disposed, which ends the loop;
		/// Join waits at most timeout milliseconds and does not report whether the thread stopped.
		/// </summary>
		public void ShutDown(int timeout)
		{
			mRequests.Dispose();
			mReceiveThread.Join(timeout);
		}

		public void Enqueue(IRequest request)
		{
			mRequests.Enqueue(request);
		}

		/// <summary>
		/// This wrapper and the three that follow carry the arguments of a public operation through
		/// the queue, so the work runs on the processing thread rather than on the caller's thread.
		/// </summary>
		private class RegisterConsumersFauxRequest
		{
			private IRequest mResponse;
			private IRequestConsumer[] mConsumers;
			public RegisterConsumersFauxRequest(IRequest response, IRequestConsumer[] consumers)
			{
				mResponse = response;
				mConsumers = consumers;
			}
			public IRequest Response { get { return mResponse; } }
			public IRequestConsumer[] Consumers { get { return mConsumers; } }
		}

		private class UnregisterConsumerFauxRequest
		{
			private IRequest mResponse;
			private IRequestConsumer mConsumer;
			public UnregisterConsumerFauxRequest(IRequest response, IRequestConsumer consumer)
			{
				mResponse = response;
				mConsumer = consumer;
			}
			public IRequest Response { get { return mResponse; } }
			public IRequestConsumer Consumer { get { return mConsumer; } }
		}

		private class ReleaseDependentRequestsFauxRequest
		{
			private IRequestConsumer mConsumer;
			public ReleaseDependentRequestsFauxRequest(IRequestConsumer consumer)
			{
				mConsumer = consumer;
			}
			public IRequestConsumer Consumer { get { return mConsumer; } }
		}

		private class ReleaseRequestDependencyFauxRequest
		{
			private RequestDependency mDependency;
			public ReleaseRequestDependencyFauxRequest(RequestDependency dependency)
			{
				mDependency = dependency;
			}
			public RequestDependency Dependency { get { return mDependency; } }
		}

		/// <summary>
		/// Registration is deferred to the processing thread; a non-null response is enqueued only
		/// after the consumers are in place, so it is processed with them already registered.
		/// </summary>
		public void RegisterConsumers(IRequest response, params IRequestConsumer[] consumers)
		{
			mRequests.Enqueue(new RegisterConsumersFauxRequest(response, consumers));
		}

		public void UnregisterConsumer(IRequest response, IRequestConsumer consumer)
		{
			mRequests.Enqueue(new UnregisterConsumerFauxRequest(response, consumer));
		}

		public void ReleaseDependentRequests(IRequestConsumer consumer)
		{
			mRequests.Enqueue(new ReleaseDependentRequestsFauxRequest(consumer));
		}

		/// <summary>
		/// Called from the timer thread in HandleTimeout; queuing the release keeps the dependency
		/// maps from being touched on that thread.
		/// </summary>
		private void ReleaseDependencyForTimeout(RequestDependency dependency)
		{
			mRequests.Enqueue(new ReleaseRequestDependencyFauxRequest(dependency));
		}

		/// <summary>
		/// Each consumer is stored by uid, replacing any entry with the same uid, and appended to
		/// the list for every type it consumes. A consumer whose GetTypesConsumed returns null is
		/// reached only by recipient uid or through job lookups.
		/// </summary>
		protected void RegisterConsumersWork(IRequest response, params IRequestConsumer[] consumers)
		{
			foreach (IRequestConsumer consumer in consumers)
			{
				mConsumerByUid[consumer.UID] = consumer;
				string[] consumedTypes = consumer.GetTypesConsumed();
				if (consumedTypes != null)
				{
					foreach (string consumedType in consumedTypes)
					{
						lock(mConsumersByType.SyncRoot)
						{
							ArrayList consumersOfThisType = (ArrayList)mConsumersByType[consumedType];
							if (consumersOfThisType == null)
							{
								consumersOfThisType = new ArrayList();
								mConsumersByType.Add(consumedType, consumersOfThisType);
							}
							consumersOfThisType.Add(consumer);
						}
					}
				}
			}

			// Enqueued after every consumer has been registered.
			if (response != null)
				Enqueue(response);
		}

		/// <summary>
		/// Releases the requests that depend on this consumer first, then removes it from its jobs,
		/// from the uid map and from the type lists; the response, if any, is queued last.
		/// </summary>
		protected virtual void UnregisterConsumerWork(IRequest response, IRequestConsumer consumer)
		{
			ReleaseDependentRequestsWork(consumer);

			// Unregister any/all jobs...
			ArrayList consumerJobUids = GetConsumerJobUids(consumer, true);
			// The job list was cloned above because RemoveConsumerFromJob removes entries from the
			// stored list, and the foreach loop could not continue over a list being changed.
			if (consumerJobUids != null)
			{
				foreach(Guid consumerJobUid in consumerJobUids)
				{
					RemoveConsumerFromJob(consumer, consumerJobUid);
				}
			}

			// Unregister consumer as consumer of known requests...
			mConsumerByUid.Remove(consumer.UID);

			// Unregister consumer for the known requests types it consumes...
			string[] consumedTypes = consumer.GetTypesConsumed();
			if (consumedTypes != null)
			{
				foreach (string consumedType in consumedTypes)
				{
					lock(mConsumersByType.SyncRoot)
					{
						ArrayList consumersOfThisType = (ArrayList)mConsumersByType[consumedType];
						if (consumersOfThisType != null)
						{
							consumersOfThisType.Remove(consumer);
							// Empty type lists are removed, so GetConsumers returns null and
							// GetCountOfConsumers returns 0 for that type.
							if (consumersOfThisType.Count == 0)
							{
								mConsumersByType.Remove(consumedType);
							}
						}
					}
				}
			}

			if (response != null)
				Enqueue(response);
		}
		
		/// <summary>
		/// Returns 0 when no consumer is registered for requestType.
		/// </summary>
		public int GetCountOfConsumers(string requestType)
		{
			ArrayList consumers = GetConsumers(requestType, true);
			if (consumers != null)
                return consumers.Count;
			return 0;
		}

		/// <summary>
		/// Returns null for an unknown uid.
		/// </summary>
		public IRequestConsumer GetConsumer(Guid consumerUid)
		{
			return (IRequestConsumer)mConsumerByUid[consumerUid];
		}

		/// <summary>
		/// Returns the stored list or null; with clone set it returns a shallow copy, which the
		/// caller can enumerate while the stored list changes.
		/// </summary>
		private ArrayList GetArrayList(Hashtable collection, object key, bool clone)
		{
			ArrayList jobUids = (ArrayList)collection[key];
			if (clone && jobUids != null)
			{
				jobUids = (ArrayList)jobUids.Clone();
			}
			return jobUids;
		}

		public ArrayList GetConsumers(string requestType, bool clone)
		{
			lock(mConsumersByType)
			{
				return GetArrayList(mConsumersByType, requestType, clone);
			}
		}

		/// <summary>
		/// Links the consumer and the job in both maps, keeping each list sorted. For example, with
		/// the list [a, c], BinarySearch for b returns ~1 = -2, and Insert(~(-2)) puts b at index
		/// 1, giving [a, b, c].
		/// </summary>
		protected void AddConsumerToJob(IRequestConsumer consumer, Guid jobUid)
		{
			ArrayList jobUids = (ArrayList)mJobUidsByConsumer[consumer];
			if (jobUids == null)
			{
				jobUids = new ArrayList();
				mJobUidsByConsumer.Add(consumer, jobUids);
			}
			// The following collection doesn't allow the same jobUID to be inserted more than once
			// so we use the result of the BinarySearch to check for it. If BinarySearch returns a
			// non-negative number, then it found an identical jobUID and we don't append it again
			int jobIndex = jobUids.BinarySearch(jobUid);
			if (jobIndex < 0)
				jobUids.Insert(~jobIndex, jobUid);

			// A consumer can be working on many different jobs (requests), so we need to keep track
			// of consumer for each job that it is working on...
			ArrayList consumerUids = (ArrayList)mConsumerUidsByJobUid[jobUid];
			if (consumerUids == null)
			{
				consumerUids = new ArrayList();
				mConsumerUidsByJobUid.Add(jobUid, consumerUids);
			}
			// This map stores consumer UIDs rather than consumer objects, sorted and without
			// duplicates in the same way.
			int consumerIndex = consumerUids.BinarySearch(consumer.UID);
			if (consumerIndex < 0)
				consumerUids.Insert(~consumerIndex, consumer.UID);
		}

		/// <summary>
		/// Unlinks the consumer and the job in both maps and drops lists that become empty. It
		/// returns true if the link was found in either map, and false for a null consumer or a
		/// pair that was never linked.
		/// </summary>
		protected virtual bool RemoveConsumerFromJob(IRequestConsumer consumer, Guid jobUid)
		{
			bool results = false;

			if (consumer != null)
			{
				// Remove job from jobs handled by given consumer...
				ArrayList jobUids = GetConsumerJobUids(consumer, false);
				if (jobUids != null)
				{
					int jobIndex = jobUids.BinarySearch(jobUid);
					if (jobIndex > -1)
					{
						results = true;
						jobUids.RemoveAt(jobIndex);
						if (jobUids.Count == 0)
							mJobUidsByConsumer.Remove(consumer);
					}
				}

				// Remove consumer from consumers working on the given job...
				ArrayList consumerUids = GetJobConsumerUids(jobUid, false);
				if (consumerUids != null)
				{
					int consumerIndex = consumerUids.BinarySearch(consumer.UID);
					if (consumerIndex > -1)
					{
						results = true;
						consumerUids.RemoveAt(consumerIndex);
						if (consumerUids.Count == 0)
							mConsumerUidsByJobUid.Remove(jobUid);
					}
				}
			}
			return results;
		}

		protected ArrayList GetConsumerJobUids(IRequestConsumer consumer, bool clone)
		{
			return GetArrayList(mJobUidsByConsumer, consumer, clone);
		}

		/// <summary>
		/// This public overload always clones, so callers never hold the stored uid list.
		/// </summary>
		public ArrayList GetJobConsumers(Guid jobUid)
		{
			return GetJobConsumers(jobUid, true);
		}

		/// <summary>
		/// Turns the job's consumer uids into consumers and skips uids that are no longer
		/// registered. It returns null for an unknown job and an empty list when none of its uids
		/// resolve; the list it returns is always new.
		/// </summary>
		protected ArrayList GetJobConsumers(Guid jobUid, bool clone)
		{
			ArrayList consumers = null;
			ArrayList consumerUids = GetJobConsumerUids(jobUid, clone);
			if (consumerUids != null)
			{
				consumers = new ArrayList();
				foreach(Guid consumerUid in consumerUids)
				{
					IRequestConsumer consumer = GetConsumer(consumerUid);
                    if (consumer != null)
                    {
						consumers.Add(consumer);
                    }
				}
			}
			return consumers;
		}

		public ArrayList GetJobConsumerUids(Guid jobUid, bool clone)
		{
			return GetArrayList(mConsumerUidsByJobUid, jobUid, clone);
		}

		/// <summary>
		/// Builds a snapshot of job uid to number of consumers; the lists themselves are not
		/// copied.
		/// </summary>
		protected Hashtable GetCountOfConsumersByJobUid()
		{
			Hashtable results = new Hashtable();
			foreach(DictionaryEntry entry in mConsumerUidsByJobUid)
			{
				Guid jobUid = (Guid)entry.Key;
				ArrayList consumerUids = (ArrayList)entry.Value;
				results.Add(jobUid, consumerUids.Count);
			}
			return results;
		}

		/// <summary>
		/// A null or empty jobsAffected means every consumer qualifies; otherwise the consumer must
		/// be on at least one listed job. For example, jobsAffected {J1} against consumer jobs {J2,
		/// J3} gives false, and a consumer with no jobs gives false.
		/// </summary>
		private bool IsConsumerJobAffected(IRequestConsumer consumer, Guid[] jobsAffected)
		{
			if (jobsAffected == null || jobsAffected.Length == 0)
				return true;
			ArrayList jobs = GetConsumerJobUids(consumer, true);
			if (jobs == null)
				return false;
			foreach (Guid jobUid in jobsAffected)
			{
				if (jobs.IndexOf(jobUid) > -1)
					return true;
			}
			return false;
		}

		/// <summary>
		/// When RecipientUIDs is non-null, only those recipients are used and type and job
		/// filtering is skipped, so an empty RecipientUIDs reaches no consumer. Otherwise consumers
		/// of the request type are filtered by JobsAffected. The result is never null.
		/// </summary>
		private ArrayList GetConsumers(IRequest request)
		{
			ArrayList requestConsumers = new ArrayList();

			if (request.RecipientUIDs != null)
			{
				foreach (Guid recipientUid in request.RecipientUIDs)
				{
					IRequestConsumer consumer = GetConsumer(recipientUid);
                    if (consumer != null)
                    {
						requestConsumers.Add(consumer);
                    }
				}
			}
			else
			{
				ArrayList allowedConsumers = GetConsumers(request.Type, true);
				if (allowedConsumers != null)
				{
					foreach(IRequestConsumer consumer in allowedConsumers)
					{
						if (IsConsumerJobAffected(consumer, request.JobsAffected))
						{
							requestConsumers.Add(consumer);
						}
					}
                }
			}
			return requestConsumers;
		}

		/// <summary>
		/// ProcessedHandler is set before the request is handed out, so any consumer's response
		/// comes back through AcceptResponse; every chosen consumer receives the same request
		/// object.
		/// </summary>
		protected void EnqueueToConsumers(IRequest request)
		{
			ArrayList requestConsumers = GetConsumers(request);
			request.ProcessedHandler = mRequestProcessedHandler;
			foreach (object candidateConsumer in requestConsumers)
			{
				((IRequestConsumer)candidateConsumer).Enqueue(request);
			}
		}

		/// <summary>
		/// responseUid is not used; a non-null response goes back into the queue and is then
		/// matched against dependencies, or dispatched, on the processing thread.
		/// </summary>
		private void AcceptResponse(Guid responseUid, IRequest response, object result)
		{
			if (response != null)
			{
				Enqueue(response);
			}
		}
#pragma warning disable CC0046
        /// <summary>
        /// Handles queue items one at a time; an object that is neither an IRequest nor a known
        /// wrapper is dropped. An exception is logged and rethrown, which ends the loop and leaves
        /// the thread.
        /// </summary>
        private void ProcessRequests()
        {
            try
            {
			    while (true)
			    {
				    object request = mRequests.WaitDequeue();
				    // Disposed is a sentinel returned after the queue has been disposed; it ends
				    // the loop.
				    if (request == WaitQueue.Disposed)
					    break;
                    if (request is IRequest)
                    {
                        ProcessRequest((IRequest)request);
                    }
                    else if (request is RegisterConsumersFauxRequest)
                    {
                        RegisterConsumersFauxRequest faux = (RegisterConsumersFauxRequest)request;
                        RegisterConsumersWork(faux.Response, faux.Consumers);
                        faux = null;
                    }
                    else if (request is UnregisterConsumerFauxRequest)
                    {
                        UnregisterConsumerFauxRequest faux = (UnregisterConsumerFauxRequest)request;
                        UnregisterConsumerWork(faux.Response, faux.Consumer);
                        faux = null;
                    }
                    else if (request is ReleaseDependentRequestsFauxRequest)
                    {
                        ReleaseDependentRequestsFauxRequest faux = (ReleaseDependentRequestsFauxRequest)request;
                        ReleaseDependentRequestsWork(faux.Consumer);
                        faux = null;
                    }
                    else if (request is ReleaseRequestDependencyFauxRequest)
                    {
                        ReleaseRequestDependencyFauxRequest faux = (ReleaseRequestDependencyFauxRequest)request;
                        ReleaseDependencyForTimeoutWork(faux.Dependency);
                        faux = null;
                    }
                    request = null;
                }
            }
            catch (Exception loopEx)
            {
                LogManager.Log(loopEx);
                throw;
            }
		}

		/// <summary>
		/// A request consumed as a response to waiting dependencies stops here. Any other request
		/// is preprocessed, and each non-null result is dispatched. The whole call runs inside a
		/// performance logger tagged with the request type.
		/// </summary>
		protected void ProcessRequest(IRequest request)
		{
			using (var perfLogger = new CommonLogging.HDMethodDependencyLogger("BaseServerProcessor.ProcessRequest", "Code", request.Type, null, true))
			{
				perfLogger.AddCustomRequestTelemetry(request, false);
				if (FulfillDependentRequests(request))
				{
					// No need to do anything else...
					return;
				}

				IRequest[] requests = PreprocessRequest(request);
				if (requests != null)
				{
					if (LogManager.IsRequestLoggingEnabled)
					{
						// Logged only when preprocessing changed something: more than one request,
						// or one request that replaces the original. For example, a
						// ServerStatusRequest comes back as [status response], which differs from
						// the request and is logged.
						if ((requests.Length == 1 && requests[0] != request) || requests.Length > 1)
						{
							LogManager.Log(Level.Data, "{0} generated the following requests for {1}", GetType().Name, request);
							int index = 1;
							foreach (IRequest preprocessedRequest in requests)
							{
								// index advances only for non-null entries, so the numbering has
								// no gaps.
								if (preprocessedRequest != null)
									LogManager.Log(Level.Data, "{0}. {1}", index++, preprocessedRequest);
							}
						}
					}

					foreach (IRequest preprocessedRequest in requests)
					{
						if (preprocessedRequest != null)
							EnqueueToConsumers(preprocessedRequest);
					}
				}
			}
		}

		/// <summary>
		/// A ServerStatusRequest is answered by a status response, which is then dispatched like
		/// any other request; everything else passes through unchanged. Overrides may return null
		/// to dispatch nothing, and null entries are skipped.
		/// </summary>
		protected virtual IRequest[] PreprocessRequest(IRequest request)
		{
			if (request.Type == "ServerStatusRequest")
				return new IRequest[] { CreateServerStatusResponse(request) };
			return new IRequest[] {request};
		}

		/// <summary>
		/// Hashtable.ContainsKey throws on a null key; the catch turns that into false.
		/// </summary>
		public bool HasDependencies(IRequestConsumer consumer)
		{
			try
			{
				return mRequestDependenciesByConsumerDependentOn.ContainsKey(consumer);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// For every dependency made on behalf of this consumer: it is unlinked from each awaited
		/// response, and its waiting consumers are released without the missing data. Then the
		/// consumer's entry is dropped.
		/// </summary>
		private void ReleaseDependentRequestsWork(IRequestConsumer consumerDependentOn)
		{
			ArrayList dependencies = (ArrayList)mRequestDependenciesByConsumerDependentOn[consumerDependentOn];
			if (dependencies == null)
				return;

			// First remove all these dependencies from our map of outstanding requests...
			foreach(RequestDependency dependency in dependencies)
			{
				foreach(Guid responseUID in dependency.OutstandingResponseUIDs)
				{
					RemoveResponseDependency(responseUID, dependency);
				}

				dependency.ReleaseAll();
			}

			// Now delete the whole array...
			mRequestDependenciesByConsumerDependentOn.Remove(consumerDependentOn);

			OnDependenciesChanged();
		}

		/// <summary>
		/// One held-back request together with the response uids it still awaits; either AppendData
		/// with the last response or a timeout leads to ReleaseAll.
		/// </summary>
		public class RequestDependency
		{
            /// <summary>
            /// A snapshot of a dependency, turned into strings so it can be logged or attached to a
            /// status response.
            /// </summary>
            [Serializable()]
			public class Status
			{
                public Status(RequestDependency dependency)
				{
					CreateTime = dependency.mCreateTime;
					// Age is measured when the snapshot is taken, not kept up to date.
					Age = DateTime.Now.Subtract(CreateTime);
					Timeout = dependency.mTimeout;
					RequestString = (dependency.mRequest == null) ? null : dependency.mRequest.ToString();
					ConsumerDependentOnString = (dependency.mConsumerDependentOn == null) ? null : dependency.mConsumerDependentOn.ToString();
					// ConsumersWaiting stays null when no consumers were waiting.
					if (dependency.mConsumers != null && dependency.mConsumers.Count > 0)
					{
						ConsumersWaiting = new string[dependency.mConsumers.Count];
						for (int x = 0; x < dependency.mConsumers.Count; x++)
							ConsumersWaiting[x] = dependency.mConsumers[x].ToString();
					}
					if (dependency.mDependenciesRequests != null)
					{
						OutstandingResponses = new string[dependency.mDependenciesRequests.Count];
						for (int x = 0; x < dependency.mDependenciesRequests.Count; x++)
						{
							OutstandingResponses[x] = dependency.mDependenciesRequests[x].ToString();
						}
					}
				}
				
				public DateTime CreateTime {get; set;}
				public TimeSpan Age {get; set;}
				public TimeSpan Timeout {get; set;}
				public string RequestString {get; set;}
				public string ConsumerDependentOnString {get; set;}
				public string[] ConsumersWaiting {get; set;}
                public string[] OutstandingResponses {get; set;}

				/// <summary>
				/// The Requestor label shows the consumer depended on, PendingRequest shows the
				/// held-back request, and outstanding responses are separated by blank lines.
				/// </summary>
				public override string ToString()
				{
					return String.Format("Created = {0}\nTimeout = {1}\nRequestor = {2}\nConsumersWaiting = {3}\nPendingRequest = {4}\nOutstandingResponses = {5}",
						CreateTime.ToString(),
						Timeout.ToString(),
						ConsumerDependentOnString,
						(ConsumersWaiting != null) ? String.Join(", ", ConsumersWaiting) : null,
						RequestString,
						(OutstandingResponses != null) ? String.Join("\r\n\r\n", OutstandingResponses) : null);
				}
			}

			private DateTime mCreateTime;
			private TimeSpan mTimeout;
			private Timer mTimer = null;
			private IRequest mRequest;
			private IRequestConsumer mConsumerDependentOn = null;
			/// <summary>
			/// The consumers chosen for the request when the dependency was created; ReleaseAll
			/// calls ReleaseWait on each of them.
			/// </summary>
			private ArrayList mConsumers;
			// Note that this is an ArrayList of uids, not requests. This allows us to easily perform
			// the optimized BinarySearch method on the Type [which is guaranteed to be sorted].
			private ArrayList mDependencies = new ArrayList();
			/// <summary>
			/// Unordered and may hold duplicates; used only by Status, and it shrinks as responses
			/// arrive.
			/// </summary>
			private ArrayList mDependenciesRequests = new ArrayList();

			/// <summary>
			/// The timer fires once, after the timeout (a period of -1 means it does not repeat). A
			/// zero or negative timeout creates no timer, so the dependency waits until it is
			/// fulfilled or released.
			/// </summary>
			public RequestDependency(BaseServerProcessor processor, IRequest request, IRequestConsumer consumerDependentOn, ArrayList consumers, TimeSpan timeout)
			{
				mCreateTime = DateTime.Now;
				mRequest = request;
				mConsumerDependentOn = consumerDependentOn;
				mConsumers = consumers;
				mTimeout = timeout;
				if (mTimeout.TotalMilliseconds > 0)
				{
					mTimer = new Timer(new TimerCallback(HandleTimeout), processor, (long)mTimeout.TotalMilliseconds, -1);
				}
			}

            public IRequest Request
            {
				get { return mRequest; }
			}
			public IRequestConsumer ConsumerDependentOn
			{
				get { return mConsumerDependentOn; }
			}
			public void AddDependency(IRequest request)
			{
				int index = mDependencies.BinarySearch(request.ResponseUID);
				// The following collection doesn't allow the same ResponseUID to be inserted more than once
				if (index < 0)
					mDependencies.Insert(~index, request.ResponseUID);

				// Maintain an unordered list of requests as well for more information clarity. Duplicates are
				// quite plausible here...
				mDependenciesRequests.Add(request);
			}
			/// <summary>
			/// Ignores a response that is not awaited. For example, while waiting on {R1, R2}, the
			/// arrival of R1 removes it, appends its data and returns false; R2 then empties the
			/// list, calls ReleaseAll and returns true.
			/// </summary>
			public bool AppendData(IRequest response)
			{
				bool allFulfilled = false;
				int index = mDependencies.BinarySearch(response.ResponseUID);
				if (index > -1)
				{
					mDependencies.RemoveAt(index);

					// Also remove from dependencies requests as well...
					foreach (IRequest originalRequest in mDependenciesRequests)
                    {
						if (originalRequest.ResponseUID == response.ResponseUID)
						{
							mDependenciesRequests.Remove(originalRequest);
							break;
						}
					}

                    mRequest.AppendDataValue(response.Type, response);

					if (mDependencies.Count == 0)
					{
						// Release consumers and request...
						ReleaseAll();

						allFulfilled = true;
					}
				}
				return allFulfilled;
			}

			// This is the thread pool timer callback thread!
			private void HandleTimeout(object state)
			{
				// Runs on a thread-pool thread, so it only queues the release back to the
				// processor.
				BaseServerProcessor processor = (BaseServerProcessor)state;
				processor.ReleaseDependencyForTimeout(this);
			}

			/// <summary>
			/// The IsWaitingForData check makes a second call do nothing, for example a timeout
			/// that arrives after fulfilment. The timer is disposed and the flag is cleared before
			/// consumers are released.
			/// </summary>
			public void ReleaseAll()
			{
				if (mRequest.IsWaitingForData)
				{
					if (mTimer != null)
					{
						try { mTimer.Dispose(); } catch {} finally { mTimer = null; }
					}
					mRequest.IsWaitingForData = false;
					foreach (object consumer in mConsumers)
					{
						((IRequestConsumer)consumer).ReleaseWait(mRequest);
					}
				}
			}
			/// <summary>
			/// Returns the live sorted list, not a copy.
			/// </summary>
			public ArrayList OutstandingResponseUIDs
			{
				get { return mDependencies; }
			}
		}

		/// <summary>
		/// Makes dependentRequest wait for responses to requestsDependentOn. The dependency is
		/// created at the first non-null awaited request, so if every one of them is null nothing
		/// is registered and the request is not marked as waiting. Consumers are chosen now, the
		/// timeout starts now, and the dependency is stored under consumerDependentOn and under
		/// each awaited ResponseUID.
		/// </summary>
		protected void CreateDependency(IRequestConsumer consumerDependentOn, IRequest dependentRequest, TimeSpan timeout, params IRequest[] requestsDependentOn)
		{
			if (dependentRequest == null)
                return;

			RequestDependency dependency = null;

			foreach (IRequest request in requestsDependentOn)
			{
				if (request != null)
				{
					ArrayList dependencies = null;

                    if (dependency == null)
					{
						ArrayList consumers = GetConsumers(dependentRequest);
						dependency = new RequestDependency(this, dependentRequest, consumerDependentOn, consumers, timeout);
						dependentRequest.IsWaitingForData = true;

						if (consumerDependentOn != null)
                        {
							dependencies = (ArrayList)mRequestDependenciesByConsumerDependentOn[consumerDependentOn];
							if (dependencies == null)
							{
								dependencies = new ArrayList();
								mRequestDependenciesByConsumerDependentOn.Add(consumerDependentOn, dependencies);
							}
							dependencies.Add(dependency);
						}
					}

					// The same variable is reused, now for the list waiting on this request's
					// ResponseUID.
					dependencies = (ArrayList)mRequestDependencies[request.ResponseUID];
					if (dependencies == null)
					{
						dependencies = new ArrayList();
						mRequestDependencies.Add(request.ResponseUID, dependencies);
					}

					dependency.AddDependency(request);
					dependencies.Add(dependency);
				}
			}

			OnDependenciesChanged();
		}

		private void OnDependenciesChanged()
		{
		}

		/// <summary>
		/// Unlinks one dependency from the list waiting on responseUID and drops the key when that
		/// list becomes empty.
		/// </summary>
		private void RemoveResponseDependency(Guid responseUID, RequestDependency dependency)
		{
			ArrayList waiting = (ArrayList)mRequestDependencies[responseUID];
			if (waiting != null)
			{
				waiting.Remove(dependency);
				if (waiting.Count == 0)
					mRequestDependencies.Remove(responseUID);
			}
		}

		/// <summary>
		/// The status is logged first, and a logging failure is swallowed so the release still
		/// happens. If the dependency was fulfilled before this queued item ran, its outstanding
		/// list is empty and ReleaseAll does nothing.
		/// </summary>
		private void ReleaseDependencyForTimeoutWork(RequestDependency dependency)
		{
			try
			{
				RequestDependency.Status status = new RequestDependency.Status(dependency);
				LogManager.Log(Level.Error, "RequestDependency timed out (releasing pending request):\n{0}", status.ToString());
			}
			catch{}

			foreach (Guid responseUID in dependency.OutstandingResponseUIDs)
			{
				RemoveResponseDependency(responseUID, dependency);
			}

			dependency.ReleaseAll();
			RemoveConsumerDependency(dependency);
			OnDependenciesChanged();
		}

		/// <summary>
		/// A request counts as a response when its UID differs from its ResponseUID. The hook runs
		/// for every such response. When dependencies await it, the data is appended to each of
		/// them and the key is removed, so one ResponseUID satisfies its waiters once and the
		/// response is not dispatched further.
		/// </summary>
		private bool FulfillDependentRequests(IRequest request)
		{
			bool fulfilled = false;
			if (request.UID != request.ResponseUID)
			{
				FulfillDependentRequestsEx(request);
				ArrayList dependencies = (ArrayList)mRequestDependencies[request.ResponseUID];
				if (dependencies != null)
				{
					fulfilled = true;
					foreach (RequestDependency dependency in dependencies)
					{
						if (dependency.AppendData(request))
						{
							// Only dependencies that are fully satisfied leave the per-consumer
							// map; partial ones stay registered there.
							RemoveConsumerDependency(dependency);
						}
					}
					mRequestDependencies.Remove(request.ResponseUID);
					OnDependenciesChanged();
				}
			}
			return fulfilled;
		}

		/// <summary>
		/// The hook runs first; then the dependency leaves the list of its consumer, and the key is
		/// dropped when that list becomes empty.
		/// </summary>
		private void RemoveConsumerDependency(RequestDependency dependency)
		{
			RemoveConsumerDependencyEx(dependency);
			if (dependency.ConsumerDependentOn != null)
			{
				ArrayList allDependencies = (ArrayList)mRequestDependenciesByConsumerDependentOn[dependency.ConsumerDependentOn];
				if (allDependencies != null)
				{
					allDependencies.Remove(dependency);
					if (allDependencies.Count == 0)
					{
						mRequestDependenciesByConsumerDependentOn.Remove(dependency.ConsumerDependentOn);
					}
				}
			}
		}

		protected virtual void FulfillDependentRequestsEx(IRequest request)
		{}
		protected virtual void RemoveConsumerDependencyEx(RequestDependency dependency)
		{}

		/// <summary>
		/// With PingOnly present, only DateTime is added. Otherwise dependency and consumer
		/// statuses are each added inside their own try, so a failure in one still leaves the other
		/// and the response intact.
		/// </summary>
		private IRequest CreateServerStatusResponse(IRequest request)
		{
			var response = request.CreateResponse("ServerStatusResponse");
			if (request.GetDataValue("PingOnly") == null)
			{
				try
				{
					AppendDependencyStatus(response);
				}
				catch (Exception ex)
				{
					LogManager.Log(ex);
				}
				try
				{
					AppendConsumerStatus(response);
				}
				catch (Exception ex)
				{
					LogManager.Log(ex);
				}
			}
			response.AppendDataValue("DateTime", DateTime.Now);
			return response;
		}

		/// <summary>
		/// Works on a copy of the registered consumers; each status gets the consumer's job uids in
		/// sorted order.
		/// </summary>
		private void AppendConsumerStatus(IRequest response)
		{
			ArrayList consumers = new ArrayList(mConsumerByUid.Values);
			ArrayList statuses = new ArrayList();
			foreach (IRequestConsumer consumer in consumers)
			{
				var status = new BaseRequestConsumer.Status(consumer);
				ArrayList jobUids = GetConsumerJobUids(consumer, false);
				if (jobUids != null)
					status.LoadedJobUIDs = (Guid[])jobUids.ToArray(typeof(Guid));
				statuses.Add(status);
			}
			response.AppendDataValue("BaseRequestConsumer.Status[]", statuses.ToArray(typeof(BaseRequestConsumer.Status)));
		}

		/// <summary>
		/// A dependency appears under every response uid it awaits, so the Contains check keeps one
		/// status per dependency object.
		/// </summary>
		private void AppendDependencyStatus(IRequest response)
		{
			// Create consolidated list of RequestDependency objects
			ArrayList uniqueRequestDepdendencies = new ArrayList();
			foreach (ArrayList dependents in mRequestDependencies.Values)
			{
				foreach (RequestDependency dependency in dependents)
				{
					if (!uniqueRequestDepdendencies.Contains(dependency))
						uniqueRequestDepdendencies.Add(dependency);
				}
			}

			// Create list of Status objects with full information...
			ArrayList statuses = new ArrayList();
			foreach (RequestDependency dependency in uniqueRequestDepdendencies)
			{
				statuses.Add(new BaseServerProcessor.RequestDependency.Status(dependency));
			}

			response.AppendDataValue("RequestDependency.Status[]", statuses.ToArray(typeof(RequestDependency.Status)));
		}
	}
}
