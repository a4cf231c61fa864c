using System;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.NetworkServices.BidBuild.Common
{
	/// <summary>
	/// A lock on a named task, held by the user (and client) who asked for it.
	/// </summary>
	[Serializable]
	public class LockInfo
	{
		private string mName;
		private NetworkUserInfo mUserInfo;
		private string mReason;

		public LockInfo(string name, NetworkUserInfo userInfo, string reason)
		{
			mName = name;
			mUserInfo = userInfo;
			mReason = reason;
		}

		public string Name
		{
			get { return mName; }
		}

		public NetworkUserInfo UserInfo
		{
			get { return mUserInfo; }
		}

		/// <summary>
		/// Same user on the same client (NetworkUserInfo's text names user, machine and client UID).
		/// </summary>
		public bool IsSameOwner(LockInfo other)
		{
			return other != null && String.Equals(Convert.ToString(mUserInfo), Convert.ToString(other.mUserInfo));
		}

		public override string ToString()
		{
			return String.IsNullOrEmpty(mReason) ? String.Format("{0} ({1})", mName, mUserInfo) : String.Format("{0} ({1}): {2}", mName, mUserInfo, mReason);
		}
	}

	/// <summary>
	/// A lock on a job, by code; an internal-upgrade lock keeps the server's database work away.
	/// </summary>
	[Serializable]
	public class JobLockInfo : LockInfo
	{
		private bool mIsInternalUpgrade;

		public JobLockInfo(string jobCode, Guid jobUid, NetworkUserInfo userInfo, string reason, bool isInternalUpgrade)
			: base(jobCode, userInfo, reason)
		{
			mIsInternalUpgrade = isInternalUpgrade;
		}

		public bool IsInternalUpgrade
		{
			get { return mIsInternalUpgrade; }
		}
	}
}
