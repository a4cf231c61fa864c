using System;
using TalvoNix.DataAccess;
using TalvoNix.NetworkServices.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.BidBuild.Common
{
	/// <summary>
	/// What the BID server offers beside sending requests: server facts, task and job locks, the
	/// users in a job, the server's clock, job files, and (IDatabaseServerProxy) the database work.
	/// </summary>
	public interface IBidBuildServerProxy : IServerProxy, IDatabaseServerProxy
	{
		string GetVersion();
		ServerConfiguration GetServerConfiguration();
		int CheckForConnectedConsumers(string requestType);
		bool CheckForConnectedConsumer(Guid clientUid);
		string RequestTaskLock(string taskName);
		void UnlockTask(string taskName);
		string[] GetUsersInJob(Guid jobUid, string reasonToDropDisconnectedUsers);
		bool RequestJobLock(string jobCode, Guid jobUid, string reason, bool isInternalUpgrade);
		string IsJobLocked(string jobCode);
		bool HasJobLock(string jobCode);
		void UnlockJob(string jobCode);
		IRequestConsumer[] GetConsumersInJob(Guid jobUid);
		void DropDisconnectedConsumer(Guid clientUid, string reason);
		void DropDisconnectedConsumers(Guid jobUid, string reason);
		DateTime GetTime();
		DateTime GetUtcTime();
		DateTime GetUtcDate();
		TimeZone GetTimeZone();
		Guid GetNextBusinessObjectUID(Guid networkRequestUid, Guid jobUid);
		void ClearClientCachedUids(Guid requestUid);
		bool IsWorkbookDirty(string jobCode);
		bool JobFileExists(string jobCode, string fileName);
		bool DownloadJobFile(string jobCode, string fileName);
		bool DownloadJobFile(string sourceJobCode, string sourceFileName, string destinationJobCode, string destinationFileName);
		void UploadJobFile(string jobCode, string fileName);
		bool SyncFolder(string serverRelativePath, string localRelativePath);
		string GetAttachmentsPath();
		bool GetAttachmentsEnabled();
		bool IsLoggingEnabled(string key);
		void ClearLoggingOptions();
		object ExecuteMethodRemotely(int timeoutMilliseconds, Type targetType, string staticMethodName, params object[] serializableParameters);
	}
}
