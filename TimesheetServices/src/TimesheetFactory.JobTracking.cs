using System;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// Downloading timesheets into a job's tracking: the library job holds the published timesheets
	/// and, per timesheet, the progress lines recorded against each job's cost items and accounts.
	/// </summary>
	public partial class TimesheetFactory
	{
		private const string kDownloadTaskPrefix = "DownloadTimesheetsIntoJobTracking|";

		/// <summary>
		/// Locks the library job's timesheets for a download and reads the progress lines recorded
		/// for the job of that code on the timesheets published on or after the start date (all of
		/// them for an empty start date): one entry per line, against the cost item of its phase code,
		/// else the account of its account code. Null when another user is downloading; call
		/// EndDownloadIntoJobTracking in any case.
		/// </summary>
		public DownloadedTimesheetData BeginDownloadIntoJobTracking(Job libraryJob, string jobCode, DateTime startDate)
		{
			if (RequestTaskLock(kDownloadTaskPrefix + libraryJob.Code) != null)
			{
				return null;
			}
			DownloadedTimesheetData data = new DownloadedTimesheetData();
			foreach (CostItemProgress line in CostItemProgressFactory.GetFactory().GetBusinessObjects(libraryJob, "JobCode", jobCode))
			{
				Timesheet timesheet = line.Timesheet;
				if (timesheet == null ||
					(startDate != DataAccessManager.EmptyDateTime && timesheet.GetColumnDateTime("PublishedTime") < startDate))
				{
					continue;
				}
				bool isCostItem = !String.IsNullOrEmpty(line.PhaseCode);
				data.Add(new DownloadedTimesheetInfo
				{
					TimesheetUID = timesheet.UID,
					TimesheetNumber = timesheet.GetColumnDouble("TimesheetNumber"),
					IsCostItem = isCostItem,
					PhaseCode = (isCostItem ? line.PhaseCode : line.AccountCode),
					PeriodStart = timesheet.GetColumnDateTime("PeriodStart"),
					PeriodEnd = timesheet.GetColumnDateTime("PeriodEnd"),
					Notes = line.Comment,
					Quantity = line.PeriodQuantity,
					TotalCost = line.ActualTotalCost,
					Currency = line.DisplayedCurrency,
				});
			}
			return data;
		}

		/// <summary>Gives up the lock BeginDownloadIntoJobTracking took on the library job's timesheets.</summary>
		public void EndDownloadIntoJobTracking(Job libraryJob)
		{
			UnlockTask(kDownloadTaskPrefix + libraryJob.Code);
		}
	}
}
