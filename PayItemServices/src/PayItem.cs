using System;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// A pay item of a job: a billing line whose progress is paid for.
	/// </summary>
	public partial class PayItem : BusinessObject
	{
		public PayItem()
		{
		}

		protected PayItem(Job job, BusinessObjectFactory factory)
			: base(job, factory)
		{
		}

		protected internal PayItem(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}
}
