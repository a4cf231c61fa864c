using System;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// A currency rate that the library's timesheets use.
	/// </summary>
	public partial class TimesheetItemCurrency : BusinessObject
	{
		public TimesheetItemCurrency()
		{
		}

		protected TimesheetItemCurrency(Job job, BusinessObjectFactory factory)
			: base(job, factory)
		{
		}

		protected internal TimesheetItemCurrency(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}
}
