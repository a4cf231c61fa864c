/*
 * Manages WBS detail records through one shared factory instance: it creates them, finds them by
 * WBS and code, builds their hierarchy, inserts them by drag and drop, upgrades old data and adds
 * cost summary columns. A detail's parent comes from its code: the text before the last hierarchy
 * separator names the parent in the same WBS, and a detail with no such parent goes under that
 * WBS's root detail, whose code is RootCode. A hierarchy rebuild asked for during a batch on a job
 * is queued in mPendingHierarchyUpdates and runs when the batch ends; outside a batch it runs at
 * once. Once the business object manager is initialized, summary properties are added that total
 * cost item values for a detail.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using System.Data;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.DataAccess;
using System.Linq;

namespace TalvoNix.DataFoundationServices
{
    public class WbsDetailFactory : BusinessObjectFactory
    {
        #region Initialization
        private WbsDetailFactory()
        {
        }

        public static WbsDetailFactory GetFactory()
        {
            return mInstance;
        }

        /// <summary>
        /// Created when the type initializes; Initialize then configures this instance.
        /// </summary>
        private static readonly WbsDetailFactory mInstance = new WbsDetailFactory();

        /// <summary>
        /// Besides binding the table and adding a ParentUID fast lookup, this subscribes to the
        /// manager's Initialized event, which adds the summary properties; it must run before that
        /// event fires for those properties to exist.
        /// </summary>
        public static void Initialize()
        {
            mInstance.Init(new WbsDetail(), "WbsDetails");
            mInstance.AddFastLookup(mInstance.GetColumnInfo("ParentUID"));

            BusinessObjectManager.Instance.Initialized += mInstance.HandleBusinessObjectManagerInitialized;
        }

        /// <summary>
        /// Code that marks the root detail of each WBS; creation, root lookup, HiddenSort and the
        /// upgrade all use this same value.
        /// </summary>
        public static string RootCode = " _root";

        /// <summary>
        /// Stores the QuantityRollUpUID column index in a static field on WbsDetail before the base
        /// class caches its own indices.
        /// </summary>
        protected override void CacheColumnIndices()
        {
            WbsDetail.mQuantityRollUpUIDColumnIndex = (int)mColumnValueIndices["QuantityRollUpUID"];
            base.CacheColumnIndices();
        }
        #endregion

        public override Type GetRegisterDialogType()
        {
            return typeof(DataFoundationServices.GUI.WbsDetailRegisterDialog);
        }

        public override Type GetRegisterDialogTypeForEditing()
        {
            return typeof(DataFoundationServices.GUI.WbsRecordDialog);
        }
        protected override TalvoNix.JobServices.GUI.BusinessObjectFactoryActionConsumer CreateActionConsumer()
        {
            return new DataFoundationServices.GUI.WbsDetailFactoryActionConsumer(this);
        }
        public override bool HasDisplayLevels
        {
            get
            {
                return true;
            }
        }

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateWbsDetail(job);
        }

        #region Create Object
        protected class CreateCommand : CreateBusinessObjectCommand
        {
            private Job mJob;

            public CreateCommand(Job job)
            {
                mJob = job;
            }

            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new WbsDetail(mJob, (WbsDetailFactory)factory);
            }

            public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
            {
                return null;
            }
        }

        /// <summary>
        /// The get command carries no column values.
        /// </summary>
        public WbsDetail CreateWbsDetail(Job job)
        {
            return (WbsDetail)CreateBusinessObject(
                    job,
                    new CreateCommand(job),
                    new GetCommand());
        }
        /// <summary>
        /// Creates the detail through CreateDefaultBusinessObject and then sets its WBS and the
        /// root code.
        /// </summary>
        public WbsDetail CreateRootWbsDetail(Job job, Guid wbsUid)
        {
            WbsDetail wbsDetail = (WbsDetail)CreateDefaultBusinessObject(job);
            wbsDetail.WbsUID = wbsUid;
            wbsDetail.Code = RootCode;
            return wbsDetail;
        }

        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand()
            {
            }
        }
        #endregion

        #region Get Existing Object
        /// <summary>
        /// Codes can repeat across WBSs, so the matches on Code are narrowed by WbsUID; returns the
        /// first match or null.
        /// </summary>
        public WbsDetail GetWbsDetail(Job job, Guid wbsUID, string code)
        {
            return (from d in GetBusinessObjects(job, "Code", code).Cast<WbsDetail>()
                    where d.WbsUID == wbsUID
                    select d).FirstOrDefault();
        }

        public WbsDetail GetWbsDetail(Job job, Guid UID)
        {
            return (WbsDetail)GetBusinessObject(job, UID);
        }

        /// <summary>
        /// Returns every detail whose WbsUID matches, the root included.
        /// </summary>
        public WbsDetail[] GetWbsDetails(Job job, Guid wbsUID)
        {
            return (from wbs in GetBusinessObjects(job, "WbsUID", wbsUID).Cast<WbsDetail>()
                    select wbs).ToArray();
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new WbsDetail(job, columnValues, this);
        }
        #endregion

        #region Hierarchy Maintenance
        /// <summary>
        /// After a job loads, rebuilds the hierarchy of every WBS in the job inside one BatchHelper
        /// scope.
        /// </summary>
        public override void PostJobLoaded(Job job)
        {
            base.PostJobLoaded(job);

            using (new BatchHelper(job, this))
            {
                foreach (Wbs wbs in WbsFactory.GetFactory().GetBusinessObjects(job))
                {
                    UpdateHierarchyInternal(wbs);
                }
            }
        }

        /// <summary>
        /// When a new object is created from a Code value and a Wbs is among the default parents,
        /// OnIsMoveAllowed decides whether creation goes on; if it returns false, aborted is set
        /// and null is returned before the base method runs.
        /// </summary>
        protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents, string columnName, ref object proposedValue, out bool aborted)
        {
            if (columnName == "Code")
            {
                Wbs wbs = defaultParents.OfType<Wbs>().FirstOrDefault();
                if (wbs != null)
                {
                    if (!OnIsMoveAllowed(job, wbs, null,  proposedValue as string))
                    {
                        aborted = true;
                        return null;
                    }
                }
            }
            return base.PreCreateBusinessObjects(job, defaultParents, columnName, ref proposedValue, out aborted);
        }

        /// <summary>
        /// Refuses the whole insert if OnIsMoveAllowed returns false for any incoming detail's WBS
        /// and code.
        /// </summary>
        protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
        {
            if (objects != null)
            {
                if (objects.OfType<WbsDetail>().Any(x => !OnIsMoveAllowed(job, x.Wbs, null,  x.Code)))
                {
                    return false;
                }
            }
            return base.PreInsertBusinessObjects(job, parentObjects, objects, action, userResponses);
        }

        /// <summary>
        /// Limits the selection register to root details by adding an IsRoot condition to the given
        /// filter.
        /// </summary>
        public override Filter ModifySelectionRegisterFilter(Job job, Filter filter)
        {
            filter.AddCondition("IsRoot", Condition.OperatorType.EqualTo, true);
            return filter;
        }

        internal bool OnIsMoveAllowed(Job job, Wbs wbs, WbsDetail detail, string proposedCode)
        {
            return true;
        }

        /// <summary>
        /// For each job, the WBSs whose hierarchy must be rebuilt when that job's current batch
        /// ends; the HashSet keeps each WBS once however many times it is queued.
        /// </summary>
        private Dictionary<Job, HashSet<Wbs>> mPendingHierarchyUpdates = new Dictionary<Job, HashSet<Wbs>>();

        /// <summary>
        /// The job's entry is removed before the rebuild, so anything queued during the rebuild
        /// goes into a fresh set. WBSs no longer attached to this job are skipped, and the set is
        /// copied with ToList before the loop.
        /// </summary>
        protected override void EndBatchOperationEx(Job job)
        {
            HashSet<Wbs> pendingUpdates;
            if (mPendingHierarchyUpdates.TryGetValue(job, out pendingUpdates))
            {
                mPendingHierarchyUpdates.Remove(job);

                using (new BatchHelper(job, this))
                {
                    foreach (Wbs wbs in pendingUpdates.Where(wbs => wbs.JobAttachedTo == job).ToList())
                    {
                        UpdateHierarchyInternal(wbs);
                    }
                }
            }
        }

        /// <summary>
        /// ParentUID is never cloned; the parent is worked out again from the code by the hierarchy
        /// rebuild.
        /// </summary>
        public override bool IsAllowedToCloneRelation(Job job, BusinessObject bo, BusinessObject existingParent, string columnName)
        {
            if (columnName == "ParentUID")
            {
                return false;
            }
            return base.IsAllowedToCloneRelation(job, bo, existingParent, columnName);
        }

        /// <summary>
        /// Checks only whether the job has a pending entry, so it returns true when any WBS of the
        /// same job is queued, not just this one.
        /// </summary>
        internal bool IsUpdateHierarchyPending(Wbs wbs)
        {
            HashSet<Wbs> pendingUpdates;
            return mPendingHierarchyUpdates.TryGetValue(wbs.JobAttachedTo, out pendingUpdates);
        }

        /// <summary>
        /// During a batch on the WBS's job the WBS is only queued, to be rebuilt in
        /// EndBatchOperationEx; otherwise it is rebuilt now.
        /// </summary>
        internal void UpdateHierarchy(Wbs wbs)
        {
            if (IsBatchOperationInProgress(wbs.JobAttachedTo))
            {
                HashSet<Wbs> pendingUpdates;
                if (!mPendingHierarchyUpdates.TryGetValue(wbs.JobAttachedTo, out pendingUpdates))
                {
                    pendingUpdates = new HashSet<Wbs>();
                    mPendingHierarchyUpdates.Add(wbs.JobAttachedTo, pendingUpdates);
                }
                pendingUpdates.Add(wbs);
            }
            else
            {
                UpdateHierarchyInternal(wbs);
            }
        }

        /// <summary>
        /// Sets the parent and HiddenSort of every detail of the WBS, then MaxLevel. With separator
        /// "." and code "1.2.3", LastIndexOf returns 3, so the parent is detail "1.2" of the same
        /// WBS, or the root if there is none. Code "1" gives -1 and ".5" gives 0; both are below 1,
        /// so both go under the root. An empty or null separator sends every non-root detail to the
        /// root.
        /// </summary>
        private void UpdateHierarchyInternal(Wbs wbs)
        {
            string hierarchySeparator = wbs.HierarchySeparator;
            Job job = wbs.JobAttachedTo;

            // The root is looked up once and shared by every detail that gets no parent from its
            // code.
            WbsDetail rootWbsDetail = GetRootWbsDetail(job, wbs.UID);

            using (new BatchHelper(job, this))
            {
                WbsDetail[] details = wbs.GetDetails();

                foreach (WbsDetail detail in details)
                {
                    string code = detail.Code;
                    int index = string.IsNullOrEmpty(hierarchySeparator) ? -1 : code.LastIndexOf(hierarchySeparator);
                    if (detail.IsRoot)
                    {
                        detail.SetParent(null);
                    }
                    else if (index < 1)
                    {
                        // details that are just a separator is not possible.
                        detail.SetParent(rootWbsDetail);
                    }
                    else
                    {
                        string preceding = code.Substring(0, index);
                        WbsDetail parent = GetWbsDetail(job, detail.Wbs.UID, preceding);
                        if (parent == null)
                        {
                            detail.SetParent(rootWbsDetail);
                        }
                        else
                        {
                            detail.SetParent(parent);
                        }
                    }
                    // The root sorts by RootCode; every other detail sorts by a key built from its
                    // code and separator.
                    detail.HiddenSort = detail.IsRoot 
                        ? RootCode
                        : HiddenSortHelper.GetNonNumericSortableCode(code, detail.Wbs.HierarchySeparator);
                }
                // MaxLevel is the deepest HierarchyLevel among the details, or 0 when the WBS has
                // no details.
                wbs.MaxLevel = details.Length == 0 ? 0 : details.Max(d => d.HierarchyLevel);
            }
        }

        /// <summary>
        /// Finds details with the root code, then picks the one belonging to the given WBS; null
        /// when the WBS has no root.
        /// </summary>
        internal WbsDetail GetRootWbsDetail(Job job, Guid wbsUid)
        {
            return GetBusinessObjects(job, "Code", RootCode).OfType<WbsDetail>().FirstOrDefault(d => d.WbsUID == wbsUid);
        }
        #endregion

        #region Drag and Drop
        /// <summary>
        /// Only WbsDetail sources may be dropped, and only as a move; any other source gives None.
        /// </summary>
        public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
        {
            var actions = InsertActionFlags.None;
            if (source is WbsDetail)
            {
                actions = InsertActionFlags.Move;
            }
            return actions;
        }

        public override bool AllowSelectionRegisterMultiSelect(ArrayList parentObjects, BusinessObjectFactory selectionRegisterFactory)
        {
            return false;
        }

        /// <summary>
        /// The target WBS is the first Wbs among the parents, or else the WBS of the first parent
        /// detail. Each dropped detail is cloned with WbsUID set to that WBS, replacing an existing
        /// object when ReplaceIfExists is set, and each non-null clone is returned.
        /// </summary>
        protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
        {
            object clone = null;
            ArrayList insertedObjects = new ArrayList();
            if (objects != null && parentObjects != null)
            {
                BeginBatchOperation(job);

                foreach (object source in objects)
                {
                    WbsDetail wbsDetail = source as WbsDetail;
                    if (wbsDetail != null)
                    {
                        Wbs wbs = parentObjects.OfType<Wbs>().FirstOrDefault();
                        if (wbs == null)
                        {
                            wbs = parentObjects.OfType<WbsDetail>().FirstOrDefault()?.Wbs;
                        }
                        if (wbs != null)
                        {
                            clone = wbsDetail.CloneTo(job,
                                                      (action & InsertActionFlags.ReplaceIfExists) > 0,
                                                      out _,
                                                      "WbsUID", wbs);
                            if (clone != null)
                            {
                                insertedObjects.Add(clone);
                            }
                        }
                    }
                }
            }

            EndBatchOperation(job);

            return insertedObjects;
        }
        #endregion

        #region Security
        public override bool HasSecurityFields
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Upgrade
        /// <summary>
        /// Runs the steps for every version threshold the file's version is older than. The first
        /// fills currency and units of measure, the second adds missing root rows, and the third
        /// derives IsQuantityRolledUp.
        /// </summary>
        protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
        {
            // The job's default currency is the first currency row with IsJobDefault=1, or
            // Guid.Empty if there is none.
            System.Data.DataRow[] currencyRows = table.DataSet.Tables[CurrencyFactory.GetFactory().TableName].Select("IsJobDefault=1");
            Guid defaultCurrUid = (currencyRows.Length == 0 ? Guid.Empty : DataAccessManager.GetSafeDbGuid(currencyRows[0]["UID"]));
            Guid defaultEach = Guid.Empty;
            DataTable uomTable = table.DataSet.Tables["UnitsOfMeasure"];
            string uomColumn = this.UnitOfMeasureColumnName;
            string altUomColumn = this.AlternateUnitOfMeasureColumnName;
            // The stored unit-of-measure column depends on the file version; when the table lacks
            // it, null makes the first step skip it.
            string storedUomColumn = this.GetStoredUnitOfMeasureColumnName(originalVersionNumber);
            if (!table.Columns.Contains(storedUomColumn))
            {
                storedUomColumn = null;
            }

            // Upgrade steps run in order, so a file gets every step for each range it falls in.
            if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "17.0.0.31"))
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Detached && row.RowState != DataRowState.Deleted)
                    {
                        // Every live row gets the job's default currency, whatever it held before.
                        row[this.CurrencyColumnInfo.mColumnName] = defaultCurrUid;

                        Guid uomUid = DataAccessManager.GetSafeDbGuid(row[uomColumn]);
                        if (uomUid == Guid.Empty)
                        {
                            // The UID of the unit named Each is read only once, the first time a
                            // row needs it.
                            if (defaultEach == Guid.Empty)
                            {
                                defaultEach = (Guid)uomTable.Select("Name='Each'")[0]["UID"];
                            }
                            uomUid = defaultEach;
                            row[uomColumn] = uomUid;
                            row[altUomColumn] = uomUid;
                        }
                        if (DataAccessManager.GetSafeDbGuid(row[altUomColumn]) == Guid.Empty)
                        {
                            // An empty alternate unit is set to the DefaultAlternateUID of the
                            // row's unit.
                            row[altUomColumn] = (Guid)uomTable.Select("UID='" + uomUid + "'")[0]["DefaultAlternateUID"];
                        }
                        if (storedUomColumn != null && DataAccessManager.GetSafeDbGuid(row[storedUomColumn]) == Guid.Empty)
                        {
                            row[storedUomColumn] = uomUid;
                        }
                    }
                }
            }
            // Adds a root row, with quantity 1, the Each unit and the default currency, for each
            // WBS row that has a UID and no detail row with the root code.
            if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "20.1.0.7"))
            {
                defaultEach = DataAccessManager.GetSafeDbGuid(uomTable.Select("Name='Each'")[0]["UID"]);
                foreach (DataRow row in table.DataSet.Tables[WbsFactory.GetFactory().TableName].Rows)
                {
                    Guid wbsUid = DataAccessManager.GetSafeDbGuid(row["UID"]);
                    if (wbsUid != Guid.Empty &&
                        table.Select(String.Format("{0} = '{1}' AND {2} = '{3}'",
                                                    "WbsUID",
                                                    wbsUid,
                                                    "Code",
                                                    RootCode)).Length < 1)
                    {
                        Guid uid = Guid.NewGuid();
                        DataRow newRootRow = table.NewRow();
                        newRootRow["UID"] = uid;
                        newRootRow["Code"] = RootCode;
                        newRootRow["Quantity"] = 1;
                        newRootRow["UnitOfMeasureUID"] = defaultEach;
                        newRootRow["AlternateUnitOfMeasureUID"] = defaultEach;
                        newRootRow["CurrencyUID"] = defaultCurrUid;
                        newRootRow["WbsUID"] = wbsUid;
                        table.Rows.Add(newRootRow);
                    }
                }
            }
            if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "21.1.0.1"))
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        // IsQuantityRolledUp becomes true exactly when QuantityRollUpUID holds a
                        // non-empty GUID.
                        row["IsQuantityRolledUp"] = DataAccessManager.GetSafeDbGuid(row["QuantityRollUpUID"]) != Guid.Empty;
                    }
                }
            }
        }
        #endregion

        #region Summary Properties
        private void HandleBusinessObjectManagerInitialized(object sender, EventArgs e)
        {
            AddSummaryFields(WbsDetailAssignment.CostItemFactory);
        }

        /// <summary>
        /// After UnitCost, adds a property for each cost item column of type double that has a
        /// non-negative HumanReadableIndex, does not depend on a unit of measure and has a
        /// SummaryFormat, in HumanReadableIndex order. Each property has the same name and caption
        /// as its cost item column.
        /// </summary>
        public static void AddSummaryFields(BusinessObjectFactory costItemFactory)
        {
            ColumnInfo unitCostColumnInfo = costItemFactory.GetColumnInfo("UnitCost");
            // this need to be first entry
            AddCustomPropertyDesriptor(unitCostColumnInfo.mColumnName, unitCostColumnInfo.mCaption, HandleGetCustomUnitValue);

            foreach (ColumnInfo ci in costItemFactory.ColumnInfos.Where(i => i.HumanReadableIndex >= 0).OrderBy(i => i.HumanReadableIndex))
            {
                if (ci.mDotNetType == typeof(double)
                    && !ci.mIsUnitOfMeasureDependentColumn
                    && !string.IsNullOrEmpty(ci.SummaryFormat))
                {
                    AddCustomPropertyDesriptor(ci.mColumnName, ci.mCaption, HandleGetCustomValue);
                }
            }
        }

        /// <summary>
        /// Each descriptor is a double property on WbsDetail whose value comes from the given
        /// handler, and it is added to the shared instance's PropertyDescriptors.
        /// </summary>
        private static void AddCustomPropertyDesriptor(string newPropertyName, string caption,
            CustomPropertyDescriptor.GetCustomValueEventHandler getValueHandler)
        {
            CustomPropertyDescriptor pd = new CustomPropertyDescriptor(
                            newPropertyName,
                            caption,
                            typeof(double),
                            typeof(WbsDetail),
                            getValueHandler,
                            null);

            mInstance.PropertyDescriptors.Add(pd);
        }

        /// <summary>
        /// Finds the cost item column named like the property, totals it for the detail, and for a
        /// currency-dependent column converts the total for display.
        /// </summary>
        private static object HandleGetCustomValue(CustomPropertyDescriptor sender, object component)
        {
            WbsDetail wd = (WbsDetail)component;
            ColumnInfo ci = WbsDetailAssignment.CostItemFactory.GetColumnInfo(sender.SourcePropertyName);
            double totalCost = wd.GetCostItemTotalValue(ci);

            if (ci.mIsCurrencyDependentColumn)
            {
                totalCost = wd.GetDisplayedTotalCostValue(totalCost);
            }

            return totalCost;
        }

        /// <summary>
        /// Unit cost is the detail's TotalCost total divided by its stored quantity, then converted
        /// for display: a total of 500 and a quantity of 4 give 125. A quantity of 0 returns 0
        /// before any division.
        /// </summary>
        private static object HandleGetCustomUnitValue(CustomPropertyDescriptor sender, object component)
        {
            WbsDetail wd = (WbsDetail)component;
            ColumnInfo ci = WbsDetailAssignment.CostItemFactory.GetColumnInfo("TotalCost");

            if (wd.Quantity.StoredValue == 0)
            {
                return 0d;
            }

            return wd.GetDisplayedUnitCostValue(wd.GetCostItemTotalValue(ci) / wd.Quantity.StoredValue);
        }

        /// <summary>
        /// For a summary property, the currency flag comes from the cost item column of the same
        /// name; other columns go to the base class.
        /// </summary>
        public override bool IsCurrencyDependentColumn(string columnName)
        {
            if (PropertyDescriptors.OfType<CustomPropertyDescriptor>().FirstOrDefault(x => x.Name == columnName) != null)
            {
                return WbsDetailAssignment.CostItemFactory.GetColumnInfo(columnName).mIsCurrencyDependentColumn;
            }
            return base.IsCurrencyDependentColumn(columnName);
        }

        #endregion
    }
}
