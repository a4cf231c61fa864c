using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>The job's job-tracking state and the weighting settings of its percent-complete roll-up.</summary>
	public partial class Job
	{
		/// <summary>True while job tracking (progress items) is on for the job.</summary>
		[DatabaseColumn("IsJobTrackingActive", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsJobTrackingActive { get { return GetColumnBool("IsJobTrackingActive"); } set { SetColumnValueDirect("IsJobTrackingActive", value); } }

		/// <summary>A child's man-hour contribution to its parent's percent complete is weighted by current budget man hours.</summary>
		[DatabaseColumn("IsManHourContributionWeightedByCurrentBudget", SqlDbType.Bit, 1)]
		public bool IsManHourContributionWeightedByCurrentBudget { get { return GetColumnBool("IsManHourContributionWeightedByCurrentBudget"); } set { SetColumnValueDirect("IsManHourContributionWeightedByCurrentBudget", value); } }

		/// <summary>A child's cost contribution to its parent's percent complete is weighted by current budget cost.</summary>
		[DatabaseColumn("IsCostContributionWeightedByCurrentBudget", SqlDbType.Bit, 1)]
		public bool IsCostContributionWeightedByCurrentBudget { get { return GetColumnBool("IsCostContributionWeightedByCurrentBudget"); } set { SetColumnValueDirect("IsCostContributionWeightedByCurrentBudget", value); } }

		/// <summary>The job's cost item of the UID (table CostItems); null when there is none.</summary>
		public BusinessObject GetCostItem(Guid uid)
		{
			BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactory("CostItems");
			return (factory == null || uid == Guid.Empty ? null : factory.GetBusinessObject(this, uid));
		}
	}
}
