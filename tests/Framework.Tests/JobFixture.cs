using System;
using System.Data;
using System.IO;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
	/// <summary>
	/// Starts the framework as the program's start does (every factory's Initialize) in a temporary
	/// jobs folder, and writes job files there.
	/// </summary>
	internal static class JobFixture
	{
		public static readonly Guid EachUID = Guid.NewGuid();
		public static readonly Guid MetreUID = Guid.NewGuid();
		public static readonly Guid CurrencyUID = Guid.NewGuid();

		private static bool mInitialized;

		public static void Initialize()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;

			// One jobs folder, emptied by each run.
			string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.Framework.Tests");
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
			WbsFactory.Initialize();
			WbsDetailFactory.Initialize();
			WbsDetailAssignmentFactory.Initialize();
			PriceCategoryFactory.Initialize();
			PriceCategoryAssignmentFactory.Initialize();
			QuantityRollUpFactory.Initialize();
			LaborBurdenClassFactory.Initialize();
			TalvoNix.CostItemServices.CostItemFactory.Initialize();
			TalvoNix.CostItemServices.EmploymentFactory.Initialize();
			TalvoNix.MainInterface.MissingPartsFactory.InitializeAll();

			// The account roll-up handler comes from the cost-item part, which is not in the build:
			// the test sums the primary contributions of the child accounts.
			AccountFactory.GetFactory().CalculateAccountQuantity += SumChildQuantities;

			// The installation's account-code setting.
			Utility.SaveApplicationSetting(new ApplicationSetting { Category = "Account Codes", Name = "AccountHierarchySeparator", Setting = "." });
		}

		private static Quantity SumChildQuantities(Account account, UnitOfMeasure unit, string columnName, out bool hasMismatchedUnits)
		{
			hasMismatchedUnits = false;
			double sum = account.Children.Cast<Account>().Where(c => c.IsQuantityContributorPrimary).Sum(c => c.Quantity.StoredValue);
			return new Quantity(account, sum, ViewDependentValueType.StoredValue);
		}

		/// <summary>
		/// Writes a job file holding the reference data a job has (units, a default currency) and the
		/// given version, plus any extra rows; returns the loaded job.
		/// </summary>
		public static Job CreateJobFile(string code, string version = null, Action<DataSet> addRows = null)
		{
			Initialize();
			DataSet data = new DataSet(code);

			DataTable jobs = data.Tables.Add("Jobs");
			jobs.Columns.Add("UID", typeof(Guid));
			jobs.Columns.Add("Code", typeof(string));
			jobs.Columns.Add("VersionNumber", typeof(string));
			jobs.Rows.Add(Guid.NewGuid(), code, version ?? BidBuildVersion.CurrentVersion);

			DataTable units = data.Tables.Add("UnitsOfMeasure");
			units.Columns.Add("UID", typeof(Guid));
			units.Columns.Add("Name", typeof(string));
			units.Columns.Add("DefaultAlternateUID", typeof(Guid));
			units.Columns.Add("IsUnitType", typeof(bool));
			units.Columns.Add("MeasurementTypeUID", typeof(Guid));
			units.Columns.Add("Factor", typeof(double));
			units.Rows.Add(EachUID, "Each", EachUID, true, Guid.Empty, 1.0);
			units.Rows.Add(MetreUID, "m", MetreUID, false, Guid.NewGuid(), 1.0);

			DataTable currencies = data.Tables.Add("Currencies");
			currencies.Columns.Add("UID", typeof(Guid));
			currencies.Columns.Add("Name", typeof(string));
			currencies.Columns.Add("IsJobDefault", typeof(bool));
			currencies.Rows.Add(CurrencyUID, "CAD", true);

			addRows?.Invoke(data);
			DataAccessManager.SaveDataSet(data);
			return Job.LoadJob(code);
		}
	}
}
