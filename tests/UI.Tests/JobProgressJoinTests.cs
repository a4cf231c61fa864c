using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobProgressServices;
using TalvoNix.JobProgressServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices.Budget;
using TalvoNix.UserInterface;
using Xunit;
using static TalvoNix.Tests.UIFixture;

namespace TalvoNix.Tests
{
	/// <summary>
	/// The parts of 018's windows that Estimate.exe joins (the record dialog's view actions, the plug forecast
	/// register's driver carets) and the tracking mode of Job Properties, on a job tracked by cost item whose
	/// file holds a job total and two cost items.
	/// </summary>
	public class JobProgressJoinTests
	{
		/// <summary>A job made as Estimate makes one, whose file then gets a job total and two cost items (in Each); tracked by CBS code, its original budget established.</summary>
		private static Job CreateTrackedJob(string code)
		{
			DataAccessManager.SaveDataSet(UIFixture.NewJobWithCostItems(code, 100.0, 20.0).DataSet);
			Job job = Job.LoadJob(code);
			job.SetColumnValueDirect("IsOriginalBudgetEstablished", true);
			job.IsUsingCbsCodes = true;
			UIFixture.ActivateJobTracking(job);
			return job;
		}

		private static void EnterProgress(Job job, ProgressItem item)
		{
			ProgressItemDetail detail = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, item, ProgressItemDetail.DetailTypes.Direct);
			detail.QuantityCompletePeriod = new Quantity(detail, 10.0);
		}

		[Fact]
		public void JobProgressRecordDialog_ViewCurrentBudgetAndEstimate_SwitchTheDialogsValues()
		{
			Job job = CreateTrackedJob("UIViewBudget");
			JobProgressRecordDialog record = UIFixture.OpenRecord<JobProgressRecordDialog>(job, GetItem(job, "1"));
			ToolStrip ribbon = record.Ribbon.Controls.OfType<ToolStrip>().Single();
			Control currentStatus = record.Controls.Find("tpCurrentStatus", true).Single();

			ribbon.Items["ViewCurrentBudget"].PerformClick();
			Assert.StartsWith(CustomTitlesManager.CurrentBudgetAbbreviatedTitle + " ", currentStatus.Text);
			Assert.True(((ToolStripMenuItem)record.ActionManager.GetMenuCommand("ViewCurrentBudget")).Checked);

			ribbon.Items["ViewCurrentEstimate"].PerformClick();
			Assert.StartsWith(CustomTitlesManager.CurrentEstimateAbbreviatedTitle + " ", currentStatus.Text);
			Assert.True(((ToolStripMenuItem)record.ActionManager.GetMenuCommand("ViewCurrentEstimate")).Checked);
			record.Close();
			job.Close();
		}

		/// <summary>The pixels of the grid drawn in the colour.</summary>
		private static int CountPixels(Control grid, Color color)
		{
			using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
			{
				grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
				int count = 0;
				for (int x = 0; x < bitmap.Width; x++)
				{
					for (int y = 0; y < bitmap.Height; y++)
					{
						count += (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb() ? 1 : 0);
					}
				}
				return count;
			}
		}

		[Fact]
		public void PlugForecastRegister_DrawsTheDriverCarets_AndShowManHoursDriverHidesAndShowsThem()
		{
			Job job = CreateTrackedJob("UIPlugCarets");
			// As the Job Progress register's Edit Plug Forecast command opens it for the selected item.
			ProgressItemPlugForecastRegisterDialog plugForecasts = (ProgressItemPlugForecastRegisterDialog)DialogManager.Instance.ShowFormAndCache(job,
				typeof(ProgressItemPlugForecastRegisterDialog), job, new ArrayList { GetItem(job, "2") });
			plugForecasts.WindowState = FormWindowState.Maximized;
			Application.DoEvents();
			Control grid = plugForecasts.Controls.Find("gridControl", true).Single().Controls.OfType<DataGridView>().Single();
			ToolStripMenuItem showManHours = (ToolStripMenuItem)plugForecasts.ActionManager.GetMenuCommand("ShowManHoursDriver");
			Assert.True(showManHours.Checked);
			GridViewEx view = ((GridControlEx)plugForecasts.Controls.Find("gridControl", true).Single()).PrimaryView;
			// The driver columns dragged to the front, so the window shows them.
			view.Columns.ColumnByFieldName("ManHoursForecast").VisibleIndex = 0;
			view.Columns.ColumnByFieldName("LaborCostForecast").VisibleIndex = 0;
			Assert.NotEqual(0, CountPixels(grid, Color.IndianRed));
			showManHours.PerformClick();
			Assert.Equal(0, CountPixels(grid, Color.IndianRed));
			Assert.NotEqual(0, CountPixels(grid, Color.SkyBlue));
			showManHours.PerformClick();
			Assert.NotEqual(0, CountPixels(grid, Color.IndianRed));

			((Button)plugForecasts.Controls.Find("btnOk", true).Single()).PerformClick();
			job.Close();
		}

		[Fact]
		public void JobProperties_TrackingByAccount_IsRefusedWithAMessage_WhileTheJobHoldsProgressByCostItem()
		{
			Job job = CreateTrackedJob("UITrackingMode");
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(JobProgressJoinTests), "EnterProgress", true, job, GetItem(job, "1"));
			JobPropertiesForm dialog = (JobPropertiesForm)DialogManager.CreateRecordDialog(job, new ArrayList { job }, null);
			dialog.Show();
			Application.DoEvents();
			UIFixture.LoggedMessages.Clear();

			dialog.rbTrackAccountCode.PerformClick();

			Assert.Contains(UIFixture.LoggedMessages, message => message.Contains(UIContent.JobTrackingModeNotPossible));
			Assert.False(job.IsTrackingByAccount);
			Assert.False(dialog.rbTrackAccountCode.Checked);
			Assert.True(dialog.rbTrackCBSCode.Checked);
			Assert.True(job.IsUsingCbsCodes);
			dialog.btnCancel.PerformClick();
			job.Close();
		}

		/// <summary>A new table of the job's data (in place of the one it had) with the columns (name[:type], Guid when no type is given).</summary>
		private static DataTable Table(DataSet data, string name, params string[] columns)
		{
			if (data.Tables.Contains(name))
			{
				data.Tables.Remove(name);
			}
			DataTable table = data.Tables.Add(name);
			foreach (string[] column in columns.Select(c => c.Split(':')))
			{
				table.Columns.Add(column[0], column.Length == 1 ? typeof(Guid) : Type.GetType("System." + column[1]));
			}
			return table;
		}

		private static void EstablishOriginalBudget(AccountBudgetItem budgetItem)
		{
			budgetItem.IsOriginal = true;
			budgetItem.OriginalQuantity = new Quantity(budgetItem, 50.0);
		}

		/// <summary>
		/// A job tracked by account whose file holds an account with a budget item not yet established: the
		/// budget item's update tells its account, and the account's progress item tells of its budget and IsUtilized.
		/// </summary>
		[Fact]
		public void AccountBudgetItemUpdate_IsToldToTheAccountsProgressItem()
		{
			UIFixture.NewJob("UIAccountBudget").Close();
			DataSet data = DataAccessManager.LoadDataSet("UIAccountBudget");
			Guid accountUid = Guid.NewGuid();
			Table(data, "Accounts", "UID", "UnitOfMeasureUID", "CurrencyUID", "Code:String").Rows.Add(accountUid,
				data.Tables["UnitsOfMeasure"].Select("Name = 'Each'").Single()["UID"], data.Tables["Currencies"].Rows[0]["UID"], "100");
			Table(data, "AccountBudgetItems", "UID", "AccountUID", "IsOriginal:Boolean").Rows.Add(Guid.NewGuid(), accountUid, false);
			DataAccessManager.SaveDataSet(data);
			Job job = Job.LoadJob("UIAccountBudget");
			job.IsTrackingByAccount = true;
			UIFixture.ActivateJobTracking(job);
			Account account = AccountFactory.GetFactory().GetAccount(job, accountUid);
			ProgressItem progressItem = ProgressItemFactory.GetFactory().GetProgressItem(job, account);
			List<string> updated = new List<string>();
			progressItem.BusinessObjectUpdated += args => updated.AddRange(args.ColumnNames);

			BusinessObjectFactory.RequestWork(new[] { job }, typeof(JobProgressJoinTests), "EstablishOriginalBudget", true,
				AccountBudgetItemFactory.GetFactory().GetBudgetItem(job, account));

			Assert.Contains("OriginalBudgetQuantity", updated);
			Assert.Contains("IsUtilized", updated);
			job.Close();
		}
	}
}
