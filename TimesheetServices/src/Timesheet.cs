using System;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// A timesheet kept in the library (HDLibrary): hours, quantities and expenses of a crew for a day.
	/// </summary>
	public partial class Timesheet : BusinessObject
	{
		public Timesheet()
		{
		}

		protected Timesheet(Job job, BusinessObjectFactory factory)
			: base(job, factory)
		{
		}

		protected internal Timesheet(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}
}
