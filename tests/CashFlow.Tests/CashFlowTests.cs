using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ClosedXML.Excel;
using DevExpress.Export.Xl;
using TalvoNix.CashFlowServices.GUI;
using TalvoNix.CashFlowServices;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.ResourceServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
	public class CashFlowTests
	{
		private static bool mInitialized;

		private static void Initialize()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;
			string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.CashFlow.Tests");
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
			AccountFactory.Initialize();
			CostSourceFactory.Initialize();
			CostCurveFactory.Initialize();
			CostCurvePointFactory.Initialize();
			CostItemFactory.Initialize();
			EmploymentFactory.Initialize();
			CostItemAddOnFactory.Initialize();
			PeriodQuantityFactory.Initialize();
			RevenueTimingFactory.Initialize();
			PayItemFactory.Initialize();
			PBSItemFactory.Initialize();
			CashFlowController.Initialize();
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
		/// A job that borrows at 10 %: its scheduled master item spans 1-10 March 2026 and holds one
		/// plug item of 10,000 over those days, spread by the curve of that description.
		/// </summary>
		internal static Job CreateJob(string code, string curve, Action<DataSet, Guid> addData = null)
		{
			Initialize();
			DataSet data = new DataSet(code);
			AddTable(data, "Jobs", "UID:Guid", "Code", "VersionNumber", "BorrowRate:Double").Rows.Add(Guid.NewGuid(), code, BidBuildVersion.CurrentVersion, 10.0);
			AddTable(data, "Currencies", "UID:Guid", "Name", "IsJobDefault:Boolean").Rows.Add(Guid.NewGuid(), "CAD", true);
			Guid plugUID = Guid.NewGuid();
			AddTable(data, "CostSources", "UID:Guid", "Description", "SourceType:Int32").Rows.Add(plugUID, "Plug", (int)CostSource.SourceTypes.Plug);
			DataTable curves = AddTable(data, "CostCurves", "UID:Guid", "Description");
			DataTable points = AddTable(data, "CostCurvePoints", "UID:Guid", "CostCurveUID:Guid", "RowNumber:Int32", "DurationPercent:Double", "ValuePercent:Double");
			Guid linearUID = Guid.NewGuid();
			Guid frontUID = Guid.NewGuid();
			curves.Rows.Add(linearUID, CostCurve.Linear);
			curves.Rows.Add(frontUID, CostCurve.FrontLoaded);
			points.Rows.Add(Guid.NewGuid(), frontUID, 1, 50.0, 80.0);
			points.Rows.Add(Guid.NewGuid(), frontUID, 2, 100.0, 20.0);
			DataTable items = AddTable(data, "CostItems", "UID:Guid", "Description", "WbsCode", "HiddenSort", "ParentUID:Guid", "PredefinedID:Int32",
				"IsScheduled:Boolean", "EarlyStart:DateTime", "EarlyFinish:DateTime", "TotalCost:Double", "CostSourceUID:Guid", "DefaultCostCurveUID:Guid", "IsCBSItem:Boolean");
			Guid masterUID = Guid.NewGuid();
			DateTime start = new DateTime(2026, 3, 1);
			DateTime finish = new DateTime(2026, 3, 10);
			items.Rows.Add(masterUID, "Job", "0", "0", Guid.Empty, (int)CostItem.PredefinedItemIds.MasterCostItem, true, start, finish, 10000.0, plugUID, Guid.Empty, false);
			Guid itemUID = Guid.NewGuid();
			items.Rows.Add(itemUID, "Excavation", "1", "1", masterUID, 0, true, start, finish, 10000.0, plugUID,
				curve == CostCurve.FrontLoaded ? frontUID : linearUID, true);
			addData?.Invoke(data, itemUID);
			DataAccessManager.SaveDataSet(data);
			return Job.LoadJob(code);
		}

		[Fact]
		public void FinanceCostFollowsWhenTheCostIsSpent()
		{
			Job linearJob = CreateJob("CFLINEAR", CostCurve.Linear);
			Job frontLoadedJob = CreateJob("CFFRONT", CostCurve.FrontLoaded);
			ICashFlowController controller = JobFactory.GetFactory().CashFlowController;
			double linear = controller.CreateCashFlowCalculator(linearJob).Calculate();
			double frontLoaded = controller.CreateCashFlowCalculator(frontLoadedJob).Calculate();

			// Borrowing the whole cost costs something, and more when most of it is spent early.
			Assert.True(linear > 0, "linear: " + linear);
			Assert.True(frontLoaded > linear, "front loaded " + frontLoaded + " <= linear " + linear);
		}

		[Fact]
		public void CostCurveSpreadsEachPointOverItsStretchOfTheDuration()
		{
			Job job = CreateJob("CFCURVE", CostCurve.FrontLoaded);
			CostCurve curve = CostCurveFactory.GetFactory().GetCostCurve(job, CostCurve.FrontLoaded);

			double[] days = curve.GetCostCurveDistribution(new DateTime(2026, 3, 1), new DateTime(2026, 3, 10));

			// 80 % over the first half (5 days), 20 % over the second.
			Assert.Equal(10, days.Length);
			Assert.Equal(0.16, days[0], 6);
			Assert.Equal(0.16, days[4], 6);
			Assert.Equal(0.04, days[5], 6);
			Assert.Equal(0.04, days[9], 6);
		}

		[Fact]
		public void PeriodQuantitiesSpreadOnlyTheirDaysInsideTheRange()
		{
			Job job = CreateJob("CFPERIODS", CostCurve.Linear, (data, itemUID) =>
			{
				DataTable periods = AddTable(data, "PeriodQuantities", "UID:Guid", "OwnerUID:Guid", "PeriodStart:DateTime", "PeriodEnd:DateTime", "Quantity:Double");
				// 10 a day from 27 February to 1 March (one day in range), 5 a day on 3 and 4 March.
				periods.Rows.Add(Guid.NewGuid(), itemUID, new DateTime(2026, 2, 27), new DateTime(2026, 3, 1), 30.0);
				periods.Rows.Add(Guid.NewGuid(), itemUID, new DateTime(2026, 3, 3), new DateTime(2026, 3, 4), 10.0);
			});
			CostItem item = CostItemFactory.GetFactory().GetCostItem(job, "1");

			double[] days = item.GetPeriodQuantityDistribution(new DateTime(2026, 3, 1), new DateTime(2026, 3, 4));

			Assert.Equal(new[] { 0.5, 0.0, 0.25, 0.25 }, days);
			// No quantity in the range: the days share evenly.
			Assert.Equal(new[] { 0.5, 0.5 }, item.GetPeriodQuantityDistribution(new DateTime(2026, 4, 1), new DateTime(2026, 4, 2)));
		}

		private static object Call(object target, string methodName, params object[] args)
		{
			return target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		private static void SetField(object target, string fieldName, object value)
		{
			target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		[Fact]
		public void CashFlowDialogTableExport_WritesARowPerPeriodOfTheCalculatedSeries()
		{
			// Mono only stubs the window's chart, so the window can't be made here: the dialog's own
			// code makes the periods and series (GenerateXYValues) and writes them (its export's
			// heading and data rows) on the data it holds once its Init has calculated.
			Job job = CreateJob("CFEXPORT", CostCurve.Linear);
			CashFlowDialog dialog = (CashFlowDialog)FormatterServices.GetUninitializedObject(typeof(CashFlowDialog));
			CashFlowOptions options = new CashFlowOptions();
			CashFlowCalculator calculator = new CashFlowCalculator(job);
			calculator.GenerateReport(null, null, options);
			SetField(dialog, "mJob", job);
			SetField(dialog, "mOptions", options);
			SetField(dialog, "mCalculator", calculator);
			SetField(dialog, "mCurrency", CurrencyFactory.GetFactory().GetDisplayCurrency(job, true));
			// What the dialog's field initializers give.
			SetField(dialog, "mYMaxValue", Math.Pow(10, 27));
			SetField(dialog, "mYMinValue", -Math.Pow(10, 27));
			Call(dialog, "GenerateXYValues");
			DateTime[] periods = (DateTime[])typeof(CashFlowDialog).GetField("mXValues", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
			Dictionary<string, double[]> series = (Dictionary<string, double[]>)typeof(CashFlowDialog).GetField("mYValuesTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);

			string file = Path.Combine(AppConfiguration.Instance.LocalDatabasesPath, "CashFlowExport.xlsx");
			List<string> seriesNames = series.Keys.ToList();
			using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite))
			using (IXlDocument document = XlExport.CreateExporter(XlDocumentFormat.Xlsx).CreateDocument(stream))
			using (IXlSheet sheet = document.CreateSheet())
			{
				Call(dialog, "AddCustomHeadings", sheet, "Job", job.ReadableCode);
				Call(dialog, "ExportData", sheet, seriesNames);
			}

			using (XLWorkbook workbook = new XLWorkbook(file))
			{
				IXLWorksheet sheet = workbook.Worksheet(1);
				Assert.Equal("CFEXPORT", sheet.Cell(1, 2).GetString());
				Assert.Equal(1 + periods.Length, sheet.LastRowUsed().RowNumber());
				// A day a row from the start of the schedule; 10,000 is spent evenly over 1-10 March.
				Assert.Equal(new DateTime(2026, 3, 1), sheet.Cell(2, 1).GetDateTime());
				int last = periods.Length - 1;
				Assert.Equal(periods[last], sheet.Cell(2 + last, 1).GetDateTime());
				int earnedCost = seriesNames.IndexOf(SeriesNames.EarnedCost);
				Assert.Equal(5000.0, sheet.Cell(2 + 4, 2 + earnedCost).GetDouble(), 6);
				Assert.Equal(10000.0, sheet.Cell(2 + last, 2 + earnedCost).GetDouble(), 6);
			}
		}
	}
}
