using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// A cost item's costs by cost category: the estimate's total cost of each category, and the
	/// original and current budgets' ("_Name@" + category index, one stored column per category).
	/// </summary>
	public partial class CostItem
	{
		/// <summary>The number of cost category columns each cost family stores.</summary>
		internal const int kNumberOfCategories = 103;

		/// <summary>What the CBS code of the job's total line (WBS code "0") shows.</summary>
		public const string JobTotalCbsCode = "JOB TOTAL";

		[DatabaseColumn("_TotalCostValue@", SqlDbType.Float, 8, NumberOfIndices = kNumberOfCategories)]
		public double GetTotalCost(int categoryIndex)
		{
			return GetCategoryCost("_TotalCostValue@", categoryIndex);
		}

		[DatabaseColumn("_OriginalBudgetTotalCostValue@", SqlDbType.Float, 8, NumberOfIndices = kNumberOfCategories)]
		public double GetOriginalBudgetTotalCost(int categoryIndex)
		{
			return GetCategoryCost("_OriginalBudgetTotalCostValue@", categoryIndex);
		}

		[DatabaseColumn("_CurrentBudgetTotalCostValue@", SqlDbType.Float, 8, NumberOfIndices = kNumberOfCategories)]
		public double GetCurrentBudgetTotalCost(int categoryIndex)
		{
			return GetCategoryCost("_CurrentBudgetTotalCostValue@", categoryIndex);
		}

		/// <summary>The total cost of the top-level category of that position (CostCategoryManager.TopLevelCategoryIndices).</summary>
		public double GetTopLevelCategoryTotalCost(int index)
		{
			return GetTotalCost(CostCategoryManager.TopLevelCategoryIndices[index]);
		}

		/// <summary>The total cost of each cost category, by category index.</summary>
		public double[] GetTotalCosts()
		{
			double[] costs = null;
			return FillCategoryCosts("_TotalCostValue@", ref costs);
		}

		/// <summary>Fills the costs (made when null or of the wrong size) with the original budget's total cost of each category, and returns them.</summary>
		public double[] GetOriginalBudgetTotalCosts(ref double[] costs)
		{
			return FillCategoryCosts("_OriginalBudgetTotalCostValue@", ref costs);
		}

		/// <summary>Fills the costs (made when null or of the wrong size) with the current budget's total cost of each category, and returns them.</summary>
		public double[] GetCurrentBudgetTotalCosts(ref double[] costs)
		{
			return FillCategoryCosts("_CurrentBudgetTotalCostValue@", ref costs);
		}

		/// <summary>
		/// The unit cost of the category: its total cost over the take-off quantity (0 for no
		/// quantity). The item holds its costs for all wage scales together, so every scale (-1: all)
		/// gives the same value.
		/// </summary>
		public UnitQuantity GetUnitCost(int scale, int categoryIndex)
		{
			return GetGoodValue(GetTotalCost(categoryIndex) / TakeOffQuantity);
		}

		/// <summary>
		/// Converts the item's quantities after its unit of measure changed outside it: a quantity
		/// times the factor, a value per unit over it (costs stay as they are).
		/// </summary>
		public void ConvertUMExternal(double factor)
		{
			if (IsZero(factor))
			{
				return;
			}
			BeginEdit();
			try
			{
				TakeOffQuantity = new Quantity(this, TakeOffQuantity * factor);
				UnitCost = new UnitQuantity(this, UnitCost / factor);
			}
			finally
			{
				EndEdit();
			}
		}

		private double GetCategoryCost(string columnPrefix, int categoryIndex)
		{
			return (categoryIndex < 0 || categoryIndex >= kNumberOfCategories ? 0.0 : GetColumnDouble(columnPrefix + categoryIndex));
		}

		private double[] FillCategoryCosts(string columnPrefix, ref double[] costs)
		{
			if (costs == null || costs.Length != kNumberOfCategories)
			{
				costs = CostCategoryManager.CreateCostsArray();
			}
			for (int i = 0; i < costs.Length; i++)
			{
				costs[i] = GetCategoryCost(columnPrefix, i);
			}
			return costs;
		}
	}
}
