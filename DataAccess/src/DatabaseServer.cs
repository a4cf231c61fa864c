using System;
using System.Collections;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.DataAccess
{
	/// <summary>
	/// The database server as the BID server drives it: one instance per process, of the type that
	/// Initialize is given (DatabaseServerStandardSql, or the Azure one from DataAccess.AzureExtensions).
	/// Jobs locked for an internal upgrade are left alone by the work that walks all databases.
	/// </summary>
	public abstract partial class DatabaseServer
	{
		private static DatabaseServer mInstance;

		protected IDatabaseServerProxy mServerProxy;
		protected Func<string, bool> mIsJobLockedForInternalUpgrade;
		protected Func<string[]> mGetJobCodesLockedForInternalUpgrade;

		public static DatabaseServer Instance
		{
			get { return mInstance; }
		}

		public static void Initialize<T>(IDatabaseServerProxy serverProxy, Func<string, bool> isJobLockedForInternalUpgrade, Func<string[]> getJobCodesLockedForInternalUpgrade)
			where T : DatabaseServer, new()
		{
			T databaseServer = new T();
			databaseServer.mServerProxy = serverProxy;
			databaseServer.mIsJobLockedForInternalUpgrade = isJobLockedForInternalUpgrade;
			databaseServer.mGetJobCodesLockedForInternalUpgrade = getJobCodesLockedForInternalUpgrade;
			mInstance = databaseServer;
		}

		public abstract MSSqlServerVersion GetSqlServerVersion();
		public abstract string[] GetAllDatabaseNames(bool dbServerPathOnly);
		public abstract bool ValidateDatabaseAccess();
		public abstract bool DetachDatabase(string databaseName);
		public abstract bool DetachAllDatabases();
		public abstract void UpgradeTemplateJob();
		public abstract bool CreateTemplateDatabase(string name);
		public abstract int CreateDatabase(string name);
		public abstract byte[] ZipJobFolder(string jobCode, string destFilePath, Hashtable properties, JobArchiveType jobArchiveType, bool includeAttachments, bool includeTimesheets, bool isTempJob);
		public abstract byte[] ZipBidBuildFolder();
		public abstract string UnzipBidBuildFolder(byte[] zipBytes);
		public abstract Hashtable UnzipJobFolder(byte[] buffer, string newCode, bool isTempOnly, bool includeAttachments);
		public abstract bool AttachDatabase(string databaseName, bool isTempDatabase);
		public abstract bool IsDatabaseAttached(string databaseName);
		public abstract void RemovePhysicalDatabase(string dbName, bool isTempDatabase);
		public abstract void RemoveJobDirectory(string jobCode, bool isTemp);
		public abstract void RemoveJobFolderBackup(string jobCode);
		public abstract bool CopyJobFolder(string sourceJobCode, string destinationJobCode);
		public abstract void BackupJobFolder(string code);
		public abstract void RestoreJobFolder(string code);
		public abstract bool IsStorehouseJob(string code);
		public abstract void WakeRecentJobs();
		public abstract void RestartSqlServer();
	}
}
