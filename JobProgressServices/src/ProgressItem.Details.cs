/*
 * Derives a progress item's most-recent rates, costs, detail dates, variances and production
 * figures from its period details, and decides which details may be copied onto it. Details come
 * from the detail factory by this item's UID and, for most calculations, are copied and sorted
 * with the default detail comparer. The most-recent routines pick one reference detail and then
 * pool every detail whose period lies inside its period. When there is no usable recent data, the
 * rate and cost routines fall back to current-budget or planned values, chosen by the job's budget
 * flags. Production results are pushed into a ProductionCalculator while event suppression is
 * switched for the call, and copied details are checked against the cost and progress details
 * already in the item hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.QuoteServices;

#pragma warning disable 1591
namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        #region GetMostRecent...

        /// <summary>
        /// Lazily yields the details that pass the predicate and whose period sits wholly inside
        /// the reference detail's period. For example, a reference covering days 1-31 admits a
        /// detail for days 1-7 but not one for days 25-33. Yields nothing when the reference is
        /// null. Being an iterator, it reruns the filter on every enumeration, so callers that call
        /// Any and then Aggregate walk the list twice.
        /// </summary>
        IEnumerable<ProgressItemDetail> GetMostRecentDetailsWithValues(IEnumerable<ProgressItemDetail> sortedDetails, ProgressItemDetail mostRecentDetailWithValues, Func<ProgressItemDetail, bool> predicate)
        {
            if (mostRecentDetailWithValues != null)
            {
                foreach (ProgressItemDetail detailToReturn in sortedDetails.Where(d => predicate(d) && mostRecentDetailWithValues.PeriodStart <= d.PeriodStart && d.PeriodEnd <= mostRecentDetailWithValues.PeriodEnd))
                {
                    yield return detailToReturn;
                }
            }
        }

        /// <summary>
        /// Same containment filter as GetMostRecentDetailsWithValues, with the predicate fixed to
        /// HasProgressRecorded. GetMostRecentUnitValue and GetMostRecentTotalCosts use it when none
        /// of the value-bearing details in the window also carry progress.
        /// </summary>
        IEnumerable<ProgressItemDetail> GetMostRecentDetailsWithProgress(IEnumerable<ProgressItemDetail> sortedDetails, ProgressItemDetail mostRecentDetailWithValues)
        {
            if (mostRecentDetailWithValues != null)
            {
                foreach (ProgressItemDetail detailToReturn in sortedDetails.Where(d => d.HasProgressRecorded && mostRecentDetailWithValues.PeriodStart <= d.PeriodStart && d.PeriodEnd <= mostRecentDetailWithValues.PeriodEnd))
                {
                    yield return detailToReturn;
                }
            }
        }

        internal UnitQuantity GetMostRecentManHoursPerUM(IEnumerable<ProgressItemDetail> sortedDetails)
        {
            bool valid;
            // A detail counts toward this rate only when its man hours are non-zero.
            UnitQuantity mostRecent = GetMostRecentUnitValue(sortedDetails, d => !IsZero(d.ManHours), d => d.ManHours, out valid);

            // The fallback runs only when the window held no progress; if progress existed but the
            // ratio came out zero, valid is still true and the zero result is kept.
            if (!valid)
            {
                // Current budget is used only when the job measures percent complete by current
                // budget and its original budget is established; otherwise the planned rate
                // applies.
                mostRecent = mJob.IsPercentCompleteByCurrentBudget && mJob.IsOriginalBudgetEstablished ? ManHoursPerUMCurrentBudget : ManHoursPerUMPlanned;
            }

            return mostRecent;
        }

        /// <summary>
        /// Mirror of GetMostRecentManHoursPerUM using equipment hours, with the same fallback to
        /// the current-budget or planned rate.
        /// </summary>
        internal UnitQuantity GetMostRecentEquipHoursPerUM(IEnumerable<ProgressItemDetail> sortedDetails)
        {
            bool valid;
            UnitQuantity mostRecent = GetMostRecentUnitValue(sortedDetails, d => !IsZero(d.EquipHours), d => d.EquipHours, out valid);

            if (!valid)
            {
                mostRecent = mJob.IsPercentCompleteByCurrentBudget && mJob.IsOriginalBudgetEstablished ? EquipHoursPerUMCurrentBudget : EquipHoursPerUMPlanned;
            }

            return mostRecent;
        }

        /// <summary>
        /// Computes hours per unit for the latest reporting window: the getter totalled over the
        /// window's qualifying details, divided by the quantity completed in the window. Example:
        /// two details with 8 and 12 hours and completed quantities 4 and 6 give 20 / 10 = 2 hours
        /// per unit. isMostRecentValid becomes true as soon as the window holds progress, even when
        /// the result is zero. It stays false when there is no reference detail or no progress.
        /// </summary>
        UnitQuantity GetMostRecentUnitValue(IEnumerable<ProgressItemDetail> sortedDetails, Func<ProgressItemDetail, bool> predicate, Func<ProgressItemDetail, double> getter, out bool isMostRecentValid)
        {
            isMostRecentValid = false;
            // GetMostRecentDetailWithValues picks the reference detail whose period defines the
            // window.
            ProgressItemDetail detail = GetMostRecentDetailWithValues(sortedDetails, predicate);

            if (detail != null)
            {
                IEnumerable<ProgressItemDetail> detailsWithValues = GetMostRecentDetailsWithValues(sortedDetails, detail, predicate);

                if (detailsWithValues.Any())
                {
                    IEnumerable<ProgressItemDetail> detailsWithProgress = detailsWithValues.Where(d => d.HasProgressRecorded);

                    // When the value-bearing details carry progress themselves, their own
                    // quantities are the divisor; otherwise progress is borrowed from any detail
                    // in the same window.
                    bool useProgressForHours = detailsWithProgress.Any();

                    if (!useProgressForHours)
                    {
                        // Rebuilds the progress set from all sorted details in the window,
                        // regardless of the predicate.
                        detailsWithProgress = GetMostRecentDetailsWithProgress(sortedDetails, detail);
                    }

                    if (detailsWithProgress.Any())
                    {
                        isMostRecentValid = true;

                        // Hours are always summed over the value-bearing details, starting from
                        // zero.
                        double hoursValue = detailsWithValues.Aggregate(0d, (v, d) => getter(d) + v);

                        if (!useProgressForHours)
                        {
                            // When progress was borrowed, hours from progress details that also
                            // pass the predicate are added to the first sum.
                            hoursValue = detailsWithProgress.Where(d => predicate(d)).Aggregate(hoursValue, (v, d) => getter(d) + v);
                        }
                        
                        // The divisor is the stored completed period quantity, summed over the
                        // progress set.
                        double progressValue = detailsWithProgress.Aggregate(0d, (q, d) => d.QuantityCompletePeriod.StoredValue + q);
                        
                        // GetGoodValue snaps near-zero ratios to exactly 0, which sends control to
                        // the zero result below.
                        double goodValue = GetGoodValue(hoursValue / progressValue);

                        if (!IsZero(goodValue))
                        {
                            return new UnitQuantity(this, goodValue, ViewDependentValueType.TypeInternal);
                        }
                    }
                }
            }

            // Reached when there is no window, no progress, or a zero ratio.
            return ZeroUnitQuantityObject;
        }

        /// <summary>
        /// Returns the cost array for the latest reporting window and, through mostRecentQuantity,
        /// the completed quantity those costs belong to. It uses the same window and
        /// progress-borrowing rules as GetMostRecentUnitValue. If no window with progress exists,
        /// it returns the current-budget or planned costs and quantity instead. If a window with
        /// progress exists but no cost array was built, the result is null with a null quantity and
        /// no fallback.
        /// </summary>
        internal double[] GetMostRecentTotalCosts(IEnumerable<ProgressItemDetail> sortedDetails, out double? mostRecentQuantity)
        {
            mostRecentQuantity = null;

            double[] costs = null;
            double[] totalCost = null;
            // Marks that a window with progress was found; once set, the budget or planned
            // fallback is skipped.
            bool isSet = false;

            ProgressItemDetail detail = GetMostRecentDetailWithValues(sortedDetails, d => d.HasCostsRecorded);

            if (detail != null)
            {
                IEnumerable<ProgressItemDetail> detailsWithValues = GetMostRecentDetailsWithValues(sortedDetails, detail, d => d.HasCostsRecorded);

                if (detailsWithValues.Any())
                {
                    IEnumerable<ProgressItemDetail> detailsWithProgress = detailsWithValues.Where(d => d.HasProgressRecorded);

                    bool useProgressForCost = detailsWithProgress.Any();

                    if (!useProgressForCost)
                    {
                        detailsWithProgress = GetMostRecentDetailsWithProgress(sortedDetails, detail);
                    }

                    if (detailsWithProgress.Any())
                    {
                        isSet = true;

                        foreach (ProgressItemDetail detailToUse in detailsWithValues)
                        {
                            // The arrays start null and are passed by reference, so
                            // GetCostContribution can allocate them and accumulate each detail's
                            // costs into them.
                            detailToUse.GetCostContribution(ref costs, ref totalCost, false);
                        }

                        if (!useProgressForCost)
                        {
                            // Adds costs from progress details in the window that also record
                            // costs.
                            foreach (ProgressItemDetail detailToUse in detailsWithProgress.Where(d => d.HasCostsRecorded))
                            {
                                detailToUse.GetCostContribution(ref costs, ref totalCost, false);
                            }
                        }

                        if (costs != null)
                        {
                            // Pairs the costs with the completed period quantity summed over the
                            // progress set.
                            mostRecentQuantity = detailsWithProgress.Aggregate(0d, (q, d) => d.QuantityCompletePeriod.StoredValue + q);

                            return costs;
                        }
                    }
                }
            }

            if (!isSet)
            {
                // Same budget rule as the hour rates: current budget only when percent complete is
                // by current budget and the original budget is established.
                if (mJob.IsPercentCompleteByCurrentBudget && mJob.IsOriginalBudgetEstablished)
                {
                    // totalCost is passed by reference for the budget method to fill; only costs
                    // is returned to the caller.
                    costs = GetCurrentBudgetTotalCosts(ref totalCost);

                    if (costs != null)
                    {
                        mostRecentQuantity = CurrentBudgetQuantity.StoredValue;
                    }
                }
                else
                {
                    costs = GetTotalCostsPlanned();

                    if (costs != null)
                    {
                        mostRecentQuantity = QuantityPlanned.StoredValue;
                    }
                }
            }

            return costs;
        }
        #endregion

        #region GetMostRecentDetail/OldestDetailDate
        /// <summary>
        /// Returns the PeriodEnd of the last detail in default sort order, or the empty-date
        /// sentinel when the item has no details.
        /// </summary>
        internal DateTime GetMostRecentDetailDate()
        {
            IList sortedDetails = SortedDetails; 
            DateTime detailDate = DataAccessManager.EmptyDateTime;

            if (sortedDetails.Count > 0)
            {   //get the most recent detail date
                detailDate = ((ProgressItemDetail)sortedDetails[sortedDetails.Count - 1]).PeriodEnd;              
            }

            return detailDate;
        }

        internal DateTime GetOldestDetailDate()
        {
            // SortedDetails hands back a fresh copy, so reversing it here affects no other caller.
            ArrayList sortedDetails = SortedDetails;
            sortedDetails.Reverse();
            DateTime detailDate = DataAccessManager.EmptyDateTime;

            if (sortedDetails.Count > 0)
            {   //get the oldest detail date
                // After the reverse, the last element is the first detail in default sort order,
                // so its PeriodStart is returned.
                detailDate = ((ProgressItemDetail)sortedDetails[sortedDetails.Count - 1]).PeriodStart;
            }
            
            return detailDate;
        }

        /// <summary>
        /// True only when the date equals DataAccessManager.EmptyDateTime, the value this class
        /// uses for a missing date.
        /// </summary>
        bool IsNull(DateTime dt)
        {
            DateTime nullDate = DataAccessManager.EmptyDateTime; 
            return nullDate.Equals(dt);
        }
        #endregion

        #region IsProductive
        /// <summary>
        /// A detail is productive when it has a non-zero duration (unless ignoreDuration is set)
        /// and at least one of completed quantity, man hours or equipment hours is non-zero.
        /// Example: duration 0 with 10 units completed is unproductive unless ignoreDuration is
        /// true. Duration 1 with all three values zero is unproductive either way.
        /// </summary>
        internal static bool IsProductive(ProgressItemDetail detail, bool ignoreDuration)
        {
            return ((ignoreDuration || IsZero(detail.Duration) == false ) &&
                (IsZero(detail.QuantityCompletePeriod) == false ||
                IsZero(detail.ManHours) == false ||
                IsZero(detail.EquipHours) == false));
        }
        #endregion

        #region IsInRange
        /// <summary>
        /// Decides whether a detail falls inside the forecast averaging range, counted either by
        /// position or by dates.
        /// </summary>
        internal bool IsInRange(ProgressItemDetail detail, DateTime rangeStart, DateTime rangeEnd, int mostRecentIndex)
        {
            // With this option and interval type the range is counted in details, not dates: a
            // mostRecentIndex below ForecastAverageRangeInterval is inside, so an interval of 3
            // admits indexes 0, 1 and 2.
            if (ForecastAverageRangeOption == 2 && ForecastAverageRangeIntervalType == 6)
            {
                return mostRecentIndex < ForecastAverageRangeInterval;
            }
            else
            {
                // Date case: both bounds must be set (not the empty sentinel) and the detail's
                // whole period must lie between them; a missing bound puts every detail out of
                // range.
                return (rangeStart != DataAccessManager.EmptyDateTime && detail.PeriodStart >= rangeStart && rangeEnd != DataAccessManager.EmptyDateTime && detail.PeriodEnd <= rangeEnd);
            }
        }
        #endregion

        #region Same Leg Methods

        /// <summary>
        /// True when another item of exactly the same runtime type, on the same job instance, is on
        /// the same leg as this one. Items without a WBS code never match. Because the base
        /// IsSameLeg returns true, any other item of the same type on the same job counts unless a
        /// subclass overrides it.
        /// </summary>
        public bool IsAnySameLeg(IEnumerable<ProgressItem> progressItems)
        {
            bool isAnySameLeg = false;

            if (WbsCode != null)
            {
                // GetType equality excludes both base and derived types, so only identical types
                // are compared.
                foreach (ProgressItem item in progressItems.Where(x => x.GetType() == GetType()))
                {
                    // The job is compared by reference, so an equal but separate job object does
                    // not match.
                    if (object.ReferenceEquals(item, this) == false && object.ReferenceEquals(item.mJob, mJob) && IsSameLeg(item))
                    {
                        isAnySameLeg = true;
                        break;
                    }
                }
            }

            return isAnySameLeg;
        }

        /// <summary>
        /// The base rule treats every item as on the same leg; IsAnySameLeg and
        /// VerifyCanCreateDetails take whatever narrower rule an override supplies.
        /// </summary>
        public virtual bool IsSameLeg(ProgressItem other)
        {
            return true;
        }

        /// <summary>
        /// The base hierarchy tests report no ordering between items.
        /// </summary>
        public virtual bool IsAbove(ProgressItem other)
        {
            return false;
        }

        public virtual bool IsBelow(ProgressItem other)
        {
            return false;
        }

#pragma warning disable CS0108 // 'ProgressItem.Details' hides inherited member 'BusinessObject.Details'. Use the new keyword if hiding was intended.
        /// <summary>
        /// Returns this item's details from the detail factory, matched on ProgressItemUID, in the
        /// factory's order. A deleted item gets the factory's static empty list, so callers must
        /// not add to the result.
        /// </summary>
        public ArrayList Details
#pragma warning restore CS0108 // 'ProgressItem.Details' hides inherited member 'BusinessObject.Details'. Use the new keyword if hiding was intended.
        {
            get
            {
                if (IsDeleted)
                {
                    return BusinessObjectFactory.mEmptyArrayList;
                }

                return ProgressItemDetailFactory.GetFactory().GetBusinessObjects(mJob, "ProgressItemUID", UID);
            }
        }

        public ArrayList SortedDetails
        {
            get
            {
                // Copies before sorting so the factory's list keeps its order and callers may
                // reorder the copy freely.
                ArrayList details = new ArrayList(Details);
                details.Sort(mDefaultDetailComparer);
                return details;
            }
        }

        public bool HasExpenses
        {
            get
            {
                // OfType skips any entry that is not a ProgressItemDetail.
                return Details.OfType<ProgressItemDetail>().Any(d => d.HasExpenses);
            }
        }

        /// <summary>
        /// Concatenates the expenses of all details in factory order. Returns the static empty list
        /// when there are no details or no expenses, so only a non-empty result is a list of its
        /// own.
        /// </summary>
        public ArrayList Expenses
        {
            get
            {
                ArrayList details = Details;

                if (details.Count == 0)
                {
                    return BusinessObjectFactory.mEmptyArrayList;
                }

                ArrayList expenses = new ArrayList();

                foreach (ProgressItemDetail detail in details)
                {
                    expenses.AddRange(detail.Expenses);
                }

                if (expenses.Count <= 0)
                {
                    return BusinessObjectFactory.mEmptyArrayList;
                }

                return expenses;
            }
        }

        /// <summary>
        /// Walks the Parent chain from the immediate parent up to the root and reports whether any
        /// ancestor has expenses; this item's own expenses are not considered. Each parent is cast
        /// to ProgressItem, so a non-null parent of another type throws.
        /// </summary>
        public bool SuperiorsHaveExpenses
        {
            get
            {
                ProgressItem item = (ProgressItem)Parent;

                while (item != null)
                {
                    if (item.HasExpenses == true)
                    {
                        return true;
                    }

                    item = (ProgressItem)item.Parent;
                }

                return false;
            }
        }

        /// <summary>
        /// Checks the direct children first, then recurses, so the whole subtree below this item is
        /// searched while the item itself is excluded; children that are not ProgressItems are
        /// ignored.
        /// </summary>
        public bool SubordinatesHaveExpenses
        {
            get
            {
                IEnumerable<ProgressItem> childItems = ChildProgressItems.OfType<ProgressItem>();

                if (childItems.Any(c => c.HasExpenses == true))
                {
                    return true;
                }

                if (childItems.Any(c => c.SubordinatesHaveExpenses == true))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Subclasses may override this to forbid expense creation; the base allows it.
        /// </summary>
        public virtual bool CanCreateExpenses
        {
            get
            {
                return true;
            }
        }
        #endregion

		#region GetPrecedingDetail
        //gets the detail that precedes the detail passed in
        internal ProgressItemDetail GetPrecedingDetail(ProgressItemDetail detail)
        {
            // IndexOf locates the detail in sorted order; index 0 (the first detail) and -1 (not
            // found) both give null.
            ArrayList progressionDetails = SortedDetails;
            int index = progressionDetails.IndexOf(detail);

            if (index > 0)
            {
                return (ProgressItemDetail)progressionDetails[index - 1];
            }

            return null;
        }
        #endregion

        #region GetGoodValue - returns 0 if the 'value' is 0 or close to it
        /// <summary>
        /// Runs the value through the base rule and then forces any result IsZero accepts to
        /// exactly 0, so callers can compare the result with 0 directly.
        /// </summary>
        public override double GetGoodValue(double value)
        {
            double goodValue = base.GetGoodValue(value);
            if (IsZero(goodValue) == false)
            {
                return goodValue;
            }

            return 0;
        }
        #endregion       

        #region GetVariance
        /// <summary>
        /// Subtracts in the requested direction and snaps near-zero results to exactly 0. Example:
        /// planned 10 and actual 12 give -2 with plannedMinusActual true and 2 with it false.
        /// </summary>
        internal double GetVariance(double planned, double actual, bool plannedMinusActual)
        {
            double variance = (plannedMinusActual ? planned - actual : actual - planned);

            if (IsZero(variance) == false)
            {
                return variance;
            }

            return 0;
        }

        /// <summary>
        /// Gives the variance as a percentage of planned; a zero planned value returns 0 instead of
        /// dividing. Example: planned 10, actual 12, plannedMinusActual false gives 2 * 100 / 10 =
        /// 20.
        /// </summary>
        internal double GetVariancePercent(double planned, double actual, bool plannedMinusActual)
        {
            if (IsZero(planned))
            {
                return 0;
            }

            double variance = GetVariance(planned, actual, plannedMinusActual);

            if (IsZero(variance) == false)
            {
                return ((variance * 100) / planned);
            }

            return 0;
        }

        /// <summary>
        /// Percentage from a variance already computed; a zero variance or zero planned value
        /// returns 0.
        /// </summary>
        internal double GetVariancePercent(double variance, double planned)
        {
            if (!IsZero(variance) && !IsZero(planned))
            {
                return ((variance * 100) / planned);
            }
            return 0;
        }

        internal Quantity GetVariance(Quantity planned, Quantity actual, bool plannedMinusActual)
        {
            // The double overload already returns exactly 0 for near-zero variances, so the exact
            // comparison below is enough.
            double variance = GetVariance(planned.StoredValue, actual.StoredValue, plannedMinusActual);

            if (variance != 0)
            {
                return new Quantity(this, variance, ViewDependentValueType.TypeInternal);
            }

            // Zero variances reuse the zero object instead of allocating a new one.
            return ZeroQuantityObject;
        }

        /// <summary>
        /// UnitQuantity counterpart of the Quantity overload, with the same zero handling.
        /// </summary>
        internal UnitQuantity GetVariance(UnitQuantity planned, UnitQuantity actual, bool plannedMinusActual)
        {
            double variance = GetVariance(planned.StoredValue, actual.StoredValue, plannedMinusActual);

            if (variance != 0)
            {
                return new UnitQuantity(this, variance, ViewDependentValueType.TypeInternal);
            }

            return ZeroUnitQuantityObject;
        }

        /// <summary>
        /// Delegates on stored values, including the zero-planned guard.
        /// </summary>
        internal double GetVariancePercent(Quantity planned, Quantity actual, bool plannedMinusActual)
        {
            return GetVariancePercent(planned.StoredValue, actual.StoredValue, plannedMinusActual);
        }

        internal double GetVariancePercent(Quantity variance, Quantity planned)
        {
            return GetVariancePercent(variance.StoredValue, planned.StoredValue);
        }
        #endregion

        #region CalculateProduction
        /// <summary>
        /// Looks up the calculator registered for the column name and runs the main overload.
        /// </summary>
        private void CalculateProduction(string columnName, double completedDuration, Quantity completedQuantity, double completedRangeDuration, Quantity completedRangeQuantity, double mostRecentDuration, Quantity mostRecentQuantity, bool isUnitsPerDuration)
        {
            CalculateProduction(mProductionCalculators[columnName], completedDuration, completedQuantity, completedRangeDuration, completedRangeQuantity, mostRecentDuration, mostRecentQuantity, isUnitsPerDuration);
        }

        /// <summary>
        /// Fills one production calculator with the average, range-average and most-recent rates,
        /// plus their variances against planned and budget. isUnitsPerDuration selects quantity per
        /// duration; otherwise duration per quantity is used. Example: 40 units over 8 days gives 5
        /// per day in the first mode and 0.2 days per unit in the second. Any rate whose quantity
        /// or duration is zero becomes the zero object.
        /// </summary>
        private void CalculateProduction(ProductionCalculator calculator, double completedDuration, Quantity completedQuantity, double completedRangeDuration, Quantity completedRangeQuantity, double mostRecentDuration, Quantity mostRecentQuantity, bool isUnitsPerDuration)
        {
            // Saves the flag so the finally block restores it on every exit; during the call,
            // events are suppressed only while the factory is handling job-ready.
            bool suppressEvents = mSuppressEvents;
            mSuppressEvents = ProgressItemFactory.IsHandlingJobReady;

            try
            {
                if (isUnitsPerDuration)
                {
                    Quantity average = (IsZero(completedDuration) || IsZero(completedQuantity)) ? ZeroQuantityObject : new Quantity(this, completedQuantity.StoredValue / completedDuration, ViewDependentValueType.TypeInternal);

                    calculator.SetAverage(this, average);

                    Quantity averageRange = (IsZero(completedRangeDuration) || IsZero(completedRangeQuantity)) ? ZeroQuantityObject : new Quantity(this, completedRangeQuantity.StoredValue / completedRangeDuration, ViewDependentValueType.TypeInternal);

                    calculator.SetAverageRange(this, averageRange);

                    Quantity mostRecent = (IsZero(mostRecentQuantity) || IsZero(mostRecentDuration)) ? ZeroQuantityObject : new Quantity(this, mostRecentQuantity.StoredValue / mostRecentDuration, ViewDependentValueType.TypeInternal);

                    calculator.SetMostRecent(this, mostRecent);

                    // Variances here are actual minus planned, so producing faster than plan gives
                    // a positive variance.
                    if (IsPlannedProductionSupported)
                    {
                        Quantity planned = calculator.GetPlanned(this);

                        // Every variance quantity is zero when nothing has been completed, even if
                        // a range or most-recent rate exists.
                        Quantity averageVariance = IsZero(completedQuantity) ? ZeroQuantityObject : GetVariance(planned, average, false);

                        calculator.SetAverageVariance(this, averageVariance);

                        double averageVariancePercent = GetVariancePercent(averageVariance, planned);

                        calculator.SetAverageVariancePercent(this, averageVariancePercent);

                        Quantity mostRecentVariance = IsZero(completedQuantity) ? ZeroQuantityObject : GetVariance(planned, mostRecent, false);

                        calculator.SetMostRecentVariance(this, mostRecentVariance);

                        double mostRecentVariancePercent = GetVariancePercent(mostRecentVariance, planned);

                        calculator.SetMostRecentVariancePercent(this, mostRecentVariancePercent);

                        Quantity budget = calculator.GetBudget(this);

                        averageVariance = IsZero(completedQuantity) ? ZeroQuantityObject : GetVariance(budget, average, false);

                        calculator.SetAverageVarianceBudget(this, averageVariance);

                        // The budget percentages test completed quantity directly, while the
                        // planned percentages rely on the variance already being zero.
                        averageVariancePercent = (IsZero(completedQuantity) ? 0 : GetVariancePercent(averageVariance, budget));

                        calculator.SetAverageVariancePercentBudget(this, averageVariancePercent);

                        mostRecentVariance = IsZero(completedQuantity) ? ZeroQuantityObject : GetVariance(budget, mostRecent, false);

                        calculator.SetMostRecentVarianceBudget(this, mostRecentVariance);

                        mostRecentVariancePercent = (IsZero(completedQuantity) ? 0 : GetVariancePercent(mostRecentVariance, budget));

                        calculator.SetMostRecentVariancePercentBudget(this, mostRecentVariancePercent);
                    }
                    else
                    {
                        // Without planned production only the four percentages are reset; the
                        // variance quantities held by the calculator are left as they were.
                        calculator.SetAverageVariancePercent(this, 0);
                        calculator.SetAverageVariancePercentBudget(this, 0);
                        calculator.SetMostRecentVariancePercent(this, 0);
                        calculator.SetMostRecentVariancePercentBudget(this, 0);
                    }
                }
                else
                {
                    UnitQuantity average = (IsZero(completedDuration) || IsZero(completedQuantity)) ? ZeroUnitQuantityObject : new UnitQuantity(this, completedDuration / completedQuantity.StoredValue, ViewDependentValueType.TypeInternal);

                    calculator.SetAverage(this, average);

                    UnitQuantity averageRange = (IsZero(completedRangeDuration) || IsZero(completedRangeQuantity)) ? ZeroUnitQuantityObject : new UnitQuantity(this, completedRangeDuration / completedRangeQuantity.StoredValue, ViewDependentValueType.TypeInternal);

                    calculator.SetAverageRange(this, averageRange);

                    UnitQuantity mostRecent = (IsZero(mostRecentQuantity) || IsZero(mostRecentDuration)) ? ZeroUnitQuantityObject : new UnitQuantity(this, mostRecentDuration / mostRecentQuantity.StoredValue, ViewDependentValueType.TypeInternal);

                    calculator.SetMostRecent(this, mostRecent);

                    if (IsPlannedProductionSupported)
                    {
                        // GetPlanned is cast to UnitQuantity, so a calculator returning a plain
                        // Quantity in this mode throws.
                        UnitQuantity planned = (UnitQuantity)calculator.GetPlanned(this);

                        // Here the variance is planned minus actual, since a lower duration per
                        // unit is faster; faster than plan is again positive.
                        UnitQuantity averageVariance = IsZero(completedQuantity) ? ZeroUnitQuantityObject : GetVariance(planned, average, true);

                        calculator.SetAverageVariance(this, averageVariance);

                        double averageVariancePercent = GetVariancePercent(averageVariance, planned);

                        calculator.SetAverageVariancePercent(this, averageVariancePercent);

                        UnitQuantity mostRecentVariance = IsZero(completedQuantity) ? ZeroUnitQuantityObject : GetVariance(planned, mostRecent, true);

                        calculator.SetMostRecentVariance(this, mostRecentVariance);

                        double mostRecentVariancePercent = GetVariancePercent(mostRecentVariance, planned);

                        calculator.SetMostRecentVariancePercent(this, mostRecentVariancePercent);

                        UnitQuantity budget = (UnitQuantity)calculator.GetBudget(this);

                        averageVariance = IsZero(completedQuantity) ? ZeroUnitQuantityObject : GetVariance(budget, average, true);

                        calculator.SetAverageVarianceBudget(this, averageVariance);

                        averageVariancePercent = (IsZero(completedQuantity) ? 0 : GetVariancePercent(averageVariance, budget));

                        calculator.SetAverageVariancePercentBudget(this, averageVariancePercent);

                        mostRecentVariance = IsZero(completedQuantity) ? ZeroUnitQuantityObject : GetVariance(budget, mostRecent, true);

                        calculator.SetMostRecentVarianceBudget(this, mostRecentVariance);

                        mostRecentVariancePercent = (IsZero(completedQuantity) ? 0 : GetVariancePercent(mostRecentVariance, budget));

                        calculator.SetMostRecentVariancePercentBudget(this, mostRecentVariancePercent);
                    }
                    else
                    {
                        calculator.SetAverageVariancePercent(this, 0);
                        calculator.SetAverageVariancePercentBudget(this, 0);
                        calculator.SetMostRecentVariancePercent(this, 0);
                        calculator.SetMostRecentVariancePercentBudget(this, 0);
                    }
                }
            }
            finally
            {
                mSuppressEvents = suppressEvents;
            }
        }
        #endregion

        #region CreateProgressItemDetail
        /// <summary>
        /// Clones sourceDetail onto this item only when the action includes ForceNew or
        /// CopyFromExisting and the source has DetailType 0; otherwise returns null. CloneTo is
        /// told whether this is a copy from existing data and is given this item under the
        /// ProgressItemUID key.
        /// </summary>
        internal ProgressItemDetail CreateProgressItemDetail(Job job, ProgressItemDetail sourceDetail, BusinessObjectFactory.InsertActionFlags action)
        {
            ProgressItemDetail detail = null;
            if ((action & BusinessObjectFactory.InsertActionFlags.ForceNew) > 0 ||
                (action & BusinessObjectFactory.InsertActionFlags.CopyFromExisting) > 0)
            {
                if (sourceDetail != null && sourceDetail.DetailType == 0)
                {
                    bool isTemp2;
                    // The temporary flag that CloneTo reports is not used here.
                    detail = (ProgressItemDetail)sourceDetail.CloneTo(job, (action & BusinessObjectFactory.InsertActionFlags.CopyFromExisting) > 0, out isTemp2, "ProgressItemUID", this);
                }
            }

            return detail;
        }

        /// <summary>
        /// Returns null when the details may be created on this item, or else a message for the
        /// first rule broken. Checks run only when this item cannot record costs or cannot record
        /// progress.
        /// </summary>
        internal string VerifyCanCreateDetails(ArrayList objects, BusinessObjectFactory.InsertActionFlags action)
        {
            if (objects != null && objects.Count > 0)
            {
                if (CanRecordCosts == false || CanRecordProgress == false)
                {
                    // The first detail's item stands for the source of the whole batch.
                    ProgressItem sourceItem = ((ProgressItemDetail)objects[0]).ProgressItem;

                    // Strict path, taken for item-based tracking, any insert that is not a copy,
                    // or a copy from another leg: any detail carrying a disallowed kind of data is
                    // rejected.
                    if (mJob.IsTrackingAllowedBasedOnItemSettings || (action & BusinessObjectFactory.InsertActionFlags.CopyFromExisting) == 0 || IsSameLeg(sourceItem) == false)
                    {
                        foreach (ProgressItemDetail detail in objects)
                        {
                            // Costs are checked before progress for each detail, so a detail with
                            // both gets the cost message.
                            if (CanRecordCosts == false && detail.HasCostsRecorded == true)
                            {
                                return string.Format("{0} is not allowed to have details with costs recorded.", this);
                            }
                            if (CanRecordProgress == false && detail.HasProgressRecorded == true)
                            {
                                return string.Format("{0} is not allowed to have details with progress recorded.", this);
                            }
                        }
                    }
                    else
                    {
                        // Lenient path for copies within the same leg: collect the offending
                        // details, then reject only if the hierarchy still holds other cost or
                        // progress details once the copied ones are excluded.
                        List<ProgressItemDetail> detailsInCopy = new List<ProgressItemDetail>();

                        foreach (ProgressItemDetail detail in objects)
                        {
                            if ((CanRecordCosts == false && detail.HasCostsRecorded == true) ||
                                (CanRecordProgress == false && detail.HasProgressRecorded == true))
                            {
                                detailsInCopy.Add(detail);
                            }
                        }

                        if (detailsInCopy.Count > 0)
                        {
                            // Sorting is required because PopulateDetails binary-searches this
                            // list to exclude the copied details.
                            detailsInCopy.Sort();

                            Dictionary<ProgressItem, List<ProgressItemDetail>> detailsWithProgressByProgressItem = new Dictionary<ProgressItem, List<ProgressItemDetail>>();
                            Dictionary<ProgressItem, List<ProgressItemDetail>> detailsWithCostsByProgressItem = new Dictionary<ProgressItem, List<ProgressItemDetail>>();

                            // Starts at this item; PopulateDetails then reaches down into the
                            // hierarchy below it.
                            PopulateDetails(this, detailsWithProgressByProgressItem, detailsWithCostsByProgressItem, detailsInCopy);

                            // A non-empty map means some remaining detail in the searched items
                            // records costs, so any offending copied cost detail is refused.
                            if (CanRecordCosts == false && detailsWithCostsByProgressItem.Count > 0)
                            {
                                foreach (ProgressItemDetail detailInCopy in detailsInCopy)
                                {
                                    if (detailInCopy.HasCostsRecorded == true)
                                    {
                                        return string.Format("{0} is not allowed to have details with costs recorded.", this);
                                    }
                                }
                            }

                            if (CanRecordProgress == false && detailsWithProgressByProgressItem.Count > 0)
                            {
                                foreach (ProgressItemDetail detailInCopy in detailsInCopy)
                                {
                                    if (detailInCopy.HasProgressRecorded == true)
                                    {
                                        return string.Format("{0} is not allowed to have details with progress recorded.", this);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gathers, for each item, the sorted distinct details with costs and with progress,
        /// leaving out detailsToExclude, and stores only non-empty lists. It descends into children
        /// only while the current item cannot record costs or progress, so it stops at the first
        /// item allowed both. detailsToExclude must be sorted by the details' default comparison
        /// for the binary search to work.
        /// </summary>
        private void PopulateDetails(ProgressItem progressItem, Dictionary<ProgressItem, List<ProgressItemDetail>> detailsWithProgressByProgressItem, Dictionary<ProgressItem, List<ProgressItemDetail>> detailsWithCostsByProgressItem, List<ProgressItemDetail> detailsToExclude)
        {
            // Items with nothing recorded are skipped without reading their details, though their
            // children may still be visited.
            if (progressItem.HasCostsRecorded || progressItem.HasProgressRecorded)
            {
                List<ProgressItemDetail> detailsWithCosts = new List<ProgressItemDetail>();
                List<ProgressItemDetail> detailsWithProgress = new List<ProgressItemDetail>();

                foreach (ProgressItemDetail detail in progressItem.Details)
                {
                    if (detailsToExclude.BinarySearch(detail) < 0)
                    {
                        if (detail.HasCostsRecorded)
                        {
                            if (detailsWithCosts == null)
                            {
                                detailsWithCosts = new List<ProgressItemDetail>();
                            }

                            // BinarySearch returns the complement of the insertion point when the
                            // detail is missing; inserting at ~result keeps the list sorted and
                            // drops duplicates.
                            int result = detailsWithCosts.BinarySearch(detail);

                            if (result < 0)
                            {
                                detailsWithCosts.Insert(~result, detail);
                            }
                        }

                        if (detail.HasProgressRecorded)
                        {
                            if (detailsWithProgress == null)
                            {
                                detailsWithProgress = new List<ProgressItemDetail>();
                            }

                            int result = detailsWithProgress.BinarySearch(detail);

                            if (result < 0)
                            {
                                detailsWithProgress.Insert(~result, detail);
                            }
                        }
                    }
                }

                if (detailsWithCosts != null && detailsWithCosts.Count > 0)
                {
                    // The indexer assignment replaces any earlier list stored for the same item.
                    detailsWithCostsByProgressItem[progressItem] = detailsWithCosts;
                }

                if (detailsWithProgress != null && detailsWithProgress.Count > 0)
                {
                    detailsWithProgressByProgressItem[progressItem] = detailsWithProgress;
                }
            }

            if (progressItem.CanRecordCosts == false || progressItem.CanRecordProgress == false)
            {
                foreach (ProgressItem childItem in progressItem.ChildProgressItems)
                {
                    PopulateDetails(childItem, detailsWithProgressByProgressItem, detailsWithCostsByProgressItem, detailsToExclude);
                }
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
