using System.Collections;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.DataAccess
{
	/// <summary>
	/// The database work a server proxy offers: the BID server runs it on its DatabaseServer.
	/// </summary>
	public interface IDatabaseServerProxy
	{
		MSSqlServerVersion GetSqlServerVersion();
		string[] GetAllDatabaseNames(bool dbServerPathOnly);
		bool IsDatabaseConnectionAllowed { get; set; }
		object RequestDatabaseWork(object target, string methodName, params object[] args);
		bool ValidateDatabaseAccess();
		bool DetachDatabase(string databaseName);
		bool DetachAllDatabases();
		void UpgradeTemplateJob();
		bool CreateTemplateDatabase(string name);
		int CreateDatabase(string name);
		byte[] ZipJobFolder(string jobCode, string destFilePath, Hashtable properties, JobArchiveType jobArchiveType, bool includeAttachments, bool includeTimesheets, bool isTempJob);
		byte[] ZipBidBuildFolder();
		string UnzipBidBuildFolder(byte[] zipBytes);
		Hashtable UnzipJobFolder(byte[] buffer, string newCode, bool isTempOnly, bool includeAttachments);
		bool AttachDatabase(string databaseName, bool isTempDatabase);
		bool IsDatabaseAttached(string databaseName);
		void RemovePhysicalDatabase(string dbName, bool isTempDatabase);
		void RemoveJobDirectory(string jobCode, bool isTemp);
		void RemoveJobFolderBackup(string jobCode);
		bool CopyJobFolder(string sourceJobCode, string destinationJobCode);
		void BackupJobFolder(string code);
		void RestoreJobFolder(string code);
		bool IsStorehouseJob(string code);
		void WakeRecentJobs();
	}
}
