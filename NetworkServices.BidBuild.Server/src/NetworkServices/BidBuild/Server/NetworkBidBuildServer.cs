/*
 * Runs the bid build network server as one in-process proxy. The constructor wires a NetworkServer
 * to a BidBuildServerProcessor and initializes the database server type chosen for the hosting
 * environment. It then registers the built-in, sync and plugin request consumers with the
 * processor in a fixed order. Outgoing requests either loop back into this process or go out over
 * the network. Most interface members hand off to BidBuildServerProxyUtility or
 * DatabaseServer.Instance. The class itself keeps per-request GUID caches and schedules a SQL
 * Server restart at most once every seven days, after the last remote consumer disconnects.
 */
using static TalvoNix.CommonStrings.Tokens;
using TalvoNix.DataAccess;
using TalvoNix.Hosting;
using TalvoNix.NetworkServices.BidBuild.Common;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Server;
using TalvoNix.PluginServices;
using TalvoNix.DataAccessStandardSql;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Threading;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
	public class NetworkBidBuildServer : BaseServerProxy, IBidBuildServerProxy
	{
		/// <summary>
		/// Seven days. RestartDatabaseServerIfNeeded does nothing until at least this long has
		/// passed since mLastDatabaseServerRestart.
		/// </summary>
		static readonly TimeSpan RestartDatabaseServerInterval = new TimeSpan(7, 0, 0, 0);
		
		NetworkServer mNetworkServer;
		BidBuildServerProcessor mServerProcessor;
		ArrayList mLocalConsumers = new ArrayList();
		LocalConsumerProxy mLocalConsumerProxy;
		RemoteExecutionServer mRemoteExecutionServer;
		object mLockDatabaseServerRestart = new object();
		/// <summary>
		/// Starts at construction time, so the first restart can come no sooner than seven days
		/// after this object is built.
		/// </summary>
		DateTime mLastDatabaseServerRestart = DateTime.Now;
		/// <summary>
		/// Keyed by network request UID, then by job UID. The value is the position in the matching
		/// mClientGuids list of the next GUID that GetNextBusinessObjectUID will return.
		/// </summary>
		Dictionary<Guid, Dictionary<Guid, int>> mWorkRequestGuidIndices = new Dictionary<Guid, Dictionary<Guid, int>>();
		/// <summary>
		/// Same two keys as mWorkRequestGuidIndices. Each list holds the GUIDs fetched so far from
		/// BidBuildServerProxyUtility.GetGuidsForWorkRequest for that request and job, and grows by
		/// appending each new batch.
		/// </summary>
		Dictionary<Guid, Dictionary<Guid /* Job uid */, List<Guid>>> mClientGuids = new Dictionary<Guid, Dictionary<Guid, List<Guid>>>();

		#region Construction/Initialization/Destruction

		public NetworkBidBuildServer()
		{
			// Called only for its side effect: it sets LogManager.IsRequestLoggingEnabled before
			// any request is processed. The return value is discarded.
			IsLoggingEnabled("LogRequests");
			// The processor gets this proxy, BidMaster.StaticUID, and CreateStoredJobStateHandler
			// as the factory for per-job StoredJobStateManager consumers.
			mServerProcessor = new BidBuildServerProcessor(this, BidMaster.StaticUID, true, CreateStoredJobStateHandler);
			mNetworkServer = new NetworkServer(AppConfiguration.Instance.BidServerConnectionString, mServerProcessor);
			// Every time the last remote consumer leaves, this handler gets a chance to schedule
			// the periodic database server restart.
			mNetworkServer.LastRemoteConsumerDisconnected += HandleLastRemoteConsumerDisconnected;

			// Both helpers must be initialized before their Instance objects are added to
			// mLocalConsumers below.
			BidBuildServerProxyUtility.Initialize(this);
			ModifiedJobStateGatherer.Initialize(this);

			// Callback handed to DatabaseServer. It checks the lock with an empty job UID, this
			// proxy's user info, no reason and isInternalUpgrade false.
			Func<string, bool> isJobLockedForInternalUpgrade =
			    (jobCode) => BidBuildServerProxyUtility.IsJobLockedForInternalUpgradeWork(
			        new JobLockInfo(jobCode, Guid.Empty, NetworkUserInfo.GetNetworkUserInfo(this), null, false));
			Func<string[]> getJobCodesLockedForInternalUpgrade = BidBuildServerProxyUtility.GetJobCodesLockedForInternalUpgrade;

			// The Azure type is loaded by name, so its assembly is needed only when
			// IsAzureSqlServer is true.
			Type databaseServerType = HostingUtils.IsAzureSqlServer
				? AssemblyHelper.LoadTypeFromAssembly("DataAccess.AzureExtensions", "TalvoNix.DataAccessAzureSql.DatabaseServerAzureSql")
				: typeof(DatabaseServerStandardSql);

			// DatabaseServer.Initialize is a generic static method whose type argument is known
			// only at runtime, so it is found and invoked through reflection with a null target.
			typeof(DatabaseServer)
				.GetMethod(nameof(DatabaseServer.Initialize), BindingFlags.Static | BindingFlags.Public)
				.MakeGenericMethod(databaseServerType)
				.Invoke(null, new object[] { this, isJobLockedForInternalUpgrade, getJobCodesLockedForInternalUpgrade });

			mLocalConsumerProxy = new LocalConsumerProxy(this, true);
			mRemoteExecutionServer = new RemoteExecutionServer(this);

			// The following should be the order in which these get to the inbox.
			mLocalConsumers.Add(mRemoteExecutionServer);
			mLocalConsumers.Add(BidBuildServerProxyUtility.Instance);
			mLocalConsumers.Add(DatabaseServerRequestProcessor.Instance);
			mLocalConsumers.Add(ModifiedJobStateGatherer.Instance);

			// The sync manager exists only outside cloud deployments. Initialize must run first,
			// because Instance stays null until it does.
			if (!AppConfiguration.Instance.IsCloudDeployment)
			{
				RemoteClientSyncManager.Initialize();
				mLocalConsumers.Add(RemoteClientSyncManager.Instance);
			}
			// Plugin consumers come after all built-in ones in registration order.
			mLocalConsumers.AddRange(PluginManager.LoadRequestConsumers(PluginManager.ServerPluginFolder));

			foreach (IRequestConsumer consumer in mLocalConsumers)
				mServerProcessor.RegisterConsumers(null, consumer);

			BidBuildServerProxyUtility.GetJobUsers += HandleGetJobUsers;
			BidBuildServerProxyUtility.AreConsumersConnected += HandleAreConsumersConnected;
			BidBuildServerProxyUtility.IsConsumerConnected += HandleIsConsumerConnected;
			BidBuildServerProxyUtility.StartWorkRequestGuidCleanupThread();
			LogManager.LogOptionsChanged += HandleLogOptionsChanged;
		}

		/// <summary>
		/// The timeout argument is not used. Returns true only if Start does not throw; any
		/// exception is logged and reported as false.
		/// </summary>
		public override bool Connect(int timeout)
		{
			bool result = false;
			try
			{
				mNetworkServer.Start();
				result = true;
				LogManager.Log(Level.Informative, "Server listening on {0} as ({1})", AppConfiguration.Instance.BidServerConnectionString, ClientUID);
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
			}
			return result;
		}

		void HandleBusinessObjectThreadTerminating(Exception ex)
		{
			LogManager.Log(ex);
		}
		#endregion

		/// <summary>
		/// Local requests skip the network and go straight back into this proxy's inbound path.
		/// Remote ones are queued directly on the network server.
		/// </summary>
		protected override void EnqueueOutgoing(IRequest request, bool isLocal)
		{
			if (LogManager.IsRequestLoggingEnabled)
				LogManager.Log(Level.Request, "EnqueueOutgoing isLocal={0}, {1}", isLocal, request);
			if (isLocal)
				ReceiveInbound(request);
			else
				mNetworkServer.EnqueueDirect(request);
		}

		/// <summary>
		/// After the base class records the new consumers, the local consumer proxy is updated to
		/// advertise RequestTypesConsumed and is registered again with the processor, so requests
		/// of the newly added types reach it.
		/// </summary>
		public override void RegisterConsumers(params IRequestConsumer[] consumers)
		{
			base.RegisterConsumers(consumers);
			mLocalConsumerProxy.SetTypesConsumed(RequestTypesConsumed);
			mServerProcessor.RegisterConsumers(null, mLocalConsumerProxy);
		}
		public override void Shutdown(int timeout)
		{
			// The timeout is split evenly across three shutdown steps. Integer division drops the
			// remainder: 10 gives 3 per step, 9 in total.
			int timeoutPart = timeout / 3;

			base.Shutdown(timeoutPart);
			((BaseRequestConsumer)mLocalConsumerProxy).Shutdown(timeoutPart);
			mNetworkServer.ShutDown(timeoutPart);
		}

		internal void DropRemoteConsumer(IRequestConsumer remoteConsumer, string reason)
		{
			mNetworkServer.DropRemoteConsumer(remoteConsumer, reason);
		}

		/// <summary>
		/// Returns null when the processor has no consumer list for the job. Otherwise it converts
		/// the ArrayList of consumer UIDs to Guid[] for the user lookup.
		/// </summary>
		NetworkUserInfo[] HandleGetJobUsers(Guid jobUid)
		{
			NetworkUserInfo[] networkUserInfos = null;
			ArrayList jobUserUids = mServerProcessor.GetJobConsumerUids(jobUid, true);
			if (jobUserUids != null)
			{
				networkUserInfos = mNetworkServer.GetUserInfos((Guid[])jobUserUids.ToArray(typeof(Guid)));
			}
			return networkUserInfos;
		}

		/// <summary>
		/// Disconnected remote consumers are dropped first so that the count covers only live ones.
		/// The loop iterates a cloned collection, since dropping a consumer can change the
		/// processor's registrations.
		/// </summary>
		int HandleAreConsumersConnected(string requestType)
		{
			var consumers = mServerProcessor.GetConsumers(requestType, clone: true);
			if (consumers != null)
				foreach (IRequestConsumer consumer in consumers)
					mNetworkServer.DropDisconnectedRemoteConsumer(consumer.UID,
						string.Format("Checking for connected consumers of request type '{0}'", requestType));
			return mServerProcessor.GetCountOfConsumers(requestType);
		}

		/// <summary>
		/// The second lookup is needed because the drop above may have removed the consumer. The
		/// result tells whether it is still registered afterwards.
		/// </summary>
		bool HandleIsConsumerConnected(Guid clientUid)
		{
			var consumer = mServerProcessor.GetConsumer(clientUid);
			if (consumer != null)
				mNetworkServer.DropDisconnectedRemoteConsumer(consumer.UID,
					string.Format("Checking for connected consumer with UID '{0}'", clientUid));
			return mServerProcessor.GetConsumer(clientUid) != null;
		}

		/// <summary>
		/// Posted with isLocal false, so the notification goes out through the network server
		/// instead of looping back.
		/// </summary>
		void HandleLogOptionsChanged(object sender, EventArgs e)
		{
			Post(new Request(ClientUID, "LogOptionsChangedNotification", true, null, null, null, null), false);
		}

		IRequestConsumer CreateStoredJobStateHandler(Guid jobUid)
		{
			return new StoredJobStateManager(jobUid);
		}

		#region IServerProxy Implementation

		public string GetVersion()
		{
			return BidBuildServerProxyUtility.GetVersionWork();
		}

		public ServerConfiguration GetServerConfiguration()
		{
			return BidBuildServerProxyUtility.GetServerConfigurationWork();
		}

		public int CheckForConnectedConsumers(string requestType)
		{
			return BidBuildServerProxyUtility.CheckForConnectedConsumersWork(requestType);
		}

		public bool CheckForConnectedConsumer(Guid clientUid)
		{
			return BidBuildServerProxyUtility.CheckForConnectedConsumerWork(clientUid);
		}

		public string RequestTaskLock(string taskName)
		{
			return BidBuildServerProxyUtility.RequestTaskLockWork(new LockInfo(taskName, NetworkUserInfo.GetNetworkUserInfo(this), null));
		}

		public void UnlockTask(string taskName)
		{
			BidBuildServerProxyUtility.UnlockTaskWork(new LockInfo(taskName, NetworkUserInfo.GetNetworkUserInfo(this), null));
		}

		/// <summary>
		/// Gives an empty array rather than null when the utility finds no users. Each user is
		/// turned into a string with ToString.
		/// </summary>
		public string[] GetUsersInJob(Guid jobUid, string reasonToDropDisconnectedUsers)
		{
			var jobUsers = BidBuildServerProxyUtility.GetUsersInJobWork(jobUid, reasonToDropDisconnectedUsers);
			if (jobUsers == null)
				return new string[] { };
			var result = new string[jobUsers.Length];
			for (int i = 0; i < jobUsers.Length; i++)
				result[i] = jobUsers[i].ToString();
			return result;
		}

		/// <summary>
		/// A null result from the lock work means the lock was granted. Any non-null value means it
		/// was refused.
		/// </summary>
		public bool RequestJobLock(string jobCode, Guid jobUid, string reason, bool isInternalUpgrade)
		{
			return BidBuildServerProxyUtility.RequestJobLockWork(new JobLockInfo(jobCode, jobUid, NetworkUserInfo.GetNetworkUserInfo(this), reason, isInternalUpgrade)) == null;
		}

		public string IsJobLocked(string jobCode)
		{
			return BidBuildServerProxyUtility.IsJobLockedWork(new JobLockInfo(jobCode, Guid.Empty, NetworkUserInfo.GetNetworkUserInfo(this), null, false));
		}

		public bool HasJobLock(string jobCode)
		{
			return BidBuildServerProxyUtility.HasJobLockWork(new JobLockInfo(jobCode, Guid.Empty, NetworkUserInfo.GetNetworkUserInfo(this), null, false));
		}

		public void UnlockJob(string jobCode)
		{
			BidBuildServerProxyUtility.UnlockJobWork(new JobLockInfo(jobCode, Guid.Empty, NetworkUserInfo.GetNetworkUserInfo(this), null, false));
		}

		/// <summary>
		/// Returns null when the processor has no consumers for the job.
		/// </summary>
		public IRequestConsumer[] GetConsumersInJob(Guid jobUid)
		{
			var result = mServerProcessor.GetJobConsumers(jobUid);
			return result != null ? (IRequestConsumer[])result.ToArray(typeof(IRequestConsumer)) : null;
		}

		public void DropDisconnectedConsumer(Guid clientUid, string reason)
		{
			mNetworkServer.DropDisconnectedRemoteConsumer(clientUid, reason);
		}

		public void DropDisconnectedConsumers(Guid jobUid, string reason)
		{
			mNetworkServer.DropDisconnectedRemoteConsumers(jobUid, reason);
		}

		public DateTime GetTime()
		{
			return BidBuildServerProxyUtility.GetTimeWork();
		}

		public DateTime GetUtcTime()
		{
			return BidBuildServerProxyUtility.GetUtcTimeWork();
		}

		public DateTime GetUtcDate()
		{
			return BidBuildServerProxyUtility.GetUtcDateWork();
		}

		public TimeZone GetTimeZone()
		{
			return BidBuildServerProxyUtility.GetTimeZoneWork();
		}

		/// <summary>
		/// Hands out GUIDs in order for each (request, job) pair from a cache that is filled in
		/// batches. Example: on the first call the index is 0 and there is no list, so a batch is
		/// fetched from index 0, say 5 GUIDs; the call returns item 0 and stores index 1. The sixth
		/// call has index 5, which is past the last item (4), so another batch is fetched starting
		/// at index 5 and appended.
		/// </summary>
		public Guid GetNextBusinessObjectUID(Guid networkRequestUid, Guid jobUid)
		{
			Guid emptyGuid = Guid.Empty;
			// An empty request UID gets a fresh random GUID with no caching and no index.
			if (emptyGuid.Equals(networkRequestUid))
			{
				return Guid.NewGuid();
			}
			
			int guidIndex = 0;
			Dictionary<Guid, int> guidIndicesByJobUid;
			if (!mWorkRequestGuidIndices.TryGetValue(networkRequestUid, out guidIndicesByJobUid))
			{
				guidIndicesByJobUid = new Dictionary<Guid, int>();
				mWorkRequestGuidIndices.Add(networkRequestUid, guidIndicesByJobUid);
			}
			if (!guidIndicesByJobUid.TryGetValue(jobUid, out guidIndex))
			{
				// TryGetValue left guidIndex at 0, so a new pair starts at index 0.
				guidIndicesByJobUid.Add(jobUid, guidIndex);
			}

			Dictionary<Guid, List<Guid>> cachedGuidsDictByJobUid;
			List<Guid> cachedGuids = null;
			if (mClientGuids.TryGetValue(networkRequestUid, out cachedGuidsDictByJobUid))
			{
				// The request may already have a dictionary without an entry for this job. In that
				// case cachedGuids stays null and a list is created below.
				cachedGuidsDictByJobUid.TryGetValue(jobUid, out cachedGuids);
			}
			else
			{
				cachedGuidsDictByJobUid = new Dictionary<Guid, List<Guid>>();
				mClientGuids.Add(networkRequestUid, cachedGuidsDictByJobUid);
			}

			if ((cachedGuids == null) || ((guidIndex) > (cachedGuids.Count - 1)))
			{
				if (cachedGuids == null)
				{
					cachedGuids = new List<Guid>();
					cachedGuidsDictByJobUid.Add(jobUid, cachedGuids);
				}

				// The current index is passed so that the batch continues the sequence where the
				// cache ends.
				Guid[] newGuids = BidBuildServerProxyUtility.GetGuidsForWorkRequest(networkRequestUid, guidIndex, jobUid);
				cachedGuids.AddRange(newGuids);
			}

			// Moves the cursor on, so the next call for the same pair returns the following GUID.
			guidIndicesByJobUid[jobUid] = guidIndex + 1;
			return cachedGuids[guidIndex];
		}

		/// <summary>
		/// Drops both caches for a request. A later call with the same UID starts again at index 0
		/// and fetches a new batch.
		/// </summary>
		public void ClearClientCachedUids(Guid requestUid)
		{
			mWorkRequestGuidIndices.Remove(requestUid);
			mClientGuids.Remove(requestUid);
		}

		public bool IsWorkbookDirty(string jobCode)
		{
			return false;
		}

		public bool JobFileExists(string jobCode, string fileName)
		{
			return BidBuildServerProxyUtility.JobFileExistsWork(jobCode, fileName);
		}

		/// <summary>
		/// This overload and the four-argument one both return false without doing any work.
		/// UploadJobFile and SyncFolder likewise do nothing.
		/// </summary>
		public bool DownloadJobFile(string jobCode, string fileName)
		{
			return false;
		}

		public bool DownloadJobFile(string sourceJobCode, string sourceFileName, string destinationJobCode, string destinationFileName)
		{
			return false;
		}

		public void UploadJobFile(string jobCode, string fileName)
		{
		}

		public bool SyncFolder(string serverRelativePath, string localRelativePath)
		{
			return false;
		}

		public string GetAttachmentsPath()
		{
			return BidBuildServerProxyUtility.GetAttachmentsSharePathWork();
		}

		public bool GetAttachmentsEnabled()
		{
			return BidBuildServerProxyUtility.GetAttachmentsEnabledWork();
		}

		/// <summary>
		/// Returns the utility's setting for any key. For "LogRequests", compared
		/// case-insensitively, it also turns on request logging if either that setting or the app
		/// setting equal to exactly "true" asks for it.
		/// </summary>
		public bool IsLoggingEnabled(string key)
		{
			bool isLoggingEnabled = BidBuildServerProxyUtility.IsLoggingEnabledWork(key);
			if (string.Compare(key, "LogRequests", true) == 0)
			{
				LogManager.IsRequestLoggingEnabled = isLoggingEnabled ||
					ConfigurationManager.AppSettings[EstimateAppSettingKeys.IsRequestLoggingEnabledKey] == "true";
			}
			return isLoggingEnabled;
		}

		public void ClearLoggingOptions()
		{
		}

		public object ExecuteMethodRemotely(int timeoutMilliseconds, Type targetType, string staticMethodName, params object[] serializableParameters)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region IDatabaseServerProxy Implementation

		public MSSqlServerVersion GetSqlServerVersion()
		{
			return DatabaseServer.Instance.GetSqlServerVersion();
		}

		public string[] GetAllDatabaseNames(bool dbServerPathOnly)
		{
			return DatabaseServer.Instance.GetAllDatabaseNames(dbServerPathOnly);
		}

		/// <summary>
		/// Always reports connections as allowed; setting the property throws.
		/// </summary>
		public bool IsDatabaseConnectionAllowed 
		{ 
			get => true;
			set => throw new NotSupportedException();
		}
		/// <summary>
		/// Builds the work request and invokes it synchronously in this process.
		/// </summary>
		public object RequestDatabaseWork(object target, string methodName, params object[] args)
		{
			return new WorkRequest(target, methodName, args: args).Invoke();
		}

		public bool ValidateDatabaseAccess()
		{
			return DatabaseServer.Instance.ValidateDatabaseAccess();
		}

		public bool DetachDatabase(string databaseName)
		{
			return DatabaseServer.Instance.DetachDatabase(databaseName);
		}

		public bool DetachAllDatabases()
		{
			return DatabaseServer.Instance.DetachAllDatabases();
		}

		public void UpgradeTemplateJob()
		{
			DatabaseServer.Instance.UpgradeTemplateJob();
		}

		public bool CreateTemplateDatabase(string name)
		{
			return DatabaseServer.Instance.CreateTemplateDatabase(name);
		}

		public int CreateDatabase(string name)
		{
			return DatabaseServer.Instance.CreateDatabase(name);
		}

		public byte[] ZipJobFolder(string jobCode, string destFilePath, Hashtable properties, JobArchiveType jobArchiveType, bool includeAttachments, bool includeTimesheets, bool isTempJob)
		{
			return DatabaseServer.Instance.ZipJobFolder(jobCode, destFilePath, properties, jobArchiveType, includeAttachments, includeTimesheets, isTempJob);
		}

		public byte[] ZipBidBuildFolder()
		{
			return DatabaseServer.Instance.ZipBidBuildFolder();
		}

		public string UnzipBidBuildFolder(byte[] zipBytes)
		{
			return DatabaseServer.Instance.UnzipBidBuildFolder(zipBytes);
		}

		public Hashtable UnzipJobFolder(byte[] buffer, string newCode, bool isTempOnly, bool includeAttachments)
		{
			return DatabaseServer.Instance.UnzipJobFolder(buffer, newCode, isTempOnly, includeAttachments);
		}

		public bool AttachDatabase(string databaseName, bool isTempDatabase)
		{
			return DatabaseServer.Instance.AttachDatabase(databaseName, isTempDatabase);
		}

		public bool IsDatabaseAttached(string databaseName)
		{
			return DatabaseServer.Instance.IsDatabaseAttached(databaseName);
		}

		public void RemovePhysicalDatabase(string dbName, bool isTempDatabase)
		{
			DatabaseServer.Instance.RemovePhysicalDatabase(dbName, isTempDatabase);
		}

		public void RemoveJobDirectory(string jobCode, bool isTemp)
		{
			DatabaseServer.Instance.RemoveJobDirectory(jobCode, isTemp);
		}

		public void RemoveJobFolderBackup(string jobCode)
		{
			DatabaseServer.Instance.RemoveJobFolderBackup(jobCode);
		}

		public bool CopyJobFolder(string sourceJobCode, string destinationJobCode)
		{
			return DatabaseServer.Instance.CopyJobFolder(sourceJobCode, destinationJobCode);
		}

		public void BackupJobFolder(string code)
		{
			DatabaseServer.Instance.BackupJobFolder(code);
		}

		public void RestoreJobFolder(string code)
		{
			DatabaseServer.Instance.RestoreJobFolder(code);
		}

		public bool IsStorehouseJob(string code)
		{
			return DatabaseServer.Instance.IsStorehouseJob(code);
		}

		public void WakeRecentJobs()
		{
			DatabaseServer.Instance.WakeRecentJobs();
		}

		#endregion IDatabaseServerProxy Implementation

		private void HandleLastRemoteConsumerDisconnected(object sender, EventArgs e)
		{
			// The restart check runs on a thread-pool thread, so the disconnect event handler
			// returns at once.
			ThreadPool.QueueUserWorkItem((state) =>
			{
				RestartDatabaseServerIfNeeded(state);
			});
		}

		private void RestartDatabaseServerIfNeeded(object state)
		{
			// Nothing happens unless configuration says this application owns the database server.
			if (!AppConfiguration.Instance.IsDatabaseServerOwnedByBidBuild)
				return;
			if (DateTime.Now.Subtract(mLastDatabaseServerRestart) < RestartDatabaseServerInterval)
				return;
			// If another thread already holds the restart lock, this one gives up after 1 ms
			// instead of waiting.
			if (!Monitor.TryEnter(mLockDatabaseServerRestart, 1))
				return;
			try
			{
				// The timestamp is set before the restart, so even if RestartSqlServer throws, the
				// next attempt waits a full interval.
				mLastDatabaseServerRestart = DateTime.Now;
				DatabaseServer.Instance.RestartSqlServer();
			}
			finally
			{
				Monitor.Exit(mLockDatabaseServerRestart);
			}
		}
	}
}
