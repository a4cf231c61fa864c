using System;
using System.Data;
using System.IO;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.MainInterface;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
	/// <summary>
	/// Starts the program's factories (Startup) in a temporary jobs folder whose system database holds
	/// a small set of cost categories: Total over Labor (Labor Base), Materials and the other categories
	/// the job properties dialog names, a percent
	/// determinant (amount and flag), and the labour and material resource types mapped to them.
	/// </summary>
	internal static class ResourceFixture
	{
		public const int kTotal = 0;
		public const int kLabor = 1;
		public const int kLaborBase = 2;
		public const int kMaterials = 3;

		private static bool mInitialized;
		private static int mJobCount;

		public static void Initialize()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;
			string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.Resources.Tests");
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			Directory.CreateDirectory(folder);
			AppConfiguration.Instance.LocalDatabasesPath = folder;
			UIHelper.IsUserInteractionAllowed = false;
			DataAccessManager.SaveDataSet(CreateBidMaster());
			Startup.InitializeFactories();
		}

		/// <summary>The system database: cost categories, determinants, resource types and their maps.</summary>
		public static DataSet CreateBidMaster()
		{
			DataSet data = new DataSet(BidMaster.StaticCode);
			DataTable categories = data.Tables.Add(StoredJobStateManager.kCostCategoriesTable);
			categories.Columns.Add("UID", typeof(int));
			categories.Columns.Add("Index", typeof(int));
			categories.Columns.Add("Name", typeof(string));
			categories.Columns.Add("Caption", typeof(string));
			categories.Columns.Add("ParentUID", typeof(int));
			categories.Columns.Add("OtherUID", typeof(int));
			categories.Rows.Add(100, kTotal, "Total", "Total", DBNull.Value, DBNull.Value);
			categories.Rows.Add(101, kLabor, "Labor", "Labour", 100, DBNull.Value);
			categories.Rows.Add(102, kLaborBase, "Labor Base", "Labour Base", 101, DBNull.Value);
			categories.Rows.Add(103, kMaterials, "Materials", "Materials", 100, DBNull.Value);
			// The other categories the job properties dialog names.
			string[] others = { "Owned Equipment", "Rented Equipment", "Supplies", "Subcontract", "Fees", "Allowance", "Custom Category1", "Undefined Total" };
			for (int i = 0; i < others.Length; i++)
			{
				categories.Rows.Add(104 + i, kMaterials + 1 + i, others[i], others[i], 100, DBNull.Value);
			}
			// The end of the labour categories, which job progress (started with the factories) names.
			categories.Rows.Add(104 + others.Length, kMaterials + 1 + others.Length, "Undefined Labor", "Undefined Labour", 101, DBNull.Value);

			DataTable determinants = data.Tables.Add(StoredJobStateManager.kDeterminantsTable);
			determinants.Columns.Add("UID", typeof(int));
			determinants.Columns.Add("Index", typeof(int));
			determinants.Columns.Add("Name", typeof(string));
			determinants.Columns.Add("DataType", typeof(string));
			determinants.Columns.Add("CategoryUID", typeof(int));
			determinants.Rows.Add(200, 0, "Labor Base Percent", "Double", 102);
			determinants.Rows.Add(201, 0, "Labor Base Is Percent", "Bool", 102);

			DataTable types = data.Tables.Add("ResourceTypes");
			types.Columns.Add("Type", typeof(int));
			types.Columns.Add("Name", typeof(string));
			types.Rows.Add(1, "Labor");
			types.Rows.Add(3, "InstalledMaterial");

			DataTable categoryMap = data.Tables.Add("ResourceCategoryMap");
			categoryMap.Columns.Add("ResourceType", typeof(int));
			categoryMap.Columns.Add("CategoryUID", typeof(int));
			categoryMap.Columns.Add("SortOrder", typeof(int));
			categoryMap.Rows.Add(1, 100, 0);
			categoryMap.Rows.Add(1, 101, 1);
			categoryMap.Rows.Add(1, 102, 2);
			categoryMap.Rows.Add(3, 100, 0);
			categoryMap.Rows.Add(3, 103, 1);

			DataTable determinantMap = data.Tables.Add("ResourceDeterminantMap");
			determinantMap.Columns.Add("ResourceType", typeof(int));
			determinantMap.Columns.Add("DeterminantUID", typeof(int));
			determinantMap.Columns.Add("SortOrder", typeof(int));
			determinantMap.Rows.Add(1, 200, 0);
			determinantMap.Rows.Add(1, 201, 1);
			return data;
		}

		/// <summary>A new job made from the library job (created at first use), as the program makes one.</summary>
		public static Job CreateJob()
		{
			Initialize();
			return Startup.OpenOrCreateJob("RES" + (++mJobCount));
		}
	}
}
