using System;
using TalvoNix.JobServices;

namespace TalvoNix.QuoteServices
{
	/// <summary>
	/// A line of a commitment, tied to a cost item.
	/// </summary>
	public partial class CommitmentDetail : BusinessObject
	{
		public CommitmentDetail()
		{
		}

		protected CommitmentDetail(Job job, BusinessObjectFactory factory)
			: base(job, factory)
		{
		}

		protected internal CommitmentDetail(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}
}
