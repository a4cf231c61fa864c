using System;

namespace TalvoNix.JobServices
{
	public static partial class CostCategoryManager
	{
		/// <summary>Sets to zero the costs of every category below the parent (its whole subtree).</summary>
		public static void ClearChildCosts(double[] costs, CostCategory parent)
		{
			foreach (CostCategory child in parent.Children)
			{
				costs[child.Index] = 0.0;
				ClearChildCosts(costs, child);
			}
		}

		/// <summary>Rebuilds, in place, each parent category's cost as the sum of the categories without children below it.</summary>
		public static void Summarize(double[] costs)
		{
			double[] summarized = new double[costs.Length];
			Summarize(costs, summarized);
			Array.Copy(summarized, costs, costs.Length);
		}
	}
}
