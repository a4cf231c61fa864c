using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Loads, saves and closes jobs. A job's data is one DataSet kept by DataAccessManager: a table
	/// per factory plus the "Jobs" table with the job's own row.
	/// </summary>
	public partial class JobFactory : BusinessObjectFactory
	{
		private static readonly JobFactory mInstance = new JobFactory();

		private readonly Dictionary<string, Job> mLoadedJobs = new Dictionary<string, Job>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<Job, DataSet> mJobData = new Dictionary<Job, DataSet>();
		private readonly HashSet<Job> mJobsLockedByLoad = new HashSet<Job>();

		private JobFactory()
		{
		}

		public static JobFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new Job(), "Jobs");
		}

		/// <summary>True while data is being imported into a job.</summary>
		public bool IsImporting { get; set; }

		public Job[] GetLoadedJobs()
		{
			lock (mLoadedJobs)
			{
				return mLoadedJobs.Values.ToArray();
			}
		}

		/// <summary>
		/// The loaded job of that code, or a job of that code that is not loaded yet (its Load reads
		/// its data).
		/// </summary>
		public Job GetJob(string code)
		{
			lock (mLoadedJobs)
			{
				Job loaded;
				if (mLoadedJobs.TryGetValue(code, out loaded))
				{
					return loaded;
				}
			}
			object[] jobValues = new object[ColumnInfos.Count()];
			jobValues[(int)mColumnValueIndices["Code"]] = code;
			return new Job(jobValues, this);
		}

		/// <summary>
		/// Reads the data of a job that is not loaded into it, as LoadJob(code) does; a job that has
		/// no data stays unloaded, as does one whose code another loaded job has. isSilent: an error
		/// reading the data is logged, not thrown. isReadOnly: what the load itself changed (the
		/// upgrade of data saved by an older version) is not a change to save. isLocked: the job is
		/// locked (RequestJobLock) until it is closed; a job that another task has locked is not
		/// loaded.
		/// </summary>
		internal void LoadJob(Job job, bool isSilent, bool isReadOnly, bool isLocked)
		{
			if (job.IsLoaded)
			{
				return;
			}
			bool isLockTaken = false;
			try
			{
				if (isLocked)
				{
					isLockTaken = RequestJobLock(job.Code, job.UID, UIContent.JobLoadLockReason, false);
					if (!isLockTaken)
					{
						throw new DataAccessException(String.Format(UIContent.JobLockedByAnotherTask, job.Code));
					}
				}
				if (LoadJob(job.Code, job) == job)
				{
					if (isLockTaken)
					{
						lock (mLoadedJobs)
						{
							mJobsLockedByLoad.Add(job);
						}
					}
					if (isReadOnly)
					{
						job.ClearJobDirty();
					}
				}
			}
			catch (Exception e) when (isSilent)
			{
				LogManager.Log(e);
			}
			finally
			{
				if (isLockTaken && !job.IsLoaded)
				{
					UnlockJob(job.Code);
				}
			}
		}

		/// <summary>
		/// The loaded job of that code, or the job read from its file: each factory upgrades its raw
		/// table when the job was saved by an older version, then makes its objects; then every
		/// factory is told the job is loaded and ready. Null when the job has no file.
		/// </summary>
		internal Job LoadJob(string code)
		{
			return LoadJob(code, null);
		}

		/// <summary>
		/// As LoadJob(code); the data is read into unloadedJob when one is given.
		/// </summary>
		private Job LoadJob(string code, Job unloadedJob)
		{
			if (!IsBusinessObjectThread)
			{
				// Making the job's objects and telling the factories it is ready (which recalculates them) is business-object work.
				return (Job)RequestWork(new Job[0], this, "LoadJob", true, code, (object)unloadedJob ?? typeof(Job));
			}
			lock (mLoadedJobs)
			{
				Job loaded;
				if (mLoadedJobs.TryGetValue(code, out loaded))
				{
					return loaded;
				}
			}

			DataSet data = DataAccessManager.LoadDataSet(code);
			if (data == null)
			{
				return null;
			}

			DataTable jobTable = data.Tables[TableName];
			if (jobTable == null || jobTable.Rows.Count == 0)
			{
				throw new DataException(String.Format(UIContent.JobDataHasNoJobRow, code));
			}
			object[] jobValues = ReadJobValues(code, jobTable);
			Job job = unloadedJob ?? new Job(jobValues, this);
			if (unloadedJob != null)
			{
				jobValues.CopyTo(unloadedJob.ColumnValues, 0);
			}
			string version = job.OriginalVersionNumber;

			List<BusinessObjectFactory> factories = BusinessObjectManager.Instance.Factories.Where(f => f != this).ToList();
			foreach (BusinessObjectFactory factory in factories)
			{
				DataTable table = data.Tables[factory.TableName];
				if (table == null)
				{
					table = factory.CreateDataTable();
					data.Tables.Add(table);
				}
				else
				{
					factory.AddMissingColumns(table);
				}
			}

			BusinessObjectManager.Instance.SetJobUpgrading(code, BidBuildVersion.IsVersionOlder(version, BidBuildVersion.CurrentVersion));
			try
			{
				if (BusinessObjectManager.Instance.IsJobUpgrading(code))
				{
					foreach (BusinessObjectFactory factory in factories)
					{
						factory.UpgradeDataInternal(job, version, data.Tables[factory.TableName]);
					}
				}

				lock (mLoadedJobs)
				{
					mLoadedJobs[code] = job;
					mJobData[job] = data;
				}

				CompleteJobState jobState = new CompleteJobState();
				foreach (BusinessObjectFactory factory in factories)
				{
					factory.HandleJobLoadedInternal(job, jobState);
				}
				OnJobLoaded(job, jobState);
				foreach (BusinessObjectFactory factory in factories)
				{
					factory.LoadBusinessObjects(job, data.Tables[factory.TableName]);
				}
				job.IsLoaded = true;
				foreach (BusinessObjectFactory factory in factories)
				{
					factory.PostJobLoaded(job);
				}
				foreach (BusinessObjectFactory factory in factories)
				{
					factory.HandleJobReady(job);
				}
				foreach (BusinessObjectFactory factory in factories)
				{
					factory.HandlePostJobReady(job);
				}
				job.IsJobReady = true;
			}
			finally
			{
				BusinessObjectManager.Instance.SetJobUpgrading(code, false);
			}

			if (BidBuildVersion.IsVersionOlder(version, BidBuildVersion.CurrentVersion))
			{
				job.SetDirty();
			}
			else
			{
				job.ClearJobDirty();
			}
			return job;
		}

		/// <summary>The values of the job of that code as the Jobs table of its data gives them (a new UID when it has none).</summary>
		private object[] ReadJobValues(string code, DataTable jobTable)
		{
			DataRow jobRow = jobTable.Rows[0];
			object[] jobValues = new object[ColumnInfos.Count()];
			foreach (ColumnInfo info in ColumnInfos)
			{
				jobValues[info.mColumnIndex] = (jobTable.Columns.Contains(info.mColumnName) && !(jobRow[info.mColumnName] is DBNull) ? jobRow[info.mColumnName] : null);
			}
			if (jobValues[mKeyColumnIndex] == null)
			{
				jobValues[mKeyColumnIndex] = Guid.NewGuid();
			}
			jobValues[(int)mColumnValueIndices["Code"]] = code;
			return jobValues;
		}

		/// <summary>
		/// Writes every factory's objects of the job, and the job's row with the current version,
		/// into the job's file. Tables of factories that are not loaded are kept as read.
		/// </summary>
		internal void SaveJob(Job job)
		{
			DataSet data;
			lock (mLoadedJobs)
			{
				data = mJobData[job];
			}

			foreach (BusinessObjectFactory factory in BusinessObjectManager.Instance.Factories.Where(f => f != this))
			{
				DataTable table = data.Tables[factory.TableName];
				if (table == null)
				{
					table = factory.CreateDataTable();
					data.Tables.Add(table);
				}
				factory.FillDataTable(job, table);
			}

			job.SetColumnValueDirect("VersionNumber", BidBuildVersion.CurrentVersion);
			FillJobRow(data, job);
			DataAccessManager.SaveDataSet(data);
			job.ClearDirty();
			job.ClearJobDirty();
		}

		/// <summary>Puts the job's row, saved now, as the only row of the data set's job table.</summary>
		private void FillJobRow(DataSet data, Job job)
		{
			job.SetColumnValueDirect("LastSaved", DateTime.Now);
			DataTable jobTable = data.Tables[TableName];
			if (jobTable == null)
			{
				jobTable = CreateDataTable();
				data.Tables.Add(jobTable);
			}
			AddMissingColumns(jobTable);
			jobTable.Rows.Clear();
			DataRow row = jobTable.NewRow();
			foreach (ColumnInfo info in ColumnInfos.Where(c => c.IsDatabaseColumn))
			{
				row[info.mColumnName] = (job.ColumnValues[info.mColumnIndex] ?? DBNull.Value);
			}
			jobTable.Rows.Add(row);
		}

		/// <summary>
		/// Tells every factory the job closes, then drops its objects. Unsaved changes are lost.
		/// </summary>
		internal void CloseJob(Job job)
		{
			List<BusinessObjectFactory> factories = BusinessObjectManager.Instance.Factories.Where(f => f != this).ToList();
			foreach (BusinessObjectFactory factory in factories)
			{
				factory.HandleJobClosing(job);
			}
			foreach (BusinessObjectFactory factory in factories)
			{
				factory.ReleaseJob(job);
			}
			lock (mLoadedJobs)
			{
				mLoadedJobs.Remove(job.Code);
				mJobData.Remove(job);
				if (mJobsLockedByLoad.Remove(job))
				{
					UnlockJob(job.Code);
				}
			}
			job.IsLoaded = false;
		}
	}
}
