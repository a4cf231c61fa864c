using System;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// The kinds of cost item a job makes itself; MasterCostItem is the number of CostItem.PredefinedItemIds.MasterCostItem.
	/// </summary>
	public enum PredefinedItemType
	{
		None = CostItem.PredefinedItemIds.None,
		MasterCostItem = CostItem.PredefinedItemIds.MasterCostItem,
	}

	/// <summary>
	/// Job tracking records progress and costs against cost items (ITrackable).
	/// </summary>
	public partial class CostItem : ITrackable
	{
		/// <summary>
		/// The PredefinedID of the cost items a job makes itself. BusinessTax, Bond and FinanceCost are
		/// the numbers of PBSItemPredefinedID: the price breakdown line and the cost item carrying it share them.
		/// </summary>
		public enum PredefinedItemIds
		{
			None = 0,
			MasterCostItem = 1,
			WBSTopLevel = 2,
			CBS = 3,
			Allowances = 6,
			BusinessTax = 101,
			Bond = 102,
			FinanceCost = 103,
		}
	}

	public partial class CostItemFactory
	{
		/// <summary>The job's cost item of the predefined id; null when the job has none.</summary>
		public CostItem GetCostItemFromPredefinedId(Job job, CostItem.PredefinedItemIds predefinedId)
		{
			foreach (CostItem costItem in GetBusinessObjects(job, "PredefinedID", (int)predefinedId))
			{
				return costItem;
			}
			return null;
		}

		/// <summary>The PredefinedID a stored row holds (0 for none).</summary>
		private int GetStoredPredefinedId(object[] columnValues)
		{
			object value = columnValues[(int)mColumnValueIndices["PredefinedID"]];
			return (value == null || value is DBNull ? 0 : Convert.ToInt32(value));
		}
	}
}
