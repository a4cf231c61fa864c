using System;
using System.Collections.Generic;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>What the cost items that post to an account (their default account) add up to.</summary>
	public static class AccountUtilization
	{
		/// <summary>
		/// Adds the given cost items that post to the account into the totals: by cost category their
		/// original budget, current estimate and current budget costs, and their hours: manHours[0]
		/// labour man hours, [1] maintenance man hours, [2] equipment hours. A null total is not wanted.
		/// </summary>
		public static void GetTotalsForAccount(Job job, Guid accountUID, IEnumerable<CostItem> costItems, double[] originalBudgetCosts,
			double[] costs, double[] currentBudgetCosts, double[] manHours)
		{
			foreach (CostItem costItem in costItems)
			{
				if (costItem.DefaultAccountUID != accountUID)
				{
					continue;
				}
				Add(originalBudgetCosts, costItem.GetOriginalBudgetTotalCost);
				Add(costs, costItem.GetTotalCost);
				Add(currentBudgetCosts, costItem.GetCurrentBudgetTotalCost);
				if (manHours != null)
				{
					manHours[0] += costItem.ManHoursSummary;
					manHours[1] += costItem.ManHoursSummaryWithMaintenance - costItem.ManHoursSummary;
					manHours[2] += costItem.EquipHoursSummary;
				}
			}
		}

		private static void Add(double[] totals, Func<int, double> getCost)
		{
			if (totals == null)
			{
				return;
			}
			for (int i = 0; i < totals.Length; i++)
			{
				totals[i] += getCost(i);
			}
		}
	}
}
