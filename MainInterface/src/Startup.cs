using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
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

namespace TalvoNix.MainInterface
{
	/// <summary>
	/// What the program's start sets going: the factories of the parts in the build, and the jobs
	/// (the library job "HDLibrary" and the user's jobs) in the jobs folder of the configuration.
	/// </summary>
	public static partial class Startup
	{
		public const string kLibraryJobCode = "HDLibrary";

		private static BusinessObjectFactory[] mFactories;

		/// <summary>The factories of the parts in the build, in the order they were initialised.</summary>
		public static BusinessObjectFactory[] Factories
		{
			get { return mFactories; }
		}

		/// <summary>
		/// Calls every factory's Initialize(), registers the tables of the parts not in the build,
		/// and tells the factories that all of them are there.
		/// </summary>
		public static void InitializeFactories()
		{
			if (mFactories != null)
			{
				return;
			}
			JobFactory.Initialize();
			SecondaryUnitFactory.Initialize();
			UnitOfMeasureFactory.Initialize();
			MeasurementTypeFactory.Initialize();
			CurrencyFactory.Initialize();
			AccountFactory.Initialize();
			WbsFactory.Initialize();
			WbsDetailFactory.Initialize();
			WbsDetailAssignmentFactory.Initialize();
			PriceCategoryFactory.Initialize();
			PriceCategoryAssignmentFactory.Initialize();
			QuantityRollUpFactory.Initialize();
			LaborBurdenClassFactory.Initialize();
			ForecastMethodFactory.Initialize();
			JobSettingFactory.Initialize();
			ScheduleLoginFactory.Initialize();
			UserFactory.Initialize();
			InitializeResourceFactories();
			InitializeTimesheetFactories();
			// The cost categories of the system database come before the factories whose objects hold costs per category.
			CreateSystemCostCategories();
			BidMaster.Instance.Load();
			InitializeJobProgressFactories();
			InitializeCashFlowFactories();
			MissingPartsFactory.InitializeAll();
			AccountFactory.GetFactory().CalculateAccountQuantity += CalculateAccountQuantity;

			mFactories = new BusinessObjectFactory[]
			{
				JobFactory.GetFactory(), UnitOfMeasureFactory.GetFactory(), CurrencyFactory.GetFactory(),
				AccountFactory.GetFactory(), WbsFactory.GetFactory(), WbsDetailFactory.GetFactory(),
				WbsDetailAssignmentFactory.GetFactory(), PriceCategoryFactory.GetFactory(),
				PriceCategoryAssignmentFactory.GetFactory(), QuantityRollUpFactory.GetFactory(),
				LaborBurdenClassFactory.GetFactory(), CostDriverFactory.GetFactory(), CostCurveFactory.GetFactory(),
				CostSourceFactory.GetFactory(), FuelCostFactory.GetFactory(), CompetitorFactory.GetFactory(), GroupFactory.GetFactory(),
				WorkersCompOverrideFactory.GetFactory(), WorkersCompValueFactory.GetFactory(), ResourceFactory.GetFactory(),
				ResourceCostFactory.GetFactory(), ResourceAssemblyFactory.GetFactory(), ResourceAssemblyMemberFactory.GetFactory(),
				ContactFactory.GetFactory(), CostItemFactory.GetFactory(), PayItemFactory.GetFactory(), ProgressItemFactory.GetFactory(),
				ProgressItemPlugForecastFactory.GetFactory(), PaymentStatusFactory.GetFactory(), PaymentApprovalFactory.GetFactory(),
			};
			BusinessObjectManager.Instance.Initialize();
		}

		/// <summary>
		/// The factories of job progress (018) and of the cost items, pay items, commitments and
		/// budgets it tracks.
		/// </summary>
		private static void InitializeJobProgressFactories()
		{
			CostItemFactory.Initialize();
			EmploymentFactory.Initialize();
			CostItemAddOnFactory.Initialize();
			TaxAddOnFactory.Initialize();
			AllocationAssignmentFactory.Initialize();
			RevenueTimingFactory.Initialize();
			PayItemFactory.Initialize();
			PBSItemFactory.Initialize();
			PaymentMethodFactory.Initialize();
			ProposalSettingFactory.Initialize();
			AccountBudgetItemFactory.Initialize();
			CommitmentFactory.Initialize();
			CommitmentDetailFactory.Initialize();
			TimesheetItemCurrencyFactory.Initialize();
			ProgressItemFactory.Initialize();
			ProgressItemPlugForecastFactory.Initialize();
			ProgressItemDetailFactory.Initialize();
			ProgressItemDetailExpenseFactory.Initialize();
			ForecastHistoryItemFactory.Initialize();
			PaymentStatusFactory.Initialize();
			PaymentStatusDetailFactory.Initialize();
			PaymentApprovalFactory.Initialize();
			PaymentApprovalDetailFactory.Initialize();
		}

		/// <summary>
		/// Gives a system database without cost categories (a new install) the categories the parts
		/// name, each category's undefined one as its Other, no determinants, and the resource types.
		/// </summary>
		private static void CreateSystemCostCategories()
		{
			DataSet system = DataAccessManager.LoadDataSet(BidMaster.StaticCode) ?? new DataSet(BidMaster.StaticCode);
			if (system.Tables.Contains(StoredJobStateManager.kCostCategoriesTable))
			{
				return;
			}
			DataTable categories = system.Tables.Add(StoredJobStateManager.kCostCategoriesTable);
			categories.Columns.Add("UID", typeof(int));
			categories.Columns.Add("Index", typeof(int));
			categories.Columns.Add("Name", typeof(string));
			categories.Columns.Add("Caption", typeof(string));
			categories.Columns.Add("ParentUID", typeof(int));
			categories.Columns.Add("OtherUID", typeof(int));
			// Name, parent, other; the index is the place in the list, the UID 100 more.
			string[,] names =
			{
				{ "Total", null, "Undefined Total" }, { "Labor", "Total", "Undefined Labor" }, { "Labor Base", "Labor", null },
				{ "FICA", "Labor", null }, { "FUTA", "Labor", null }, { "SUTA", "Labor", null }, { "Workers Compensation", "Labor", null },
				{ "Undefined Insurance1", "Labor", null }, { "Health & Welfare", "Labor", null }, { "Pension", "Labor", null },
				{ "Savings", "Labor", null }, { "Premium", "Labor", null }, { "Apprenticeship", "Labor", null }, { "Subsistence", "Labor", null },
				{ "Undefined Fringe1", "Labor", null }, { "Undefined Fringe2", "Labor", null }, { "Holiday", "Labor", null },
				{ "Undefined Labor", "Labor", null }, { "Materials", "Total", "Undefined Materials" }, { "Installed Equipment", "Materials", null },
				{ "Undefined Materials", "Materials", null }, { "Owned Equipment", "Total", null },
				{ "Rented Equipment", "Total", "RE Undefined Rent1" }, { "RE Rental", "Rented Equipment", null },
				{ "RE Undefined Rent1", "Rented Equipment", null }, { "Undefined Rented Equipment", "Rented Equipment", null }, { "Supplies", "Total", null },
				{ "Subcontract", "Total", "Undefined Subcontract" }, { "Undefined Subcontract", "Subcontract", null }, { "Fees", "Total", null },
				{ "Allowance", "Total", null }, { "Custom Category1", "Total", null }, { "Sales Taxes", "Total", null }, { "Undefined Total", "Total", null },
			};
			List<string> order = Enumerable.Range(0, names.GetLength(0)).Select(i => names[i, 0]).ToList();
			Func<string, object> uid = name => (name == null ? (object)DBNull.Value : 100 + order.IndexOf(name));
			for (int i = 0; i < order.Count; i++)
			{
				categories.Rows.Add(100 + i, i, names[i, 0], names[i, 0], uid(names[i, 1]), uid(names[i, 2]));
			}
			DataTable determinants = system.Tables.Add(StoredJobStateManager.kDeterminantsTable);
			determinants.Columns.Add("UID", typeof(int));
			determinants.Columns.Add("Index", typeof(int));
			determinants.Columns.Add("Name", typeof(string));
			determinants.Columns.Add("DataType", typeof(string));
			determinants.Columns.Add("CategoryUID", typeof(int));

			// The resource types of 006's resource classes ("<Name>Resource", by their ResourceTypeID),
			// each costed in the total and its own categories.
			DataTable types = system.Tables.Add("ResourceTypes");
			types.Columns.Add("Type", typeof(int));
			types.Columns.Add("Name", typeof(string));
			DataTable categoryMap = system.Tables.Add("ResourceCategoryMap");
			categoryMap.Columns.Add("ResourceType", typeof(int));
			categoryMap.Columns.Add("CategoryUID", typeof(int));
			categoryMap.Columns.Add("SortOrder", typeof(int));
			DataTable determinantMap = system.Tables.Add("ResourceDeterminantMap");
			determinantMap.Columns.Add("ResourceType", typeof(int));
			determinantMap.Columns.Add("DeterminantUID", typeof(int));
			determinantMap.Columns.Add("SortOrder", typeof(int));
			var resourceTypes = new[]
			{
				new { Type = LaborResource.ResourceTypeID, Name = "Labor", Categories = order.GetRange(order.IndexOf("Labor"), order.IndexOf("Undefined Labor") - order.IndexOf("Labor") + 1).ToArray() },
				new { Type = EquipmentResource.ResourceTypeID, Name = "Equipment", Categories = new[] { "Owned Equipment" } },
				new { Type = InstalledMaterialResource.ResourceTypeID, Name = "InstalledMaterial", Categories = new[] { "Materials", "Undefined Materials" } },
				new { Type = SupplyResource.ResourceTypeID, Name = "Supply", Categories = new[] { "Supplies" } },
				new { Type = UniqueResource.ResourceTypeID, Name = "Unique", Categories = new[] { "Subcontract", "Undefined Subcontract" } },
				new { Type = InstalledEquipmentResource.ResourceTypeID, Name = "InstalledEquipment", Categories = new[] { "Materials", "Installed Equipment" } },
				new { Type = RentedEquipmentResource.ResourceTypeID, Name = "RentedEquipment", Categories = new[] { "Rented Equipment", "RE Rental", "RE Undefined Rent1", "Undefined Rented Equipment" } },
			};
			foreach (var type in resourceTypes)
			{
				types.Rows.Add(type.Type, type.Name);
				categoryMap.Rows.Add(type.Type, uid("Total"), 0);
				for (int i = 0; i < type.Categories.Length; i++)
				{
					categoryMap.Rows.Add(type.Type, uid(type.Categories[i]), i + 1);
				}
			}
			DataAccessManager.SaveDataSet(system);
		}

		/// <summary>The factories of the timesheets that the timesheet record report (005) prints.</summary>
		private static void InitializeTimesheetFactories()
		{
			TimesheetFactory.Initialize();
			TimesheetStatusFactory.Initialize();
			CostItemProgressFactory.Initialize();
			TimesheetDetailFactory.Initialize();
			EmployeeTimeFactory.Initialize();
			TimesheetExpenseFactory.Initialize();
			TimesheetExpenseDetailFactory.Initialize();
		}

		/// <summary>The factories of the resource part (006) and the framework's factories its objects refer to.</summary>
		private static void InitializeResourceFactories()
		{
			UserTagFactory.Initialize();
			QuoteGroupTagFactory.Initialize();
			CostSourceFactory.Initialize();
			UserAccountFactory.Initialize();
			PublishedJobFactory.Initialize();
			PublishedCostItemFactory.Initialize();
			PublishedCurrencyFactory.Initialize();
			FactoryFactory.Initialize();
			FieldFactory.Initialize();
			ResourceFileFactory.Initialize();
			GeographicAreaFactory.Initialize();
			WageZoneFactory.Initialize();
			OrganizationalCategoryFactory.Initialize();
			WeatherTagFactory.Initialize();
			CostDriverFactory.Initialize();
			CostCurveFactory.Initialize();
			CostCurvePointFactory.Initialize();
			FuelCostFactory.Initialize();
			EmployeeRoleFactory.Initialize();
			DefaultQuotedPriceTypeFactory.Initialize();
			WorkersCompOverrideFactory.Initialize();
			WorkersCompValueFactory.Initialize();
			ResourceFactory.Initialize();
			ResourceCostFactory.Initialize();
			ResourceAssemblyFactory.Initialize();
			ResourceAssemblyMemberFactory.Initialize();
			ContactFactory.Initialize();
			DefaultSellerSettingFactory.Initialize();
			CompetitorFactory.Initialize();
			ActualResourceFactory.Initialize();
			GroupFactory.Initialize();
			GroupMemberFactory.Initialize();
			PublishedJobActualResourceAssignmentFactory.Initialize();
			ResourceFilterFactory.Initialize();
			TimesheetAddOnFactory.Initialize();
		}

		/// <summary>
		/// Stands in for the cost-item part's handler, which the cost-item part written here lacks: an
		/// account's calculated quantity is what its child accounts contribute (their primary quantity
		/// to the primary; their secondary quantity, and the primary of those contributing it, to the
		/// secondary).
		/// </summary>
		private static Quantity CalculateAccountQuantity(Account account, UnitOfMeasure accountUnit, string columnName, out bool hasMismatchedUnits)
		{
			hasMismatchedUnits = false;
			IEnumerable<Account> children = account.Children.Cast<Account>();
			double sum = (columnName == "Quantity"
				? children.Where(c => c.IsQuantityContributorPrimary).Sum(c => c.Quantity.StoredValue)
				: children.Where(c => c.IsQuantityContributorSecondary).Sum(c => c.SecondaryQuantity.StoredValue)
					+ children.Where(c => c.IsQuantityContributorPrimaryToSecondary).Sum(c => c.Quantity.StoredValue));
			return new Quantity(account, sum, ViewDependentValueType.StoredValue);
		}

		/// <summary>The library job, made with the reference data a job needs when the install has none.</summary>
		public static Job OpenLibraryJob()
		{
			if (DataAccessManager.LoadDataSet(kLibraryJobCode) == null)
			{
				DataSet library = CreateJobData(kLibraryJobCode);

				DataTable units = library.Tables.Add(UnitOfMeasureFactory.GetFactory().TableName);
				units.Columns.Add("UID", typeof(Guid));
				units.Columns.Add("Name", typeof(string));
				units.Columns.Add("DefaultAlternateUID", typeof(Guid));
				units.Columns.Add("IsUnitType", typeof(bool));
				units.Columns.Add("MeasurementTypeUID", typeof(Guid));
				units.Columns.Add("Factor", typeof(double));
				Guid lengthUID = Guid.NewGuid();
				foreach (var unit in new[] { new { Name = "Each", Type = Guid.Empty, IsUnit = true }, new { Name = "m", Type = lengthUID, IsUnit = false },
					new { Name = "m2", Type = Guid.NewGuid(), IsUnit = false }, new { Name = "m3", Type = Guid.NewGuid(), IsUnit = false },
					new { Name = "Hour", Type = Guid.NewGuid(), IsUnit = false } })
				{
					Guid uid = Guid.NewGuid();
					units.Rows.Add(uid, unit.Name, uid, unit.IsUnit, unit.Type, 1.0);
				}

				DataTable currencies = library.Tables.Add(CurrencyFactory.GetFactory().TableName);
				currencies.Columns.Add("UID", typeof(Guid));
				currencies.Columns.Add("Name", typeof(string));
				currencies.Columns.Add("IsJobDefault", typeof(bool));
				currencies.Rows.Add(Guid.NewGuid(), GetLocalCurrencyName(), true);
				DataAccessManager.SaveDataSet(library);
				Job created = Job.LoadJob(kLibraryJobCode);
				CreateResourceReferenceData(created);
				created.Save();
				return created;
			}
			return Job.LoadJob(kLibraryJobCode);
		}

		/// <summary>
		/// The predefined objects resources refer to: the cost drivers, the cost curves and the plug
		/// cost source.
		/// </summary>
		private static void CreateResourceReferenceData(Job library)
		{
			foreach (string driver in new[] { CostDriver.Duration, CostDriver.Quantity, CostDriver.Fixed, CostDriver.Periods })
			{
				CostDriverFactory.GetFactory().CreateCostDriver(library, driver);
			}
			foreach (string curve in new[] { CostCurve.Linear, CostCurve.FrontLoaded, CostCurve.BackLoaded, CostCurve.BellShaped,
				CostCurve.EmployedCostItem, CostCurve.CostItemPeriods, CostCurve.ResourcePeriods })
			{
				CostCurveFactory.GetFactory().CreateCostCurve(library, curve);
			}
			CostSourceFactory.GetFactory().GetPlugCostSource(library);
		}

		private static string GetLocalCurrencyName()
		{
			try
			{
				return new RegionInfo(CultureInfo.CurrentCulture.Name).ISOCurrencySymbol;
			}
			catch (ArgumentException)
			{
				return "USD";
			}
		}

		/// <summary>
		/// The job of that code: read from its file, or made from the library job (its units,
		/// currencies and the data of the factories whose data is copied to new jobs).
		/// </summary>
		public static Job OpenOrCreateJob(string code)
		{
			Job job = Job.LoadJob(code);
			if (job != null)
			{
				return job;
			}
			OpenLibraryJob();
			DataSet libraryData = DataAccessManager.LoadDataSet(kLibraryJobCode);
			DataSet data = CreateJobData(code);
			HashSet<string> copiedTables = new HashSet<string>(mFactories
				.Where(f => f.IsDataCopiedToNewJobs || f is UnitOfMeasureFactory || f is CurrencyFactory || f is IStaticFactory || f is CostSourceFactory || f is CostCurveFactory)
				.Select(f => f.TableName));
			foreach (DataTable table in libraryData.Tables)
			{
				if (copiedTables.Contains(table.TableName))
				{
					data.Tables.Add(table.Copy());
				}
			}
			DataAccessManager.SaveDataSet(data);
			return Job.LoadJob(code);
		}

		private static DataSet CreateJobData(string code)
		{
			DataSet data = new DataSet(code);
			DataTable jobs = data.Tables.Add(JobFactory.GetFactory().TableName);
			jobs.Columns.Add("UID", typeof(Guid));
			jobs.Columns.Add("Code", typeof(string));
			jobs.Columns.Add("VersionNumber", typeof(string));
			jobs.Rows.Add(Guid.NewGuid(), code, BidBuildVersion.CurrentVersion);
			return data;
		}
	}
}
