using System;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	public partial class TimesheetFactory
	{
		/// <summary>Raised when the timesheets shown should be read again (e.g. after published jobs moved timesheets onto other jobs).</summary>
		public event EventHandler RefreshRequested;

		public void RaiseRefreshRequested()
		{
			EventHandler handler = RefreshRequested;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Runs a batch operation on the library job's timesheet factories (timesheets and their tracking
	/// items) until disposed, so work that changes what timesheets refer to is one batch.
	/// </summary>
	public class TimesheetBatchHelper : BatchHelper
	{
		public TimesheetBatchHelper(Job libraryJob)
			: base(libraryJob, TimesheetFactory.GetFactory(), CostItemProgressFactory.GetFactory())
		{
		}
	}
}
