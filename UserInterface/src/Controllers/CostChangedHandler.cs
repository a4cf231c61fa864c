using System;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// A cost typed into a cost-category editor: the category, the column (total or unit cost) and
	/// the new amount.
	/// </summary>
	public class CostChangedEventArgs : EventArgs
	{
		public CostChangedEventArgs(CostCategory costCategory, string columnName, double newCost)
		{
			CostCategory = costCategory;
			ColumnName = columnName;
			NewCost = newCost;
		}

		public CostCategory CostCategory { get; private set; }

		public string ColumnName { get; private set; }

		public double NewCost { get; private set; }
	}

	/// <summary>A record dialog that takes the costs typed into its cost-category editor.</summary>
	public interface ICostChangedHandler
	{
		void HandleCostChanged(object sender, CostChangedEventArgs e);
	}
}
