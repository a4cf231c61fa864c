/*
 * Extends ProgressItem with a routine that applies an incoming ForecastValues bundle to the item,
 * and with three families of rate columns. The routine writes the forecast-method columns and then
 * either removes the plug forecast or updates its man hours and total costs. It then asks for a
 * recalculation and flips the forecast history record between deleted and newly created, all
 * inside one BatchHelper scope. The rate columns cover days per UM, UM per day and shifts per UM.
 * Each is read through a GetGood* helper and written through SetColumnValueDirect under a string
 * column key.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.PayItemServices;
using TalvoNix.QuoteServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.ResourceServices;


namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem:
        BusinessObject,
        IComparable<ProgressItem>,
        ICollapsibleItem,
        IProductionValues
    {
        #region Universal (FlexForecast) Conversions

        /// <summary>
        /// Returns the history item left standing after the call. That is null when a history item
        /// was passed in, because that item is deleted, or a newly created item when null was
        /// passed. For example, calling with null yields item X, and calling again with X deletes X
        /// and returns null. Callers must therefore keep the returned value, not the argument they
        /// passed.
        /// </summary>
        private ForecastHistoryItem UpdateForecastValuesCore(ForecastValues values, ForecastHistoryItem historyItem){
            // The helper is built from this item's job, its own factory and the plug forecast,
            // forecast history and employment factories. Every column write, deletion and request
            // below runs while it is alive. It is disposed when the block ends, which happens
            // after the return value has already been computed.
            using (var helper = new BatchHelper(
                mJob,
                mFactory,
                ProgressItemPlugForecastFactory.GetFactory(),
                ForecastHistoryItemFactory.GetFactory(),
                EmploymentFactory.GetFactory()
            )) {
            
                // The method UID and the UID of the user who chose it are written as a pair, and
                // only when the bundle flags the method as set. A bundle without that flag leaves
                // both stored values as they were.
                if (values.IsForecastMethodUid) {
                    SetColumnValueDirect("ForecastMethodUID", values.ForecastMethodUid);
                    SetColumnValueDirect("ForecastMethodByUserUID", values.ForecastMethodByUserUid);
                }

                // Unlike the method UID and the notes, the changed date and changed-by columns are
                // written on every call. Even a bundle that changes nothing else overwrites them
                // with whatever values it carries.
                SetColumnValueDirect("ForecastMethodChangedDate", values.ForecastMethodChangedDate);
                SetColumnValueDirect("ForecastMethodChangedBy", values.ForecastMethodChangedBy);

                // Notes are optional here. Without the flag the previous notes stay, so replacing
                // them, even with empty text, needs the flag set on the bundle.
                if (values.IsForecastMethodChangeNotes)
                    SetColumnValueDirect("ForecastMethodChangeNotes", values.ForecastMethodChangeNotes);

                // Deletion takes priority over updating. If the item has a plug forecast and the
                // bundle has none, the plug is deleted and the man-hours and total-cost flags are
                // ignored even when set. In every other combination, including an item that has no
                // plug yet, the update branch runs as soon as either flag is set.
                if (HasPlugForecast && !values.HasPlugForecast)
                    DeletePlugForecast();
                else if (values.IsManHoursForecast || values.IsPlugForecastTotalCosts)
                {
                    // Both values are written even when only one flag is set, so the unflagged one
                    // is taken from the bundle as it stands. Man hours are assigned before
                    // RecalculateForecast runs, and total costs are written after it, so the cost
                    // value is the last thing set in this branch.
                    ManHoursForecastPlug = values.ManHoursForecast;
                    RecalculateForecast();
                    SetPlugForecastTotalCosts(values.PlugForecastTotalCosts);
                }

                // This runs on every path, whether the plug was deleted, updated or left alone.
                // RecalculateForecast above runs only in the update branch.
                RequestRecalculation();

                // The history record is toggled, not edited. An existing record is deleted, with
                // this item and true passed to Delete, and the local reference is cleared so that
                // null is what gets requested and returned.
                if (historyItem != null)
                {
                    historyItem.Delete(this, true);
                    historyItem = null;
                }
                else
                    historyItem = ForecastHistoryItemFactory.GetFactory().CreateForecastHistoryItem(mJob, this);

                // On the delete path this is called with null; on the create path it receives the
                // new record from the factory.
                RequestForecastHistory(historyItem);

                // Returning inside the using block still disposes the helper once the value has
                // been captured, so the caller receives the item only after the batch scope has
                // closed.
                return historyItem;

            } // using helper
        }

        #endregion

        #region Days Per UM columns

        /// <summary>
        /// Days-per-UM family: fourteen columns covering planned, current budget, average, range,
        /// most recent and forecast values, with variance and variance-percent columns against both
        /// average and most recent. Every column in this file sets IsDatabaseColumn = false. The
        /// name in the DatabaseColumn attribute, the ViewDependentColumn attribute, the getter key
        /// and the setter key must stay identical, because nothing links them at compile time.
        /// </summary>
        [DatabaseColumn("DaysPerUMPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("DaysPerUMPlanned", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMPlanned
        {
            // Returns a UnitQuantity, and the view attribute sets IsUnitValue = true, as does
            // every non-percent column in this family and in the shifts family. The UM-per-day
            // family returns Quantity and leaves that flag unset.
            get { return GetGoodUnitQuantityValue("DaysPerUMPlanned"); }
            // The setter stores whatever UnitQuantity is passed under the same key the getter
            // reads. The four rate columns that follow repeat this exact get/set pattern with only
            // the key changed.
            set { SetColumnValueDirect("DaysPerUMPlanned", value); }
        }

        [DatabaseColumn("DaysPerUMCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("DaysPerUMCurrentBudget", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMCurrentBudget
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMCurrentBudget"); }
            set { SetColumnValueDirect("DaysPerUMCurrentBudget", value); }
        }

        [DatabaseColumn("DaysPerUMAverage", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("DaysPerUMAverage", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMAverage
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMAverage"); }
            set { SetColumnValueDirect("DaysPerUMAverage", value); }
        }

        /// <summary>
        /// The range column has the same attribute settings as the average column, including being
        /// hidden from look-up edits and depending on ShowSidewalkColumn.
        /// </summary>
        [DatabaseColumn("DaysPerUMAverageRange", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("DaysPerUMAverageRange", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMAverageRange
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMAverageRange"); }
            set { SetColumnValueDirect("DaysPerUMAverageRange", value); }
        }

        /// <summary>
        /// Variance columns omit IsDisplayedInLookUpEdit = false, which the planned, budget,
        /// average, range, most recent and forecast columns all set. They therefore take whatever
        /// default that attribute property has.
        /// </summary>
        [DatabaseColumn("DaysPerUMAverageVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("DaysPerUMAverageVariance", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMAverageVariance
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMAverageVariance"); }
            set { SetColumnValueDirect("DaysPerUMAverageVariance", value); }
        }

        /// <summary>
        /// Percent columns are plain doubles with three-decimal precision and the
        /// OneHundredPercentIndicator format. They carry no ViewDependentColumn attribute, so
        /// unlike their neighbours they are not declared dependent on ShowSidewalkColumn.
        /// </summary>
        [DatabaseColumn("DaysPerUMAverageVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double DaysPerUMAverageVariancePercent
        {
            // Read through GetGoodDoubleValue rather than a quantity helper, matching the double
            // property type. Changing the property to a quantity type would also require changing
            // this helper.
            get { return GetGoodDoubleValue("DaysPerUMAverageVariancePercent"); }
            set { SetColumnValueDirect("DaysPerUMAverageVariancePercent", value); }
        }

        /// <summary>
        /// This pair repeats the average variance and percent columns with a CurrentBudget suffix
        /// and identical attributes. An edit that renames one of these must change the key in all
        /// three places it appears.
        /// </summary>
        [DatabaseColumn("DaysPerUMAverageVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("DaysPerUMAverageVarianceCurrentBudget", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMAverageVarianceCurrentBudget
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMAverageVarianceCurrentBudget"); }
            set { SetColumnValueDirect("DaysPerUMAverageVarianceCurrentBudget", value); }
        }

        [DatabaseColumn("DaysPerUMAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double DaysPerUMAverageVariancePercentCurrentBudget
        {
            get { return GetGoodDoubleValue("DaysPerUMAverageVariancePercentCurrentBudget"); }
            set { SetColumnValueDirect("DaysPerUMAverageVariancePercentCurrentBudget", value); }
        }

        /// <summary>
        /// The most-recent block follows the average block's pattern. The base value is hidden from
        /// look-up edits, its variance is not, and its percent columns are doubles without a view
        /// attribute.
        /// </summary>
        [DatabaseColumn("DaysPerUMMostRecent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("DaysPerUMMostRecent", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMMostRecent
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMMostRecent"); }
            set { SetColumnValueDirect("DaysPerUMMostRecent", value); }
        }

        [DatabaseColumn("DaysPerUMMostRecentVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("DaysPerUMMostRecentVariance", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMMostRecentVariance
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMMostRecentVariance"); }
            set { SetColumnValueDirect("DaysPerUMMostRecentVariance", value); }
        }

        [DatabaseColumn("DaysPerUMMostRecentVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double DaysPerUMMostRecentVariancePercent
        {
            get { return GetGoodDoubleValue("DaysPerUMMostRecentVariancePercent"); }
            set { SetColumnValueDirect("DaysPerUMMostRecentVariancePercent", value); }
        }

        [DatabaseColumn("DaysPerUMMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("DaysPerUMMostRecentVarianceCurrentBudget", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMMostRecentVarianceCurrentBudget
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMMostRecentVarianceCurrentBudget"); }
            set { SetColumnValueDirect("DaysPerUMMostRecentVarianceCurrentBudget", value); }
        }

        /// <summary>
        /// This is the last percent column in the days family. Its key is the longest in the group,
        /// so a mismatch between the attribute name and the accessor keys is easy to miss when
        /// editing.
        /// </summary>
        [DatabaseColumn("DaysPerUMMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double DaysPerUMMostRecentVariancePercentCurrentBudget
        {
            get { return GetGoodDoubleValue("DaysPerUMMostRecentVariancePercentCurrentBudget"); }
            set { SetColumnValueDirect("DaysPerUMMostRecentVariancePercentCurrentBudget", value); }
        }

        /// <summary>
        /// The forecast rate column uses the same settings as the planned and budget columns:
        /// two-decimal precision and hidden from look-up edits.
        /// </summary>
        [DatabaseColumn("DaysPerUMForecast", SqlDbType.Float, 8, IsDatabaseColumn = false,
            DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("DaysPerUMForecast", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity DaysPerUMForecast
        {
            get { return GetGoodUnitQuantityValue("DaysPerUMForecast"); }
            set { SetColumnValueDirect("DaysPerUMForecast", value); }
        } 

        #endregion

        #region UM Per Day columns
        
        /// <summary>
        /// UM-per-day family: the same fourteen column kinds as days per UM. Values here are
        /// Quantity and are read through GetGoodQuantityValue, and the view attributes leave
        /// IsUnitValue unset.
        /// </summary>
        [DatabaseColumn("UMPerDayPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UMPerDayPlanned", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayPlanned
        {
            // The getter and setter share the literal key, and the setter stores the Quantity
            // passed in. The same pairing is repeated for each member of this family.
            get { return GetGoodQuantityValue("UMPerDayPlanned"); }
            set { SetColumnValueDirect("UMPerDayPlanned", value); }
        }

        [DatabaseColumn("UMPerDayCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UMPerDayCurrentBudget", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayCurrentBudget
        {
            get { return GetGoodQuantityValue("UMPerDayCurrentBudget"); }
            set { SetColumnValueDirect("UMPerDayCurrentBudget", value); }
        }

        [DatabaseColumn("UMPerDayAverage", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UMPerDayAverage", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayAverage
        {
            get { return GetGoodQuantityValue("UMPerDayAverage"); }
            set { SetColumnValueDirect("UMPerDayAverage", value); }
        }

        [DatabaseColumn("UMPerDayAverageRange", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UMPerDayAverageRange", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayAverageRange
        {
            get { return GetGoodQuantityValue("UMPerDayAverageRange"); }
            set { SetColumnValueDirect("UMPerDayAverageRange", value); }
        }

        /// <summary>
        /// As in the other families, variance columns keep the default for IsDisplayedInLookUpEdit,
        /// while the base, range and forecast values set it to false.
        /// </summary>
        [DatabaseColumn("UMPerDayAverageVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("UMPerDayAverageVariance", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayAverageVariance
        {
            get { return GetGoodQuantityValue("UMPerDayAverageVariance"); }
            set { SetColumnValueDirect("UMPerDayAverageVariance", value); }
        }

        /// <summary>
        /// Percent columns in this family are doubles with three-decimal precision and no view
        /// attribute, identical in form to the days-per-UM percent columns.
        /// </summary>
        [DatabaseColumn("UMPerDayAverageVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double UMPerDayAverageVariancePercent
        {
            get { return GetGoodDoubleValue("UMPerDayAverageVariancePercent"); }
            set { SetColumnValueDirect("UMPerDayAverageVariancePercent", value); }
        }

        /// <summary>
        /// The CurrentBudget variance column is a Quantity like the plain variance, with
        /// two-decimal precision and a ShowSidewalkColumn dependency.
        /// </summary>
        [DatabaseColumn("UMPerDayAverageVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("UMPerDayAverageVarianceCurrentBudget", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayAverageVarianceCurrentBudget
        {
            get { return GetGoodQuantityValue("UMPerDayAverageVarianceCurrentBudget"); }
            set { SetColumnValueDirect("UMPerDayAverageVarianceCurrentBudget", value); }
        }

        [DatabaseColumn("UMPerDayAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double UMPerDayAverageVariancePercentCurrentBudget
        {
            get { return GetGoodDoubleValue("UMPerDayAverageVariancePercentCurrentBudget"); }
            set { SetColumnValueDirect("UMPerDayAverageVariancePercentCurrentBudget", value); }
        }

        /// <summary>
        /// Most-recent values mirror the average block: the base value is hidden from look-up
        /// edits, followed by its variance, percent and current-budget counterparts.
        /// </summary>
        [DatabaseColumn("UMPerDayMostRecent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UMPerDayMostRecent", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayMostRecent
        {
            get { return GetGoodQuantityValue("UMPerDayMostRecent"); }
            set { SetColumnValueDirect("UMPerDayMostRecent", value); }
        }

        [DatabaseColumn("UMPerDayMostRecentVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("UMPerDayMostRecentVariance", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayMostRecentVariance
        {
            get { return GetGoodQuantityValue("UMPerDayMostRecentVariance"); }
            set { SetColumnValueDirect("UMPerDayMostRecentVariance", value); }
        }

        [DatabaseColumn("UMPerDayMostRecentVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double UMPerDayMostRecentVariancePercent
        {
            get { return GetGoodDoubleValue("UMPerDayMostRecentVariancePercent"); }
            set { SetColumnValueDirect("UMPerDayMostRecentVariancePercent", value); }
        }

        [DatabaseColumn("UMPerDayMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("UMPerDayMostRecentVarianceCurrentBudget", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayMostRecentVarianceCurrentBudget
        {
            get { return GetGoodQuantityValue("UMPerDayMostRecentVarianceCurrentBudget"); }
            set { SetColumnValueDirect("UMPerDayMostRecentVarianceCurrentBudget", value); }
        }

        [DatabaseColumn("UMPerDayMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double UMPerDayMostRecentVariancePercentCurrentBudget
        {
            get { return GetGoodDoubleValue("UMPerDayMostRecentVariancePercentCurrentBudget"); }
            set { SetColumnValueDirect("UMPerDayMostRecentVariancePercentCurrentBudget", value); }
        }

        /// <summary>
        /// The forecast column closes the family with two-decimal precision and is hidden from
        /// look-up edits, matching the planned column's settings.
        /// </summary>
        [DatabaseColumn("UMPerDayForecast", SqlDbType.Float, 8, IsDatabaseColumn = false,
            DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UMPerDayForecast", ViewDependency.ShowSidewalkColumn)]
        public Quantity UMPerDayForecast
        {
            get { return GetGoodQuantityValue("UMPerDayForecast"); }
            set { SetColumnValueDirect("UMPerDayForecast", value); }
        } 

        #endregion

        #region Shifts Per UM columns

        /// <summary>
        /// Shifts-per-UM family: the same fourteen column kinds again, typed as UnitQuantity with
        /// IsUnitValue = true like the days-per-UM family, and read through
        /// GetGoodUnitQuantityValue.
        /// </summary>
        [DatabaseColumn("ShiftsPerUMPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("ShiftsPerUMPlanned", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMPlanned
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMPlanned"); }
            set { SetColumnValueDirect("ShiftsPerUMPlanned", value); }
        }

        [DatabaseColumn("ShiftsPerUMCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("ShiftsPerUMCurrentBudget", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMCurrentBudget
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMCurrentBudget"); }
            set { SetColumnValueDirect("ShiftsPerUMCurrentBudget", value); }
        }

        [DatabaseColumn("ShiftsPerUMAverage", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("ShiftsPerUMAverage", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMAverage
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMAverage"); }
            set { SetColumnValueDirect("ShiftsPerUMAverage", value); }
        }

        [DatabaseColumn("ShiftsPerUMAverageRange", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("ShiftsPerUMAverageRange", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMAverageRange
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMAverageRange"); }
            set { SetColumnValueDirect("ShiftsPerUMAverageRange", value); }
        }

        /// <summary>
        /// Shifts variance columns keep the default IsDisplayedInLookUpEdit, consistent with the
        /// variance columns in the other two families.
        /// </summary>
        [DatabaseColumn("ShiftsPerUMAverageVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ShiftsPerUMAverageVariance", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMAverageVariance
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMAverageVariance"); }
            set { SetColumnValueDirect("ShiftsPerUMAverageVariance", value); }
        }

        /// <summary>
        /// This percent column is a double with no view attribute. Its three-decimal precision is
        /// one digit finer than the two decimals used by the quantity columns.
        /// </summary>
        [DatabaseColumn("ShiftsPerUMAverageVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double ShiftsPerUMAverageVariancePercent
        {
            get { return GetGoodDoubleValue("ShiftsPerUMAverageVariancePercent"); }
            set { SetColumnValueDirect("ShiftsPerUMAverageVariancePercent", value); }
        }

        [DatabaseColumn("ShiftsPerUMAverageVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ShiftsPerUMAverageVarianceCurrentBudget", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMAverageVarianceCurrentBudget
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMAverageVarianceCurrentBudget"); }
            set { SetColumnValueDirect("ShiftsPerUMAverageVarianceCurrentBudget", value); }
        }

        [DatabaseColumn("ShiftsPerUMAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double ShiftsPerUMAverageVariancePercentCurrentBudget
        {
            get { return GetGoodDoubleValue("ShiftsPerUMAverageVariancePercentCurrentBudget"); }
            set { SetColumnValueDirect("ShiftsPerUMAverageVariancePercentCurrentBudget", value); }
        }

        /// <summary>
        /// Most-recent shifts value, hidden from look-up edits like the planned, budget, average
        /// and range shifts columns.
        /// </summary>
        [DatabaseColumn("ShiftsPerUMMostRecent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("ShiftsPerUMMostRecent", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMMostRecent
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMMostRecent"); }
            set { SetColumnValueDirect("ShiftsPerUMMostRecent", value); }
        }

        [DatabaseColumn("ShiftsPerUMMostRecentVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ShiftsPerUMMostRecentVariance", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMMostRecentVariance
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMMostRecentVariance"); }
            set { SetColumnValueDirect("ShiftsPerUMMostRecentVariance", value); }
        }

        [DatabaseColumn("ShiftsPerUMMostRecentVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double ShiftsPerUMMostRecentVariancePercent
        {
            get { return GetGoodDoubleValue("ShiftsPerUMMostRecentVariancePercent"); }
            set { SetColumnValueDirect("ShiftsPerUMMostRecentVariancePercent", value); }
        }

        [DatabaseColumn("ShiftsPerUMMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn("ShiftsPerUMMostRecentVarianceCurrentBudget", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMMostRecentVarianceCurrentBudget
        {
            get { return GetGoodUnitQuantityValue("ShiftsPerUMMostRecentVarianceCurrentBudget"); }
            set { SetColumnValueDirect("ShiftsPerUMMostRecentVarianceCurrentBudget", value); }
        }

        /// <summary>
        /// The final percent column in the file, with the same form as every other percent column:
        /// a double, three decimals and the OneHundredPercentIndicator format.
        /// </summary>
        [DatabaseColumn("ShiftsPerUMMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false,
             DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.OneHundredPercentIndicator)]
        public double ShiftsPerUMMostRecentVariancePercentCurrentBudget
        {
            get { return GetGoodDoubleValue("ShiftsPerUMMostRecentVariancePercentCurrentBudget"); }
            set { SetColumnValueDirect("ShiftsPerUMMostRecentVariancePercentCurrentBudget", value); }
        }

        /// <summary>
        /// The shifts forecast column, configured like the forecast columns of the other two
        /// families apart from its UnitQuantity type and IsUnitValue flag.
        /// </summary>
        [DatabaseColumn("ShiftsPerUMForecast", SqlDbType.Float, 8, IsDatabaseColumn = false,
            DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("ShiftsPerUMForecast", ViewDependency.ShowSidewalkColumn, IsUnitValue = true)]
        public UnitQuantity ShiftsPerUMForecast
        {
            // Same shared-key get/set as every other column here. The key must match the attribute
            // name above for the column to line up.
            get { return GetGoodUnitQuantityValue("ShiftsPerUMForecast"); }
            set { SetColumnValueDirect("ShiftsPerUMForecast", value); }
        } 

        #endregion
    }
}
