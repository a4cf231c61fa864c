using System;

namespace TalvoNix.TimesheetServices
{
	public partial class Timesheet
	{
		/// <summary>
		/// The whole reference number of a timesheet number kept as a floating-point value (which may
		/// not hold it exactly, e.g. 123.0000001): compare timesheets by this.
		/// </summary>
		public static int GetReferenceNumber(double timesheetNumber)
		{
			return (int)Math.Round(timesheetNumber, MidpointRounding.AwayFromZero);
		}
	}
}
