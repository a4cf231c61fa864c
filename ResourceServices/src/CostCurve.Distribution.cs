using System;

namespace TalvoNix.ResourceServices
{
	public partial class CostCurve
	{
		/// <summary>
		/// The share of the value that falls on each day from start to finish (both included), as the
		/// curve's points lay it out: each point spreads its ValuePercent evenly over its stretch of
		/// the duration (from the previous point's DurationPercent to its own). The shares add up to 1;
		/// a curve without points (or without value) spreads evenly.
		/// </summary>
		public double[] GetCostCurveDistribution(DateTime start, DateTime finish)
		{
			int days = Math.Max(1, (int)(finish.Date - start.Date).TotalDays + 1);
			double[] distribution = new double[days];
			double total = 0;
			double previousPercent = 0;
			foreach (CostCurvePoint point in GetPoints())
			{
				double from = Math.Max(0, Math.Min(100, previousPercent));
				double to = Math.Max(from, Math.Min(100, point.DurationPercent));
				double value = point.ValuePercent;
				previousPercent = to;
				if (value == 0)
				{
					continue;
				}
				total += value;
				if (to == from)
				{
					// A point with no stretch puts its value on the day it falls on.
					distribution[Math.Min(days - 1, (int)(from / 100.0 * days))] += value;
					continue;
				}
				for (int day = 0; day < days; day++)
				{
					double dayFrom = day * 100.0 / days;
					double dayTo = (day + 1) * 100.0 / days;
					double overlap = Math.Min(dayTo, to) - Math.Max(dayFrom, from);
					if (overlap > 0)
					{
						distribution[day] += value * overlap / (to - from);
					}
				}
			}
			for (int day = 0; day < days; day++)
			{
				distribution[day] = (total == 0 ? 1.0 / days : distribution[day] / total);
			}
			return distribution;
		}
	}
}
