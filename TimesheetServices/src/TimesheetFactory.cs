using System;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// Creates and holds the timesheets of each job (table Timesheets).
	/// </summary>
	public partial class TimesheetFactory : BusinessObjectFactory
	{
		private static readonly TimesheetFactory mInstance = new TimesheetFactory();

		private TimesheetFactory()
		{
		}

		public static TimesheetFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new Timesheet(), "Timesheets");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Timesheet(job, columnValues, this);
		}
	}
}
