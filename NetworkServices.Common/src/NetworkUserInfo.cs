using System;

namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// Who is behind a server proxy: sent with "RegisterRemoteConsumerRequest" and shown in logs.
	/// </summary>
	[Serializable]
	public class NetworkUserInfo
	{
		private string mUserName;
		private string mMachineName;
		private Guid mClientUID;

		private NetworkUserInfo(string userName, string machineName, Guid clientUID)
		{
			mUserName = userName;
			mMachineName = machineName;
			mClientUID = clientUID;
		}

		public static NetworkUserInfo GetNetworkUserInfo(IServerProxy proxy)
		{
			return new NetworkUserInfo(Environment.UserName, Environment.MachineName, proxy.ClientUID);
		}

		public override string ToString()
		{
			return String.Format("{0} on {1} [{2}]", mUserName, mMachineName, mClientUID);
		}
	}
}
