using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.PayItemServices.Budget;
using TalvoNix.QuoteServices;
using TalvoNix.ResourceServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
	/// <summary>Job tracking (018) on a job file written in a temporary jobs folder.</summary>
	public class JobTrackingTests
	{
		private static bool mInitialized;

		/// <summary>The factories the program's start initializes, and cost categories as the system database gives them.</summary>
		internal static void Initialize()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;
			string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.JobProgress.Tests");
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			Directory.CreateDirectory(folder);
			AppConfiguration.Instance.LocalDatabasesPath = folder;

			DataSet system = new DataSet("System");
			DataTable categories = system.Tables.Add(StoredJobStateManager.kCostCategoriesTable);
			categories.Columns.Add("UID", typeof(int));
			categories.Columns.Add("Index", typeof(int));
			categories.Columns.Add("Name", typeof(string));
			categories.Columns.Add("Caption", typeof(string));
			categories.Columns.Add("ParentUID", typeof(int));
			categories.Columns.Add("OtherUID", typeof(int));
			categories.Rows.Add(100, 0, "Total", "Total", DBNull.Value, 103);
			categories.Rows.Add(101, 1, "Labor", "Labor", 100, DBNull.Value);
			categories.Rows.Add(102, 2, "Undefined Labor", "Undefined Labor", 101, DBNull.Value);
			categories.Rows.Add(103, 3, "Undefined Total", "Undefined Total", 100, DBNull.Value);
			DataTable determinants = system.Tables.Add(StoredJobStateManager.kDeterminantsTable);
			determinants.Columns.Add("UID", typeof(int));
			determinants.Columns.Add("Index", typeof(int));
			determinants.Columns.Add("CategoryUID", typeof(int));
			determinants.Columns.Add("Name", typeof(string));
			determinants.Columns.Add("DataType", typeof(string));
			CostCategoryManager.Load(StoredJobStateManager.CreateJobState(system));

			JobFactory.Initialize(); SecondaryUnitFactory.Initialize(); UnitOfMeasureFactory.Initialize(); MeasurementTypeFactory.Initialize();
			CurrencyFactory.Initialize(); AccountFactory.Initialize(); ForecastMethodFactory.Initialize(); UserTagFactory.Initialize();
			CostSourceFactory.Initialize(); UserAccountFactory.Initialize(); PublishedJobFactory.Initialize(); CostDriverFactory.Initialize();
			CostCurveFactory.Initialize(); ResourceFactory.Initialize(); ContactFactory.Initialize(); ActualResourceFactory.Initialize();
			CostItemFactory.Initialize(); EmploymentFactory.Initialize(); CostItemAddOnFactory.Initialize(); TaxAddOnFactory.Initialize();
			AllocationAssignmentFactory.Initialize(); PayItemFactory.Initialize(); PaymentMethodFactory.Initialize(); ProposalSettingFactory.Initialize();
			AccountBudgetItemFactory.Initialize(); CommitmentFactory.Initialize(); CommitmentDetailFactory.Initialize(); TimesheetFactory.Initialize();
			ProgressItemFactory.Initialize(); ProgressItemPlugForecastFactory.Initialize(); ProgressItemDetailFactory.Initialize();
			ProgressItemDetailExpenseFactory.Initialize(); ForecastHistoryItemFactory.Initialize();
			BusinessObjectManager.Instance.Initialize();
		}

		/// <summary>
		/// A job file with a job total and one cost item under it (each of the CBS, costs from the detail source);
		/// withSecondItem: a second cost item under the total.
		/// </summary>
		private static Job CreateJob(string code, bool withSecondItem = false)
		{
			Initialize();
			DataSet data = JobFile.Create(code);
			DataTable costItems = JobFile.AddCostItems(data, withSecondItem ? new[] { 100.0, 20.0 } : new[] { 100.0 });
			DataRow child = costItems.Rows[1];
			child["TotalCost"] = 500.0;
			child["ManHoursSummaryWithMaintenance"] = 40.0;
			child["ManHoursPerUMSummary"] = 0.4;
			if (withSecondItem)
			{
				DataRow second = costItems.Rows[2];
				second["TotalCost"] = 300.0;
				second["ManHoursSummaryWithMaintenance"] = 60.0;
				second["ManHoursPerUMSummary"] = 3.0;
				// UIDs that sort against the cost-item tree (the total's last), so only the tree's order rolls the total up after its items.
				for (int i = 0; i < costItems.Rows.Count; i++)
				{
					costItems.Rows[i]["UID"] = new Guid(costItems.Rows.Count - i, 0, 0, new byte[8]);
					costItems.Rows[i]["ParentUID"] = i == 0 ? Guid.Empty : costItems.Rows[0]["UID"];
				}
			}
			DataAccessManager.SaveDataSet(data);
			return Job.LoadJob(code);
		}

		[Fact]
		public void ActivateJobTracking_MakesAProgressItemPerCbsCostItem_WithItsPlannedValues()
		{
			Job job = CreateJob("TRACKING");
			Task activation = Task.Run(() => ProgressItemFactory.GetFactory().ActivateJobTracking(job, false));
			Assert.True(activation.Wait(TimeSpan.FromSeconds(60)), "activation did not end");
			activation.GetAwaiter().GetResult();

			Assert.True(job.IsJobTrackingActive);
			ProgressItem[] items = ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().OrderBy(pi => pi.HiddenSort).ToArray();
			Assert.Equal(2, items.Length);
			Assert.All(items, pi => Assert.IsType<CostItemProgressItem>(pi));
			Assert.Same(items[0], items[1].Parent);
			Assert.Equal(100.0, items[1].QuantityPlanned.StoredValue);
			Assert.Equal(500.0, items[1].TotalCostPlanned);
			Assert.Equal(40.0, items[1].ManHoursPlanned);
		}

		/// <summary>A progress entry on the item, made on the business-object thread as the program makes it.</summary>
		private static void EnterProgress(Job job, ProgressItem item, double quantity, double manHours)
		{
			ProgressItemDetail detail = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, item, ProgressItemDetail.DetailTypes.Direct);
			detail.QuantityCompletePeriod = new Quantity(detail, quantity);
			detail.ManHours = manHours;
		}

		/// <summary>A job with two cost items under its total, tracked, with half of each item done: the job's progress items in cost-item order.</summary>
		private static ProgressItem[] CreateTrackedJobWithProgress(string code)
		{
			Job job = CreateJob(code, true);
			Task activation = Task.Run(() => ProgressItemFactory.GetFactory().ActivateJobTracking(job, false));
			Assert.True(activation.Wait(TimeSpan.FromSeconds(60)), "activation did not end");
			ProgressItem[] items = ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().OrderBy(pi => pi.HiddenSort).ToArray();
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(JobTrackingTests), "EnterProgress", true, job, items[1], 50.0, 20.0);
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(JobTrackingTests), "EnterProgress", true, job, items[2], 10.0, 30.0);
			return items;
		}

		[Fact]
		public void JobTotal_RollsUpItsItems_AndReopensWithTheSameProgressAndForecasts()
		{
			ProgressItem[] items = CreateTrackedJobWithProgress("TOTAL");
			Assert.Equal(new[] { 50.0, 20.0, 30.0 }, items.Select(pi => pi.ManHoursComplete));
			Assert.Equal(new[] { 100.0, 40.0, 60.0 }, items.Select(pi => pi.ManHoursForecast));
			Job job = items[0].JobAttachedTo;
			job.Save();
			job.Close();

			// Opened from a thread that is not the business-object thread, as Estimate's Job menu opens it.
			Job reopened = Job.LoadJob("TOTAL");
			Assert.True(reopened.IsJobTrackingActive);
			ProgressItem[] reopenedItems = ProgressItemFactory.GetFactory().GetBusinessObjects(reopened).Cast<ProgressItem>().OrderBy(pi => pi.HiddenSort).ToArray();
			Assert.Equal(new[] { 50.0, 20.0, 30.0 }, reopenedItems.Select(pi => pi.ManHoursComplete));
			Assert.Equal(new[] { 100.0, 40.0, 60.0 }, reopenedItems.Select(pi => pi.ManHoursForecast));
			reopened.Close();
		}

		/// <summary>A progress entry with an expense of that cost, made on the business-object thread as the program makes it.</summary>
		private static void EnterProgressWithCost(Job job, ProgressItem item, double quantity, double manHours, double cost)
		{
			ProgressItemDetail detail = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, item, ProgressItemDetail.DetailTypes.Direct);
			detail.QuantityCompletePeriod = new Quantity(detail, quantity);
			detail.ManHours = manHours;
			ProgressItemDetailExpense expense = ProgressItemDetailExpenseFactory.GetFactory().CreateProgressItemDetailExpense(job, detail, "Ad-hoc");
			expense.SetCostAmount(CostCategoryManager.GetCostCategory("Undefined Labor").Index, cost, false);
		}

		[Fact]
		public void JobTotal_WithItsOwnProgressAndCosts_StillAddsItsItemsManHours()
		{
			ProgressItem[] items = CreateTrackedJobWithProgress("TOTALOWN");
			Job job = items[0].JobAttachedTo;
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(JobTrackingTests), "EnterProgressWithCost", true, job, items[0], 10.0, 5.0, 100.0);

			Assert.True(items[0].HasProgressRecorded);
			Assert.True(items[0].HasCostsRecorded);
			Assert.Equal(55.0, items[0].ManHoursComplete);
			job.Close();
		}

		[Fact]
		public void CostItemLegs_WbsCodesAndAsBuiltChoices()
		{
			// A leg is a code and the codes above or below it at a level separator.
			Assert.True(CostItem.IsSameLeg("1.2", "1.2.5"));
			Assert.True(CostItem.IsSameLeg("1.2.5", "1.2"));
			Assert.False(CostItem.IsSameLeg("1.2", "1.20"));
			Assert.False(CostItem.IsSameLeg("1.2", null));
			// What was recorded must fit what the leg allows.
			Assert.True(CostItem.IsValid(CostItem.AllowAsBuiltChoices.All, CostItem.AllowAsBuiltChoices.Costs));
			Assert.False(CostItem.IsValid(CostItem.AllowAsBuiltChoices.Progress, CostItem.AllowAsBuiltChoices.All));
			Assert.True(CostItem.IsValid(CostItem.AllowAsBuiltChoices.None, CostItem.AllowAsBuiltChoices.None));
		}
	}
}
