using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.QuoteServices
{
	/// <summary>Whether a commitment is placed, and which cost items and resources its lines are for.</summary>
	public partial class Commitment
	{
		/// <summary>True once the commitment is placed (costs may be recorded against it).</summary>
		[DatabaseColumn("IsCommitted", SqlDbType.Bit, 1)]
		public bool IsCommitted
		{
			get { return GetColumnBool("IsCommitted"); }
			set { SetColumnValueDirect("IsCommitted", value); }
		}

		/// <summary>True when a line of the commitment is for the cost item.</summary>
		public bool HasDetailForCostItem(Guid costItemUID)
		{
			return GetDetailObjects().Any(detail => detail.CostItemUID == costItemUID);
		}

		/// <summary>True when a line of the commitment is for the resource.</summary>
		public bool HasDetailForResource(Guid resourceUID)
		{
			return GetDetailObjects().Any(detail => detail.ResourceUID == resourceUID);
		}

		private System.Collections.Generic.IEnumerable<CommitmentDetail> GetDetailObjects()
		{
			return CommitmentDetailFactory.GetFactory().GetBusinessObjects(mJob, "CommitmentUID", UID).Cast<CommitmentDetail>();
		}
	}

	public partial class CommitmentDetail
	{
		[DatabaseColumn("CommitmentUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.QuoteServices.CommitmentFactory", IsOwner = true)]
		public Guid CommitmentUID
		{
			get { return GetColumnGuid("CommitmentUID"); }
			set { SetSafeDbGuidDirect("CommitmentUID", value); }
		}

		[DatabaseColumn("CostItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public Guid CostItemUID
		{
			get { return GetColumnGuid("CostItemUID"); }
			set { SetSafeDbGuidDirect("CostItemUID", value); }
		}

		[DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ResourceFactory")]
		public Guid ResourceUID
		{
			get { return GetColumnGuid("ResourceUID"); }
			set { SetSafeDbGuidDirect("ResourceUID", value); }
		}
	}
}
