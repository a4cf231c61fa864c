using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;

namespace TalvoNix.QuoteServices
{
	/// <summary>
	/// A commitment's lines commit costs to cost items; while job tracking is on, each line also
	/// shows the cost recorded against it (as built) and its cost item's forecast.
	/// </summary>
	public partial class CommitmentDetail
	{
		public Commitment Commitment
		{
			get { return (CommitmentUID == Guid.Empty ? null : CommitmentFactory.GetFactory().GetBusinessObject(mJob, CommitmentUID) as Commitment); }
		}

		/// <summary>The cost item the line commits cost to; null when it has none.</summary>
		public CostItem CostItem
		{
			get { return CostItemFactory.GetFactory().GetCostItem(mJob, CostItemUID); }
		}

		/// <summary>The cost the line commits.</summary>
		[DatabaseColumn("CommittedCost", SqlDbType.Float, 8)]
		public double CommittedCost
		{
			get { return GetColumnDouble("CommittedCost"); }
			set { SetColumnValueDirect("CommittedCost", value); }
		}

		/// <summary>The cost recorded against the line (job tracking).</summary>
		[DatabaseColumn("AsBuiltCost", SqlDbType.Float, 8, IsReadOnly = true)]
		public double AsBuiltCost
		{
			get { return GetColumnDouble("AsBuiltCost"); }
			set { SetColumnValueDirect("AsBuiltCost", value); }
		}

		/// <summary>The forecast cost of the line's cost item (job tracking).</summary>
		[DatabaseColumn("ForecastCost", SqlDbType.Float, 8, IsReadOnly = true)]
		public double ForecastCost
		{
			get { return GetColumnDouble("ForecastCost"); }
			set { SetColumnValueDirect("ForecastCost", value); }
		}
	}

	public partial class Commitment
	{
		/// <summary>The commitment's lines.</summary>
		public CommitmentDetail[] GetDetails()
		{
			return CommitmentDetailFactory.GetFactory().GetBusinessObjects(mJob, "CommitmentUID", UID).Cast<CommitmentDetail>().ToArray();
		}
	}

	public partial class CommitmentFactory
	{
		/// <summary>The job's commitments with a line for the cost item.</summary>
		public Commitment[] GetCommitments(Job job, CostItem costItem)
		{
			return CommitmentDetailFactory.GetFactory().GetCommitmentDetails(job, costItem)
				.Select(detail => detail.Commitment).Where(commitment => commitment != null).Distinct().ToArray();
		}
	}

	public partial class CommitmentDetailFactory
	{
		/// <summary>The job's commitment lines for the cost item.</summary>
		public IEnumerable<CommitmentDetail> GetCommitmentDetails(Job job, CostItem costItem)
		{
			if (costItem == null)
			{
				return new CommitmentDetail[0];
			}
			return GetBusinessObjects(job, "CostItemUID", costItem.UID).Cast<CommitmentDetail>().ToList();
		}
	}
}
