/*
 * Defines a fuel cost record and a singleton factory that creates, finds, copies, merges, upgrades
 * and restores these records. Each record has a unique type name, a rate-valued cost, a unit of
 * measure, a currency and an optional account. New records get a liquid-volume unit and the job's
 * default currency; loaded records get the same defaults only where the stored UIDs are null or
 * empty. Changing the unit notifies resources that point at this record, and changing the account
 * notifies the old and the new account of a utilization update. From job load until job closing,
 * the factory listens for account updates and refreshes the in-memory account description.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using System.Linq;

using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.CommonStrings;
using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.ResourceServices.GUI;


namespace TalvoNix.ResourceServices
{
    [Serializable]
    public class FuelCost : BusinessObject
    {
        public const string kType = "Type";
        public const string kCost = "Cost";
        public const string kCostText = "CostText";
        /// <summary>
        /// The unit column names reuse the UnitOfMeasure constants, so this class and the
        /// unit-of-measure code refer to identical column keys.
        /// </summary>
        public const string kUnitOfMeasureUID = UnitOfMeasure.kUnitOfMeasureUID;
        public const string kAlternateUnitOfMeasureUID = UnitOfMeasure.kAlternateUnitOfMeasureUID;
        public const string kCurrencyUID = "CurrencyUID";
        /// <summary>
        /// Referenced as the EnablingProperty in the CurrencyUID column attribute.
        /// </summary>
        public const string kIsCurrencyUIDEnabled = "IsCurrencyUIDEnabled";
        public const string kAccountUID = "AccountUID";
        public const string kAccountDescription = "AccountDescription";

        #region Constructors

        /// <summary>
        /// Bare instance passed to Init by FuelCostFactory.Initialize.
        /// </summary>
        protected internal FuelCost()
        {
        }

        /// <summary>
        /// Builds a new record in a fixed order: the type, then the default unit, then the job's
        /// default currency. The cost is wrapped last as a view-dependent rate value, after the
        /// unit and currency are already assigned.
        /// </summary>
        protected internal FuelCost(Job job, string type, double cost, FuelCostFactory factory)
            : base(job, factory)
        {
            Type = type;
            SetDefaultUnitOfMeasure();
            Currency = CurrencyFactory.GetFactory().GetDefaultCurrency(job);
            Cost = (UnitQuantity)CreateViewDependentValue(kCost, cost, ViewDependentValueType.Rate);
        }

        /// <summary>
        /// Rebuilds a record from stored column values, each found through the factory's
        /// name-to-index table. A missing or empty unit or currency UID is replaced by the same
        /// default a new record gets; for example, a row whose CurrencyUID is Guid.Empty takes the
        /// job's default currency. The account description is not stored, so it is recomputed at
        /// the end.
        /// </summary>
        protected internal FuelCost(Job job, object[] columnValues, FuelCostFactory factory)
            : base(job, columnValues, factory)
        {
            if (columnValues[(int)mFactory.mColumnValueIndices[kUnitOfMeasureUID]] == null ||
                (Guid)columnValues[(int)mFactory.mColumnValueIndices[kUnitOfMeasureUID]] == Guid.Empty)
            {
                SetDefaultUnitOfMeasure();
            }
            if (columnValues[(int)mFactory.mColumnValueIndices[kCurrencyUID]] == null ||
                (Guid)columnValues[(int)mFactory.mColumnValueIndices[kCurrencyUID]] == Guid.Empty)
            {
                Currency = CurrencyFactory.GetFactory().GetDefaultCurrency(job);
            }
            UpdateFuelAccountFields();
        }

        #endregion //Constructors

        #region Methods
        /// <summary>
        /// Prefers the unit named Gallon, but only if its measurement type is named Liquid Volume.
        /// Otherwise it falls back to the base unit of Liquid Volume. The alternate unit is set to
        /// the chosen unit's default alternate. Both assignments run inside one batch operation on
        /// the factory.
        /// </summary>
        private void SetDefaultUnitOfMeasure()
        {
            mFactory.BeginBatchOperation(mJob);

            UnitOfMeasure unitOfMeasure = UnitOfMeasureFactory.GetFactory().GetUnitOfMeasure(mJob, "Gallon");
            if (unitOfMeasure == null ||
                !unitOfMeasure.MeasurementType.Name.Equals("Liquid Volume"))
            {
                unitOfMeasure = UnitOfMeasureFactory.GetFactory().GetBaseUnitOfMeasure(mJob, "Liquid Volume");
            }
            UnitOfMeasure = unitOfMeasure;
            AlternateUnitOfMeasure = unitOfMeasure.DefaultAlternate;

            mFactory.EndBatchOperation(mJob);
        }

        public override Type GetRecordDialogType()
        {
            return typeof(FuelCostRecordDialog);
        }

        /// <summary>
        /// Matches by Type alone, since Type is the unique descriptor column.
        /// </summary>
        public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
        {
            return ((FuelCostFactory)mFactory).GetFuelCost(job, Type);
        }

        /// <summary>
        /// Returns the resources whose fuel cost column holds this record's UID. It returns null
        /// when the job is not ready or nothing matches, and that null tells the UnitOfMeasureUID
        /// setter to skip notification.
        /// </summary>
        protected override ArrayList GetUnitOfMeasureLinkedObjects()
        {
            ArrayList linkedObjects = null;
            if (mJob.IsJobReady)
            {
                linkedObjects = ResourceFactory.GetFactory().GetBusinessObjects(mJob, Resource.kFuelCostUID, UID);
                if (linkedObjects.Count == 0)
                {
                    linkedObjects = null;
                }
            }
            return linkedObjects;
        }

        /// <summary>
        /// After a successful clone, the new copy's account, if it has one, is told its utilization
        /// changed. When cloning did not happen, nothing is notified.
        /// </summary>
        public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName, BusinessObject newParent)
        {
            var cloneObj = (FuelCost)base.CloneTo(job, isMove, out cloned, parentColumnName, newParent);
            if (cloned)
            {
                cloneObj.Account?.OnUtilizationUpdated(false,true); 
            }

            return cloneObj;
        }

        /// <summary>
        /// After deletion, the account still referenced by AccountUID, if non-empty, receives a
        /// utilization update.
        /// </summary>
        protected override void PostDelete(object caller, object[] args)
        {
            var originalAccountUID = AccountUID;
            if (originalAccountUID != Guid.Empty)
            {
                AccountFactory.GetFactory().GetAccount(mJob, originalAccountUID).OnUtilizationUpdated(false, true);
            }
        }

        #endregion //Methods

        #region Properties

        /// <summary>
        /// Prompts before a unit change only when the cost is non-zero, so a zero cost changes
        /// units without asking.
        /// </summary>
        public override bool IsOkToAskWhenChangingUnitOfMeasure
        {
            get { return !IsZero(Cost); }
        }

        /// <summary>
        /// Same zero-cost rule as the unit prompt, applied to currency changes.
        /// </summary>
        public override bool IsOkToAskWhenChangingCurrency
        {
            get { return !IsZero(Cost); }
        }

        /// <summary>
        /// Type is required, unique and the display and descriptor field. GetCommand and
        /// GetLikeInstance both find records by it.
        /// </summary>
        [DatabaseColumn(kType, SqlDbType.NVarChar, 50, HumanReadableIndex = 0, IsDisplayField = true, IsUnique = true, IsNullAllowed = false, IsUniqueDescriptor = true)]
        public string Type
        {
            get { return GetColumnString(kType); }
            set { SetColumnValueDirect(kType, value); }
        }

        /// <summary>
        /// Stored as a float and shown at currency-cost precision. As a unit value, it depends on
        /// the view's time span. Look-up edits display it through CostText.
        /// </summary>
        [
         DatabaseColumn(kCost, SqlDbType.Float, 8, HumanReadableIndex = 1, DecimalPrecision = DecimalPrecision.CurrencyCost,
         FieldFormat = FieldFormat.Cost, LookUpEditDisplayColumnName = kCostText),
         ViewDependentColumn(kCost, ViewDependency.ViewTimeSpan, IsUnitValue = true)
        ]
        public UnitQuantity Cost
        {
            get { return GetColumnUnitQuantity(kCost); }
            set { SetColumnValueDirect(kCost, value); }
        }

        /// <summary>
        /// Computed, not stored: the displayed unit cost formatted with the displayed currency at
        /// currency-cost precision.
        /// </summary>
        [DatabaseColumn(kCostText, SqlDbType.NVarChar, 50, IsDatabaseColumn = false)]
        public string CostText
        {
            get { return DecimalPrecisionController.FormatValue(DecimalPrecision.CurrencyCost, FieldFormat.Cost,
                                                     DisplayedCurrency, GetDisplayedUnitCostValue(Cost)); }
        }

        /// <summary>
        /// When a write changes the unit, every resource returned by GetUnitOfMeasureLinkedObjects
        /// gets OnFuelConsumptionUpdated. All of these calls run inside one resource-factory batch.
        /// </summary>
        [DatabaseColumn(UnitOfMeasure.kUnitOfMeasureUID, SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 2, FactoryName = UnitOfMeasureFactory.kFactoryName, IsUnitOfMeasureColumn = true)]
        public override Guid UnitOfMeasureUID
        {
            get { return GetColumnGuid(kUnitOfMeasureUID); }
            set
            {
                // The notifications run only when this set call returns true.
                if (SetColumnValueDirect(kUnitOfMeasureUID, ConvertGuid(value)))
                {
                    ArrayList linkedObjects = GetUnitOfMeasureLinkedObjects();
                    if (linkedObjects != null)
                    {
                        ResourceFactory.GetFactory().BeginBatchOperation(mJob);
                        foreach (object o in linkedObjects)
                        {
                            ((Resource)o).OnFuelConsumptionUpdated();
                        }
                        ResourceFactory.GetFactory().EndBatchOperation(mJob);
                    }
                }
            }
        }

        [DatabaseColumn(UnitOfMeasure.kAlternateUnitOfMeasureUID, SqlDbType.UniqueIdentifier, 16, FactoryName = UnitOfMeasureFactory.kFactoryName)]
        public override Guid AlternateUnitOfMeasureUID
        {
            get { return GetColumnGuid(kAlternateUnitOfMeasureUID); }
            set { SetColumnValueDirect(kAlternateUnitOfMeasureUID, ConvertGuid(value)); }
        }

        /// <summary>
        /// Required, and enabled per record through the property named by kIsCurrencyUIDEnabled.
        /// </summary>
        [DatabaseColumn(kCurrencyUID, SqlDbType.UniqueIdentifier, 16, FactoryName = CurrencyFactory.kFactoryName, HumanReadableIndex = 3, IsNullAllowed = false, EnablingProperty = kIsCurrencyUIDEnabled, IsCurrencyColumn = true)]
        public override Guid CurrencyUID
        {
            get { return GetColumnGuid(kCurrencyUID); }
            set { SetColumnValueDirect(kCurrencyUID, value); }
        }

        /// <summary>
        /// Reads the old UID before the write and the stored UID after it, rather than trusting
        /// value. It then refreshes the account description. Finally it notifies the old account
        /// and the new account, each only when its UID is non-empty; clearing the account therefore
        /// notifies only the old one.
        /// </summary>
        [DatabaseColumn(kAccountUID, SqlDbType.UniqueIdentifier, 16, FactoryName = AccountFactory.kFactoryName, HumanReadableIndex = 4, PickRegisterImageName = "FoundationSetupData.svg", IsPickSettingColumnValue = true)]
        public Guid AccountUID
        {
            get { return GetColumnGuid(kAccountUID); }
            set
            {
                var oldAccountUID = AccountUID;
                SetColumnValueDirect(kAccountUID, ConvertGuid(value));
                var newAccountUID = AccountUID;
                UpdateFuelAccountFields();

                if (oldAccountUID != Guid.Empty)
                {
                    AccountFactory.GetFactory().GetAccount(mJob, oldAccountUID).OnUtilizationUpdated(false, true);
                }
                if (newAccountUID != Guid.Empty)
                {
                    AccountFactory.GetFactory().GetAccount(mJob, newAccountUID).OnUtilizationUpdated(false, true);
                }
            }
        }

        /// <summary>
        /// Looked up through the factory on every read; nothing is cached here.
        /// </summary>
        public Account Account
        {
            get { return AccountFactory.GetFactory().GetAccount(mJob, AccountUID); }
        }

        /// <summary>
        /// Copies the account's description into AccountDescription, or null when no account is
        /// found. It is called from the loading constructor, from the AccountUID setter and from
        /// the factory's account-update handler.
        /// </summary>
        public void UpdateFuelAccountFields()
        {
            AccountDescription = Account?.Description;
        }

        /// <summary>
        /// Kept in memory only, read-only, and hidden from look-up edits. Its value comes solely
        /// from UpdateFuelAccountFields.
        /// </summary>
        [DatabaseColumn(kAccountDescription, SqlDbType.NVarChar, 300, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
        public string AccountDescription
        {
            get { return GetColumnString(kAccountDescription); }
            set { SetColumnValueDirect(kAccountDescription, value); }
        }
        #endregion //Properties

        #region Overrides

        /// <summary>
        /// Produces text such as Fuel Cost 'Diesel', using the factory's ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} '{1}'", Factory, Type);
        }
        #endregion // Overrides
    }

    public class FuelCostFactory : BusinessObjectFactory
    {
        #region Constructors and Initialization

        /// <summary>
        /// Registers a bare FuelCost as the prototype under the name Fuels.
        /// </summary>
        public static void Initialize()
        {
            mInstance.Init(new FuelCost(), "Fuels");
        }

        private FuelCostFactory()
        {
        }

        /// <summary>
        /// Created once when the type loads. Because the constructor is private, GetFactory is the
        /// only way to reach the factory.
        /// </summary>
        private static readonly FuelCostFactory mInstance = new FuelCostFactory();

        public static FuelCostFactory GetFactory()
        {
            return mInstance;
        }

        /// <summary>
        /// Fuel cost records are copied when a new job is created.
        /// </summary>
        public override bool IsDataCopiedToNewJobs
        {
            get { return true; }
        }

        /// <summary>
        /// Mergeable exactly when the caller includes fuel costs; the published-jobs flag plays no
        /// part.
        /// </summary>
        public override bool IsMergeableFactory(bool includePublishedJobs, bool includeFuelCosts)
        {
            return includeFuelCosts;
        }
        #endregion // Constructors and Initialization


        #region CreateObject methods

        /// <summary>
        /// A default record has an empty type and a zero cost.
        /// </summary>
        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateFuelCost(job, "", 0.0);
        }

        /// <summary>
        /// Holds the job, type and cost until the base create path calls NewBusinessObject.
        /// </summary>
        protected class CreateCommand : CreateBusinessObjectCommand
        {
            private Job mJob;
            private string mType;
            private double mCost;

            public CreateCommand(Job job, string type, double cost)
            {
                mJob = job;
                mType = type;
                mCost = cost;
            }
            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new FuelCost(mJob, mType, mCost, (FuelCostFactory)factory);
            }
        }

        /// <summary>
        /// Identifies a record by its Type value alone.
        /// </summary>
        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand(string type)
            {
                mColumnValues[FuelCost.kType] = type;
            }
        }

        /// <summary>
        /// The type serves both to build the new record and, through GetCommand, to identify it.
        /// </summary>
        public FuelCost CreateFuelCost(Job job, string type, double cost)
        {
            return (FuelCost)CreateBusinessObject(job, new CreateCommand(job, type, cost), new GetCommand(type));
        }

        #endregion // CreateObject methods

        #region GetObject methods

        public FuelCost GetFuelCost(Job job, string type)
        {
            return (FuelCost)GetBusinessObject(job, new GetCommand(type));
        }

        public FuelCost GetFuelCost(Job job, Guid UID)
        {
            return (FuelCost)GetBusinessObject(job, UID);
        }

        /// <summary>
        /// Rows read from storage go through the loading constructor, which fills in a default unit
        /// and currency where those are missing.
        /// </summary>
        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new FuelCost(job, columnValues, this);
        }

        #endregion //GetObject methods

        #region OnInsert()

        /// <summary>
        /// A fuel cost from the same job is copied, and one from another job is merged. Any other
        /// source gets no action (0).
        /// </summary>
        public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
        {
            InsertActionFlags action = 0;
            if (source is FuelCost)
            {
                if (((FuelCost)source).JobAttachedTo == job)
                {
                    action = InsertActionFlags.Copy;
                }
                else
                {
                    action = InsertActionFlags.Merge;
                }
            }
            return action;
        }

        /// <summary>
        /// Clones each FuelCost in the list into the target job, passing true when the action
        /// includes Merge. Objects that are not fuel costs, and clones that come back null, are
        /// left out of the result. The whole loop runs in one batch.
        /// </summary>
        protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
        {
            object newObject = null;
            ArrayList createdObjects = new ArrayList();

            BeginBatchOperation(job);

            foreach (object obj in objects)
            {
                if (obj is FuelCost)
                {
                    newObject = ((FuelCost)obj).CloneTo(job, ((action & InsertActionFlags.Merge) > 0));
                    if (newObject != null)
                    {
                        createdObjects.Add(newObject);
                    }
                }
            }

            EndBatchOperation(job);

            return createdObjects;
        }

        #endregion // OnInsert()

        #region JobLoaded/Closed() Event Handlers

        /// <summary>
        /// Subscribes to account updates once the job is loaded; HandleJobClosing removes the
        /// subscription.
        /// </summary>
        protected override void HandleJobLoadedEx(Job job, CompleteJobState state)
        {
            AccountFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, HandleAccountsUpdated);
        }

        /// <summary>
        /// Ignores updates raised while currency conversion factors are being handled. Otherwise,
        /// for each updated account whose Description changed, it refreshes the account description
        /// on every fuel cost that points at that account. All of this runs in one batch.
        /// </summary>
        void HandleAccountsUpdated(BusinessObjectsUpdatedEventArgs e)
        {
            if (IsHandlingCurrencyConversionFactor(e.Job)) return;

            using (new BatchHelper(e.Job, this))
            {
                foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList)
                {
                    if (args.Contains(BusinessObject.kDescription))
                    {
                        //Find all fuel cost objects that use this account
                        var fuelCostObjects = GetBusinessObjects(e.Job, FuelCost.kAccountUID, args.UpdatedObject.UID).OfType<FuelCost>();

                        //Update each fuel cost object individually
                        foreach(var fuelCostObject in fuelCostObjects)
                        {
                            fuelCostObject.UpdateFuelAccountFields();
                        }

                    }
                }
            }        
        }


        public override void HandleJobClosing(Job job)
        {
            //no longer need to know about the event while the job is closing
            AccountFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, HandleAccountsUpdated);
            
            base.HandleJobClosing(job);
        }

        #endregion //JobLoaded/Closed() Event Handlers

        #region UpgradeData() / DataUpgraded()

        /// <summary>
        /// For data saved before the threshold version in BidBuildVersion, fills the unit columns
        /// directly in the raw table. A row with no unit gets the unit named Each as both its unit
        /// and its alternate. A row that has a unit gets that unit's DefaultAlternateUID as its
        /// alternate. The stored-unit column, when present, receives the same unit UID. Nothing
        /// changes without a UnitsOfMeasure table, or unless both the unit and the alternate
        /// columns exist.
        /// </summary>
        protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
        {
            if (BidBuildVersion.IsVersionOlder(originalVersionNumber, BidBuildVersion.kVersion2003_2_1))
            {
                DataTable uomTable = table.DataSet.Tables["UnitsOfMeasure"];
                if (uomTable != null)
                {
                    string uomColumnName = UnitOfMeasureColumnName;
                    if (!table.Columns.Contains(uomColumnName))
                    {
                        uomColumnName = null;
                    }
                    string alternateUOMColumnName = AlternateUnitOfMeasureColumnName;
                    if (!table.Columns.Contains(alternateUOMColumnName))
                    {
                        alternateUOMColumnName = null;
                    }
                    string storedUOMColumnName = GetStoredUnitOfMeasureColumnName(originalVersionNumber);
                    if (!table.Columns.Contains(storedUOMColumnName))
                    {
                        storedUOMColumnName = null;
                    }

                    if (uomColumnName != null && alternateUOMColumnName != null)
                    {
                        // Cached after the first successful lookup. If no Each row exists, it
                        // stays empty and the lookup is repeated for later rows.
                        Guid eachUID = Guid.Empty;

                        for (int i = 0; i < table.Rows.Count; ++i)
                        {
                            DataRow row = table.Rows[i];
                            // Deleted and detached rows are left untouched.
                            if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                            {
                                Guid uomUID = DataAccessManager.GetSafeDbGuid(row[uomColumnName]);
                                Guid alternateUID = Guid.Empty;

                                if (uomUID == Guid.Empty)
                                {
                                    if (eachUID == Guid.Empty)
                                    {
                                        // Find the Each UID
                                        DataRow[] rows = uomTable.Select("Name='Each'");
                                        if (rows.Length > 0) eachUID = DataAccessManager.GetSafeDbGuid(rows[0][UnitOfMeasure.kUID]);
                                    }

                                    uomUID = eachUID;
                                    alternateUID = eachUID;
                                }
                                else
                                {
                                    // Find the default alternate UID
                                    DataRow[] rows = uomTable.Select("UID='" + uomUID.ToString() + "'");
                                    // If the unit's row is not found, the alternate stays empty,
                                    // but the unit is still written back below.
                                    if (rows.Length > 0) alternateUID = DataAccessManager.GetSafeDbGuid(rows[0]["DefaultAlternateUID"]);
                                }

                                // A row whose unit is still empty, because no Each row was found,
                                // is not changed.
                                if (uomUID != Guid.Empty)
                                {
                                    row[uomColumnName] = uomUID;
                                    row[alternateUOMColumnName] = alternateUID;
                                    if (storedUOMColumnName != null)
                                    {
                                        row[storedUOMColumnName] = uomUID;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recreates deleted fuel costs from their saved column values. Each one is created fresh
        /// with its saved type and a zero cost, then given the saved unit and the saved cost's
        /// stored value as a rate. The job is taken from the first entry, so every entry is
        /// restored into that job. The batch is ended in finally even if a restore throws.
        /// </summary>
        protected override void RestoreDeletedObjects(ArrayList undeleteInfos)
        {
            Job job = ((UndeleteInfo)undeleteInfos[0]).Job;

            try
            {
                BeginBatchOperation(job);

                foreach (UndeleteInfo undeleteInfo in undeleteInfos)
                {
                    object[] columnValues = undeleteInfo.ColumnValues;

                    FuelCost newFuelCost = CreateFuelCost(job, (string)columnValues[(int)mColumnValueIndices[FuelCost.kType]], 0.0);

                    // Setting the unit runs the setter's resource notifications, and it happens
                    // before the cost is reapplied.
                    newFuelCost.UnitOfMeasureUID = (Guid)columnValues[(int)mColumnValueIndices[FuelCost.kUnitOfMeasureUID]];

                    UnitQuantity unitQuantity = (UnitQuantity)(columnValues[(int)mColumnValueIndices[FuelCost.kCost]]);
                    // The stored value is reapplied as a rate, matching how Cost is first created.
                    newFuelCost.Cost = (UnitQuantity)newFuelCost.CreateViewDependentValue(FuelCost.kCost, unitQuantity.StoredValue, ViewDependentValueType.Rate);

                    // Rebuilds the input controls, keeping the saved protected columns.
                    newFuelCost.CreateInputControls(undeleteInfo.ProtectedColumnNames);
                    // Reports the change from the saved key value to the new record's UID.
                    OnBusinessObjectUidChanged(job, this, (Guid)columnValues[mKeyColumnIndex], newFuelCost.UID);
                }
            }
            finally
            {
                EndBatchOperation(job);
            }
        }

        #endregion //UpgradeData()

        /// <summary>
        /// Also used by FuelCost.ToString, through string formatting.
        /// </summary>
        public override string ToString()
        {
            return "Fuel Cost";
        }
    }
}
