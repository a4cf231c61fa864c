/*
 * Models one progress item's plug forecast. The row stores forecast cost per cost category, and
 * man hours, in whatever form drives them: a total, a per-unit value, a per-man-hour rate, an
 * estimate to complete or a productivity ratio. Driver columns record which form each value is in.
 * GetTotalCosts and GetTotalManHours turn stored values into forecast totals; SetTotalCosts,
 * SetTotalManHours and the edit routines turn totals back into stored form. Editable forecast
 * properties build existing values for their driver and call EditTotalCostValue,
 * EditLaborCostValue or EditManHoursValue. Those switch the driver, rescale related values and
 * push the result to the owning ProgressItem through UpdateCommon inside a BatchHelper. Most other
 * columns pass through to that ProgressItem, and date-filtered values replace normal display
 * values while the filter is active.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices {
    /// <summary>
    /// A BusinessObject row keyed by ProgressItemUID. It keeps its own stored forecast columns but
    /// reads planned, actual and current-budget figures from the ProgressItem it resolves by that
    /// UID.
    /// </summary>
    public class ProgressItemPlugForecast : BusinessObject {
        #region fields
        //class
        private static string[] mTotalCostColumnNames;
        /// <summary>
        /// Position of the ProgressItemUID column in the factory's column value array, shared by
        /// every instance; it stays -1 until the first CacheValues call fills it.
        /// </summary>
        private static int mProgressItemColumnIndex = -1;
        /// <summary>
        /// Cache behind the ProgressItem property. It is fetched again when its UID no longer
        /// matches ProgressItemUID, and it is cleared in Dispose.
        /// </summary>
        private ProgressItem mProgressItem;
        //object
        internal bool mKeepLastEdited = false;
        /// <summary>
        /// Only the new-job and load constructors create this. With the other two constructors it
        /// stays null, and every date-filtered accessor then falls back to DBNull, null or zero.
        /// </summary>
        private ProgressItemPlugForecastDateFilteredValues DateFilteredValues;
        /// <summary>
        /// Index of the labor parent category. With mLaborIndexEnd it bounds the inclusive range of
        /// labor categories, which the edit routines store under the labor driver instead of the
        /// total cost driver.
        /// </summary>
        private int mLaborIndex = CostCategoryManager.GetCostCategory("Labor").Index;
        /// <summary>
        /// Last index of the labor range. When a labor edit starts from zero, the full new value is
        /// written here as well as at mLaborIndex.
        /// </summary>
        private int mLaborIndexEnd = CostCategoryManager.GetCostCategory("Undefined Labor").Index;
        /// <summary>
        /// Read per instance at construction. The loops in SetTotalCosts, the edit routines and the
        /// field setters run from 0 to this count minus one.
        /// </summary>
        private int mNumberOfCostCategories = CostCategoryManager.NumberOfCostCategories;
        /// <summary>
        /// When a total cost edit starts from a zero total, this category receives the whole new
        /// value along with index 0.
        /// </summary>
        private int mUndefinedTotalIndex = CostCategoryManager.GetCostCategory("Undefined Total").Index;
        #endregion

        #region driver field names dictionaries
        // Changes outside of ProgressItemPlugForecast class should use these dictionaries instead of hardcoding names

        private static Dictionary<PlugForecastDriver, string> ManHoursFieldsByDriver;
        /// <summary>
        /// These three tables map a driver to the editable field it belongs to. The man-hours table
        /// alone covers the productivity drivers, the labor table alone the per-man-hour drivers,
        /// and the total cost table has only the four total and per-unit drivers.
        /// </summary>
        private static Dictionary<PlugForecastDriver, string> TotalCostFieldsByDriver;
        private static Dictionary<PlugForecastDriver, string> LaborCostFieldsByDriver;
        /// <summary>
        /// Reverse lookup from editable field name to driver, built from all three tables. The 14
        /// field names are distinct, so no entry overwrites another.
        /// </summary>
        private static Dictionary<string, PlugForecastDriver> ForecastDriversByField;

        /// <summary>
        /// Runs once before the first use of the type, so the driver tables exist before any
        /// instance or internal static helper reads them.
        /// </summary>
        static ProgressItemPlugForecast() {
            mProgressItemColumnIndex = -1;
            InitFieldsByDriverTables();
        }
        #endregion

        #region creation
        //internal parameter-less ctor supports Factory.CreateInstance
        protected internal ProgressItemPlugForecast() {
        }
        /// <summary>
        /// Passes only the job and factory to the base: ProgressItemUID is not set and
        /// DateFilteredValues stays null.
        /// </summary>
        protected internal ProgressItemPlugForecast(Job job, ProgressItemPlugForecastFactory factory) : base(job, factory) {
        }
        //new Job ctor
        protected internal ProgressItemPlugForecast(Job job, ProgressItem progressItem, ProgressItemPlugForecastFactory factory) : base(job, factory) {
            // Links the new row to its owner; the ProgressItem property later resolves the item
            // from this UID.
            this.ProgressItemUID = progressItem.UID;
            DateFilteredValues = new ProgressItemPlugForecastDateFilteredValues(this);
        }
        //load ctor
        protected internal ProgressItemPlugForecast(Job job, object[] columnValues, ProgressItemPlugForecastFactory factory) : base(job, columnValues, factory) {
            // Column values, ProgressItemUID included, come from the base load; this constructor
            // only adds the date-filter helper.
            DateFilteredValues = new ProgressItemPlugForecastDateFilteredValues(this);
        }
        #endregion

        #region utility
        /// <summary>
        /// Drops the cached ProgressItem before base disposal; a later ProgressItem read would
        /// fetch it again by UID.
        /// </summary>
        protected override void Dispose() {
            this.mProgressItem = null;
            base.Dispose();
        }
        /// <summary>
        /// Unit of measure and currency providers both defer to the progress item, which is null
        /// when no item resolves.
        /// </summary>
        public override BusinessObject DefaultUnitOfMeasureProvider {
            get {
                return ProgressItem;
            }
        }
        public override BusinessObject DefaultCurrencyProvider {
            get {
                return ProgressItem;
            }
        }

        /// <summary>
        /// Finds the matching progress item in the target job through ProgressItem.GetLikeInstance,
        /// then asks the factory for that item's plug forecast. Returns null when no matching item
        /// is found. ProgressItem is dereferenced unconditionally, so it must resolve for this row.
        /// </summary>
        public override BusinessObject GetLikeInstance(Job job, BusinessObject parent) {
            ProgressItemPlugForecast result = null;
            var progitem = ProgressItem.GetLikeInstance(job, parent) as ProgressItem;
            if (progitem != null) {
                result = ((ProgressItemPlugForecastFactory)mFactory).GetProgressItemPlugForecast(job, progitem);
            }
            return result;
        }
        #endregion

        #region cache values
        /// <summary>
        /// The first call by any instance fills the shared cache: 103 names, "_TotalCost@0" to
        /// "_TotalCost@102", plus the ProgressItemUID column index. GetTotalCost, SetTotalCost and
        /// the ProgressItemUID getter all rely on this having run.
        /// </summary>
        protected override void CacheValues() {
            if (mTotalCostColumnNames == null) {
                mTotalCostColumnNames = new string[103];
                for (int i = 0; i < 103; i++) {
                    mTotalCostColumnNames[i] = "_TotalCost@" + i;
                }
                // Taken from the factory's name-to-index map so later reads of the owner UID avoid
                // a lookup by name.
                mProgressItemColumnIndex = (int)mFactory.mColumnValueIndices["ProgressItemUID"];
            }
        }
        #endregion

        #region snapshot support
        /// <summary>
        /// Always true, opting this row into base snapshot handling.
        /// </summary>
        public override bool UseSnapshots {
            get {
                return true;
            }
        }
        /// <summary>
        /// Copies the five plug-forecast columns straight from the snapshot's saved column array
        /// before the base restore. Each name is looked up by its factory index. If the snapshot is
        /// missing, the copy is skipped but the base restore still runs.
        /// </summary>
        protected override void RestoreSnapshotEx(Guid snapshotId) {
            var snapshot = (Snapshot)base.Snapshots[snapshotId];
            if (snapshot != null) {
                string[] changes = {
                    "ManHours",
                    "ManHoursForecastDriver",
                    "LaborCostForecastDriver",
                    "TotalCostForecastDriver",
                    "LastEditedForecastDriverField",
                };
                foreach (string change in changes) {
                    // The saved array is indexed with the same factory index map used for live
                    // column values.
                    SetColumnValueDirect(change, ((object[])snapshot.mColumnValues)[(int)mFactory.mColumnValueIndices[change]]);
                }
            }
            base.RestoreSnapshotEx(snapshotId);
        }
        /// <summary>
        /// Only ForecastMethodUID and ChangeNotes changes reach the base undo check; every other
        /// column is refused here.
        /// </summary>
        public override bool CanUndoColumnChangeRequest(ColumnChangeRequest request, ColumnChangeInfo changeInfo) {
            string fieldName = request.GetColumnName(changeInfo);
            if (fieldName != "ForecastMethodUID" && fieldName != "ChangeNotes") {
                return false; // plug forecast internal edits will lock the plug forecast, not undoable
            }
            return base.CanUndoColumnChangeRequest(request, changeInfo);
        }
        #endregion

        #region core data columns
        /// <summary>
        /// The owning progress item's UID. The getter reads it by the cached column index, not by
        /// name.
        /// </summary>
        [DatabaseColumn("ProgressItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobProgressServices.ProgressItemFactory", IsUnique = true, IsOwner = true)]
        public Guid ProgressItemUID {
            get {
                return GetColumnGuid(mProgressItemColumnIndex);
            }
            set {
                SetColumnValueDirect("ProgressItemUID", value);
            }
        }
        /// <summary>
        /// Resolves the owner lazily and caches it. With an empty ProgressItemUID no lookup
        /// happens, and the cached value is returned, which is null on a fresh row.
        /// </summary>
        public ProgressItem ProgressItem {
            get {
                if (mProgressItem == null || (!mProgressItem.UID.Equals(this.ProgressItemUID))) {
                    //in case someone added the wrong kind of progress item to the plug forecast
                    if (!ProgressItemUID.Equals(Guid.Empty)) {
                        // A fetch replaces the cache whenever ProgressItemUID has changed since
                        // the last read.
                        this.mProgressItem = ProgressItemFactory.GetFactory().GetProgressItem(mJob, this.ProgressItemUID);
                    }
                }
                return this.mProgressItem;
            }
        }
        #endregion core data coluumns

        #region cost fields
        /// <summary>
        /// Stored cost per cost category, 103 indices. Each value is in the form the driver for its
        /// category gives, not necessarily a forecast total. An index outside 0 to 102 throws, and
        /// a call before CacheValues reads from a null name array.
        /// </summary>
        [DatabaseColumn("_TotalCost@", SqlDbType.Float, 8, NumberOfIndices = 103, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("_TotalCost@", ViewDependency.IsCurrencyDependent, NumberOfIndices = 103)]
        public double GetTotalCost(int index) {
            return GetColumnDouble(mTotalCostColumnNames[index]);
        }
        /// <summary>
        /// Writes the stored form as given; callers first convert a forecast total with
        /// CalcStoredCost or SetTotalCosts.
        /// </summary>
        public void SetTotalCost(int index, double value) {
            SetColumnValueDirect(mTotalCostColumnNames[index], value);
        }

        /// <summary>
        /// Stored man hours in the form ManHoursForecastDriver selects, for example hours per unit
        /// or a productivity ratio; GetTotalManHours converts it to forecast hours.
        /// </summary>
        [DatabaseColumn("ManHours", SqlDbType.Float, 8, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Two)]
        public double ManHours {
            get {
                return GetColumnDouble("ManHours");
            }
            set {
                SetColumnValueDirect("ManHours", value);
            }
        }
        #endregion cost fields

        #region driver fields
        /// <summary>
        /// The driver columns hold PlugForecastDriver values as ints. The ForecastMethodUID setter
        /// treats a row as never initialized when all three drivers, ManHours and cost 0 are zero.
        /// </summary>
        [DatabaseColumn("ManHoursForecastDriver", SqlDbType.Int, 4, IsEnumeration = true)]
        public int ManHoursForecastDriver {
            get {
                return GetColumnInt("ManHoursForecastDriver");
            }
            set {
                SetColumnValueDirect("ManHoursForecastDriver", value);
            }
        }
        /// <summary>
        /// Chooses the stored form of non-labor costs in SetTotalCosts, and the form scaled values
        /// start in during a total cost edit.
        /// </summary>
        [DatabaseColumn("TotalCostForecastDriver", SqlDbType.Int, 4, IsEnumeration = true)]
        public int TotalCostForecastDriver {
            get {
                return GetColumnInt("TotalCostForecastDriver");
            }
            set {
                SetColumnValueDirect("TotalCostForecastDriver", value);
            }
        }
        /// <summary>
        /// Chooses the stored form of the labor categories, mLaborIndex through mLaborIndexEnd, in
        /// SetTotalCosts and the edit routines.
        /// </summary>
        [DatabaseColumn("LaborCostForecastDriver", SqlDbType.Int, 4, IsEnumeration = true)]
        public int LaborCostForecastDriver {
            get {
                return GetColumnInt("LaborCostForecastDriver");
            }
            set {
                SetColumnValueDirect("LaborCostForecastDriver", value);
            }
        }

        /// <summary>
        /// Name of the editable field that last drove a value, taken from the driver tables; it is
        /// left unchanged while mKeepLastEdited is true.
        /// </summary>
        [DatabaseColumn("LastEditedForecastDriverField", SqlDbType.NVarChar, 50)]
        public string LastEditedForecastDriverField {
            get {
                return GetColumnString("LastEditedForecastDriverField");
            }
            set {
                SetColumnValueDirect("LastEditedForecastDriverField", value);
            }
        }

        /// <summary>
        /// Computed display column: fills UIContent.ProgressItemPlugForecastDriverStatusText with
        /// the captions of the fields behind the current total cost, labor cost and man-hours
        /// drivers, in that order.
        /// </summary>
        [DatabaseColumn("ForecastDriverStatus", SqlDbType.NVarChar, 50, HumanReadableIndex = 61.1f, IsDatabaseColumn = false, IsReadOnly = true)]
        public string ForecastDriverStatus {
            get {
                string totalCostDriverText = GetDriverFieldCaption(TotalCostFieldsByDriver, TotalCostForecastDriver);
                string laborCostDriverText = GetDriverFieldCaption(LaborCostFieldsByDriver, LaborCostForecastDriver);
                string manHourDriverText = GetDriverFieldCaption(ManHoursFieldsByDriver, ManHoursForecastDriver);
                return string.Format(UIContent.ProgressItemPlugForecastDriverStatusText, totalCostDriverText, laborCostDriverText, manHourDriverText);
            }
        }

        /// <summary>
        /// Fills the three driver-to-field tables, then derives the reverse table from them; called
        /// once, from the static constructor.
        /// </summary>
        private static void InitFieldsByDriverTables() {
            ManHoursFieldsByDriver = new Dictionary<PlugForecastDriver, string>();
            ManHoursFieldsByDriver[PlugForecastDriver.ForecastTotal] = "ManHoursForecast";
            ManHoursFieldsByDriver[PlugForecastDriver.ForecastPerUM] = "ManHoursPerUMForecast";
            ManHoursFieldsByDriver[PlugForecastDriver.ForecastProductivity] = "ProductivityForecast"; //may be odd for outside client
            ManHoursFieldsByDriver[PlugForecastDriver.ETCTotal] = "ManHoursEstimateToComplete";
            ManHoursFieldsByDriver[PlugForecastDriver.ETCPerUM] = "ManHoursEstimateToCompletePerUM";
            ManHoursFieldsByDriver[PlugForecastDriver.ETCProductivity] = "ProductivityRemaining"; //may be odd for outside client

            TotalCostFieldsByDriver = new Dictionary<PlugForecastDriver, string>();
            TotalCostFieldsByDriver[PlugForecastDriver.ForecastTotal] = "TotalCostForecast";
            TotalCostFieldsByDriver[PlugForecastDriver.ForecastPerUM] = "UnitCostForecast";
            TotalCostFieldsByDriver[PlugForecastDriver.ETCTotal] = "TotalCostEstimateToComplete";
            TotalCostFieldsByDriver[PlugForecastDriver.ETCPerUM] = "UnitCostEstimateToComplete";

            LaborCostFieldsByDriver = new Dictionary<PlugForecastDriver, string>();
            LaborCostFieldsByDriver[PlugForecastDriver.ForecastTotal] = "LaborCostForecast";
            LaborCostFieldsByDriver[PlugForecastDriver.ForecastPerManHour] = "LaborCostPerManHourForecast";
            LaborCostFieldsByDriver[PlugForecastDriver.ETCTotal] = "LaborCostEstimateToComplete";
            LaborCostFieldsByDriver[PlugForecastDriver.ETCPerManHour] = "LaborCostEstimateToCompletePerManHour";

            ForecastDriversByField = new Dictionary<string, PlugForecastDriver>();
            // The iteration order would matter only for duplicate field names, and there are none.
            var dictionaries = new Dictionary<PlugForecastDriver, string>[] { ManHoursFieldsByDriver, TotalCostFieldsByDriver, LaborCostFieldsByDriver };
            foreach (var dict in dictionaries) {
                foreach (var kvp in dict) {
                    ForecastDriversByField[kvp.Value] = kvp.Key;
                }
            }
        }

        /// <summary>
        /// Looks up the field for a driver in the given table and returns that column's caption. A
        /// driver missing from the table, or a field with no column info, is logged with a stack
        /// trace and shown as "error". Example: a labor driver of ETCPerUM has no entry in
        /// LaborCostFieldsByDriver and takes the error path.
        /// </summary>
        private string GetDriverFieldCaption(Dictionary<PlugForecastDriver, string> table, int driverColumnValue) {
            string result = null;
            string fieldName;
            // TryGetValue leaves fieldName null for an unknown driver, which the null check below
            // relies on.
            table.TryGetValue((PlugForecastDriver)driverColumnValue, out fieldName);
            if (fieldName != null) {
                ColumnInfo info = Factory.GetColumnInfo(fieldName);
                if (info != null) {
                    result = info.CleanCaption;
                }
            }
            if (result == null) {
                LogManager.Log(Level.Exceptional, "ProgressItemPlugForecast unhandled PlugForecastDriver: " + ((PlugForecastDriver)driverColumnValue).ToString("G"));
                LogManager.Log(Level.Exceptional, Environment.StackTrace);
                result = "error";
            }
            return result;
        }
        /// <summary>
        /// True for any of the 14 editable forecast fields from the driver tables, whichever
        /// quantity the field drives.
        /// </summary>
        internal static bool IsEditableForcastField(string fieldName) {
            return ForecastDriversByField.ContainsKey(fieldName);
        }
        /// <summary>
        /// Throws KeyNotFoundException for a name that is not an editable forecast field, so check
        /// IsEditableForcastField first.
        /// </summary>
        internal static PlugForecastDriver GetForecastDriverEnum(string editableForecastField) { 
            return ForecastDriversByField[editableForecastField];
        }
        /// <summary>
        /// Names the driver column that an editable field changes. The tables are tried in the
        /// order total cost, labor cost, man hours, and any other name throws.
        /// </summary>
        internal static string GetForecastDriverField(string editableForecastField) {
            if (TotalCostFieldsByDriver.ContainsValue(editableForecastField)) {
                return "TotalCostForecastDriver";
            } else if (LaborCostFieldsByDriver.ContainsValue(editableForecastField)) {
                return "LaborCostForecastDriver";
            } else if (ManHoursFieldsByDriver.ContainsValue(editableForecastField)) {
                return "ManHoursForecastDriver";
            }
            throw new ApplicationException("GetForecastDriverField unsupported field: " + editableForecastField);
        }
        /// <summary>
        /// Builds a forecast total per cost category. Each child category's stored cost goes
        /// through CalcForecastTotalCost with the current forecast man hours, the array is passed
        /// to CostCategoryManager.Summarize, and the result is null when every entry is within
        /// 1e-20 of zero.
        /// </summary>
        public double[] GetTotalCosts() {
            var result = CostCategoryManager.CreateCostsArray();
            var laborDriver = (PlugForecastDriver)TotalCostForecastDriver;
            var totalDriver = (PlugForecastDriver)LaborCostForecastDriver; // unrelated to Labor category
            // Only child category indices are converted here; Summarize then receives the array.
            foreach (int i in CostCategoryManager.ChildCostCategoryIndices) {
                var driver = i > mLaborIndexEnd ? laborDriver : totalDriver;
                var storedCost = this.GetTotalCost(i);
                result[i] = CalcForecastTotalCost(storedCost, i, driver, this.ManHoursForecast);
            }
            CostCategoryManager.Summarize(result);

            // Returning null instead of an all-zero array lets callers such as EditManHoursValue
            // treat an empty forecast as zero.
            if (!result.Any((double v) => { return !IsZero2(v); })) {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Turns a stored cost into a forecast total for one category. Example: ETCPerUM with a
        /// stored 12, 50 units remaining and 400 actual gives 1000. ForecastPerManHour with a
        /// stored 40 and 200 forecast hours gives 8000. The productivity drivers have no case here
        /// and throw ArgumentOutOfRangeException.
        /// </summary>
        private double CalcForecastTotalCost(double storedValue, int index, PlugForecastDriver driver, double manHoursForecast) {
            double result;
            if (driver == PlugForecastDriver.ETCPerUM) {
                result = Calc_FromETCPerUnit(storedValue, this.QuantityRemainingForForecastCalc.StoredValue, this.ProgressItem.GetTotalCostActual(index));
            } else if (driver == PlugForecastDriver.ForecastPerUM) {
                result = Calc_FromForecastPerUnit(storedValue, this.QuantityPlanned.StoredValue);
            } else if (driver == PlugForecastDriver.ETCTotal) {
                result = Calc_FromETC(storedValue, this.ProgressItem.GetTotalCostActual(index));
            } else if (driver == PlugForecastDriver.ForecastTotal) {
                result = storedValue;
            } else if (driver == PlugForecastDriver.ETCPerManHour) {
                // Per-man-hour ETC multiplies by remaining hours, forecast hours minus hours
                // complete. With 200 forecast and 150 complete, a stored 40 gives 2000 plus the
                // category's actual.
                result = Calc_FromETCPerUnit(storedValue, manHoursForecast - this.ManHoursComplete, this.ProgressItem.GetTotalCostActual(index));
            } else if (driver == PlugForecastDriver.ForecastPerManHour) {
                result = Calc_FromForecastPerUnit(storedValue, manHoursForecast);
            } else {
                throw new ArgumentOutOfRangeException("driver");
            }
            return result;
        }

        /// <summary>
        /// Writes forecast totals back in stored form under the current drivers. A null array, or
        /// one whose length is not 103, is ignored and nothing is written. Categories mLaborIndex
        /// through mLaborIndexEnd use the labor driver; all others use the total cost driver.
        /// </summary>
        public void SetTotalCosts(double[] costs) {
            if (costs == null || costs.Length != 103) return;
            var totalDriver = (PlugForecastDriver)TotalCostForecastDriver;
            var laborDriver = (PlugForecastDriver)LaborCostForecastDriver;

            for (int i = 0; i < mNumberOfCostCategories; i++) {
                var driver = (i < mLaborIndex || i > mLaborIndexEnd) ? totalDriver : laborDriver;
                var forecastTotal = costs[i];
                var storedCost = CalcStoredCost(forecastTotal, i, driver, this.ManHoursForecast);
                this.SetTotalCost(i, storedCost);
            }
        }

        /// <summary>
        /// Inverse of CalcForecastTotalCost for the same driver. Example: ETCTotal with a forecast
        /// of 1000 and 400 actual stores 600; ForecastPerUM with 2000 over 100 planned units stores
        /// 20. Productivity drivers throw.
        /// </summary>
        private double CalcStoredCost(double forecastTotal, int index, PlugForecastDriver driver, double manHoursForecast) {
            double result;
            if (driver == PlugForecastDriver.ETCPerUM) {
                result = Calc_ToETCPerUnit(forecastTotal, this.QuantityRemainingForForecastCalc.StoredValue, this.ProgressItem.GetTotalCostActual(index));
            } else if (driver == PlugForecastDriver.ForecastPerUM) {
                result = Calc_ToForecastPerUnit(forecastTotal, this.QuantityPlanned.StoredValue);
            } else if (driver == PlugForecastDriver.ETCTotal) {
                result = Calc_ToETC(forecastTotal, this.ProgressItem.GetTotalCostActual(index));
            } else if (driver == PlugForecastDriver.ForecastTotal) {
                result = forecastTotal;
            } else if (driver == PlugForecastDriver.ETCPerManHour) {
                // Divides the remaining forecast by remaining hours: 2400 forecast, 400 actual and
                // 50 remaining hours store 40.
                result = Calc_ToETCPerUnit(forecastTotal, manHoursForecast - this.ManHoursComplete, this.ProgressItem.GetTotalCostActual(index));
            } else if (driver == PlugForecastDriver.ForecastPerManHour) {
                result = Calc_ToForecastPerUnit(forecastTotal, manHoursForecast);
            } else {
                throw new ArgumentOutOfRangeException("driver");
            }
            return result;
        }

        /// <summary>
        /// Forecast man hours from the stored ManHours under the current man-hours driver.
        /// </summary>
        public double GetTotalManHours() {
            var storedValue = ManHours;
            var driver = (PlugForecastDriver)ManHoursForecastDriver;
            return CalcForecastTotalManHours(storedValue, driver);
        }

        /// <summary>
        /// Turns stored man hours into forecast hours. The productivity cases use current-budget
        /// hours and hours to date when ForecastIsCurrentBudget is true, and planned hours
        /// otherwise. Per-man-hour drivers have no case and throw.
        /// </summary>
        private double CalcForecastTotalManHours(double storedValue, PlugForecastDriver driver) {
            double result;
            if (driver == PlugForecastDriver.ETCPerUM) {
                result = Calc_FromETCPerUnit(storedValue, this.QuantityRemainingForForecastCalc.StoredValue, this.ManHoursComplete);
            } else if (driver == PlugForecastDriver.ForecastPerUM) {
                result = Calc_FromForecastPerUnit(storedValue, this.QuantityPlanned.StoredValue);
            } else if (driver == PlugForecastDriver.ETCTotal) {
                result = Calc_FromETC(storedValue, this.ManHoursComplete);
            } else if (driver == PlugForecastDriver.ForecastTotal) {
                result = storedValue;
            } else if (driver == PlugForecastDriver.ETCProductivity) {
                // Remaining productivity: remaining earnable hours divided by the stored ratio,
                // plus hours complete. Example: 1000 planned, 400 to date, ratio 1.2 and 450
                // complete give 600 / 1.2 + 450 = 950.
                result = Calc_FromRemainingProductivity(storedValue,
                    this.ForecastIsCurrentBudget ? this.CurrentBudgetManHours : this.ManHoursPlanned,
                    this.ForecastIsCurrentBudget ? this.CurrentBudgetManHoursToDate : this.ManHoursPlannedToDate,
                    this.ManHoursComplete);
            } else if (driver == PlugForecastDriver.ForecastProductivity) {
                // Forecast productivity: planned hours over the stored ratio, so 1200 planned at
                // 1.5 gives 800.
                result = Calc_FromForecastProductivity(storedValue,
                    this.ForecastIsCurrentBudget ? this.CurrentBudgetManHours : this.ManHoursPlanned);
            } else {
                throw new ArgumentOutOfRangeException("driver");
            }
            return result;
        }

        /// <summary>
        /// Stores forecast hours in the form the current man-hours driver expects.
        /// </summary>
        public void SetTotalManHours(double forecastTotalManHours) {
            var driver = (PlugForecastDriver)ManHoursForecastDriver;
            this.ManHours = CalcStoredManHours(forecastTotalManHours, driver);
        }

        /// <summary>
        /// Inverse of CalcForecastTotalManHours. Example: ETCProductivity with 950 forecast, 450
        /// complete, 1000 planned and 400 to date stores 600 / 500 = 1.2.
        /// </summary>
        private double CalcStoredManHours(double forecastTotal, PlugForecastDriver driver) {
            double result;
            if (driver == PlugForecastDriver.ETCPerUM) {
                result = Calc_ToETCPerUnit(forecastTotal, this.QuantityRemainingForForecastCalc.StoredValue, this.ManHoursComplete);
            } else if (driver == PlugForecastDriver.ForecastPerUM) {
                result = Calc_ToForecastPerUnit(forecastTotal, this.QuantityPlanned.StoredValue);
            } else if (driver == PlugForecastDriver.ETCTotal) {
                result = Calc_ToETC(forecastTotal, this.ManHoursComplete);
            } else if (driver == PlugForecastDriver.ForecastTotal) {
                result = forecastTotal;
            } else if (driver == PlugForecastDriver.ETCProductivity) {
                // Same budget choice as the forecast direction, so a value stored and read back
                // under one budget mode returns the same hours.
                result = Calc_ToRemainingProductivity(forecastTotal,
                    this.ForecastIsCurrentBudget ? this.CurrentBudgetManHours : this.ManHoursPlanned,
                    this.ForecastIsCurrentBudget ? this.CurrentBudgetManHoursToDate : this.ManHoursPlannedToDate,
                    this.ManHoursComplete);
            } else if (driver == PlugForecastDriver.ForecastProductivity) {
                result = Calc_ToForecastProductivity(forecastTotal,
                    this.ForecastIsCurrentBudget ? this.CurrentBudgetManHours : this.ManHoursPlanned);
            } else {
                throw new ArgumentOutOfRangeException("driver");
            }
            return result;
        }
        #endregion driver fields

        #region forecast drivers and edits

        // These functions are externally accessible so we can use 'atomic' tests
        // for the driver updating math.  Division by zero is ok, it gets turned into zero.
        internal double Calc_FromETCPerUnit(double storedValue, double quantityRemaining, double actual) {
            // Per-unit value times remaining units, plus actual: 12 × 50 + 400 = 1000.
            return storedValue * quantityRemaining + actual;
        }
        /// <summary>
        /// Reverses the line above: (1000 − 400) / 50 = 12. SubtractWithCompare removes rounding
        /// noise before the division.
        /// </summary>
        internal double Calc_ToETCPerUnit(double forecastTotal, double quantityRemaining, double actual) {
            return GetGoodValue(SubtractWithCompare(forecastTotal, actual) / quantityRemaining);
        }
        /// <summary>
        /// Per-unit value times planned quantity: 20 × 100 = 2000.
        /// </summary>
        internal double Calc_FromForecastPerUnit(double storedValue, double quantityPlanned) {
            return storedValue * quantityPlanned;
        }
        /// <summary>
        /// 2000 over 100 planned gives the stored 20.
        /// </summary>
        internal double Calc_ToForecastPerUnit(double forecastTotal, double quantityPlanned) {
            return GetGoodValue(forecastTotal / quantityPlanned);
        }
        /// <summary>
        /// ETC plus actual: 600 + 400 = 1000.
        /// </summary>
        internal double Calc_FromETC(double storedValue, double actual) {
            return storedValue + actual;
        }
        /// <summary>
        /// Forecast minus actual; values that are nearly equal give exactly zero.
        /// </summary>
        internal double Calc_ToETC(double forecastTotal, double actual) {
            return SubtractWithCompare(forecastTotal, actual);
        }
        /// <summary>
        /// Remaining planned or budget hours divided by the stored productivity, plus actual hours;
        /// worked numbers are in CalcForecastTotalManHours.
        /// </summary>
        internal double Calc_FromRemainingProductivity(double storedValue, double planned, double earned, double actual) {
            return GetGoodValue(SubtractWithCompare(planned, earned) / storedValue) + actual;
        }
        /// <summary>
        /// Remaining planned hours over remaining forecast hours. Both differences go through
        /// SubtractWithCompare, so a forecast equal to actual gives a zero divisor.
        /// </summary>
        internal double Calc_ToRemainingProductivity(double forecastTotal, double planned, double earned, double actual) {
            return GetGoodValue(SubtractWithCompare(planned, earned) / SubtractWithCompare(forecastTotal, actual));
        }
        /// <summary>
        /// Planned hours over the stored productivity ratio.
        /// </summary>
        internal double Calc_FromForecastProductivity(double storedValue, double planned) {
            return GetGoodValue(planned / storedValue);
        }
        /// <summary>
        /// Planned hours over forecast hours: 1200 / 800 = 1.5, the inverse of the line above.
        /// </summary>
        internal double Calc_ToForecastProductivity(double forecastTotal, double planned) {
            return GetGoodValue(planned / forecastTotal);
        }

        /// <summary>
        /// True only when the user response for the scale-man-hours code equals boolean true; null
        /// or any other answer means no scaling.
        /// </summary>
        private bool GetScaleManHoursResponseCode() {
            return true.Equals(BusinessObjectFactory.GetUserResponse(ProgressItemPlugForecastFactory.PlugForecastScaleManHoursResponseCode));
        }

        /// <summary>
        /// Gate for every edit. Returns false when there is no progress item or the item does not
        /// allow the job's plug forecast method, and callers then return without changing anything.
        /// </summary>
        private bool CheckCanEditForecastValues() {
            if (ProgressItem == null || !ProgressItem.IsForecastMethodAllowed(ForecastMethodFactory.GetFactory().GetPlugForecastMethod(mJob))) {
                //this can happen due to sendkeys (when executing code directly there is special handling to avoid this)
                //it shouldn't if the validation is working in cell editing, XtraEditors.ValidationResult.IsValid = false.. but cuttings and stuff won't notice
                //Without handling, user is able to edit forecast fields with 'PlugForecast' unchecked. The method ProgressItem.IsForecastMethodAllowed(IForecastMethod)
                //  checks for a Job property, unclear if the save can happen because the plug forecast is in CurrentProgressItemPlugForecasts, but either way we should
                //  handle it ourselves for consistency.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles edits to any man-hours field. It sets the driver and stored value. When the user
        /// chose scaling and the old value is not zero, it also scales each labor category by the
        /// same change.
        /// </summary>
        private void EditManHoursValue(double existingValue, double newValue, PlugForecastDriver manHoursDriver) {
            if (!this.CheckCanEditForecastValues()) {
                return;
            }
            // The batch groups the changes to this row and to the progress item; UpdateCommon runs
            // inside it.
            using (var b = new BatchHelper(mJob, this.Factory, ProgressItemFactory.GetFactory())) {
                // On the first plug edit, stored values are seeded from the current forecast so
                // fields other than the edited one keep their values.
                if (!this.ProgressItem.ForecastMethod.IsPlug) {
                    InitializeFromCurrentForecastMethod();
                }

                // The result may be null, which the labor loop below reads as zero.
                double[] existingCosts = this.GetTotalCosts(); //do this before changing manhours driver
                if (CanUpdateLastEdited()) {
                    this.LastEditedForecastDriverField = ManHoursFieldsByDriver[manHoursDriver];
                }
                this.ManHoursForecastDriver = (int)manHoursDriver;
                this.ManHours = newValue;
                // Forecast hours under the new driver and value, used below when a labor driver is
                // per man hour.
                double manHoursForecast = this.GetTotalManHours();
                var laborDriver = (PlugForecastDriver)LaborCostForecastDriver;

                // user option: kill two birds with one stone and adjust underlying cost of 'driven' cost when
                // the manhours are changed
                if (GetScaleManHoursResponseCode() && !IsZero2(existingValue)) {
                    // changing labor costs from UpdateProgressItemPlugForecast with same driver does this:
                    //   if last value had labor/MH driver then BillingAmounts change due to changing MH values
                    //   if last value had labor/UM driver then there is no impact on BillingAmounts
                    //   if last value had labor/total driver then BillingAmounts change due to changing labor costs values
                    double divisor = newValue / existingValue;
                    // Productivity drivers are replaced by their total equivalents because
                    // CalcStoredCost and CalcForecastTotalCost have no productivity case and would
                    // throw. Example: productivity raised from 1.0 to 1.25 gives a divisor of 0.8,
                    // because more productivity means fewer hours.
                    if (manHoursDriver == PlugForecastDriver.ETCProductivity) {
                        //need to scale inversely, specifically find ratio on existing (scale - opposite order )
                        divisor = GetGoodValue(existingValue / newValue);
                        manHoursDriver = PlugForecastDriver.ETCTotal;
                    } else if (manHoursDriver == PlugForecastDriver.ForecastProductivity) {
                        divisor = GetGoodValue(existingValue / newValue);
                        manHoursDriver = PlugForecastDriver.ForecastTotal;
                    } else {
                        // Example: hours changed from 100 to 120 give 1.2. The quotient assigned
                        // above is replaced on every branch.
                        divisor = GetGoodValue(newValue / existingValue);
                    }

                    // For each labor category, the existing forecast is put in the edited
                    // man-hours driver's stored form, scaled, turned back into a forecast total,
                    // then stored under the labor driver. Example with ETCTotal: a 7000 forecast
                    // with 2000 actual stores 5000; scaled by 1.2 that is 6000, a forecast of
                    // 8000.
                    for (int idx = mLaborIndex; idx <= mLaborIndexEnd; idx++) {
                        double storedCostPreScale = CalcStoredCost(existingCosts == null ? 0 : existingCosts[idx], idx, manHoursDriver, manHoursForecast);
                        double storedCostPostScale = storedCostPreScale * divisor;
                        double forecastCost = CalcForecastTotalCost(storedCostPostScale, idx, manHoursDriver, manHoursForecast);
                        // The final step keeps LaborCostForecastDriver true for the stored value,
                        // whatever driver the scaling used.
                        double finalStoredCost = CalcStoredCost(forecastCost, idx, laborDriver, manHoursForecast);
                        this.SetTotalCost(idx, finalStoredCost);
                    }
                }
                // Pushes the plug method and change notes to the progress item and records the
                // returned undo work.
                UpdateCommon();
            }
        }

        /// <summary>
        /// Handles edits to any labor cost field. existingValues holds every category in the edited
        /// field's form, and index mLaborIndex holds the labor total being replaced.
        /// </summary>
        private void EditLaborCostValue(double[] existingValues, double newVal, PlugForecastDriver laborDriver) {
            if (!this.CheckCanEditForecastValues()) {
                return;
            }
            using (var b = new BatchHelper(mJob, this.Factory, ProgressItemFactory.GetFactory())) {
                if (!this.ProgressItem.ForecastMethod.IsPlug) {
                    InitializeFromCurrentForecastMethod();
                }

                double existingTotal = existingValues[mLaborIndex];
                // The driver is switched before the values are written, so the stored labor costs
                // are in this driver's form.
                this.LaborCostForecastDriver = (int)laborDriver;
                if (CanUpdateLastEdited()) {
                    this.LastEditedForecastDriverField = LaborCostFieldsByDriver[laborDriver];
                }

                // With no existing labor there is nothing to scale from, so the new value goes to
                // mLaborIndex and mLaborIndexEnd and the labor categories between them are zeroed.
                if (IsZero2(existingTotal)) {
                    //split use-case
                    for (int i = mLaborIndex; i <= mLaborIndexEnd; i++) {
                        this.SetTotalCost(i, ((i == mLaborIndex || i == mLaborIndexEnd) ? newVal : 0));
                    }
                } else {
                    // Each labor category keeps its share: 4000 raised to 5000 gives 1.25, so a
                    // 1600 subcategory becomes 2000.
                    double ratio = GetGoodValue(newVal / existingTotal);
                    for (int i = mLaborIndex; i <= mLaborIndexEnd; i++) {
                        this.SetTotalCost(i, existingValues[i] * ratio);
                    }
                    // Hours are scaled only for drivers that are not per man hour. A per-man-hour
                    // rate is multiplied by forecast hours, so scaling the hours too would change
                    // the labor forecast a second time, and ScaleManHours has no per-man-hour
                    // case.
                    if (GetScaleManHoursResponseCode() && laborDriver != PlugForecastDriver.ETCPerManHour && laborDriver != PlugForecastDriver.ForecastPerManHour) {
                        ScaleManHours(ratio, laborDriver);
                    }
                }
                UpdateCommon();
            }
        }

        /// <summary>
        /// Handles edits to any total cost field. existingValues holds each category in the edited
        /// field's form, and index 0 holds the total being replaced. Labor categories end up stored
        /// under the labor driver.
        /// </summary>
        private void EditTotalCostValue(double[] existingValues, double newVal, PlugForecastDriver totalDriver) {
            if (!this.CheckCanEditForecastValues()) {
                return;
            }
            using (var b = new BatchHelper(mJob, this.Factory, ProgressItemFactory.GetFactory())) {
                if (!this.ProgressItem.ForecastMethod.IsPlug) {
                    InitializeFromCurrentForecastMethod();
                }

                // Index 0 is the value the ratio and the split case are measured against.
                double existingTotal = existingValues[0];
                this.TotalCostForecastDriver = (int)totalDriver;
                if (CanUpdateLastEdited()) {
                    this.LastEditedForecastDriverField = TotalCostFieldsByDriver[totalDriver];
                }

                // With a non-zero total every category is scaled by one ratio; for example, 10000
                // raised to 12000 gives 1.2.
                if (!IsZero2(existingTotal)) {
                    //generic scale/grow 
                    double ratio = GetGoodValue(newVal / existingTotal);
                    var laborDriver = (PlugForecastDriver)LaborCostForecastDriver;
                    // Hours are scaled before totalManHoursForecast is read, so per-man-hour labor
                    // conversions below use the scaled hours.
                    if (GetScaleManHoursResponseCode()) { 
                        // labor should follow EVM order
                        // note, do this with ratio of stored values
                        // note, totalcost driven only scales with laborcost driven
                        ScaleManHours(ratio, totalDriver);
                    }
                    double totalManHoursForecast = this.GetTotalManHours(); 
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        double existingValue = existingValues[i];
                        double finalValue = existingValue * ratio;
                        // Non-labor categories are already in the total driver's form and are
                        // stored as scaled.
                        if (i < mLaborIndex || i > mLaborIndexEnd) {
                            this.SetTotalCost(i, finalValue);
                        } else {
                            double forecastCost = finalValue; // in case laborDriver == totalDriver
                            // Labor categories are scaled in the total driver's form, turned into
                            // forecast totals, then put back in the labor driver's form so
                            // LaborCostForecastDriver still describes them.
                            forecastCost = CalcForecastTotalCost(finalValue, i, totalDriver, totalManHoursForecast);
                            double laborStoredValue = CalcStoredCost(forecastCost, i, laborDriver, totalManHoursForecast);
                            this.SetTotalCost(i, laborStoredValue);
                        }
                    }
                } else {
                    //split use-case
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        if (i < mLaborIndex || i > mLaborIndexEnd) {
                            // Split case: index 0 and the Undefined Total category get the new
                            // value, other non-labor categories get zero, and labor categories are
                            // left as they are.
                            this.SetTotalCost(i, (i == 0 || i == mUndefinedTotalIndex ? newVal : 0));
                        }
                    }
                }
                UpdateCommon();
            }
        }


        /// <summary>
        /// Scales stored man hours by a cost ratio. Current forecast hours are put in the cost
        /// driver's form, scaled, turned back into hours, then stored under the man-hours driver.
        /// Example with ETCTotal: 900 forecast and 300 complete give 600; times 1.1 that is 660, so
        /// 960 forecast hours. Per-man-hour drivers throw here.
        /// </summary>
        private void ScaleManHours(double ratio, PlugForecastDriver laborDriver) {
            var manHoursDriver = (PlugForecastDriver)ManHoursForecastDriver;
            double storedManHours = CalcStoredManHours(GetTotalManHours(), laborDriver) * ratio;
            //for divide-by-zero cases, like ETC Per UM when there are no remaing units, everything stays gone no matter how
            //we edit the Man Hours, so this case is not relevant
            double forecastManHours = CalcForecastTotalManHours(storedManHours, laborDriver);
            // Re-expressing in the man-hours driver keeps ManHours consistent with
            // ManHoursForecastDriver.
            double finalStoredManHours = CalcStoredManHours(forecastManHours, manHoursDriver);
            this.ManHours = finalStoredManHours;
        }

        #region edit common
        /// <summary>
        /// Marks the progress item as using the plug method with this row's change notes, then
        /// passes the returned value to the factory as custom undo work for the current request.
        /// </summary>
        private void UpdateCommon() {
            var values = new ForecastValues {
                ForecastMethodUid = ((BusinessObject)(ForecastMethodFactory.GetFactory().GetPlugForecastMethod(mJob))).UID,
                ForecastMethodChangeNotes = ChangeNotes,
                IsForecastMethodChangeNotes = true,
                HasPlugForecast = true,
            };
            // IsForecastMethodChangeNotes and HasPlugForecast are always set, so every edit also
            // writes the change notes.
            var r = ProgressItem.UpdateForecastValues(values);
            Factory.OnUndoCustomWorkRequest(mJob, BusinessObjectFactory.CurrentRequest.UID, r);
        }

        //when first edit is made on a plug field, not only do we update/apply plug
        //but we need to update 'per the last forecast method' to avoid changes to
        //values unrelated to edited value
        private void InitializeFromCurrentForecastMethod() {
            //only set the total-cost-based values, rest are not affected
            double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
            // Reads each category's current forecast total from the progress item before any
            // driver changes.
            for (int i = 0; i < costs.Length; i++) {
                costs[i] = this.ProgressItem.GetTotalCostForecast(i);
            }
            //the catch for this..set the ETC driver values before the total costs (makes sense anyway)
            //so set cached values using forecast values with ETC assumptions
            this.SetTotalCosts(costs);
            // Seeds man hours the same way, under the current man-hours driver.
            this.SetTotalManHours(this.ProgressItem.ManHoursForecast);
        }

        /// <summary>
        /// False only while mKeepLastEdited is set.
        /// </summary>
        private bool CanUpdateLastEdited() {
            // avoid a feature requiring old pis/bill prog method on container row create
            //(maybe because MasterDetailFacade changes a value in a row not yet marked new)
            return !this.mKeepLastEdited;
        }
        #endregion edit common

        #endregion
        #region ForecastMethod, ChangeNotes (pi pass-through)
        /// <summary>
        /// Pass-through to the progress item's forecast method; the getter returns Guid.Empty when
        /// there is no item.
        /// </summary>
        [DatabaseColumn("ForecastMethodUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 61f, FactoryName = "TalvoNix.JobServices.ForecastMethodFactory", IsDatabaseColumn = false)]
        public Guid ForecastMethodUID {
            get {
                if (this.ProgressItem != null) {
                    return this.ProgressItem.ForecastMethodUID;
                }
                return Guid.Empty;
            }
            set {
                // Nothing happens without a progress item or when the value is unchanged.
                if (this.ProgressItem != null && this.ProgressItem.ForecastMethodUID != value) {
                    using (var b = new BatchHelper(this.mJob, this.Factory, ProgressItemFactory.GetFactory())) {
                        // Extra work happens only when switching to the job's plug method.
                        if (ForecastMethodFactory.GetFactory().GetPlugForecastMethod(this.mJob).UID == value) {

                            // Returning here still disposes the batch through the using block.
                            if (!CheckCanEditForecastValues()) {
                                return;
                            }

                            //see if the plug forecast is not initialized need to 
                            //otherwise there is nothing in done in calc functions below (as I thought there was)
                            //all zeros will result in terrible times, because the very first edit becomes
                            //all the data entered in the plug forecasts
                            // this is also problematic in terms of entering Undefined Total or
                            // Undefined Labor values once this bit of code goes away
                            if (!this.ProgressItem.ForecastMethod.IsPlug &&
                                    TotalCostForecastDriver == 0 &&
                                    LaborCostForecastDriver == 0 &&
                                    ManHoursForecastDriver == 0 &&
                                    ManHours == 0 &&
                                    GetTotalCost(0) == 0) {
                                // Seeding happens only when the item is not already plug and every
                                // listed value is zero, so an existing plug forecast is kept.
                                InitializeFromCurrentForecastMethod();
                            }
                        }
                        // Set last, so the item sees the plug row already seeded.
                        ProgressItem.ForecastMethodUID = value;
                    }
                }
            }
        }

        /// <summary>
        /// Change notes live on the progress item: reads give null and writes are dropped when
        /// there is no item.
        /// </summary>
        [DatabaseColumn("ChangeNotes", SqlDbType.NVarChar, Int32.MaxValue, IsDatabaseColumn = false, HumanReadableIndex = 62f)]
        public string ChangeNotes {
            get {
                if (this.ProgressItem != null) {
                    return this.ProgressItem.ForecastMethodChangeNotes;
                }
                return null;
            }
            set {
                if (this.ProgressItem != null) {
                    this.ProgressItem.ForecastMethodChangeNotes = value;
                }
            }
        }

        /// <summary>
        /// Sort key taken from the progress item; null when there is none.
        /// </summary>
        [DatabaseColumn("HiddenSort", SqlDbType.NVarChar, 100, IsDatabaseColumn = false)]
        public string HiddenSort {
            get {
                if (ProgressItem == null) {
                    return null;
                }
                return ProgressItem.HiddenSort;
            }
        }
        #endregion
        #region pi passthroughs

        /// <summary>
        /// The columns from here on are read-only views of the progress item. Each returns null,
        /// Guid.Empty, zero or a zero quantity object when no item resolves.
        /// </summary>
        [DatabaseColumn("WbsCode", SqlDbType.NVarChar, 100, HumanReadableIndex = 0f, Fixed = FixedColumn.Always, IsReadOnly = true, IsDatabaseColumn = false, IsDisplayField = true, IsUniqueDescriptor = true)]
        public string WbsCode {
            get {
                if (this.ProgressItem == null)
                    return null;
                return this.ProgressItem.WbsCode;
            }
        }
        [DatabaseColumn("Description", SqlDbType.NVarChar, 300, HumanReadableIndex = 1f, Fixed = FixedColumn.Always, IsReadOnly = true, IsDatabaseColumn = false)]
        public string Description {
            get {
                if (this.ProgressItem == null)
                    return null;
                return this.ProgressItem.Description;
            }
        }
        [DatabaseColumn("OptionalCode", SqlDbType.NVarChar, 300, HumanReadableIndex = 1.5f, IsReadOnly = true, IsDatabaseColumn = false)]
        public string OptionalCode {
            get {
                if (this.ProgressItem == null) {
                    return null;
                }
                return this.ProgressItem.OptionalCode;
            }
        }
        /// <summary>
        /// The getter reads the item's unit; the setter goes to the base and does not change the
        /// item.
        /// </summary>
        [DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 2f, IsReadOnly = true, IsDatabaseColumn = false, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsUnitOfMeasureColumn = true)]
        public override Guid UnitOfMeasureUID {
            get {
                if (this.ProgressItem == null)
                    return Guid.Empty;
                return this.ProgressItem.UnitOfMeasureUID;
            }
            set {
                base.UnitOfMeasureUID = value;
            }
        }
        [DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, IsReadOnly = true, IsDatabaseColumn = false, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
        public override Guid AlternateUnitOfMeasureUID {
            get {
                if (this.ProgressItem == null) {
                    return Guid.Empty;
                }
                return this.ProgressItem.AlternateUnitOfMeasureUID;
            }
            set {
                base.AlternateUnitOfMeasureUID = value;
            }
        }
        [DatabaseColumn("PhaseCode", SqlDbType.NVarChar, 50, HumanReadableIndex = 3f, IsReadOnly = true, IsDatabaseColumn = false)]
        public string PhaseCode {
            get {
                if (this.ProgressItem == null)
                    return null;
                return this.ProgressItem.PhaseCode;
            }
        }
        [DatabaseColumn("IsLeaf", SqlDbType.Bit, 1, HumanReadableIndex = 4f, IsReadOnly = true, IsDatabaseColumn = false)]
        public bool IsLeaf {
            get {
                if (this.ProgressItem == null)
                    return false;
                return this.ProgressItem.IsLeaf;
            }
        }

        [DatabaseColumn("ForecastMethodChangedDate", SqlDbType.DateTime, 8, HumanReadableIndex = 200.1f, IsReadOnly = true, IsDatabaseColumn = false, UseDateTimeEditor = true)]
        public DateTime ForecastMethodChangedDate {
            get {
                if (this.ProgressItem == null)
                    return DataAccessManager.EmptyDateTime; //must be false..host UI blows on null obj
                return this.ProgressItem.ForecastMethodChangedDate;
            }
        }
        [DatabaseColumn("ForecastMethodChangedBy", SqlDbType.NVarChar, 50, HumanReadableIndex = 200.2f, IsReadOnly = true, IsDatabaseColumn = false)]
        public string ForecastMethodChangedBy {
            get {
                if (this.ProgressItem == null)
                    return null;
                return this.ProgressItem.ForecastMethodChangedBy;
            }
        }

        /// <summary>
        /// Read-only currency of the progress item; the base DefaultCurrencyProvider also points at
        /// the item.
        /// </summary>
        [DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", IsNullAllowed = false, IsCurrencyColumn = true)]
        public override Guid CurrencyUID {
            get {
                if (this.ProgressItem == null) {
                    return Guid.Empty;
                }
                return this.ProgressItem.CurrencyUID;
            }
        }

        /// <summary>
        /// A Quantity object, so callers such as CalcForecastTotalCost take its StoredValue.
        /// </summary>
        [DatabaseColumn("QuantityPlanned", SqlDbType.Float, 8, HumanReadableIndex = 11f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("QuantityPlanned", ViewDependency.IsUnitOfMeasureDependent)]
        public Quantity QuantityPlanned {
            get {
                if (this.ProgressItem == null) {
                    return ZeroQuantityObject;
                }
                return this.ProgressItem.QuantityPlanned;
            }
        }
        [DatabaseColumn("TotalCostPlanned", SqlDbType.Float, 8, HumanReadableIndex = 12f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("TotalCostPlanned", ViewDependency.IsCurrencyDependent)]
        public double TotalCostPlanned {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.TotalCostPlanned;
            }
        }
        [DatabaseColumn("UnitCostPlanned", SqlDbType.Float, 8, HumanReadableIndex = 12.1f, IsReadOnly = true, IsDatabaseColumn = false, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("UnitCostPlanned", ViewDependency.IsUnitOfMeasureAndCurrencyDependent, IsUnitValue = true)]
        public UnitQuantity UnitCostPlanned {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.UnitCostPlanned;
            }
        }
        /// <summary>
        /// Planned cost of the labor category alone, at mLaborIndex.
        /// </summary>
        [DatabaseColumn("TotalCostPlannedLabor", SqlDbType.Float, 8, HumanReadableIndex = 13f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("TotalCostPlannedLabor", ViewDependency.IsCurrencyDependent)]
        public double TotalCostPlannedLabor {
            get {
                if (this.ProgressItem == null)
                    return 0;
                // Same labor index as LaborCostActual and LaborCostForecast, so the three columns
                // compare like with like.
                return this.ProgressItem.GetTotalCostPlanned(mLaborIndex);
            }
        }
        [DatabaseColumn("ManHoursPlanned", SqlDbType.Float, 8, HumanReadableIndex = 14f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}", IsCustomSummary = true)]
        public double ManHoursPlanned {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.ManHoursPlanned;
            }
        }
        [DatabaseColumn("ManHoursPerUMPlanned", SqlDbType.Float, 8, HumanReadableIndex = 14.1f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ManHoursPerUMPlanned", ViewDependency.IsUnitOfMeasureDependent, IsUnitValue=true)]
        public UnitQuantity ManHoursPerUMPlanned {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.ManHoursPerUMPlanned;
            }
        }

        #region cbg
        [DatabaseColumn("CurrentBudgetQuantity", SqlDbType.Float, 8, HumanReadableIndex = 21f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("CurrentBudgetQuantity", ViewDependency.IsUnitOfMeasureDependent)]
        public Quantity CurrentBudgetQuantity {
            get {
                if (this.ProgressItem == null) {
                    return ZeroQuantityObject;
                }
                return this.ProgressItem.CurrentBudgetQuantity;
            }
        }
        [DatabaseColumn("CurrentBudgetTotalCost", SqlDbType.Float, 8, HumanReadableIndex = 22f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("CurrentBudgetTotalCost", ViewDependency.IsCurrencyDependent)]
        public double CurrentBudgetTotalCost {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.CurrentBudgetTotalCost;
            }
        }
        [DatabaseColumn("CurrentBudgetUnitCost", SqlDbType.Float, 8, HumanReadableIndex = 22.1f, IsDatabaseColumn = false, IsReadOnly = true, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("CurrentBudgetUnitCost", ViewDependency.IsUnitOfMeasureAndCurrencyDependent, IsUnitValue = true)]
        public virtual UnitQuantity CurrentBudgetUnitCost {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.CurrentBudgetUnitCost;
            }
        }
        [DatabaseColumn("CurrentBudgetTotalCostLabor", SqlDbType.Float, 8, HumanReadableIndex = 23f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("CurrentBudgetTotalCostLabor", ViewDependency.IsCurrencyDependent)]
        public double CurrentBudgetTotalCostLabor {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.GetCurrentBudgetTotalCost(mLaborIndex);
            }
        }
        [DatabaseColumn("CurrentBudgetManHours", SqlDbType.Float, 8, HumanReadableIndex = 24f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}", IsCustomSummary = true)]
        public double CurrentBudgetManHours {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.CurrentBudgetManHours;
            }
        }
        [DatabaseColumn("ManHoursPerUMCurrentBudget", SqlDbType.Float, 8, HumanReadableIndex = 24.1f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("ManHoursPerUMCurrentBudget", ViewDependency.IsUnitOfMeasureDependent, IsUnitValue = true)]
        public UnitQuantity ManHoursPerUMCurrentBudget {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.ManHoursPerUMCurrentBudget;
            }
        }
        #endregion

        [DatabaseColumn("QuantityComplete", SqlDbType.Float, 8, HumanReadableIndex = 31f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("QuantityComplete", ViewDependency.IsUnitOfMeasureDependent)]
        public Quantity QuantityComplete {
            get {
                if (this.ProgressItem == null) {
                    return ZeroQuantityObject;
                }
                return this.ProgressItem.QuantityComplete;
            }
        }
        [DatabaseColumn("TotalCostActual", SqlDbType.Float, 8, HumanReadableIndex = 32f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("TotalCostActual", ViewDependency.IsCurrencyDependent)]
        public double TotalCostActual {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.TotalCostActual;
            }
        }
        [DatabaseColumn("UnitCostActual", SqlDbType.Float, 8, HumanReadableIndex = 33f, IsReadOnly = true, IsDatabaseColumn = false, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("UnitCostActual", ViewDependency.IsUnitOfMeasureAndCurrencyDependent, IsUnitValue = true)]
        public UnitQuantity UnitCostActual {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.UnitCostActual;
            }
        }
        [DatabaseColumn("ManHoursComplete", SqlDbType.Float, 8, HumanReadableIndex = 34f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}", IsCustomSummary = true)]
        public double ManHoursComplete {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.ManHoursComplete;
            }
        }
        [DatabaseColumn("ManHoursPerUMAverage", SqlDbType.Float, 8, HumanReadableIndex = 34.5f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ManHoursPerUMAverage", ViewDependency.IsUnitOfMeasureDependent, IsUnitValue = true)]
        public UnitQuantity ManHoursPerUMAverage {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.ManHoursPerUMAverage;
            }
        }
        [DatabaseColumn("LaborCostActual", SqlDbType.Float, 8, HumanReadableIndex = 35f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("LaborCostActual", ViewDependency.IsCurrencyDependent)]
        public double LaborCostActual {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.GetTotalCostActual(mLaborIndex);
            }
        }
        /// <summary>
        /// Labor actual cost per completed man hour; for example, 6000 over 150 hours gives 40.
        /// </summary>
        [DatabaseColumn("LaborCostActualPerManHour", SqlDbType.Float, 8, HumanReadableIndex = 36f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.One, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("LaborCostActualPerManHour", ViewDependency.IsCurrencyDependent)]
        public double LaborCostActualPerManHour {
            get {
                return GetGoodValue(LaborCostActual / ManHoursComplete);
            }
        }
        [DatabaseColumn("QuantityRemaining", SqlDbType.Float, 8, HumanReadableIndex = 41f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("QuantityRemaining", ViewDependency.IsUnitOfMeasureDependent)]
        public Quantity QuantityRemaining {
            get {
                if (this.ProgressItem == null)
                    return ZeroQuantityObject;
                return this.ProgressItem.QuantityRemaining;
            }
        }
        [DatabaseColumn("QuantityCompletePercent", SqlDbType.Float, 8, HumanReadableIndex = 42f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percent)]
        public double QuantityCompletePercent {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.QuantityCompletePercent;
            }
        }
        [DatabaseColumn("ManHoursPlannedToDate", SqlDbType.Float, 8, HumanReadableIndex = 43f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}", IsCustomSummary = true)]
        public double ManHoursPlannedToDate {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.ManHoursPlannedToDate;
            }
        }
        /// <summary>
        /// Shows the item's PerformanceFactor under a productivity column name.
        /// </summary>
        [DatabaseColumn("ProductivityToDate", SqlDbType.Float, 8, HumanReadableIndex = 44f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Integer)]
        public double ProductivityToDate {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.PerformanceFactor;
            }
        }

        #region cbg
        [DatabaseColumn("CurrentBudgetQuantityRemaining", SqlDbType.Float, 8, HumanReadableIndex = 51f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("CurrentBudgetQuantityRemaining", ViewDependency.IsUnitOfMeasureDependent)]
        public Quantity CurrentBudgetQuantityRemaining {
            get {
                if (this.ProgressItem == null)
                    return ZeroQuantityObject;
                return this.ProgressItem.CurrentBudgetQuantityRemaining;
            }
        }
        [DatabaseColumn("CurrentBudgetQuantityCompletePercent", SqlDbType.Float, 8, HumanReadableIndex = 52f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percent)]
        public double CurrentBudgetQuantityCompletePercent {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.CurrentBudgetQuantityCompletePercent;
            }
        }
        [DatabaseColumn("CurrentBudgetManHoursToDate", SqlDbType.Float, 8, HumanReadableIndex = 43f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}", IsCustomSummary = true)]
        public double CurrentBudgetManHoursToDate {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.CurrentBudgetManHoursToDate;
            }
        }
        [DatabaseColumn("CurrentBudgetProductivityToDate", SqlDbType.Float, 8, HumanReadableIndex = 54f, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Integer)]
        public double CurrentBudgetProductivityToDate {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.CurrentBudgetPerformanceFactor;
            }
        }
        #endregion

        #endregion
        #region forecast and forceast edits

        /// <summary>
        /// True only when the job measures percent complete by current budget and its original
        /// budget is established; the productivity formulas then use current-budget hours.
        /// </summary>
        private bool ForecastIsCurrentBudget {
            get {
                return mJob.IsPercentCompleteByCurrentBudget && mJob.IsOriginalBudgetEstablished;
            }
        }
        /// <summary>
        /// Quantity used in all per-unit ETC math: the item's QuantityRemainingForDetailedETC, or a
        /// zero quantity without an item.
        /// </summary>
        private Quantity QuantityRemainingForForecastCalc {
            get {
                if (this.ProgressItem == null)
                    return ZeroQuantityObject;
                return this.ProgressItem.QuantityRemainingForDetailedETC;
            }
        }
        private double ManHoursRemainingForForecastCalc {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return SubtractWithCompare(this.ForecastIsCurrentBudget ? this.CurrentBudgetManHours : this.ManHoursPlanned, this.ManHoursComplete);
            }
        }

        /// <summary>
        /// Each editable forecast field's setter builds every category's existing value in that
        /// field's own form and passes it, with the new value, to an edit routine. Here the form is
        /// (forecast − actual) / remaining units and the driver is ETCPerUM.
        /// </summary>
        [DatabaseColumn("UnitCostEstimateToComplete", SqlDbType.Float, 8, HumanReadableIndex = 71f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.One, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("UnitCostEstimateToComplete", ViewDependency.IsUnitOfMeasureAndCurrencyDependent, IsUnitValue = true)]
        public UnitQuantity UnitCostEstimateToComplete {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.UnitCostEstimateToComplete;
            }
            set {
                double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                // Read once, outside the loop, because every category is divided by the same
                // remaining quantity.
                double remainingUMs = this.QuantityRemainingForForecastCalc.StoredValue;
                for (int i = 0; i < mNumberOfCostCategories; i++) {
                    costs[i] = SubtractWithCompare(this.ProgressItem.GetTotalCostForecast(i), this.ProgressItem.GetTotalCostActual(i)) / remainingUMs;
                }
                this.EditTotalCostValue(costs, value.StoredValue, PlugForecastDriver.ETCPerUM);
            }
        }
        /// <summary>
        /// The setter's existing values are forecast minus actual per category, with driver
        /// ETCTotal; nothing is done without an item.
        /// </summary>
        [DatabaseColumn("TotalCostEstimateToComplete", SqlDbType.Float, 8, HumanReadableIndex = 72f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("TotalCostEstimateToComplete", ViewDependency.IsCurrencyDependent)]
        public double TotalCostEstimateToComplete {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.TotalCostEstimateToComplete;
            }
            set {
                if (this.ProgressItem != null) {
                    double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        costs[i] = SubtractWithCompare(this.ProgressItem.GetTotalCostForecast(i), this.ProgressItem.GetTotalCostActual(i));
                    }
                    this.EditTotalCostValue(costs, value, PlugForecastDriver.ETCTotal);
                }
            }
        }
        /// <summary>
        /// ETC hours per remaining unit; 600 hours over 50 units give 12.
        /// </summary>
        [DatabaseColumn("ManHoursEstimateToCompletePerUM", SqlDbType.Float, 8, HumanReadableIndex = 73f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ManHoursEstimateToCompletePerUM", ViewDependency.IsUnitOfMeasureDependent, IsUnitValue = true)]
        public UnitQuantity ManHoursEstimateToCompletePerUM {
            get {
                return GetGoodValue(this.ManHoursEstimateToComplete / this.QuantityRemainingForForecastCalc);
            }
            set {
                this.EditManHoursValue(this.ManHoursEstimateToCompletePerUM.StoredValue, value.StoredValue, PlugForecastDriver.ETCPerUM);
            }
        }
        /// <summary>
        /// Forecast hours minus completed hours; values that are nearly equal give zero.
        /// </summary>
        [DatabaseColumn("ManHoursEstimateToComplete", SqlDbType.Float, 8, HumanReadableIndex = 74f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}", IsCustomSummary = true)]
        public double ManHoursEstimateToComplete {
            get {
                return SubtractWithCompare(this.ManHoursForecast, this.ManHoursComplete);
            }
            set {
                this.EditManHoursValue(this.ManHoursEstimateToComplete, value, PlugForecastDriver.ETCTotal);
            }
        }
        /// <summary>
        /// ETC labor cost per ETC hour. The setter divides each category's remaining cost by ETC
        /// hours and passes driver ETCPerManHour.
        /// </summary>
        [DatabaseColumn("LaborCostEstimateToCompletePerManHour", SqlDbType.Float, 8, HumanReadableIndex = 75f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.One, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("LaborCostEstimateToCompletePerManHour", ViewDependency.IsCurrencyDependent)]
        public double LaborCostEstimateToCompletePerManHour {
            get {
                return GetGoodValue(this.LaborCostEstimateToComplete / this.ManHoursEstimateToComplete);
            }
            set {
                double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                for (int i = 0; i < mNumberOfCostCategories; i++) {
                    costs[i] = SubtractWithCompare(this.ProgressItem.GetTotalCostForecast(i), this.ProgressItem.GetTotalCostActual(i)) / this.ManHoursEstimateToComplete;
                }
                this.EditLaborCostValue(costs, value, PlugForecastDriver.ETCPerManHour);
            }
        }

        /// <summary>
        /// Labor forecast minus labor actual. The setter passes every category's remaining cost
        /// with driver ETCTotal.
        /// </summary>
        [DatabaseColumn("LaborCostEstimateToComplete", SqlDbType.Float, 8, HumanReadableIndex = 76f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("LaborCostEstimateToComplete", ViewDependency.IsCurrencyDependent)]
        public double LaborCostEstimateToComplete {
            get {
                return SubtractWithCompare(this.LaborCostForecast, this.LaborCostActual);
            }
            set {
                if (this.ProgressItem != null) {
                    double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        costs[i] = SubtractWithCompare(this.ProgressItem.GetTotalCostForecast(i), this.ProgressItem.GetTotalCostActual(i));
                    }
                    this.EditLaborCostValue(costs, value, PlugForecastDriver.ETCTotal);
                }
            }
        }
        /// <summary>
        /// Remaining earnable hours over ETC hours. Example: 1000 planned, 400 to date and 500 ETC
        /// hours give 1.2.
        /// </summary>
        [DatabaseColumn("ProductivityRemaining", SqlDbType.Float, 8, HumanReadableIndex = 77f, IsDatabaseColumn = false,
            DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Integer, IsDisplayedInLookUpEdit = false)]
        public double ProductivityRemaining {
            get {
                if (ProgressItem != null) {
                    double earnedPerModeler = SubtractWithCompare(ForecastIsCurrentBudget ? CurrentBudgetManHours : ManHoursPlanned, 
                        ForecastIsCurrentBudget ? CurrentBudgetManHoursToDate : ManHoursPlannedToDate);
                    return GetGoodValue(earnedPerModeler / ManHoursEstimateToComplete);
                }
                return 0;
            }
            // Productivity edits scale labor inversely inside EditManHoursValue.
            set {
                EditManHoursValue(this.ProductivityRemaining, value, PlugForecastDriver.ETCProductivity);
            }
        }
        /// <summary>
        /// The setter's existing values are the item's per-category unit forecast costs, with
        /// driver ForecastPerUM.
        /// </summary>
        [DatabaseColumn("UnitCostForecast", SqlDbType.Float, 8, HumanReadableIndex = 81f, IsDatabaseColumn = false, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("UnitCostForecast", ViewDependency.IsUnitOfMeasureAndCurrencyDependent, IsUnitValue = true)]
        public UnitQuantity UnitCostForecast {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return this.ProgressItem.UnitCostForecast;
            }
            set {
                if (this.ProgressItem != null) {
                    double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        costs[i] = this.ProgressItem.GetUnitCostForecast(i).StoredValue;
                    }
                    this.EditTotalCostValue(costs, value.StoredValue, PlugForecastDriver.ForecastPerUM);
                }
            }
        }
        /// <summary>
        /// The setter's existing values are the item's forecast totals, with driver ForecastTotal.
        /// </summary>
        [DatabaseColumn("TotalCostForecast", SqlDbType.Float, 8, HumanReadableIndex = 82f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalCostForecast", ViewDependency.IsCurrencyDependent)]
        public double TotalCostForecast {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.TotalCostForecast;
            }
            set {
                if (this.ProgressItem != null) {
                    double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        costs[i] = this.ProgressItem.GetTotalCostForecast(i);
                    }
                    this.EditTotalCostValue(costs, value, PlugForecastDriver.ForecastTotal);
                }
            }
        }
        /// <summary>
        /// Forecast hours per planned unit; 800 over 100 gives 8.
        /// </summary>
        [DatabaseColumn("ManHoursPerUMForecast", SqlDbType.Float, 8, HumanReadableIndex = 83f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ManHoursPerUMForecast", ViewDependency.IsUnitOfMeasureDependent, IsUnitValue = true)]
        public UnitQuantity ManHoursPerUMForecast {
            get {
                if (this.ProgressItem == null)
                    return ZeroUnitQuantityObject;
                return GetGoodValue(this.ProgressItem.ManHoursForecast / this.ProgressItem.QuantityPlanned);
            }
            set {
                this.EditManHoursValue(this.ManHoursPerUMForecast.StoredValue, value.StoredValue, PlugForecastDriver.ForecastPerUM);
            }
        }
        /// <summary>
        /// Forecast hours are read from the progress item; setting them drives man hours with
        /// ForecastTotal.
        /// </summary>
        [DatabaseColumn("ManHoursForecast", SqlDbType.Float, 8, HumanReadableIndex = 84f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}", IsCustomSummary = true)]
        public double ManHoursForecast {
            get {
                if (this.ProgressItem == null)
                    return 0d;
                return this.ProgressItem.ManHoursForecast;
            }
            set {
                this.EditManHoursValue(this.ManHoursForecast, value, PlugForecastDriver.ForecastTotal);
            }
        }
        /// <summary>
        /// Labor forecast per forecast hour; for example, 8000 over 200 gives 40. The setter passes
        /// per-hour values with driver ForecastPerManHour.
        /// </summary>
        [DatabaseColumn("LaborCostPerManHourForecast", SqlDbType.Float, 8, HumanReadableIndex = 85f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.One, FieldFormat = FieldFormat.CurrencyDecimals)]
        [ViewDependentColumn("LaborCostPerManHourForecast", ViewDependency.IsCurrencyDependent)]
        public double LaborCostPerManHourForecast {
            get {
                return GetGoodValue(this.LaborCostForecast / this.ManHoursForecast);
            }
            set {
                if (this.ProgressItem != null) {
                    double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        costs[i] = GetGoodValue(this.ProgressItem.GetTotalCostForecast(i) / this.ManHoursForecast);
                    }
                    this.EditLaborCostValue(costs, value, PlugForecastDriver.ForecastPerManHour);
                }
            }
        }
        /// <summary>
        /// The item's forecast for the labor category. The setter passes all forecast totals with
        /// driver ForecastTotal.
        /// </summary>
        [DatabaseColumn("LaborCostForecast", SqlDbType.Float, 8, HumanReadableIndex = 86f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Zero, FieldFormat = FieldFormat.CurrencyDecimals, SummaryFormat = "{0:C}", IsCustomSummary = true)]
        [ViewDependentColumn("LaborCostForecast", ViewDependency.IsCurrencyDependent)]
        public double LaborCostForecast {
            get {
                if (this.ProgressItem == null)
                    return 0;
                return this.ProgressItem.GetTotalCostForecast(mLaborIndex);
            }
            set {
                if (this.ProgressItem != null) {
                    double[] costs = new double[CostCategoryManager.NumberOfCostCategories];
                    for (int i = 0; i < mNumberOfCostCategories; i++) {
                        costs[i] = this.ProgressItem.GetTotalCostForecast(i);
                    }
                    this.EditLaborCostValue(costs, value, PlugForecastDriver.ForecastTotal);
                }
            }
        }

        [DatabaseColumn("ProductivityForecast", SqlDbType.Float, 8, HumanReadableIndex = 87f, IsDatabaseColumn = false, 
            DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Integer, IsDisplayedInLookUpEdit = false)]
        public double ProductivityForecast {
            get {
                // For example, 1000 planned hours over 800 forecast gives 1.25. Current-budget
                // hours are used instead when forecasting by current budget.
                return GetGoodValue((ForecastIsCurrentBudget ? CurrentBudgetManHours : ManHoursPlanned) / this.ManHoursForecast);
            }
            // Edits go through ForecastProductivity, which EditManHoursValue scales inversely.
            set {
                EditManHoursValue(this.ProductivityForecast, value, PlugForecastDriver.ForecastProductivity);
            }
        }

        #endregion
        #region field display info
        /// <summary>
        /// The forecast method column offers the same choices as it does on the progress item.
        /// </summary>
        public override Filter GetValidChoicesFilter(ColumnInfo columnInfo) {
            if (columnInfo.mColumnName == "ForecastMethodUID" && (ProgressItem != null)) {
                return mProgressItem.GetValidChoicesFilter(columnInfo);
            }
            return base.GetValidChoicesFilter(columnInfo);
        }
        /// <summary>
        /// The progress item validates edits to the forecast method; other columns use the base.
        /// </summary>
        public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult) {
            if (columnName == "ForecastMethodUID" && (ProgressItem != null)) {
                return this.ProgressItem.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
            }
            return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
        }

        // Pass through the PhaseCode.IsLookUpDisplayField style info so this view column looks like PI
        // DevX tries to control this, and gives incorrect info to the bandewview based on a mix of this class and PlugForecastFactory (which should probably not be a passthrough....)
        public override DisplayStyle GetDisplayStyle(string columnName) {
            // Starts from the base style and only adds flags, and only when the item is already
            // cached in mProgressItem.
            DisplayStyle result = base.GetDisplayStyle(columnName);
            if (mProgressItem != null) {
                var phaseCodeColumn = "PhaseCode";
                // Copies the lookup-display flag of the item's PhaseCode column.
                if ((mProgressItem.GetDisplayStyle(phaseCodeColumn) & DisplayStyle.IsLookUpDisplayField) != 0) {
                    result |= DisplayStyle.IsLookUpDisplayField;
                }
                // Forecast columns are shown as inactive summary columns while the item's forecast
                // is not active.
                if (((ProgressItemPlugForecastFactory)(Factory)).IsForecastColumn(columnName) && !mProgressItem.IsForecastActive) {
                    result |= DisplayStyle.IsInactiveSummaryColumn;
                }
            }
            return result;
        }
        #endregion
        #region summary processing
        /// <summary>
        /// Maps this row's column name to the progress item column whose summary state it mirrors.
        /// TotalCostPlannedLabor becomes TotalCostPlanned, LaborCostForecast becomes
        /// TotalCostForecast, and ManHoursEstimateToComplete becomes ManHoursForecast. Returns
        /// false without an item.
        /// </summary>
        public override bool IsReadyForCustomSummary(string columnName, bool isUnitOfMeasureDependent, bool isCollapsed) {
            string piFactColumnName;
            if (columnName == "ManHoursEstimateToComplete") {
                piFactColumnName = "ManHoursForecast";
            } else if (columnName.EndsWith("Labor")) {
                piFactColumnName = columnName.Substring(0, columnName.Length - "Labor".Length);
            } else if (columnName.StartsWith("Labor")) {
                piFactColumnName = "Total" + columnName.Substring("Labor".Length);
            } else {
                piFactColumnName = columnName; //or strip off 'Labor' if present
            }
            return (this.ProgressItem != null && this.ProgressItem.IsReadyForCustomSummary(piFactColumnName, isUnitOfMeasureDependent, isCollapsed));
        }

        /// <summary>
        /// The base value is the default. With an item, the two ETC columns are the item's forecast
        /// summary minus its actual summary, and the labor columns map to the item's top-level
        /// category columns at index 0.
        /// </summary>
        public override object GetPropertyValueForCustomSummary(ColumnInfo info, bool isCollapsed) {
            object result = base.GetPropertyValueForCustomSummary(info, isCollapsed);
            if (this.ProgressItem != null) {
                if (info.mColumnName == "LaborCostEstimateToComplete") {
                    double estimate = (double)this.ProgressItem.GetPropertyValueForCustomSummary(GetProgressItemColumnInfo("_TopLevelCategoryTotalCostForecast@0"), isCollapsed);
                    double actual = (double)this.ProgressItem.GetPropertyValueForCustomSummary(GetProgressItemColumnInfo("_TopLevelCategoryTotalCostActual@0"), isCollapsed);
                    result = estimate - actual;
                } else if (info.mColumnName == "ManHoursEstimateToComplete") {
                    double estimate = (double)this.ProgressItem.GetPropertyValueForCustomSummary(GetProgressItemColumnInfo("ManHoursForecast"), isCollapsed);
                    double actual = (double)this.ProgressItem.GetPropertyValueForCustomSummary(GetProgressItemColumnInfo("ManHoursComplete"), isCollapsed);
                    result = estimate - actual;
                } else {
                    string piFactColumnName;
                    if (info.mColumnName == "TotalCostPlannedLabor") {
                        piFactColumnName = "_TopLevelCategoryTotalCostPlanned@0";
                    } else if (info.mColumnName == "CurrentBudgetTotalCostLabor") {
                        piFactColumnName = "_TopLevelCategoryCurrentBudgetTotalCost@0";
                    } else if (info.mColumnName == "LaborCostForecast") {
                        piFactColumnName = "_TopLevelCategoryTotalCostForecast@0";
                    } else if (info.mColumnName == "LaborCostActual") {
                        piFactColumnName = "_TopLevelCategoryTotalCostActual@0";
                    } else {
                        piFactColumnName = info.mColumnName;
                    }
                    // Any other column name is asked of the progress item unchanged.
                    result = this.ProgressItem.GetPropertyValueForCustomSummary(GetProgressItemColumnInfo(piFactColumnName), isCollapsed);
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the cached field; callers check the ProgressItem property first, which fills it.
        /// </summary>
        private ColumnInfo GetProgressItemColumnInfo(string fieldName) {
            return mProgressItem.Factory.GetColumnInfo(fieldName);
        }
        #endregion summary processing

        #region calc helpers
        /// <summary>
        /// Near-zero test with an absolute tolerance of 1e-20. It decides between splitting and
        /// scaling, and whether scaling is skipped.
        /// </summary>
        internal bool IsZero2(double val) {
            return Math.Abs(val) <= 1e-20;
        }

        /// <summary>
        /// Subtraction that returns exactly zero when the difference is below 1e-10 of the
        /// operands' combined size. Example: 1000.0000001 − 1000 is 1e-7, and 1e-7 / 2000 is 5e-11,
        /// so the result is 0.
        /// </summary>
        internal static double SubtractWithCompare(double value1, double value2) {
            double result = value1 - value2;
            // The non-zero test also keeps 0 − 0 from dividing zero by zero.
            if (result != 0 && Math.Abs(result) / (Math.Abs(value1) + Math.Abs(value2)) < 1e-10) {
                result = 0; //remove micro adjustment
            }
            return result;
        }
        #endregion helpers

        /// <summary>
        /// Date-filtered values take priority; currency-dependent doubles among them are converted
        /// for the currency displayed in this column.
        /// </summary>
        protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName) {
            bool dummy;
            object result = GetDateFilteredValue(info, columnName, out dummy);
            if (dummy) {
                if (info.mIsCurrencyDependentColumn && result is double) {
                    ICurrency currency = GetDisplayedCurrency(info.mColumnName);
                    result = CurrencyValue.GetDisplayValue((double)result, currency);
                }
                return result;
            }
            return base.GetDisplayColumnValueEx(info, columnName);
        }

        /// <summary>
        /// While the date filter is active, non-indexed columns are looked up by name and indexed
        /// columns by getter method name plus index. handled reports whether the filter supplied
        /// the value; when it did not, the result is DBNull.Value.
        /// </summary>
        internal object GetDateFilteredValue(ColumnInfo info, string columnName, out bool handled) {
            object result = DBNull.Value;
            handled = false;
            if (this.DateFilteredValues != null && this.DateFilteredValues.IsActive) {
                if (info == null || info.mIndex < 0) {
                    if (ProgressItemPlugForecastDateFilteredValues.FieldExists(columnName)) {
                        result = this.DateFilteredValues.GetValue(columnName);
                        handled = true;
                    }
                } else { 
                    string methodName = info.mGetMethodInfo.Name;
                    if (ProgressItemPlugForecastDateFilteredValues.CategoryMethodExists(methodName)) {
                        result = this.DateFilteredValues.GetCategoryValue(methodName, info.mIndex);
                        handled = true;
                    }
                }
            }
            if (handled) {
                // Empty dates become null; other dates are shown in local time, and time-only
                // columns as a long time string.
                if (info != null && info.mDotNetType == typeof(DateTime) && result != null) {
                    DateTime emptyDateTime = DataAccessManager.EmptyDateTime;
                    if (emptyDateTime.Equals(result)) {
                        result = null;
                    } else if (!info.IsDateOnly) {
                        result = ((DateTime)result).ToLocalTime();
                        if (info.IsTimeOnly) {
                            result = ((DateTime)result).ToLongTimeString();
                        }
                    }
                } else if (result is IViewDependentValue) {
                    // View-dependent values are reduced to their display value.
                    result = ((IViewDependentValue)result).DisplayValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Null when the filter is inactive or was never created.
        /// </summary>
        public double[] GetDateFilteredForecastTotalCosts() {
            if (this.DateFilteredValues != null && this.DateFilteredValues.IsActive) {
                return this.DateFilteredValues.GetDateFilteredForecastTotalCosts();
            } else {
                return null;
            }
        }

        /// <summary>
        /// Zero when the filter is inactive or was never created.
        /// </summary>
        public double GetDateFilteredManHoursForecast() {
            if (this.DateFilteredValues != null && this.DateFilteredValues.IsActive) {
                return this.DateFilteredValues.GetDateFilteredManHoursForecast();
            } else {
                return 0;
            }
        }
    }
}
