using System;
using System.Windows.Forms;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.MainInterface
{
	/// <summary>The Job Tracking menu: job progress (018) of the open job.</summary>
	public partial class MainForm
	{
		private ToolStripMenuItem mnuTracking;

		private ToolStripMenuItem CreateJobTrackingMenu()
		{
			mnuTracking = new ToolStripMenuItem("Job &Tracking");
			ToolStripMenuItem activate = new ToolStripMenuItem("&Activate Job Tracking", null, (s, e) => RunOnJob(job => ProgressItemFactory.GetFactory().ActivateJobTracking(job, false))) { Name = "mnuActivateJobTracking" };
			ToolStripMenuItem deactivate = new ToolStripMenuItem("&Deactivate Job Tracking", null, (s, e) => RunOnJob(job => ProgressItemFactory.GetFactory().DeactivateJobTracking(job, false))) { Name = "mnuDeactivateJobTracking" };
			mnuTracking.DropDownItems.Add(activate);
			mnuTracking.DropDownItems.Add(deactivate);
			mnuTracking.DropDownItems.Add(new ToolStripSeparator());
			AddTrackingRegisterCommand("Job &Progress", ProgressItemFactory.GetFactory());
			// The plug forecasts of the job's progress items (the job progress register opens them for its selected items).
			mnuTracking.DropDownItems.Add(new ToolStripMenuItem("Plug &Forecasts", null, (s, e) => RunOnJob(job => DialogManager.Instance.ShowFormAndCache(job,
				ProgressItemPlugForecastFactory.GetFactory().GetRegisterDialogType(), job, ProgressItemFactory.GetFactory().GetBusinessObjects(job)))) { Name = "mnuTrackingPlugForecasts" });
			AddTrackingRegisterCommand("Forecast &History", ForecastHistoryItemFactory.GetFactory());
			AddTrackingRegisterCommand("Payment &Status", PaymentStatusFactory.GetFactory());
			AddTrackingRegisterCommand("Payment Appro&vals", PaymentApprovalFactory.GetFactory());
			mnuTracking.DropDownItems.Add(new ToolStripSeparator());
			mnuTracking.DropDownItems.Add(new ToolStripMenuItem("Switch to A&uto Status", null, (s, e) => RunOnJob(job =>
			{
				string[] conflicts = ProgressItemFactory.GetFactory().SwitchToAutoStatus(job, false);
				if (conflicts != null && conflicts.Length > 0)
				{
					ErrorHandler.Instance.ShowMessage(String.Join(Environment.NewLine, conflicts));
				}
			})) { Name = "mnuSwitchToAutoStatus" });
			// The warehouse's published jobs are the library job's (JobFactory.LibraryJob): it is loaded first, as the timesheet download loads it.
			mnuTracking.DropDownItems.Add(new ToolStripMenuItem("P&ublish Jobs to Timesheet Warehouse...", null, (s, e) =>
			{
				Startup.OpenLibraryJob();
				TimesheetPublisher.PublishToWarehouse(this);
			}) { Name = "mnuPublishToWarehouse" });
			mnuTracking.DropDownItems.Add(new ToolStripMenuItem("&Remove Jobs from Timesheet Warehouse...", null, (s, e) =>
			{
				Startup.OpenLibraryJob();
				TimesheetPublisher.UnpublishFromWarehouse();
			}) { Name = "mnuUnpublishFromWarehouse" });
			mnuTracking.DropDownOpening += (s, e) =>
			{
				activate.Enabled = (mJob != null && !mJob.IsLibraryJob && !mJob.IsJobTrackingActive);
				deactivate.Enabled = (mJob != null && mJob.IsJobTrackingActive);
			};
			return mnuTracking;
		}

		private void AddTrackingRegisterCommand(string text, BusinessObjectFactory factory)
		{
			mnuTracking.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) => RunOnJob(job => DialogManager.Instance.ShowRegisterDialog(job, factory))) { Name = "mnuTracking" + factory.TableName });
		}

		private void RunOnJob(Action<Job> command)
		{
			if (mJob != null)
			{
				command(mJob);
				UpdateCommands();
			}
		}
	}
}
