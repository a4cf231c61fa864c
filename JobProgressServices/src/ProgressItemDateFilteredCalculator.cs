/*
 * Recomputes the date-filtered values of progress items (completed quantity, hours, days,
 * production rates, forecasts, accrued costs, revenue and profit), using only details whose period
 * overlaps the job's date filter. Recalculate gathers totals from an item's filtered details or,
 * where those lack quantity or cost, from its children's already computed DateFilteredValues, then
 * calls CalculateProduction per rate column. RecalculateForecast reads those averages, most-recent
 * rates, remaining quantity and actual costs to build forecasts. UpdateProductionColumnValues
 * copies the driver-selected rate family into generic Production fields. CalculateProfit spreads
 * pay item revenue down the cost tree and sums it up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.PayItemServices;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Calculator used to recalculate the progress values for items.
	/// </summary>
	public static class ProgressItemDateFilteredCalculator
	{
		#region CalculateProfit

		/// <summary>
		/// Recalculates totals and percent of profit.
		/// </summary>
		/// <param name="job">The requested job.</param>
		internal static void CalculateProfit(Job job)
		{
			// With locked pay items, revenue comes from each pay item's forecast price pushed down
			// its locked cost item's subtree. Otherwise the else branch zeroes revenue and profit
			// on every item.
			if (job.PayItemLocked)
			{
				// Job-wide running totals, built only from the top progress items of locked cost
				// items and written to the root item after both loops.
				double forecastTotalRevenue = 0;
				double actualTotalRevenue = 0;
				double totalProfitPlanned = 0;
				double totalProfitActual = 0;
				double totalProfitForecast = 0;

				// A pay item adds nothing to the totals when it has no locked cost item or that
				// cost item has no progress item.
				foreach (PayItem payItem in PayItemServices.PayItemFactory.GetFactory().GetPayItems(job, true))
				{
					var costItem = payItem.LockedCostItem;
					if (costItem == null)
					{
						continue;
					}

					// The progress item is looked up per job and cost item, so each locked cost
					// item maps to at most one progress item here.
					var item = ProgressItemFactory.GetFactory().GetProgressItem(job, costItem);
					if (item == null)
					{
						continue;
					}

					// The item's own planned cost and man hours are passed as the parent totals,
					// so when they are non-zero the plan ratio is 1 and the whole price lands on
					// this item. For example, a price of 1000 against a planned cost of 800 gives
					// forecast revenue 1000 and planned profit 200.
					SetTotalProfitValues(item,
					                     item.DateFilteredValues,
					                     payItem.GetForecastTotalPrice(),
					                     item.TotalCostPlanned,
					                     item.ManHoursPlanned);

					// These read back the figures SetTotalProfitValues has just written into the
					// item's date-filtered values.
					forecastTotalRevenue += item.DateFilteredValues.TotalForecastRevenue;
					actualTotalRevenue += item.DateFilteredValues.TotalActualRevenue;
					totalProfitPlanned += item.DateFilteredValues.TotalProfitPlanned;
					totalProfitActual += item.DateFilteredValues.TotalProfitActual;
					totalProfitForecast += item.DateFilteredValues.TotalProfitForecast;
				}

				// Unassigned cost items that have a parent get zero revenue and profit instead of
				// keeping what they held. Parentless ones are skipped.
				var unassignedCostItems = CostItemFactory.GetFactory().GetUnassignedCostItems(job);
				foreach (var costItem in unassignedCostItems)
				{
					if (costItem.Parent == null)
					{
						continue;
					}

					var item = ProgressItemFactory.GetFactory().GetProgressItem(job, costItem);
					if (item == null)
					{
						continue;
					}

					SetRevenueAndProfitValues(item.DateFilteredValues, 0, 0, 0, 0, 0);
				}

				// The root item carries the sum over all locked cost items. Children reached only
				// through the recursion in SetTotalProfitValues are not added again.
				var rootItem = ProgressItemFactory.GetFactory().GetProgressItem(job, CostItemFactory.GetFactory().GetRootCostItem(job));
				if (rootItem != null)
				{
					SetRevenueAndProfitValues(rootItem.DateFilteredValues,
					                          forecastTotalRevenue,
					                          actualTotalRevenue,
					                          totalProfitPlanned,
					                          totalProfitActual,
					                          totalProfitForecast);
				}

				// When tracking by account, each account's revenue comes from the
				// TotalForecastRevenue property of its children. This is the property on the item
				// itself, not on its DateFilteredValues.
				if (job.IsTrackingByAccount)
				{
					foreach (Account account in AccountFactory.GetFactory().GetBusinessObjects(job))
					{
						var item = ProgressItemFactory.GetFactory().GetProgressItem(job, account);
						if (item == null)
						{
							continue;
						}

						// Restarts at zero for each account, so every account gets its own
						// children's total.
						double forecastRevenueTotal = 0;
						foreach (ProgressItem child in item.ChildProgressItems)
						{
							forecastRevenueTotal += child.TotalForecastRevenue;
						}

						// Account totals are passed as their own parents, giving a plan ratio of
						// 1. SetTotalProfitValues does not recurse here, because that only happens
						// for CostItemProgressItem.
						SetTotalProfitValues(item,
						                     item.DateFilteredValues,
						                     forecastRevenueTotal,
						                     item.TotalCostPlanned,
						                     item.ManHoursPlanned);
					}
				}
				else
				{
					// Without account tracking, each account's figures are the plain sums of its
					// leaves' date-filtered values. Revenue is not split by ratio.
					foreach (Account account in AccountFactory.GetFactory().GetBusinessObjects(job))
					{
						// The cast skips progress items for accounts that are not
						// AccountProgressItem, since the null check then continues.
						var item = ProgressItemFactory.GetFactory().GetProgressItem(job, account) as AccountProgressItem;
						if (item == null)
						{
							continue;
						}
						// get progress items for account's cost items
						var leaves = item.GetChildren(false, false, true);

						// get sum of account's cost items' property values
						double forecastRevenue = 0;
						double actualRevenue = 0;
						double profitPlanned = 0;
						double profitActual = 0;
						double profitForecast = 0;
						// Example: leaves with forecast revenue 300 and 200 give the account 500.
						// The other four figures sum the same way.
						foreach (ProgressItem leaf in leaves)
						{
							forecastRevenue += leaf.DateFilteredValues.TotalForecastRevenue;
							actualRevenue += leaf.DateFilteredValues.TotalActualRevenue;
							profitPlanned += leaf.DateFilteredValues.TotalProfitPlanned;
							profitActual += leaf.DateFilteredValues.TotalProfitActual;
							profitForecast += leaf.DateFilteredValues.TotalProfitForecast;
						}

						// assign calculated values to account progress item
						SetRevenueAndProfitValues(item.DateFilteredValues,
						                          forecastRevenue,
						                          actualRevenue,
						                          profitPlanned,
						                          profitActual,
						                          profitForecast);
					}
				}
			}
			else
			{
				// Without locked pay items there is no revenue source, so every item with
				// date-filtered values is reset to zero.
				foreach (ProgressItem item in ProgressItemFactory.GetFactory().GetBusinessObjects(job))
				{
					if (item.DateFilteredValues != null)
					{
						SetRevenueAndProfitValues(item.DateFilteredValues, 0, 0, 0, 0, 0);
					}
				}
			}
		}

		/// <summary>
		/// Sets total values for profit, such as planned profit.
		/// </summary>
		/// <param name="progressItem"></param>
		/// <param name="values"></param>
		/// <param name="parentForecastRevenue"></param>
		/// <param name="parentTotalCostPlanned"></param>
		/// <param name="parentManHoursPlanned"></param>
		private static void SetTotalProfitValues(ProgressItem progressItem, ProgressItemDateFilteredValues values, double parentForecastRevenue, double parentTotalCostPlanned, double parentManHoursPlanned)
		{
			// A null values object also stops the recursion, so children below such an item keep
			// their old figures.
			if (values == null)
			{
				return;
			}

			// The item's share of its parent is planned man hours or planned total cost, depending
			// on how the job weights percent complete. For example, a child cost of 100 under a
			// parent cost of 400 gives 0.25.
			double planRatio = progressItem.JobAttachedTo.IsPercentCompleteByManHourContribution
				                   ? GetGoodValue(progressItem.ManHoursPlanned / parentManHoursPlanned)
				                   : GetGoodValue(progressItem.TotalCostPlanned / parentTotalCostPlanned);
			// Continuing the example, a parent revenue of 1000 times 0.25 gives forecast revenue
			// 250.
			double totalForecastRevenue = GetGoodValue(parentForecastRevenue * planRatio);
			// QuantityCompletePercent is on a 0–100 scale, hence the division by 100. At 40
			// percent, 250 gives actual revenue 100.
			double totalActualRevenue = GetGoodValue(totalForecastRevenue * values.QuantityCompletePercent) / 100;

			// Planned profit uses the item's planned cost, while actual and forecast profit use
			// the date-filtered actual and forecast costs. With an actual cost of 90, actual
			// profit is 100 − 90 = 10.
			double totalProfitPlanned = GetGoodValue(totalForecastRevenue - progressItem.TotalCostPlanned);
			double totalProfitActual = GetGoodValue(totalActualRevenue - values.TotalCostActual);
			double totalProfitForecast = GetGoodValue(totalForecastRevenue - values.TotalCostForecast);

			SetRevenueAndProfitValues(values, totalForecastRevenue, totalActualRevenue, totalProfitPlanned, totalProfitActual, totalProfitForecast);

			// Only cost item progress items pass revenue down. Each child's share is measured
			// against this item's planned totals, so revenue cascades down one level at a time.
			if (progressItem is CostItemProgressItem)
			{
				foreach (ProgressItem childItem in progressItem.ChildProgressItems)
				{
					// The child receives this item's newly written forecast revenue as its parent
					// revenue.
					SetTotalProfitValues(childItem, childItem.DateFilteredValues, values.TotalForecastRevenue, progressItem.TotalCostPlanned, progressItem.ManHoursPlanned);
				}
			}
		}

		/// <summary>
		/// Sets the revenue and profit values for the item.
		/// </summary>
		/// <param name="values"></param>
		/// <param name="forecastRevenue"></param>
		/// <param name="actualRevenue"></param>
		/// <param name="profitPlanned"></param>
		/// <param name="profitActual"></param>
		/// <param name="profitForecast"></param>
		private static void SetRevenueAndProfitValues(ProgressItemDateFilteredValues values, double forecastRevenue, double actualRevenue, double profitPlanned, double profitActual, double profitForecast)
		{
			// A null values object is ignored so that callers need not check it.
			if (values == null)
			{
				return;
			}

			// All five figures are overwritten together, so a caller can never leave a mix of old
			// and new values.
			values.TotalForecastRevenue = forecastRevenue;
			values.TotalActualRevenue = actualRevenue;
			values.TotalProfitPlanned = profitPlanned;
			values.TotalProfitActual = profitActual;
			values.TotalProfitForecast = profitForecast;
		}

		#endregion

		/// <summary>
		/// Copies the rate family chosen by ProductionDriver into the generic Production fields.
		/// Unit-per-duration drivers wrap values in Quantity and duration-per-unit drivers in
		/// UnitQuantity. Without budget support, the current-budget fields get the matching zero
		/// object and 0 percent. A driver matching no case leaves every field unchanged.
		/// </summary>
		internal static void UpdateProductionColumnValues(ProgressItem progressItem, ProgressItemDateFilteredValues values)
		{
			var job = progressItem.JobAttachedTo;
			var quantityZero = progressItem.ZeroQuantityObject;
			var unitQuantityZero = progressItem.ZeroUnitQuantityObject;
			bool isBudgetSupported = progressItem.IsBudgetSupported;

			// ProductionDriver is an int compared against the ProductionDriverId enum values.
			switch (progressItem.ProductionDriver)
			{
				// The first five drivers are units per duration. Their fields become new Quantity
				// objects bound to this item.
				case (int)ProgressItem.ProductionDriverId.UMPerDay:
					values.ProductionAverage = new Quantity(progressItem, values.UMPerDayAverage);
					values.ProductionAverageVariance = new Quantity(progressItem, values.UMPerDayAverageVariance);
					values.ProductionMostRecent = new Quantity(progressItem, values.UMPerDayMostRecent);
					values.ProductionMostRecentVariance = new Quantity(progressItem, values.UMPerDayMostRecentVariance);
					values.ProductionForecast = new Quantity(progressItem, values.UMPerDayForecast);
					values.ProductionAverageVariancePercent = values.UMPerDayAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.UMPerDayMostRecentVariancePercent;
					// Current-budget variants are copied only when the item supports a budget.
					// Otherwise they are zeroed, so they never show values left over from another
					// driver.
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new Quantity(progressItem, values.UMPerDayCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new Quantity(progressItem, values.UMPerDayAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new Quantity(progressItem, values.UMPerDayMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.UMPerDayAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.UMPerDayMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = quantityZero;
						values.ProductionAverageVarianceCurrentBudget = quantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = quantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.UMPerShift:
					values.ProductionAverage = new Quantity(progressItem, values.UMPerShiftAverage);
					values.ProductionAverageVariance = new Quantity(progressItem, values.UMPerShiftAverageVariance);
					values.ProductionMostRecent = new Quantity(progressItem, values.UMPerShiftMostRecent);
					values.ProductionMostRecentVariance = new Quantity(progressItem, values.UMPerShiftMostRecentVariance);
					values.ProductionForecast = new Quantity(progressItem, values.UMPerShiftForecast);
					values.ProductionAverageVariancePercent = values.UMPerShiftAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.UMPerShiftMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new Quantity(progressItem, values.UMPerShiftCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new Quantity(progressItem, values.UMPerShiftAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new Quantity(progressItem, values.UMPerShiftMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.UMPerShiftAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.UMPerShiftMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = quantityZero;
						values.ProductionAverageVarianceCurrentBudget = quantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = quantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.UMPerHour:
					values.ProductionAverage = new Quantity(progressItem, values.UMPerHourAverage);
					values.ProductionAverageVariance = new Quantity(progressItem, values.UMPerHourAverageVariance);
					values.ProductionMostRecent = new Quantity(progressItem, values.UMPerHourMostRecent);
					values.ProductionMostRecentVariance = new Quantity(progressItem, values.UMPerHourMostRecentVariance);
					values.ProductionForecast = new Quantity(progressItem, values.UMPerHourForecast);
					values.ProductionAverageVariancePercent = values.UMPerHourAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.UMPerHourMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new Quantity(progressItem, values.UMPerHourCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new Quantity(progressItem, values.UMPerHourAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new Quantity(progressItem, values.UMPerHourMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.UMPerHourAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.UMPerHourMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = quantityZero;
						values.ProductionAverageVarianceCurrentBudget = quantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = quantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.UMPerManHour:
					values.ProductionAverage = new Quantity(progressItem, values.UMPerManHourAverage);
					values.ProductionAverageVariance = new Quantity(progressItem, values.UMPerManHourAverageVariance);
					values.ProductionMostRecent = new Quantity(progressItem, values.UMPerManHourMostRecent);
					values.ProductionMostRecentVariance = new Quantity(progressItem, values.UMPerManHourMostRecentVariance);
					values.ProductionForecast = new Quantity(progressItem, values.UMPerManHourForecast);
					values.ProductionAverageVariancePercent = values.UMPerManHourAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.UMPerManHourMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new Quantity(progressItem, values.UMPerManHourCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new Quantity(progressItem, values.UMPerManHourAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new Quantity(progressItem, values.UMPerManHourMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.UMPerManHourAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.UMPerManHourMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = quantityZero;
						values.ProductionAverageVarianceCurrentBudget = quantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = quantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.UMPerEquipHour:
					values.ProductionAverage = new Quantity(progressItem, values.UMPerEquipHourAverage);
					values.ProductionAverageVariance = new Quantity(progressItem, values.UMPerEquipHourAverageVariance);
					values.ProductionMostRecent = new Quantity(progressItem, values.UMPerEquipHourMostRecent);
					values.ProductionMostRecentVariance = new Quantity(progressItem, values.UMPerEquipHourMostRecentVariance);
					values.ProductionForecast = new Quantity(progressItem, values.UMPerEquipHourForecast);
					values.ProductionAverageVariancePercent = values.UMPerEquipHourAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.UMPerEquipHourMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new Quantity(progressItem, values.UMPerEquipHourCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new Quantity(progressItem, values.UMPerEquipHourAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new Quantity(progressItem, values.UMPerEquipHourMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.UMPerEquipHourAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.UMPerEquipHourMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = quantityZero;
						values.ProductionAverageVarianceCurrentBudget = quantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = quantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				// From here on the drivers are duration per unit. Values are wrapped in
				// UnitQuantity, and the zero fallback becomes unitQuantityZero instead of
				// quantityZero.
				case (int)ProgressItem.ProductionDriverId.DaysPerUM:
					values.ProductionAverage = new UnitQuantity(progressItem, values.DaysPerUMAverage);
					values.ProductionAverageVariance = new UnitQuantity(progressItem, values.DaysPerUMAverageVariance);
					values.ProductionMostRecent = new UnitQuantity(progressItem, values.DaysPerUMMostRecent);
					values.ProductionMostRecentVariance = new UnitQuantity(progressItem, values.DaysPerUMMostRecentVariance);
					values.ProductionForecast = new UnitQuantity(progressItem, values.DaysPerUMForecast);
					values.ProductionAverageVariancePercent = values.DaysPerUMAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.DaysPerUMMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new UnitQuantity(progressItem, values.DaysPerUMCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new UnitQuantity(progressItem, values.DaysPerUMAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(progressItem, values.DaysPerUMMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.DaysPerUMAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.DaysPerUMMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = unitQuantityZero;
						values.ProductionAverageVarianceCurrentBudget = unitQuantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = unitQuantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.ShiftsPerUM:
					values.ProductionAverage = new UnitQuantity(progressItem, values.ShiftsPerUMAverage);
					values.ProductionAverageVariance = new UnitQuantity(progressItem, values.ShiftsPerUMAverageVariance);
					values.ProductionMostRecent = new UnitQuantity(progressItem, values.ShiftsPerUMMostRecent);
					values.ProductionMostRecentVariance = new UnitQuantity(progressItem, values.ShiftsPerUMMostRecentVariance);
					values.ProductionForecast = new UnitQuantity(progressItem, values.ShiftsPerUMForecast);
					values.ProductionAverageVariancePercent = values.ShiftsPerUMAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.ShiftsPerUMMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new UnitQuantity(progressItem, values.ShiftsPerUMCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new UnitQuantity(progressItem, values.ShiftsPerUMAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(progressItem, values.ShiftsPerUMMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.ShiftsPerUMAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.ShiftsPerUMMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = unitQuantityZero;
						values.ProductionAverageVarianceCurrentBudget = unitQuantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = unitQuantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.HoursPerUM:
					values.ProductionAverage = new UnitQuantity(progressItem, values.HoursPerUMAverage);
					values.ProductionAverageVariance = new UnitQuantity(progressItem, values.HoursPerUMAverageVariance);
					values.ProductionMostRecent = new UnitQuantity(progressItem, values.HoursPerUMMostRecent);
					values.ProductionMostRecentVariance = new UnitQuantity(progressItem, values.HoursPerUMMostRecentVariance);
					values.ProductionForecast = new UnitQuantity(progressItem, values.HoursPerUMForecast);
					values.ProductionAverageVariancePercent = values.HoursPerUMAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.HoursPerUMMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new UnitQuantity(progressItem, values.HoursPerUMCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new UnitQuantity(progressItem, values.HoursPerUMAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(progressItem, values.HoursPerUMMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.HoursPerUMAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.HoursPerUMMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = unitQuantityZero;
						values.ProductionAverageVarianceCurrentBudget = unitQuantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = unitQuantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.ManHoursPerUM:
					values.ProductionAverage = new UnitQuantity(progressItem, values.ManHoursPerUMAverage);
					values.ProductionAverageVariance = new UnitQuantity(progressItem, values.ManHoursPerUMAverageVariance);
					values.ProductionMostRecent = new UnitQuantity(progressItem, values.ManHoursPerUMMostRecent);
					values.ProductionMostRecentVariance = new UnitQuantity(progressItem, values.ManHoursPerUMMostRecentVariance);
					values.ProductionForecast = new UnitQuantity(progressItem, values.ManHoursPerUMForecast);
					values.ProductionAverageVariancePercent = values.ManHoursPerUMAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.ManHoursPerUMMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new UnitQuantity(progressItem, values.ManHoursPerUMCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new UnitQuantity(progressItem, values.ManHoursPerUMAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(progressItem, values.ManHoursPerUMMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.ManHoursPerUMAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.ManHoursPerUMMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = unitQuantityZero;
						values.ProductionAverageVarianceCurrentBudget = unitQuantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = unitQuantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
				case (int)ProgressItem.ProductionDriverId.EquipHoursPerUM:
					values.ProductionAverage = new UnitQuantity(progressItem, values.EquipHoursPerUMAverage);
					values.ProductionAverageVariance = new UnitQuantity(progressItem, values.EquipHoursPerUMAverageVariance);
					values.ProductionMostRecent = new UnitQuantity(progressItem, values.EquipHoursPerUMMostRecent);
					values.ProductionMostRecentVariance = new UnitQuantity(progressItem, values.EquipHoursPerUMMostRecentVariance);
					values.ProductionForecast = new UnitQuantity(progressItem, values.EquipHoursPerUMForecast);
					values.ProductionAverageVariancePercent = values.EquipHoursPerUMAverageVariancePercent;
					values.ProductionMostRecentVariancePercent = values.EquipHoursPerUMMostRecentVariancePercent;
					if (isBudgetSupported)
					{
						values.ProductionCurrentBudget = new UnitQuantity(progressItem, values.EquipHoursPerUMCurrentBudget);
						values.ProductionAverageVarianceCurrentBudget = new UnitQuantity(progressItem, values.EquipHoursPerUMAverageVarianceCurrentBudget);
						values.ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(progressItem, values.EquipHoursPerUMMostRecentVarianceCurrentBudget);
						values.ProductionAverageVariancePercentCurrentBudget = values.EquipHoursPerUMAverageVariancePercentCurrentBudget;
						values.ProductionMostRecentVariancePercentCurrentBudget = values.EquipHoursPerUMMostRecentVariancePercentCurrentBudget;
					}
					else
					{
						values.ProductionCurrentBudget = unitQuantityZero;
						values.ProductionAverageVarianceCurrentBudget = unitQuantityZero;
						values.ProductionMostRecentVarianceCurrentBudget = unitQuantityZero;
						values.ProductionAverageVariancePercentCurrentBudget = 0;
						values.ProductionMostRecentVariancePercentCurrentBudget = 0;
					}
					break;
			}
		}

		/// <summary>
		/// Fills an item's date-filtered completion values from its filtered details and, where the
		/// details give no quantity or no cost, from its children's date-filtered values. It then
		/// derives remaining quantity, days, hours, performance factors, production rates and
		/// planned-to-date costs. Child values are read as they stand, so children should be
		/// recalculated first.
		/// </summary>
		internal static bool Recalculate(ProgressItem progressItem, ProgressItemDateFilteredValues values)
		{
			var job = progressItem.JobAttachedTo;
			var quantityZero = progressItem.ZeroQuantityObject;
			var unitQuantityZero = progressItem.ZeroUnitQuantityObject;

			// Every total below covers only details inside the job's date filter. An empty list
			// sends all values to the child fallback.
			var sortedDetails = GetSortedDetailsFiltered(progressItem); // sorted by period start
			bool handleTargeted = false;

			// Cumulative totals over all filtered details. They feed the overall averages and the
			// completed fields.
			var quantityComplete = new Quantity(progressItem);
			double manHoursComplete = 0.0;
			double equipHoursComplete = 0.0;
			double daysComplete = 0.0;
			double hoursComplete = 0.0;
			double shiftsComplete = 0.0;

			// Hours taken from children. They are kept apart so that the item's own detail hours
			// can be stored separately as the Node values.
			double manHoursCompleteNode = 0;
			double equipHoursCompleteNode = 0;

			// The _Production totals only count details whose period contains the last productive
			// date. They feed the most-recent production rates.
			double daysComplete_Production = 0.0;
			var quantityComplete_Production = new Quantity(progressItem);
			double hoursComplete_Production = 0.0;
			double shiftsComplete_Production = 0.0;
			double manHoursComplete_Production = 0.0;
			double equipHoursComplete_Production = 0.0;

			// The Range totals only count details inside the item's current range. They feed the
			// range averages used by average-with-range forecasting.
			double daysCompleteRange_Production = 0.0;
			double hoursCompleteRange_Production = 0.0;
			double shiftsCompleteRange_Production = 0.0;
			double manHoursCompleteRange_Production = 0.0;
			double equipHoursCompleteRange_Production = 0.0;

			var quantityCompleteRange = new Quantity(progressItem);

			DateTime currentRangeStart;
			DateTime currentRangeEnd;
			// The range bounds come from the item and are tested per detail through IsInRange.
			progressItem.GetCurrentRange(out currentRangeStart, out currentRangeEnd);

			bool hasCostContribution = false;
			bool hasQuantityComplete = false;

			// EmptyDateTime marks an unset date. IsNull compares against it, so a real date is
			// always preferred over the marker.
			DateTime startActual = DataAccessManager.EmptyDateTime;
			DateTime finishActual = DataAccessManager.EmptyDateTime;

			// Cost arrays stay null until GetCostContribution or AddCosts fills them. Null later
			// means the item has no costs of that kind.
			double[] leafActualTotalCosts = null;
			double[] costItemActualTotalCosts = null;
			double[] leafIgnoreAccrualTotalCosts = null;

			double[] leafActualTotalCostsRange = null;
			double[] costItemActualTotalCostsRange = null;

			double[] leafIgnoreAccrualTotalCostsRange = null;

			// All direct children, whether or not they recorded progress, are used for the
			// summation roll-ups of man hours.
			var children = progressItem.GetChildren(false, false).OfType<ProgressItem>().ToList();
			List<ProgressItem> childrenProgress;
			List<ProgressItem> childrenCost;

			// Built as a weighted sum of child percents, each weighted by the child's share of
			// planned or budget hours or cost.
			double estimatedPercentComplete = 0; // for account/cost item subordinates

			// Calculate from details if available
			if (sortedDetails.Count > 0)
			{
				// Both dates are computed once from the whole filtered list, before the loop walks
				// it.
				var mostRecentDetailDate = GetMostRecentDetailDate(sortedDetails);
				var lastProductiveDate = GetLastProductiveDay(sortedDetails, true);

				for (int i = 0; i < sortedDetails.Count; i++)
				{
					var detail = sortedDetails[i];
					var detailDuration = detail.Duration;
					// A duration of 10 with HoursPerShift 8 gives 1.25 shifts. With ShiftsPerDay 2
					// that becomes 0.625 days.
					var detailShifts = GetGoodValue(detailDuration / detail.HoursPerShift);
					var detailDays = GetGoodValue(detailShifts / detail.ShiftsPerDay);
					var detailManHours = detail.ManHours;
					var detailEquipHours = detail.EquipHours;

					// Handle computed fields
					quantityComplete.Add(detail.QuantityCompletePeriod);

					// The detail's index is passed along with the range, so range membership may
					// depend on the detail's position.
					bool detailIsInRange = progressItem.IsInRange(detail, currentRangeStart, currentRangeEnd, i);
					if (detailIsInRange)
					{
						quantityCompleteRange.Add(detail.QuantityCompletePeriod);
					}
					// The planned quantity is the current budget quantity only when the job is not
					// using the current estimate and an original budget exists. Otherwise it is
					// QuantityPlanned.
					var quantityPlanned = job.IsPercentCompleteByCurrentEstimate || !job.IsOriginalBudgetEstablished ? progressItem.QuantityPlanned : progressItem.CurrentBudgetQuantity;
					// Remaining is measured against the cumulative quantity up to this detail. For
					// example, 100 planned with 60 done so far leaves 40.
					var quantityRemainingTemp = quantityPlanned.StoredValue - quantityComplete.StoredValue;

					// With ignoreDuration true, productivity decides the man and equipment hours.
					// With false, it decides duration, shifts and days, so a detail can count for
					// one group but not the other.
					if (ProgressItem.IsProductive(detail, true /*ignoreDuration*/))
					{
						manHoursComplete += detailManHours;
						equipHoursComplete += detailEquipHours;

						if (detailIsInRange)
						{
							manHoursCompleteRange_Production += detailManHours;
							equipHoursCompleteRange_Production += detailEquipHours;
						}
					}
					// Duration-based totals also go into the range totals when the detail lies in
					// the current range.
					if (ProgressItem.IsProductive(detail, false /*ignoreDuration*/))
					{
						hoursComplete += detailDuration;
						shiftsComplete += detailShifts;
						daysComplete += detailDays;

						if (detailIsInRange)
						{
							hoursCompleteRange_Production += detailDuration;
							shiftsCompleteRange_Production += detailShifts;
							daysCompleteRange_Production += detailDays;
						}
					}

					// Only actual up to the point 
					if (IsLessThanOrEqualToZero(quantityRemainingTemp) == false)
					{
						// While quantity still remains after this detail, any finish found so far
						// is dropped. A finish date therefore only survives if it is reached once
						// the planned quantity is used up.
						finishActual = DataAccessManager.EmptyDateTime; // Set empty
					}

					// The earliest non-empty PeriodStart among the details becomes the actual
					// start.
					if (IsNull(startActual) || ((false == IsNull(detail.PeriodStart)) && (detail.PeriodStart < startActual)))
					{
						startActual = detail.PeriodStart;
					}
					// The finish is taken from a detail whose own QuantityRemaining is zero or
					// less. This happens when no finish is set, or when this detail ends before
					// the current one.
					if (IsNull(finishActual) || ((false == IsNull(detail.PeriodEnd)) && (detail.PeriodEnd < finishActual)))
					{
						if (IsLessThanOrEqualToZero(detail.QuantityRemaining))
						{
							finishActual = detail.PeriodEnd;
						}
					}

					// Since detail quantity complete is calculated, it can still have a value if it doesn't have work quantity remaining.
					if (!IsZero(detail.QuantityCompletePeriod)) // check quantity completed
					{
						// Any non-zero period quantity means the details alone decide completed
						// quantity and percent, and the child estimate is skipped.
						hasQuantityComplete = true; // work was actually done
					}

					// GetCostContribution adds into the arrays passed by ref and returns whether
					// the detail had a cost. A single true skips the child cost fallback.
					if (detail.GetCostContribution(ref leafActualTotalCosts, ref leafIgnoreAccrualTotalCosts, false /*calcIgnoreAccrual*/ ))
					{
						hasCostContribution = true;
						if (IsNull(startActual) || ((false == IsNull(detail.PeriodStart)) && (detail.PeriodStart < startActual)))
						{
							startActual = detail.PeriodStart;
						}

						// Calc range actual costs
						if ((progressItem.ForecastMethod.IsAverage && progressItem.ForecastAverageRangeOption != (int)ProgressItem.ForecastAverageRangeOptions.None) && detailIsInRange)
						{
							// Range costs are gathered only for average forecasting with a range
							// option and only for in-range details. CalculateForecastCosts divides
							// them by the range quantity.
							detail.GetCostContribution(ref leafActualTotalCostsRange, ref leafIgnoreAccrualTotalCostsRange, false /*calcIgnoreAccrual*/ );
						}
					}

					// Production calc based on last productive period
					if (detail.PeriodStart <= lastProductiveDate && lastProductiveDate <= detail.PeriodEnd)
					{
						// Only details spanning the last productive date reach here. The
						// most-recent rates therefore come from that one period's figures.
						if (ProgressItem.IsProductive(detail, true /*ignoreDuration*/))
						{
							manHoursComplete_Production += detailManHours;
							equipHoursComplete_Production += detailEquipHours;
							quantityComplete_Production.Add(detail.QuantityCompletePeriod);
						}
						if (ProgressItem.IsProductive(detail, false /*ignoreDuration*/))
						{
							daysComplete_Production += detailDays;
							shiftsComplete_Production += detailShifts;
							hoursComplete_Production += detailDuration;
						}
					}
				} // endfor details
			}

			// With no details this stores EmptyDateTime.
			values.MostRecentDetailDate = GetMostRecentDetailDate(sortedDetails);

			// Snapshot of the hours from this item's details alone, taken before child node hours
			// are added. It becomes ManHoursCompleteNode and EquipHoursCompleteNode.
			double manHoursCompleteDetails = manHoursComplete;
			double equipHoursCompleteDetails = equipHoursComplete;

			// ---- Get cost items and progress items
			if (!hasQuantityComplete || !hasCostContribution)
			{
				// Reached when details gave no quantity or no cost. Each missing part is then
				// filled from children independently.
				childrenProgress = progressItem.ChildrenWithProgressRecorded.Cast<ProgressItem>().ToList();
				childrenCost = progressItem.ChildrenWithCostsRecorded.Cast<ProgressItem>().ToList();

				// setFinish starts true only when the details left no finish date. Children then
				// decide the finish.
				bool setFinish = IsNull(finishActual); // if there are any details, then they overrode finish date and we no longer need to search

				// Get values from children 
				foreach (var item in childrenProgress)
				{
					// Each child's own date-filtered percent, on a 0–100 scale.
					double pc = item.DateFilteredValues.QuantityCompletePercent;
					if (hasQuantityComplete == false)
					{
						// This handles an issue where the production constants would upgrade to zero. 
						// it appears that a child item of a cost item progress item under an account item could have zero planned value and no details.
						// the below if-check filters out these items and ignores their influence on the parent items. this technique does not appear to be
						// wrong. if it is decided that zero-planned, detail-less children should still have influence on the parent items, then this if
						// block can be removed and everything should look the same as it did before. 
						if ((item is AccountProgressItem) && item.QuantityPlanned.Value == 0 && item.Details.Count == 0)
						{
							continue;
						}

						double totalCostPlanned;
						double currentBudgetTotalCost;
						double manHoursPlanned;
						double currentBudgetManHours;

						/* Indeterminable but potentially vast
						 * inaccuracies exist in calculation of %complete, dates, and hours.
						 */
						if (progressItem is AccountProgressItem && item is CostItemProgressItem)
						{
							// For an account parent over a cost item child, the weights come from
							// sums over the account's leaf assigned cost items instead of the
							// account's own totals.
							var costItems = AccountProgressItem.GetLeafAssignedCostItems(progressItem.Account);
							totalCostPlanned = costItems.Sum(c => c.TotalCost);
							currentBudgetTotalCost = costItems.Sum(c => c.CurrentBudgetTotalCost);
							manHoursPlanned = costItems.Sum(c => job.ExcludeMaintenanceFromPlannedManHours ? c.ManHoursSummary : c.ManHoursSummaryWithMaintenance);
							currentBudgetManHours = costItems.Sum(c => c.CurrentBudgetManHours);
						}
						else
						{
							totalCostPlanned = progressItem.TotalCostPlanned;
							currentBudgetTotalCost = progressItem.CurrentBudgetTotalCost;
							manHoursPlanned = progressItem.ManHoursPlanned;
							currentBudgetManHours = progressItem.CurrentBudgetManHours;
						}
						// Example: a child with 20 planned man hours under 80 at 50 percent
						// complete adds 0.25 × 50 = 12.5 to the estimated percent.
						if (job.IsPercentCompleteByManHourContribution)
						{
							if (progressItem.IsContributionWeightedByCurrentBudgetSupported && job.IsManHourContributionWeightedByCurrentBudget && job.IsOriginalBudgetEstablished)
							{
								// Current budget man hours are used only when the item supports
								// current-budget weighting, the job asks for it, and an original
								// budget exists.
								estimatedPercentComplete += GetGoodValue(item.CurrentBudgetManHours / currentBudgetManHours) * pc;
							}
							else
							{
								estimatedPercentComplete += GetGoodValue(item.ManHoursPlanned / manHoursPlanned) * pc;
							}
						}
						else
						{
							if (progressItem.IsContributionWeightedByCurrentBudgetSupported && job.IsCostContributionWeightedByCurrentBudget && job.IsOriginalBudgetEstablished)
							{
								estimatedPercentComplete += GetGoodValue(item.CurrentBudgetTotalCost / currentBudgetTotalCost) * pc;
							}
							else
							{
								estimatedPercentComplete += GetGoodValue(item.TotalCostPlanned / totalCostPlanned) * pc;
							}
						}

						// Days, hours and shifts come from children only when the details gave no
						// quantity.
						daysComplete += item.DateFilteredValues.DaysComplete;
						hoursComplete += item.DateFilteredValues.HoursComplete;
						shiftsComplete += item.DateFilteredValues.ShiftsComplete;
					}
					// The earliest child start replaces the item's start whenever it is earlier or
					// the item has none.
					if (IsNull(startActual) || ((false == IsNull(item.DateFilteredValues.StartActual)) && (item.DateFilteredValues.StartActual < startActual)))
					{
						startActual = item.DateFilteredValues.StartActual;
					}
					// A single child without a finish clears the parent's finish and stops further
					// finish updates for the remaining children.
					if (setFinish && IsNull(item.DateFilteredValues.FinishActual))
					{
						setFinish = false; // this check is if going by date range
						finishActual = DataAccessManager.EmptyDateTime; // set empty 
					}
					if (setFinish)
					{
						// When every child has a finish, the latest one becomes the parent's
						// finish.
						if (IsNull(finishActual) || ((false == IsNull(item.DateFilteredValues.FinishActual)) && (item.DateFilteredValues.FinishActual > finishActual)))
						{
							finishActual = item.DateFilteredValues.FinishActual;
						}
					}
				}

				// Child hours are summed here whether or not the quantity fallback ran, then added
				// to the detail totals further down.
				foreach (var item in progressItem.ChildrenWithManHoursRecorded.OfType<ProgressItem>().ToList())
				{
					if (progressItem is AccountProgressItem && item is CostItemProgressItem)
					{
						// Avoids false account hours due to cost item children
						manHoursCompleteNode += item.DateFilteredValues.ManHoursCompleteNode;
						equipHoursCompleteNode += item.DateFilteredValues.EquipHoursCompleteNode;
					}
					else
					{
						// Other children add their full completed hours, including any that they
						// took from their own children.
						manHoursCompleteNode += item.DateFilteredValues.ManHoursComplete;
						equipHoursCompleteNode += item.DateFilteredValues.EquipHoursComplete;
					}
				}

				if (hasQuantityComplete == false)
				{
					// Example: an estimated 12.5 percent of a planned 200 gives a completed
					// quantity of 25.
					quantityComplete = estimatedPercentComplete * progressItem.QuantityPlanned / 100;
				}

				if (hasCostContribution == false)
				{
					// Add the total costs from cost items and account items
					AddCosts(ref costItemActualTotalCosts, childrenCost.OfType<ProgressItem>(), item => item.DateFilteredValues.ActualTotalCosts);
					// Ignore-accrual costs from children are added into the same array the details
					// would have filled, so the copy below handles both sources.
					AddCosts(ref leafIgnoreAccrualTotalCosts, childrenCost.OfType<ProgressItem>(), item => item.DateFilteredValues.IgnoreAccrualTotalCosts);
					AddCosts(ref costItemActualTotalCostsRange, childrenCost.OfType<ProgressItem>(), item => item.DateFilteredValues.ActualTotalCostsRange);
				}
			}

			// Add leaf costs
			if (leafActualTotalCosts != null || costItemActualTotalCosts != null)
			{
				// InitializeCostsArray zeroes an existing array or creates a new one. Detail and
				// child costs are then added element by element.
				values.ActualTotalCosts = InitializeCostsArray(values.ActualTotalCosts);
				if (leafActualTotalCosts != null)
				{
					for (int i = 0; i < leafActualTotalCosts.Length; i++)
					{
						values.ActualTotalCosts[i] += leafActualTotalCosts[i];
					}
				}
				if (costItemActualTotalCosts != null)
				{
					for (int i = 0; i < costItemActualTotalCosts.Length; i++)
					{
						values.ActualTotalCosts[i] += costItemActualTotalCosts[i];
					}
				}
			}
			else
			{
				// Null means no cost from details or children, and the forecast falls back to
				// treating actual costs as absent.
				values.ActualTotalCosts = null;
			}

			if (leafActualTotalCostsRange != null || costItemActualTotalCostsRange != null)
			{
				// The range array is rebuilt the same way and is null when no range cost exists.
				values.ActualTotalCostsRange = InitializeCostsArray(values.ActualTotalCostsRange);
				if (leafActualTotalCostsRange != null)
				{
					for (int i = 0; i < leafActualTotalCostsRange.Length; i++)
					{
						values.ActualTotalCostsRange[i] += leafActualTotalCostsRange[i];
					}
				}
				if (costItemActualTotalCostsRange != null)
				{
					for (int i = 0; i < costItemActualTotalCostsRange.Length; i++)
					{
						values.ActualTotalCostsRange[i] += costItemActualTotalCostsRange[i];
					}
				}
			}
			else
			{
				values.ActualTotalCostsRange = null;
			}

			if (leafIgnoreAccrualTotalCosts != null)
			{
				values.IgnoreAccrualTotalCosts = InitializeCostsArray(values.IgnoreAccrualTotalCosts);
				// The values are copied, not referenced, so later changes to the working array
				// cannot reach the stored values.
				Array.Copy(leafIgnoreAccrualTotalCosts, values.IgnoreAccrualTotalCosts, leafIgnoreAccrualTotalCosts.Length);
			}
			else
			{
				values.IgnoreAccrualTotalCosts = null;
			}

			// The totals now hold detail hours plus child hours. The Node fields keep the
			// detail-only part saved earlier.
			manHoursComplete += manHoursCompleteNode;
			equipHoursComplete += equipHoursCompleteNode;

			values.StartActual = startActual;
			values.FinishActual = finishActual;

			// Quantity
			values.QuantityComplete = quantityComplete;
			// The range quantity counts only in-range details. It is the divisor for
			// average-with-range forecast costs.
			values.QuantityCompleteRange = quantityCompleteRange;

			if (hasQuantityComplete == false)
			{
				// The child-weighted estimate is capped by the item. The quantity-based path below
				// uses the same cap.
				values.QuantityCompletePercent = progressItem.GetCappedQuantityCompletePercent(estimatedPercentComplete);
			}
			else
			{
				var quantityPlanned = job.IsPercentCompleteByCurrentEstimate || !job.IsOriginalBudgetEstablished ? progressItem.QuantityPlanned : progressItem.CurrentBudgetQuantity;
				// Example: 30 complete against 120 planned gives 25 percent before capping.
				values.QuantityCompletePercent = progressItem.GetCappedQuantityCompletePercent(GetGoodValue(values.QuantityComplete / quantityPlanned) * 100);
			}

			var quantityRemaining = progressItem.QuantityPlanned - values.QuantityComplete;
			// Remaining is always measured against QuantityPlanned. A near-zero result is replaced
			// by the shared zero object.
			values.QuantityRemaining = (IsZero(quantityRemaining) ? quantityZero : quantityRemaining);

			var currentBudgetQuantityRemaining = progressItem.CurrentBudgetQuantity - values.QuantityComplete;
			values.CurrentBudgetQuantityRemaining = (IsZero(currentBudgetQuantityRemaining) ? quantityZero : currentBudgetQuantityRemaining);

			// Stays 0 when nothing is complete or the item has no budget quantity, so the division
			// is never reached.
			values.CurrentBudgetQuantityCompletePercent = IsZero(values.QuantityComplete) || IsZero(progressItem.CurrentBudgetQuantity) ? 0 :
				progressItem.GetCappedQuantityCompletePercent(GetGoodValue(values.QuantityComplete / progressItem.CurrentBudgetQuantity) * 100);

			// Days
			values.DaysComplete = daysComplete;
			// Example: 20 days planned and 6 complete leave 14 days remaining.
			values.DaysRemaining = progressItem.DaysPlanned - daysComplete;
			values.DaysCompletePercent = GetGoodValue(daysComplete / progressItem.DaysPlanned) * 100;
			// At 25 percent complete, 20 planned days give 5 days planned to date.
			values.DaysPlannedToDate = progressItem.DaysPlanned * values.QuantityCompletePercent / 100;
			// Planned minus actual: 5 − 6 = −1, and the percent below is −1 × 100 / 5 = −20.
			values.DaysVariance = GetVariance(values.DaysPlannedToDate, values.DaysComplete, true);
			values.DaysVariancePercent = GetVariancePercent(values.DaysVariance, values.DaysPlannedToDate);

			// Hours
			values.HoursComplete = hoursComplete;
			values.ShiftsComplete = shiftsComplete;

			values.ManHoursComplete = manHoursComplete;
			values.ManHoursCompleteNode = manHoursCompleteDetails;
			// Remaining and percent use the combined detail-plus-child man hours.
			values.ManHoursRemaining = progressItem.ManHoursPlanned - values.ManHoursComplete;
			values.ManHoursCompletePercent = GetGoodValue(values.ManHoursComplete / progressItem.ManHoursPlanned) * 100;

			if (job.IsManHourRollUpBySummation && progressItem.HasChildrenWithProgressRecorded)
			{
				// With summation roll-up and children holding progress, the parent's
				// planned-to-date is the sum of all direct children's values.
				values.ManHoursPlannedToDate = children.Sum(x => x.DateFilteredValues.ManHoursPlannedToDate);
			}
			else
			{
				// Otherwise, planned man hours are scaled by percent complete. For example, 200 at
				// 25 percent gives 50.
				values.ManHoursPlannedToDate = GetGoodValue(progressItem.ManHoursPlanned * values.QuantityCompletePercent) / 100;
			}

			// The performance factor and burn rate are reciprocals. For example, 40 planned to
			// date and 50 complete give 0.8 and 1.25.
			values.PerformanceFactor = GetGoodValue(values.ManHoursPlannedToDate / values.ManHoursComplete);
			values.ManHoursBurnRate = GetGoodValue(values.ManHoursComplete / values.ManHoursPlannedToDate);
			values.ManHoursVarianceToDate = GetVariance(values.ManHoursPlannedToDate, values.ManHoursComplete, true);
			values.ManHoursVarianceToDatePercent = GetVariancePercent(values.ManHoursVarianceToDate, values.ManHoursPlannedToDate);

			// The same set of figures is repeated against current budget man hours instead of
			// planned.
			values.CurrentBudgetManHoursRemaining = progressItem.CurrentBudgetManHours - values.ManHoursComplete;
			values.CurrentBudgetManHoursCompletePercent = GetGoodValue(values.ManHoursComplete / progressItem.CurrentBudgetManHours) * 100;

			if (job.IsManHourRollUpBySummation && progressItem.HasChildrenWithProgressRecorded)
			{
				// The budget roll-up sums the children's values in the same way as the planned
				// one.
				values.CurrentBudgetManHoursToDate = children.Sum(x => x.DateFilteredValues.CurrentBudgetManHoursToDate);
			}
			else
			{
				values.CurrentBudgetManHoursToDate = GetGoodValue(progressItem.CurrentBudgetManHours * values.QuantityCompletePercent) / 100;
			}

			values.CurrentBudgetPerformanceFactor = GetGoodValue(values.CurrentBudgetManHoursToDate / values.ManHoursComplete);
			values.CurrentBudgetManHoursBurnRate = GetGoodValue(values.ManHoursComplete / values.CurrentBudgetManHoursToDate);
			values.CurrentBudgetManHoursVarianceToDate = GetVariance(values.CurrentBudgetManHoursToDate, values.ManHoursComplete, true);
			values.CurrentBudgetManHoursVarianceToDatePercent = GetVariancePercent(values.CurrentBudgetManHoursVarianceToDate, values.CurrentBudgetManHoursToDate);

			// This compares the budget labour cost per man hour with the actual one. For example,
			// a budget of 1000 for 100 hours and an actual of 600 for 50 hours give 50000 / 60000
			// ≈ 0.83.
			values.CompFactorToDate = GetGoodValue((progressItem.GetCurrentBudgetTotalCost(ProgressItem.mLaborCostCategoryIndex) * values.ManHoursComplete) / (values.GetTotalCostActual(ProgressItem.mLaborCostCategoryIndex) * progressItem.CurrentBudgetManHours));
			// ProductivityToDate is read from the values as they stand, since this method does not
			// set it.
			values.LaborEfficiencyIndexToDate = values.ProductivityToDate * values.CompFactorToDate;

			// Equip Hours
			values.EquipHoursComplete = equipHoursComplete;
			values.EquipHoursCompleteNode = equipHoursCompleteDetails;
			values.EquipHoursRemaining = progressItem.EquipHoursPlanned - values.EquipHoursComplete;
			values.EquipHoursCompletePercent = GetGoodValue(values.EquipHoursComplete / progressItem.EquipHoursPlanned) * 100;
			// Equipment figures follow the same pattern as man hours, but without a summation
			// roll-up.
			values.EquipHoursPlannedToDate = GetGoodValue(progressItem.EquipHoursPlanned * values.QuantityCompletePercent) / 100;
			values.EquipHoursVarianceToDate = GetVariance(values.EquipHoursPlannedToDate, values.EquipHoursComplete, true);
			values.EquipHoursVarianceToDatePercent = GetVariancePercent(values.EquipHoursVarianceToDate, values.EquipHoursPlannedToDate);

			// Production values

			CalculateProduction(progressItem, values, "DaysPerUM", daysComplete, quantityComplete, daysCompleteRange_Production, quantityCompleteRange, daysComplete_Production, quantityComplete_Production, false);
			// Each duration-per-unit column uses its own duration totals, with the same quantities
			// shared by every column.
			CalculateProduction(progressItem, values, "ShiftsPerUM", shiftsComplete, quantityComplete, shiftsCompleteRange_Production, quantityCompleteRange, shiftsComplete_Production, quantityComplete_Production, false);
			CalculateProduction(progressItem, values, "HoursPerUM", hoursComplete, quantityComplete, hoursCompleteRange_Production, quantityCompleteRange, hoursComplete_Production, quantityComplete_Production, false);
			CalculateProduction(progressItem, values, "ManHoursPerUM", manHoursComplete, quantityComplete, manHoursCompleteRange_Production, quantityCompleteRange, manHoursComplete_Production, quantityComplete_Production, false);
			CalculateProduction(progressItem, values, "EquipHoursPerUM", equipHoursComplete, quantityComplete, equipHoursCompleteRange_Production, quantityCompleteRange, equipHoursComplete_Production, quantityComplete_Production, false);

			// The unit-per-duration columns reuse the same totals. The final flag inverts the
			// ratio.
			CalculateProduction(progressItem, values, "UMPerDay", daysComplete, quantityComplete, daysCompleteRange_Production, quantityCompleteRange, daysComplete_Production, quantityComplete_Production, true);
			CalculateProduction(progressItem, values, "UMPerShift", shiftsComplete, quantityComplete, shiftsCompleteRange_Production, quantityCompleteRange, shiftsComplete_Production, quantityComplete_Production, true);
			CalculateProduction(progressItem, values, "UMPerHour", hoursComplete, quantityComplete, hoursCompleteRange_Production, quantityCompleteRange, hoursComplete_Production, quantityComplete_Production, true);
			CalculateProduction(progressItem, values, "UMPerManHour", manHoursComplete, quantityComplete, manHoursCompleteRange_Production, quantityCompleteRange, manHoursComplete_Production, quantityComplete_Production, true);
			CalculateProduction(progressItem, values, "UMPerEquipHour", equipHoursComplete, quantityComplete, equipHoursCompleteRange_Production, quantityCompleteRange, equipHoursComplete_Production, quantityComplete_Production, true);

			// 6.8 Cost item
			var totalCostsPlanned = progressItem.GetTotalCostsPlanned();
			// Null planned costs leave the item without planned-to-date costs.
			if (totalCostsPlanned != null)
			{
				var plannedToDateTotalCosts = values.PlannedToDateTotalCosts;
				// The array is reset before use, so a 0 percent complete leaves every category at
				// zero.
				CostCategoryManager.InitializeCostsArray(ref plannedToDateTotalCosts);
				values.PlannedToDateTotalCosts = plannedToDateTotalCosts;

				if (values.QuantityCompletePercent != 0)
				{
					for (int i = 0; i < values.PlannedToDateTotalCosts.Length; i++)
					{
						// Example: 5000 planned in a category at 25 percent gives 1250 planned to
						// date.
						values.PlannedToDateTotalCosts[i] = GetGoodValue(totalCostsPlanned[i] * values.QuantityCompletePercent) / 100;
					}
				}
			}
			else
			{
				values.PlannedToDateTotalCosts = null;
			}

			return handleTargeted;
		}
		

		/// <summary>
		/// Looks up the calculator for the named column and stores three rates: the overall
		/// average, the range average and the most recent. When the item supports planned
		/// production, it also stores variances against the planned and current-budget rates.
		/// isUnitsPerDuration selects quantity ÷ duration as a Quantity, or duration ÷ quantity as
		/// a UnitQuantity. For example, 300 units in 15 days gives 20 UM per day or 0.05 days per
		/// UM.
		/// </summary>
		private static void CalculateProduction(ProgressItem progressItem, ProgressItemDateFilteredValues values,
		                                        string columnName, double completedDuration, Quantity completedQuantity, double completedRangeDuration,
		                                        Quantity completedRangeQuantity, double mostRecentDuration, Quantity mostRecentQuantity, bool isUnitsPerDuration)
		{
			// Calculators are keyed by column names such as "UMPerDay", matching the strings
			// Recalculate passes in.
			var productionCalculator = ProgressItem.mProductionCalculators[columnName];

			// Zero objects
			var quantityZero = progressItem.ZeroQuantityObject;
			// A zero object replaces any rate whose quantity or duration is zero, so no division
			// by zero occurs.
			var unitQuantityZero = progressItem.ZeroUnitQuantityObject;

			if (isUnitsPerDuration)
			{
				// Average
				Quantity productionAverage = IsZero(completedDuration) || IsZero(completedQuantity) ? quantityZero : new Quantity(progressItem, (completedQuantity.StoredValue / completedDuration), ViewDependentValueType.Money);
				// The calculator routes each value to the fields of its own column on the values
				// object.
				productionCalculator.SetAverage(values, productionAverage);

				// The range average divides in-range quantity by in-range duration only.
				Quantity productionAverageRange = IsZero(completedRangeDuration) || IsZero(completedRangeQuantity) ? quantityZero : new Quantity(progressItem, (completedRangeQuantity.StoredValue / completedRangeDuration), ViewDependentValueType.Money);
				productionCalculator.SetAverageRange(values, productionAverageRange);

				// Most recent
				Quantity productionMostRecent = IsZero(mostRecentQuantity) || IsZero(mostRecentDuration) ? quantityZero : new Quantity(progressItem, (mostRecentQuantity.StoredValue / mostRecentDuration), ViewDependentValueType.Money);
				// The most recent rate comes from the totals of the period holding the last
				// productive date.
				productionCalculator.SetMostRecent(values, productionMostRecent);

				// Variances are computed only for items with planned production. The else branch
				// only resets the percentages.
				if (progressItem.IsPlannedProductionSupported)
				{
					// Planned
					Quantity productionPlanned = productionCalculator.GetPlanned(progressItem);

					// Average
					var productionAverageVariance = IsZero(completedQuantity) ? quantityZero : GetVariance(productionPlanned, productionAverage, false, progressItem);
					// With no completed quantity, the variance is the zero object, not a
					// comparison against a zero rate.
					productionCalculator.SetAverageVariance(values, productionAverageVariance);

					// GetVariancePercent returns 0 when either the variance or the planned rate is
					// zero.
					double productionAverageVariancePercent = GetVariancePercent(productionAverageVariance, productionPlanned);
					productionCalculator.SetAverageVariancePercent(values, productionAverageVariancePercent);

					// Most recent
					var productionMostRecentVariance = IsZero(completedQuantity) ? quantityZero : GetVariance(productionPlanned, productionMostRecent, false, progressItem);
					productionCalculator.SetMostRecentVariance(values, productionMostRecentVariance);

					double productionMostRecentVariancePercent = GetVariancePercent(productionMostRecentVariance, productionPlanned);
					productionCalculator.SetMostRecentVariancePercent(values, productionMostRecentVariancePercent);

					// Current Budget
					Quantity productionBudget = productionCalculator.GetBudget(progressItem);

					// Average
					productionAverageVariance = IsZero(completedQuantity) ? quantityZero : GetVariance(productionBudget, productionAverage, false, progressItem);
					// The current-budget variants compare the same average and most-recent rates
					// against the budget rate.
					productionCalculator.SetAverageVarianceBudget(values, productionAverageVariance);

					// The budget percentages are forced to 0 when no quantity is complete.
					productionAverageVariancePercent = IsZero(completedQuantity) ? 0 : GetVariancePercent(productionAverageVariance, productionBudget);
					productionCalculator.SetAverageVariancePercentBudget(values, productionAverageVariancePercent);

					// Most recent
					productionMostRecentVariance = IsZero(completedQuantity) ? quantityZero : GetVariance(productionBudget, productionMostRecent, false, progressItem);
					productionCalculator.SetMostRecentVarianceBudget(values, productionMostRecentVariance);

					productionMostRecentVariancePercent = IsZero(completedQuantity) ? 0 : GetVariancePercent(productionMostRecentVariance, productionBudget);
					productionCalculator.SetMostRecentVariancePercentBudget(values, productionMostRecentVariancePercent);
				}
				else
				{
					// Only the four percentages are reset here. The variance quantities keep
					// whatever values they already hold.
					productionCalculator.SetAverageVariancePercent(values, 0);
					productionCalculator.SetAverageVariancePercentBudget(values, 0);
					productionCalculator.SetMostRecentVariancePercent(values, 0);
					productionCalculator.SetMostRecentVariancePercentBudget(values, 0);
				}
			}
			else
			{
				// Average
				var productionAverage = IsZero(completedDuration) || IsZero(completedQuantity) ? unitQuantityZero : new UnitQuantity(progressItem, completedDuration / completedQuantity.StoredValue, ViewDependentValueType.Money);
				// The ratio is inverted in this branch, giving duration per unit of quantity.
				productionCalculator.SetAverage(values, productionAverage);

				// The in-range duration per unit uses only the details inside the current range.
				var productionAverageRange = IsZero(completedRangeDuration) || IsZero(completedRangeQuantity) ? unitQuantityZero : new UnitQuantity(progressItem, completedRangeDuration / completedRangeQuantity.StoredValue, ViewDependentValueType.Money);
				productionCalculator.SetAverageRange(values, productionAverageRange);

				// Most recent
				var productionMostRecent = IsZero(mostRecentQuantity) || IsZero(mostRecentDuration) ? unitQuantityZero : new UnitQuantity(progressItem, mostRecentDuration / mostRecentQuantity.StoredValue, ViewDependentValueType.Money);
				productionCalculator.SetMostRecent(values, productionMostRecent);

				// The same planned and budget comparisons follow, passing true for
				// plannedMinusActual where the unit-per-duration branch passes false.
				if (progressItem.IsPlannedProductionSupported)
				{
					// Planned
					UnitQuantity productionPlanned = (UnitQuantity) productionCalculator.GetPlanned(progressItem);

					// Average
					var var = IsZero(completedQuantity) ? unitQuantityZero : GetVariance(productionPlanned, productionAverage, true, progressItem);
					// The planned rate is cast to UnitQuantity, so the calculator's GetPlanned
					// must return one for these columns.
					productionCalculator.SetAverageVariance(values, var);
					// The percent is the variance over the planned rate, and 0 when either is
					// zero.
					double percent = GetVariancePercent(var, productionPlanned);
					productionCalculator.SetAverageVariancePercent(values, percent);

					// Most recent
					var = IsZero(completedQuantity) ? unitQuantityZero : GetVariance(productionPlanned, productionMostRecent, true, progressItem);
					productionCalculator.SetMostRecentVariance(values, var);
					percent = GetVariancePercent(var, productionPlanned);
					productionCalculator.SetMostRecentVariancePercent(values, percent);

					// Current Budget
					UnitQuantity productionBudget = (UnitQuantity) productionCalculator.GetBudget(progressItem);

					// Average
					var = IsZero(completedQuantity) ? unitQuantityZero : GetVariance(productionBudget, productionAverage, true, progressItem);
					productionCalculator.SetAverageVarianceBudget(values, var);
					// As in the other branch, the budget percent is 0 when no quantity is
					// complete.
					percent = IsZero(completedQuantity) ? 0 : GetVariancePercent(var, productionBudget);
					productionCalculator.SetAverageVariancePercentBudget(values, percent);

					// Most recent
					var = IsZero(completedQuantity) ? unitQuantityZero : GetVariance(productionBudget, productionMostRecent, true, progressItem);
					productionCalculator.SetMostRecentVarianceBudget(values, var);
					percent = IsZero(completedQuantity) ? 0 : GetVariancePercent(var, productionBudget);
					productionCalculator.SetMostRecentVariancePercentBudget(values, percent);
				}
				else
				{
					// Without planned production support, only the percentages are reset, as in
					// the other branch.
					productionCalculator.SetAverageVariancePercent(values, 0);
					productionCalculator.SetAverageVariancePercentBudget(values, 0);
					productionCalculator.SetMostRecentVariancePercent(values, 0);
					productionCalculator.SetMostRecentVariancePercentBudget(values, 0);
				}
			}
		}
		

		// 7.95 Forecasting

		internal static void RecalculateForecast(ProgressItem progressItem, ProgressItemDateFilteredValues values)
		{
			// Builds forecast rates, man and equipment hour forecasts with their variances, and
			// then forecast costs. It reads values filled by Recalculate (averages, range
			// averages, most-recent rates, remaining quantity, actual costs), so it must run after
			// Recalculate for the same values object.
			var job = progressItem.JobAttachedTo;
			var quantityZero = progressItem.ZeroQuantityObject;
			var unitQuantityZero = progressItem.ZeroUnitQuantityObject;
			var forecastMethod = progressItem.ForecastMethod;

			// No forecasting
			if (forecastMethod.IsNone)
			{
				// clear values
				values.DaysPerUMForecast = unitQuantityZero;
				// With no forecast method, every forecast rate is set to a zero object and every
				// forecast hour figure to 0.
				values.ShiftsPerUMForecast = unitQuantityZero;
				values.HoursPerUMForecast = unitQuantityZero;
				values.ManHoursPerUMForecast = unitQuantityZero;
				values.EquipHoursPerUMForecast = unitQuantityZero;
				values.UMPerDayForecast = quantityZero;
				values.UMPerShiftForecast = quantityZero;
				values.UMPerHourForecast = quantityZero;
				values.UMPerManHourForecast = quantityZero;
				values.UMPerEquipHourForecast = quantityZero;
				values.ManHoursForecast = 0;
				values.ManHoursForecastVariance = 0;
				values.ManHoursForecastVariancePercent = 0;
				values.CurrentBudgetManHoursForecastVariance = 0;
				values.CurrentBudgetManHoursForecastVariancePercent = 0;
				values.EquipHoursForecast = 0;
				values.EquipHoursForecastVariance = 0;
				values.EquipHoursForecastVariancePercent = 0;

				// Forecast costs are dropped and the variance columns are hidden.
				values.ForecastTotalCosts = null;
				values.HideForecastVariance = true;
				return;
			}

			// Any real method shows forecast variances again.
			values.HideForecastVariance = false;

			// Children are used only by the subordinate forecasts, which sum their values.
			var children = progressItem.GetChildren(false, false).OfType<ProgressItem>().ToList();
			// The same date-filtered details as in Recalculate, used for most-recent rates and
			// productive hours.
			var details = GetSortedDetailsFiltered(progressItem).ToList();
			
			// These stay null when no branch sets them, as happens for plug and subordinate
			// forecasting, which take other paths below.
			UnitQuantity forecastManHoursPerUM = null;
			UnitQuantity forecastEquipHoursPerUM = null;

			// Sets quantity remaining anew based on currentbudget versus planned when recalculating forecasts
			var quantityRemaining = job.IsPercentCompleteByCurrentBudget && job.IsOriginalBudgetEstablished ? values.CurrentBudgetQuantityRemaining : values.QuantityRemaining;

			// Planned forecasting copies the rate fields only when the item supports planned
			// production, but the hour rates are always set.
			if (forecastMethod.IsPlanned)
			{
				// Without planned production support, the ten forecast rate fields keep their
				// previous values.
				if (progressItem.IsPlannedProductionSupported)
				{
					values.DaysPerUMForecast = progressItem.DaysPerUMPlanned;
					values.ShiftsPerUMForecast = progressItem.ShiftsPerUMPlanned;
					values.HoursPerUMForecast = progressItem.HoursPerUMPlanned;
					values.ManHoursPerUMForecast = progressItem.ManHoursPerUMPlanned;
					values.EquipHoursPerUMForecast = progressItem.EquipHoursPerUMPlanned;
					values.UMPerDayForecast = progressItem.UMPerDayPlanned;
					values.UMPerShiftForecast = progressItem.UMPerShiftPlanned;
					values.UMPerHourForecast = progressItem.UMPerHourPlanned;
					values.UMPerManHourForecast = progressItem.UMPerManHourPlanned;
					values.UMPerEquipHourForecast = progressItem.UMPerEquipHourPlanned;
				}

				forecastManHoursPerUM = progressItem.ManHoursPerUMPlanned;
				forecastEquipHoursPerUM = progressItem.EquipHoursPerUMPlanned;
			}
			else if (forecastMethod.IsCurrentBudget) // 6.8 current budget
			{
				// The current-budget rate fields are copied only for items that support a budget.
				if (progressItem.IsBudgetSupported)
				{
					values.DaysPerUMForecast = progressItem.DaysPerUMCurrentBudget;
					values.ShiftsPerUMForecast = progressItem.ShiftsPerUMCurrentBudget;
					values.HoursPerUMForecast = progressItem.HoursPerUMCurrentBudget;
					values.ManHoursPerUMForecast = progressItem.ManHoursPerUMCurrentBudget;
					values.EquipHoursPerUMForecast = progressItem.EquipHoursPerUMCurrentBudget;
					values.UMPerDayForecast = progressItem.UMPerDayCurrentBudget;
					values.UMPerShiftForecast = progressItem.UMPerShiftCurrentBudget;
					values.UMPerHourForecast = progressItem.UMPerHourCurrentBudget;
					values.UMPerManHourForecast = progressItem.UMPerManHourCurrentBudget;
					values.UMPerEquipHourForecast = progressItem.UMPerEquipHourCurrentBudget;
				}

				forecastManHoursPerUM = progressItem.ManHoursPerUMCurrentBudget;
				forecastEquipHoursPerUM = progressItem.EquipHoursPerUMCurrentBudget;
			}
			else if (forecastMethod.IsAverage && (progressItem.ForecastAverageRangeOption != (int)ProgressItem.ForecastAverageRangeOptions.None))
			{
				// Average forecasting with a range option uses the range averages. This branch
				// comes before the plain average one because IsAverage would also match there.
				values.DaysPerUMForecast = values.DaysPerUMAverageRange;
				values.ShiftsPerUMForecast = values.ShiftsPerUMAverageRange;
				values.HoursPerUMForecast = values.HoursPerUMAverageRange;
				values.ManHoursPerUMForecast = values.ManHoursPerUMAverageRange;
				values.EquipHoursPerUMForecast = values.EquipHoursPerUMAverageRange;
				values.UMPerDayForecast = values.UMPerDayAverageRange;
				values.UMPerShiftForecast = values.UMPerShiftAverageRange;
				values.UMPerHourForecast = values.UMPerHourAverageRange;
				values.UMPerManHourForecast = values.UMPerManHourAverageRange;
				values.UMPerEquipHourForecast = values.UMPerEquipHourAverageRange;

				// The forecast hour rates then take the range averages as well.
				forecastManHoursPerUM = values.ManHoursPerUMAverageRange;
				forecastEquipHoursPerUM = values.EquipHoursPerUMAverageRange;
			}
			else if (forecastMethod.IsSubordinates || forecastMethod.IsAverage)
			{
				// Subordinate forecasting also fills the rate fields from the overall averages,
				// but its hours come from children below.
				values.DaysPerUMForecast = values.DaysPerUMAverage;
				values.ShiftsPerUMForecast = values.ShiftsPerUMAverage;
				values.HoursPerUMForecast = values.HoursPerUMAverage;
				values.ManHoursPerUMForecast = values.ManHoursPerUMAverage;
				values.EquipHoursPerUMForecast = values.EquipHoursPerUMAverage;
				values.UMPerDayForecast = values.UMPerDayAverage;
				values.UMPerShiftForecast = values.UMPerShiftAverage;
				values.UMPerHourForecast = values.UMPerHourAverage;
				values.UMPerManHourForecast = values.UMPerManHourAverage;
				values.UMPerEquipHourForecast = values.UMPerEquipHourAverage;

				forecastManHoursPerUM = values.ManHoursPerUMAverage;
				forecastEquipHoursPerUM = values.EquipHoursPerUMAverage;
			}
			else if (forecastMethod.IsMostRecent)
			{
				// Most-recent forecasting copies the stored most-recent rates, but recomputes the
				// hour rates from the details.
				values.DaysPerUMForecast = values.DaysPerUMMostRecent;
				values.ShiftsPerUMForecast = values.ShiftsPerUMMostRecent;
				values.HoursPerUMForecast = values.HoursPerUMMostRecent;
				values.ManHoursPerUMForecast = values.ManHoursPerUMMostRecent;
				values.EquipHoursPerUMForecast = values.EquipHoursPerUMMostRecent;
				values.UMPerDayForecast = values.UMPerDayMostRecent;
				values.UMPerShiftForecast = values.UMPerShiftMostRecent;
				values.UMPerHourForecast = values.UMPerHourMostRecent;
				values.UMPerManHourForecast = values.UMPerManHourMostRecent;
				values.UMPerEquipHourForecast = values.UMPerEquipHourMostRecent;

				// These come from the item's own methods applied to the filtered details, not from
				// the stored most-recent rates.
				forecastManHoursPerUM = progressItem.GetMostRecentManHoursPerUM(details);
				forecastEquipHoursPerUM = progressItem.GetMostRecentEquipHoursPerUM(details);
			}
			else if (forecastMethod.IsDetailed)
			{
				// Detailed forecasting takes only the hour rates, from the forecast item's
				// summaries. The rate fields are left untouched.
				forecastManHoursPerUM = new UnitQuantity(progressItem, progressItem.ForecastItem.ManHoursPerUMSummary);
				forecastEquipHoursPerUM = new UnitQuantity(progressItem, progressItem.ForecastItem.EquipHoursPerUMSummary);
			}

			// Use the completed quantity man hours plus the forecasted man-hours
			// if there are details associated, use their compontents too.

			var productiveValues = details.Aggregate(new {MH = 0d, EH = 0d}, (h, d) => ProgressItem.IsProductive(d, true)
			                                                                   	? new {MH = h.MH + d.ManHours, EH = h.EH + d.EquipHours}
			                                                                   	: h);

			// When the item has no progress recorded itself, its children's completed hours stand
			// in for work done. Otherwise only its own details count.
			var actualValues = progressItem.HasProgressRecorded
			                   	? new {MH = 0d, EH = 0d}
			                   	: progressItem.ChildrenWithProgressRecorded
			                   	              .OfType<ProgressItem>()
			                   	              .Aggregate(new {MH = 0d, EH = 0d},
			                   	                         (h, pi) => new
			                   	                         	{
			                   	                         		MH = h.MH + pi.DateFilteredValues.ManHoursComplete,
			                   	                         		EH = h.EH + pi.DateFilteredValues.EquipHoursComplete,
			                   	                         	});

			// MH forecast
			if (forecastMethod.IsSubordinates)
			{
				// Subordinate forecasting sums the man hour forecasts of the children the item
				// selects for it.
				values.ManHoursForecast = progressItem.GetChildrenForForecastIsSubordinates(children)
				                                      .Aggregate(0d, (mh, c) => mh + c.DateFilteredValues.ManHoursForecast);
			}
			else if (forecastMethod.IsPlug)
			{
				// Plug forecasting takes the plug's date-filtered man hours, or 0 when there is no
				// plug.
				values.ManHoursForecast = progressItem.PlugForecast == null ? 0 : progressItem.PlugForecast.GetDateFilteredManHoursForecast();
			}
			else
			{
				// Forecast equals hours done plus rate times remaining quantity. For example, 120
				// done plus 0.5 × 80 remaining gives 160.
				values.ManHoursForecast = CalculateForecastValue(productiveValues.MH + actualValues.MH, forecastManHoursPerUM, quantityRemaining);
			}

			// Forecast variance for man-hours
			values.ManHoursForecastVariance = GetVariance(progressItem.ManHoursPlanned, values.ManHoursForecast, true);
			// Example: 150 planned against a forecast of 160 gives a variance of −10, which is
			// about −6.67 percent.
			values.ManHoursForecastVariancePercent = GetVariancePercent(values.ManHoursForecastVariance, progressItem.ManHoursPlanned);

			// The same variance is computed against the current budget man hours.
			values.CurrentBudgetManHoursForecastVariance = GetVariance(progressItem.CurrentBudgetManHours, values.ManHoursForecast, true);
			values.CurrentBudgetManHoursForecastVariancePercent = GetVariancePercent(values.CurrentBudgetManHoursForecastVariance, progressItem.CurrentBudgetManHours);

			// EH forecast
			if (forecastMethod.IsSubordinates)
			{
				// Equipment hours follow the same subordinate summation as man hours.
				values.EquipHoursForecast = progressItem.GetChildrenForForecastIsSubordinates(children)
				                                        .Aggregate(0d, (eh, c) => eh + c.DateFilteredValues.EquipHoursForecast);
			}
			else
			{
				// A plug gives no equipment forecast of its own, so a planned or current-budget
				// rate is used instead.
				if (forecastMethod.IsPlug)
				{
					// The current-budget rate is used only when percent complete is by current
					// budget and an original budget exists.
					forecastEquipHoursPerUM = (job.IsPercentCompleteByCurrentBudget && job.IsOriginalBudgetEstablished ? progressItem.EquipHoursPerUMCurrentBudget : progressItem.EquipHoursPerUMPlanned);
				}

				// Equipment forecast equals equipment hours done plus rate times remaining
				// quantity.
				values.EquipHoursForecast = CalculateForecastValue(productiveValues.EH + actualValues.EH, forecastEquipHoursPerUM, quantityRemaining);
			}

			// Forecast variance for equipment-hours
			values.EquipHoursForecastVariance = GetVariance(progressItem.EquipHoursPlanned, values.EquipHoursForecast, true);
			// The percent is 0 when planned equipment hours are zero.
			values.EquipHoursForecastVariancePercent = GetVariancePercent(values.EquipHoursForecastVariance, progressItem.EquipHoursPlanned);

			// Receives the same remaining quantity, so the forecast costs match the forecast
			// hours.
			CalculateForecastCosts(progressItem, values, children, details, quantityRemaining);
		}

		/// <summary>
		/// Builds the forecast cost array. Plug forecasting takes the plug's costs, subordinate
		/// forecasting sums the children's forecasts, and every other method adds actual costs to
		/// remaining quantity times a unit cost for the method. A result with every category zero
		/// is stored as null.
		/// </summary>
		private static void CalculateForecastCosts(ProgressItem progressItem, ProgressItemDateFilteredValues values,
		                                           IList<ProgressItem> children, IEnumerable<ProgressItemDetail> details, Quantity quantityRemaining)
		{
			var job = progressItem.JobAttachedTo;
			var quantityZero = progressItem.ZeroQuantityObject;
			var unitQuantityZero = progressItem.ZeroUnitQuantityObject;
			var forecastMethod = progressItem.ForecastMethod;

			// No forecasting selected.
			if (forecastMethod.IsNone)
			{
				// With no method the costs are null, matching the clearing done in
				// RecalculateForecast.
				values.ForecastTotalCosts = null;
				return;
			}

			// Actual costs

			var forecastTotalCosts = InitializeCostsArray(null);

			// A fresh array is used, so the plug's costs are added onto zeros.
			if (forecastMethod.IsPlug)
			{
				// A missing plug, or a plug without costs, leaves a zero array, which is cleared
				// to null at the end.
				var plugCosts = progressItem.PlugForecast == null ? null : progressItem.PlugForecast.GetDateFilteredForecastTotalCosts();
				if (plugCosts != null)
				{
					for (int i = 0; i < plugCosts.Length; i++)
					{
						forecastTotalCosts[i] += plugCosts[i];
					}
				}
			}
			else if (forecastMethod.IsSubordinates)
			{
				// Children's null forecast arrays are handled inside AddCosts.
				AddCosts(ref forecastTotalCosts, progressItem.GetChildrenForForecastIsSubordinates(children), item => item.DateFilteredValues.ForecastTotalCosts);
			}
			else
			{
				// Actual costs are included in 'FORECAST' costs.

				var actualTotalCosts = values.ActualTotalCosts;
				// Actual costs go into the forecast first, so a forecast is never below actual
				// cost.
				if (actualTotalCosts != null)
				{
					for (int i = 0; i < actualTotalCosts.Length; i++)
					{
						forecastTotalCosts[i] += actualTotalCosts[i];
					}
				}

				// Don't add any estimates if quantity remaining is zero...
				if (quantityRemaining.StoredValue != 0)
				{
					// The selected method must set both the costs and the quantity they cover, or
					// no estimate is added.
					double[] forecastUnitCosts = null;
					double? forecastUnitQuantity = null;

					// Planned forecasting scales the planned costs by the planned quantity.
					if (forecastMethod.IsPlanned)
					{
						forecastUnitCosts = progressItem.GetTotalCostsPlanned();
						forecastUnitQuantity = progressItem.QuantityPlanned.StoredValue;
					}
					else if (forecastMethod.IsCurrentBudget)
					{
						// The current-budget costs are assigned from the call's return value.
						forecastUnitCosts = progressItem.GetCurrentBudgetTotalCosts(ref forecastUnitCosts); // 6.8
						forecastUnitQuantity = progressItem.CurrentBudgetQuantity.StoredValue;
					}
					else if (forecastMethod.IsMostRecent)
					{
						// Most-recent costs come with their own quantity through the out
						// parameter.
						forecastUnitCosts = progressItem.GetMostRecentTotalCosts(details, out forecastUnitQuantity);
					}
					else if (forecastMethod.IsAverage)
					{
						// The range option is set.
						if (progressItem.ForecastAverageRangeOption == (int)ProgressItem.ForecastAverageRangeOptions.None)
						{
							// Without a range option, the divisor is all actual costs over all
							// completed quantity.
							forecastUnitCosts = values.ActualTotalCosts;
							forecastUnitQuantity = values.QuantityComplete.StoredValue;
						}
						else
						{
							// With a range option, only the in-range costs and quantity gathered
							// in Recalculate are used.
							forecastUnitCosts = values.ActualTotalCostsRange;
							forecastUnitQuantity = values.QuantityCompleteRange.StoredValue;
						}

					}
					else if (forecastMethod.IsDetailed)
					{
						// Detailed forecasting uses the forecast item's costs over its take-off
						// quantity.
						forecastUnitCosts = progressItem.ForecastItem.GetTotalCosts();
						forecastUnitQuantity = progressItem.ForecastItem.TakeOffQuantity.StoredValue;
					}

					// do division
					if (forecastUnitCosts != null && forecastUnitQuantity.HasValue == true)
					{
						// Example: 40 remaining over a unit quantity of 100 gives 0.4, so 5000 of
						// category cost adds 2000.
						double val = GetGoodValue(quantityRemaining.StoredValue / forecastUnitQuantity.Value);
						for (int i = 0; i < forecastTotalCosts.Length; i++)
						{
							forecastTotalCosts[i] += GetGoodValue(val * forecastUnitCosts[i]);
						}
					}
				}
			} // endif mtd

			// clear null values
			if (forecastTotalCosts != null)
			{
				// An array with no non-zero entry becomes null, so "no forecast cost" has a single
				// representation.
				if (forecastTotalCosts.Any(c => IsZero(c) == false) == false) forecastTotalCosts = null;
			}

			// This overwrites any forecast costs set earlier on the values.
			values.ForecastTotalCosts = forecastTotalCosts;
		}

		/// <summary>
		/// Adds rate times remaining quantity to the completed amount. The rate must be non-null.
		/// </summary>
		private static double CalculateForecastValue(double completedValue, UnitQuantity unitValue, Quantity quantityRemaining)
		{
			// GetGoodValue is applied only to the projected part, never to the completed value.
			return completedValue + GetGoodValue(unitValue.StoredValue * quantityRemaining.StoredValue);
		}
		

		/// <summary>
		/// Replaces actual and forecast costs with accrued ones. Items with their own costs or
		/// progress accrue each accrued category's planned cost by percent complete, plus
		/// ignore-accrual costs. Other items sum their children's actual and forecast costs. Both
		/// arrays are always new, so earlier arrays on the values are dropped.
		/// </summary>
		internal static void ApplyAccrued(ProgressItem progressItem, ProgressItemDateFilteredValues values, double quantityCompletePercent)
		{
			// The job only matters in the else branch, where account tracking decides whether
			// children are summed.
			var job = progressItem.JobAttachedTo;

			// Init to zero
			var accruedActual = InitializeCostsArray(null);
			// Both arrays start at zero, so categories that do not accrue stay zero in the first
			// branch.
			var accruedForecast = InitializeCostsArray(null);

			// If has costs recorded
			if (progressItem.HasCostsRecorded || (progressItem.IsLeaf == true) || (progressItem.HasProgressRecorded && progressItem.GetChildren(false, true).Count == 0))
			{
				// A percentage of 40 becomes 0.4 complete and 0.6 remaining.
				double quantityComplete = (quantityCompletePercent / 100);
				double quantityRemaining = 1 - quantityComplete;
				// This multiplier stays 1 unless forecasting by current budget.
				double currentBudgetQuantityRemainingForecast = 1;

				// Revises the accrued forecast upon change to current budget.
				if (progressItem.ForecastMethod.IsCurrentBudget)
				{
					// Remaining budget cost is scaled by planned over budget quantity. For
					// example, 100 planned and 125 budgeted give 0.8.
					currentBudgetQuantityRemainingForecast = GetGoodValue(progressItem.QuantityPlanned / progressItem.CurrentBudgetQuantity);
				}

				// This becomes true once any category accrues, and only then are totals
				// summarized.
				bool containsAccruedCostCategory = false;

				// Either array may be null, and the matching category costs then count as 0.
				var totalCostsPlanned = progressItem.GetTotalCostsPlanned();
				// The remaining part uses budget costs when forecasting by current budget, and
				// planned costs otherwise.
				var totalCostsBudget = progressItem.ForecastMethod.IsCurrentBudget ? progressItem.GetCurrentBudgetTotalCosts() : totalCostsPlanned;

				var ignoreAccrualTotalCosts = values.IgnoreAccrualTotalCosts;

				// Only top-level categories are visited. TopLevelCategoryIndices maps each
				// position to its cost column.
				int numCategories = CostCategoryManager.TopLevelCategoryIndices.Length;
				for (int i = 0; i < numCategories; i++)
				{
					// The accrual test uses the position i, while the arrays are indexed by
					// colIndex.
					if (AppConfiguration.Instance.IsAccruedCostCategory(i) == false)
					{
						continue;
					}

					int colIndex = CostCategoryManager.TopLevelCategoryIndices[i];

					double forecastTotalCost = totalCostsPlanned != null ? totalCostsPlanned[colIndex] : 0;
					double budgetTotalCost = totalCostsBudget != null ? totalCostsBudget[colIndex] : 0;

					// Example: 1000 planned at 40 percent accrues 400 to date.
					double accruedTotal = forecastTotalCost * quantityComplete;
					// With 0.6 remaining, a budget of 1000 and a multiplier of 1, 600 remains.
					double accruedTotalRemaining = budgetTotalCost * quantityRemaining * currentBudgetQuantityRemainingForecast;
					double ignoreAccrualTotal = ignoreAccrualTotalCosts != null ? ignoreAccrualTotalCosts[colIndex] : 0;
					// Adding 50 of ignore-accrual cost gives an actual of 450 and a forecast of
					// 400 + 600 + 50 = 1050.
					double accruedTotalActual = accruedTotal + ignoreAccrualTotal;
					double accruedTotalForecast = accruedTotal + accruedTotalRemaining + ignoreAccrualTotal;

					var costCategory = CostCategoryManager.GetCostCategory(colIndex);
					var other = costCategory.Other;

					// When the category has an Other subcategory, the whole amount goes there. The
					// category itself and its children are cleared first.
					if (other != null)
					{
						// Put all in other
						accruedActual[colIndex] = 0;
						accruedForecast[colIndex] = 0;

						CostCategoryManager.ClearChildCosts(accruedActual, costCategory);
						CostCategoryManager.ClearChildCosts(accruedForecast, costCategory);

						// Other's own index receives the figures, and the summarize step below
						// rolls them back up.
						accruedActual[other.Index] = accruedTotalActual;
						accruedForecast[other.Index] = accruedTotalForecast;
					}
					else
					{
						// Without an Other subcategory, the amounts sit directly on the category
						// column.
						accruedActual[colIndex] = accruedTotalActual;
						accruedForecast[colIndex] = accruedTotalForecast;
					}
					containsAccruedCostCategory = true;
				}

				if (containsAccruedCostCategory == true)
				{
					// Recalc totals
					CostCategoryManager.Summarize(accruedActual);
					// Summarize recomputes the parent totals from the entries just written.
					CostCategoryManager.Summarize(accruedForecast);
				}
			}
			else
			{
				// Zero out
				Array.Clear(accruedActual, 0, accruedActual.Length);
				// The arrays are already new zero arrays, so clearing them again changes nothing.
				Array.Clear(accruedForecast, 0, accruedForecast.Length);

				// Account: Add child leaf item values accrued to date
				// Budget account: include loose cost items
				// or Budget account or account: folders
				if ((progressItem is CostItemProgressItem == true) || !job.IsTrackingByAccount)
				{
					// Cost item items, or any item when not tracking by account, take the sum of
					// their direct children. Account items otherwise keep zeros.
					var children = progressItem.ChildProgressItems;
					if (children.Count > 0)
					{
						// Every category is summed, not only top-level ones, so subcategory
						// columns are filled as well.
						foreach (CostCategory cc in CostCategoryManager.CostCategories)
						{
							int colIndex = cc.Index;

							foreach (ProgressItem item in children)
							{
								// These read child values, so children must already hold their
								// accrued results.
								accruedActual[colIndex] += item.DateFilteredValues.GetTotalCostActual(colIndex);
								accruedForecast[colIndex] += item.DateFilteredValues.GetTotalCostForecast(colIndex);
							}
						}
					}
				}
			}

			// Set values
			values.ActualTotalCosts = accruedActual;
			// The accrued forecast replaces the array CalculateForecastCosts produced.
			values.ForecastTotalCosts = accruedForecast;
		}
		
		// private helper methods

		private static bool IsZero(double value)
		{
			// The zero test is delegated to BusinessObject, so the same tolerance applies
			// everywhere in this calculator.
			return BusinessObject.IsZero(value);
		}

		private static bool IsZero(Quantity quantity)
		{
			// The Quantity overload delegates to BusinessObject in the same way.
			return BusinessObject.IsZero(quantity);
		}

		private static bool IsLessThanOrEqualToZero(double value)
		{
			// Uses the same shared tolerance as the zero checks.
			return BusinessObject.IsLessThanOrEqualToZero(value);
		}

		private static bool IsLessThanOrEqualToZero(Quantity quantity)
		{
			// The Quantity overload of the same check.
			return BusinessObject.IsLessThanOrEqualToZero(quantity);
		}

		private static bool IsNull(DateTime dt)
		{
			// Dates equal to EmptyDateTime count as unset.
			return DataAccessManager.EmptyDateTime.Equals(dt);
		}

		private static double GetVariance(double planned, double actual, bool plannedMinusActual)
		{
			// With plannedMinusActual true this gives planned − actual, for example 5 − 6 = −1.
			// Near-zero results become exactly 0.
			double var = plannedMinusActual ? (planned - actual) : (actual - planned);
			if (!IsZero(var))
			{
				return var;
			}
			return 0;
		}

		private static double GetVariancePercent(double planned, double actual, bool plannedMinusActual)
		{
			// Returns 0 for a zero plan instead of dividing by it.
			if (IsZero(planned))
			{
				return 0;
			}

			double var = GetVariance(planned, actual, plannedMinusActual);
			if (!IsZero(var))
			{
				// Example: with planned 50 and actual 40, the variance of 10 gives 20 percent.
				return ((var * 100) / planned);
			}
			return 0;
		}

		private static double GetVariancePercent(double variance, double planned)
		{
			// Returns 0 if either input is zero. For example, a variance of −10 over 150 gives
			// about −6.67.
			if (!IsZero(variance) && !IsZero(planned))
			{
				return ((variance * 100) / planned);
			}
			return 0;
		}

		private static Quantity GetVariance(Quantity planned, Quantity actual, bool plannedMinusActual, ProgressItem progressItem)
		{
			// Rate variances are computed by the progress item itself.
			return progressItem.GetVariance(planned, actual, plannedMinusActual);
		}

		private static UnitQuantity GetVariance(UnitQuantity planned, UnitQuantity actual, bool plannedMinusActual, ProgressItem progressItem)
		{
			// The UnitQuantity overload delegates to the progress item in the same way.
			return progressItem.GetVariance(planned, actual, plannedMinusActual);
		}

		private static double GetVariancePercent(Quantity variance, Quantity planned)
		{
			// Compares stored values only, so the two quantities should share a unit basis.
			return GetVariancePercent(variance.StoredValue, planned.StoredValue);
		}

		private static double GetGoodValue(double value)
		{
			// The factory decides the cleaned value, and any near-zero result is then forced to
			// exactly 0.
			double result = ProgressItemFactory.GetFactory().GetGoodValue(value);
			if (!IsZero(result))
			{
				return result;
			}
			return 0;
		}

		/// <summary>
		/// Exposed internally so the profit and forecast code shares ProgressItem's cost summing.
		/// </summary>
		internal static void AddCosts(ref double[] parentCosts, IEnumerable<ProgressItem> children, Func<ProgressItem, double[]> getCosts)
		{
			// parentCosts is passed by ref, so a null parent array can be replaced.
			ProgressItem.AddCosts(ref parentCosts, children, getCosts);
		}

		private static double[] InitializeCostsArray(double[] costs)
		{
			// An existing array is reused and zeroed, so its reference stays the same.
			if (costs == null)
			{
				// A new array is sized by CostCategoryManager.
				costs = CostCategoryManager.CreateCostsArray();
			}
			else
			{
				Array.Clear(costs, 0, costs.Length);
			}
			return costs;
		}

		private static DateTime GetMostRecentDetailDate(List<ProgressItemDetail> sortedDetails)
		{
			// An empty list returns EmptyDateTime.
			var date = DataAccessManager.EmptyDateTime;

			if (sortedDetails.Count > 0)
			{
				// The list is ordered by period start, so this is the end of the latest-starting
				// detail.
				date = sortedDetails[sortedDetails.Count - 1].PeriodEnd;
			}

			return date;
		}

		private static DateTime GetLastProductiveDay(List<ProgressItemDetail> sortedDetails, bool ignoreDuration)
		{
			// Takes the last productive detail in start order. With no productive detail, the
			// result is EmptyDateTime.
			ProgressItemDetail lastProductiveDetail = sortedDetails.OfType<ProgressItemDetail>().LastOrDefault(d => ProgressItem.IsProductive(d, ignoreDuration));

			if (lastProductiveDetail == null)
			{
				return DataAccessManager.EmptyDateTime;
			}

			// The end of that period serves as the date that selects the most-recent production
			// details.
			return lastProductiveDetail.PeriodEnd;
		}

		private static List<ProgressItemDetail> GetSortedDetailsFiltered(ProgressItem progressItem)
		{
			// A new list is built, so callers can hold it without affecting the item's own detail
			// list.
			var detailList = new List<ProgressItemDetail>();

			// The filter settings are per job and fetched once per call.
			var settings = ProgressItemFactory.GetFactory().GetDateFilter(progressItem.JobAttachedTo);

			// Order is kept, so the result stays sorted by period start.
			foreach (ProgressItemDetail detail in progressItem.SortedDetails)
			{
				// When the filter is disabled, every detail is kept.
				if (settings.Enabled && !DetailIsIncluded(settings, detail))
				{
					continue;
				}

				detailList.Add(detail);
			}

			return detailList;
		}

		/// <summary>
		/// A detail is kept when its period overlaps the filter window. Either bound may be absent.
		/// </summary>
		internal static bool DetailIsIncluded(ProgressItemFactory.DateFilterSettings settings, ProgressItemDetail detail)
		{
			// A period ending on the start date still counts, since only a period ending before it
			// is excluded.
			if (settings.StartDate.HasValue && (detail.PeriodEnd < settings.StartDate))
			{
				return false;
			}

			// A period starting after the end date is excluded. One starting on the end date is
			// kept.
			if (settings.EndDate.HasValue && (detail.PeriodStart > settings.EndDate))
			{
				return false;
			}

			// Example: with a window from day 10 to day 20, a period from day 5 to day 12 is kept
			// and one from day 21 to day 25 is not.
			return true;
		}
	}
}
