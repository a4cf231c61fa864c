using System;
using TalvoNix.JobServices;

namespace TalvoNix.QuoteServices
{
	/// <summary>
	/// A purchase commitment (subcontract or order) of a job that costs are recorded against.
	/// </summary>
	public partial class Commitment : BusinessObject
	{
		public Commitment()
		{
		}

		protected Commitment(Job job, BusinessObjectFactory factory)
			: base(job, factory)
		{
		}

		protected internal Commitment(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}
}
