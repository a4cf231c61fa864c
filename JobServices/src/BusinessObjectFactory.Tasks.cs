using System;
using System.Collections.Generic;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Task locks (a task, e.g. downloading timesheets into a job, that only one user may run at a
	/// time), the clock, and whether a factory's changes stay in this process.
	/// </summary>
	public abstract partial class BusinessObjectFactory
	{
		private static readonly Dictionary<string, string> mTaskLocks = new Dictionary<string, string>();

		/// <summary>
		/// Locks the task for this user. Returns null when the lock is taken (or this user already held
		/// it); otherwise the user who holds it.
		/// </summary>
		public static string RequestTaskLock(string taskName)
		{
			string user = Environment.UserName;
			lock (mTaskLocks)
			{
				string holder;
				if (mTaskLocks.TryGetValue(taskName, out holder) && holder != user)
				{
					return holder;
				}
				mTaskLocks[taskName] = user;
				return null;
			}
		}

		/// <summary>Gives up the lock on the task.</summary>
		public static void UnlockTask(string taskName)
		{
			lock (mTaskLocks)
			{
				mTaskLocks.Remove(taskName);
			}
		}

		/// <summary>The local time now.</summary>
		public static DateTime GetTime()
		{
			return DateTime.Now;
		}

		/// <summary>The UTC time now (e.g. for LastChanged stamps).</summary>
		public static DateTime GetUTCTime()
		{
			return DateTime.UtcNow;
		}

		/// <summary>
		/// True when the work requests on the factory's objects stay in this process (are not sent on
		/// to other users of the job).
		/// </summary>
		public virtual bool IsLocalOnly
		{
			get { return false; }
		}
	}
}
