using System;
using System.Data;
using System.Data.SqlClient;
using TalvoNix.DataAccess;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// What publishing a job to the timesheet warehouse asks of the job: saving, its own database,
	/// whether it needs an upgrade, and whether it tracks its changes (the add/cut log).
	/// </summary>
	public partial class Job
	{
		/// <summary>
		/// The job of that code, loaded when it was not; null when it could not be. isSilent, isReadOnly
		/// and isLocked as for Load.
		/// </summary>
		public static Job LoadJob(string code, bool isSilent, bool isReadOnly, bool isLocked)
		{
			Job job = JobFactory.GetFactory().GetJob(code);
			if (!job.IsLoaded)
			{
				job.Load(isSilent, isReadOnly, isLocked);
			}
			return (job.IsLoaded ? job : null);
		}

		/// <summary>
		/// Ends a save: when endSave, writes the loaded job's data to its file; otherwise (nothing
		/// changed since the last save) there is nothing to write.
		/// </summary>
		public void Save(bool endSave)
		{
			if (endSave && IsLoaded)
			{
				Save();
			}
		}

		/// <summary>A connection (opened) to the job's own database; give it back through DataAccessManager.CloseDatabaseConnection.</summary>
		public SqlConnection GetDatabaseConnection()
		{
			return DataAccessManager.GetDatabaseConnection(Code, true, false);
		}

		/// <summary>True when the job's data was saved by an older version of the product and must be upgraded before use.</summary>
		public bool IsUpgradeNeeded
		{
			get { return BidBuildVersion.IsVersionOlder(OriginalVersionNumber, BidBuildVersion.CurrentVersion); }
		}

		/// <summary>True when the job keeps a log of its changes (the add/cut log).</summary>
		[DatabaseColumn("IsTrackingChanges", SqlDbType.Bit, 1)]
		public bool IsTrackingChanges
		{
			get { return GetColumnBool("IsTrackingChanges"); }
			set { SetColumnValueDirect("IsTrackingChanges", value); }
		}

		/// <summary>True when the job may track its changes: any job but the library.</summary>
		public bool CanTrackChanges
		{
			get { return !IsLibraryJob; }
		}
	}

	/// <summary>
	/// The add/cut log of a job: the record of changes a job keeps while it tracks changes.
	/// </summary>
	public class AddCutLogFactory
	{
		private static readonly AddCutLogFactory mInstance = new AddCutLogFactory();

		private AddCutLogFactory()
		{
		}

		public static AddCutLogFactory GetFactory()
		{
			return mInstance;
		}

		/// <summary>Starts (or stops) tracking the job's changes, as a work request on the job.</summary>
		public void SetTrackingChanges(Job job, bool isTrackingChanges)
		{
			BusinessObjectRequestManager.RequestWorkOnProperty(new[] { job }, job, "IsTrackingChanges", isTrackingChanges);
		}
	}
}
