/*
 * Represents one Account in a job's progress tracking. When initialized, it copies the account's
 * code, description and units, and rolls up planned costs, man hours and equipment hours from cost
 * items assigned directly to the account plus the progress items of its non-suspended child
 * accounts. Planned start and finish come from the leaf cost items anywhere in the account
 * subtree. Budget values are read through the cached AccountBudgetItem property on every access;
 * when there is no budget item they fall back to zero or empty values. Child lists mix cost-item
 * progress items assigned to the account with the progress items of child accounts. Hierarchy
 * checks compare WBS codes split by the job's hierarchy separator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TalvoNix.DataFoundationServices;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices.Budget;
using TalvoNix.DataAccess;
using AllowAsBuiltChoiceID = TalvoNix.CostItemServices.CostItem.AllowAsBuiltChoices;

namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// Summary description for AccountProgressItem.
    /// </summary>
    public class AccountProgressItem : ProgressItem
    {
        /// <summary>
        /// Planned totals for each cost category, covering this account and its non-suspended child
        /// accounts. Set to null when every category is zero, and the readers below treat null as
        /// 0.
        /// </summary>
        private double[] mCosts;
        /// <summary>
        /// Cache behind the AccountBudgetItem property. It is refetched when the account's
        /// BudgetItemUID changes and cleared when that item is deleted.
        /// </summary>
        private AccountBudgetItem mBudgetItem;

        protected AccountProgressItem() {}

        /// <summary>
        /// Drops the cost array and the cached budget item before the base class disposes.
        /// </summary>
        protected override void Dispose()
        {
            mCosts = null;
            mBudgetItem = null;
            base.Dispose();
        }

        protected internal AccountProgressItem(Job job, Account account, ProgressItemFactory factory) : base(job, account, factory)
        {
        }

        protected internal AccountProgressItem(Job job, object[] columnValues, ProgressItemFactory factory) : base(job, columnValues, factory)
        {
        }

        protected override string TrackableUIDColumnName
        {
            get
            {
                return "AccountUID";
            }
        }

        /// <summary>
        /// While the factory is bulk-loading objects, events are suppressed and the caller's flag
        /// is restored afterwards. Otherwise all field changes are grouped between BeginEdit and
        /// EndEdit. The whole body runs inside a BatchHelper for this item's factory.
        /// </summary>
        protected internal override void Init(ITrackable trackable, bool isNew)
        {
          using (new BatchHelper(mJob, new BusinessObjectFactory[] { mFactory }))
            {
            // The current suppression flag is saved here so the loading branch at the end can put
            // back exactly what the caller had.
            bool suppressEvents = mSuppressEvents;
            if (mFactory.IsLoadingBusinessObjects)
            {
                mSuppressEvents = true;
            }
            else
            {
                BeginEdit();
            }

            // The base initialization runs first. The account-specific fields and planned values
            // below are then layered on top of it.
            base.Init(trackable, isNew);

            Account account = trackable as Account;
            if (account != null)
            {
                // The account code fills the WBS, phase and hidden sort columns. As a result,
                // sorting by HiddenSort follows account code order.
                WbsCode = account.Code;
                PhaseCode = account.Code;
                HiddenSort = account.Code;

                Description = account.Description;
                UnitOfMeasureUID = account.UnitOfMeasureUID;
                AlternateUnitOfMeasureUID = account.AlternateUnitOfMeasureUID;
            }

            // Runs with the account from the trackable. When that is null, the method takes its
            // all-zero branch.
            RecalculatePlannedValues(account);

            // The parent is the factory's progress item for the parent account.
            // RequestRecalculation walks upward through this link.
            Parent = (BusinessObject) ProgressItemFactory.GetFactory().GetProgressItem(mJob, (ITrackable) account.Parent);

            // An account row is not tied to any single cost item, so the cost item link is
            // cleared.
            CostItemUID = Guid.Empty;

            if (isNew)
            {
                // Only newly created items receive a default forecast method. Existing rows keep
                // the value they were loaded with.
                ForecastMethod forecastMethod = GetValidDefaultForecastMethod();
                SetColumnValueDirect("ForecastMethodUID", forecastMethod.UID);
            }

            if (mFactory.IsLoadingBusinessObjects)
            {
                mSuppressEvents = suppressEvents;
            }
            else
            {
                EndEdit();
            }
          }
        }

        /// <summary>
        /// After the base request, the call climbs the Parent chain with updateParent true. Each
        /// ancestor account item therefore requests its own recalculation in turn. The climb stops
        /// at a null Parent or at one that is not a ProgressItem.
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
            }
        }

        /// <summary>
        /// Keeps only leaf, non-suspended cost items from the whole account subtree. These feed
        /// planned dates, and, after filtering to direct assignment, planned totals.
        /// </summary>
        internal static List<CostItem> GetLeafAssignedCostItems(Account account)
        {
            return GetAssignedCostItems(account).Where(c => c.IsLeaf && !c.IsSuspended).ToList();
        }

        /// <summary>
        /// Depth-first collection. It starts with the non-disconnected cost items whose
        /// DefaultAccountUID is this account, then appends the results for each child account. The
        /// list is sorted only if some child added items, so a single account's list keeps the
        /// factory's order.
        /// </summary>
        private static List<CostItem> GetAssignedCostItems(Account account)
        {
            var result = (from CostItem costItem in CostItemFactory.GetFactory().GetBusinessObjects(account.JobAttachedTo, "DefaultAccountUID", account.UID)
                          where !costItem.IsDisconnected
                          select costItem).ToList();

            bool anyAdded = false;
            foreach (var childObject in account.Children)
            {
                List<CostItem> childCostItems = GetAssignedCostItems((Account)childObject);
                if (childCostItems.Count > 0)
                {
                    result.AddRange(childCostItems);
                    anyAdded = true;
                }
            }

            if (anyAdded)
            {
                result.Sort();
            }

            return result;
        }

        /// <summary>
        /// Rebuilds every planned field from scratch. Dates come from the subtree's leaf cost
        /// items. Costs and hours come from directly assigned cost items plus non-suspended child
        /// account items. The ratios are then derived with guards against zero divisors.
        /// </summary>
        private void RecalculatePlannedValues(Account account)
        {
            mCosts = null;
            double totalManHours = 0d;
            double totalEquipHours = 0d;
            DateTime earliestCostItemStart = DataAccessManager.EmptyDateTime;
            DateTime latestCostItemFinish = DataAccessManager.EmptyDateTime;

            if (account != null)
            {
                //Find the Earliest Start Date & Latest Finish
                List<CostItem> costItemsForAccount = GetLeafAssignedCostItems(account);
                // Empty dates are skipped, so the result stays EmptyDateTime only if no cost item
                // has one. For example, starts on day 5, day 2 and an empty start give day 2.
                foreach (var costItem in costItemsForAccount)
                {
                    if (costItem.Start != DataAccessManager.EmptyDateTime)
                    {
                        if (earliestCostItemStart == DataAccessManager.EmptyDateTime || costItem.Start < earliestCostItemStart)
                        {
                            earliestCostItemStart = costItem.Start;
                        }
                    }
                    if (costItem.Finish != DataAccessManager.EmptyDateTime)
                    {
                        if (latestCostItemFinish == DataAccessManager.EmptyDateTime || costItem.Finish > latestCostItemFinish)
                        {
                            latestCostItemFinish = costItem.Finish;
                        }
                    }
                } //End Foreach(CostItem) loop


                // mCosts was just reset to null at the top of the method, so this always allocates
                // a fresh array for the totals below.
                if (mCosts == null)
                {
                    mCosts = CostCategoryManager.CreateCostsArray();
                }

                double[] manHours = new double[3];
                // Only cost items whose DefaultAccountUID is this account are totaled here.
                // Descendant accounts contribute through their own progress items in the loop
                // below, so their costs are not counted twice.
                AccountUtilization.GetTotalsForAccount(mJob, AccountUID, costItemsForAccount.Where(c => c.DefaultAccountUID == AccountUID).ToList(), null, mCosts, null, manHours);

                // Slot 0 of manHours is the man hours and slot 2 the equipment hours. Slot 1 is
                // added only when the job does not exclude maintenance. For example, [100, 20, 30]
                // with the exclusion off gives 120 man hours and 30 equipment hours.
                totalManHours = manHours[0];
                if (!mJob.ExcludeMaintenanceFromPlannedManHours)
                {
                    totalManHours += manHours[1];
                }
                totalEquipHours = manHours[2];

                // Suspended child accounts add nothing. A child whose mCosts is null adds no cost
                // but still adds its planned man and equipment hours.
                foreach (Account child in Account.Children)
                {
                    AccountProgressItem childProgressItem = (AccountProgressItem)ProgressItemFactory.GetFactory().GetProgressItem(mJob, child);

                    if (childProgressItem != null)
                    {
                        if (!childProgressItem.IsSuspended)
                        {
                            if (childProgressItem.mCosts != null)
                            {
                                for (int i = 0; i < mCosts.Length; ++i)
                                {
                                    mCosts[i] += childProgressItem.mCosts[i];
                                }
                            }
                            totalManHours += childProgressItem.ManHoursPlanned;
                            totalEquipHours += childProgressItem.EquipHoursPlanned;
                        }
                    }
                } // End of Foreach Child

                if (mCosts != null)
                {
                    // If no category is nonzero according to IsZero, the array is dropped.
                    // GetTotalCostPlanned and GetTopLevelTotalCostPlanned then return 0.
                    if (!mCosts.Any(c => !IsZero(c)))
                        mCosts = null;
                }

                if (mCosts != null)
                {
                    // Summarize runs only on arrays that survived the all-zero check.
                    CostCategoryManager.Summarize(mCosts);
                }

                Quantity budgetQuantity = account.Quantity;

                ManHoursPlanned = totalManHours;
                EquipHoursPlanned = totalEquipHours;
                // Read from slot 0 of mCosts after Summarize, or 0 when mCosts is null.
                TotalCostPlanned = GetTotalCostPlanned(0);
                QuantityPlanned = new Quantity(this, budgetQuantity);
                // A zero budget quantity would make every per-unit ratio a division by zero, so
                // all three are set to zero objects. Otherwise, for example, cost 1000, 500 man
                // hours and quantity 250 give a unit cost of 4 and 2 man hours per unit.
                if (budgetQuantity.StoredValue == 0)
                {
                    UnitCostPlanned = ZeroUnitQuantityObject;
                    ManHoursPerUMPlanned = ZeroUnitQuantityObject;
                    EquipHoursPerUMPlanned = ZeroUnitQuantityObject;
                }
                else
                {
                    UnitCostPlanned = new UnitQuantity(this, TotalCostPlanned / budgetQuantity);
                    ManHoursPerUMPlanned = new UnitQuantity(this, totalManHours / budgetQuantity);
                    EquipHoursPerUMPlanned = new UnitQuantity(this, totalEquipHours / budgetQuantity);
                }
                // Uses the budget item's current quantity, which is zero when no budget item
                // exists. In that case both current-budget rates stay zero.
                if (CurrentBudgetQuantity.StoredValue == 0)
                {
                    ManHoursPerUMCurrentBudget = ZeroUnitQuantityObject;
                    EquipHoursPerUMCurrentBudget = ZeroUnitQuantityObject;
                }
                else
                {
                    ManHoursPerUMCurrentBudget = new UnitQuantity(this, CurrentBudgetManHours / CurrentBudgetQuantity);
                    EquipHoursPerUMCurrentBudget = new UnitQuantity(this, (totalEquipHours / CurrentBudgetQuantity));
                }
                // This is the inverse rate. For example, quantity 250 over 500 man hours gives 0.5
                // units per man hour. It is zeroed when there are no man hours.
                if (totalManHours == 0)
                {
                    UMPerManHourPlanned = ZeroQuantityObject;
                }
                else
                {
                    UMPerManHourPlanned = new Quantity(this, budgetQuantity / totalManHours);
                }
                if (totalEquipHours == 0)
                {
                    UMPerEquipHourPlanned = ZeroQuantityObject;
                }
                else
                {
                    UMPerEquipHourPlanned = new Quantity(this, budgetQuantity / totalEquipHours);
                }
            }
            else // Account object is null
            {
                // Without an account, hours and quantities are zero. TotalCostPlanned is also 0,
                // because mCosts stays null.
                ManHoursPlanned = totalManHours;
                EquipHoursPlanned = totalEquipHours;
                TotalCostPlanned = GetTotalCostPlanned(0);
                QuantityPlanned = ZeroQuantityObject;
                UnitCostPlanned = ZeroUnitQuantityObject;
                ManHoursPerUMPlanned = ZeroUnitQuantityObject;
                EquipHoursPerUMPlanned = ZeroUnitQuantityObject;
                UMPerManHourPlanned = ZeroQuantityObject;
                UMPerEquipHourPlanned = ZeroQuantityObject;
            }

            // Day, shift and hour production rates are zeroed for every account item, whichever
            // branch ran above.
            DaysPerUMPlanned = ZeroUnitQuantityObject;
            ShiftsPerUMPlanned = ZeroUnitQuantityObject;
            HoursPerUMPlanned = ZeroUnitQuantityObject;
            UMPerDayPlanned = ZeroQuantityObject;
            UMPerShiftPlanned = ZeroQuantityObject;
            UMPerHourPlanned = ZeroQuantityObject;

            // Dates are written last. They stay EmptyDateTime when no leaf cost item in the
            // subtree carries one.
            StartPlanned = earliestCostItemStart;
            FinishPlanned = latestCostItemFinish;
        }

        /// <summary>
        /// Refreshes only StartPlanned and FinishPlanned, using the same scan as
        /// RecalculatePlannedValues, and leaves costs and hours alone. If there is no account, it
        /// returns early and keeps the previous dates.
        /// </summary>
        internal override void HandleTrackableDatesUpdated()
        {
            Account Account = this.Account;
            if (Account == null)
            {
                return;
            }

            DateTime earliestCostItemStart = DataAccessManager.EmptyDateTime;
            DateTime latestCostItemFinish = DataAccessManager.EmptyDateTime;

            //Find the Earliest Start Date & Latest Finish
            List<CostItem> costItemsForAccount = GetLeafAssignedCostItems(Account);
            foreach (var costItem in costItemsForAccount)
            {
                if (costItem.Start != DataAccessManager.EmptyDateTime)
                {
                    if (earliestCostItemStart == DataAccessManager.EmptyDateTime || costItem.Start < earliestCostItemStart)
                    {
                        earliestCostItemStart = costItem.Start;
                    }
                }
                if (costItem.Finish != DataAccessManager.EmptyDateTime)
                {
                    if (latestCostItemFinish == DataAccessManager.EmptyDateTime || costItem.Finish > latestCostItemFinish)
                    {
                        latestCostItemFinish = costItem.Finish;
                    }
                }
            }

            StartPlanned = earliestCostItemStart;
            FinishPlanned = latestCostItemFinish;
        }

        /// <summary>
        /// Marks the row as an Account predefined item, not suspended, with as-built allowed by
        /// default. It then applies the base defaults.
        /// </summary>
        protected override void SetDefaultValues()
        {
            SetColumnValueDirect("PredefinedID", (int)PredefinedItemIds.Account);
            SetColumnValueDirect("IsSuspended", false);

            SetColumnValueDirect("AllowAsBuiltChoiceId", (int)AllowAsBuiltChoiceID.AllowAsBuiltByDefault);

            base.SetDefaultValues();
        }

        /// <summary>
        /// Returns the factory's progress item for this item's Account within the given job.
        /// </summary>
        public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
        {
            return ((ProgressItemFactory)(BusinessObjectFactory)this.mFactory).GetProgressItem(job, Account);
        }

        /// <summary>
        /// Greys the row when the user has suspended it, except for the production-driver and
        /// forecast-method columns. The account then adjusts the style for its hierarchy level.
        /// </summary>
        public override DisplayStyle GetDisplayStyle(string columnName)
        {
            DisplayStyle style = base.GetDisplayStyle(columnName);

            if (IsSuspendedByUser && columnName != "DisplayedProductionDriver" && columnName != "ForecastMethodUID" && columnName != "ForecastMethodChangeNotes" && columnName != "ForecastMethodChangeNotes1")
            {
                style |= DisplayStyle.Gray;
            }

            if (Account != null)
            {
                style = Account.GetDisplayStyle(style, Account.HierarchyLevel);
            }

            return style;
        }

        /// <summary>
        /// Sorted once with the default string comparer. Array.BinarySearch in IsDaysColumnName
        /// uses the same default comparison, so lookups match.
        /// </summary>
        private static readonly string[] mDaysXXXColumnNames = (from name in new[] { "DaysPlanned", "DaysRemaining", "DaysCompletePercent", "DaysPlannedToDate", "DaysVariance", "DaysVariancePercent" }
                                                                orderby name
                                                                select name).ToArray();

        bool IsDaysColumnName(string columnName)
        {
            return (Array.BinarySearch(mDaysXXXColumnNames, columnName) >= 0);
        }

        /// <summary>
        /// Shared by all instances and built lazily on the first call from the factory's column
        /// names.
        /// </summary>
        private static string[] mProductionColumnNamesToHide;

        private bool IsProductionColumnNameToHide(string columnName)
        {
            if (mProductionColumnNamesToHide == null)
            {
                // Prefix match on production-rate column names. For example, "UMPerHourPlanned" is
                // hidden, while "ManHoursPlanned" does not start with "ManHoursPerUM" and is kept.
                // The list is sorted so the BinarySearch below works.
                mProductionColumnNamesToHide = (from name in mFactory.ColumnNames
                                                where (name.StartsWith("DaysPerUM") || name.StartsWith("ShiftsPerUM") || name.StartsWith("HoursPerUM")
                                                    || name.StartsWith("ManHoursPerUM") || name.StartsWith("EquipHoursPerUM")
                                                    || name.StartsWith("UMPerDay") || name.StartsWith("UMPerShift") || name.StartsWith("UMPerHour") || name.StartsWith("UMPerManHour")
                                                    || name.StartsWith("UMPerEquipHour"))
                                                orderby name
                                                select name).ToArray();
            }
            return (Array.BinarySearch(mProductionColumnNamesToHide, columnName) >= 0);
        }

        /// <summary>
        /// getting data for weird columns
        /// </summary>
        /// <param name="info"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
        {
            // The order of the checks matters. HiddenSort and WbsCode come straight from this
            // item. Day columns are blank when tracking by account. When not tracking by account,
            // any name ending in Average skips the production-hide check and goes to the base.
            // Other production-rate columns return null.
            if (columnName == "HiddenSort")
            {
                return HiddenSort;
            }
            else if (columnName == "WbsCode")
            {
                return WbsCode;
            }
            else if (mJob.IsTrackingByAccount && IsDaysColumnName(columnName))
            {
                return null;
            }
            else if (!mJob.IsTrackingByAccount && columnName.EndsWith("Average"))
            { // ignore
            }
            else if (IsProductionColumnNameToHide(columnName))
            {
                return null;
            }

            return base.GetDisplayColumnValueEx(info, columnName);
        }

        public override bool IsBudgetSupported
        {
            get { return true; }
        }

        public override bool IsContributionWeightedByCurrentBudgetSupported
        {
            // True only when the AccountBudgetItem property resolves to a live budget item.
            get { return (AccountBudgetItem != null); }
        }

        /// <summary>
        /// Account budget item
        /// </summary>
        public AccountBudgetItem AccountBudgetItem
        {
            // Returns null when there is no account or its BudgetItemUID is empty. It refetches
            // when the cache is missing or its UID differs, and discards a deleted item on every
            // access.
            get
            {
                Account account = this.Account;
                if (account == null || account.BudgetItemUID == Guid.Empty)
                {
                    mBudgetItem = null;
                }
                else if (mBudgetItem == null || mBudgetItem.UID != account.BudgetItemUID)
                {
                    mBudgetItem = AccountBudgetItemFactory.GetFactory().GetBudgetItem(mJob, account);
                }

                if (mBudgetItem != null && mBudgetItem.IsDeleted)
                {
                    mBudgetItem = null;
                }
                return mBudgetItem;
            }
        }

        #region bot budget values

        public override Quantity OriginalBudgetQuantity
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                // Each original-budget value falls back to a zero or empty value when there is no
                // live budget item.
                return accountBudgetItem == null ? ZeroQuantityObject : accountBudgetItem.OriginalQuantity;
            }
        }

        public override Guid OriginalBudgetUnitOfMeasureUID
        {
            get
            {

                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                // The unit of measure is this item's own UnitOfMeasureUID, copied from the account
                // in Init, not a value from the budget item.
                return accountBudgetItem == null ? Guid.Empty : UnitOfMeasureUID;
            }
        }

        public override double OriginalBudgetManHours
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? 0d : accountBudgetItem.OriginalManHours;
            }
        }

        public override UnitQuantity OriginalBudgetUnitCost
        {
            get
            {

                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? ZeroUnitQuantityObject : accountBudgetItem.OriginalUnitCost;
            }
        }

        public override double OriginalBudgetTotalCost
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? 0d : accountBudgetItem.OriginalTotalCost;
            }
        }

        public override double GetTopLevelOriginalBudgetTotalCost(int index)
        {
            AccountBudgetItem accountBudgetItem = AccountBudgetItem;
            // The index selects a top-level slot that TopLevelCategoryIndices maps to a full
            // category index.
            return accountBudgetItem == null ? 0d : accountBudgetItem.GetOriginalTotalCostValue(CostCategoryManager.TopLevelCategoryIndices[index]);
        }

        public override double GetOriginalBudgetTotalCost(int categoryIndex)
        {
            AccountBudgetItem accountBudgetItem = AccountBudgetItem;
            return accountBudgetItem == null ? 0d : accountBudgetItem.GetOriginalTotalCostValue(categoryIndex);
        }

        public override Guid OriginalBudgetCurrencyUID
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                // The currency comes from this item's CurrencyUID. The current-budget version
                // below reads it from the budget item instead.
                return accountBudgetItem == null ? Guid.Empty : CurrencyUID;
            }
        }

        #endregion

        #region cur budget values

        public override Quantity CurrentBudgetQuantity
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                // Each current-budget value also falls back to a zero or empty value when there is
                // no live budget item.
                return accountBudgetItem == null ? ZeroQuantityObject : accountBudgetItem.CurrentQuantity;
            }
        }

        public override Guid CurrentBudgetUnitOfMeasureUID
        {
            get
            {

                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? Guid.Empty : UnitOfMeasureUID;
            }
        }

        public override double CurrentBudgetManHours
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? 0d : accountBudgetItem.CurrentManHours;
            }
        }

        public override UnitQuantity CurrentBudgetUnitCost
        {
            get
            {

                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? ZeroUnitQuantityObject : accountBudgetItem.CurrentUnitCost;
            }
        }

        public override double CurrentBudgetTotalCost
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? 0d : accountBudgetItem.CurrentTotalCost;
            }
        }

        public override double GetTopLevelCurrentBudgetTotalCost(int index)
        {
            AccountBudgetItem accountBudgetItem = AccountBudgetItem;
            // Same top-level index mapping as the original-budget version, but reading current
            // values.
            return accountBudgetItem == null ? 0d : accountBudgetItem.GetCurrentTotalCostValue(CostCategoryManager.TopLevelCategoryIndices[index]);
        }

        public override double GetCurrentBudgetTotalCost(int categoryIndex)
        {
            AccountBudgetItem accountBudgetItem = AccountBudgetItem;
            return accountBudgetItem == null ? 0d : accountBudgetItem.GetCurrentTotalCostValue(categoryIndex);
        }

        public override Guid CurrentBudgetCurrencyUID
        {
            get
            {
                AccountBudgetItem accountBudgetItem = AccountBudgetItem;
                return accountBudgetItem == null ? Guid.Empty : accountBudgetItem.CurrencyUID;
            }
        }

        #endregion

        public override double[] GetOriginalBudgetTotalCosts(ref double[] costs)
        {
            // Original and current totals share GetBudgetTotalCosts and differ only in which
            // budget item getter they pass.
            return GetBudgetTotalCosts(ref costs, (AccountBudgetItem budgetItem, int index) => budgetItem.GetOriginalTotalCostValue(index));
        }

        public override double[] GetCurrentBudgetTotalCosts(ref double[] costs)
        {
            return GetBudgetTotalCosts(ref costs, (AccountBudgetItem budgetItem, int index) => budgetItem.GetCurrentTotalCostValue(index));
        }

        /// <summary>
        /// Returns null unless the account quantity is nonzero and at least one current budget category
        /// cost is nonzero; each cost is then divided by the quantity. For example, 1000 over 250
        /// gives 4.
        /// </summary>
        public override UnitQuantity[] GetCurrentBudgetUnitCosts()
        {
            Account account = Account;
            if (account != null && !IsZero(account.Quantity))
            {
                double[] o = null;
                // Passing null makes GetBudgetTotalCosts allocate a new array when a budget item
                // exists. Without one it returns mDummyCostArray.
                double[] totalCosts = GetCurrentBudgetTotalCosts(ref o);
                if (totalCosts.Any(c => !IsZero(c)))
                {
                    double quantity = account.Quantity.StoredValue;
                    // A zero category maps to the shared zero object. The others are divided by
                    // the stored quantity as physical values.
                    return totalCosts.Select(c => IsZero(c) ? ZeroUnitQuantityObject : new UnitQuantity(this, c / quantity, ViewDependentValueType.Physical)).ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// Fills every category of the caller's array, allocating one if it is null, with values
        /// from the getter. Without a budget item it returns mDummyCostArray and leaves the
        /// caller's reference as it was.
        /// </summary>
        private double[] GetBudgetTotalCosts(ref double[] costs, Func<AccountBudgetItem, int, double> getter)
        {
            AccountBudgetItem budgetItem = this.AccountBudgetItem;
            if (budgetItem != null)
            {
                if (costs == null)
                {
                    costs = CostCategoryManager.CreateCostsArray();
                }
                for (int i = 0; i < CostCategoryManager.NumberOfCostCategories; i++)
                {
                    costs[i] = getter(budgetItem, i);
                }
                return costs;
            }
            else
            {
                return mDummyCostArray;
            }
        }

        /// <summary>
        /// Commitments
        /// </summary>
        public override void RecalcCommitmentValues()
        {
            // Sums committed cost over all cost items assigned to the account subtree. Unlike
            // GetLeafAssignedCostItems, this includes non-leaf and suspended items. Missing or
            // deleted progress items are skipped; for example, 300 plus 200 gives 500.
            double totalCommittedCost = 0d;
            IList<CostItem> costItems = GetAssignedCostItems(base.Account);
            foreach (var costItem in costItems)
            {
                CostItemProgressItem progressItem = (CostItemProgressItem)ProgressItemFactory.GetFactory().GetProgressItem(mJob, costItem);
                if (progressItem != null)
                {
                    if (!progressItem.IsDeleted)
                    {
                        totalCommittedCost += progressItem.GetCommittedCost();
                    }
                }
            }

            CommittedCost = totalCommittedCost;
        }

        public override bool IsPlannedProductionSupported
        {
            get
            {
                return false;
            }
        }

        public override bool IsTrackingModeActive
        {
            // Account rows are the active tracking level only when the job tracks by account.
            get { return mJob.IsTrackingByAccount; }
        }

        public override ITrackable Trackable
        {
            get { return Account; }
        }

        /// <summary>
        /// This method returns the immediate children for this account item as an ArrayList.
        /// </summary>
        protected internal override ArrayList GetChildren(bool mustHaveProgress, bool mustHaveCosts)
        {
            return GetChildren(mustHaveProgress, mustHaveCosts, false);
        }

        /// <summary>
        /// Begins with progress items whose AccountUID is this account. It keeps only non-suspended
        /// cost-item items that pass the progress and cost filters, then adds child account items
        /// without filtering them.
        /// </summary>
        internal ArrayList GetChildren(bool mustHaveProgress, bool mustHaveCosts, bool superiorsOnly)
        {
            ArrayList children = new ArrayList(ProgressItemFactory.GetFactory().GetBusinessObjects(mJob, "AccountUID", AccountUID));

            //Remove suspended & progress/costs recorded items
            for (int i = (children.Count - 1); i >= 0; i--)
            {
                ProgressItem item = (ProgressItem)children[i];

                if (!(item is CostItemProgressItem) || item.IsSuspended || (mustHaveProgress && !item.HasProgressRecorded)
                    || mustHaveCosts && !item.HasCostsRecorded)
                {
                    children.RemoveAt(i);
                }
            }
            //Add the Child Accounts
            foreach (Account account in Account.Children)
            {
                AccountProgressItem item = (AccountProgressItem)ProgressItemFactory.GetFactory().GetProgressItem(mJob, account);
                if (item != null)
                {
                    children.Add(item);
                }
            }
            //Sort the children
            if (children.Count > 1)
            {
                // Sorting is required so that BinarySearch below can look up a Parent within the
                // list.
                children.Sort();

                if (superiorsOnly)
                {
                    // remove parents
                    for (int i = (children.Count - 1); i >= 0; i--)
                    {
                        ProgressItem item = (ProgressItem)children[i];
                        if ((item.Parent != null) && (children.BinarySearch(item.Parent) >= 0))
                        {
                            children.RemoveAt(i);
                        }
                    }
                }
                else if (!mustHaveProgress && !mustHaveCosts)
                {
                    // Runs only on the unfiltered list. The filtered lists keep every matching
                    // item.
                    BusinessObjectFactory.RemoveParents(children);
                }
            }
            return children;
        }

        protected internal override ArrayList ChildrenWithProgressRecorded
        {
            get
            {
                return GetChildren(true, false);
            }
        }

        protected internal override ArrayList ChildrenWithCostsRecorded
        {
            get
            {
                return GetChildren(false, true);
            }
        }

        protected internal override ArrayList ChildrenWithManHoursRecorded
        {
            get
            {
                // When tracking by account, this uses the unfiltered child list. Otherwise it
                // returns the progress items of every non-suspended cost item assigned anywhere in
                // the account subtree.
                if (mJob.IsTrackingByAccount)
                {
                    return GetChildren(false, false);
                }
                else
                {
                    return new ArrayList(GetAssignedCostItems(base.Account).Where(c => !c.IsSuspended).Select(c => ProgressItemFactory.GetFactory().GetProgressItem(mJob, c)).ToArray());
                }
            }
        }

        protected internal override IEnumerable<ProgressItem> GetChildrenForForecastIsSubordinates(IList<ProgressItem> children)
        {
            // Only child account items count as forecast subordinates. Cost-item children are left
            // out.
            return from p in children
                   where p is AccountProgressItem
                   select p;
        }

        public override bool CanCreateExpenses
        {
            // Expenses require tracking by account, a non-suspended item, and no expenses on
            // superiors or subordinates.
            get { return mJob.IsTrackingByAccount && !IsSuspended && !this.SuperiorsHaveExpenses && !this.SubordinatesHaveExpenses; }
        }

        #region Plan Prod Values
        public override double GetDisplayedUnitCostPlanned(int costCategoryIndex)
        {
            return GetUnitCostPlanned(costCategoryIndex).DisplayValue;
        }

        public override UnitQuantity GetUnitCostPlanned(int costCategoryIndex)
        {
            // The category's planned total is divided by the account quantity and passed through
            // GetGoodValue.
            return GetGoodValue(GetTotalCostPlanned(costCategoryIndex) / Account.Quantity);
        }

        public override double GetTopLevelTotalCostPlanned(int index)
        {
            // The top-level index is mapped to a category index. The result is 0 when mCosts is
            // null because every category was zero.
            return mCosts == null ? 0 : mCosts[CostCategoryManager.TopLevelCategoryIndices[index]];
        }

        public override double GetTotalCostPlanned(int costCategoryIndex)
        {
            return mCosts == null ? 0 : mCosts[costCategoryIndex];
        }

        public override double[] GetTotalCostsPlanned()
        {
            // Returns the mCosts field itself, which is null when every category is zero.
            return mCosts;
        }
        #endregion

        public override string ToString()
        {
            if (Account == null)
            {
                return ReadableName;
            }
            else
            {
                // Combines ReadableName with the account code. Only the name is used when there is
                // no account.
                return string.Format("{0} {1}", ReadableName, Account.Code);
            }
        }

        /// <summary>
        /// Wrapped in BeginEdit and EndEdit so that all forwarded notifications are grouped. The
        /// IsUtilized, user tag UID and user-defined column changes are re-raised on this item. A
        /// BudgetItemUID change refreshes the budget columns.
        /// </summary>
        internal override void RaiseVirtualColumnsUpdated(BusinessObjectUpdatedEventArgs args)
        {
            BeginEdit();

            base.RaiseVirtualColumnsUpdated(args);

            if (args.Contains("IsUtilized"))
            {
                OnColumnUpdated("IsUtilized");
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

            if (args.Contains("BudgetItemUID"))
            {
                OnBudgetColumnsUpdated();
            }

            EndEdit();
        }

        public override bool IsUtilized
        {
            // The value comes from the account, and the setter ignores anything assigned to it.
            get
            {
                return Account == null ? false : Account.IsUtilized;
            }
            set { }
        }

        public override bool IsAccountUtilizedByCbsRecursive
        {
            get
            {
                return Account == null ? false : Account.IsUtilizedByCbsRecursive;
            }
        }

        #region some specific (upper level) management items


        public override Quantity SecondaryQuantity
        {
            get
            {
                // The secondary quantity and unit values in this region delegate to the Account.
                // They return zero or empty values when no account is set.
                return Account == null ? Quantity.Zero : Account.SecondaryQuantity;
            }
        }

        public override Guid SecondaryUnitOfMeasureUID
        {
            get
            {
                return Account == null ? Guid.Empty : Account.SecondaryUnitOfMeasureUID;
            }
        }

        public override Guid AlternateSecondaryUnitOfMeasureUID
        {
            get
            {
                return Account == null ? Guid.Empty : Account.AlternateSecondaryUnitOfMeasureUID;
            }
        }

        public override Guid UserTag1UID
        {
            // Each user tag is read from the account by its column name through GetColumnGuid.
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag1UID"); }
        }

        public override Guid UserTag2UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag2UID"); }
        }

        public override Guid UserTag3UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag3UID"); }
        }

        public override Guid UserTag4UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag4UID"); }
        }

        public override Guid UserTag5UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag5UID"); }
        }

        public override Guid UserTag6UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag6UID"); }
        }

        public override Guid UserTag7UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag7UID"); }
        }

        public override Guid UserTag8UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag8UID"); }
        }

        public override Guid UserTag9UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag9UID"); }
        }

        public override Guid UserTag10UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag10UID"); }
        }

        public override Guid UserTag11UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag11UID"); }
        }

        public override Guid UserTag12UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag12UID"); }
        }

        public override Guid UserTag13UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag13UID"); }
        }

        public override Guid UserTag14UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag14UID"); }
        }

        public override Guid UserTag15UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag15UID"); }
        }

        public override Guid UserTag16UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag16UID"); }
        }

        public override Guid UserTag17UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag17UID"); }
        }

        public override Guid UserTag18UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag18UID"); }
        }

        public override Guid UserTag19UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag19UID"); }
        }

        public override Guid UserTag20UID
        {
            get { return (Account == null) ? Guid.Empty : Account.GetColumnGuid("UserTag20UID"); }
        }

        public override string UserDefined1
        {
            // The user-defined text fields come from the account, and are empty when no account is
            // set.
            get { return (Account == null) ? string.Empty : Account.UserDefined1; }
        }

        public override string UserDefined2
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined2; }
        }

        public override string UserDefined3
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined3; }
        }

        public override string UserDefined4
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined4; }
        }

        public override string UserDefined5
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined5; }
        }

        public override string UserDefined6
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined6; }
        }

        public override string UserDefined7
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined7; }
        }

        public override string UserDefined8
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined8; }
        }

        public override string UserDefined9
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined9; }
        }

        public override string UserDefined10
        {
            get { return (Account == null) ? string.Empty : Account.UserDefined10; }
        }

        #endregion

        public override bool IsSameLeg(ProgressItem other)
        {
            // True only for another account item whose account Account.IsSameLeg reports as being
            // on the same leg.
            return (other is AccountProgressItem && DataFoundationServices.Account.IsSameLeg(this.Account, other.Account));
        }

        public override bool IsAbove(ProgressItem other)
        {
            // Needs another account item and a non-empty hierarchy separator. The other code must
            // be longer than this code plus the separator, start with this code, have the
            // separator right after it, and pass IsParentOf. For example, with ".", "10" is above
            // "10.20" but not above "100.1".
            if (other is AccountProgressItem && other != this)
            {
                string sep = AccountFactory.GetHierarchySeparator(mJob);
                if (!string.IsNullOrEmpty(sep))
                {
                    string myCode = WbsCode;
                    string otherCode = other.WbsCode;
                    if (myCode != null && otherCode != null && myCode.Length + sep.Length < otherCode.Length
                        && string.Equals(otherCode.Substring(myCode.Length, sep.Length), sep, StringComparison.Ordinal)
                        && string.Equals(otherCode.Substring(0, myCode.Length), myCode, StringComparison.Ordinal)
                        && IsParentOf(other))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool IsBelow(ProgressItem other)
        {
            // Mirrors IsAbove with the two roles swapped.
            return (other is AccountProgressItem && other.IsAbove(this));
        }
    }
}
