/*
 * A ProgressItem is one row in a job's tracking hierarchy. It keeps its data in BusinessObject
 * columns and links to a trackable item, a parent progress item, an account, an optional plug
 * forecast and a secondary unit-of-measure provider. Display reads pass through several steps in
 * order: budget and profit columns are blanked when they don't apply, then date-filtered values
 * are tried, then accrued-cost substitution, and last the base column lookup. Snapshots also
 * capture the plug forecast, attached to the item's own snapshot as extra info. Deleting an item
 * also deletes its secondary unit provider, plug forecast, details, forecast histories and
 * forecast cost item, and afterwards asks the former parent to recalculate. Many virtual members
 * here return empty lists, zero or null, and subclasses are expected to override them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Data;

using TalvoNix;
using TalvoNix.CostItemServices;
using TalvoNix.ResourceServices;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.QuoteServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.TimesheetServices;
using TalvoNix.PayItemServices;
using TalvoNix.SecurityServices;

using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.DataFoundationServices;
using PredefinedProgressItemID = TalvoNix.JobProgressServices.ProgressItem.PredefinedItemIds;

namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        internal ProgressItemDateFilteredValues DateFilteredValues { get; set; }

        /// <summary>
        /// Built on first use by AccrualColumnNames and then reused unchanged by every instance.
        /// </summary>
        private static LinkedHashSet<string> mAccrualColumnNames;

        #region Attributes

        /// <summary>
        /// Cached parent. The Parent getter reloads it whenever ParentUID no longer matches.
        /// </summary>
        private ProgressItem mParent;
        /// <summary>
        /// Cached account. The Account getter reloads it when its UID differs from AccountUID.
        /// </summary>
        private Account mAccount;
        private ForecastMethod mForecastMethod;
        /// <summary>
        /// Cached plug forecast. The PlugForecast getter loads it on demand and drops it once it is
        /// deleted.
        /// </summary>
        private ProgressItemPlugForecast mPlugForecast;

        protected double[] mActualTotalCosts;
        protected double[] mIgnoreAccrualTotalCosts;
        protected double[] mForecastTotalCosts;
        protected double[] mPlannedToDateTotalCosts;

        protected double[] mDisplayedTotalCosts;
        protected double[] mDisplayedForecastTotalCosts;

        protected double[] mActualTotalCostsRange;
        protected Quantity mQuantityCompleteRange;

        /// <summary>
        /// Created by both main constructors. It serves reads and writes of
        /// SecondaryUnitOfMeasureUID and acts as the unit provider for SecondaryQuantity. DeleteEx
        /// deletes it.
        /// </summary>
        internal SecondaryUnit mSecondaryUmProvider;

        private CostItem mForecastItem;
        private bool mUpdatingForecastItem;

        #endregion

        /// <summary>
        /// Clears references to related objects and the date-filtered values before the base
        /// disposal runs.
        /// </summary>
        protected override void Dispose()
        {
            mParent = null;
            mAccount = null;
            mForecastMethod = null;
            mPlugForecast = null;
            mSecondaryUmProvider = null;

            mActualTotalCosts = null;
            mIgnoreAccrualTotalCosts = null;
            mForecastTotalCosts = null;
            mPlannedToDateTotalCosts = null;

            mDisplayedTotalCosts = null;
            mDisplayedForecastTotalCosts = null;

            ClearDateFilteredValues();

            base.Dispose();
        }

        #region Constructors

        /// <summary>
        /// Creates no secondary unit provider. Members that use mSecondaryUmProvider need an item
        /// built by one of the other constructors.
        /// </summary>
        protected internal ProgressItem()
        {
        }

        /// <summary>
        /// Builds a new item for a trackable. The trackable's UID is written into the link column
        /// before Init runs, so overrides of Init that read Trackable can resolve it.
        /// </summary>
        protected internal ProgressItem(Job job, ITrackable trackable, ProgressItemFactory factory)
            : base(job, factory)
        {
            mSecondaryUmProvider = SecondaryUnitFactory.GetFactory().CreateSecondaryUnit(this);

            // The trackable is cast to BusinessObject to get its UID, so every ITrackable passed
            // here must also be a BusinessObject.
            SetColumnValueDirect(TrackableUIDColumnName, ((BusinessObject)trackable).UID);
            
            Init(trackable, true);
        }

        /// <summary>
        /// Used when loading an existing row. The values come from columnValues, so Init is not run
        /// and only the secondary unit provider is created.
        /// </summary>
        protected internal ProgressItem(Job job, object[] columnValues, ProgressItemFactory factory)
            : base(job, columnValues, factory)
        {
            mSecondaryUmProvider = SecondaryUnitFactory.GetFactory().CreateSecondaryUnit(this);
        }

        /// <summary>
        /// Names the column that stores the trackable's UID. The base returns null, and subclasses
        /// supply the real column name.
        /// </summary>
        protected virtual string TrackableUIDColumnName
        {
            get { return null; }
        }

        /// <summary>
        /// Syncs the forecast item first, then sets the five revenue and profit totals to zero. The
        /// base body does not use trackable or isNew.
        /// </summary>
        protected internal virtual void Init(ITrackable trackable, bool isNew)
        {
            SyncForecastItem();

            SetColumnValueDirect("TotalForecastRevenue", 0);
            SetColumnValueDirect("TotalActualRevenue", 0);
            SetColumnValueDirect("TotalProfitPlanned", 0);
            SetColumnValueDirect("TotalProfitActual", 0);
            SetColumnValueDirect("TotalProfitForecast", 0);
        }

        /// <summary>
        /// Runs inside a BatchHelper for this job and factory; the using block disposes it even if
        /// a step throws. The defaults say nothing has been recorded yet, the item itself may
        /// record costs and progress, and its parent and children may not.
        /// </summary>
        protected override void SetDefaultValues()
        {
            using (new BatchHelper(mJob, mFactory))
            {
                SetColumnValueDirect("HasCostsRecorded", false);
                SetColumnValueDirect("HasProgressRecorded", false);
                SetColumnValueDirect("HasManHoursRecorded", false);
                SetColumnValueDirect("HasEquipHoursRecorded", false);
                SetColumnValueDirect("HasChildrenWithCostsRecorded", false);
                SetColumnValueDirect("HasChildrenWithProgressRecorded", false);
                SetColumnValueDirect("HasChildrenWithManHoursRecorded", false);
                SetColumnValueDirect("HasChildrenWithEquipHoursRecorded", false);
                SetColumnValueDirect("HasParentWithCostsRecorded", false);
                SetColumnValueDirect("HasParentWithProgressRecorded", false);
                SetColumnValueDirect("HasParentWithManHoursRecorded", false);
                SetColumnValueDirect("HasParentWithEquipHoursRecorded", false);
                SetColumnValueDirect("CanRecordCosts", true);
                SetColumnValueDirect("CanRecordProgress", true);
                SetColumnValueDirect("CanChildrenRecordCosts", false);
                SetColumnValueDirect("CanChildrenRecordProgress", false);
                SetColumnValueDirect("CanParentRecordCosts", false);
                SetColumnValueDirect("CanParentRecordProgress", false);
                SetColumnValueDirect("ProductionDriver", 12);
                SetColumnValueDirect("ForecastMethodByUserUID", Guid.Empty);

                base.SetDefaultValues();

                // When the factory provides default parent objects, the first one is used as the
                // trackable. Its UID is written and Init runs, as in the trackable constructor.
                if (mFactory.DefaultParentBusinessObjects != null)
                {
                    SetColumnValueDirect(TrackableUIDColumnName, ((BusinessObject)mFactory.DefaultParentBusinessObjects[0]).UID);
                    Init(Trackable, true);
                }
            }
        }

        /// <summary>
        /// Unit-of-measure defaults come from the trackable. The result is null when there is no
        /// trackable.
        /// </summary>
        public override BusinessObject DefaultUnitOfMeasureProvider
        {
            get { return (BusinessObject)Trackable; }
        }

        public override Type GetRecordDialogType()
        {
            return typeof(TalvoNix.JobProgressServices.GUI.JobProgressRecordDialog);
        }

        #endregion

        public override bool UseSnapshots
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Stores this item's snapshot, then the plug forecast's snapshot under the same id. The
        /// plug's snapshot is kept as a one-element array in mExtraInfo, so a restore can tell
        /// whether a plug forecast existed when the snapshot was taken.
        /// </summary>
        protected override void StoreSnapshotEx(Guid snapshotId)
        {
            base.StoreSnapshotEx(snapshotId);

            if (PlugForecast != null)
            {
                PlugForecast.StoreSnapshot(snapshotId);
                ((Snapshot)Snapshots[snapshotId]).mExtraInfo = new Snapshot[] { (Snapshot)PlugForecast.Snapshots[snapshotId] };
            }
        }

        /// <summary>
        /// The batch covers this factory and the plug forecast factory, because the restore may
        /// delete or create a plug forecast as well as change this item.
        /// </summary>
        protected override void RestoreSnapshotEx(Guid snapshotId)
        {
            using (new BatchHelper(mJob, mFactory, ProgressItemPlugForecastFactory.GetFactory()))
            {
                Snapshot snap = (Snapshot)Snapshots[snapshotId];
                base.RestoreSnapshotEx(snapshotId);

                Snapshot[] snaps = snap.mExtraInfo as Snapshot[];
                // No plug snapshot means there was no plug forecast at snapshot time. So a plug
                // forecast added after the snapshot is deleted here.
                if (snaps == null || snaps.Length < 1 || snaps[0] == null)
                {
                    DeletePlugForecast();
                }
                else
                {
                    // If the plug forecast has been deleted since the snapshot, it is created
                    // again before its state is restored.
                    if (PlugForecast == null)
                    {
                        CreateProgressItemPlugForecast(mJob, this);
                    }

                    PlugForecast.RestoreSnapshot(snapshotId, snaps[0]);
                }

                // Recalculation is requested in both branches, still inside the batch.
                RequestRecalculation();
            }
        }

        /// <summary>
        /// Removes the plug forecast's snapshot with the same id so the two stay paired.
        /// </summary>
        public override void RemoveSnapshot(Guid snapshotId)
        {
            base.RemoveSnapshot(snapshotId);

            if (PlugForecast != null)
            {
                PlugForecast.RemoveSnapshot(snapshotId);
            }
        }

        /// <summary>
        /// Budget columns return null while budgets are unsupported or no original budget is set.
        /// When the row is expanded and the value is a double, each child's value is subtracted, so
        /// the row shows only its own share. For example, a parent value of 1000 with children of
        /// 300 and 200 gives 500. Non-double child values are skipped. Collapsed rows keep the full
        /// value.
        /// </summary>
        public override object GetPropertyValueForCustomSummary(ColumnInfo info, bool isCollapsed)
        {
            if (!IsBudgetSupported || !mJob.IsOriginalBudgetEstablished)
            {
                if (((ProgressItemFactory)mFactory).IsCurrentBudgetColumn(info.mColumnName) ||
                    ((ProgressItemFactory)mFactory).IsOriginalBudgetColumn(info.mColumnName))
                {
                    return null;
                }
            }

            object val = GetProgressItemValueForSummary(info);

            if (!isCollapsed && val is double)
            {
                double newVal = (double)val;

                foreach (object o in Children)
                {
                    object childVal = ((ProgressItem)o).GetProgressItemValueForSummary(info);
                    if (childVal is double)
                    {
                        double childDoubleVal = (double)childVal;
                        newVal -= childDoubleVal;
                    }
                }

                val = newVal;
            }

            return val;
        }

        /// <summary>
        /// Tries date-filtered values first and returns at once if they handle the column. Next
        /// come accrued costs, which are returned in base currency (the true argument) so summaries
        /// combine unconverted amounts. Otherwise the plain property value is returned.
        /// </summary>
        protected object GetProgressItemValueForSummary(ColumnInfo info)
        {
            bool handled;
            object val = GetDateFilteredValue(info, info.mColumnName, out handled);
            if (handled)
            {
                return val;
            }

            if (IsAccrualColumn(info.mColumnName) && 
                AppConfiguration.Instance.IsDisplayAccruedCosts &&
                AppConfiguration.Instance.IsAccruedCostsAny)
            {
                return GetDisplayedCostValue(info, true);
            }
            
            return GetPropertyValue(info);
        }

        protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
        {
            // Matches "Profit" anywhere in the column name, case-sensitively. Every such column
            // stays blank until the job's pay items are locked.
            if (columnName.IndexOf("Profit") >= 0 && !mJob.PayItemLocked)
            {
                return null;
            }

            if (!IsBudgetSupported || !mJob.IsOriginalBudgetEstablished)
            {
                if (((ProgressItemFactory)mFactory).IsCurrentBudgetColumn(columnName) ||
                    ((ProgressItemFactory)mFactory).IsOriginalBudgetColumn(columnName))
                {
                    return null;
                }
            }
            
            // This choice column is blanked once tracking is allowed for any item on the job.
            if (columnName == "AllowAsBuiltChoice" && mJob.IsTrackingAllowedForAnyItem)
            {
                return null;
            }

            bool handled;
            object val = GetDateFilteredValue(info, columnName, out handled);
            if (handled)
            {
                // Date-filtered doubles in currency-dependent columns are converted to the
                // displayed currency. Other handled values are returned unchanged.
                if (info.mIsCurrencyDependentColumn && val is double)
                {
                    ICurrency currency = GetDisplayedCurrency(info.mColumnName);
                    val = CurrencyValue.GetDisplayValue((double)val, currency);
                }

                return val;
            }

            // At or above 100% complete there is no quantity left, so unit cost remaining is
            // undefined. It shows 0 if no cost remains and blank otherwise. IsZero catches values
            // just under 100, such as 99.9999999. Below 100% the code goes on to the accrual and
            // base paths.
            if (columnName == "UnitCostRemaining")
            {
                if (QuantityCompletePercent >= 100 || BusinessObject.IsZero(100 - QuantityCompletePercent))
                {
                    if (BusinessObject.IsLessThanOrEqualToZero(TotalCostRemainingPercent))
                    {
                        return 0;
                    }
                    return null;
                }
            }
            else if (columnName == "CurrentBudgetUnitCostRemaining")
            {
                if (CurrentBudgetQuantityCompletePercent >= 100 || BusinessObject.IsZero(100 - CurrentBudgetQuantityCompletePercent))
                {
                    if (BusinessObject.IsLessThanOrEqualToZero(CurrentBudgetTotalCostRemainingPercent))
                    {
                        return 0;
                    }
                    return null;
                }
            }
            else if (columnName == "SecondaryUnitOfMeasureUID")
            {
                return mSecondaryUmProvider.GetDisplayColumnValue("UnitOfMeasureUID");
            }
            
            // Accrued-cost substitution needs both configuration flags set and the column to be in
            // the accrual set.
            bool asCosts =
                AppConfiguration.Instance.IsDisplayAccruedCosts &&
                AppConfiguration.Instance.IsAccruedCostsAny &&
                IsAccrualColumn(columnName);

            if (asCosts)
            {
                return GetDisplayedCostValue(info);
            }

            return base.GetDisplayColumnValueEx(info, columnName);
        }

        protected bool IsAccrualColumn(string columnName)
        {
            return AccrualColumnNames.Contains(columnName);
        }

        /// <summary>
        /// Starts from BaseAccrualColumnNames. It adds a "CurrentBudget" + name variant for each
        /// name the factory actually defines, then indexed top-level category actual and forecast
        /// names such as "_TopLevelCategoryTotalCostActual@3".
        /// </summary>
        private static LinkedHashSet<string> AccrualColumnNames
        {
            get
            {
                if(mAccrualColumnNames == null)
                {
                    mAccrualColumnNames = new LinkedHashSet<string>(BaseAccrualColumnNames);

                    foreach (string s in BaseAccrualColumnNames)
                    {
                        string budgetS = string.Format("CurrentBudget{0}", s);

                        if (ProgressItemFactory.GetFactory().GetColumnInfo(budgetS) != null)
                        {
                            mAccrualColumnNames.Add(budgetS);
                        }
                    }

                    // Matches NumberOfIndices = 10 on the _TopLevelCategoryTotalCostPlanned@
                    // column below, giving indices 0 to 9.
                    const int maxTopLevelCategories = 10;

                    foreach (string baseName in new string[] { "_TopLevelCategoryTotalCostActual@", "_TopLevelCategoryTotalCostForecast@" })
                    {
                        for (int i = 0; i < maxTopLevelCategories; i++)
                        {
                            mAccrualColumnNames.Add(baseName + i);
                        }
                    }
                }

                return mAccrualColumnNames;
            }
        }

        /// <summary>
        /// Converts the result to the display currency when the column depends on currency.
        /// </summary>
        protected double GetDisplayedCostValue(ColumnInfo columnInfo)
        {
            return GetDisplayedCostValue(columnInfo, false);
        }

        /// <summary>
        /// For indexed columns, the cost name is the getter's method name without its first three
        /// characters (a getter named GetXyz gives "Xyz"), used with the column's index. For plain
        /// columns, the column name is used with index 0.
        /// </summary>
        protected double GetDisplayedCostValue(ColumnInfo columnInfo, bool baseCurrency)
        {
            string baseMethodName;
            int index;
            if (columnInfo.mIndex >= 0)
            {
                baseMethodName = columnInfo.mGetMethodInfo.Name.Substring(3);
                index = columnInfo.mIndex;
            }
            else
            {
                baseMethodName = columnInfo.mColumnName;
                index = 0;
            }

            double val = GetDisplayedCost(baseMethodName, index);

            // Converts only when display currency is wanted and the column depends on currency,
            // using the Accounting view type.
            if (!baseCurrency && columnInfo.mIsCurrencyDependentColumn)
            {
                val = CurrencyValue.GetDisplayValue(val, DefaultCurrencyProvider, ViewDependentValueType.Accounting);
            }

            return val;
        }
 
        /// <summary>
        /// Accrued costs are returned as raw doubles at index 0 with no currency conversion. Other
        /// view-dependent values are unwrapped to their DisplayValue.
        /// </summary>
        public object GetDisplayValueForReport(string columnName)
        {
            if (AppConfiguration.Instance.IsDisplayAccruedCosts && 
                AppConfiguration.Instance.IsAccruedCostsAny && 
                IsAccrualColumn(columnName))
            {
                return GetDisplayedCost(columnName, 0);
            }

            object val = GetColumnValue(columnName);

            if (val is IViewDependentValue)
            {
                return ((IViewDependentValue)val).DisplayValue;
            }
            
            return val;
        }

        /// <summary>
        /// Forecast columns get a gray background while the forecast is inactive. The flag is added
        /// to the base style with OR, so other style flags are kept.
        /// </summary>
        public override DisplayStyle GetDisplayStyle(string columnName)
        {
            DisplayStyle result = base.GetDisplayStyle(columnName);

            if (((ProgressItemFactory)mFactory).IsForecastColumn(columnName) && !IsForecastActive)
            {
                result |= DisplayStyle.GrayBackground;
            }

            return result;
        }

        /// <summary>
        /// Orders by PredefinedID first, then by trackable, then by UID. Any object that is not a
        /// ProgressItem compares as -1. Trackable must implement IComparable.
        /// </summary>
        public override int CompareTo(object obj)
        {
            int retVal = -1;

            if (obj is ProgressItem)
            {
                if (PredefinedID != ((ProgressItem)obj).PredefinedID)
                {
                    retVal = PredefinedID.CompareTo(((ProgressItem)obj).PredefinedID);
                }
                else if (Trackable != null)
                {
                    retVal = ((IComparable)Trackable).CompareTo(((ProgressItem)obj).Trackable);
                }
                else if(obj is BusinessObject)
                {
                    retVal = UID.CompareTo(((BusinessObject)obj).UID);
                }
            }

            return retVal;
        }

        public override Filter GetValidChoicesFilter(ColumnInfo columnInfo)
        {
            if(columnInfo.mColumnName == "ForecastMethodUID")
            {
                Filter filter = new Filter();
                filter.AddCondition("IsMethodAllowed", DataAccess.Condition.OperatorType.Equal, true);
                return filter;
            }

            return base.GetValidChoicesFilter(columnInfo);
        }

        #region IComparable<self> Members

        /// <summary>
        /// The same object gives 0, and null sorts after every item. Unlike the object overload,
        /// two items with the same PredefinedID and no trackable give -1 rather than a UID
        /// comparison.
        /// </summary>
        public int CompareTo(ProgressItem other)
        {
            if (other == this)
            {
                return 0;
            }

            if (other == null)
            {
                return -1;
            }

            if (PredefinedID != other.PredefinedID)
            {
                return PredefinedID.CompareTo(other.PredefinedID);
            }

            if (Trackable != null)
            {
                return ((IComparable)Trackable).CompareTo(other.Trackable);
            }

            return -1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Asks the factory on every call until one is found. A cached instance that has been
        /// deleted is dropped and null is returned, so a later call looks it up again.
        /// </summary>
        public ProgressItemPlugForecast PlugForecast
        {
            get
            {
                if (mPlugForecast == null)
                {
                    mPlugForecast = ProgressItemPlugForecastFactory.GetFactory().GetProgressItemPlugForecast(mJob, this);
                }

                if (mPlugForecast != null && mPlugForecast.IsDeleted)
                {
                    mPlugForecast = null;
                }

                return mPlugForecast;
            }
        }

        #endregion

        /// <summary>
        /// The parent is read before mParent is cleared and is returned so PostDelete can
        /// recalculate it. Details and histories are copied first, so deleting each one can change
        /// the live lists without disturbing the loops. Each deletion passes this item as the
        /// caller.
        /// </summary>
        protected override object[] DeleteEx(object caller)
        {
            object[] retVal = new object[] { Parent };
            mParent = null;
            mAccount = null;
            mSecondaryUmProvider.Delete();

            if (PlugForecast != null)
            {
                PlugForecast.Delete(this);
            }

            ArrayList detailsCpy = new ArrayList(Details);
            while (detailsCpy.Count > 0)
            {
                ((ProgressItemDetail)detailsCpy[0]).Delete(this);
                detailsCpy.RemoveAt(0);
            }

            ArrayList histories = new ArrayList(ForecastHistoryItemFactory.GetFactory().GetBusinessObjects(mJob, "ProgressItemUID", UID));
            while(histories.Count > 0)
            {
                ((ForecastHistoryItem)histories[0]).Delete(this, true);
                histories.RemoveAt(0);
            }

            if(ForecastItem != null)
            {
                ForecastItem.Delete(this);
            }

            return retVal;
        }

        /// <summary>
        /// The former parent is recalculated unless job tracking is being deactivated, or the
        /// parent is deleted or has an empty UID.
        /// </summary>
        protected override void PostDelete(object caller, object[] args)
        {
            bool deactivating = ((ProgressItemFactory)mFactory).IsDeactivatingJobTracking(mJob);

            if (!deactivating && args != null && args.Length > 0)
            {
                ProgressItem pi = args[0] as ProgressItem;
                if (pi != null && !pi.IsDeleted && pi.UID != Guid.Empty)
                {
                    pi.RequestRecalculation();
                }
            }
        }

        /// <summary>
        /// A forecast method change is checked only when the value actually changes. A Guid with no
        /// matching method passes through to the base. A non-empty message from
        /// ValidateForecastMethod adds an error and rejects the value. The proposed value must be a
        /// boxed Guid.
        /// </summary>
        public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult)
        {
            if(columnName == "ForecastMethodUID" && !Object.Equals(proposedValue, ForecastMethodUID))
            {
                ForecastMethod fm = ForecastMethodFactory.GetFactory().GetForecastMethod(mJob, (Guid)proposedValue);
                if (fm != null)
                {
                    string msg = ValidateForecastMethod(fm);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        validationResult.AddError(columnName, ToString(), mFactory.GetColumnInfo(columnName).CleanCaption, msg);
                        return false;
                    }
                }
            }
            return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
        }

        /// <summary>
        /// This type never requests an internal currency conversion of its own column values.
        /// </summary>
        protected override bool IsConvertCurrencyValueRequiredInternal(ColumnInfo info, BusinessObject currencyProvider)
        {
            return false;
        }

        /// <summary>
        /// Details follow this item's unit-of-measure changes.
        /// </summary>
        protected override ArrayList GetUnitOfMeasureLinkedObjects()
        {
            return Details;
        }

        /// <summary>
        /// Returns no linked objects while the factory is converting currency-dependent values for
        /// this job. Otherwise it returns the plug forecast, if any, and the details that are not
        /// deltas.
        /// </summary>
        protected override ArrayList GetCurrencyLinkedObjects()
        {
            if(((ProgressItemFactory)mFactory).IsConvertingCurrencyDependentColumnValues(mJob))
            {
                return BusinessObjectFactory.mEmptyArrayList;
            }

            ArrayList retVal = new ArrayList();
            if (PlugForecast != null)
            {
                retVal.Add(PlugForecast);
            }

            retVal.AddRange(Details.OfType<ProgressItemDetail>().Where(d => !d.IsDelta).ToArray());
            
            return retVal;
        }

        /// <summary>
        /// SecondaryQuantity takes its unit from the secondary provider. Every other column uses
        /// the base provider.
        /// </summary>
        public override BusinessObject GetUnitOfMeasureProvider(string columnName)
        {
            if (columnName == "SecondaryQuantity")
            {
                return mSecondaryUmProvider;
            }

            return base.GetUnitOfMeasureProvider(columnName);
        }

        public override Guid GetAlternateUnitOfMeasureUID(string unitOfMeasureColumnName)
        {
            if(unitOfMeasureColumnName == "SecondaryUnitOfMeasureUID")
            {
                return AlternateSecondaryUnitOfMeasureUID;
            }

            return base.GetAlternateUnitOfMeasureUID(unitOfMeasureColumnName);
        }

        /// <summary>
        /// SecondaryQuantity is wrapped in its own view-dependent type so it converts using the
        /// secondary unit.
        /// </summary>
        protected override IViewDependentValue CreateViewDependentValue(ColumnInfo info, double columnValue, ViewDependentValueType valueType)
        {
            if (info.mColumnName == "SecondaryQuantity")
            {
                return new SecondaryQuantity(this, columnValue, valueType, info.mColumnName);
            }

            return base.CreateViewDependentValue(info, columnValue, valueType);
        }

        /// <summary>
        /// Writes to SecondaryUnitOfMeasureUID go to the secondary provider's UnitOfMeasureUID and
        /// skip the base setter.
        /// </summary>
        public override void SetColumnValue(string columnName, object newValue, int index, bool handleViewColumn, bool requireAsEnteredMode)
        {
            if (columnName == "SecondaryUnitOfMeasureUID")
            {
                mSecondaryUmProvider.SetColumnValue("UnitOfMeasureUID", newValue, index, handleViewColumn, requireAsEnteredMode);
                return;
            }

            base.SetColumnValue(columnName, newValue, index, handleViewColumn, requireAsEnteredMode);
        }

        #region Child Progress Items

        /// <summary>
        /// GetChildren with no filters. The base returns the shared empty list, so callers must not
        /// add to it.
        /// </summary>
        public ArrayList ChildProgressItems
        {
            get
            {
                return GetChildren(false, false);
            }
        } // ChildProgressItems

        /// <summary>
        /// The base has no children, so this and the next two properties return the shared empty
        /// list.
        /// </summary>
        protected internal virtual ArrayList ChildrenWithProgressRecorded
        {
            get
            {
                return BusinessObjectFactory.mEmptyArrayList;
            }
        }

        protected internal virtual ArrayList ChildrenWithCostsRecorded
        {
            get
            {
                return BusinessObjectFactory.mEmptyArrayList;
            }
        }

        protected internal virtual ArrayList ChildrenWithManHoursRecorded
        {
            get
            {
                return BusinessObjectFactory.mEmptyArrayList;
            }
        }

        /// <summary>
        /// The base passes the children through unchanged. Overrides can narrow the list.
        /// </summary>
        protected internal virtual IEnumerable<ProgressItem> GetChildrenForForecastIsSubordinates(IList<ProgressItem> children)
        {
            return children;
        }

        /// <summary>
        /// Re-raises update events for columns computed from other objects, only when the update
        /// arguments name them.
        /// </summary>
        internal virtual void RaiseVirtualColumnsUpdated(BusinessObjectUpdatedEventArgs args)
        {
            if (args.Contains("CurrencyUID"))
            {
                OnColumnUpdated("CurrencyUID");
            }

            if (args.Contains("SecondaryQuantity"))
            {
                OnColumnUpdated("SecondaryQuantity");
            }

            if (args.Contains("SecondaryUnitOfMeasureUID"))
            {
                OnColumnUpdated("SecondaryUnitOfMeasureUID");
            }
        }

        /// <summary>
        /// Sends the current value as both the old and new value, so listeners refresh without
        /// seeing a real change.
        /// </summary>
        protected void OnColumnUpdated(string columnName)
        {
            ColumnInfo info = mFactory.GetColumnInfo(columnName);
            object newVal = GetPropertyValue(info);
            OnBusinessObjectUpdated(columnName, newVal, newVal, true);
        }

        protected internal virtual ArrayList GetChildren(bool mustHaveProgress, bool mustHaveCosts)
        {
            return BusinessObjectFactory.mEmptyArrayList;
        }

        #endregion

        #region Database Columns

        /// <summary>
        /// Always true in the base, because ChildProgressItems is empty there.
        /// </summary>
        [DatabaseColumn("IsLeaf", SqlDbType.Bit, 1, IsDatabaseColumn = false, HumanReadableIndex = 3.11f, IsReadOnly = true)]
        public bool IsLeaf
        {
            get
            {
                return ChildProgressItems.Count == 0;
            }
        } // IsLeaf

        [DatabaseColumn("IsAccount", SqlDbType.Bit, 1, IsDatabaseColumn = false, IsReadOnly = true)]
        public bool IsAccount
        {
            get
            {
                return (PredefinedID == (int)PredefinedProgressItemID.Account);
            }
        }

        /// <summary>
        /// Counts ancestors through Parent. A root item is level 0, and its child is level 1.
        /// </summary>
        [DatabaseColumn("Level", SqlDbType.Int, 4, IsDatabaseColumn = false, IsReadOnly = true)]
        public int Level
        {
            get
            {
                int level = 0;

                BusinessObject parent = Parent;
                while (parent != null)
                {
                    parent = parent.Parent;
                    level++;
                }

                return level;
            }
        }

        /// <summary>
        /// Taken from the trackable, which must exist and implement ICollapsibleItem.
        /// </summary>
        int ICollapsibleItem.HierarchyLevel
        {
            get { return ((ICollapsibleItem)Trackable).HierarchyLevel; }
        }

        public virtual bool IsPlannedProductionSupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Zero in the base. This and the planned-cost members below return zero or null until a
        /// subclass overrides them.
        /// </summary>
        public virtual double GetDisplayedUnitCostPlanned(int index)
        {
            return 0;
        }

        public virtual UnitQuantity GetUnitCostPlanned(int index)
        {
            return null;
        }

        /// <summary>
        /// Declared as ten read-only indexed columns with a custom summary. The base value is zero.
        /// </summary>
        [DatabaseColumn("_TopLevelCategoryTotalCostPlanned@", SqlDbType.Float, 8, IsDatabaseColumn = false, NumberOfIndices = 10, HumanReadableIndex = 60, SummaryFormat = "{0:C}", DecimalPrecision = DecimalPrecision.AccountingDollarsC, FieldFormat = FieldFormat.FormatCurrency, IsCustomSummary = true, IsDisplayedInLookUpEdit = false, IsReadOnly = true)]
        [ViewDependentColumn("_TopLevelCategoryTotalCostPlanned@", ViewDependency.Accounting, NumberOfIndices = 10)]
        public virtual double GetTopLevelTotalCostPlanned(int index)
        {
            return 0;
        }

        public virtual double GetTotalCostPlanned(int index)
        {
            return 0;
        }

        public virtual double[] GetTotalCostsPlanned()
        {
            return null;
        }


        /// <summary>
        /// Uses the job-wide value unless a subclass overrides it.
        /// </summary>
        public virtual double ShiftsPerDay
        {
            get
            {
                return mJob.ShiftsPerDay;
            }
        }

        public virtual double HoursPerShift
        {
            get
            {
                return mJob.WorkHoursPerShift;
            }
        }

        [DatabaseColumn("ParentUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobProgressServices.ProgressItemFactory", IsOwner = true)]
        public Guid ParentUID
        {
            get
            {
                return GetColumnGuid("ParentUID");
            }
            set
            {
                SetColumnValueDirect("ParentUID", ConvertGuid(value));
            }
        } // ParentID

        /// <summary>
        /// Reloads when nothing is cached, or when the item is not deleted and the cached parent's
        /// UID differs from ParentUID. A deleted item keeps its cached parent. The setter clears
        /// the cache and stores Guid.Empty for a null parent.
        /// </summary>
        public override BusinessObject Parent
        {
            get
            {
                if (mParent == null || (!IsDeleted && mParent.UID != ParentUID))
                {
                    mParent = ((ProgressItemFactory)mFactory).GetProgressItem(mJob, ParentUID);
                }

                return mParent;
            }

            set
            {
                mParent = null;
                
                if (value == null)
                {
                    ParentUID = Guid.Empty;
                }
                else
                {
                    ParentUID = value.UID;
                }
            }
        } // Parent

        [DatabaseColumn("CostItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory", IsOwner = true)]
        public Guid CostItemUID
        {
            get
            {
                return GetColumnGuid("CostItemUID");
            }
            set
            {
                SetColumnValueDirect("CostItemUID", ConvertGuid(value));
            }
        } // CostItemID

        [DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory", IsOwner = true)]
        public Guid AccountUID
        {
            get
            {
                return GetColumnGuid("AccountUID");
            }
            set
            {
                SetColumnValueDirect("AccountUID", value);
            }
        } // AccountUID

        /// <summary>
        /// A lookup runs only for a non-empty AccountUID. With an empty UID, the field is returned
        /// as it is.
        /// </summary>
        public Account Account
        {
            get
            {
                if ((mAccount == null) || !mAccount.UID.Equals(AccountUID))
                {
                    if (!AccountUID.Equals(Guid.Empty))
                    {
                        mAccount = DataFoundationServices.AccountFactory.GetFactory().GetAccount(mJob, AccountUID);
                    }
                }

                return mAccount;
            }
        } // Account

        public virtual ITrackable Trackable
        {
            get
            {
                return null;
            }
        }
       
        /// <summary>
        /// Reads through the cached column index mColumnIndexWbsCode but writes by column name.
        /// </summary>
        [DatabaseColumn("WbsCode", SqlDbType.NVarChar, 100, HumanReadableIndex = 0, IsDisplayField = true, IsReadOnly = true, IsUniqueDescriptor = true, Fixed = FixedColumn.Fixed1)]
        public string WbsCode
        {
            get
            {
                return GetColumnString(mColumnIndexWbsCode);
            }
            set
            {
                SetColumnValueDirect("WbsCode", value);
            }
        } // Wbs Code
      
        [DatabaseColumn("Description", SqlDbType.NVarChar, 5000, HumanReadableIndex = 2, UseMemoEditor = false, Fixed = FixedColumn.Fixed1)]
        public string Description
        {
            get
            {
                return GetColumnString("Description");
            }
            set
            {
                SetColumnValueDirect("Description", value);
            }
        } // Description

        [DatabaseColumn("OptionalCode", SqlDbType.NVarChar, 100, IsDatabaseColumn = false, HumanReadableIndex = 2.01f, IsReadOnly = true, Fixed = FixedColumn.Fixed1)]
        public virtual string OptionalCode
        {
            get
            {
                return null;
            }
        }

        [DatabaseColumn("PhaseCode", SqlDbType.NVarChar, 50, IsUnique = true, IsNullAllowed = true, IsReadOnly = true, HumanReadableIndex = 2.1f)]
        public string PhaseCode
        {
            get
            {
                return GetColumnString("PhaseCode");
            }
            set
            {
                SetColumnValueDirect("PhaseCode", value);
            }
        } // PhaseCode

        [DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsReadOnly = true, IsNullAllowed = false, IsUnitOfMeasureColumn = true, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory", HumanReadableIndex = 3.0f)]
        public override Guid UnitOfMeasureUID
        {
            get
            {
                return GetColumnGuid("UnitOfMeasureUID");
            }
            set
            {
                SetColumnValueDirect("UnitOfMeasureUID", ConvertGuid(value));
            }
        } // UnitOfMeasureID

        [DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
        public override Guid AlternateUnitOfMeasureUID
        {
            get
            {
                return GetColumnGuid("AlternateUnitOfMeasureUID");
            }
            set
            {
                SetColumnValueDirect("AlternateUnitOfMeasureUID", ConvertGuid(value));
            }
        } // AlternateUnitOfMeasureUID

        /// <summary>
        /// Returns the unit's conversion factor, or 0 when there is no unit of measure.
        /// </summary>
        [DatabaseColumn("UnitOfMeasureFactor", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true)]
        public virtual double UnitOfMeasureFactor
        {
            get
            {
                UnitOfMeasure uom = UnitOfMeasure;
                if (uom != null)
                {
                    return uom.Factor;
                }

                return 0;
            }
        } // UnitOfMeasureFactor

        /// <summary>
        /// Zero in the base. Reads are wrapped by CreateViewDependentValue in the
        /// secondary-unit-aware SecondaryQuantity type.
        /// </summary>
        [DatabaseColumn("SecondaryQuantity", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.QuantityDecimalsD, IsReadOnly = true, IsDatabaseColumn = false, HumanReadableIndex = 8.02f)]
        [ViewDependentColumn("SecondaryQuantity", ViewDependency.UnitOfMeasure)]
        public virtual Quantity SecondaryQuantity
        {
            get
            {
                return Quantity.Zero;
            }
        } // SecondaryQuantity

        #endregion
    }
}
