/*
 * Computes a progress item's forecast hours, forecast costs and variances, its displayed actual
 * and forecast cost arrays (with optional accrual), its date-filtered column values for reports,
 * and a day-by-day production chart series. RecalculateForecast chooses per-unit rates from one
 * source according to ForecastMethod and projects the remaining quantity onto them. It then calls
 * CalculateForecastCosts to fill mForecastTotalCosts, which RecalculateDisplayedTotalCosts later
 * copies into the displayed arrays. For the Subordinates method, the forecast hours and costs of
 * children are read as they stand, so children need recalculating before their parent. The
 * date-filtered values live in DateFilteredValues, which must be created by
 * RecalculateDateFilteredValues before the forecast or lookup methods can use it.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.PayItemServices;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        #region Forecast Methods
        /// <summary>
        /// Recomputes every forecast rate, hour, cost and variance field for this item from its
        /// ForecastMethod. The cost arrays are built by CalculateForecastCosts partway through, and
        /// the total and unit cost figures are read only after that call.
        /// </summary>
        internal void RecalculateForecast()
        {
            // mSuppressEvents is set from the factory's JobReady flag rather than forced on, so
            // outside JobReady handling events fire even if they were suppressed before. The
            // finally block restores the saved value on the early return and on any exception.
            bool suppressEventsPrevious = mSuppressEvents;
            mSuppressEvents = ProgressItemFactory.IsHandlingJobReady;

            try
            {
                // The settings text is refreshed before the None check, so it stays current even
                // when no forecast is made.
                ForecastAverageRangeSettings = GetForecastAverageRangeSettingsText();

                // With no forecast method, every forecast and variance field is zeroed and the
                // cost array is set to null. This matches what CalculateForecastCosts does for
                // None. The remaining steps are skipped.
                if (this.ForecastMethod.IsNone)
                {
                    DaysPerUMForecast = ZeroUnitQuantityObject;
                    ShiftsPerUMForecast = ZeroUnitQuantityObject;
                    HoursPerUMForecast = ZeroUnitQuantityObject;
                    ManHoursPerUMForecast = ZeroUnitQuantityObject;
                    EquipHoursPerUMForecast = ZeroUnitQuantityObject;

                    UMPerDayForecast = ZeroQuantityObject;
                    UMPerShiftForecast = ZeroQuantityObject;
                    UMPerHourForecast = ZeroQuantityObject;
                    UMPerManHourForecast = ZeroQuantityObject;
                    UMPerEquipHourForecast = ZeroQuantityObject;

                    ManHoursForecast = 0;
                    ManHoursForecastVariance = 0;
                    ManHoursForecastVariancePercent = 0;
                    CurrentBudgetManHoursForecastVariance = 0;
                    CurrentBudgetManHoursForecastVariancePercent = 0;

                    EquipHoursForecast = 0;
                    EquipHoursForecastVariance = 0;
                    EquipHoursForecastVariancePercent = 0;

                    mForecastTotalCosts = null;
                    TotalCostForecast = 0;
                    TotalCostForecastVariance = 0;
                    TotalCostForecastVariancePercent = 0;
                    CurrentBudgetTotalCostForecastVariance = 0;
                    CurrentBudgetTotalCostForecastVariancePercent = 0;

                    UnitCostForecast = ZeroUnitQuantityObject;
                    UnitCostForecastVariance = ZeroUnitQuantityObject;
                    UnitCostForecastVariancePercent = 0;
                    CurrentBudgetUnitCostForecastVariance = ZeroUnitQuantityObject;
                    CurrentBudgetUnitCostForecastVariancePercent = 0;

                    return;
                }

                // Both lists are materialised once. The children are used only by the Subordinates
                // paths, and the details are used by the most-recent rates and the
                // productive-hours sum.
                var children = GetChildren(false, false).OfType<ProgressItem>().ToList();
                var details = SortedDetails.OfType<ProgressItemDetail>().ToList();
                // These are the man and equipment hours per unit that get multiplied by the
                // remaining quantity. Each method branch below sets them, except Plug, which sets
                // only the equipment rate, and does so further down.
                UnitQuantity manHoursPerUMForForecastVariance = null;
                UnitQuantity equipHoursPerUMForForecastVariance = null;

                // The current-budget remaining quantity is used only when the job measures percent
                // complete by current budget and an original budget has been established.
                // Otherwise the plain remaining quantity is used. The same choice drives both the
                // hours and cost projections.
                Quantity quantityRemaining =
                    mJob.IsPercentCompleteByCurrentBudget && mJob.IsOriginalBudgetEstablished ?
                    CurrentBudgetQuantityRemaining :
                    QuantityRemaining;

                // The displayed forecast rates are copied only when planned production is
                // supported. The projection rates are taken from the planned values either way.
                if (ForecastMethod.IsPlanned)
                {
                    if (IsPlannedProductionSupported)
                    {
                        DaysPerUMForecast = DaysPerUMPlanned;
                        ShiftsPerUMForecast = ShiftsPerUMPlanned;
                        HoursPerUMForecast = HoursPerUMPlanned;
                        ManHoursPerUMForecast = ManHoursPerUMPlanned;
                        EquipHoursPerUMForecast = EquipHoursPerUMPlanned;

                        UMPerDayForecast = UMPerDayPlanned;
                        UMPerShiftForecast = UMPerShiftPlanned;
                        UMPerHourForecast = UMPerHourPlanned;
                        UMPerManHourForecast = UMPerManHourPlanned;
                        UMPerEquipHourForecast = UMPerEquipHourPlanned;
                    }

                    manHoursPerUMForForecastVariance = ManHoursPerUMPlanned;
                    equipHoursPerUMForForecastVariance = EquipHoursPerUMPlanned;
                }
                else if (ForecastMethod.IsCurrentBudget)
                {
                    // Same pattern as Planned: the displayed rates depend on budget support, but
                    // the projection rates always come from the current budget.
                    if (IsBudgetSupported)
                    {
                        DaysPerUMForecast = DaysPerUMCurrentBudget;
                        ShiftsPerUMForecast = ShiftsPerUMCurrentBudget;
                        HoursPerUMForecast = HoursPerUMCurrentBudget;
                        ManHoursPerUMForecast = ManHoursPerUMCurrentBudget;
                        EquipHoursPerUMForecast = EquipHoursPerUMCurrentBudget;

                        UMPerDayForecast = UMPerDayCurrentBudget;
                        UMPerShiftForecast = UMPerShiftCurrentBudget;
                        UMPerHourForecast = UMPerHourCurrentBudget;
                        UMPerManHourForecast = UMPerManHourCurrentBudget;
                        UMPerEquipHourForecast = UMPerEquipHourCurrentBudget;
                    }

                    manHoursPerUMForForecastVariance = ManHoursPerUMCurrentBudget;
                    equipHoursPerUMForForecastVariance = EquipHoursPerUMCurrentBudget;
                }
                else if (ForecastMethod.IsAverage && ForecastAverageRangeOption != 0)
                {
                    DaysPerUMForecast = DaysPerUMAverageRange;
                    ShiftsPerUMForecast = ShiftsPerUMAverageRange;
                    HoursPerUMForecast = HoursPerUMAverageRange;
                    ManHoursPerUMForecast = ManHoursPerUMAverageRange;
                    EquipHoursPerUMForecast = EquipHoursPerUMAverageRange;

                    UMPerDayForecast = UMPerDayAverageRange;
                    UMPerShiftForecast = UMPerShiftAverageRange;
                    UMPerHourForecast = UMPerHourAverageRange;
                    UMPerManHourForecast = UMPerManHourAverageRange;
                    UMPerEquipHourForecast = UMPerEquipHourAverageRange;

                    manHoursPerUMForForecastVariance = ManHoursPerUMAverageRange;
                    equipHoursPerUMForForecastVariance = EquipHoursPerUMAverageRange;
                }
                else if (ForecastMethod.IsSubordinates || ForecastMethod.IsAverage)
                {
                    // Subordinates shares the average rates for the displayed fields. Its hours
                    // are summed from the children further down instead of being projected.
                    DaysPerUMForecast = DaysPerUMAverage;
                    ShiftsPerUMForecast = ShiftsPerUMAverage;
                    HoursPerUMForecast = HoursPerUMAverage;
                    ManHoursPerUMForecast = ManHoursPerUMAverage;
                    EquipHoursPerUMForecast = EquipHoursPerUMAverage;

                    UMPerDayForecast = UMPerDayAverage;
                    UMPerShiftForecast = UMPerShiftAverage;
                    UMPerHourForecast = UMPerHourAverage;
                    UMPerManHourForecast = UMPerManHourAverage;
                    UMPerEquipHourForecast = UMPerEquipHourAverage;

                    manHoursPerUMForForecastVariance = ManHoursPerUMAverage;
                    equipHoursPerUMForForecastVariance = EquipHoursPerUMAverage;
                }
                else if (ForecastMethod.IsMostRecent)
                {
                    DaysPerUMForecast = DaysPerUMMostRecent;
                    ShiftsPerUMForecast = ShiftsPerUMMostRecent;
                    HoursPerUMForecast = HoursPerUMMostRecent;
                    ManHoursPerUMForecast = ManHoursPerUMMostRecent;
                    EquipHoursPerUMForecast = EquipHoursPerUMMostRecent;

                    UMPerDayForecast = UMPerDayMostRecent;
                    UMPerShiftForecast = UMPerShiftMostRecent;
                    UMPerHourForecast = UMPerHourMostRecent;
                    UMPerManHourForecast = UMPerManHourMostRecent;
                    UMPerEquipHourForecast = UMPerEquipHourMostRecent;

                    // The displayed rates come from the MostRecent properties, but the projection
                    // rates are computed from the detail list by the helper methods.
                    manHoursPerUMForForecastVariance = GetMostRecentManHoursPerUM(details);
                    equipHoursPerUMForForecastVariance = GetMostRecentEquipHoursPerUM(details);
                }
                else if (ForecastMethod.IsDetailed)
                {
                    // The Detailed method sets only the projection rates, taken from the forecast
                    // item's summaries. The displayed rate fields keep whatever values they
                    // already held.
                    manHoursPerUMForForecastVariance = new UnitQuantity(this, ForecastItem.ManHoursPerUMSummary);
                    equipHoursPerUMForForecastVariance = new UnitQuantity(this, ForecastItem.EquipHoursPerUMSummary);
                }

                (double MH, double EH) totalPerformed = details.Aggregate(
                    (MH: 0d, EH: 0d),
                    (h, d) => IsProductive(d, true) ?
                        (h.MH + d.ManHours, h.EH + d.EquipHours) :
                        h);

                (double MH, double EH) newBegin = HasProgressRecorded ? (0, 0) :
                    ChildrenWithProgressRecorded.OfType<ProgressItem>().Aggregate(
                        (MH: 0d, EH: 0d),
                        (h, pi) => (h.MH + pi.ManHoursComplete, h.EH + pi.EquipHoursComplete));

                // totalPerformed sums man and equipment hours over the details that
                // IsProductive(d, true) accepts. When this item has no progress of its own,
                // newBegin starts the completed hours from the children that do have progress.
                // Subordinates then takes the sum of the children's own forecasts, and Plug takes
                // the stored plug value.
                if (this.ForecastMethod.IsSubordinates)
                {
                    ManHoursForecast = GetChildrenForForecastIsSubordinates(children).Aggregate(
                        0d, (mh, c) => mh + c.ManHoursForecast);
                }
                else if (this.ForecastMethod.IsPlug)
                {
                    ManHoursForecast = ManHoursForecastPlug;
                }
                else
                {
                    // Completed hours plus rate times remaining quantity. For example, 120
                    // completed man hours, 0.5 MH per unit and 200 units remaining give 120 + 100
                    // = 220.
                    ManHoursForecast = CalculateForecastValue(totalPerformed.MH + newBegin.MH, manHoursPerUMForForecastVariance, quantityRemaining);
                }

                ManHoursForecastVariance = GetVariance(ManHoursPlanned, ManHoursForecast, true);
                ManHoursForecastVariancePercent = GetVariancePercent(ManHoursForecastVariance, ManHoursPlanned);

                CurrentBudgetManHoursForecastVariance = GetVariance(CurrentBudgetManHours, ManHoursForecast, true);
                CurrentBudgetManHoursForecastVariancePercent = GetVariancePercent(CurrentBudgetManHoursForecastVariance, CurrentBudgetManHours);

                // Equipment hours have no plug value, so Plug projects them like the rate-based
                // methods. It uses the current-budget or planned equipment rate, following the
                // same job test as the remaining quantity.
                if (this.ForecastMethod.IsSubordinates)
                {
                    EquipHoursForecast = GetChildrenForForecastIsSubordinates(children).Aggregate(
                        0d, (eh, c) => eh + c.EquipHoursForecast);
                }
                else
                {
                    if (this.ForecastMethod.IsPlug)
                    {
                        equipHoursPerUMForForecastVariance = mJob.IsPercentCompleteByCurrentBudget && mJob.IsOriginalBudgetEstablished ?
                                                                EquipHoursPerUMCurrentBudget : EquipHoursPerUMPlanned;
                    }

                    EquipHoursForecast = CalculateForecastValue(totalPerformed.EH + newBegin.EH, equipHoursPerUMForForecastVariance, quantityRemaining);
                }

                EquipHoursForecastVariance = GetVariance(EquipHoursPlanned, EquipHoursForecast, true);
                EquipHoursForecastVariancePercent = GetVariancePercent(EquipHoursForecastVariance, EquipHoursPlanned);

                // This fills mForecastTotalCosts from the same children, details and remaining
                // quantity. It runs before the total and unit cost forecasts below are read.
                CalculateForecastCosts(children, details, quantityRemaining);

                TotalCostForecast = GetTotalCostForecast(0);
                TotalCostForecastVariance = GetVariance(TotalCostPlanned, TotalCostForecast, true);
                TotalCostForecastVariancePercent = GetVariancePercent(TotalCostForecastVariance, TotalCostPlanned);

                // The estimate to complete is forecast minus actual, spread over the remaining
                // quantity. For example, a forecast of 50,000 and an actual of 30,000 give 20,000,
                // which is 50 per unit over 400 remaining units.
                TotalCostEstimateToComplete = TotalCostForecast - TotalCostActual;
                UnitCostEstimateToComplete = GetGoodValue(TotalCostEstimateToComplete / quantityRemaining);

                CurrentBudgetTotalCostForecastVariance = GetVariance(CurrentBudgetTotalCost, TotalCostForecast, true);
                CurrentBudgetTotalCostForecastVariancePercent = GetVariancePercent(CurrentBudgetTotalCostForecastVariance, CurrentBudgetTotalCost);

                UnitCostForecast = GetUnitCostForecast(0);
                UnitCostForecastVariance = GetVariance(UnitCostPlanned, UnitCostForecast, true);
                UnitCostForecastVariancePercent = GetVariancePercent(UnitCostForecastVariance, UnitCostPlanned);

                CurrentBudgetUnitCostForecastVariance = GetVariance(CurrentBudgetUnitCost, UnitCostForecast, true);
                CurrentBudgetUnitCostForecastVariancePercent = GetVariancePercent(CurrentBudgetUnitCostForecastVariance, CurrentBudgetUnitCost);
            }
            finally
            {
                mSuppressEvents = suppressEventsPrevious;
            }
        }

        /// <summary>
        /// GetGoodValue is applied only to the projected part (rate times remaining, using stored
        /// values). The completed amount is added unchanged.
        /// </summary>
        private double CalculateForecastValue(double completedValue, UnitQuantity unitValue, Quantity quantityRemaining)
        {
            return completedValue + GetGoodValue(unitValue.StoredValue * quantityRemaining.StoredValue);
        }

        /// <summary>
        /// Builds the per-cost-category forecast array. Plug adds the plug costs, Subordinates sums
        /// the children's arrays, and every other method starts from actual costs and adds source
        /// costs scaled to the remaining quantity. The array becomes null for None or when every
        /// entry ends up zero.
        /// </summary>
        private void CalculateForecastCosts(IList<ProgressItem> children, IList<ProgressItemDetail> details, Quantity quantityRemaining)
        {
            if (this.ForecastMethod.IsNone)
            {
                mForecastTotalCosts = null;
                return;
            }

            // The array is initialised in place, possibly allocated, and the += steps below rely
            // on it starting at zero.
            CostCategoryManager.InitializeCostsArray(ref mForecastTotalCosts);

            if (this.ForecastMethod.IsPlug)
            {
                double[] plugForecastTotalCosts = GetPlugForecastTotalCosts();

                if (plugForecastTotalCosts != null)
                {
                    for (int index = 0; (index < plugForecastTotalCosts.Length); index++)
                    {
                        mForecastTotalCosts[index] += plugForecastTotalCosts[index];
                    }
                }
            }
            else if (this.ForecastMethod.IsSubordinates)
            {
                // Children whose forecast array is null, because they had no forecast or their
                // costs were all zero, add nothing.
                AddCosts(ref mForecastTotalCosts, GetChildrenForForecastIsSubordinates(children), c => c.mForecastTotalCosts);
            }
            else
            {
                double[] totalCostsActual = GetTotalCostsActual();

                if (totalCostsActual != null)
                {
                    for (int index = 0; (index < totalCostsActual.Length); index++)
                    {
                        mForecastTotalCosts[index] += totalCostsActual[index];
                    }
                }

                // When nothing remains, the forecast equals the actual costs alone.
                if (quantityRemaining.StoredValue != 0)
                {
                    double[] totalCosts = null;
                    double? quantity = null;

                    // Each branch picks a source cost array and the quantity that array was spent
                    // on. Both must be set for any remaining cost to be added.
                    if (ForecastMethod.IsPlanned)
                    {
                        totalCosts = GetTotalCostsPlanned();
                        quantity = QuantityPlanned.StoredValue;
                    }
                    else if (ForecastMethod.IsCurrentBudget)
                    {
                        totalCosts = GetCurrentBudgetTotalCosts(ref totalCosts);
                        quantity = CurrentBudgetQuantity.StoredValue;
                    }
                    else if (this.ForecastMethod.IsMostRecent)
                    {
                        totalCosts = GetMostRecentTotalCosts(details, out quantity);
                    }
                    else if (this.ForecastMethod.IsAverage)
                    {
                        // A range option of zero uses all actual costs over all completed
                        // quantity. Otherwise the ranged actual costs and ranged completed
                        // quantity are used.
                        if (ForecastAverageRangeOption == 0)
                        {
                            totalCosts = GetTotalCostsActual();
                            quantity = QuantityComplete.StoredValue;
                        }
                        else
                        {
                            totalCosts = mActualTotalCostsRange;
                            quantity = mQuantityCompleteRange.StoredValue;
                        }
                    }
                    else if (this.ForecastMethod.IsDetailed)
                    {
                        totalCosts = ForecastItem.GetTotalCosts();
                        quantity = ForecastItem.TakeOffQuantity.StoredValue;
                    }

                    // The remaining cost is the source cost scaled by remaining over source
                    // quantity. For example, 250 remaining out of 1000 planned units gives 0.25,
                    // so a 80,000 planned category adds 20,000 to its actual. The loop runs over
                    // the forecast array's length, so totalCosts must have at least that many
                    // entries.
                    if (totalCosts != null && quantity.HasValue)
                    {
                        double costPerUnitQuantity = GetGoodValue(quantityRemaining.StoredValue / quantity.Value);

                        for (int index = 0; (index < mForecastTotalCosts.Length); index++)
                        {
                            mForecastTotalCosts[index] += GetGoodValue(costPerUnitQuantity * totalCosts[index]);
                        }
                    }
                }
            }

            // An all-zero array is reduced to null, so "no forecast costs" looks the same as the
            // None method to later readers such as AddCosts.
            if (mForecastTotalCosts != null)
            {
                if (!mForecastTotalCosts.Any(c => !IsZero(c)))
                {
                    mForecastTotalCosts = null;
                }
            }
        }
        #endregion

        #region Calculated Columns
        /// <summary>
        /// Callback for when either list of budget column names changes.
        /// </summary>
        internal void OnBudgetColumnsUpdated()
        {
            // Invoke the BusinessObjectUpdated event handlers to force recalculation of forecast and variance columns.
            // But do not do this while handling the JobReady event because attempting to read non-existant trailer
            // data will throw an exception.
            if (!IsBudgetSupported || ProgressItemFactory.IsHandlingJobReady)
            {
                return;
            }

            // Original-budget names are processed before current-budget names. A column with an
            // index of zero or more is a per-category column and is read with that index; any
            // other column is read as a plain property.
            string[][] columnNames = new string[][] { ((ProgressItemFactory)mFactory).OriginalBudgetColumnNames, ((ProgressItemFactory)mFactory).CurrentBudgetColumnNames };

            foreach (string[] names in columnNames)
            {
                foreach (string columnName in names)
                {
                    ColumnInfo info = mFactory.GetColumnInfo(columnName);
                    int index = (info.mIndex >= 0 ? info.mIndex : -1);

                    object value = index < 0 ?
                        info.GetPropertyFromBusinessObject(this) :
                        info.GetPropertyFromBusinessObject(this, index);

                    // The same value is passed as both old and new, so the event only triggers
                    // dependent recalculation and changes nothing itself.
                    OnBusinessObjectUpdated(columnName, value, value, true);
                }
            }
        }

        /// <summary>
        /// Sums each child's array into the parent array. The parent is created only when the first
        /// non-null child array is met, so it stays null when there are no children or every child
        /// array is null. Each child array must be at least as long as the parent array.
        /// </summary>
        internal static void AddCosts(ref double[] parentCosts, IEnumerable<ProgressItem> children, Func<ProgressItem, double[]> getCosts)
        {
            foreach (ProgressItem child in children)
            {
                double[] childCosts = getCosts(child);

                if (childCosts != null)
                {
                    if (parentCosts == null)
                    {
                        parentCosts = CostCategoryManager.CreateCostsArray();
                    }

                    for (int index = 0; (index < parentCosts.Length); index++)
                    {
                        parentCosts[index] += childCosts[index];
                    }
                }
            }
        }

        /// <summary>
        /// Walks from this item up through its ProgressItem parents. It returns the first percent
        /// that is nonzero or that belongs to an item with progress recorded, and returns 0 if none
        /// qualifies. For example, a leaf at 0% with no progress under a parent at 40% gives 40.
        /// </summary>
        private double GetQuantityCompletePercent()
        {
            for (ProgressItem progressItem = this; (progressItem != null); progressItem = (progressItem.Parent as ProgressItem))
            {
                if (progressItem.HasProgressRecorded || !IsZero(progressItem.QuantityCompletePercent))
                {
                    return progressItem.QuantityCompletePercent;
                }
            }

            return 0;
        }

        internal double GetCappedQuantityCompletePercent(double quantityCompletePercent)
        {
            // The cap applies only when the job caps earned value by budget and the percent is
            // above 100, so 120 becomes 100. Lower values, including negatives, pass through.
            return (mJob.IsEarnedToDateValueCappedByBudget && quantityCompletePercent > 100d) ? 100d : quantityCompletePercent;
        }

        /// <summary>
        /// Starts the displayed arrays as copies of the actual and forecast arrays, or as zeros
        /// when those are null. Changes are made only when accrued-cost display is on and at least
        /// one category accrues.
        /// </summary>
        internal void RecalculateDisplayedTotalCosts(double quantityCompletePercent)
        {
            CostCategoryManager.InitializeCostsArray(ref mDisplayedTotalCosts);
            if (mActualTotalCosts != null)
            {
                Array.Copy(mActualTotalCosts, mDisplayedTotalCosts, mDisplayedTotalCosts.Length);
            }

            CostCategoryManager.InitializeCostsArray(ref mDisplayedForecastTotalCosts);
            if (mForecastTotalCosts != null)
            {
                Array.Copy(mForecastTotalCosts, mDisplayedForecastTotalCosts, mDisplayedForecastTotalCosts.Length);
            }

            if (AppConfiguration.Instance.IsDisplayAccruedCosts && AppConfiguration.Instance.IsAccruedCostsAny)
            {
                // Accrual is computed only where the costs belong to this item: it has its own
                // costs, is a leaf, or has progress recorded and no children from
                // GetChildren(false, true). Otherwise the displayed values are rebuilt from the
                // children.
                if (HasCostsRecorded || this.IsLeaf ||
                    (this.HasProgressRecorded && GetChildren(false, true).Count == 0))
                {
                    // For example, at 40% complete with planned labour of 10,000, the same
                    // forecast source and 500 of costs that ignore accrual, actualAccrual is 4,000
                    // and forecastAccrual is 6,000. The displayed actual is 4,500 and the
                    // displayed forecast is 10,500.
                    double progressRatio = quantityCompletePercent / 100.0;

                    // Determine the scaling factor between planned and current budget
                    double scalingFactorBetweenPlannedAndCurrentBudget = 1.0;
                    if (ForecastMethod.IsCurrentBudget)
                    {
                        // The factor rescales only the forecast accrual. With 1000 planned and
                        // 1250 current-budget units, it is 0.8.
                        scalingFactorBetweenPlannedAndCurrentBudget = GetGoodValue(this.QuantityPlanned / CurrentBudgetQuantity);
                    }

                    bool costsChanged = false;

                    double remainingRatio = 1.0 - progressRatio;

                    double[] totalCostsPlanned = GetTotalCostsPlanned();
                    double[] forecastTotalCosts = (ForecastMethod.IsCurrentBudget) ? GetCurrentBudgetTotalCosts() : totalCostsPlanned;

                    double[] totalCostsIgnoreAccrual = GetTotalCostsIgnoreAccrual();

                    // The accrual test takes the top-level position i, and that position is then
                    // mapped to the real category index through TopLevelCategoryIndices.
                    for (int i = 0; i < CostCategoryManager.TopLevelCategoryIndices.Length; i++)
                    {
                        if (AppConfiguration.Instance.IsAccruedCostCategory(i))
                        {
                            // Found an accrued cost category.  Calculate the accrued cost and replace
                            // the current total (which came from production)
                            int costCategoryIndex = CostCategoryManager.TopLevelCategoryIndices[i];

                            double plannedTotalCost = totalCostsPlanned != null ? totalCostsPlanned[costCategoryIndex] : 0.0;
                            double forecastCost = forecastTotalCosts != null ? forecastTotalCosts[costCategoryIndex] : 0.0;

                            double actualAccrual = plannedTotalCost * progressRatio;
                            double forecastAccrual = forecastCost * remainingRatio * scalingFactorBetweenPlannedAndCurrentBudget;

                            double ignoreAccrual = totalCostsIgnoreAccrual != null ? totalCostsIgnoreAccrual[costCategoryIndex] : 0.0;

                            double actualTotalCostWithAccrual = actualAccrual + ignoreAccrual;
                            double forecastWithAccrual = actualAccrual + forecastAccrual + ignoreAccrual;

                            CostCategory costCategory = CostCategoryManager.GetCostCategory(costCategoryIndex);

                            CostCategory otherCostCategory = costCategory.Other;
                            if (otherCostCategory != null)
                            {
                                // This cost category has a matching "other" cost category for capturing
                                // costs which don't belong to a child job.  Make sure the "other" category
                                // only contains the accrued amount calculated above.
                                mDisplayedTotalCosts[costCategoryIndex] = 0d;
                                mDisplayedForecastTotalCosts[costCategoryIndex] = 0d;
                                CostCategoryManager.ClearChildCosts(mDisplayedTotalCosts, costCategory);
                                CostCategoryManager.ClearChildCosts(mDisplayedForecastTotalCosts, costCategory);
                                mDisplayedTotalCosts[otherCostCategory.Index] = actualTotalCostWithAccrual;
                                mDisplayedForecastTotalCosts[otherCostCategory.Index] = forecastWithAccrual;
                            }
                            else
                            {
                                mDisplayedTotalCosts[costCategoryIndex] = actualTotalCostWithAccrual;
                                mDisplayedForecastTotalCosts[costCategoryIndex] = forecastWithAccrual;
                            }

                            costsChanged = true;
                        }
                    }

                    if (costsChanged)
                    {
                        // Summarize runs only when at least one category was replaced, so
                        // untouched copies are left exactly as they were copied.
                        CostCategoryManager.Summarize(mDisplayedTotalCosts);
                        CostCategoryManager.Summarize(mDisplayedForecastTotalCosts);
                    }
                }
                else
                {
                    // Clear the costs copied above because we now have child costs
                    // which need to override these values.
                    Array.Clear(mDisplayedTotalCosts, 0, mDisplayedTotalCosts.Length);
                    Array.Clear(mDisplayedForecastTotalCosts, 0, mDisplayedForecastTotalCosts.Length);

                    // If we get here, there is at least one child cost item, if we don't do this,
                    // the displayed total cost ends up as zero if costs are tracked at the detail level
                    if (this is CostItemProgressItem || !mJob.IsTrackingByAccount)
                    {
                        // go back to the child reports, and load their current costs into out
                        // cost categories as totals.
                        ArrayList childReports = ChildProgressItems;

                        if (childReports.Count > 0)
                        {
                            foreach (CostCategory category in CostCategoryManager.CostCategories)
                            {
                                int index = category.Index;

                                foreach (ProgressItem progressItem in childReports)
                                {
                                    mDisplayedTotalCosts[index] += progressItem.GetDisplayedTotalCostActual(index);
                                    mDisplayedForecastTotalCosts[index] += progressItem.GetDisplayedTotalCostForecast(index);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Date Filtered Values
        /// <summary>
        /// The values object is created only when it is missing. It is then refreshed from this
        /// item, recalculated, and its production column values are updated, in that order on every
        /// call.
        /// </summary>
        internal void RecalculateDateFilteredValues()
        {
            if (this.DateFilteredValues == null)
            {
                this.DateFilteredValues = new ProgressItemDateFilteredValues();
            }

            this.DateFilteredValues.Refresh(this);
            ProgressItemDateFilteredCalculator.Recalculate(this, this.DateFilteredValues);
            ProgressItemDateFilteredCalculator.UpdateProductionColumnValues(this, this.DateFilteredValues);
        }

        internal void RecalculateDateFilteredForecastValues()
        {
            // This uses the existing DateFilteredValues as it is, so RecalculateDateFilteredValues
            // must have created it first.
            ProgressItemDateFilteredCalculator.RecalculateForecast(this, this.DateFilteredValues);
        }

        internal void ClearDateFilteredValues()
        {
            if (this.DateFilteredValues != null)
            {
                this.DateFilteredValues.Dispose();
            }

            // Once the values are cleared, GetDateFilteredValue reports every column as not
            // handled until they are recalculated.
            this.DateFilteredValues = null;
        }

        /// <summary>
        /// Returns DBNull.Value with handled set to false when there are no date-filtered values or
        /// the column is not one they provide. Plain columns, with no info or a negative index, are
        /// looked up by name. Category columns are looked up by their getter method's name and
        /// index.
        /// </summary>
        internal object GetDateFilteredValue(ColumnInfo info, string columnName, out bool handled)
        {
            object value = DBNull.Value;
            handled = false;

            if (DateFilteredValues != null)
            {
                if (info == null || info.mIndex < 0)
                {
                    if (ProgressItemDateFilteredValues.FieldExists(columnName))
                    {
                        value = DateFilteredValues.GetValue(columnName);
                        handled = true;
                    }
                }
                else
                {
                    string columnMethod = info.mGetMethodInfo.Name;

                    if (ProgressItemDateFilteredValues.CategoryMethodExists(columnMethod))
                    {
                        value = DateFilteredValues.GetCategoryValue(columnMethod, info.mIndex);
                        handled = true;
                    }
                }
            }

            if (handled)
            {
                // Date results are post-processed: the empty-date sentinel becomes null,
                // non-date-only values are converted to local time, and time-only columns become a
                // long time string. The date check needs info, so a column with no info skips it.
                if (info != null && info.mDotNetType == typeof(DateTime) && value != null)
                {
                    DateTime emptyDate = DataAccessManager.EmptyDateTime;

                    if (emptyDate.Equals(value))
                    {
                        value = null;
                    }
                    else if (!info.IsDateOnly)
                    {
                        value = ((DateTime)value).ToLocalTime();

                        if (info.IsTimeOnly)
                        {
                            value = ((DateTime)value).ToLongTimeString();
                        }
                    }
                }
                else if (value is IViewDependentValue)
                {
                    value = ((IViewDependentValue)value).DisplayValue;
                }
            }

            return value;
        }

        internal double GetDateFilteredCategoryValue(string columnName, int index, out bool handled)
        {
            double value = 0;
            handled = false;
            // The getter method's name is formed as "Get" plus the column name. A result that is
            // not an IViewDependentValue is cast straight to double. Unmatched columns return 0
            // with handled set to false.
            string columnMethod = "Get" + columnName;

            if (DateFilteredValues != null && ProgressItemDateFilteredValues.CategoryMethodExists(columnMethod))
            {
                object result = DateFilteredValues.GetCategoryValue(columnMethod, index);

                if (result is IViewDependentValue)
                {
                    value = ((IViewDependentValue)result).DisplayValue;
                }
                else
                {
                    value = (double)result;
                }

                handled = true;
            }

            return value;
        }
        #endregion

        #region IProductionValues Members
        public object GetDateFilteredValueForReport(string columnName)
        {
            object value = DBNull.Value;
            ColumnInfo info = mFactory.GetColumnInfo(columnName);
            bool handled = false;
            // Date-filtered values take precedence. Otherwise, when accrual display is active and
            // the column is an accrual column, the displayed cost at index 0 is used. Any other
            // column falls back to the general column value. View-dependent results are unwrapped
            // at the end either way.
            value = GetDateFilteredValue(info, columnName, out handled);

            if (!handled)
            {
                if (AppConfiguration.Instance.IsDisplayAccruedCosts && AppConfiguration.Instance.IsAccruedCostsAny && IsAccrualColumn(columnName))
                {
                    value = GetDisplayedCost(info.mColumnName, 0);
                }
                else
                {
                    value = GetColumnValue(columnName);
                }
            }

            if (value is IViewDependentValue)
            {
                value = ((IViewDependentValue)value).DisplayValue;
            }

            return value;
        }

        public double GetDateFilteredCategoryValueForReport(string columnName, int costCategoryIndex)
        {
            double value = 0;

            bool handled = false;
            value = GetDateFilteredCategoryValue(columnName, costCategoryIndex, out handled);

            if (!handled)
            {
                // When no date-filtered value applies, the displayed cost for the category is
                // used, so accrual adjustments carry into reports.
                value = this.GetDisplayedCost(columnName, costCategoryIndex);
            }

            return value;
        }

        /// <summary>
        /// Builds one chart point per day with productive quantity, numbered by how many such days
        /// came before it. Each point holds the planned production (or zero), the cumulative ratio
        /// to date, and that single day's ratio. With no details, the average and most-recent
        /// production are used instead. Every day scans all details, so the cost grows with days
        /// times details.
        /// </summary>
        public ProductionData GetProductionData()
        {
            ProductionData productionData = new ProductionData();

            Quantity initialPerDay = null;
            Quantity finalPerDay = null;
            Quantity runningPerDay = null;

            if (IsPlannedProductionSupported)
            {
                initialPerDay = ProductionPlanned;
            }

            Quantity totalHarvested = new Quantity(this);
            double totalDuration = 0, totalDay = 0, totalShift = 0;
            double totalManHours = 0, totalEquipHours = 0;

            ArrayList details = SortedDetails;
            if (details.Count > 0)
            {
                // A separate copy is sorted by period start to find the first day. The per-day
                // scan still walks SortedDetails in its own order.
                ArrayList detailsByPeriodStart = new ArrayList(Details);
                detailsByPeriodStart.Sort(mPeriodStartDetailComparer);

                DateTime firstProductiveDay = ((ProgressItemDetail)detailsByPeriodStart[0]).PeriodStart;
                // The last day is the PeriodEnd of the last detail that IsProductive(d, true)
                // accepts. Days are stepped from the first detail's start date up to that moment.
                DateTime lastProductiveDay = GetLastProductiveDay(true);

                double dayCount = 0;

                for (DateTime day = firstProductiveDay.Date; (day <= lastProductiveDay); day = day.AddDays(1))
                {
                    Quantity quantity = new Quantity(this);
                    double duration = 0, time = 0, shift = 0;
                    double manHours = 0, equipHours = 0;
                    bool tookProgress = false;

                    for (int detailIndex = 0; (detailIndex < details.Count); detailIndex++)
                    {
                        ProgressItemDetail detail = (ProgressItemDetail)details[detailIndex];

                        // A detail counts towards the day its period starts on, so a multi-day
                        // detail adds its hours and quantity only once.
                        if (detail.PeriodStart.Date == day)
                        {
                            // Quantity and hours are counted when IsProductive(d, true) accepts
                            // the detail. Duration and the values derived from it are counted when
                            // IsProductive(d, false) accepts it. A detail can pass one test and
                            // fail the other.
                            if (IsProductive(detail, true))
                            {
                                tookProgress = true;

                                manHours += detail.ManHours;
                                equipHours += detail.EquipHours;
                                quantity.Add(detail.QuantityCompletePeriod);

                                totalManHours += detail.ManHours;
                                totalEquipHours += detail.EquipHours;
                                totalHarvested.Add(detail.QuantityCompletePeriod);
                            }

                            if (IsProductive(detail, false))
                            {
                                double detailDuration = detail.Duration;

                                // For example, a duration of 20 with 10 hours per shift gives a
                                // detailTime of 2, and with 2 shifts per day a detailShift of 1.
                                double detailTime = GetGoodValue(detailDuration / detail.HoursPerShift);

                                double detailShift = GetGoodValue(detailTime / detail.ShiftsPerDay);

                                duration += detailDuration;
                                time += detailTime;
                                shift += detailShift;

                                totalDuration += detailDuration;
                                totalDay += detailTime;
                                totalShift += detailShift;
                            }
                        }
                    }

                    // Only days with productive quantity or hours become points. A day with only
                    // duration adds to the totals without adding a point of its own.
                    if (tookProgress)
                    {
                        dayCount++;

                        // Driver codes 1, 6, 4, 8 and 10 divide a time or hours total by quantity,
                        // while 11, 12, 2, 13 and 14 divide quantity by it. Any other code leaves
                        // final and running at their previous day's values. For example, code 13
                        // with 40 units over 16 man hours on a day gives a running value of 2.5.
                        switch (this.ProductionDriver)
                        {
                            case 1:
                                finalPerDay = GetGoodValue(totalShift / totalHarvested);
                                runningPerDay = GetGoodValue(shift / quantity);
                                break;

                            case 6:
                                finalPerDay = GetGoodValue(totalDuration / totalHarvested);
                                runningPerDay = GetGoodValue(duration / quantity);
                                break;

                            case 4:
                                finalPerDay = GetGoodValue(totalEquipHours / totalHarvested);
                                runningPerDay = GetGoodValue(equipHours / quantity);
                                break;

                            case 8:
                                finalPerDay = GetGoodValue(totalManHours / totalHarvested);
                                runningPerDay = GetGoodValue(manHours / quantity);
                                break;

                            case 10:
                                finalPerDay = GetGoodValue(totalDay / totalHarvested);
                                runningPerDay = GetGoodValue(time / quantity);
                                break;

                            case 11:
                                finalPerDay = GetGoodValue(totalHarvested / totalShift);
                                runningPerDay = GetGoodValue(quantity / shift);
                                break;

                            case 12:
                                finalPerDay = GetGoodValue(totalHarvested / totalDuration);
                                runningPerDay = GetGoodValue(quantity / duration);
                                break;

                            case 2:
                                finalPerDay = GetGoodValue(totalHarvested / totalEquipHours);
                                runningPerDay = GetGoodValue(quantity / equipHours);
                                break;

                            case 13:
                                finalPerDay = GetGoodValue(totalHarvested / totalManHours);
                                runningPerDay = GetGoodValue(quantity / manHours);
                                break;

                            case 14:
                                finalPerDay = GetGoodValue(totalHarvested / totalDay);
                                runningPerDay = GetGoodValue(quantity / time);
                                break;
                        }

                        // Missing values are replaced by zero before DisplayValue is read for the
                        // point.
                        if (initialPerDay == null)
                        {
                            initialPerDay = ZeroQuantityObject;
                        }

                        if (finalPerDay == null)
                        {
                            finalPerDay = ZeroQuantityObject;
                        }

                        if (runningPerDay == null)
                        {
                            runningPerDay = ZeroQuantityObject;
                        }

                        productionData.Add(dayCount, initialPerDay.DisplayValue, finalPerDay.DisplayValue, runningPerDay.DisplayValue);
                    }
                }
            }
            else
            {
                // With no details at all, the series falls back to the item's average and
                // most-recent production.
                finalPerDay = this.ProductionAverage;
                runningPerDay = this.ProductionMostRecent;
            }

            if (initialPerDay == null)
            {
                initialPerDay = ZeroQuantityObject;
            }

            if (finalPerDay == null)
            {
                finalPerDay = ZeroQuantityObject;
            }

            if (runningPerDay == null)
            {
                runningPerDay = ZeroQuantityObject;
            }

            // The series always ends with at least two points. An empty series gets points for day
            // 0 and day 1, and a one-point series gets a day-0 point appended after its existing
            // point.
            if (productionData.Count <= 1)
            {
                productionData.Add(0, initialPerDay.DisplayValue, finalPerDay.DisplayValue, runningPerDay.DisplayValue);
            }

            if (productionData.Count == 1)
            {
                productionData.Add(1, initialPerDay.DisplayValue, finalPerDay.DisplayValue, runningPerDay.DisplayValue);
            }

            return productionData;
        }
        #endregion

        /// <summary>
        /// Returns the end of the last detail that passes IsProductive with the given flag, in
        /// SortedDetails order. When no detail passes, it returns the empty-date sentinel.
        /// </summary>
        private DateTime GetLastProductiveDay(bool ignoreDuration)
        {
            ProgressItemDetail lastProgressItemDetail = SortedDetails.OfType<ProgressItemDetail>().LastOrDefault(d => IsProductive(d, ignoreDuration));

            if (lastProgressItemDetail == null)
            {
                return DataAccessManager.EmptyDateTime;
            }

            return lastProgressItemDetail.PeriodEnd;
        }

        private ProgressItemDetail GetMostRecentDetailWithValues(IEnumerable<ProgressItemDetail> sortedDetails, Func<ProgressItemDetail, bool> predicate)
        {
            // Returns the last detail that matches the predicate in the order given, or null when
            // none matches.
            return sortedDetails.LastOrDefault(d => predicate(d));
        }
    }
}
