using System.Data;
using System.Linq;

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
	}
}
