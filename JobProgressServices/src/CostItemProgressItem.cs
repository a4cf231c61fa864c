/*
 * Keeps one progress-tracking row in step with one cost item of a job. When the row is created, it
 * copies the item's codes, dates, planned hours, quantities, costs and production rates into its
 * own columns. Later update notifications from the cost item copy parts of that data again.
 * Budget, commitment, user tag and user-defined values are not stored on the row; they are read
 * through a cost item that is loaded once by UID and cached. Recalculation requests climb to the
 * parent row and reach the account row of every account used in this row's active subtree. At the
 * top level, planned totals leave out the CBS predefined item's costs or the costs of non-CBS
 * direct children.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using TalvoNix.JobServices;
using TalvoNix.CostItemServices;
using TalvoNix.QuoteServices;

namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// A progress item backed by a CostItem. Most values either come from the snapshot taken in
    /// Init or are read live through the cached CostItem property. Members that depend on the cost
    /// item return zero, empty or null when it cannot be loaded.
    /// </summary>
    public class CostItemProgressItem : ProgressItem
    {
        #region Protected Methods

        /// <summary>
        /// Cache for the CostItem property. It is filled on first access from CostItemUID, and
        /// Dispose and DeleteEx set it back to null, so this row no longer holds the cost item. A
        /// later access looks the item up again.
        /// </summary>
        TalvoNix.CostItemServices.CostItem mCostItem;

        protected CostItemProgressItem()
        {
        }

        protected override void Dispose()
        {
            // The cached reference is cleared before base disposal runs.
            mCostItem = null;

            base.Dispose();
        }

        /// <summary>
        /// This method is called when we go from CostItem to CostItemProgressItem.
        /// </summary>
        protected internal CostItemProgressItem(Job job, CostItem costItem, ProgressItemFactory factory)
            : base(job, (ITrackable)costItem, factory)
        {
        }

        /// <summary>
        /// Builds the row from stored column values rather than from a cost item. The cost item is
        /// resolved later through CostItemUID when something first reads CostItem.
        /// </summary>
        protected internal CostItemProgressItem(Job job, object[] columnValues, ProgressItemFactory factory)
            : base( job, columnValues, factory )
        {
        }

        /// <summary>
        /// The UID column the base class uses to link this row to its trackable. The CostItem
        /// property looks the item up by the CostItemUID value of this same column.
        /// </summary>
        protected override string TrackableUIDColumnName
        {
            get { return "CostItemUID"; }
        }

        /// <summary>
        /// Copies the four identity fields again inside a single BeginEdit/EndEdit pair, so they
        /// are applied as one edit. If the cost item cannot be loaded, nothing is copied, but the
        /// base handler still runs.
        /// </summary>
        internal override void HandleTrackableUpdated()
        {
            var ci = CostItem;
            if (ci != null)
            {
                BeginEdit();

                WbsCode = ci.WbsCode;
                PhaseCode = ci.PhaseCode;
                HiddenSort = ci.HiddenSort;
                Description = ci.Description;

                EndEdit();
            }
            
            base.HandleTrackableUpdated();
        }

        /// <summary>
        /// Copies only the planned start and finish, with no edit bracket around them. The base
        /// handler runs whether or not the cost item was found.
        /// </summary>
        internal override void HandleTrackableDatesUpdated()
        {
            var ci = CostItem;
            if (ci != null)
            {
                StartPlanned = ci.Start;
                FinishPlanned = ci.Finish;
            }
            
            base.HandleTrackableDatesUpdated();
        }

        /// <summary>
        /// Takes a full snapshot of the cost item into the row's planned columns. While the factory
        /// is loading objects, events are suppressed; otherwise the work is done as one edit. If
        /// trackable is not a CostItem, only the base initialization runs, and the edit or
        /// suppression handling still closes correctly.
        /// </summary>
        protected internal override void Init(TalvoNix.JobServices.ITrackable trackable, bool isNew)
        {
            // The whole initialization runs inside a BatchHelper scope for the job and this row's
            // factory. The scope is disposed when the block ends, after the EndEdit or flag
            // restore below.
            using (new BatchHelper(mJob, new BusinessObjectFactory[] { mFactory }) )
            {
                // The previous flag is saved and later restored, not reset to false. This keeps a
                // nested Init during loading from turning events back on for an outer caller.
                bool oldSuppressEvents = mSuppressEvents;
                if (mFactory.IsLoadingBusinessObjects)
                {
                    mSuppressEvents = true;
                }
                else
                {
                    BeginEdit();
                }

                // Base initialization runs before the cost item fields are copied. Any column the
                // base also sets is therefore overwritten by the values assigned below.
                base.Init(trackable, isNew);

                CostItem costItem = trackable as CostItem;
                if (costItem != null)
                {
                    WbsCode = costItem.WbsCode;
                    PhaseCode = costItem.PhaseCode;
                    HiddenSort = costItem.HiddenSort;
                    Description = costItem.Description;

                    StartPlanned = costItem.Start;
                    FinishPlanned = costItem.Finish;
                    // Planned days are the plug days when the item schedules by plug days.
                    // Otherwise they are the summary days for an active detail item, and 0 in all
                    // other cases.
                    DaysPlanned = GetPlannedDays(costItem);

                    if (!costItem.IsSuspended && costItem.CostSource.IsDetail)
                    {
                        // Hours are copied only for an item that is not suspended and has a detail
                        // cost source; all others get zero. Man hours include maintenance unless
                        // the job excludes it from planned man hours.
                        ManHoursPlanned = mJob.ExcludeMaintenanceFromPlannedManHours ? costItem.ManHoursSummary : costItem.ManHoursSummaryWithMaintenance;
                        EquipHoursPlanned = costItem.EquipHoursSummary;
                    }
                    else
                    {
                        ManHoursPlanned = 0;
                        EquipHoursPlanned = 0;
                    }

                    UnitOfMeasureUID = costItem.UnitOfMeasureUID;
                    AlternateUnitOfMeasureUID = costItem.AlternateUnitOfMeasureUID;

                    // Quantity and unit cost are wrapped in value objects owned by this row. The
                    // unit cost comes from GetUnitCostPlanned, which divides the top-level total
                    // by the take-off quantity.
                    QuantityPlanned = new Quantity(this, costItem.TakeOffQuantity);
                    UnitCostPlanned = new UnitQuantity(this, GetUnitCostPlanned(costItem));

                    // At the top level this total has the CBS predefined item's total subtracted
                    // (see GetTotalCost).
                    TotalCostPlanned = GetTotalCostPlanned(costItem);

                    // Production rates are filled only when the row supports planned production
                    // and the item is active with a detail cost source. Every other case falls to
                    // the block that sets every rate to zero objects.
                    if (IsPlannedProductionSupported && !costItem.IsSuspended && costItem.CostSource.IsDetail)
                    {
                        double mult;

                        // With plug-day scheduling, the summary rates are rescaled from the
                        // scheduled duration to the plug duration. Example: DaysSummary 10,
                        // PlugDays 5, DaysPerUMSummary 0.2 gives 0.2*5/10 = 0.1 days per unit.
                        // UMPerDaySummary 5 gives 5*10/5 = 10 units per day.
                        if (mJob.IsUsingPlugDaysForPlannedProduction && costItem.SchedulePlugDays)
                        {
                            double plugDaysSummary = costItem.PlugDays;
                            // Shifts and hours are derived from plug days using the item's own
                            // rates. Example: 5 plug days * 2 shifts per day = 10 shifts, and 10 *
                            // 8 hours per shift = 80 hours.
                            double shiftsSummary = plugDaysSummary * costItem.ShiftsPerDay;
                            double hoursSummary = shiftsSummary * costItem.HoursPerShift;

                            // return a value of zero rather than dividing by zero

                            if (IsZero(plugDaysSummary) || IsZero(costItem.DaysSummary))
                            {
                                DaysPerUMPlanned = ZeroUnitQuantityObject;
                                UMPerDayPlanned = ZeroQuantityObject;
                            }
                            else
                            {
                                DaysPerUMPlanned = new UnitQuantity(this, costItem.DaysPerUMSummary * plugDaysSummary / costItem.DaysSummary);
                                UMPerDayPlanned = new Quantity(this, costItem.UMPerDaySummary * costItem.DaysSummary / plugDaysSummary);
                            }

                            // Shift-based rates are scaled by the ratio of plug shifts to summary
                            // shifts in the same way. The zero test on either side keeps both
                            // divisions away from a zero divisor.
                            if (IsZero(shiftsSummary) || IsZero(costItem.ShiftsSummary))
                            {
                                ShiftsPerUMPlanned = ZeroUnitQuantityObject;
                                UMPerShiftPlanned = ZeroQuantityObject;
                            }
                            else
                            {
                                ShiftsPerUMPlanned = new UnitQuantity(this, costItem.ShiftsPerUMSummary * shiftsSummary / costItem.ShiftsSummary);
                                UMPerShiftPlanned = new Quantity(this, GetGoodValue(costItem.UMPerShiftSummary * costItem.ShiftsSummary / shiftsSummary));
                            }

                            // Hour-based rates use the same scaling with plug hours against
                            // summary hours. Example: HoursPerUMSummary 2, summary hours 160, plug
                            // hours 80 gives 2*80/160 = 1.
                            if (IsZero(hoursSummary) || IsZero(costItem.HoursSummary))
                            {
                                HoursPerUMPlanned = ZeroUnitQuantityObject;
                                UMPerHourPlanned = ZeroQuantityObject;
                            }
                            else
                            {
                                HoursPerUMPlanned = new UnitQuantity(this, costItem.HoursPerUMSummary * hoursSummary / costItem.HoursSummary);
                                UMPerHourPlanned = new Quantity(this, costItem.UMPerHourSummary * costItem.HoursSummary / hoursSummary);
                            }
                        }
                        else
                        {
                            // Without plug-day scheduling, the summary rates are used as they are.
                            DaysPerUMPlanned = new UnitQuantity(this, costItem.DaysPerUMSummary);
                            ShiftsPerUMPlanned = new UnitQuantity(this, costItem.ShiftsPerUMSummary);
                            HoursPerUMPlanned = new UnitQuantity(this, costItem.HoursPerUMSummary);

                            UMPerDayPlanned = new Quantity(this, costItem.UMPerDaySummary);
                            UMPerShiftPlanned = new Quantity(this, costItem.UMPerShiftSummary);
                            UMPerHourPlanned = new Quantity(this, costItem.UMPerHourSummary);
                        }

                        // Man-hour and equipment-hour rates are never rescaled by plug days. Both
                        // branches above take them straight from the cost item summaries.
                        ManHoursPerUMPlanned = new UnitQuantity(this, costItem.ManHoursPerUMSummary);
                        EquipHoursPerUMPlanned = new UnitQuantity(this, costItem.EquipHoursPerUMSummary);

                        UMPerManHourPlanned = new Quantity(this, costItem.UMPerManHourSummary);
                        UMPerEquipHourPlanned = new Quantity(this, costItem.UMPerEquipHourSummary);

                        // Per-unit current-budget rates are the planned rates times planned
                        // quantity over current budget quantity. Example: planned 100 units,
                        // current budget 200 gives mult 0.5, so 0.1 days per unit becomes 0.05.
                        // Man hours per unit are instead computed directly from the current budget
                        // values.
                        mult = GetGoodValue(QuantityPlanned / CurrentBudgetQuantity);

                        DaysPerUMCurrentBudget = DaysPerUMPlanned * mult;
                        ShiftsPerUMCurrentBudget = ShiftsPerUMPlanned * mult;
                        HoursPerUMCurrentBudget = HoursPerUMPlanned * mult;
                        ManHoursPerUMCurrentBudget = GetGoodValue(CurrentBudgetManHours / CurrentBudgetQuantity);
                        EquipHoursPerUMCurrentBudget = EquipHoursPerUMPlanned * mult;

                        // Units-per-X rates use the inverse ratio. With the same quantities, mult
                        // is 200/100 = 2, so 10 units per day becomes 20. Units per man hour again
                        // come directly from current budget quantity over current budget man
                        // hours.
                        mult = GetGoodValue(CurrentBudgetQuantity / QuantityPlanned);

                        UMPerDayCurrentBudget = UMPerDayPlanned * mult;
                        UMPerShiftCurrentBudget = UMPerShiftPlanned * mult;
                        UMPerHourCurrentBudget = UMPerHourPlanned * mult;
                        UMPerManHourCurrentBudget = GetGoodValue(CurrentBudgetQuantity / CurrentBudgetManHours);
                        UMPerEquipHourCurrentBudget = UMPerEquipHourPlanned * mult;
                    }
                    else
                    {
                        DaysPerUMPlanned = ZeroUnitQuantityObject;
                        DaysPerUMCurrentBudget = ZeroUnitQuantityObject;
                        ShiftsPerUMPlanned = ZeroUnitQuantityObject;
                        ShiftsPerUMCurrentBudget = ZeroUnitQuantityObject;
                        HoursPerUMPlanned = ZeroUnitQuantityObject;
                        HoursPerUMCurrentBudget = ZeroUnitQuantityObject;
                        ManHoursPerUMPlanned = ZeroUnitQuantityObject;
                        ManHoursPerUMCurrentBudget = ZeroUnitQuantityObject;
                        EquipHoursPerUMPlanned = ZeroUnitQuantityObject;
                        EquipHoursPerUMCurrentBudget = ZeroUnitQuantityObject;

                        UMPerDayPlanned = ZeroQuantityObject;
                        UMPerDayCurrentBudget = ZeroQuantityObject;
                        UMPerShiftPlanned = ZeroQuantityObject;
                        UMPerShiftCurrentBudget = ZeroQuantityObject;
                        UMPerHourPlanned = ZeroQuantityObject;
                        UMPerHourCurrentBudget = ZeroQuantityObject;
                        UMPerManHourPlanned = ZeroQuantityObject;
                        UMPerManHourCurrentBudget = ZeroQuantityObject;
                        UMPerEquipHourPlanned = ZeroQuantityObject;
                        UMPerEquipHourCurrentBudget = ZeroQuantityObject;
                    }

                    // Links this row to the progress row of the parent cost item through the
                    // shared factory. The explicit cast throws if that parent is not a CostItem.
                    Parent = ProgressItemFactory.GetFactory().GetProgressItem(mJob, (CostItem)costItem.Parent);

                    AccountUID = costItem.DefaultAccountUID;
                    IsSuspended = costItem.IsSuspended;
                    AllowAsBuiltChoice = costItem.AllowAsBuiltChoice;

                    // Only when isNew is true does the row get a default forecast method, written
                    // straight to the column through SetColumnValueDirect. Rows initialized with
                    // isNew false keep whatever ForecastMethodUID they already have.
                    if (isNew)
                    {
                        ForecastMethod fm = GetValidDefaultForecastMethod();

                        SetColumnValueDirect("ForecastMethodUID", fm.UID);
                    }
                }

                // Repeats the loading test from the start, so each BeginEdit is matched by an
                // EndEdit and a suppressed init gets its saved flag back.
                if (mFactory.IsLoadingBusinessObjects)
                {
                    mSuppressEvents = oldSuppressEvents;
                }
                else
                {
                    EndEdit();
                }
            }
        }

        /// <summary>
        /// After its own base recalculation, the request is passed up to the parent with
        /// updateParent true, so it keeps climbing to the root. Each affected account row then gets
        /// a request too. A row is found by searching the factory for objects whose AccountUID
        /// matches and taking the first AccountProgressItem; accounts without such a row are
        /// skipped.
        /// </summary>
        protected internal override void RequestRecalculation(bool updateParent)
        {
            base.RequestRecalculation(updateParent);

            if (updateParent)
            {
                ProgressItem parent = Parent as ProgressItem;

                if (parent != null)
                {
                    parent.RequestRecalculation(true);
                }


                List<Guid> fUids = GetAffectedAccounts();
                if (fUids != null)
                {
                    foreach (Guid fUid in fUids)
                    {
                        AccountProgressItem pi = ((IEnumerable)((ProgressItemFactory)mFactory).GetBusinessObjects(mJob, "AccountUID", fUid)).OfType<AccountProgressItem>().FirstOrDefault();

                        if (pi != null)
                        {
                            pi.RequestRecalculation(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the distinct accounts used by this row and its active descendants, sorted by
        /// Guid order. It returns null, not an empty list, when none of them has an account.
        /// Example: this row A, a child B and a grandchild A gives [A, B] in Guid order.
        /// </summary>
        internal List<Guid> GetAffectedAccounts()
        {
            HashSet<Guid> accountUids = null;

            RecurseAffectedAccounts(ref accountUids);

            return accountUids == null ? null : accountUids.OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Depth-first walk. It adds this row's account if one is set, then recurses into the
        /// CostItemProgressItem children found by ParentUID that are not suspended. A suspended
        /// child hides its whole subtree, including descendants that are not suspended. The set is
        /// created only when the first account is found, so it stays null if there are none.
        /// </summary>
        internal void RecurseAffectedAccounts(ref HashSet<Guid> accountUids)
        {
            Guid fUid = AccountUID;
            if (fUid != Guid.Empty)
            {
                if (accountUids == null)
                {
                    accountUids = new HashSet<Guid>();
                }

                accountUids.Add(fUid);
            }

            foreach (CostItemProgressItem cpii in ((ProgressItemFactory)mFactory).GetBusinessObjects(mJob, "ParentUID", UID).OfType<CostItemProgressItem>().Where(pi => !pi.IsSuspended))
            {
                cpii.RecurseAffectedAccounts(ref accountUids);
            }
        }

        protected override void SetDefaultValues()
        {
            base.SetDefaultValues();
            // New rows start with PredefinedID 1. It is written after the base defaults, so it
            // replaces any value the base gave that column.
            SetColumnValueDirect("PredefinedID", 1);
        }

        /// <summary>
        /// Indicates the instance to be created in case this type of object has to be cloned.
        /// </summary>
        /// <param name="job">The owning job for this object.</param>
        /// <param name="parent">The mandatory parent object to replicate (being cloned).</param>
        /// <returns>A new instance of this type of object corresponding to given parentage.</returns>
        public override BusinessObject GetLikeInstance(TalvoNix.JobServices.Job job, TalvoNix.JobServices.BusinessObject parent)
        {
            // The parent argument is not used. The result is the factory's progress row for this
            // row's cost item, looked up in the given job.
            return ((ProgressItemFactory)mFactory).GetProgressItem(job, CostItem);
        }

        /// <summary>
        /// This method makes sure to remove the reference to any BusinessObject instance
        /// that may keep it from being garbage-collected.
        /// </summary>
        /// <param name="caller">The original caller's instance, if any.</param>
        /// <returns>The return value from base.DeleteEx().</returns>
        protected override object[] DeleteEx(object caller)
        {
            // The cached cost item is dropped before base deletion, as in Dispose.
            mCostItem = null;

            return base.DeleteEx(caller);
        }

        /// <summary>
        /// Gets the display style for a given column name, possibly adding to the base style (not overriding).
        /// </summary>
        /// <param name="columnName">The column name to get the style for.</param>
        public override DisplayStyle GetDisplayStyle(string columnName)
        {
            // A suspended row is read-only in every column. A row suspended by the user stays
            // editable only in the production driver column and the forecast method columns. The
            // style combined so far is then handed to the cost item, and its result is what the
            // caller receives.
            DisplayStyle ds = base.GetDisplayStyle(columnName);

            if (IsSuspended
                || ((IsSuspendedByUser) && (columnName != "DisplayedProductionDriver" && columnName != "ForecastMethodUID" && columnName != "ForecastMethodChangeNotes" && columnName != "ForecastMethodChangeNotes1")))
            {
                ds |= DisplayStyle.ReadOnly;
            }

            if (this.CostItem != null)
            {
                ds = this.CostItem.GetDisplayStyle(ds, columnName);
            }

            return ds;
        }

        /// <summary>
        /// Gets the actual value to display for a certain column based on the column info.
        /// </summary>
        /// <param name="info">The column info to use.</param>
        /// <param name="columnName">The parent column name (if the column info in question is for a child value).</param>
        protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
        {
            // Order matters. A WbsCode of exactly "0" matches this branch before the
            // StartsWith("0") branch below, so the top row shows the job total code even while a
            // filter value is being sought.
            if ((columnName == "WbsCode") && (WbsCode == "0"))
            {
                // if this is the top-level parent (e.g., JOB TOTAL) item
                // and we're asking for the display value of the CBS Code ("WbsCode" field)
                // that value is null because the value is not set; however
                // we want to display a special value

                return TalvoNix.CostItemServices.CostItem.JobTotalCbsCode;
            }
            else if ((columnName == "PhaseCode") && (WbsCode == "0"))
            {
                // if this is the top-level parent (e.g., JOB TOTAL) item
                // and we're asking for either display or seek value of the Phase Code ("PhaseCode" field)
                // the value is 0, since that is what is stored in the DB.
                // so, if we return the actual value, it blocks all top-level (WbsCode = 0) items 
                // from showing up when we do a search on any other level
                // because we want our PhaseCode seek functionality to behave as a ConsistentEndsWith 
                // (as opposed to a ConsistentEquals) _this_ row, must return null

                return null;
            }
            // QueryContains prefixes CBS Code values starting with zero, in the case of a seek value of the CBS Code ("WbsCode" field)
            // Skip this also in populating sample rows. While this allows smart search in the grids with CBS codes
            // starting with zero, it makes filtering not yield any results. 
            else if ((columnName == "WbsCode") && ((string)WbsCode).StartsWith("0") && !this.IsSeekingFilterValue)
            {
                return null;
            }

            // All other columns fall through to the base lookup. This includes WbsCode values that
            // start with "0" when a filter value is being sought.
            return base.GetDisplayColumnValueEx(info, columnName);
        }

        #endregion

        #region Public Properties

        public override bool IsTrackingModeActive
        {
            // Item-level tracking is active only when the job is not tracking by account.
            get { return !mJob.IsTrackingByAccount; }
        }

        public override bool IsBudgetSupported
        {
            get { return true; }
        }

        public override bool IsContributionWeightedByCurrentBudgetSupported
        {
            get { return true; }
        }

        /// <summary>
        /// None of the budget properties that follow is stored on the row. Each one reads the cost
        /// item on every call and falls back to a zero value object, 0 or Guid.Empty when the cost
        /// item cannot be loaded.
        /// </summary>
        public override Quantity OriginalBudgetQuantity
        {
            get
            {
                return (CostItem == null) ? ZeroQuantityObject : CostItem.OriginalBudgetQuantity;
            }
        }

        public override Guid OriginalBudgetUnitOfMeasureUID
        {
            get
            {
                return CostItem == null ? Guid.Empty : CostItem.OriginalBudgetUnitOfMeasureUID;
            }
        }

        public override double OriginalBudgetManHours
        {
            get
            {
                return CostItem == null ? 0 : CostItem.OriginalBudgetManHours;
            }
        }

        public override UnitQuantity OriginalBudgetUnitCost
        {
            get
            {
                return CostItem == null ? ZeroUnitQuantityObject : CostItem.OriginalBudgetUnitCost;
            }
        }

        public override double OriginalBudgetTotalCost
        {
            get
            {
                return CostItem == null ? 0 : CostItem.OriginalBudgetTotalCost;
            }
        }

        public override double GetTopLevelOriginalBudgetTotalCost(int index)
        {
            // index is a position in CostCategoryManager.TopLevelCategoryIndices and is translated
            // to a category index before the cost item is asked. When the cost item is missing, 0
            // comes back without touching that table.
            return CostItem == null ? 0 : CostItem.GetOriginalBudgetTotalCost(TalvoNix.JobServices.CostCategoryManager.TopLevelCategoryIndices[index]);
        }

        public override double GetOriginalBudgetTotalCost(int categoryIndex)
        {
            return CostItem == null ? 0 : CostItem.GetOriginalBudgetTotalCost(categoryIndex);
        }

        public override Guid OriginalBudgetCurrencyUID
        {
            get
            {
                return CostItem == null ? Guid.Empty : CostItem.OriginalBudgetCurrencyUID;
            }
        }

        public override Quantity CurrentBudgetQuantity
        {
            get
            {
                return CostItem == null ? ZeroQuantityObject : CostItem.CurrentBudgetQuantity;
            }
        }

        public override Guid CurrentBudgetUnitOfMeasureUID
        {
            get
            {
                return CostItem == null ? Guid.Empty : CostItem.CurrentBudgetUnitOfMeasureUID;
            }
        }

        public override double CurrentBudgetManHours
        {
            get
            {
                return CostItem == null ? 0 : CostItem.CurrentBudgetManHours;
            }
        }

        public override UnitQuantity CurrentBudgetUnitCost
        {
            get
            {
                return CostItem == null ? ZeroUnitQuantityObject : CostItem.CurrentBudgetUnitCost;
            }
        }

        public override double CurrentBudgetTotalCost
        {
            get
            {
                return CostItem == null ? 0 : CostItem.CurrentBudgetTotalCost;
            }
        }

        public override double GetTopLevelCurrentBudgetTotalCost(int index)
        {
            return CostItem == null ? 0 : CostItem.GetCurrentBudgetTotalCost(TalvoNix.JobServices.CostCategoryManager.TopLevelCategoryIndices[index]);
        }

        public override double GetCurrentBudgetTotalCost(int categoryIndex)
        {
            return CostItem == null ? 0 : CostItem.GetCurrentBudgetTotalCost(categoryIndex);
        }

        public override Guid CurrentBudgetCurrencyUID
        {
            get
            {
                return CostItem == null ? Guid.Empty : CostItem.CurrentBudgetCurrencyUID;
            }
        }

        /// <summary>
        /// When the cost item is missing, returns the shared mDummyCostArray and leaves costs
        /// unchanged. Otherwise it passes the ref buffer to the cost item and returns that result.
        /// </summary>
        public override double[] GetOriginalBudgetTotalCosts(ref double[] costs)
        {
            CostItem ci = CostItem;

            if (ci == null)
            {
                return mDummyCostArray;
            }

            return ci.GetOriginalBudgetTotalCosts(ref costs);
        }

        /// <summary>
        /// Same pattern for current budget totals: the dummy array when there is no cost item,
        /// otherwise the cost item's result for the ref buffer.
        /// </summary>
        public override double[] GetCurrentBudgetTotalCosts(ref double[] costs)
        {
            CostItem ci = CostItem;

            if (ci == null)
            {
                return mDummyCostArray;
            }

            return ci.GetCurrentBudgetTotalCosts(ref costs);
        }

        public override UnitQuantity[] GetCurrentBudgetUnitCosts()
        {
            CostItem ci = CostItem;
            // Unit costs exist only for a nonzero take-off quantity. If every category total is
            // zero, the method returns null for the whole set.
            if ((ci != null) && (!IsZero(ci.TakeOffQuantity)))
            {
                double[] costs = null;
                double[] totalCosts = GetCurrentBudgetTotalCosts(ref costs);

                if (totalCosts.Any(c => !IsZero(c)))
                {
                    // The divisor is the take-off quantity's StoredValue, applied to each current
                    // budget category total. Example: totals [500, 0, 250] with a quantity of 50
                    // give [10, zero object, 5], all marked to hide units.
                    double tokeOfQuantity = ci.TakeOffQuantity.StoredValue;

                    return totalCosts.Select(c => IsZero(c) ? ZeroUnitQuantityObject : new UnitQuantity(this, c / tokeOfQuantity, ViewDependentValueType.HideUnits)).ToArray();
                }
            }

            return null;
        }

        public override bool HasCommitments()
        {
            // True only if at least one commitment for this cost item is committed. A row without
            // a cost item reports false.
            if (CostItem != null)
            {
                return CommitmentFactory.GetFactory().GetCommitments(mJob, CostItem).Any(c => c.IsCommitted);
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the three commitment text columns as one edit. Without a cost item an empty
        /// array is passed, and GetCommitmentString returns null for each column.
        /// </summary>
        public override void RecalcCommitmentText()
        {
            BeginEdit();

            Commitment[] commitments = (CostItem != null) ? CommitmentFactory.GetFactory().GetCommitments(mJob, CostItem) : new Commitment[0];

            CommitmentCode = GetCommitmentString(commitments, "Code");
            CommitmentDescription = GetCommitmentString(commitments, "Description");
            CommitmentSeller = GetCommitmentString(commitments, "ContactUID");

            EndEdit();
        }

        /// <summary>
        /// Sums CommittedCost over this item's commitment details that have a committed commitment.
        /// The result is 0 when there are none.
        /// </summary>
        public double GetCommittedCost()
        {
            return CommitmentDetailFactory.GetFactory().GetCommitmentDetails(mJob, CostItem).Where(d => d.Commitment != null && d.Commitment.IsCommitted).ToList().Sum(d => d.CommittedCost);
        }

        /// <summary>
        /// Children come from GetChildren(false, false), so suspended children are left out. The
        /// children's stored CommittedCost values are used as they are, so the total is only
        /// current if the children were recalculated first. Example: own details 1000 and children
        /// 200 and 300 give 1500.
        /// </summary>
        public override void RecalcCommitmentValues()
        {
            // the committed cost for a given cost item is taken from its own commitment
            // details plus the committed cost of all its children
            
            var committedCostChildren = 
                GetChildren(false, false)
                .Cast<ProgressItem>()
                .Sum( p => p.CommittedCost );

            var committedCostThis = GetCommittedCost();

            CommittedCost = committedCostThis + committedCostChildren;
        }

        /// <summary>
        /// Builds a comma-separated list of the field's text across committed commitments. Empty
        /// values and duplicates are dropped, and the rest are sorted with the default string
        /// comparer. Example: texts "B", "A", "B", "" give "A, B". Returns null when nothing
        /// remains or there is no cost item.
        /// </summary>
        private string GetCommitmentString(Commitment[] commitments, string fieldName)
        {
            if (CostItem != null)
            {
                var valueArray = commitments.Where(c => c.IsCommitted).Select(c => c.GetColumnValueText(fieldName)).Where(s => !string.IsNullOrEmpty(s)).Distinct().OrderBy(s => s).ToArray();

                return valueArray.Length == 0 ? null : string.Join(", ", valueArray);
            }

            return null;
        }

        public override bool IsPlannedProductionSupported
        {
            get
            {
                CostItem ci = CostItem;
                // Supported for any cost item that is not predefined, and among predefined items
                // only for PredefinedID 1, 6 or 7.
                return (ci != null) && (!ci.IsPredefined || ci.PredefinedID == 1 || ci.PredefinedID == 6 || ci.PredefinedID == 7);
            }
        }

        public CostItem CostItem
        {
            get
            {
                // Lazy load through the cost item factory by CostItemUID. If the lookup finds
                // nothing, the field stays null and the next access tries again.
                if(mCostItem == null)
                {
                    mCostItem = CostItemFactory.GetFactory().GetCostItem(mJob, this.CostItemUID);
                }

                return mCostItem;
            }
        }

        public override ITrackable Trackable
        {
            get { return CostItem; }
        }

        /// <summary>
        /// Appends the ancestors, nearest first, creating the list if it is null. It stops at the
        /// first Parent that is not a CostItemProgressItem. Example: a leaf under B under A yields
        /// [B, A].
        /// </summary>
        internal void GetParents(ref List<CostItemProgressItem> parents)
        {
            if (parents == null)
            {
                parents = new List<CostItemProgressItem>();
            }

            CostItemProgressItem parent = Parent as CostItemProgressItem;

            if (parent != null)
            {
                parents.Add(parent);

                parent.GetParents(ref parents);
            }
        }

        /// <summary>
        /// Starts from all progress rows the factory holds under this row, then removes suspended
        /// children. It also removes children without recorded progress or costs when the matching
        /// flag is set.
        /// </summary>
        protected internal override ArrayList GetChildren(bool mustHaveProgress, bool mustHaveCosts)
        {
            var children = new ArrayList(ProgressItemFactory.GetFactory().GetProgressItems(mJob, this));

            for(int i = 0; i < children.Count; i++)
            {
                ProgressItem child = ((ProgressItem)children[i]);

                if(child.IsSuspended || ((mustHaveProgress && !child.HasProgressRecorded) || (mustHaveCosts && !child.HasCostsRecorded)))
                {
                    // The i-- after RemoveAt makes the loop check the same index again. That index
                    // now holds the next element, so no element is skipped.
                    children.RemoveAt(i--);
                }
            }

            return children;
        }

        /// <summary>
        /// Each of these three properties calls GetChildren(false, false). So each returns every
        /// child that is not suspended, regardless of recorded progress, costs or man hours.
        /// </summary>
        protected internal override ArrayList ChildrenWithProgressRecorded
        {
            get
            {
                return GetChildren(false, false);
            }
        }

        protected internal override ArrayList ChildrenWithCostsRecorded
        {
            get
            {
                return GetChildren(false, false);
            }
        }

        protected internal override ArrayList ChildrenWithManHoursRecorded
        {
            get
            {
                return GetChildren(false, false);
            }
        }

        public override bool CanCreateExpenses
        {
            get
            {
                // Requires item-level tracking and a row that is not suspended. Then one of two
                // conditions must hold. Either the job allows tracking on any item and no row
                // above or below already has expenses. Or the job uses item settings and
                // AllowAsBuiltChoiceId is 2 or 3.
                return !mJob.IsTrackingByAccount &&
                    !IsSuspended &&
                    (
                        (mJob.IsTrackingAllowedForAnyItem && !SuperiorsHaveExpenses && !SubordinatesHaveExpenses)
                        || (mJob.IsTrackingAllowedBasedOnItemSettings &&
                            (AllowAsBuiltChoiceId == 3 || AllowAsBuiltChoiceId == 2))
                    );
            }
        }

        private double GetTotalCostPlanned(CostItem costItem)
        {
            return GetTotalCost(costItem, ci => ci.TotalCost);
        }

        private UnitQuantity GetUnitCostPlanned(CostItem costItem)
        {
            // A child cost item uses its own UnitCost. A top-level item divides its total, with
            // the CBS predefined item's total subtracted, by the take-off quantity. Example: 10000
            // minus 2000, divided by 400 units, gives 20. Zero quantity gives the zero object.
            if ((costItem != null) && (!IsZero(costItem.TakeOffQuantity)))
            {
                if (costItem.Parent != null)
                {
                    return costItem.UnitCost;
                }

                return GetGoodValue(GetTotalCostPlanned(costItem) / costItem.TakeOffQuantity);
            }

            return ZeroUnitQuantityObject;
        }

        public override double GetTopLevelTotalCostPlanned(int index)
        {
            return GetTotalCost(CostItem, ci => ci.GetTopLevelCategoryTotalCost(index));
        }

        public override double GetTotalCostPlanned(int costCategoryIndex)
        {
            return GetTotalCost(CostItem, ci => ci.GetTotalCost(costCategoryIndex));
        }

        /// <summary>
        /// Returns per-category planned totals, or null when every category is zero. A missing cost
        /// item defers to the base.
        /// </summary>
        public override double[] GetTotalCostsPlanned()
        {
            CostItem ci = CostItem;

            if (ci == null)
            {
                return base.GetTotalCostsPlanned();
            }

            double[] costs = ci.GetTotalCosts();

            // This branch tests the row's Parent, while GetTotalCost tests the cost item's Parent.
            // Each non-suspended non-CBS cost item whose parent is this cost item is subtracted
            // category by category. Example: [100, 50] minus a child's [30, 50] gives [70, 0].
            // Each child's array must have at least as many entries as costs.
            if (Parent == null)
            {
                // get all non-'CBS' rows that are direct children of this top-level item
                // and subtract their total costs

                foreach (CostItem cbsChildCi in CostItemFactory.GetFactory().GetBusinessObjects(mJob, "IsCBSItem", false))
                {
                    if ((!cbsChildCi.IsSuspended) && object.Equals(cbsChildCi.Parent, ci))
                    {
                        double[] cbsChildCosts = cbsChildCi.GetTotalCosts();

                        for (int i = 0; i < costs.Length; i++)
                        {
                            costs[i] -= cbsChildCosts[i];
                        }
                    }
                }
            }

            return costs.Any(c => !IsZero(c)) ? costs : null;
        }

        /// <summary>
        /// Returns the selected value from the cost item. For an item without a parent it subtracts
        /// the same selected value of the CBS predefined item, if one exists. Example: selector
        /// TotalCost, top item 10000, CBS item 2000 gives 8000. A null item or selector gives 0.
        /// </summary>
        private double GetTotalCost(CostItem costItem, Func<CostItem, double> getTotalCostValue)
        {
            if (costItem == null || getTotalCostValue == null)
            {
                return 0;
            }

            double val = getTotalCostValue(costItem);

            if (costItem.Parent == null)
            {
                CostItem cbsCostItem = CostItemFactory.GetFactory().GetCostItemFromPredefinedId(mJob, CostItem.PredefinedItemIds.CBS);
                if (cbsCostItem != null)
                {
                    val -= getTotalCostValue(cbsCostItem);
                }
            }

            return val;
        }

        /// <summary>
        /// The per-category form of the private overload. A top-level item divides the category
        /// total from GetTotalCostPlanned by the take-off quantity, while a child asks its cost
        /// item for that category's unit cost.
        /// </summary>
        public override UnitQuantity GetUnitCostPlanned(int costCategoryIndex)
        {
            CostItem ci = CostItem;
            return ((ci == null) || (IsZero(ci.TakeOffQuantity))) ? ZeroUnitQuantityObject :
                (ci.Parent == null) ? GetGoodValue(GetTotalCostPlanned(costCategoryIndex) / ci.TakeOffQuantity) : ci.GetUnitCost(-1, costCategoryIndex);
        }

        public override double GetDisplayedUnitCostPlanned(int costCategoryIndex)
        {
            return GetUnitCostPlanned(costCategoryIndex).DisplayValue;
        }

        /// <summary>
        /// Uses the cost item's value only for PredefinedID 0, 6 or 7. Any other item, or a missing
        /// one, gets the base value. HoursPerShift below follows the same rule.
        /// </summary>
        public override double ShiftsPerDay
        {
            get
            {
                if (CostItem != null && (CostItem.PredefinedID == 0 || CostItem.PredefinedID == 6 || CostItem.PredefinedID == 7))
                {
                    return CostItem.ShiftsPerDay;
                }

                return base.ShiftsPerDay;
            }
        }

        public override double HoursPerShift
        {
            get
            {
                if (CostItem != null && (CostItem.PredefinedID == 0 || CostItem.PredefinedID == 6 || CostItem.PredefinedID == 7))
                {
                    return CostItem.HoursPerShift;
                }

                return base.HoursPerShift;
            }
        }

        /// <summary>
        /// The IsSameLeg, IsAbove and IsBelow checks are false when the other row is not a
        /// CostItemProgressItem or this row's cost item is missing. Otherwise they hand the two
        /// cost items to the matching CostItem method.
        /// </summary>
        public override bool IsSameLeg(ProgressItem other)
        {
            CostItemProgressItem cpi = other as CostItemProgressItem;

            return (cpi != null) && (CostItem != null) && CostItem.IsSameLeg(cpi.CostItem);
        }

        public override bool IsAbove(ProgressItem other)
        {
            CostItemProgressItem cpi = other as CostItemProgressItem;

            return (cpi != null) && (CostItem != null) && CostItem.IsAbove(cpi.CostItem);
        }

        public override bool IsBelow(ProgressItem other)
        {
            CostItemProgressItem cpi = other as CostItemProgressItem;

            return (cpi != null) && (CostItem != null) && CostItem.IsBelow(cpi.CostItem);
        }

        /// <summary>
        /// An iterator, so nothing runs until enumeration starts, and WbsCode is read at that
        /// moment. Other items are compared by WbsCode through the static CostItem.IsSameLeg. This
        /// row is yielded only when includeSelf is true. A null WbsCode yields nothing.
        /// </summary>
        public IEnumerable<CostItemProgressItem> GetSameLeg(IEnumerable<CostItemProgressItem> progressItems, bool includeSelf)
        {
            var wbsCode = WbsCode;

            if (wbsCode != null)
            {
                foreach (var item in progressItems)
                {
                    if (item != this)
                    {
                        if (TalvoNix.CostItemServices.CostItem.IsSameLeg(wbsCode, item.WbsCode))
                        {
                            yield return item;
                        }
                    }
                    else if (includeSelf)
                    {
                        yield return item;
                    }
                }
            }
        }

        public override string ToString()
        {
            // Rows whose cost item is predefined on top are named by their quoted description; all
            // other rows are named by their WBS code.
            if (CostItem != null && CostItem.IsPredefinedOnTop)
            {
                return String.Format("{0} '{1}'", ReadableName, Description);
            }
            else
            {
                return String.Format("{0} {1}", ReadableName, WbsCode);
            }
        }

        private double GetPlannedDays(CostItem costItem)
        {
            if (costItem == null)
            {
                return 0;
            }
            else if ((costItem.SchedulePlugDays) && CostItem != null && CostItem.PredefinedID != 1)
            {
                return costItem.PlugDays;
            }
            
            return costItem.IsSuspended || !costItem.CostSource.IsDetail ? 0 : costItem.DaysSummary;
        }

        /// <summary>
        /// Pushes totals downward. The base sets this row's values from the parent's figures, then
        /// this row's own totals become the parent figures for each child. Calling it on the root
        /// therefore reaches every level below.
        /// </summary>
        protected internal override void SetTotalProfitValues(double parentForecastRevenue, double parentTotalCostPlanned, double parentManHoursPlanned)
        {
            base.SetTotalProfitValues(parentForecastRevenue, parentTotalCostPlanned, parentManHoursPlanned);

            foreach (ProgressItem pi in ChildProgressItems)
            {
                pi.SetTotalProfitValues(TotalForecastRevenue, TotalCostPlanned, ManHoursPlanned);
            }
        }

        /// <summary>
        /// Passes cost item column changes on as updates of this row's read-through columns, all
        /// within one edit. Code is reported as OptionalCode. The other names are kept, including
        /// every UserTag…UID and UserDefined… column.
        /// </summary>
        internal override void RaiseVirtualColumnsUpdated(BusinessObjectUpdatedEventArgs args)
        {
            BeginEdit();

            base.RaiseVirtualColumnsUpdated(args);

            if (args.Contains("Code"))
            {
                OnColumnUpdated("OptionalCode");
            }

            if (args.Contains("ScheduleID"))
            {
                OnColumnUpdated("ScheduleID");
            }

            if (args.Contains("CostSegmentUID"))
            {
                OnColumnUpdated("CostSegmentUID");
            }

            if (args.Contains("DefaultAccountUID"))
            {
                OnColumnUpdated("DefaultAccountUID");
            }

            foreach (string columnName in args.ColumnNames)
            {
                if (columnName.StartsWith("UserTag") && columnName.EndsWith("UID"))
                {
                    OnColumnUpdated(columnName);
                }

                if (columnName.StartsWith("UserDefined"))
                {
                    OnColumnUpdated(columnName);
                }
            }

            EndEdit();
        }

        public override string OptionalCode
        {
            get
            {
                // Null when the cost item is missing, unlike the UserDefined properties, which
                // return string.Empty.
                return CostItem?.GetColumnString("Code");
            }
        }

        public override string ScheduleID
        {
            get
            {
                return CostItem?.GetColumnString("ScheduleID");
            }
        }

        public override Quantity SecondaryQuantity
        {
            get
            {
                // Falls back to Quantity.Zero here, not to the row's ZeroQuantityObject used by
                // the budget properties.
                return CostItem == null ? Quantity.Zero : CostItem.SecondaryQuantity;
            }
        }

        public override Guid SecondaryUnitOfMeasureUID
        {
            get
            {
                return CostItem == null ? Guid.Empty : CostItem.SecondaryUnitOfMeasureUID;
            }
        }

        public override Guid AlternateSecondaryUnitOfMeasureUID
        {
            get
            {
                return CostItem == null ? Guid.Empty : CostItem.AlternateSecondaryUnitOfMeasureUID;
            }
        }

        public override Guid CostSegmentUID
        {
            get
            {
                // Read by column name through GetColumnGuid rather than through a typed property.
                // Guid.Empty is returned when there is no cost item.
                return CostItem == null ? Guid.Empty : CostItem.GetColumnGuid("CostSegmentUID");
            }
        }

        public override Guid DefaultAccountUID
        {
            get
            {
                return CostItem == null ? Guid.Empty : CostItem.GetColumnGuid("DefaultAccountUID");
            }
        }

        /// <summary>
        /// UserTag1UID to UserTag25UID each read the cost item column of the same name, or
        /// Guid.Empty without a cost item. RaiseVirtualColumnsUpdated reports a change to them when
        /// that column changes.
        /// </summary>
        public override Guid UserTag1UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag1UID");
            }
        }

        public override Guid UserTag2UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag2UID");
            }
        }

        public override Guid UserTag3UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag3UID");
            }
        }

        public override Guid UserTag4UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag4UID");
            }
        }

        public override Guid UserTag5UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag5UID");
            }
        }

        public override Guid UserTag6UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag6UID");
            }
        }

        public override Guid UserTag7UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag7UID");
            }
        }

        public override Guid UserTag8UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag8UID");
            }
        }

        public override Guid UserTag9UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag9UID");
            }
        }

        public override Guid UserTag10UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag10UID");
            }
        }

        public override Guid UserTag11UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag11UID");
            }
        }

        public override Guid UserTag12UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag12UID");
            }
        }

        public override Guid UserTag13UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag13UID");
            }
        }

        public override Guid UserTag14UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag14UID");
            }
        }

        public override Guid UserTag15UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag15UID");
            }
        }

        public override Guid UserTag16UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag16UID");
            }
        }

        public override Guid UserTag17UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag17UID");
            }
        }

        public override Guid UserTag18UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag18UID");
            }
        }

        public override Guid UserTag19UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag19UID");
            }
        }

        public override Guid UserTag20UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag20UID");
            }
        }

        public override Guid UserTag21UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag21UID");
            }
        }

        public override Guid UserTag22UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag22UID");
            }
        }

        public override Guid UserTag23UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag23UID");
            }
        }

        public override Guid UserTag24UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag24UID");
            }
        }

        public override Guid UserTag25UID
        {
            get
            {
                return CostItem == null ? Guid.Empty : this.CostItem.GetColumnGuid("UserTag25UID");
            }
        }

        /// <summary>
        /// UserDefined1 to UserDefined15 read through to the cost item's typed properties and
        /// return string.Empty when it cannot be loaded.
        /// </summary>
        public override string UserDefined1
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined1;
            }
        }

        public override string UserDefined2
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined2;
            }
        }

        public override string UserDefined3
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined3;
            }
        }

        public override string UserDefined4
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined4;
            }
        }

        public override string UserDefined5
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined5;
            }
        }

        public override string UserDefined6
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined6;
            }
        }

        public override string UserDefined7
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined7;
            }
        }

        public override string UserDefined8
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined8;
            }
        }

        public override string UserDefined9
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined9;
            }
        }

        public override string UserDefined10
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined10;
            }
        }

        public override string UserDefined11
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined11;
            }
        }

        public override string UserDefined12
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined12;
            }
        }

        public override string UserDefined13
        {
            get
            {
                 return CostItem == null ? string.Empty : CostItem.UserDefined13;
            }
        }

        public override string UserDefined14
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined14;
            }
        }

        public override string UserDefined15
        {
            get
            {
                return CostItem == null ? string.Empty : CostItem.UserDefined15;
            }
        }

        #endregion
    }
}
