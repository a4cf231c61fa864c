using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;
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
using TalvoNix.SAPWebServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.WebServices;
using Microsoft.CSharp;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// SAPIntegrationService on a job file in a temporary jobs folder: the job data service reads and
	/// writes the job's business objects; SAP's log and PI are the test's stand-ins. The service reads
	/// its configuration through the entry assembly, so it runs in a small host program built here
	/// (with the test's own .config), which starts the factories as the server does and runs one request.
	/// </summary>
	[Collection("SAP log ports")]
	public class DataTransferTests
	{
		private const string kHostSource = "class Host { static void Main(string[] args) { TalvoNix.Tests.DataTransferTests.RunRequest(args); } }";

		private static readonly string InstallPath = Path.GetDirectoryName(new Uri(typeof(DataTransferTests).Assembly.CodeBase).LocalPath);

		private static bool mInitialized;

		/// <summary>The host's work: args = request, job code, log handle.</summary>
		public static void RunRequest(string[] args)
		{
			Initialize();
			var service = new SAPIntegrationService();
			switch (args[0])
			{
				case "SalesOrder":
					service.SendPayItemsForSalesOrder(args[1], "SO1", Metadata(args[2]));
					break;
				case "Contacts":
					var vendor = new ContactData { SelfRef = new ObjectReference("ReferenceNumber", "V100") };
					service.InsertOrUpdateContacts(args[1], new[] { vendor }, null, Metadata(args[2]).ToList(), null);
					break;
				case "Wbs":
					service.SendCostItemsForWbs(args[1], false, Guid.Empty, Metadata(args[2]));
					// The log's success is handled on a pool thread that goes on after the call returns: wait (bounded)
					// until it has saved the job's settings and let the job go.
					for (DateTime end = DateTime.UtcNow.AddSeconds(60); DateTime.UtcNow < end && (JobFactory.GetFactory().GetLoadedJobs().Length > 0 || !HasRows(args[1], "JobSettings"));)
					{
						System.Threading.Thread.Sleep(200);
					}
					break;
			}
			Console.WriteLine("done");
		}

		private static bool HasRows(string database, string tableName)
		{
			try
			{
				DataTable table = DataAccessManager.LoadTable(database, tableName);
				return table != null && table.Rows.Count > 0;
			}
			catch (Exception)
			{
				// The file is being written.
				return false;
			}
		}

		private static string Run(params string[] args)
		{
			string exe = Path.Combine(InstallPath, "SapDataHost.exe");
			if (!File.Exists(exe))
			{
				var parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe };
				parameters.ReferencedAssemblies.Add("System.dll");
				parameters.ReferencedAssemblies.Add(typeof(DataTransferTests).Assembly.Location);
				CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, kHostSource);
				Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
				// The test's own configuration, with PI on a port of these tests (PIAsyncProxyTests may run meanwhile).
				File.WriteAllText(exe + ".config", File.ReadAllText(typeof(DataTransferTests).Assembly.Location + ".config").Replace("127.0.0.1:18433/", "127.0.0.1:18436/"));
			}
			bool isMono = Type.GetType("Mono.Runtime") != null;
			var start = new ProcessStartInfo(isMono ? "mono" : exe, (isMono ? "\"" + exe + "\" " : string.Empty) + string.Join(" ", args))
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				WorkingDirectory = InstallPath
			};
			using (Process host = Process.Start(start))
			{
				Task<string> output = host.StandardOutput.ReadToEndAsync();
				if (!host.WaitForExit(60000))
				{
					host.Kill();
				}
				Assert.Contains("done", output.Result);
				return output.Result;
			}
		}

		/// <summary>The factories the program's start initializes, and cost categories as the system database gives them.</summary>
		private static void Initialize()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;
			string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.SAP.Tests");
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
			categories.Rows.Add(101, 1, "Labor", "Labor", 100, 102);
			categories.Rows.Add(102, 2, "Undefined Labor", "Undefined Labor", 101, DBNull.Value);
			categories.Rows.Add(103, 3, "Undefined Total", "Undefined Total", 100, DBNull.Value);
			// Progress expenses keep a cost column for each of the system's 103 categories.
			for (int index = 4; index < 103; index++)
			{
				categories.Rows.Add(100 + index, index, "Category " + index, "Category " + index, 100, DBNull.Value);
			}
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
			ProgressItemDetailExpenseFactory.Initialize(); ForecastHistoryItemFactory.Initialize(); JobSettingFactory.Initialize();
			BusinessObjectManager.Instance.Initialize();
		}

		/// <summary>A job file with a pay item, a job total and one cost item under it; closed, as SAP requests find it.</summary>
		internal static void CreateJob(string code)
		{
			Initialize();
			DataSet data = JobFile.Create(code);
			DataTable payItems = data.Tables.Add("PayItems");
			payItems.Columns.Add("UID", typeof(Guid));
			payItems.Columns.Add("PayItemID", typeof(string));
			payItems.Columns.Add("HiddenSort", typeof(string));
			payItems.Columns.Add("UnitPrice", typeof(double));
			payItems.Columns.Add("OriginalPayQuantity", typeof(double));
			payItems.Rows.Add(Guid.NewGuid(), "P100", "1", 12.5, 4.0);
			JobFile.AddCostItems(data, 100.0);
			DataAccessManager.SaveDataSet(data);
		}

		private static NameValuePair[] Metadata(string logHandle)
		{
			return new[] { new NameValuePair("UserName", "alice"), new NameValuePair("LogHandle", logHandle) };
		}

		private static T WithJob<T>(string code, Func<Job, T> read)
		{
			using (var scope = new JobScope(code, true))
			{
				return read(scope.Job);
			}
		}

		[Fact]
		public void SalesOrderSendsTheJobsPayItemsToPi()
		{
			CreateJob("SAPSO");
			using (var sap = new SapLogServiceStandIn(18431, 18432))
			using (var pi = new SapPiStandIn("http://127.0.0.1:18436/pi/"))
			{
				var send = Task.Run(() => Run("SalesOrder", "SAPSO", "H1"));
				bool received = pi.ReceiveOne(30000);
				Assert.True(send.Wait(60000));
				Assert.True(received, send.Result);
				send.GetAwaiter().GetResult();

				Assert.Contains(">12.5<", pi.Body);
				Assert.Contains(">4<", pi.Body);
				Assert.Contains("Each", pi.Body);
				Assert.Equal(new[] { "SENT" }, sap.Records.Where(r => r.Loghandle == "H1").Select(r => r.Status));
			}
		}

		/// <summary>
		/// SAP's actuals as the import hands them to the job data service (here, under Mono, the sync PI
		/// client returned no result for a reply written from its own types, so the import itself
		/// doesn't reach this step):
		/// a progress entry with its expense on the tracking item they name; the rollback of a failed
		/// import deletes them again.
		/// </summary>
		[Fact]
		public void ActualsAreInsertedAsProgressEntriesWithTheirExpensesAndRolledBack()
		{
			CreateJob("SAPACT");
			Guid itemUid = WithJob("SAPACT", job =>
			{
				Task activation = Task.Run(() => ProgressItemFactory.GetFactory().ActivateJobTracking(job, false));
				Assert.True(activation.Wait(TimeSpan.FromSeconds(60)), "activation did not end");
				activation.GetAwaiter().GetResult();
				job.Save();
				return ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().Single(pi => pi.WbsCode == "1").UID;
			});
			var actuals = new TrackingItemDetailData
			{
				CurrencyRef = new ObjectReference("Name", "CAD"),
				QuantitiesCompleted = new List<TrackingDetailQuantityCompleted> { new TrackingDetailQuantityCompleted { TrackingItemRef = new ObjectReference("UID", itemUid.ToString()), Quantity = 25 } },
				Expenses = new List<TrackingItemDetailExpenseData> { new TrackingItemDetailExpenseData { CurrencyRef = new ObjectReference("Name", "CAD"), Costs = new WebServices.Costs { CostValues = new List<WebServices.CostData> { new WebServices.CostData { Category = "Labor", Value = 300 } } } } }
			};
			var metadata = Metadata("H5").ToList();
			new DataTransferService().InsertObjects("SAPACT", new DataContractObject[] { actuals }, new List<DataContractObject>(), ref metadata, new NameValuePair[0]);

			Guid entryUid = WithJob("SAPACT", job =>
			{
				var item = (ProgressItem)ProgressItemFactory.GetFactory().GetBusinessObject(job, itemUid);
				ProgressItemDetail entry = Assert.Single(ProgressItemDetailFactory.GetFactory().GetProgressItemDetails(job, item));
				Assert.Equal(25.0, entry.QuantityCompletePeriod.StoredValue);
				var expense = (ProgressItemDetailExpense)Assert.Single(ProgressItemDetailExpenseFactory.GetFactory().GetProgressItemDetailExpenses(job, entry));
				Assert.Equal(300.0, expense.GetTotalCost(CostCategoryManager.GetCostCategoryIndex("Labor")));
				return entry.UID;
			});

			new DataTransferService().DeleteObjects("SAPACT", new DataContractObject[] { new TrackingItemDetailData { SelfRef = new ObjectReference("UID", entryUid.ToString()) } }, ref metadata, null);
			Assert.Equal(0, WithJob("SAPACT", job => ProgressItemDetailFactory.GetFactory().GetBusinessObjectsCount(job) + ProgressItemDetailExpenseFactory.GetFactory().GetBusinessObjectsCount(job)));
		}

		/// <summary>
		/// The WBS interface sends the job's cost items to PI; once SAP logs the send a success, the job keeps
		/// (as its SAPIntegration settings) that each item was sent and that no WBS item has moved since.
		/// </summary>
		[Fact]
		public void WbsSendRecordsTheSentCostItemsInTheJobOnceSapLogsSuccess()
		{
			CreateJob("SAPWBS");
			using (var sap = new SapLogServiceStandIn(18431, 18432))
			using (var pi = new SapPiStandIn("http://127.0.0.1:18436/pi/"))
			{
				var send = Task.Run(() => Run("Wbs", "SAPWBS", "H6"));
				Assert.True(pi.ReceiveOne(30000), "PI received nothing");
				Assert.True(sap.WaitForStatus("H6", "SENT", 30000));
				sap._torritec_messageLogging(new SAPWebServices.Log.Write._torritec_messageLoggingRequest(new SAPWebServices.Log.Write._torritec_messageLogging
				{
					TLogmsg = new[] { new SAPWebServices.Log.Write._torritec_logMessage { Loghandle = "H6", Project = "SAPWBS", Interface = "WBS", Status = "SUCCESS" } }
				}));
				Assert.True(send.Wait(90000));
				send.GetAwaiter().GetResult();
			}

			WithJob("SAPWBS", job =>
			{
				var sent = CostItemFactory.GetFactory().GetBusinessObjects(job).Cast<CostItem>().Select(item => "IntegratedCostItem_" + item.UID + "=True");
				Assert.Equal(sent.Concat(new[] { "WBSItemsMoved=False" }).OrderBy(s => s), JobSettingFactory.GetFactory().GetBusinessObjects(job).Cast<JobSetting>()
					.Where(s => s.Category == "SAPIntegration").Select(s => s.Name + "=" + s.Setting).OrderBy(s => s));
				Assert.True(job.IsTrackingMethodReadOnly);
				return job;
			});
		}

		[Fact]
		public void ImportedContactsAreInsertedOnceThenUpdatedByTheirKey()
		{
			CreateJob("SAPCONTACTS");
			using (var sap = new SapLogServiceStandIn(18431, 18432))
			{
				Run("Contacts", "SAPCONTACTS", "H2");
				Run("Contacts", "SAPCONTACTS", "H3");

				Assert.Equal(new[] { "SUCCESS" }, sap.Records.Where(r => r.Loghandle == "H3").Select(r => r.Status));
				var contacts = WithJob("SAPCONTACTS", job => ContactFactory.GetFactory().GetBusinessObjects(job).Cast<BusinessObject>().Select(c => c.GetColumnValue("ReferenceNumber")).ToList());
				Assert.Equal(new object[] { "V100" }, contacts);
			}
		}
		}
}
