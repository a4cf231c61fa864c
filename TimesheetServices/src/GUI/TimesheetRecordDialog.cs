using System;
using System.Collections;
using System.Windows.Forms;

namespace TalvoNix.TimesheetServices.GUI
{
	/// <summary>
	/// The timesheet record dialog. Only its ordering of tracking items is in the build (the
	/// timesheet record report uses it); the dialog's window is not.
	/// </summary>
	public partial class TimesheetRecordDialog : Form
	{
		/// <summary>
		/// Orders tracking items by their accounting codes: job code, then phase code, then account
		/// code, ignoring case.
		/// </summary>
		public class CostItemProgressComparer : IComparer
		{
			public static readonly CostItemProgressComparer Instance = new CostItemProgressComparer();

			public int Compare(object x, object y)
			{
				CostItemProgress a = (CostItemProgress)x;
				CostItemProgress b = (CostItemProgress)y;
				int result = string.Compare(a.JobCode, b.JobCode, StringComparison.OrdinalIgnoreCase);
				if (result == 0)
				{
					result = string.Compare(a.PhaseCode, b.PhaseCode, StringComparison.OrdinalIgnoreCase);
				}
				if (result == 0)
				{
					result = string.Compare(a.AccountCode, b.AccountCode, StringComparison.OrdinalIgnoreCase);
				}
				return result;
			}
		}
	}
}
