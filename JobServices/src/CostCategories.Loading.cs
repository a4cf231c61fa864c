using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TalvoNix.DataAccess;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The state a job is loaded with besides its own rows: the system database's cost categories,
	/// determinants and resource maps, by table name.
	/// </summary>
	public partial class CompleteJobState
	{
		public void SetAdditionalData(string key, object value)
		{
			mAdditionalData[key] = value;
		}
	}

	/// <summary>
	/// What the stored state of a job carries from the system database: the commands that read its
	/// cost-category tables, by table name ({tablePrefix} stands for the database's table prefix).
	/// </summary>
	public static class StoredJobStateManager
	{
		public const string kCostCategoriesTable = "CostCategories";
		public const string kDeterminantsTable = "Determinants";

		private static readonly OrderedDictionary mCostCategoryLoadCommands = CreateCostCategoryLoadCommands();

		private static OrderedDictionary CreateCostCategoryLoadCommands()
		{
			OrderedDictionary commands = new OrderedDictionary();
			foreach (string table in new[] { kCostCategoriesTable, kDeterminantsTable, "ResourceTypes", "ResourceCategoryMap", "ResourceDeterminantMap" })
			{
				commands.Add(table, "SELECT * FROM {tablePrefix}" + table);
			}
			return commands;
		}

		public static IDictionary CostCategoryLoadCommands
		{
			get { return mCostCategoryLoadCommands; }
		}

		/// <summary>
		/// The state the system database gives the jobs: its cost-category tables; tables it lacks are
		/// left out.
		/// </summary>
		public static CompleteJobState CreateJobState(DataSet bidMaster)
		{
			CompleteJobState state = new CompleteJobState();
			if (bidMaster != null)
			{
				foreach (string table in mCostCategoryLoadCommands.Keys)
				{
					if (bidMaster.Tables.Contains(table))
					{
						state.SetAdditionalData(table, bidMaster.Tables[table].Copy());
					}
				}
			}
			return state;
		}
	}

	/// <summary>
	/// An upgrade of the system database's data that no factory owns (e.g. a new determinant layout):
	/// the connection it runs on, and how the determinants moved.
	/// </summary>
	public static class NonFactoryUpgrade
	{
		/// <summary>The connection of the upgrade that is running; null when none is.</summary>
		public static SqlConnection CurrentConnection { get; internal set; }

		public static SqlTransaction CurrentTransaction { get; internal set; }

		/// <summary>
		/// For each determinant index of each kind before the last reload of the cost categories, its
		/// index after it (by UID); -1 for a determinant that is gone.
		/// </summary>
		public static void GetDeterminantMaps(out int[] doubleMap, out int[] boolMap, out int[] guidMap)
		{
			CostCategoryManager.GetDeterminantMaps(out doubleMap, out boolMap, out guidMap);
		}
	}

	public static partial class CostCategoryManager
	{
		private static List<Determinant>[] mPreviousDeterminants = new List<Determinant>[] { new List<Determinant>(), new List<Determinant>(), new List<Determinant>() };

		/// <summary>
		/// Reads the cost categories (UID, Index, Name, Caption, ParentUID, OtherUID) and determinants
		/// (UID, Index, Name, DataType, CategoryUID) from the state's tables. When they replace
		/// categories loaded before (the job cost categories changed), the listeners are told
		/// (CostCategoriesLoaded); the first load comes with the system database's job state, which its
		/// JobLoaded handlers read. A state without them leaves the categories as they were.
		/// </summary>
		public static void Load(CompleteJobState state)
		{
			DataTable categories = state.GetAdditionalData(StoredJobStateManager.kCostCategoriesTable) as DataTable;
			DataTable determinants = state.GetAdditionalData(StoredJobStateManager.kDeterminantsTable) as DataTable;
			if (categories == null || determinants == null)
			{
				return;
			}

			bool isReload = (mCostCategories.Count > 0);
			mPreviousDeterminants = new List<Determinant>[] { mAmountDeterminants.ToList(), mBoolDeterminants.ToList(), mGuidDeterminants.ToList() };
			mCostCategories.Clear();
			mTopLevelCategoryIndices.Clear();
			mAmountDeterminants.Clear();
			mBoolDeterminants.Clear();
			mGuidDeterminants.Clear();

			List<DataRow> rows = categories.Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt32(r["Index"])).ToList();
			foreach (DataRow row in rows)
			{
				mCostCategories.Add(new CostCategory(Convert.ToInt32(row["Index"]), (string)row["Name"], row["Caption"] as string ?? (string)row["Name"]) { UID = Convert.ToInt32(row["UID"]) });
			}
			foreach (DataRow row in rows)
			{
				CostCategory category = GetCostCategoryByUID(Convert.ToInt32(row["UID"]));
				category.Parent = (row["ParentUID"] is DBNull ? null : GetCostCategoryByUID(Convert.ToInt32(row["ParentUID"])));
				category.Other = (row["OtherUID"] is DBNull ? null : GetCostCategoryByUID(Convert.ToInt32(row["OtherUID"])));
				if (category.Parent != null)
				{
					category.Parent.Children.Add(category);
				}
			}
			// The top-level categories are those right under the root (Total), which is not one of them.
			mTopLevelCategoryIndices.AddRange(mCostCategories.Where(c => c.Parent != null && c.Parent.Parent == null).Select(c => c.Index));

			foreach (DataRow row in determinants.Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt32(r["Index"])))
			{
				Determinant.DataType type = (Determinant.DataType)Enum.Parse(typeof(Determinant.DataType), (string)row["DataType"]);
				Determinant determinant = new Determinant(Convert.ToInt32(row["UID"]), Convert.ToInt32(row["Index"]), (string)row["Name"], type);
				determinant.Parent = (row["CategoryUID"] is DBNull ? null : GetCostCategoryByUID(Convert.ToInt32(row["CategoryUID"])));
				(type == Determinant.DataType.Double ? mAmountDeterminants : type == Determinant.DataType.Bool ? mBoolDeterminants : mGuidDeterminants).Add(determinant);
			}

			if (isReload)
			{
				CostCategoriesLoaded?.Invoke(null, EventArgs.Empty);
			}
		}

		internal static void GetDeterminantMaps(out int[] doubleMap, out int[] boolMap, out int[] guidMap)
		{
			doubleMap = GetDeterminantMap(mPreviousDeterminants[0], mAmountDeterminants);
			boolMap = GetDeterminantMap(mPreviousDeterminants[1], mBoolDeterminants);
			guidMap = GetDeterminantMap(mPreviousDeterminants[2], mGuidDeterminants);
		}

		private static int[] GetDeterminantMap(List<Determinant> before, List<Determinant> after)
		{
			int[] map = new int[before.Count == 0 ? 0 : before.Max(d => d.Index) + 1];
			for (int i = 0; i < map.Length; i++)
			{
				map[i] = -1;
			}
			foreach (Determinant old in before)
			{
				Determinant now = after.FirstOrDefault(d => d.UID == old.UID);
				map[old.Index] = (now == null ? -1 : now.Index);
			}
			return map;
		}
	}
}

namespace TalvoNix.JobServices
{
	/// <summary>Cost categories sort by index; a category compares to an index (int) too.</summary>
	public partial class CostCategory : IComparable
	{
		public int CompareTo(object obj)
		{
			if (obj is CostCategory)
			{
				return Index.CompareTo(((CostCategory)obj).Index);
			}
			if (obj is int)
			{
				return Index.CompareTo((int)obj);
			}
			return 1;
		}
	}
}
