/*
 * Publishes job codes to the "HDLibrary" library database and keeps historic timesheet progress
 * rows in step with the published cost items, through a single shared instance. When a direct
 * database connection is not allowed, the public query methods hand themselves to
 * DataAccessManager.RequestDatabaseWork. When off the GUI thread, the publish and refresh methods
 * re-post themselves with GuiThreadInvoker.BeginInvoke. After loading the library job, the real
 * work goes by name, with an object array of arguments, to PublishJobsWork or
 * RefreshHistoricTimesheetsDBWork. Those method names and parameter lists must stay in step with
 * the strings and arrays passed. The SQL lives in constant strings and is run with parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobProgressServices
{
	[Serializable]
	public class TimesheetServer
	{
		/// <summary>
		/// Returns three 0/1 columns. The first is set when progress rows exist for the code under
		/// another job UID, the second when they exist for this code and UID, and the third when a
		/// published job with the code has another UID. GetJobStatus reads them by ordinal 0, 1 and
		/// 2, so their order matters.
		/// </summary>
		private const string GetPublishedJobStatusCommand =
			"SELECT CASE\r\n\t\t\t\t\t" +
				"WHEN\r\n\t\t\t\t\t\t" +
					"EXISTS(SELECT\r\n\t\t\t\t\t\t\t\t\t" +
						"*\r\n\t\t\t\t\t\t\t\t" +
						"FROM\r\n\t\t\t\t\t\t\t\t\t" +
						"dbo.CostItemProgress\r\n\t\t\t\t\t\t\t\t" +
						"WHERE\r\n\t\t\t\t\t\t\t\t\t" +
						"JobCode = @JobCode AND JobUID <> @JobUID)\r\n\t\t\t\t\t" +
				"THEN 1\r\n\t\t\t\t\t" +
				"ELSE 0\r\n\t\t\t\t" +
			"END AS ExistsForJobCode,\r\n\t\t\t\t" +
			"CASE\r\n\t\t\t\t\t" +
				"WHEN\r\n\t\t\t\t\t\t" +
					"EXISTS(SELECT\r\n\t\t\t\t\t\t\t\t\t" +
						"*\r\n\t\t\t\t\t\t\t\t" +
						"FROM\r\n\t\t\t\t\t\t\t\t\t" +
						"dbo.CostItemProgress\r\n\t\t\t\t\t\t\t\t" +
						"WHERE\r\n\t\t\t\t\t\t\t\t\t" +
						"JobCode = @JobCode AND JobUID = @JobUID)\r\n\t\t\t\t\t" +
				"THEN 1\r\n\t\t\t\t\t" +
				"ELSE 0\r\n\t\t\t\t" +
			"END AS ExistsForJob,\r\n\t\t\t\t" +
			"CASE\r\n\t\t\t\t\t" +
				"WHEN\r\n\t\t\t\t\t\t" +
					"EXISTS(SELECT\r\n\t\t\t\t\t\t\t\t\t" +
						"*\r\n\t\t\t\t\t\t\t\t" +
						"FROM\r\n\t\t\t\t\t\t\t\t\t" +
						"dbo.PublishedJobs\r\n\t\t\t\t\t\t\t\t" +
						"WHERE\r\n\t\t\t\t\t\t\t\t\t" +
						"Code = @JobCode AND JobUID <> @JobUID)\r\n\t\t\t\t\t" +
				"THEN 1\r\n\t\t\t\t\t" +
				"ELSE 0\r\n\t\t\t\t" +
			"END AS JobCodeConflict";

		/// <summary>
		/// A single 0/1 column that is set when any progress row carries the code, whatever its job
		/// UID.
		/// </summary>
		private const string GetPublishedJobStatusCommand1 =
			"SELECT CASE\r\n\t\t\t\t\t" +
				"WHEN\r\n\t\t\t\t\t\t" +
					"EXISTS(SELECT\r\n\t\t\t\t\t\t\t\t\t" +
						"*\r\n\t\t\t\t\t\t\t\t" +
						"FROM\r\n\t\t\t\t\t\t\t\t\t" +
						"dbo.CostItemProgress\r\n\t\t\t\t\t\t\t\t" +
						"WHERE\r\n\t\t\t\t\t\t\t\t\t" +
						"JobCode = @JobCode)\r\n\t\t\t\t\t" +
				"THEN 1\r\n\t\t\t\t\t" +
				"ELSE 0\r\n\t\t\t\t" +
			"END AS ExistsForJobCode";

		/// <summary>
		/// Joins progress rows to published cost items by job code and phase code, and copies the
		/// published UIDs and planning fields onto them, re-keying rows by code.
		/// </summary>
		private const string RefreshHistoricTimesheetsCommand1 =
			"UPDATE\r\n\t\t\t\t" +
				"dbo.CostItemProgress\r\n\t\t\t" +
			"SET\r\n\t\t\t\t" +
				"JobUID = pc.PublishedJobUID,\r\n\t\t\t\t" +
				"ItemUID = pc.ItemUID,\r\n\t\t\t\t" +
				"IsCostItem = pc.IsCostItem,\r\n\t\t\t\t" +
				"Description = pc.Description,\r\n\t\t\t\t" +
				"PlannedQuantity = pc.PlannedQuantity,\r\n\t\t\t\t" +
				"PlannedUM = pc.PlannedUM,\r\n\t\t\t\t" +
				"PlannedTotalCost = pc.PlannedLaborEquipmentTotalCost,\r\n\t\t\t\t" +
				"IsTimeExpensesItem = pc.IsTimeExpensesItem,\r\n\t\t\t\t" +
				"AccountCode = pc.AccountCode\r\n\t\t\t" +
			"FROM\r\n\t\t\t\t" +
				"dbo.CostItemProgress cp\r\n\t\t\t\t\t" +
				"INNER JOIN dbo.PublishedCostItems pc ON\r\n\t\t\t\t\t\t" +
					"cp.JobCode = pc.PublishedJobCode AND cp.PhaseCode = pc.PhaseCode AND pc.PublishedJobCode = @JobCode\r\n\t\t\t" +
			"WHERE\r\n\t\t\t\t" +
				"cp.JobCode = @JobCode";

		/// <summary>
		/// The reverse of Command1. It joins by job UID and item UID and copies the published codes
		/// and planning fields back onto the progress rows.
		/// </summary>
		private const string RefreshHistoricTimesheetsCommand2 =
			"UPDATE\r\n\t\t\t\t" +
				"dbo.CostItemProgress\r\n\t\t\t" +
			"SET\r\n\t\t\t\t" +
				"JobCode = pc.PublishedJobCode,\r\n\t\t\t\t" +
				"PhaseCode = pc.PhaseCode,\r\n\t\t\t\t" +
				"IsCostItem = pc.IsCostItem,\r\n\t\t\t\t" +
				"Description = pc.Description,\r\n\t\t\t\t" +
				"PlannedQuantity = pc.PlannedQuantity,\r\n\t\t\t\t" +
				"PlannedUM = pc.PlannedUM,\r\n\t\t\t\t" +
				"PlannedTotalCost = pc.PlannedLaborEquipmentTotalCost,\r\n\t\t\t\t" +
				"IsTimeExpensesItem = pc.IsTimeExpensesItem,\r\n\t\t\t\t" +
				"AccountCode = pc.AccountCode\r\n\t\t\t" +
			"FROM\r\n\t\t\t\t" +
				"dbo.CostItemProgress cp\r\n\t\t\t\t\t" +
				"INNER JOIN dbo.PublishedCostItems pc ON\r\n\t\t\t\t\t\t" +
					"cp.JobUID = pc.PublishedJobUID AND cp.ItemUID = pc.ItemUID AND pc.PublishedJobUID = @JobUID\r\n\t\t\t" +
			"WHERE\r\n\t\t\t\t" +
				"cp.JobUID = @JobUID";

		/// <summary>
		/// Sets IsDelta = 1 on each timesheet that owns progress rows for the code recorded under a
		/// different job UID.
		/// </summary>
		private const string RefreshHistoricTimesheetsCommand3 =
			"UPDATE\r\n\t\t\t\t" +
				"dbo.Timesheet\r\n\t\t\t" +
			"SET\r\n\t\t\t\t" +
				"IsDelta = 1\r\n\t\t\t" +
			"FROM\r\n\t\t\t\t" +
				"dbo.Timesheet t\r\n\t\t\t\t\t" +
				"INNER JOIN (SELECT UID, TimesheetUID FROM dbo.CostItemProgress WHERE JobCode = @JobCode AND JobUID <> @JobUID) cp ON " +
					"t.UID = cp.TimesheetUID";

		/// <summary>
		/// Together with the private constructor, this makes Instance the only instance.
		/// </summary>
		public static readonly TimesheetServer Instance = new TimesheetServer();

		/// <summary>
		/// Matches the signature of both PublishJobs and RefreshHistoricTimesheets, so either can
		/// be re-posted with BeginInvoke.
		/// </summary>
		private delegate void PublishJobsDelegate(ArrayList jobInfos);

		private TimesheetServer()
		{
		}

		/// <summary>
		/// If the status query returns no row, the three flags keep their default values. Resource
		/// codes are added only when getLibraryResources is true.
		/// </summary>
		public PublishedJobStatus GetJobStatus(string jobCode, Guid jobUID, bool getLibraryResources)
		{
			if (!DataAccessManager.IsDatabaseConnectionAllowed)
			{
				return (PublishedJobStatus)DataAccessManager.RequestDatabaseWork(
					this, "GetJobStatus", new object[] { jobCode, jobUID, getLibraryResources });
			}

			PublishedJobStatus status = new PublishedJobStatus();
			SqlConnection conn = DataAccessManager.GetDatabaseConnection(
				"HDLibrary", true, false);
			try
			{
				using (SqlCommand comm = DataAccessManager.CreateSqlCommand())
				{
					comm.Connection = conn;

					comm.CommandText = GetPublishedJobStatusCommand;
					comm.Parameters.AddWithValue("@JobCode", jobCode);
					comm.Parameters.AddWithValue("@JobUID", jobUID);

					using (SqlDataReader reader = comm.ExecuteReader())
					{
						if (reader.Read())
						{
							status.IsTimesheetExistForJobCode = reader.GetInt32(0) > 0;
							status.IsTimesheetExistForThisJob = reader.GetInt32(1) > 0;
							status.IsJobCodeConflict = reader.GetInt32(2) > 0;
						}
					}

					if (getLibraryResources)
					{
						// Select the resource codes
						comm.Parameters.Clear();
						// The same command is reused, so the earlier parameters are cleared before
						// this parameterless query runs.
						comm.CommandText = "SELECT DISTINCT CODE FROM Resources ORDER BY CODE";

						using (SqlDataReader reader = comm.ExecuteReader())
						{
							while (reader.Read())
							{
								status.AddResourceCode(reader.GetString(0));
							}
						}
					}
				}
			}
			finally
			{
				DataAccessManager.CloseDatabaseConnection(conn);
			}

			return status;
		}

		/// <summary>
		/// Returns true at the first code that has progress rows. An empty array runs no query and
		/// returns false.
		/// </summary>
		public bool IsTimesheetExistForJobCode(string[] jobCodes)
		{
			if (!DataAccessManager.IsDatabaseConnectionAllowed)
			{
				return (bool)DataAccessManager.RequestDatabaseWork(this, "IsTimesheetExistForJobCode", new object[] { jobCodes });
			}

			SqlConnection conn = DataAccessManager.GetDatabaseConnection("HDLibrary", true, false);
			try
			{
				using (SqlCommand comm = DataAccessManager.CreateSqlCommand())
				{
					comm.Connection = conn;

					comm.CommandText = GetPublishedJobStatusCommand1;
					comm.Parameters.Add("@JobCode", System.Data.SqlDbType.NVarChar, 200);
					foreach (string jobCode in jobCodes)
					{
						comm.Parameters[0].Value = jobCode;
						// An early return inside this loop still runs the finally block, so the
						// connection is closed.
						using (SqlDataReader reader = comm.ExecuteReader())
						{
							if (reader.Read() && reader.GetInt32(0) > 0)
							{
								return true;
							}
						}
					}
				}
			}
			finally
			{
				DataAccessManager.CloseDatabaseConnection(conn);
			}

			return false;
		}

		/// <summary>
		/// Once on the GUI thread, loads the library job and queues PublishJobsWork. Off that
		/// thread, the call only schedules itself and returns at once.
		/// </summary>
		public void PublishJobs(ArrayList jobInfos)
		{
			if (GuiThreadInvoker.InvokeRequired)
			{
				GuiThreadInvoker.BeginInvoke(new PublishJobsDelegate(PublishJobs), new object[] { jobInfos });
				return;
			}

			Job libraryJob = Job.LoadJob("HDLibrary", true, false, false);
			BusinessObjectFactory.RequestWork(
				new [] { libraryJob }, typeof(TimesheetServer), "PublishJobsWork", true, false, "Publish Job Codes", new object[] { libraryJob, jobInfos });
		}

		public void RefreshHistoricTimesheets(ArrayList jobInfos)
		{
			// An empty list does nothing, and the refresh event is not raised.
			if (jobInfos.Count > 0)
			{
				if (GuiThreadInvoker.InvokeRequired)
				{
					GuiThreadInvoker.BeginInvoke(new PublishJobsDelegate(RefreshHistoricTimesheets), new object[] { jobInfos });
					return;
				}

				// Set if any job asks to refresh existing timesheets, so that the code-keyed
				// Command1 pass runs.
				bool updateUids = false;
				foreach (PublishedJobFactory.PublishedJobInfo jobInfo in jobInfos)
				{
					if (jobInfo.RefreshExistingTimesheets)
					{
						updateUids = true;
						break;
					}
				}

				Job libraryJob = Job.LoadJob("HDLibrary", true, false, false);
				DataAccessManager.RequestDatabaseWork(this, "RefreshHistoricTimesheetsDBWork", new object[] { libraryJob, jobInfos, updateUids });

				TimesheetFactory.GetFactory().RaiseRefreshRequested();
			}
		}

		/// <summary>
		/// Inside the batch helpers, publishes the jobs and then syncs each job's timesheet item
		/// currencies with its published currencies by Name. For example, published A, B and C
		/// against existing A refreshes A and creates B and C.
		/// </summary>
		private static void PublishJobsWork(Job libraryJob, ArrayList jobInfos)
		{
			using (new TimesheetBatchHelper(libraryJob))
			using (new BatchHelper(libraryJob, new BusinessObjectFactory[] {
				TimesheetItemCurrencyFactory.GetFactory(),
				PublishedJobFactory.GetFactory() }))
			{
				PublishedJobFactory.GetFactory().PublishJobs(jobInfos);

				foreach (PublishedJobFactory.PublishedJobInfo jobInfo in jobInfos)
				{
					ArrayList pubCurrency = PublishedCurrencyFactory.GetFactory().GetBusinessObjects(libraryJob,
						"PublishedJobCode", jobInfo.Code);

					ArrayList tiCurrency = TimesheetItemCurrencyFactory.GetFactory().GetBusinessObjects(libraryJob,
						"JobCode", jobInfo.Code);
					if (tiCurrency.Count > 0)
					{
						// Work on a copy so we can work with the master list
						pubCurrency = new ArrayList(pubCurrency);

						// When no timesheet currencies exist, this pass is skipped and every
						// published currency is created below.
						for (int i = 0; i < tiCurrency.Count; i++)
						{
							TimesheetItemCurrency ticItem = (TimesheetItemCurrency)tiCurrency[i];
							for (int j = 0; j < pubCurrency.Count; j++)
							{
								if (ticItem.Name == ((PublishedCurrency)pubCurrency[j]).Name)
								{
									ticItem.Refresh((PublishedCurrency)pubCurrency[j]);
									// The post-decrement keeps j on the element that shifts into
									// the removed slot. A removed published currency cannot match
									// a later timesheet currency.
									pubCurrency.RemoveAt(j--);
								}
							}
						}
					}

					foreach (PublishedCurrency pubCur in pubCurrency)
					{
						TimesheetItemCurrencyFactory.GetFactory().CreateTimesheetItemCurrency(libraryJob, pubCur);
					}
				}
			}
		}

		/// <summary>
		/// Deletes the published jobs for the given codes inside the same batch helpers used by
		/// publishing.
		/// </summary>
		private static void UnpublishJobsWork(Job libraryJob, IList<String> jobCodes)
		{
			using (new TimesheetBatchHelper(libraryJob))
			using (new BatchHelper(libraryJob, new BusinessObjectFactory[] { PublishedJobFactory.GetFactory() }))
			{
				PublishedJobFactory.GetFactory().DeletePublishedJobs(jobCodes);
			}
		}

		/// <summary>
		/// Command3 runs first because it selects rows whose JobUID still differs from the job's
		/// UID, which Command1 may overwrite. Command1 runs only for flagged jobs, and Command2
		/// runs for every job.
		/// </summary>
		private void RefreshHistoricTimesheetsDBWork(Job libraryJob, ArrayList jobInfos, bool updateUids)
		{
			SqlConnection conn = libraryJob.GetDatabaseConnection();
			try
			{
				using (SqlCommand comm = DataAccessManager.CreateSqlCommand())
				{
					comm.Connection = conn;
					comm.CommandText = RefreshHistoricTimesheetsCommand3;
					comm.Parameters.Add("@JobCode", System.Data.SqlDbType.NVarChar, 200);
					comm.Parameters.Add("@JobUID", System.Data.SqlDbType.UniqueIdentifier, 16);
					foreach (PublishedJobFactory.PublishedJobInfo jobInfo in jobInfos)
					{
						if (jobInfo.RefreshExistingTimesheets)
						{
							comm.Parameters["@JobCode"].Value = jobInfo.Code;
							comm.Parameters["@JobUID"].Value = jobInfo.UID;
							comm.ExecuteNonQuery();
						}
					}
				}

				if (updateUids)
				{
					using (SqlCommand comm = DataAccessManager.CreateSqlCommand())
					{
						comm.Connection = conn;
						comm.CommandText = RefreshHistoricTimesheetsCommand1;
						comm.Parameters.Add("@JobCode", System.Data.SqlDbType.NVarChar, 200);
						foreach (PublishedJobFactory.PublishedJobInfo jobInfo in jobInfos)
						{
							if (jobInfo.RefreshExistingTimesheets)
							{
								comm.Parameters["@JobCode"].Value = jobInfo.Code;
								comm.ExecuteNonQuery();
							}
						}
					}
				}

				using (SqlCommand comm = DataAccessManager.CreateSqlCommand())
				{
					comm.Connection = conn;
					comm.CommandText = RefreshHistoricTimesheetsCommand2;
					comm.Parameters.Add("@JobUID", System.Data.SqlDbType.UniqueIdentifier, 16);
					foreach (PublishedJobFactory.PublishedJobInfo jobInfo in jobInfos)
					{
						// Unlike the two earlier passes, this one runs for each job whether or not
						// RefreshExistingTimesheets is set.
						comm.Parameters["@JobUID"].Value = jobInfo.UID;
						comm.ExecuteNonQuery();
					}
				}
			}
			finally
			{
				// Runs even if a statement throws, so the library connection is always released.
				DataAccessManager.CloseDatabaseConnection(conn);
			}
		}
	}
}
