/*
 * Manages the progress items of jobs through a single shared factory instance and reacts to events
 * raised by the job, account and cost item factories and by the app configuration. Initialize
 * binds that instance to its prototype and registers the localized display texts of four
 * enumerated columns. The event handlers validate requested changes: moves of trackable items
 * under a new parent, changes to an account hierarchy, and changes of a cost item's as-built
 * choice. Each handler reports problems by adding localized messages to its event arguments.
 * Schedule progress updates become direct progress detail entries, and the per-job dictionaries
 * and sets hold state keyed by Job.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TalvoNix.CostItemServices;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
    {
        /// <summary>
        /// Created during type initialization, so the constructor's event subscriptions are made
        /// once, when the class is first used.
        /// </summary>
        private static readonly ProgressItemFactory mInstance = new ProgressItemFactory();
        private const string OpenFormCountsKey = "OpenFormCounts";
        /// <summary>
        /// Enum member names of the ten production drivers, in the same order as the
        /// DisplayedProductionDriver mapping in Initialize, computed once for the whole process.
        /// </summary>
        private static readonly string[] mPredefinedProductionDrivers = new[] { CostItem.ProductionDrivers.LaborUnitPerDay, CostItem.ProductionDrivers.LaborUnitPerShift, CostItem.ProductionDrivers.LaborUnitPerHour, CostItem.ProductionDrivers.LaborUnitPerManHour, CostItem.ProductionDrivers.LaborUnitPerEquipmentHour, CostItem.ProductionDrivers.DaysPerLaborUnit, CostItem.ProductionDrivers.ShiftsPerLaborUnit, CostItem.ProductionDrivers.HoursPerLaborUnit, CostItem.ProductionDrivers.ManHoursPerLaborUnit, CostItem.ProductionDrivers.EquipmentHoursPerLaborUnit }.Select(driver => Enum.GetName(typeof(CostItem.ProductionDrivers), driver)).ToArray();
        private LinkedHashSet<string> mCurrentBudgetColumns;
        private LinkedHashSet<string> mOriginalBudgetColumns;
        private LinkedHashSet<string> mForecastColumns;
        private string mProposalOwner;

        /// <summary>
        /// Binds the singleton to a prototype ProgressItem under the "ProgressItems" name, then
        /// registers display texts for enumerated columns. Each AddLocalizedColumnValues call takes
        /// a column name followed by alternating pairs of a stored value and its localized text.
        /// </summary>
        public static void Initialize()
        {
            mInstance.Init(new ProgressItem(), "ProgressItems");

            // Stored values are enum member names; for example, "LaborUnitPerDay" is paired with
            // UIContent.ProductionDriverUMPerDay.
            mInstance.AddLocalizedColumnValues("DisplayedProductionDriver", Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.LaborUnitPerDay),
                UIContent.ProductionDriverUMPerDay, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.LaborUnitPerShift),
                UIContent.ProductionDriverUMPerShift, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.LaborUnitPerHour),
                UIContent.ProductionDriverUMPerHour, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.LaborUnitPerManHour),
                UIContent.ProductionDriverUMPerManHour, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.LaborUnitPerEquipmentHour),
                UIContent.ProductionDriverUMPerEquipHour, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.DaysPerLaborUnit),
                UIContent.ProductionDriverDaysPerUM, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.ShiftsPerLaborUnit),
                UIContent.ProductionDriverShiftsPerUM, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.HoursPerLaborUnit),
                UIContent.ProductionDriverHoursPerUM, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.ManHoursPerLaborUnit),
                UIContent.ProductionDriverManHoursPerUM, Enum.GetName(typeof(CostItem.ProductionDrivers), CostItem.ProductionDrivers.EquipmentHoursPerLaborUnit),
                UIContent.ProductionDriverEquipHoursPerUM);

            // The texts are not named after the enum members: CostsAndProgress shows
            // AllowAsBuiltChoiceAll, and ProgressOnly shows AllowAsBuiltChoiceQuantities.
            mInstance.AddLocalizedColumnValues("AllowAsBuiltChoice", Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), CostItem.AllowAsBuiltChoices.CostsAndProgress),
                UIContent.AllowAsBuiltChoiceAll, Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), CostItem.AllowAsBuiltChoices.CostsOnly),
                UIContent.AllowAsBuiltChoiceCosts, Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), CostItem.AllowAsBuiltChoices.None),
                UIContent.AllowAsBuiltChoiceNone, Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), CostItem.AllowAsBuiltChoices.ProgressOnly),
                UIContent.AllowAsBuiltChoiceQuantities);

            // ToString("G") on an enum yields the member name, such as "Dates", so these stored
            // values follow the same convention as the Enum.GetName calls above.
            mInstance.AddLocalizedColumnValues("ForecastAverageRangeOption", ProgressItem.ForecastAverageRangeOptions.None.ToString("G"), UIContent.ForecastAverageRangeOptionNone,
                ProgressItem.ForecastAverageRangeOptions.Dates.ToString("G"), UIContent.ForecastAverageRangeOptionDates,
                ProgressItem.ForecastAverageRangeOptions.Interval.ToString("G"), UIContent.ForecastAverageRangeOptionInterval);

            mInstance.AddLocalizedColumnValues("ForecastAverageRangeIntervalType", ProgressItem.ForecastAverageRangeIntervalTypes.Day.ToString("G"), UIContent.ForecastAverageRangeIntervalTypeDay,
                ProgressItem.ForecastAverageRangeIntervalTypes.Week.ToString("G"), UIContent.ForecastAverageRangeIntervalTypeWeek,
                ProgressItem.ForecastAverageRangeIntervalTypes.Month.ToString("G"), UIContent.ForecastAverageRangeIntervalTypeMonth,
                ProgressItem.ForecastAverageRangeIntervalTypes.Year.ToString("G"), UIContent.ForecastAverageRangeIntervalTypeYear,
                ProgressItem.ForecastAverageRangeIntervalTypes.Entry.ToString("G"), UIContent.ForecastAverageRangeIntervalTypeEntry);
        }

        public event EventHandler AccruedCostsModeChanged;

        public event EventHandler DateFilterSettingsChanged;

        /// <summary>
        /// The constructor is private, and the only instance is mInstance, so each handler is
        /// attached once. AccountFactory.IsMoveAllowed and CostItemFactory.IsMoveAllowed are static
        /// events that share one handler, which tells the two apart through e.Factory.
        /// </summary>
        private ProgressItemFactory()
        {
            JobFactory.GetFactory().BusinessObjectsUpdated += HandleJobsUpdated;
            JobFactory.GetFactory().SwitchJobTrackingToAutoStatus += HandleSwitchJobTrackingToAutoStatus;
            JobFactory.GetFactory().RemoveCostDetails += HandleRemoveCostDetails;
            AccountFactory.GetFactory().ValidatingAccountHierarchy += HandleValidatingAccountHierarchy;
            AccountFactory.IsMoveAllowed += HandleIsTrackableMoveAllowed;
            CostItemFactory.IsMoveAllowed += HandleIsTrackableMoveAllowed;
            CostItemFactory.IsAllowAsBuiltChoiceAllowed += HandleIsAllowAsBuiltChoiceAllowed;
            CostItemFactory.ScheduleProgressUpdated += HandleScheduleProgressUpdated;
            AppConfiguration.Instance.AccruedCostsModeUpdated += HandleAccruedCostsModeUpdated;
        }

        /// <summary>
        /// The collections below are keyed by Job, so state for one job is kept apart from the
        /// state of other jobs.
        /// </summary>
        private Dictionary<Job, ArrayList
            > mProgressItemsToRecalculate = new Dictionary<Job, ArrayList
                >();
        private Dictionary<Job, ArrayList
            > mForecastHistoryItems = new Dictionary<Job, ArrayList
                >();
        private Dictionary<Job, bool
            > mJobsToCalculateProfit = new Dictionary<Job, bool
                >();
        private Dictionary<Job, bool
            > mJobsToUpdatePrivileges = new Dictionary<Job, bool
                >();
        private HashSet<Job
            > mIsDeactivatingJobTracking = new HashSet<Job>();
        private HashSet<Job
            > mIsConvertingCurrencyDependentColumnValues = new HashSet<Job>();

        private Dictionary<Job, List<BusinessObjectsChangedEventArgs>> mCachedParentObjectsChangedEvents =
            new Dictionary<Job, List<BusinessObjectsChangedEventArgs>>();

        private Dictionary<Job, DateFilterSettings> mDateFilterSettingsByJob =
            new Dictionary<Job, DateFilterSettings>();

        /// <summary>
        /// Stores the WbsCode column index in a static field on ProgressItem before delegating to
        /// the base implementation. The cast assumes mColumnValueIndices holds an int for
        /// "WbsCode".
        /// </summary>
        protected override void CacheColumnIndices()
        {
            ProgressItem.mColumnIndexWbsCode = (int) mColumnValueIndices["WbsCode"];
            base.CacheColumnIndices();
        }

        /// <summary>
        /// Validates an account hierarchy change only for jobs that track by account and have a
        /// non-empty hierarchy separator. The change is cancelled when any account progress item
        /// already holds data that its permission flags would now forbid.
        /// </summary>
        private void HandleValidatingAccountHierarchy(object sender, AccountFactory.ValidatingAccountHierarchyEventArgs
            e)
        {
            if (!e.Job.IsTrackingByAccount || string.IsNullOrEmpty(AccountFactory.GetHierarchySeparator(e.Job)))
                return;

            var errorMessages = new List<string>();
            // The HiddenSort order only affects the order of collection, because the list of codes
            // is sorted as strings before the message is built.
            var accountProgressItems = GetBusinessObjects(e.Job).OfType<AccountProgressItem>()
                .OrderBy(x => x.HiddenSort);
            foreach (var accountProgressItem in accountProgressItems)
            {
                // The && operators bind tighter than ||, so each line is one independent check.
                // For example, an item with CanRecordCosts false and HasCostsRecorded true is
                // listed, whatever its expense and progress flags are.
                if (!accountProgressItem.CanCreateExpenses && accountProgressItem.HasExpenses ||
                    !accountProgressItem.CanRecordCosts && accountProgressItem.HasCostsRecorded ||
                    !accountProgressItem.CanRecordProgress && accountProgressItem.HasProgressRecorded)
                {
                    errorMessages.Add(accountProgressItem.WbsCode);
                }
            }

            // All offending WBS codes go into a single error, one per line, and e.Cancel is set
            // only when at least one code was found.
            if (errorMessages.Count > 0)
            {
                errorMessages.Sort();
                e.Cancel = true;
                e.Errors.Add(string.Format(UIContent.ErrorAccountHierarchyJobTrackingViolation,
                    string.Join("\n", errorMessages.ToArray())));
            }
        }

        /// <summary>
        /// Checks every pair of a non-deleted destination parent and a non-deleted moved child, and
        /// adds an error for each pair where the move would put cost or progress tracking at two
        /// levels of the same leg. Nothing is checked unless both jobs are ready.
        /// </summary>
        private void HandleIsTrackableMoveAllowed(object sender, IsMoveAllowedEventArgs e)
        {
            Job srcJob = e.SrcJob;
            Job dstJob = e.DstJob;
            if (!srcJob.IsJobReady || !dstJob.IsJobReady)
                return;

            foreach (ITrackable parent in e.Parents.Where(p => !p.IsDeleted))
            {
                foreach (ITrackable item in e.Children.Where(c => !c.IsDeleted))
                {
                    // We're skipping "item" if its parent is the same as the
                    // destination parent or if the destination parent is another item in the
                    // same leg as the source item because this check doesn't really apply in
                    // those cases; the destination parent will be modified in either case.
                    if (parent == item.Parent || item.IsSameLeg(parent))
                        continue;

                    // The destination parent is looked up in the destination job and the moved
                    // item in the source job. Either lookup can return null when that job has no
                    // progress item for it.
                    ProgressItem destinationParent = GetProgressItem(dstJob, parent);
                    ProgressItem item1 = GetProgressItem(srcJob, item);
                    // Jobs that allow tracking on any item, and all account moves, are checked
                    // against the data actually recorded. Otherwise the check compares what each
                    // side is permitted to record.
                    if (dstJob.IsTrackingAllowedForAnyItem || e.Factory is AccountFactory)
                    {
                        // When either progress item is missing, this branch reports nothing for
                        // the pair.
                        if (item1 != null && destinationParent != null)
                        {
                            // In each else-if chain only the first matching destination case is
                            // reported, so a pair yields at most one cost error and at most one
                            // progress error.
                            if (item1.HasCostsRecorded || item1.HasExpenses) // Cost tracking at source
                            {
                                if (destinationParent.HasCostsRecorded || destinationParent.HasExpenses)
                                    e.AddErrorMessage( // * -> Cost
                                        UIContent.CostItemMoveErrorJobTrackingItemHasCostsParentHasCosts, item,
                                        parent);
                                else if (destinationParent.HasParentWithCostsRecorded ||
                                         destinationParent.SuperiorsHaveExpenses)
                                    e.AddErrorMessage( // * -> Superior
                                        UIContent.CostItemMoveErrorJobTrackingItemHasCostsParentHasParentWithCosts,
                                        item, parent);
                                else if (destinationParent.HasChildrenWithCostsRecorded ||
                                         destinationParent.SubordinatesHaveExpenses)
                                    e.AddErrorMessage( // * -> Subordinates
                                        UIContent.CostItemMoveErrorJobTrackingItemHasCostsParentHasChildrenWithCosts,
                                        item, parent);
                            }
                            else if (item1.HasChildrenWithCostsRecorded || item1.SubordinatesHaveExpenses)
                            // Cost tracking on subordinates at source
                            {
                                if (destinationParent.HasCostsRecorded || destinationParent.HasExpenses)
                                    e.AddErrorMessage( // Subordinates -> Cost
                                        UIContent.CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasCosts,
                                        item, parent);
                                else if (destinationParent.HasParentWithCostsRecorded ||
                                         destinationParent.SuperiorsHaveExpenses)
                                    e.AddErrorMessage( // Subordinates -> Superior
                                        UIContent
                                            .CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasParentWithCosts,
                                        item, parent);
                                else if (destinationParent.HasChildrenWithCostsRecorded ||
                                         destinationParent.SubordinatesHaveExpenses)
                                    e.AddErrorMessage( // Subordinates -> Subordinates
                                        UIContent
                                            .CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasChildrenWithCosts,
                                        item, parent);
                            }

                            // This check is independent of the cost checks above, so a single pair
                            // can receive both a cost error and a progress error.
                            if (item1.HasProgressRecorded) // Progress tracking at source
                            {
                                if (destinationParent.HasProgressRecorded)
                                    e.AddErrorMessage( // * -> Progress 
                                        UIContent.CostItemMoveErrorJobTrackingItemHasProgressParentHasProgress, item,
                                        parent);
                                else if (destinationParent.HasParentWithProgressRecorded)
                                    e.AddErrorMessage( // * -> Superior
                                        UIContent.CostItemMoveErrorJobTrackingItemHasProgressParentHasParentWithProgress,
                                        item, parent);
                                else if (destinationParent.HasChildrenWithProgressRecorded)
                                    e.AddErrorMessage( // * -> Subordinates
                                        UIContent
                                            .CostItemMoveErrorJobTrackingItemHasProgressParentHasChildrenWithProgress,
                                        item, parent);
                            }
                            else if (item1.HasChildrenWithProgressRecorded)
                            // Progress tracking on subordinates at source
                            {
                                if (destinationParent.HasProgressRecorded)
                                    e.AddErrorMessage( // Subordinates -> Progress
                                        UIContent
                                            .CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasProgress,
                                        item, parent);
                                else if (destinationParent.HasParentWithProgressRecorded)
                                    e.AddErrorMessage( // Subordinates -> Superior
                                        UIContent
                                            .CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasParentWithProgress,
                                        item, parent);
                                else if (destinationParent.HasChildrenWithProgressRecorded)
                                    e.AddErrorMessage( // Subordinates -> Subordinates
                                        UIContent
                                            .CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasChildrenWithProgress,
                                        item, parent);
                            }
                        }
                    }
                    else // Job tracking off for any item
                    {
                        // In this branch the flags describe capability rather than recorded data,
                        // and each defaults to false.
                        bool sourceItemCanRecordCosts = false;
                        bool sourceItemCanChildrenRecordCosts = false;
                        bool destinationParentCanChildrenRecordCosts = false;
                        bool sourceItemCanRecordProgress = false;
                        bool sourceItemCanChildrenRecordProgress = false;
                        bool destinationParentCanChildrenRecordProgress = false;
                        if (item1 != null)
                        {
                            // With a progress item, the item counts as able to record costs only
                            // when it can both record costs and create expenses.
                            sourceItemCanRecordCosts = item1.CanRecordCosts && item1.CanCreateExpenses;
                            sourceItemCanChildrenRecordCosts = item1.CanChildrenRecordCosts;
                            sourceItemCanRecordProgress = item1.CanRecordProgress;
                            sourceItemCanChildrenRecordProgress = item1.CanChildrenRecordProgress;
                        }
                        else
                        {
                            // Without a progress item, the flags come from the cost item's
                            // as-built settings. Children may record only when neither the item
                            // nor its parent setting allows it. For example, IsAllowedAsBuiltCosts
                            // true means the item records costs itself and its children cannot.
                            sourceItemCanRecordCosts = item.IsAllowedAsBuiltCosts;
                            sourceItemCanChildrenRecordCosts =
                                !item.IsAllowedAsBuiltCosts && !item.IsAllowedAsBuiltCostsParent;
                            sourceItemCanRecordProgress = item.IsAllowedAsBuiltProgress;
                            sourceItemCanChildrenRecordProgress =
                                !item.IsAllowedAsBuiltProgress && !item.IsAllowedAsBuiltProgressParent;
                        }

                        if (destinationParent != null)
                        {
                            destinationParentCanChildrenRecordCosts = destinationParent.CanChildrenRecordCosts;
                            destinationParentCanChildrenRecordProgress = destinationParent.CanChildrenRecordProgress;
                        }
                        else
                        {
                            // The same rule applies to a destination parent that has no progress
                            // item.
                            destinationParentCanChildrenRecordCosts =
                                !parent.IsAllowedAsBuiltCosts && !parent.IsAllowedAsBuiltCostsParent;
                            destinationParentCanChildrenRecordProgress =
                                !parent.IsAllowedAsBuiltProgress && !parent.IsAllowedAsBuiltProgressParent;
                        }

                        if (!destinationParentCanChildrenRecordCosts)
                        {
                            // The move is rejected when the parent forbids recording below it, and
                            // the item either records itself or has children that may record. For
                            // example, a parent with IsAllowedAsBuiltCosts true receiving an item
                            // with IsAllowedAsBuiltCosts true gets this error.
                            if (sourceItemCanRecordCosts || (item.HasChildren && sourceItemCanChildrenRecordCosts))
                                e.AddErrorMessage(
                                    UIContent.CostItemMoveErrorJobTrackingItemCanHaveCostsParentCannotHaveChildrenWithCosts,
                                    item, parent);
                        }

                        if (!destinationParentCanChildrenRecordProgress)
                        {
                            // Progress is checked the same way as costs, and independently of
                            // them.
                            if (sourceItemCanRecordProgress ||
                                (item.HasChildren && sourceItemCanChildrenRecordProgress))
                                e.AddErrorMessage(
                                    UIContent
                                        .CostItemMoveErrorJobTrackingItemCanHaveProgressParentCannotHaveChildrenWithProgress,
                                    item, parent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the update was applied or had nothing to do. Returns the cost item's
        /// text when the update could not be recorded.
        /// </summary>
        private string HandleScheduleProgressUpdated(Job job, string schedule, CostItem costItem,
            double percentComplete)
        {
            ProgressItem progressItem = GetProgressItem(job, costItem);
            // Cost items without a progress item in this job are ignored.
            if (progressItem == null)
                return null;

            // A difference below 1e-8 counts as no change; for example, a current 50 and a new
            // 50.000000001 create no detail.
            if (Math.Abs(progressItem.QuantityCompletePercent - percentComplete) < 1e-8)
                return null;

            // Items that cannot record progress, or that are suspended, are reported back rather
            // than updated.
            if (!progressItem.CanRecordProgress || progressItem.IsSuspended)
            {
                return costItem.ToString();
            }
            else
            {
                // The schedule's progress is recorded as a new Direct detail, and the schedule
                // name is kept as its data source.
                ProgressItemDetail progressItemDetail =
                    ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, progressItem,
                        ProgressItemDetail.DetailTypes.Direct);
                progressItemDetail.QuantityCompletePercent = percentComplete;
                progressItemDetail.DataSource = schedule;
                return null;
            }
        }

        /// <summary>
        /// Skipped for jobs that are not ready. The ValidateOnly flag is passed to
        /// SwitchToAutoStatus, and a null result means no errors were returned.
        /// </summary>
        private void HandleSwitchJobTrackingToAutoStatus(object sender, SwitchJobTrackingToAutoStatusEventArgs e)
        {
            if (!e.Job.IsJobReady)
                return;
            string[] errorMessages = SwitchToAutoStatus(e.Job, e.ValidateOnly);
            if (errorMessages != null)
            {
                foreach (var errorMessage in errorMessages)
                {
                    e.AddError(errorMessage);
                }
            }
        }

        /// <summary>
        /// Builds a list of reasons why the requested as-built choice cannot be applied to the
        /// selected cost items. If the list is not empty, it refuses the change with all reasons
        /// joined.
        /// </summary>
        private void HandleIsAllowAsBuiltChoiceAllowed(object sender, AllowAsBuiltChoiceEventArgs e)
        {
            var messages = new List<string>();
            var job = e.Job;
            var choice = (CostItem.AllowAsBuiltChoices)e.AllowAsBuiltChoice;
            // Library jobs are only checked for the three restrictive choices, and only against
            // selecting a superior and a subordinate of the same leg together; CostsAndProgress
            // passes there unchecked.
            if (job.IsLibraryJob)
            {
                if (choice == CostItem.AllowAsBuiltChoices.CostsOnly ||
                    choice == CostItem.AllowAsBuiltChoices.ProgressOnly ||
                    choice == CostItem.AllowAsBuiltChoices.None)
                {
                    ValidateSameLegNotSelected(e.CostItems, messages);
                }
            }
            else
            {
                // OfType drops cost items without a progress item. The query is deferred, so each
                // validator call enumerates it again and repeats the GetProgressItem lookups.
                var costItemProgressItems = e.CostItems.Select(costItem => GetProgressItem(job, costItem))
                    .OfType<CostItemProgressItem>();

                var jobCostItems = GetBusinessObjects(job).OfType<CostItemProgressItem>();
                switch (choice)
                {
                    // For None, both checks run regardless of outcome, so both messages can
                    // appear.
                    case CostItem.AllowAsBuiltChoices.None:
                        ValidateNoCostsRecorded(costItemProgressItems, messages);
                        ValidateNoProgressRecorded(costItemProgressItems, messages);
                        break;
                    case CostItem.AllowAsBuiltChoices.ProgressOnly:
                        // The && short-circuits: once a check adds a message, the later checks are
                        // skipped, so ProgressOnly reports at most two messages.
                        if (ValidateNoCostsRecorded(costItemProgressItems, messages) &&
                            ValidateSameLegNotSelected(costItemProgressItems, messages))
                        {
                            ValidateNoProgressRecordedInSameLeg(costItemProgressItems, jobCostItems, messages);
                        }

                        break;
                    // Mirrors ProgressOnly, with the roles of costs and progress swapped.
                    case CostItem.AllowAsBuiltChoices.CostsOnly:
                        if (ValidateNoProgressRecorded(costItemProgressItems, messages) &&
                            ValidateSameLegNotSelected(costItemProgressItems, messages))
                        {
                            ValidateNoCostsRecordedInSameLeg(costItemProgressItems, jobCostItems, messages);
                        }

                        break;
                    // Both same-leg checks run only after the leg-selection check passes.
                    case CostItem.AllowAsBuiltChoices.CostsAndProgress:
                        if (ValidateSameLegNotSelected(costItemProgressItems, messages))
                        {
                            ValidateNoCostsRecordedInSameLeg(costItemProgressItems, jobCostItems, messages);
                            ValidateNoProgressRecordedInSameLeg(costItemProgressItems, jobCostItems, messages);
                        }

                        break;
                }
            }

            // Messages are separated by a blank line. IsAllowed is only ever set to false here and
            // is otherwise left unchanged.
            if (messages.Any())
            {
                e.Message = string.Join("\n\n", messages.ToArray());
                e.IsAllowed = false;
            }
        }

        /// <summary>
        /// Returns true, and adds nothing, when no given item has recorded costs or expenses; an
        /// empty input returns true. Otherwise it adds one message listing the offending cost items
        /// one per line in HiddenSort order, then returns false.
        /// </summary>
        private bool ValidateNoCostsRecorded(IEnumerable<CostItemProgressItem> progressItems, List<string> messages)
        {
            var costsRecorded = progressItems.Where(progressItem =>
                progressItem.HasCostsRecorded || progressItem.HasExpenses);
            if (costsRecorded.Any())
            {
                messages.Add(string.Format(UIContent.AllowAsBuiltChoiceValidationHaveAsBuiltCostsRecorded,
                    CostItemFactory.GetFactory().HumanReadableName,
                    string.Join("\n", (from progressItem
                            in costsRecorded.OrderBy(progressItem => progressItem.HiddenSort)
                        select progressItem.CostItem.ToString()).ToArray())));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same contract as ValidateNoCostsRecorded, but tests HasProgressRecorded only.
        /// </summary>
        private bool ValidateNoProgressRecorded(IEnumerable<CostItemProgressItem> progressItems, List<string> messages)
        {
            var progressRecorded = progressItems.Where(progressItem => progressItem.HasProgressRecorded);
            if (progressRecorded.Any())
            {
                messages.Add(string.Format(UIContent.AllowAsBuiltChoiceValidationHaveAsBuiltProgressRecorded,
                    CostItemFactory.GetFactory().HumanReadableName,
                    string.Join("\n", (from progressItem
                            in progressRecorded.OrderBy(progressItem => progressItem.HiddenSort)
                        select progressItem.CostItem.ToString()).ToArray())));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails when the selection holds two items of the same leg. The items returned by
        /// RemoveParentItems are each paired with their same-leg items taken from the selection,
        /// and only groups of more than one item count. For example, selecting item A and its child
        /// B gives the line "A, B" in the message.
        /// </summary>
        private bool ValidateSameLegNotSelected(IEnumerable<CostItemProgressItem> progressItems, List<string> messages)
        {
            var validateSameLegSelection = RemoveParentItems(progressItems).ToDictionary(progressItem => progressItem,
                    progressItem => progressItem.GetSameLeg(progressItems, true)
                        .OrderBy(pi => pi.HiddenSort))
                .Where(entry => entry.Value.Count() > 1);
            // Each offending group becomes one line in the message, with its cost items in
            // HiddenSort order and separated by commas.
            if (validateSameLegSelection.Any())
            {
                messages.Add(string.Format(UIContent.AllowAsBuiltChoiceValidationHaveBothSuperiorsAndSubordinates,
                    CostItemFactory.GetFactory().HumanReadableName,
                    string.Join("\n", (from entry
                            in validateSameLegSelection
                        select string.Join(", ", (from progressItem in entry.Value
                            select progressItem.CostItem.ToString()).ToArray())).ToArray())));
                return false;
            }

            return true;
        }
    }
}
