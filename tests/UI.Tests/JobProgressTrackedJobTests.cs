using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobProgressServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.MainInterface;
using TalvoNix.ResourceServices;
using TalvoNix.UserInterface;
using Xunit;
using static TalvoNix.Tests.UIFixture;

namespace TalvoNix.Tests
{
	/// <summary>
	/// The Job Progress windows on a tracked job whose file holds a job total and three cost items,
	/// with progress entered on the first two.
	/// </summary>
	public class JobProgressTrackedJobTests
	{
		private static void EnterProgress(Job job, ProgressItem item, double quantity, double manHours)
		{
			ProgressItemDetail detail = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, item, ProgressItemDetail.DetailTypes.Direct);
			detail.QuantityCompletePeriod = new Quantity(detail, quantity);
			detail.ManHours = manHours;
		}

		/// <summary>
		/// The resource R1, crew C1, tags T1 and T2 and (in the library job) employee E1; on item 1 an
		/// entry in January with an expense of 250 for R1 by E1 tagged T1, on item 2 a timesheet entry
		/// in March with an expense tagged T2.
		/// </summary>
		private static void AddAsBuiltEntries(Job job, ProgressItem item1, ProgressItem item2)
		{
			Resource resource = ResourceFactory.GetFactory().CreateResource(job, "R1", LaborResource.ResourceTypeID);
			ResourceAssemblyFactory.GetFactory().CreateResourceAssembly(job, "C1");
			ActualResourceFactory.GetFactory().CreateActualResource(JobFactory.LibraryJob, ActualResourceTypes.Employee, "E1", "Eve", null);
			ProgressItemDetailExpense expense = AddEntry(job, item1, ProgressItemDetail.DetailTypes.Direct, 1, "T1");
			expense.ResourceUID = resource.UID;
			expense.EmployeeMachineID = "E1";
			expense.SetCostAmount(CostCategoryManager.GetCostCategory("Labor Base").Index, 250.0, false);
			AddEntry(job, item2, ProgressItemDetail.DetailTypes.Timesheet, 3, "T2");
		}

		private static ProgressItemDetailExpense AddEntry(Job job, ProgressItem item, ProgressItemDetail.DetailTypes type, int month, string tag)
		{
			ProgressItemDetail entry = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, item, type);
			entry.PeriodStart = new DateTime(2026, month, 2);
			entry.PeriodEnd = new DateTime(2026, month, 6);
			ProgressItemDetailExpense expense = ProgressItemDetailExpenseFactory.GetFactory().CreateProgressItemDetailExpense(job, entry, "Ad-hoc");
			expense.UserTag1UID = UserTagFactory.GetFactory().CreateUserTag(job, tag).UID;
			return expense;
		}

		/// <summary>The job's progress items in cost-item order: the total, then items 1, 2 and 3.</summary>
		private static ProgressItem[] CreateTrackedJob(string code)
		{
			DataTable costItems = UIFixture.NewJobWithCostItems(code, 100.0, 20.0, 50.0);
			DataSet data = costItems.DataSet;
			double[] costs = { 10000, 5000, 3000, 2000 }, hours = { 160, 40, 60, 60 };
			for (int i = 0; i < 4; i++)
			{
				costItems.Rows[i]["TotalCost"] = costs[i];
				costItems.Rows[i]["ManHoursSummaryWithMaintenance"] = hours[i];
			}
			// Item 1 employs the resource R1, item 2 the crew C1.
			DataTable employments = data.Tables.Add(EmploymentFactory.GetFactory().TableName);
			employments.Columns.Add("UID", typeof(Guid));
			employments.Columns.Add("CostItemUID", typeof(Guid));
			employments.Columns.Add("Code", typeof(string));
			employments.Columns.Add("ResourceAssemblyUID", typeof(Guid));
			employments.Rows.Add(Guid.NewGuid(), costItems.Rows[1]["UID"], "R1", Guid.Empty);
			employments.Rows.Add(Guid.NewGuid(), costItems.Rows[2]["UID"], "C1", Guid.NewGuid());
			DataAccessManager.SaveDataSet(data);
			Job job = Job.LoadJob(code);
			UIFixture.ActivateJobTracking(job);
			ProgressItem[] items = GetItems(job);
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(JobProgressTrackedJobTests), "EnterProgress", true, job, items[1], 25.0, 10.0);
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(JobProgressTrackedJobTests), "EnterProgress", true, job, items[2], 5.0, 20.0);
			return items;
		}

		private static IEnumerable<Control> Descendants(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(child => Descendants(child).Prepend(child));
		}

		private static ProgressItem[] GetItems(Job job)
		{
			return ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().OrderBy(pi => pi.HiddenSort).ToArray();
		}

		/// <summary>Runs work while a timer fills the first dialog of type T that opens and closes it with OK; whether one opened.</summary>
		private static bool WhileDialogOpens<T>(System.Action work, Action<T> fill) where T : Form
		{
			return WhileWindowOpens<T>(work, f => f.Modal, dialog =>
			{
				fill(dialog);
				dialog.DialogResult = DialogResult.OK;
			});
		}

		/// <summary>Chooses the filter (filling its dialog, when it has one) and gives the WBS codes of the rows then shown.</summary>
		private static string[] Filter(JobProgressRegisterDialog register, GridViewEx view, string identifier, Action<Form> fill = null)
		{
			if (fill == null)
			{
				ChooseAction(register, identifier);
			}
			else
			{
				Assert.True(WhileDialogOpens<Form>(() => ChooseAction(register, identifier), fill), identifier);
			}
			return Enumerable.Range(0, view.RowCount).Select(h => ((ProgressItem)view.GetRow(h)).WbsCode).ToArray();
		}

		/// <summary>Each filter of the Job Progress window's Actions menu, then FilterJobTrackingClear.</summary>
		[Fact]
		public void JobProgressRegister_EachFilter_ShowsTheMatchingItems_AndClearShowsAllAgain()
		{
			ProgressItem[] items = CreateTrackedJob("UIFILTERS");
			Job job = items[0].JobAttachedTo;
			Startup.OpenLibraryJob();
			BusinessObjectFactory.RequestWork(new[] { job, JobFactory.LibraryJob }, typeof(JobProgressTrackedJobTests), "AddAsBuiltEntries", true, job, items[1], items[2]);
			JobProgressRegisterDialog register = (JobProgressRegisterDialog)DialogManager.Instance.ShowRegisterDialog(job, ProgressItemFactory.GetFactory());
			GridViewEx view = ((GridControlEx)register.Controls.Find("gridCostItems", true).Single()).PrimaryView;
			Func<Form, LookUpEdit> lookUp = dialog => Descendants(dialog).OfType<LookUpEdit>().Single();
			Func<BusinessObjectFactory, Job, string, Guid> uid = (factory, inJob, code) => factory.GetBusinessObjects(inJob).Cast<BusinessObject>().Single(bo => Convert.ToString(bo.GetColumnValue(factory is ActualResourceFactory ? "IdentificationNumber" : "Code")) == code).UID;

			var filters = new (string Identifier, Action<Form> Fill, string[] Shown)[]
			{
				("FilterJobTrackingResource", d => lookUp(d).EditValue = uid(ResourceFactory.GetFactory(), job, "R1"), new[] { "1" }),
				("FilterJobTrackingAssembly", d => lookUp(d).EditValue = uid(ResourceAssemblyFactory.GetFactory(), job, "C1"), new[] { "2" }),
				("FilterJobTrackingCBSLevel", d => { }, new[] { "0" }),
				("FilterJobTrackingLeaves", null, new[] { "1", "2", "3" }),
				("FilterJobTrackingNonLeaves", null, new[] { "0" }),
				("FilterJobTrackingAsBuiltResource", d => lookUp(d).EditValue = uid(ResourceFactory.GetFactory(), job, "R1"), new[] { "1" }),
				("FilterJobTrackingAsBuiltActualResource", d => lookUp(d).EditValue = uid(ActualResourceFactory.GetFactory(), JobFactory.LibraryJob, "E1"), new[] { "1" }),
				("FilterJobTrackingAsBuiltDateRange", d => { ((FilterByDateDialog)d).RangeStart = new DateTime(2026, 1, 1); ((FilterByDateDialog)d).RangeEnd = new DateTime(2026, 1, 31); }, new[] { "1" }),
				("FilterJobTrackingAsBuiltCostRange", d => { d.Controls.Find("txtCost1", true)[0].Text = "200"; d.Controls.Find("txtCost2", true)[0].Text = "300"; }, new[] { "1" }),
				("FilterJobTrackingAsBuiltExpenseTag", d => lookUp(d).EditValue = uid(UserTagFactory.GetFactory(), job, "T1"), new[] { "1" }),
				("FilterJobTrackingAsBuiltTimesheetTag", d => lookUp(d).EditValue = uid(UserTagFactory.GetFactory(), job, "T2"), new[] { "2" }),
			};
			foreach (var filter in filters)
			{
				Assert.Equal(filter.Shown, Filter(register, view, filter.Identifier, filter.Fill));
				Assert.Equal(new[] { "0", "1", "2", "3" }, Filter(register, view, "FilterJobTrackingClear"));
			}
			register.Close();
			job.Close();
		}

		[Fact]
		public void SetForecastMethodSelected_NotesTyped_AreInForecastHistory_WhoseItemFilterClears()
		{
			Job job = CreateTrackedJob("UINOTES")[0].JobAttachedTo;
			JobProgressRegisterDialog register = (JobProgressRegisterDialog)DialogManager.Instance.ShowRegisterDialog(job, ProgressItemFactory.GetFactory());
			GridViewEx view = ((GridControlEx)register.Controls.Find("gridCostItems", true).Single()).PrimaryView;
			view.ClearSelection();
			view.SelectRow(Enumerable.Range(0, view.RowCount).Single(h => ((ProgressItem)view.GetRow(h)).WbsCode == "1"));
			Assert.True(WhileDialogOpens<ForecastMethodSelectionDialog>(() => ChooseAction(register, "SetForecastMethodSelected"), dialog =>
			{
				((LookUpEdit)dialog.Controls.Find("lkupForecastMethod", true).Single()).EditValue = ForecastMethodFactory.GetFactory().GetAverageForecastMethod(job).UID;
				dialog.Controls.Find("txtNotes", true).Single().Text = "Crew slower than planned";
			}));

			ForecastHistoryDialog history = (ForecastHistoryDialog)DialogManager.Instance.ShowRegisterDialog(job, ForecastHistoryItemFactory.GetFactory());
			GridViewEx historyView = history.RegisterController.View;
			ForecastHistoryItem[] rows = Enumerable.Range(0, historyView.RowCount).Select(h => (ForecastHistoryItem)historyView.GetRow(h)).ToArray();
			Assert.Equal(new[] { "Crew slower than planned" }, rows.Select(h => h.ForecastMethodChangeNotes));

			// Show Forecast History from item 2's record dialog lists its history (none) until the history's ClearFilter.
			JobProgressRecordDialog record = OpenRecord<JobProgressRecordDialog>(job, GetItems(job)[2]);
			XtraTabControl tabs = (XtraTabControl)record.Controls.Find("tabControl", true).Single();
			tabs.SelectedTabPage = tabs.TabPages.Single(p => p.Name == "tpForecastDetails");
			int[] counts = null;
			Assert.True(WhileWindowOpens<ForecastHistoryDialog>(() => ((Button)record.Controls.Find("btnShowHistory", true).Single()).PerformClick(), h => h.IsSelectionModeActive, h =>
			{
				int before = h.GridView.RowCount;
				ChooseAction(h, "ClearFilter");
				counts = new[] { before, h.GridView.RowCount };
				h.Close();
			}));
			Assert.Equal(new[] { 0, 1 }, counts);
			record.Close();
			register.Close();
			history.Close();
			job.Close();
		}
	
		[Fact]
		public void TrackedJob_SavedClosedAndReopened_ShowsTheSameJobTotal()
		{
			ProgressItem total = CreateTrackedJob("UIREOPEN")[0];
			string[] columns = ProgressItemFactory.GetFactory().ColumnNames.ToArray();
			string[] before = columns.Select(c => c + " " + Convert.ToString(total.GetFilterableColumnValue(c))).ToArray();
			total.JobAttachedTo.Save();
			total.JobAttachedTo.Close();

			Job reopened = Job.LoadJob("UIREOPEN");
			total = GetItems(reopened)[0];
			Assert.Equal(before, columns.Select(c => c + " " + Convert.ToString(total.GetFilterableColumnValue(c))));
			reopened.Close();
		}

		/// <summary>Job Tracking > Plug Forecasts, closed once with OK (scaling man hours or not) and once with Cancel.</summary>
		[Fact]
		public void PlugForecasts_OkCancelAndScaleManHours_AreInsideTheWindow_AndWork()
		{
			Job job = CreateTrackedJob("UIPLUGWINDOW")[0].JobAttachedTo;
			bool scale = false;
			foreach (string button in new[] { "btnOk", "btnCancel" })
			{
				Form window = DialogManager.Instance.ShowFormAndCache(job, typeof(ProgressItemPlugForecastRegisterDialog), job, ProgressItemFactory.GetFactory().GetBusinessObjects(job));
				Application.DoEvents();
				foreach (string name in new[] { "btnOk", "btnCancel", "cbScaleManHours", "gridControl" })
				{
					Control control = window.Controls.Find(name, true).Single();
					Assert.True(window.ClientRectangle.Contains(window.RectangleToClient(control.RectangleToScreen(control.ClientRectangle))), name);
				}
				CheckEdit scaleManHours = (CheckEdit)window.Controls.Find("cbScaleManHours", true).Single();
				if (button == "btnOk")
				{
					scale = scaleManHours.Checked = !scaleManHours.Checked;
				}
				// The choice is kept for the next time the window opens.
				Assert.Equal(scale, scaleManHours.Checked);
				((Button)window.Controls.Find(button, true).Single()).PerformClick();
				Assert.True(window.IsDisposed);
			}
			job.Close();
		}

		/// <summary>Job Tracking > Publish Jobs to Timesheet Warehouse..., a job picked from its list and OK.</summary>
		[Fact]
		public void Publish_ListsTheJobsThatOpenOffers_ThenAnswersThatTheWarehouseIsOutOfReach()
		{
			UIFixture.NewJob("UIPUBLISH").Close();
			Startup.OpenLibraryJob();
			string[] listed = null;
			Assert.True(WhileDialogOpens<JobRegisterDialog>(() => TimesheetPublisher.PublishToWarehouse(null), register =>
			{
				GridViewEx view = register.RegisterController.View;
				listed = Enumerable.Range(0, view.RowCount).Select(h => ((Job)view.GetRow(h)).Code).ToArray();
				view.ClearSelection();
				view.SelectRow(Array.IndexOf(listed, "UIPUBLISH"));
				((Button)register.Controls.Find("btnOK", true).Single()).PerformClick();
			}));

			Assert.Equal(JobFactory.GetJobCodes().OrderBy(c => c), listed.OrderBy(c => c));
			Assert.Contains("UIPUBLISH", listed);
			Assert.Contains(UIFixture.LoggedMessages, m => m.StartsWith(UIContent.TimesheetPublishToWarehouseException));
		}
	}
}
