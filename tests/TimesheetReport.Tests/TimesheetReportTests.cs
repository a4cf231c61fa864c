using System;
using System.Collections;
using System.Data;
using System.IO;
using DevExpress.XtraPrinting;
using TalvoNix.DataAccess;
using TalvoNix.ImportExport.TimesheetRecordReport;
using TalvoNix.JobServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
	public class TimesheetReportTests
	{
		private static bool mInitialized;

		private static void Initialize()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;
			string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.TimesheetReport.Tests");
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			Directory.CreateDirectory(folder);
			AppConfiguration.Instance.LocalDatabasesPath = folder;

			JobFactory.Initialize();
			SecondaryUnitFactory.Initialize();
			UnitOfMeasureFactory.Initialize();
			CurrencyFactory.Initialize();
			TimesheetFactory.Initialize();
			TimesheetStatusFactory.Initialize();
			CostItemProgressFactory.Initialize();
			TimesheetDetailFactory.Initialize();
			EmployeeTimeFactory.Initialize();
			TimesheetExpenseFactory.Initialize();
			TimesheetExpenseDetailFactory.Initialize();
		}

		private static DataTable AddTable(DataSet data, string name, params string[] columns)
		{
			DataTable table = data.Tables.Add(name);
			foreach (string column in columns)
			{
				string[] parts = column.Split(':');
				table.Columns.Add(parts[0], parts.Length == 1 ? typeof(string) : Type.GetType("System." + parts[1]));
			}
			return table;
		}

		/// <summary>
		/// A job with two timesheets, each with a tracking item, a crew row and its hours on the item.
		/// </summary>
		private static Job CreateJob(string code)
		{
			Initialize();
			DataSet data = new DataSet(code);
			AddTable(data, "Jobs", "UID:Guid", "Code", "VersionNumber").Rows.Add(Guid.NewGuid(), code, BidBuildVersion.CurrentVersion);
			AddTable(data, "Currencies", "UID:Guid", "Name", "IsJobDefault:Boolean").Rows.Add(Guid.NewGuid(), "CAD", true);
			DataTable timesheets = AddTable(data, "Timesheets", "UID:Guid", "TimesheetNumber:Double", "PeriodStart:DateTime", "PeriodEnd:DateTime");
			DataTable cips = AddTable(data, "CostItemProgresses", "UID:Guid", "TimesheetUID:Guid", "JobCode", "PhaseCode", "Description", "PeriodQuantity:Double", "ActualTotalCost:Double");
			DataTable details = AddTable(data, "TimesheetDetails", "UID:Guid", "TimesheetUID:Guid", "RowNumber:Int32", "STHours:Double");
			DataTable times = AddTable(data, "EmployeeTimes", "UID:Guid", "TimesheetDetailUID:Guid", "CostItemProgressUID:Guid", "Hours:Double", "ResourceTotal:Double");
			for (int i = 1; i <= 2; i++)
			{
				Guid timesheetUID = Guid.NewGuid();
				Guid cipUID = Guid.NewGuid();
				Guid detailUID = Guid.NewGuid();
				timesheets.Rows.Add(timesheetUID, (double)i, new DateTime(2026, 3, i), new DateTime(2026, 3, i));
				cips.Rows.Add(cipUID, timesheetUID, code, "100." + i, "Excavation " + i, 10.0 * i, 400.0 * i);
				details.Rows.Add(detailUID, timesheetUID, 1, 8.0);
				times.Rows.Add(Guid.NewGuid(), detailUID, cipUID, 8.0, 400.0 * i);
			}
			DataAccessManager.SaveDataSet(data);
			return Job.LoadJob(code);
		}

		[Fact]
		public void ReportPutsEachTimesheetOnItsOwnPages()
		{
			Job job = CreateJob("TSREPORT");
			ArrayList timesheets = TimesheetFactory.GetFactory().GetBusinessObjects(job);
			Assert.Equal(2, timesheets.Count);

			var pages = new int[2];
			for (int count = 1; count <= 2; count++)
			{
				PrintingSystem printingSystem = new PrintingSystem();
				TimesheetRecordPrintLink link = new TimesheetRecordPrintLink(printingSystem);
				link.Timesheets = timesheets.GetRange(0, count);
				link.IncludeDetails = true;
				link.IncludeGrandTotal = true;
				link.IncludeTrackingItemQuantity = true;
				link.IncludeTrackingItemCostActualTotal = true;
				link.CreateDocument(printingSystem);
				pages[count - 1] = printingSystem.PageCount;
			}

			// One timesheet fits on a page; the second starts on a new one.
			Assert.Equal(1, pages[0]);
			Assert.Equal(2, pages[1]);
		}
	}
}
