/*
 * Builds, finds and checks progress items for a job, and runs the per-job work left over when a
 * batch ends. Stored rows become account or cost-item progress items depending on their
 * PredefinedID value. Lookups work by trackable, parent or phase code, and validators reject
 * as-built choices that clash with other items in the same leg. BeginBatchOperationEx sets up
 * three per-job stores that EndBatchOperationEx later drains: queued recalculations, forecast
 * history items and cached parent-change events. The end step then recalculates, computes profit,
 * refreshes history and commitment costs, and signals the date filter. Deletion is bracketed by a
 * BatchHelper opened before it and disposed after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.UserInterface;
using TalvoNix.JobProgressServices.GUI;
using TalvoNix.QuoteServices;
using ProgressItemPredefinedId = TalvoNix.JobProgressServices.ProgressItem.PredefinedItemIds;

using System.Windows.Forms;

using TalvoNix.CostItemServices;

namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
    {
        #region Dependency & Support Methods

        /// <summary>
        /// After RemoveParents, maps each remaining cost item to its same-leg items found in the
        /// whole input, and reports every entry with two or more of them. For example, a leg
        /// holding [A, B] is reported, while a leg holding only [A] is not. It returns false after
        /// adding one message, and true with messages untouched. A cost item repeated in the input
        /// would make ToDictionary throw on a duplicate key.
        /// </summary>
        private bool ValidateSameLegNotSelected(IEnumerable<CostItem> costItems, List<string> messages)
        {
            // ToDictionary runs eagerly, so GetSameLeg is called once per item here. The trailing
            // Where stays lazy, and is evaluated again by Any and by the Join below.
            var duplicates =
                RemoveParents(costItems)
                .OrderBy(costItem => costItem.HiddenSort)
                .ToDictionary(
                    costItem => costItem,
                    costItem => costItem.GetSameLeg(costItems, true).OrderBy(ci => ci.HiddenSort))
				.Where(entry => entry.Value.Count() > 1);

            if (duplicates.Any())
            {
                // The message's first placeholder gets the cost item factory's readable name. The
                // second gets one line per entry, each listing that leg's items comma-separated in
                // HiddenSort order.
                messages.Add
                (
                    string.Format
                    (
                        UIContent.AllowAsBuiltChoiceValidationHaveBothSuperiorsAndSubordinates,
                        CostItemFactory.GetFactory().HumanReadableName,
                        String.Join("\n", duplicates.Select(entry => String.Join(", ", entry.Value.Select(costItem => costItem.ToString()).ToArray())).ToArray())
                    )
                );

                return false;
            }

            return true;
        }

        // If 'CostItem' has not been directly billed
        private bool ValidateNoCostsRecordedInSameLeg(IEnumerable<CostItemProgressItem> progressItems, IEnumerable<CostItemProgressItem> allProgressItems, List<string> messages)
        {
            // Only items with recorded costs or expenses can be matched. If none have them, every
            // leg lookup comes back empty and the check passes.
            var allProgressItemsWithCosts = allProgressItems.Where(progressItem => progressItem.HasCostsRecorded || progressItem.HasExpenses);

            // Each selected non-parent item is matched against the costed items of the full set,
            // with false passed to GetSameLeg. Unlike the check above, a single match is enough to
            // fail.
            var duplicates = RemoveParentItems(progressItems)
                .ToDictionary(
                    progressItem => progressItem, // This is a CostItemProgressItem
                    progressItem => progressItem.GetSameLeg(allProgressItemsWithCosts, false).OrderBy(pi => pi.HiddenSort))	// All CostItemProgressItems in the same leg....
                .Where(entry => entry.Value.Any());

            if (duplicates.Any())
            {
                // Each reported line reads tab, the item's cost item, a colon, then the matching
                // cost items. For example, item A with costed leg items B and C gives "\tA:  B,
                // C".
                messages.Add
                (
                    string.Format
                    (
                        UIContent.AllowAsBuiltChoiceValidationHaveAsBuiltCostsRecordedSameLeg,
                        CostItemFactory.GetFactory().HumanReadableName,
                        String.Join("\n",
								duplicates
									.Select(entry => 
                                        string.Format(
                                            "\t{0}:  {1}", 
                                            entry.Key.CostItem,
                                            String.Join(", ", entry.Value.Select(progressItem => progressItem.CostItem.ToString()).ToArray())
                                        )
                                    )
									.ToArray()
							)
					)
				);

                return false;
            }

            return true;
        }
    
        // If 'ProgressItems' do not contain quantity complete
        private bool ValidateNoProgressRecordedInSameLeg(IEnumerable<CostItemProgressItem> progressItems, IEnumerable<CostItemProgressItem> allProgressItems, List<string> messages)
        {
	        // Same procedure as the cost check above, but the candidates are the items whose
	        // HasProgressRecorded is true.
	        var allProgressItemsWithProgress = allProgressItems.Where(progressItem => progressItem.HasProgressRecorded);

            // Items are keyed by reference, so a progress item passed twice makes ToDictionary
            // throw.
            var duplicates = RemoveParentItems(progressItems)
                .ToDictionary(
                    progressItem => progressItem, // This is a CostItemProgressItem
                    progressItem => progressItem.GetSameLeg(allProgressItemsWithProgress, false).OrderBy(pi => pi.HiddenSort))	// All CostItemProgressItems in the same leg....
                .Where(entry => entry.Value.Any());

            if (duplicates.Any())
            {
                messages.Add
                (
                    string.Format
                    (
                        UIContent.AllowAsBuiltChoiceValidationHaveAsBuiltProgressRecordedSameLeg,
                        CostItemFactory.GetFactory().HumanReadableName,
                        String.Join("\n",
								duplicates
									.Select(entry => 
                                        string.Format(
                                            "\t{0}:  {1}", 
                                            entry.Key.CostItem,
                                            String.Join(", ", entry.Value.Select(progressItem => progressItem.CostItem.ToString()).ToArray())
                                        )
                                    )
									.ToArray()
							)
					)
				);

                return false;
            }

            return true;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Hands out the instance held in mInstance. Code in this file also reaches the factory
        /// through this call rather than through this.
        /// </summary>
        public static ProgressItemFactory GetFactory()
        {
            return mInstance;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Base setup must run before the dependencies are added. UnitCostRemaining is registered
        /// as the second argument for both QuantityRemaining and TotalCostRemaining.
        /// </summary>
        protected override void PostInit()
        {
            base.PostInit();
            
            // Set up the enabling dependencies
            AddEnablingDependency("QuantityRemaining", "UnitCostRemaining");
            AddEnablingDependency("TotalCostRemaining", "UnitCostRemaining");
        }

        #endregion
        #region Public CRUD Methods

        public override string ToString()
        {
            return UIContent.ProgressItemFactoryToString;
        }

        public override Type GetRegisterDialogType()
        {
            return typeof(JobProgressRegisterDialog);
        }

        protected override BusinessObjectFactoryActionConsumer CreateActionConsumer()
        {
            return new ProgressItemFactoryActionConsumer(this);
        }

        #endregion
        #region Protected CRUD Methods

        /// <summary>
        /// Returns null for every job, so this path yields no progress item. Items are made through
        /// CreateProgressItem with a trackable.
        /// </summary>
        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return null;
        }

        /// <summary>
        /// The PredefinedID slot chooses the subclass. Sales gives an AccountProgressItem, and
        /// every other value, including null, gives a CostItemProgressItem. A non-null value must
        /// unbox to the enum or its underlying type, or the cast throws.
        /// </summary>
        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            ProgressItem result = null;

	        if (columnValues[(int)mColumnValueIndices["PredefinedID"]] != null)
	        {
		        if ((ProgressItemPredefinedId)columnValues[(int)mColumnValueIndices["PredefinedID"]] == ProgressItemPredefinedId.Sales)
		        {
			        result = new AccountProgressItem(job, columnValues, this);
		        }
		        else if ((ProgressItemPredefinedId)columnValues[(int)mColumnValueIndices["PredefinedID"]] == ProgressItemPredefinedId.Costs)
		        {
			        result = new CostItemProgressItem(job, columnValues, this);
		        }
		        else
		        {
			        result = new CostItemProgressItem(job, columnValues, this);
		        }
	        }
	        else
	        {
		        result = new CostItemProgressItem(job, columnValues, this);
	        }

            return result;
        }
        #endregion

        #region Filtered Access

        /// <summary>
        /// Both the create and get commands are built from the same trackable, and the result is
        /// cast to ProgressItem.
        /// </summary>
        public ProgressItem CreateProgressItem(Job job, ITrackable trackable)
        {
            return (ProgressItem)CreateBusinessObject(job, new CreateCommand(job, trackable), new GetCommand(trackable));
        }

        public ProgressItem GetProgressItem(Job job, Guid UID)
        {
            return (ProgressItem)base.GetBusinessObject(job, UID);
        }

        /// <summary>
        /// A cost item is searched by CostItemUID among CostItemProgressItem results, and an
        /// account by AccountUID among AccountProgressItem results. The first match is returned.
        /// There is no match when nothing is found or when the trackable is of any other type, and
        /// the method then returns null.
        /// </summary>
        public ProgressItem GetProgressItem(Job job, ITrackable trackable)
        {
            if (trackable is CostItem)
            {
                return GetBusinessObjects(job, "CostItemUID", ((CostItem)trackable).UID).OfType<CostItemProgressItem>().FirstOrDefault();
            }
            else if (trackable is Account)
            {
                return GetBusinessObjects(job, "AccountUID", ((Account)trackable).UID).OfType<AccountProgressItem>().FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Returns only direct children, matched on ParentUID. A null parent throws when its UID is
        /// read.
        /// </summary>
        public ArrayList GetProgressItems(Job job, ProgressItem parentProgressItem)
        {
            return GetBusinessObjects(job, "ParentUID", parentProgressItem.UID);
        }

        /// <summary>
        /// For PhaseCode, the first item with the new phase code and the same subclass as bo counts
        /// as the match. A cost item progress item facing only account items with that code gets
        /// null. Every other column goes to the base behaviour.
        /// </summary>
        protected override BusinessObject GetPotentialMatchEx(BusinessObject bo, ColumnInfo info, object newValue)
        {
            if (info.mColumnName == "PhaseCode")
            {
                BusinessObject result = null;

                 ArrayList businessObjects = GetBusinessObjects(bo.JobAttachedTo, "PhaseCode", newValue);
                
                if (businessObjects.Count > 0)
                {
                    // The loop casts each element to ProgressItem, so the list returned for
                    // PhaseCode must hold only progress items.
                    foreach (ProgressItem businessObject in businessObjects)
                    {
                        if ((bo is CostItemProgressItem && businessObject is CostItemProgressItem)
                            || (bo is AccountProgressItem && businessObject is AccountProgressItem))
                        {
                            result = businessObject;
                            break;
                        }
                    }
                }

                return result;
            }
            else
            {
                return base.GetPotentialMatchEx(bo, info, newValue);
            }
        }
        #endregion

        #region Pre-Post CRUD Methods

        /// <summary>
        /// The returned BatchHelper comes back as args in PostDeleteBusinessObjects. That keeps the
        /// related factories grouped for the whole delete.
        /// </summary>
        protected override object PreDeleteBusinessObjects(Job job, ArrayList businessObjects)
        {
            //must be resolved before deletion of any other objects to avoid postgres error, also within the same batch even before AccountFactory
            return new BatchHelper(job, AccountFactory.GetFactory(), ProgressItemPlugForecastFactory.GetFactory(), ProgressItemDetailFactory.GetFactory(), ProgressItemDetailExpenseFactory.GetFactory(), ForecastHistoryItemFactory.GetFactory());
        }

        /// <summary>
        /// args must be the helper from PreDeleteBusinessObjects, or the cast throws. Disposing it
        /// closes the grouping that was opened before the delete.
        /// </summary>
        protected override void PostDeleteBusinessObjects(Job job, object args)
        {
            ((BatchHelper)args).Dispose();
        }

        #endregion

        # region Batch Methods

        /// <summary>
        /// Each batch start replaces the job's lists with empty ones, so anything left from an
        /// earlier batch is dropped.
        /// </summary>
        protected override void BeginBatchOperationEx(Job job)
        {
            mProgressItemsToRecalculate[job] = new ArrayList();
            mForecastHistoryItems[job] = new ArrayList();
            mCachedParentObjectsChangedEvents[job] = new List<BusinessObjectsChangedEventArgs>();
        }

        /// <summary>
        /// The order matters here. Recalculation sets the profit and privilege flags, profit is
        /// computed before history refresh, commitments read the recalculated forecasts, and the
        /// date-filter notice comes last.
        /// </summary>
        protected override void EndBatchOperationEx(Job job)
        {
            List<BusinessObjectsChangedEventArgs> cachedParentObjectsChangedEventArgs;
            // The job's entry is removed before its events are handled, so each cached set is
            // processed once. An empty set is skipped.
            if (mCachedParentObjectsChangedEvents.TryGetValue(job, out cachedParentObjectsChangedEventArgs))
            {
                mCachedParentObjectsChangedEvents.Remove(job);
                if (cachedParentObjectsChangedEventArgs.Count > 0)
                {
                    HandleParentObjectsChanged(job, cachedParentObjectsChangedEventArgs);
                }
            }
            
            bool calculateProfit;
            // When the job has no entry, calculateProfit keeps the out default of false and can
            // only be turned on by the recalculation below.
            if (mJobsToCalculateProfit.TryGetValue(job, out calculateProfit))
            {
                mJobsToCalculateProfit.Remove(job);
            }

            bool updatePrivileges;
            // A pending privilege update is taken here, and any recalculation that returns true
            // also turns it on.
            if (mJobsToUpdatePrivileges.TryGetValue(job, out updatePrivileges))
            {
                mJobsToUpdatePrivileges.Remove(job);
            }

            // The forecast history queued in this batch is taken before the recalculation below,
            // whose own batches begin with empty lists.
            ArrayList fhObjects;
            // fhObjects stays null when no batch began for this job, which skips the history step
            // below.
            mForecastHistoryItems.TryGetValue(job, out fhObjects);

            ArrayList piObjects;
            ArrayList businessObjectsFilteredByCurrentDate = null;
            if (mProgressItemsToRecalculate.TryGetValue(job, out piObjects) && (piObjects != null))
            {
                // Deleted items are removed in place. The i-- keeps the next item from being
                // skipped after RemoveAt shifts the list.
                for (int i = 0; i < piObjects.Count; i++)
                {
                    if (((ProgressItem)piObjects[i]).IsDeleted)
                    {
                        piObjects.RemoveAt(i--);
                    }
                }

                if (piObjects.Count > 0)
                {
                    // Sorting uses ProgressItem's own comparison, and both passes then walk the
                    // sorted list from the end.
                    piObjects.Sort();

                    using (BatchHelper batchHelper = new BatchHelper(job, this, ProgressItemDetailFactory.GetFactory()))
                    {
                        ForecastValuesHolder allForecastedProgressItems = new ForecastValuesHolder(); 
                        // The first pass recalculates each item and ORs the progress state from
                        // before and after. That way an item that loses its progress through
                        // recalculation is still added with progress recorded.
                        for (int i = piObjects.Count - 1; i >= 0; i--)
                        {
                            ProgressItem progressItem = (ProgressItem)piObjects[i];

                            bool hasProgressRecordedBeforeRecalcuation = progressItem.HasProgressRecorded;

                            if (progressItem.Recalculate())
                            {
                                updatePrivileges = true;
                            }

                            bool hasProgressRecordedAfterRecalcuation = progressItem.HasProgressRecorded;
	
                            AddToItemsList(
                                progressItem
                                , allForecastedProgressItems
                                , progressItem.QuantityCompletePercent
                                , hasProgressRecordedBeforeRecalcuation || hasProgressRecordedAfterRecalcuation
                                , false
	                            , !job.IsTrackingByAccount);
                        }

                        // The second pass adds every item again to a separate holder, with
                        // progress forced to true and the fifth argument set to true. That holder
                        // is then merged with the first one.
                        ForecastValuesHolder updatedForecastedProgressItems = new ForecastValuesHolder();
	
                        for (int i = piObjects.Count - 1; i >= 0; i--)
                        {
                            ProgressItem progressItem = (ProgressItem)piObjects[i];

                            bool hasProgressRecorded = true;

                            AddToItemsList(
                                progressItem
                                , updatedForecastedProgressItems
                                , progressItem.QuantityCompletePercent
                                , hasProgressRecorded
                                , true
                            , !job.IsTrackingByAccount);
                        }

                        updatedForecastedProgressItems = updatedForecastedProgressItems.Merge(allForecastedProgressItems);
	
                        HashSet<Guid> processedProgressItemUids = null;

                        // For cost tracking only, the parent flags are pushed down each merged
                        // item's subtree. The shared UID set makes an item reached from several
                        // starting points get updated only once.
                        if (!job.IsTrackingByAccount)
                        {
                            foreach (CostItemProgressItem progressItem in updatedForecastedProgressItems.GetProgressItems<CostItemProgressItem>(false))
                            {
                                UpdateHasParentWithXXX(
                                    progressItem,
                                    progressItem.HasParentWithCostsRecorded,
                                    progressItem.HasParentWithProgressRecorded,
                                    progressItem.HasParentWithManHoursRecorded,
                                    progressItem.HasParentWithEquipHoursRecorded, 
                                    ref processedProgressItemUids
                                );
                            }
                        }

                        if (updatePrivileges)
                        {
                            UpdatePrivileges(job);
                        }

                        // Forecasts use the merged holder, while displayed totals use only the
                        // first-pass holder.
                        RecalculateForecast(updatedForecastedProgressItems);

                        RecalculateDisplayedTotalCosts(allForecastedProgressItems);

                        // Any recalculation here forces profit to be computed, whatever the
                        // pending flag was.
                        calculateProfit = true;

                        // With a date filter active, the merged items are kept and announced at
                        // the very end, after commitments are updated.
                        if (IsDateFilterActive(job))
                        {
                            businessObjectsFilteredByCurrentDate = new ArrayList();
                            businessObjectsFilteredByCurrentDate.AddRange(updatedForecastedProgressItems.GetProgressItems(false).ToList());
                        }
                    }
                }

                // The list is emptied but left in the map, so queued items are not reprocessed.
                piObjects.Clear();
            }

            if (calculateProfit)
            {
                CalculateProfit(job);
            }

            if (fhObjects != null)
            {
                // Deleted history items are removed with the same in-place index step used above.
                for (int i = 0; i < fhObjects.Count; i++)
                {
                    if (((ForecastHistoryItem)fhObjects[i]).IsDeleted)
                    {
                        fhObjects.RemoveAt(i--);
                    }
                }

                if (fhObjects.Count > 0)
                {
                    // The remaining history items are refreshed in sorted order inside one batch
                    // for the history factory.
                    fhObjects.Sort();

                    using (BatchHelper batchHelper = new BatchHelper(job, ForecastHistoryItemFactory.GetFactory()))
                    {
                        foreach (ForecastHistoryItem fhItem in fhObjects)
                        {
                            fhItem.Refresh();
                        }
                    }
                }

                fhObjects.Clear();
            }

            // This runs at the end of every batch, even when nothing was queued.
            UpdateCommitmentsAsBuilt(job);

            if ((businessObjectsFilteredByCurrentDate != null) && (businessObjectsFilteredByCurrentDate.Count > 0))
            {
                HandleDateFilterUpdated(job, businessObjectsFilteredByCurrentDate);
            }
        }

        /// <summary>
        /// Sets AsBuiltCost and ForecastCost on every commitment detail. Only committed commitments
        /// load their expenses, by CommitmentUID. For a cost-item detail, the as-built cost sums
        /// that progress item's expenses and the forecast is its TotalCostForecast. A resource
        /// detail sums resource expenses with a matching ResourceUID and gets a forecast of zero.
        /// Any other detail gets zero for both.
        /// </summary>
        private void UpdateCommitmentsAsBuilt(Job job)
        {
            ArrayList commitments = ((BusinessObjectFactory)CommitmentFactory.GetFactory()).GetBusinessObjects(job);
            // With no commitments, the method returns before opening a BatchHelper.
            if (commitments.Count <= 0)
            {
                return;
            }

            using (new BatchHelper(job, CommitmentFactory.GetFactory(), CommitmentDetailFactory.GetFactory()))
            {
                foreach (Commitment commitment in commitments)
                {
                    // An uncommitted commitment leaves expenses null, so its details get an
                    // as-built cost of zero.
                    var expenses = commitment.IsCommitted 
                        ? ((BusinessObjectFactory)ProgressItemDetailExpenseFactory.GetFactory()).GetBusinessObjects(job, "CommitmentUID", commitment.UID).Cast<ProgressItemDetailExpense>().ToList()
                        : null;
                    foreach (var detail in commitment.GetDetails())
                    {
                        // Both values are reset for each detail, so a detail with no match ends at
                        // zero instead of keeping an old value. For example, a cost item without a
                        // progress item gets 0 and 0.
                        double asBuiltCost = 0.0, forecastCost = 0.0;
                        if (detail.CostItem != null)
                        {

                            var progressItem = ProgressItemFactory.GetFactory().GetProgressItem(job, detail.CostItem) as CostItemProgressItem;
                            if (progressItem != null)
                            {
                                if (expenses != null)
                                {
                                    asBuiltCost = expenses.Where(e => e.ProgressItem == progressItem).Sum(e => e.TotalCost);
                                }

                                forecastCost = progressItem.TotalCostForecast;
                            }                            
                        }
                        else if (detail.Resource != null && expenses != null)
                        {
                            //assume that subs under buy buyout with resource have only one expense
                            asBuiltCost = expenses.Where(e => e.IsResourceExpense && e.ResourceUID == detail.ResourceUID).Sum(e => e.TotalCost);                        
                        }

                        detail.AsBuiltCost = asBuiltCost;
                        detail.ForecastCost = forecastCost;
                    }                    
                }
            }
        }

        /// <summary>
        /// Copies the four parent flags onto the item, then passes each child the parent flag ORed
        /// with the item's own recorded flag. For example, if A has costs recorded, its child B
        /// gets HasParentWithCostsRecorded true, and so does B's child. The visited set stops
        /// repeats and loops.
        /// </summary>
        private void UpdateHasParentWithXXX(CostItemProgressItem progressItem, bool hasParentWithCostsRecorded, bool hasParentWithProgressRecorded, bool hasParentWithManHoursRecorded, bool hasParentWithEquipHoursRecorded, ref HashSet<Guid> processedProgressItemUids)
        {
            if (processedProgressItemUids == null)
            {
                processedProgressItemUids = new HashSet<Guid>();
            }

            // An item already visited is skipped, even when it is reached again with other flag
            // values, so the first path to it wins.
            if (processedProgressItemUids.Contains(progressItem.UID))
            {
                return;
            }

            processedProgressItemUids.Add(progressItem.UID);

            progressItem.HasParentWithCostsRecorded = hasParentWithCostsRecorded;
            progressItem.HasParentWithProgressRecorded = hasParentWithProgressRecorded;
            progressItem.HasParentWithManHoursRecorded = hasParentWithManHoursRecorded;
            progressItem.HasParentWithEquipHoursRecorded = hasParentWithEquipHoursRecorded;

            // Each of these four steps amounts to flag = flag || own flag. A flag that is true
            // stays true down the subtree.
            if (!hasParentWithCostsRecorded)
            {
                hasParentWithCostsRecorded = progressItem.HasCostsRecorded;
            }

            if (!hasParentWithProgressRecorded)
            {
                hasParentWithProgressRecorded = progressItem.HasProgressRecorded;
            }

            if (!hasParentWithManHoursRecorded)
            {
                hasParentWithManHoursRecorded = progressItem.HasManHoursRecorded;
            }

            if (!hasParentWithEquipHoursRecorded)
            {
                hasParentWithEquipHoursRecorded = progressItem.HasEquipHoursRecorded;
            }

            foreach (CostItemProgressItem child in GetBusinessObjects(progressItem.JobAttachedTo, "ParentUID", progressItem.UID).OfType<CostItemProgressItem>())
            {
                UpdateHasParentWithXXX(child, hasParentWithCostsRecorded, hasParentWithProgressRecorded, hasParentWithManHoursRecorded, hasParentWithEquipHoursRecorded, ref processedProgressItemUids);
            }
        }

        /// <summary>
        /// Marks an item's forecast active only when its parent is active, its own method is not
        /// None, and it is a root or its parent's method is Subordinates. When no parent value is
        /// passed, a root counts as active. Children receive this item's result, and the visited
        /// set stops repeats.
        /// </summary>
        private void UpdateIsForecastActive(ProgressItem progressItem, bool? isParentForecastActive, ref HashSet<Guid> processedProgressItemUids)
        {
            if (processedProgressItemUids == null)
            {
                processedProgressItemUids = new HashSet<Guid>();
            }

            if (processedProgressItemUids.Contains(progressItem.UID))
            {
                return;
            }

            processedProgressItemUids.Add(progressItem.UID);

            if (!isParentForecastActive.HasValue)
            {
                isParentForecastActive = ((progressItem.Parent == null) || ((ProgressItem)progressItem.Parent).IsForecastActive);
            }

            progressItem.IsForecastActive = isParentForecastActive.Value && !progressItem.ForecastMethod.IsNone && ((progressItem.Parent == null) || ((ProgressItem)progressItem.Parent).ForecastMethod.IsSubordinates);

            isParentForecastActive = progressItem.IsForecastActive;
            foreach (ProgressItem child in GetBusinessObjects(progressItem.JobAttachedTo, "ParentUID", progressItem.UID).OfType<ProgressItem>())
            {
                UpdateIsForecastActive(child, isParentForecastActive, ref processedProgressItemUids);
            }
        }

        #endregion

        #region Status Methods

        /// <summary>
        /// The set is built on first use from column names starting with "CurrentBudget" and kept
        /// afterwards. Each read returns a new array, so callers cannot alter the cache.
        /// </summary>
        public string[] CurrentBudgetColumnNames
        {
            get
            {
                if (mCurrentBudgetColumns == null)
                {
                    mCurrentBudgetColumns = new LinkedHashSet<string>(ColumnNames.Where(name => name.StartsWith("CurrentBudget")));
                }
                return mCurrentBudgetColumns.ToArray();
            }
        }

        /// <summary>
        /// The cache is built the same way as the property. A null name returns false.
        /// </summary>
        public bool IsCurrentBudgetColumn(string columnName)
        {
            if (mCurrentBudgetColumns == null)
            {
                mCurrentBudgetColumns = new LinkedHashSet<string>(ColumnNames.Where(name => name.StartsWith("CurrentBudget")));
            }
            return (columnName != null) && mCurrentBudgetColumns.Contains(columnName);
        }

        /// <summary>
        /// Same lazy caching as the current budget columns, for names starting with
        /// "OriginalBudget".
        /// </summary>
        public string[] OriginalBudgetColumnNames
        {
            get
            {
                if (mOriginalBudgetColumns == null)
                {
                    mOriginalBudgetColumns = new LinkedHashSet<string>(ColumnNames.Where(name => name.StartsWith("OriginalBudget")));
                }
                return mOriginalBudgetColumns.ToArray();
            }
        }

        /// <summary>
        /// Uses the same lazy build as OriginalBudgetColumnNames. A null name returns false.
        /// </summary>
        public bool IsOriginalBudgetColumn(string columnName)
        {
            if (mOriginalBudgetColumns == null)
            {
                mOriginalBudgetColumns = new LinkedHashSet<string>(ColumnNames.Where(name => name.StartsWith("OriginalBudget")));
            }
            return (columnName != null) && mOriginalBudgetColumns.Contains(columnName);
        }

        #endregion
    }
}
