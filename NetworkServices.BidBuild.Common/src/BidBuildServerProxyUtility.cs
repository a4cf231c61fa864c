using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TalvoNix.NetworkServices.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.BidBuild.Common
{
	/// <summary>
	/// The BID server's own services. Clients send "BidBuildServerProxyUtilityRequest" with a
	/// WorkRequest naming one of the *Work methods; the answer is "BidBuildServerProxyUtilityResponse".
	/// The server proxy calls the same methods directly. Task and job locks live here; the server
	/// answers the questions about its consumers through the events.
	/// </summary>
	public class BidBuildServerProxyUtility : BaseRequestConsumer
	{
		private const int kGuidsPerBatch = 100;
		private static readonly TimeSpan kWorkRequestGuidLifetime = TimeSpan.FromMinutes(10);

		private static BidBuildServerProxyUtility mInstance;
		private static IBidBuildServerProxy mServerProxy;
		private static Dictionary<string, LockInfo> mTaskLocks = new Dictionary<string, LockInfo>(StringComparer.OrdinalIgnoreCase);
		private static Dictionary<string, JobLockInfo> mJobLocks = new Dictionary<string, JobLockInfo>(StringComparer.OrdinalIgnoreCase);
		private static Dictionary<Guid, WorkRequestGuids> mWorkRequestGuids = new Dictionary<Guid, WorkRequestGuids>();
		private static Thread mWorkRequestGuidCleanupThread;

		public static event Func<Guid, NetworkUserInfo[]> GetJobUsers;
		public static event Func<string, int> AreConsumersConnected;
		public static event Func<Guid, bool> IsConsumerConnected;

		/// <summary>
		/// The Guids handed out for one network request, per job, so that every client replaying the
		/// request makes its new objects with the same UIDs.
		/// </summary>
		private class WorkRequestGuids
		{
			public DateTime LastUsed = DateTime.Now;
			public Dictionary<Guid, List<Guid>> ByJobUid = new Dictionary<Guid, List<Guid>>();
		}

		private BidBuildServerProxyUtility()
			: base(ThreadingModel.RequestConsumer)
		{
		}

		public static void Initialize(IBidBuildServerProxy serverProxy)
		{
			mServerProxy = serverProxy;
			if (mInstance == null)
			{
				mInstance = new BidBuildServerProxyUtility();
			}
		}

		public static BidBuildServerProxyUtility Instance
		{
			get { return mInstance; }
		}

		public override string[] GetTypesConsumed()
		{
			return new string[] { "BidBuildServerProxyUtilityRequest" };
		}

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			result = null;
			response = request.CreateResponse("BidBuildServerProxyUtilityResponse");
			WorkRequest workRequest = (WorkRequest)request.Data;
			workRequest.SetTarget(typeof(BidBuildServerProxyUtility));
			response.Data = workRequest.Invoke();
			return true;
		}

		#region Server

		public static string GetVersionWork()
		{
			return AppConfiguration.DisplayVersion;
		}

		public static ServerConfiguration GetServerConfigurationWork()
		{
			AppConfiguration configuration = AppConfiguration.Instance;
			return new ServerConfiguration(Environment.UserDomainName, configuration.UseRoles, configuration.UsersGroup,
				configuration.AdminsGroup, configuration.JobDeletersGroup, configuration.ForceSaveIntervalMinutes, 0,
				configuration.CustomSupportPhoneNumber, false, configuration.DefaultArchiveFormat, configuration.SpreadsheetApplication);
		}

		public static int CheckForConnectedConsumersWork(string requestType)
		{
			Func<string, int> handler = AreConsumersConnected;
			return (handler == null) ? 0 : handler(requestType);
		}

		public static bool CheckForConnectedConsumerWork(Guid clientUid)
		{
			Func<Guid, bool> handler = IsConsumerConnected;
			return handler != null && handler(clientUid);
		}

		/// <summary>
		/// The users in the job, after those whose client is gone are dropped.
		/// </summary>
		public static NetworkUserInfo[] GetUsersInJobWork(Guid jobUid, string reasonToDropDisconnectedUsers)
		{
			if (mServerProxy != null)
			{
				mServerProxy.DropDisconnectedConsumers(jobUid, reasonToDropDisconnectedUsers);
			}
			Func<Guid, NetworkUserInfo[]> handler = GetJobUsers;
			return (handler == null) ? null : handler(jobUid);
		}

		public static DateTime GetTimeWork()
		{
			return DateTime.Now;
		}

		public static DateTime GetUtcTimeWork()
		{
			return DateTime.UtcNow;
		}

		public static DateTime GetUtcDateWork()
		{
			return DateTime.UtcNow.Date;
		}

		public static TimeZone GetTimeZoneWork()
		{
			return TimeZone.CurrentTimeZone;
		}

		/// <summary>
		/// A job's file in its folder beside the job databases.
		/// </summary>
		public static bool JobFileExistsWork(string jobCode, string fileName)
		{
			return File.Exists(Path.Combine(AppConfiguration.Instance.LocalDatabasesPath, jobCode, fileName));
		}

		public static string GetAttachmentsSharePathWork()
		{
			return AppConfiguration.Instance.AttachmentsPath;
		}

		public static bool GetAttachmentsEnabledWork()
		{
			return AppConfiguration.Instance.AttachmentsEnabled;
		}

		public static bool IsLoggingEnabledWork(string key)
		{
			return LogManager.IsLoggingEnabled(key);
		}

		#endregion

		#region Task and job locks

		/// <summary>
		/// Null when the lock is granted (or already held by the same owner); else who holds it.
		/// </summary>
		public static string RequestTaskLockWork(LockInfo lockInfo)
		{
			lock (mTaskLocks)
			{
				LockInfo holder;
				if (mTaskLocks.TryGetValue(lockInfo.Name, out holder) && !holder.IsSameOwner(lockInfo))
				{
					return holder.ToString();
				}
				mTaskLocks[lockInfo.Name] = lockInfo;
				return null;
			}
		}

		/// <summary>
		/// Only the owner's unlock releases the task.
		/// </summary>
		public static void UnlockTaskWork(LockInfo lockInfo)
		{
			lock (mTaskLocks)
			{
				LockInfo holder;
				if (mTaskLocks.TryGetValue(lockInfo.Name, out holder) && holder.IsSameOwner(lockInfo))
				{
					mTaskLocks.Remove(lockInfo.Name);
				}
			}
		}

		/// <summary>
		/// Null when the job lock is granted (or already held by the same owner); else who holds it.
		/// </summary>
		public static string RequestJobLockWork(JobLockInfo lockInfo)
		{
			lock (mJobLocks)
			{
				JobLockInfo holder;
				if (mJobLocks.TryGetValue(lockInfo.Name, out holder) && !holder.IsSameOwner(lockInfo))
				{
					return holder.ToString();
				}
				mJobLocks[lockInfo.Name] = lockInfo;
				return null;
			}
		}

		/// <summary>
		/// Who holds the job's lock; null when it is free.
		/// </summary>
		public static string IsJobLockedWork(JobLockInfo lockInfo)
		{
			lock (mJobLocks)
			{
				JobLockInfo holder;
				return mJobLocks.TryGetValue(lockInfo.Name, out holder) ? holder.ToString() : null;
			}
		}

		public static bool HasJobLockWork(JobLockInfo lockInfo)
		{
			lock (mJobLocks)
			{
				JobLockInfo holder;
				return mJobLocks.TryGetValue(lockInfo.Name, out holder) && holder.IsSameOwner(lockInfo);
			}
		}

		public static void UnlockJobWork(JobLockInfo lockInfo)
		{
			lock (mJobLocks)
			{
				JobLockInfo holder;
				if (mJobLocks.TryGetValue(lockInfo.Name, out holder) && holder.IsSameOwner(lockInfo))
				{
					mJobLocks.Remove(lockInfo.Name);
				}
			}
		}

		public static bool IsJobLockedForInternalUpgradeWork(JobLockInfo lockInfo)
		{
			lock (mJobLocks)
			{
				JobLockInfo holder;
				return mJobLocks.TryGetValue(lockInfo.Name, out holder) && holder.IsInternalUpgrade;
			}
		}

		public static string[] GetJobCodesLockedForInternalUpgrade()
		{
			lock (mJobLocks)
			{
				return mJobLocks.Values.Where(x => x.IsInternalUpgrade).Select(x => x.Name).ToArray();
			}
		}

		#endregion

		#region Work request Guids

		/// <summary>
		/// The Guids of the network request for the job from guidIndex on, made in batches the first
		/// time they are asked for; every caller gets the same ones.
		/// </summary>
		public static Guid[] GetGuidsForWorkRequest(Guid networkRequestUid, int guidIndex, Guid jobUid)
		{
			lock (mWorkRequestGuids)
			{
				WorkRequestGuids requestGuids;
				if (!mWorkRequestGuids.TryGetValue(networkRequestUid, out requestGuids))
				{
					requestGuids = new WorkRequestGuids();
					mWorkRequestGuids.Add(networkRequestUid, requestGuids);
				}
				requestGuids.LastUsed = DateTime.Now;

				List<Guid> guids;
				if (!requestGuids.ByJobUid.TryGetValue(jobUid, out guids))
				{
					guids = new List<Guid>();
					requestGuids.ByJobUid.Add(jobUid, guids);
				}
				while (guids.Count <= guidIndex)
				{
					for (int i = 0; i < kGuidsPerBatch; i++)
					{
						guids.Add(Guid.NewGuid());
					}
				}
				return guids.GetRange(guidIndex, guids.Count - guidIndex).ToArray();
			}
		}

		/// <summary>
		/// Forgets, once a minute, the Guids of requests not asked about for ten minutes.
		/// </summary>
		public static void StartWorkRequestGuidCleanupThread()
		{
			if (mWorkRequestGuidCleanupThread != null)
			{
				return;
			}
			mWorkRequestGuidCleanupThread = new Thread(() =>
			{
				while (true)
				{
					Thread.Sleep(TimeSpan.FromMinutes(1));
					lock (mWorkRequestGuids)
					{
						foreach (Guid requestUid in mWorkRequestGuids.Where(x => DateTime.Now - x.Value.LastUsed > kWorkRequestGuidLifetime).Select(x => x.Key).ToList())
						{
							mWorkRequestGuids.Remove(requestUid);
						}
					}
				}
			});
			mWorkRequestGuidCleanupThread.IsBackground = true;
			mWorkRequestGuidCleanupThread.Name = "WorkRequestGuidCleanupThread";
			ThreadHelper.OnThreadCreated(null, mWorkRequestGuidCleanupThread);
			mWorkRequestGuidCleanupThread.Start();
		}

		#endregion
	}
}
