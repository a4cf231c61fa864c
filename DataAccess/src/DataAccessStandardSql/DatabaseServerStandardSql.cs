using System;
using System.Collections;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using TalvoNix.CommonStrings;
using TalvoNix.DataAccess;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.DataAccessStandardSql
{
	/// <summary>
	/// The database server of a standard install. Each database is one DataSet file
	/// (&lt;name&gt;.xml with its schema, as DataAccessManager keeps it) in the jobs folder; a job's
	/// other files (attachments, timesheets) live in the folder named by its code beside it.
	/// Temporary databases go in the Temp folder, backups in the UpgradeBackup folder.
	/// </summary>
	public class DatabaseServerStandardSql : DatabaseServer
	{
		private const string kDatabaseFileExtension = ".xml";
		private const string kPropertiesEntryName = "Properties.bin";
		private static readonly TimeSpan kRecentJobAge = TimeSpan.FromDays(7);

		#region Paths

		private static string DatabasesPath
		{
			get { return AppConfiguration.Instance.LocalDatabasesPath; }
		}

		private static string GetFolder(bool isTemp)
		{
			return isTemp ? Path.Combine(DatabasesPath, Tokens.FoldersAndFiles.FolderNameTemp) : DatabasesPath;
		}

		private static string GetDatabaseFile(string databaseName, bool isTemp)
		{
			return Path.Combine(GetFolder(isTemp), databaseName + kDatabaseFileExtension);
		}

		private static string GetJobDirectory(string jobCode, bool isTemp)
		{
			return Path.Combine(GetFolder(isTemp), jobCode);
		}

		private static string GetBackupFolder(string jobCode)
		{
			return Path.Combine(DatabasesPath, Tokens.FoldersAndFiles.FolderNameUpgradeBackup, jobCode);
		}

		#endregion

		/// <summary>
		/// The file store is no SQL Server, so its release cannot be told.
		/// </summary>
		public override MSSqlServerVersion GetSqlServerVersion()
		{
			return MSSqlServerVersion.Unknown;
		}

		public override string[] GetAllDatabaseNames(bool dbServerPathOnly)
		{
			string folder = dbServerPathOnly ? AppConfiguration.Instance.DatabaseServerDatabasesPath : DatabasesPath;
			if (!Directory.Exists(folder))
			{
				return new string[0];
			}
			return Directory.GetFiles(folder, "*" + kDatabaseFileExtension).Select(Path.GetFileNameWithoutExtension).OrderBy(x => x).ToArray();
		}

		/// <summary>
		/// True when a file can be written and removed in the jobs folder.
		/// </summary>
		public override bool ValidateDatabaseAccess()
		{
			try
			{
				Directory.CreateDirectory(DatabasesPath);
				string probe = Path.Combine(DatabasesPath, Guid.NewGuid().ToString("N") + ".tmp");
				File.WriteAllText(probe, string.Empty);
				File.Delete(probe);
				return true;
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
				return false;
			}
		}

		/// <summary>
		/// A database file is read whole and closed, so there is nothing held to release: true when
		/// the database exists.
		/// </summary>
		public override bool DetachDatabase(string databaseName)
		{
			return IsDatabaseAttached(databaseName);
		}

		public override bool DetachAllDatabases()
		{
			foreach (string databaseName in GetAllDatabaseNames(false))
			{
				if (mIsJobLockedForInternalUpgrade != null && mIsJobLockedForInternalUpgrade(databaseName))
				{
					continue;
				}
				DetachDatabase(databaseName);
			}
			return true;
		}

		public override void UpgradeTemplateJob()
		{
			if (!IsDatabaseAttached(Tokens.Database.DatabaseNameTemplateJob))
			{
				CreateTemplateDatabase(Tokens.Database.DatabaseNameTemplateJob);
			}
		}

		public override bool CreateTemplateDatabase(string name)
		{
			return CreateDatabase(name) == 0;
		}

		/// <summary>
		/// Writes an empty database; 0 when it was made, 1 when one of that name exists already.
		/// </summary>
		public override int CreateDatabase(string name)
		{
			if (IsDatabaseAttached(name))
			{
				return 1;
			}
			DataAccessManager.SaveDataSet(new DataSet(name));
			return 0;
		}

		/// <summary>
		/// The database file, the job's folder (without its Attachments / Timesheets folders unless
		/// asked) and the properties, as one zip; written to destFilePath when one is given.
		/// </summary>
		public override byte[] ZipJobFolder(string jobCode, string destFilePath, Hashtable properties, JobArchiveType jobArchiveType, bool includeAttachments, bool includeTimesheets, bool isTempJob)
		{
			using (MemoryStream buffer = new MemoryStream())
			{
				using (ZipArchive archive = new ZipArchive(buffer, ZipArchiveMode.Create, true))
				{
					string databaseFile = GetDatabaseFile(jobCode, isTempJob);
					if (File.Exists(databaseFile))
					{
						archive.CreateEntryFromFile(databaseFile, Path.GetFileName(databaseFile));
					}
					string jobDirectory = GetJobDirectory(jobCode, isTempJob);
					if (Directory.Exists(jobDirectory))
					{
						foreach (string file in Directory.GetFiles(jobDirectory, "*", SearchOption.AllDirectories))
						{
							string relativePath = file.Substring(jobDirectory.Length + 1);
							if ((!includeAttachments && relativePath.StartsWith(Tokens.FoldersAndFiles.FolderNameAttachments + Path.DirectorySeparatorChar)) ||
								(!includeTimesheets && relativePath.StartsWith("Timesheets" + Path.DirectorySeparatorChar)))
							{
								continue;
							}
							archive.CreateEntryFromFile(file, jobCode + "/" + relativePath.Replace(Path.DirectorySeparatorChar, '/'));
						}
					}
					using (Stream entry = archive.CreateEntry(kPropertiesEntryName).Open())
					{
						new BinaryFormatter().Serialize(entry, properties ?? new Hashtable());
					}
				}
				byte[] bytes = buffer.ToArray();
				if (!string.IsNullOrEmpty(destFilePath))
				{
					File.WriteAllBytes(destFilePath, bytes);
				}
				return bytes;
			}
		}

		/// <summary>
		/// The application that remote clients download (ClientDownload\BidBuild of the install).
		/// </summary>
		public override byte[] ZipBidBuildFolder()
		{
			string folder = Path.Combine(AppConfiguration.Instance.InstallPath, Tokens.FoldersAndFiles.FolderNameClientDownloadRoot, Tokens.FoldersAndFiles.FolderNameClientDownloadApplication);
			using (MemoryStream buffer = new MemoryStream())
			{
				using (ZipArchive archive = new ZipArchive(buffer, ZipArchiveMode.Create, true))
				{
					if (Directory.Exists(folder))
					{
						foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
						{
							archive.CreateEntryFromFile(file, file.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/'));
						}
					}
				}
				return buffer.ToArray();
			}
		}

		/// <summary>
		/// Extracts into a new folder under the temp path and returns that folder.
		/// </summary>
		public override string UnzipBidBuildFolder(byte[] zipBytes)
		{
			string folder = Path.Combine(Path.GetTempPath(), Tokens.FoldersAndFiles.FolderNameClientDownloadApplication + "_" + Guid.NewGuid().ToString("N"));
			using (ZipArchive archive = new ZipArchive(new MemoryStream(zipBytes), ZipArchiveMode.Read))
			{
				archive.ExtractToDirectory(folder);
			}
			return folder;
		}

		/// <summary>
		/// Restores a ZipJobFolder archive as the job newCode (into Temp when isTempOnly) and returns
		/// the properties it was zipped with.
		/// </summary>
		public override Hashtable UnzipJobFolder(byte[] buffer, string newCode, bool isTempOnly, bool includeAttachments)
		{
			Hashtable properties = new Hashtable();
			string jobDirectory = GetJobDirectory(newCode, isTempOnly);
			using (ZipArchive archive = new ZipArchive(new MemoryStream(buffer), ZipArchiveMode.Read))
			{
				foreach (ZipArchiveEntry entry in archive.Entries)
				{
					if (entry.FullName == kPropertiesEntryName)
					{
						using (Stream stream = entry.Open())
						{
							properties = (Hashtable)new BinaryFormatter().Deserialize(stream);
						}
					}
					else if (entry.FullName.IndexOf('/') < 0)
					{
						// The database: renamed to the new code, DataSetName included.
						DataSet dataSet = new DataSet();
						using (Stream stream = entry.Open())
						{
							dataSet.ReadXml(stream, XmlReadMode.ReadSchema);
						}
						dataSet.DataSetName = newCode;
						string databaseFile = GetDatabaseFile(newCode, isTempOnly);
						Directory.CreateDirectory(Path.GetDirectoryName(databaseFile));
						dataSet.WriteXml(databaseFile, XmlWriteMode.WriteSchema);
					}
					else
					{
						string relativePath = entry.FullName.Substring(entry.FullName.IndexOf('/') + 1);
						if (!includeAttachments && relativePath.StartsWith(Tokens.FoldersAndFiles.FolderNameAttachments + "/"))
						{
							continue;
						}
						string file = Path.Combine(jobDirectory, relativePath.Replace('/', Path.DirectorySeparatorChar));
						Directory.CreateDirectory(Path.GetDirectoryName(file));
						entry.ExtractToFile(file, true);
					}
				}
			}
			return properties;
		}

		public override bool AttachDatabase(string databaseName, bool isTempDatabase)
		{
			return File.Exists(GetDatabaseFile(databaseName, isTempDatabase));
		}

		public override bool IsDatabaseAttached(string databaseName)
		{
			return File.Exists(GetDatabaseFile(databaseName, false));
		}

		public override void RemovePhysicalDatabase(string dbName, bool isTempDatabase)
		{
			string databaseFile = GetDatabaseFile(dbName, isTempDatabase);
			if (File.Exists(databaseFile))
			{
				File.Delete(databaseFile);
			}
		}

		public override void RemoveJobDirectory(string jobCode, bool isTemp)
		{
			string jobDirectory = GetJobDirectory(jobCode, isTemp);
			if (Directory.Exists(jobDirectory))
			{
				Directory.Delete(jobDirectory, true);
			}
		}

		public override void RemoveJobFolderBackup(string jobCode)
		{
			string backupFolder = GetBackupFolder(jobCode);
			if (Directory.Exists(backupFolder))
			{
				Directory.Delete(backupFolder, true);
			}
		}

		/// <summary>
		/// Copies the database (renamed) and the job's folder; false when the source has no
		/// database or the destination has one already.
		/// </summary>
		public override bool CopyJobFolder(string sourceJobCode, string destinationJobCode)
		{
			if (!IsDatabaseAttached(sourceJobCode) || IsDatabaseAttached(destinationJobCode))
			{
				return false;
			}
			DataSet dataSet = DataAccessManager.LoadDataSet(sourceJobCode);
			dataSet.DataSetName = destinationJobCode;
			DataAccessManager.SaveDataSet(dataSet);
			CopyDirectory(GetJobDirectory(sourceJobCode, false), GetJobDirectory(destinationJobCode, false));
			return true;
		}

		public override void BackupJobFolder(string code)
		{
			string backupFolder = GetBackupFolder(code);
			RemoveJobFolderBackup(code);
			Directory.CreateDirectory(backupFolder);
			string databaseFile = GetDatabaseFile(code, false);
			if (File.Exists(databaseFile))
			{
				File.Copy(databaseFile, Path.Combine(backupFolder, Path.GetFileName(databaseFile)));
			}
			CopyDirectory(GetJobDirectory(code, false), Path.Combine(backupFolder, code));
		}

		/// <summary>
		/// Puts back what BackupJobFolder saved; the backup stays until RemoveJobFolderBackup.
		/// </summary>
		public override void RestoreJobFolder(string code)
		{
			string backupFolder = GetBackupFolder(code);
			if (!Directory.Exists(backupFolder))
			{
				return;
			}
			string backupFile = Path.Combine(backupFolder, code + kDatabaseFileExtension);
			if (File.Exists(backupFile))
			{
				File.Copy(backupFile, GetDatabaseFile(code, false), true);
			}
			RemoveJobDirectory(code, false);
			CopyDirectory(Path.Combine(backupFolder, code), GetJobDirectory(code, false));
		}

		/// <summary>
		/// The file store keeps every job as a plain database file: none is a storehouse job.
		/// </summary>
		public override bool IsStorehouseJob(string code)
		{
			return false;
		}

		/// <summary>
		/// Reads each database written within the last week (not locked for an internal upgrade),
		/// so that the first user to open it does not wait for the disk.
		/// </summary>
		public override void WakeRecentJobs()
		{
			foreach (string databaseName in GetAllDatabaseNames(false))
			{
				if (DateTime.Now - File.GetLastWriteTime(GetDatabaseFile(databaseName, false)) > kRecentJobAge ||
					(mIsJobLockedForInternalUpgrade != null && mIsJobLockedForInternalUpgrade(databaseName)))
				{
					continue;
				}
				try
				{
					DataAccessManager.LoadDataSet(databaseName);
				}
				catch (Exception ex)
				{
					LogManager.Log(ex);
				}
			}
		}

		/// <summary>
		/// The file store has no server process to restart.
		/// </summary>
		public override void RestartSqlServer()
		{
			LogManager.Log(Level.Information, "The databases are files; there is no database server to restart.");
		}

		private static void CopyDirectory(string source, string destination)
		{
			if (!Directory.Exists(source))
			{
				return;
			}
			Directory.CreateDirectory(destination);
			foreach (string file in Directory.GetFiles(source))
			{
				File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
			}
			foreach (string directory in Directory.GetDirectories(source))
			{
				CopyDirectory(directory, Path.Combine(destination, Path.GetFileName(directory)));
			}
		}
	}
}
