using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	public sealed partial class BidMaster
	{
		/// <summary>The state the system database gives: its cost categories, determinants and resource maps.</summary>
		public CompleteJobState JobState { get; private set; }

		/// <summary>
		/// The system database was read: its cost categories become the product's, and the job-loaded
		/// handlers get its state as a job's (the job of code StaticCode).
		/// </summary>
		private void HandleLoaded(DataSet dataSet)
		{
			JobState = StoredJobStateManager.CreateJobState(dataSet);
			CostCategoryManager.Load(JobState);
			JobFactory.GetFactory().OnBidMasterLoaded(JobState);
		}
	}

	public partial class JobFactory
	{
		/// <summary>Tells the job-loaded handlers that the system database (a job of code BidMaster) was loaded with the state.</summary>
		internal void OnBidMasterLoaded(CompleteJobState jobState)
		{
			object[] values = new object[ColumnInfos.Count()];
			values[mKeyColumnIndex] = BidMaster.StaticUID;
			values[(int)mColumnValueIndices["Code"]] = BidMaster.StaticCode;
			OnJobLoaded(new Job(values, this), jobState);
		}

		/// <summary>The codes of the jobs in the jobs folder, the library job and system databases left out.</summary>
		public static IEnumerable<string> GetJobCodes()
		{
			string folder = AppConfiguration.Instance.LocalDatabasesPath;
			if (!Directory.Exists(folder))
			{
				return new string[0];
			}
			return Directory.GetFiles(folder, "*.xml")
				.Select(f => Path.GetFileNameWithoutExtension(f))
				.Where(c => !IsLibraryJobCode(c) && !String.Equals(c, BidMaster.StaticCode, StringComparison.OrdinalIgnoreCase))
				.OrderBy(c => c, StringComparer.CurrentCultureIgnoreCase)
				.ToList();
		}

		/// <summary>
		/// The system database lists the jobs of the jobs folder (GetJobCodes, as Estimate's Open offers
		/// them): each loaded job, or one known by its entry (the row of its data); a job's own data holds
		/// itself only.
		/// </summary>
		public override ArrayList GetBusinessObjects(Job job)
		{
			if (!job.IsBidMaster)
			{
				return base.GetBusinessObjects(job);
			}
			return new ArrayList(GetJobCodes()
				.Select(code => IsLoaded(code) ? GetJob(code) : new Job(ReadJobValues(code, DataAccessManager.LoadDataSet(code).Tables[TableName]), this))
				.ToList());
		}
	}
}
