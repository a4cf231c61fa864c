using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobProgressServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.MainInterface;
using TalvoNix.TimesheetServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using Xunit;
using static TalvoNix.Tests.UIFixture;

namespace TalvoNix.Tests
{
	/// <summary>
	/// The commands of 018's windows (their Actions menu or ribbon) as Estimate.exe's Job Tracking menu
	/// opens them, on a tracked job whose file holds a job total and two cost items.
	/// </summary>
	public class JobProgressWindowTests
	{
		private static Job CreateTrackedJob(string code)
		{
			DataTable items = UIFixture.NewJobWithCostItems(code, 100.0, 20.0);
			double[][] costsAndHours = { new[] { 8000.0, 0.0 }, new[] { 5000.0, 40.0 }, new[] { 3000.0, 60.0 } };
			for (int i = 0; i < items.Rows.Count; i++)
			{
				items.Rows[i]["TotalCost"] = costsAndHours[i][0];
				items.Rows[i]["ManHoursSummaryWithMaintenance"] = costsAndHours[i][1];
			}
			DataAccessManager.SaveDataSet(items.DataSet);

			Job job = Job.LoadJob(code);
			UIFixture.ActivateJobTracking(job);
			return job;
		}

		/// <summary>Job Tracking > Job Progress, with the row of the cost item of that WBS code selected.</summary>
		private static JobProgressRegisterDialog OpenRegisterSelecting(Job job, string wbsCode)
		{
			JobProgressRegisterDialog register = (JobProgressRegisterDialog)DialogManager.Instance.ShowRegisterDialog(job, ProgressItemFactory.GetFactory());
			GridViewEx view = ((GridControlEx)register.Controls.Find("gridCostItems", true).Single()).PrimaryView;
			view.ClearSelection();
			view.SelectRow(Enumerable.Range(0, view.RowCount).Single(h => ((ProgressItem)view.GetRow(h)).WbsCode == wbsCode));
			return register;
		}

		[Fact]
		public void JobProgressRegister_SetForecastMethodSelected_ChangesOnlyTheSelectedItem()
		{
			Job job = CreateTrackedJob("UIForecastMethod");
			JobProgressRegisterDialog register = OpenRegisterSelecting(job, "1");
			ForecastMethod average = ForecastMethodFactory.GetFactory().GetAverageForecastMethod(job);
			bool notesDisabled = false;

			Assert.True(WhileWindowOpens<ForecastMethodSelectionDialog>(() => ChooseAction(register, "SetForecastMethodSelected"), f => true, dialog =>
			{
				// Keeping the current notes disables the box of new notes.
				((CheckEdit)dialog.Controls.Find("chkKeepNotes", true).Single()).Checked = true;
				notesDisabled = !dialog.Controls.Find("txtNotes", true).Single().Enabled;
				((LookUpEdit)dialog.Controls.Find("lkupForecastMethod", true).Single()).EditValue = average.UID;
				dialog.DialogResult = DialogResult.OK;
			}));

			Assert.True(notesDisabled);
			Assert.Same(average, GetItem(job, "1").ForecastMethod);
			Assert.NotSame(average, GetItem(job, "2").ForecastMethod);
			register.Close();
			job.Close();
		}

		/// <summary>
		/// SetRangeOption on the Accounts tab of a job tracked by account whose file also holds an account,
		/// answering No to the change of forecast method: only the account's item takes the Interval option.
		/// </summary>
		[Fact]
		public void JobProgressRegister_SetRangeOptionOnTheAccountsTab_KeepingTheMethods_ChangesOnlyTheAccountsItems()
		{
			DataTable costItems = UIFixture.NewJobWithCostItems("UIRangeOption", 100.0, 20.0);
			DataSet data = costItems.DataSet;
			if (data.Tables.Contains("Accounts"))
			{
				data.Tables.Remove("Accounts");
			}
			DataTable accounts = data.Tables.Add("Accounts");
			accounts.Columns.Add("UID", typeof(Guid));
			accounts.Columns.Add("UnitOfMeasureUID", typeof(Guid));
			accounts.Columns.Add("CurrencyUID", typeof(Guid));
			accounts.Columns.Add("Code", typeof(string));
			accounts.Rows.Add(Guid.NewGuid(), costItems.Rows[0]["UnitOfMeasureUID"], data.Tables["Currencies"].Rows[0]["UID"], "100");
			DataAccessManager.SaveDataSet(data);
			Job job = Job.LoadJob("UIRangeOption");
			job.IsTrackingByAccount = true;
			UIFixture.ActivateJobTracking(job);
			JobProgressRegisterDialog register = (JobProgressRegisterDialog)DialogManager.Instance.ShowRegisterDialog(job, ProgressItemFactory.GetFactory());
			List<string> messages = new List<string>();

			UiDriver.Run(() => ChooseAction(register, "SetRangeOption"), form =>
			{
				if (!(form is ForecastAverageRangeOptionDialog))
				{
					return false;
				}
				UiDriver.Get<RadioButton>(form, "rbInterval").Checked = true;
				UiDriver.Click(form, "btnOK");
				return true;
			}, UiDriver.AnswerMessageBox(messages, DialogResult.No));

			ProgressItem[] items = ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().ToArray();
			Assert.Equal((int)ProgressItem.ForecastAverageRangeOptions.Interval, items.OfType<AccountProgressItem>().Single().ForecastAverageRangeOption);
			Assert.Equal(3, items.OfType<CostItemProgressItem>().Count());
			Assert.All(items.OfType<CostItemProgressItem>(), pi => Assert.Equal((int)ProgressItem.ForecastAverageRangeOptions.None, pi.ForecastAverageRangeOption));
			register.Close();
			job.Close();
		}

		/// <summary>SetRangeOption on the Accounts tab of a job tracked by account whose file holds no account: nothing to set, so no dialog.</summary>
		[Fact]
		public void JobProgressRegister_SetRangeOptionOnAnAccountsTabWithoutAccounts_OpensNoDialog()
		{
			Job job = UIFixture.NewJob("UIRangeNoAccounts");
			job.IsTrackingByAccount = true;
			UIFixture.ActivateJobTracking(job);
			JobProgressRegisterDialog register = (JobProgressRegisterDialog)DialogManager.Instance.ShowRegisterDialog(job, ProgressItemFactory.GetFactory());

			Assert.False(WhileWindowOpens<ForecastAverageRangeOptionDialog>(() => ChooseAction(register, "SetRangeOption"), f => true, dialog => dialog.DialogResult = DialogResult.Cancel));
			register.Close();
			job.Close();
		}

		[Fact]
		public void JobProgressRegister_EditPlugForecastSelected_OpensItsPlugForecast_WhoseDriverCaretsToggle()
		{
			Job job = CreateTrackedJob("UIPlugForecast");
			JobProgressRegisterDialog register = OpenRegisterSelecting(job, "2");
			ProgressItemPlugForecastRegisterDialog plugForecasts = EditPlugForecastSelected(job, register);
			GridViewEx view = ((GridControlEx)plugForecasts.Controls.Find("gridControl", true).Single()).PrimaryView;
			Assert.Equal(1, view.RowCount);
			Assert.Same(GetItem(job, "2"), ((ProgressItemPlugForecast)view.GetRow(0)).ProgressItem);

			ToolStripMenuItem showTotal = (ToolStripMenuItem)plugForecasts.ActionManager.GetMenuCommand("ShowTotalDriver");
			bool shown = showTotal.Checked;
			ChooseAction(plugForecasts, "ShowTotalDriver");
			Assert.Equal(!shown, showTotal.Checked);
			ChooseAction(plugForecasts, "ShowTotalDriver");
			Assert.Equal(shown, showTotal.Checked);

			((Button)plugForecasts.Controls.Find("btnOk", true).Single()).PerformClick();
			register.Close();
			job.Close();
		}

		/// <summary>Job Progress > EditPlugForecastSelected: the Plug Forecasts window it opens, once that has shown its rows.</summary>
		private static ProgressItemPlugForecastRegisterDialog EditPlugForecastSelected(Job job, JobProgressRegisterDialog register)
		{
			ChooseAction(register, "EditPlugForecastSelected");
			ProgressItemPlugForecastRegisterDialog plugForecasts = (ProgressItemPlugForecastRegisterDialog)DialogManager.Instance.GetCachedDialog(job, typeof(ProgressItemPlugForecastRegisterDialog));
			Assert.NotNull(plugForecasts);
			// The new window shows its rows once it has handled its messages.
			Application.DoEvents();
			return plugForecasts;
		}

		/// <summary>Types the text (none when null) over the cell of the forecast column in the first row of the Plug Forecasts grid, then leaves the cell.</summary>
		private static void TypeForecast(ProgressItemPlugForecastRegisterDialog plugForecasts, string fieldName, string text)
		{
			GridControlEx gridControl = (GridControlEx)plugForecasts.Controls.Find("gridControl", true).Single();
			DataGridView grid = gridControl.Controls.OfType<DataGridView>().Single();
			grid.CurrentCell = grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == gridControl.PrimaryView.Columns.ColumnByFieldName(fieldName).Caption).Index, 0];
			Assert.True(grid.BeginEdit(true));
			if (text != null)
			{
				grid.EditingControl.Text = text;
			}
			Assert.True(grid.EndEdit());
		}

		[Fact]
		public void PlugForecasts_ForecastTypedInACell_IsTheItemsPlugForecast_AndScaleManHoursScalesItsHours()
		{
			Job job = CreateTrackedJob("UIPlugTyped");
			JobProgressRegisterDialog register = OpenRegisterSelecting(job, "2");
			ProgressItemPlugForecastRegisterDialog plugForecasts = EditPlugForecastSelected(job, register);
			ProgressItem item = GetItem(job, "2");

			TypeForecast(plugForecasts, "TotalCostForecast", "2000");
			Assert.True(item.ForecastMethod.IsPlug);
			Assert.Equal(2000.0, item.TotalCostForecast);
			TypeForecast(plugForecasts, "ManHoursForecast", "100");
			((CheckEdit)plugForecasts.Controls.Find("cbScaleManHours", true).Single()).Checked = true;
			TypeForecast(plugForecasts, "TotalCostForecast", "3000");
			((Button)plugForecasts.Controls.Find("btnOk", true).Single()).PerformClick();

			Assert.Equal(3000.0, item.TotalCostForecast);
			Assert.Equal(150.0, item.ManHoursForecast, 6);
			register.Close();
			job.Close();
		}

		[Fact]
		public void PlugForecasts_ForecastTypedThenCancelled_LeavesTheItemsForecastAsBefore()
		{
			Job job = CreateTrackedJob("UIPlugCancelled");
			JobProgressRegisterDialog register = OpenRegisterSelecting(job, "2");
			ProgressItemPlugForecastRegisterDialog plugForecasts = EditPlugForecastSelected(job, register);
			ProgressItem item = GetItem(job, "2");
			ForecastMethod method = item.ForecastMethod;
			double totalCost = item.TotalCostForecast;
			double manHours = item.ManHoursForecast;

			// A cell entered and left without typing changes nothing.
			TypeForecast(plugForecasts, "TotalCostForecast", null);
			Assert.False(item.ForecastMethod.IsPlug);
			((CheckEdit)plugForecasts.Controls.Find("cbScaleManHours", true).Single()).Checked = true;
			TypeForecast(plugForecasts, "TotalCostForecast", "2000");
			((Button)plugForecasts.Controls.Find("btnCancel", true).Single()).PerformClick();

			Assert.Same(method, item.ForecastMethod);
			Assert.False(item.HasPlugForecast);
			Assert.Equal(totalCost, item.TotalCostForecast, 6);
			Assert.Equal(manHours, item.ManHoursForecast, 6);
			// A forecast typed when the window opens again is taken.
			TypeForecast(EditPlugForecastSelected(job, register), "TotalCostForecast", "3000");
			Assert.Equal(3000.0, item.TotalCostForecast);
			register.Close();
			job.Close();
		}

		[Fact]
		public void JobProgressRecordDialog_NewDirectEntryWithAnExpense_IsShownAndKeptWhenTheJobIsSavedAndReopened()
		{
			Job job = CreateTrackedJob("UINewDirectEntry");
			// Job Properties: costs may be tracked on any item.
			job.IsTrackingAllowedForAnyItem = true;
			JobProgressRecordDialog record = UIFixture.OpenRecord<JobProgressRecordDialog>(job, GetItem(job, "2"));
			ToolStripItem newButton = record.Ribbon.Controls.OfType<ToolStrip>().Single().Items["NewDirectEntry"];
			CostCategory laborBase = CostCategoryManager.GetCostCategory("Labor Base");
			string totalShown = null;

			Assert.True(WhileWindowOpens<JobProgressDetailRecordDialog>(() => newButton.PerformClick(), f => true, entry =>
			{
				entry.txtQtyCompletePeriod.Text = "10";
				entry.txtManHours.Text = "30";
				WhileWindowOpens<JobProgressDetailExpenseRecordDialog>(() => entry.btnAddExpense.PerformClick(), f => true, expense =>
				{
					Label total = expense.expenseControl.lblTotalExpense;
					string before = total.Text;
					// The cost typed in the Total cost cell of the Labor Base row of the expense's cost tree.
					expense.HandleCostChanged(expense.expenseControl.costTreeControl, new CostChangedEventArgs(laborBase, "TotalCost", 250.0));
					// The cost is set on the business-object thread; the window shows it once it has handled its messages.
					for (int i = 0; i < 100 && total.Text == before; i++)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(50);
					}
					totalShown = total.Text;
					expense.btnOK.PerformClick();
				});
				entry.btnOK.PerformClick();
			}));
			Assert.Equal(250.0, double.Parse(totalShown, System.Globalization.NumberStyles.Currency));
			Assert.Single(ProgressItemDetailFactory.GetFactory().GetProgressItemDetails(job, GetItem(job, "2")));
			record.btnOK.PerformClick();
			job.Save();
			job.Close();

			Job reopened = Job.LoadJob("UINewDirectEntry");
			ProgressItem item = GetItem(reopened, "2");
			ProgressItemDetailExpense saved = ProgressItemDetailExpenseFactory.GetFactory().GetBusinessObjects(reopened).Cast<ProgressItemDetailExpense>().Single();
			Assert.Equal(250.0, saved.GetCostValue(laborBase.Index));
			Assert.Equal(10.0, item.QuantityComplete.StoredValue);
			Assert.Equal(30.0, item.ManHoursComplete);
			Assert.Equal(250.0, item.TotalCostActual);
			reopened.Close();
		}

		[Fact]
		public void JobProgressRecordDialog_PrintPreview_ShowsThePageOfTheWindow()
		{
			Job job = CreateTrackedJob("UIRecordPreview");
			JobProgressRecordDialog record = UIFixture.OpenRecord<JobProgressRecordDialog>(job, GetItem(job, "1"));
			ToolStripItem previewButton = record.Ribbon.Controls.OfType<ToolStrip>().Single().Items["PrintPreview"];
			Size pageSize = Size.Empty;
			bool drawn = false;

			Assert.True(WhileWindowOpens<Form>(() => previewButton.PerformClick(), f => f.Text == "Print Preview", preview =>
			{
				Bitmap page = (Bitmap)preview.Controls.OfType<Panel>().Single().Controls.OfType<PictureBox>().Single().Image;
				pageSize = page.Size;
				// The window's picture fills the page inside its margins.
				drawn = page.GetPixel(120, 120).ToArgb() != Color.White.ToArgb();
				preview.Close();
			}));

			Assert.Equal(new Size(850, 1100), pageSize);
			Assert.True(drawn);
			record.Close();
			job.Close();
		}

		private static PublishedJobFactory.PublishedJobInfo CreateJobInfo(Guid uid, params string[] phaseCodes)
		{
			return new PublishedJobFactory.PublishedJobInfo
			{
				Code = "J100", Description = "Bridge", UID = uid,
				PublishedCostItemInfos = new ArrayList(phaseCodes.Select(code => new PublishedJobFactory.PublishedCostItemInfo { PhaseCode = code, IsCostItem = true, PlannedQuantity = 10 }).ToList()),
				PublishedCurrencyInfos = new ArrayList { new PublishedJobFactory.PublishedCurrencyInfo { Name = "CAD", ConversionRate = 1.0 } }
			};
		}

		/// <summary>
		/// Publish/Remove in the timesheet warehouse past their SQL Server job list: the timesheet server publishes
		/// into the library job (again: the job's items are replaced, its currency kept for the timesheets), and
		/// Remove's work request takes the job out with its items.
		/// </summary>
		[Fact]
		public void TimesheetWarehouse_PublishesJobsIntoTheLibraryJob_AndRemovesThem()
		{
			UIFixture.Initialize();
			Job library = Startup.OpenLibraryJob();
			Guid jobUid = Guid.NewGuid();

			TimesheetServer.Instance.PublishJobs(new ArrayList { CreateJobInfo(jobUid, "10.1", "10.2") });
			TimesheetServer.Instance.PublishJobs(new ArrayList { CreateJobInfo(jobUid, "20.1") });

			Assert.Equal(jobUid, PublishedJobFactory.GetFactory().GetBusinessObjects(library).Cast<PublishedJob>().Single().JobUID);
			Assert.Equal(new[] { "20.1" }, PublishedCostItemFactory.GetFactory().GetBusinessObjects(library, "PublishedJobCode", "J100").Cast<PublishedCostItem>().Select(i => i.PhaseCode));
			Assert.Equal(new[] { "CAD" }, TimesheetItemCurrencyFactory.GetFactory().GetBusinessObjects(library, "JobCode", "J100").Cast<TimesheetItemCurrency>().Select(c => c.Name));

			BusinessObjectRequestManager.RequestWork(new[] { library }, typeof(TimesheetServer), "UnpublishJobsWork", "Remove Job Codes from Timesheet Warehouse", library, new List<string> { "J100" });
			Assert.Equal(0, (int)BusinessObjectFactory.RequestWork(new[] { library }, PublishedJobFactory.GetFactory(), "GetBusinessObjectsCount", true, library)
				+ PublishedCostItemFactory.GetFactory().GetBusinessObjectsCount(library) + PublishedCurrencyFactory.GetFactory().GetBusinessObjectsCount(library));
		}
	}
}
