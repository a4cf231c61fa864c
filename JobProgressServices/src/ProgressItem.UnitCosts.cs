/*
 * Adds the unit-cost, grid-flag, as-built permission, improvement-factor and profit/loss members
 * of ProgressItem. Most properties are thin wrappers over named columns: getters read through
 * GetColumnDouble, GetColumnUnitQuantity, GetColumnBool and similar helpers, and setters write
 * through SetColumnValueDirect. The index-based methods derive unit values by dividing total-cost
 * results by a quantity, and derive variances and percents from those unit values, so each
 * variance method depends on the planned, actual, forecast or current-budget method it calls. The
 * Displayed variants repeat the same arithmetic on display values instead of stored quantities.
 * SetTotalProfitValues splits a parent's forecast revenue into this item's revenue and profit
 * columns, and SetRevenueAndProfitValuesDirect raises at most one of two profit-update
 * notifications.
 */
using System;
using System.Data;
using System.Linq;

using DevExpress.XtraEditors;

using TalvoNix.CostItemServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.JobProgressServices
{
    #region -- ProgressItem --

    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        #region Cost Member

        /// <summary>
        /// Stored column that holds a unit-cost variance percent; the index-based
        /// GetUnitCostVariancePercent computes the same kind of figure on demand rather than
        /// reading this column.
        /// </summary>
        [DatabaseColumn("UnitCostVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 70.9f, DecimalPrecision = DecimalPrecision.ThreeDecimal, FieldFormat = FieldFormat.Percent, IsDisplayedInLookUpEdit = false)]
        public double UnitCostVariancePercent
        {
            get { return GetColumnDouble("UnitCostVariancePercent"); }
            set { base.SetColumnValueDirect("UnitCostVariancePercent", value); }
        }

        /// <summary>
        /// Flagged IsDatabaseColumn = false, so this value is only held on the object through its
        /// setter; the same applies to every CurrentBudget column in this region.
        /// </summary>
        [DatabaseColumn("CurrentBudgetUnitCostVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 70.91f, DecimalPrecision = DecimalPrecision.ThreeDecimal, FieldFormat = FieldFormat.Percent, IsDisplayedInLookUpEdit = false)]
        public double CurrentBudgetUnitCostVariancePercent
        {
            get { return GetColumnDouble("CurrentBudgetUnitCostVariancePercent"); }
            set { base.SetColumnValueDirect("CurrentBudgetUnitCostVariancePercent", value); }
        }

        /// <summary>
        /// Unit-valued column: ViewDependentColumn with IsUnitValue marks it as depending on the
        /// class view unit and currency, and it is read back as a UnitQuantity.
        /// </summary>
        [DatabaseColumn("UnitCostRemaining", SqlDbType.Float, 8, FieldFormat = FieldFormat.Currency)]
        [ViewDependentColumn("UnitCostRemaining", ViewDependency.ClassViewUnitAndCurrency, IsUnitValue = true)]
        public UnitQuantity UnitCostRemaining
        {
            get { return GetColumnUnitQuantity("UnitCostRemaining"); }
            set { base.SetColumnValueDirect("UnitCostRemaining", value); }
        }

        [DatabaseColumn("CurrentBudgetUnitCostRemaining", SqlDbType.Float, 8, IsDatabaseColumn = false, FieldFormat = FieldFormat.Currency)]
        [ViewDependentColumn("CurrentBudgetUnitCostRemaining", ViewDependency.ClassViewUnitAndCurrency, IsUnitValue = true)]
        public UnitQuantity CurrentBudgetUnitCostRemaining
        {
            get { return GetColumnUnitQuantity("CurrentBudgetUnitCostRemaining"); }
            set { base.SetColumnValueDirect("CurrentBudgetUnitCostRemaining", value); }
        }

        [DatabaseColumn("UnitCostCompletePercent", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.ThreeDecimal, FieldFormat = FieldFormat.Percent)]
        public double UnitCostCompletePercent
        {
            get { return GetColumnDouble("UnitCostCompletePercent"); }
            set { base.SetColumnValueDirect("UnitCostCompletePercent", value); }
        }

        [DatabaseColumn("CurrentBudgetUnitCostCompletePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.ThreeDecimal, FieldFormat = FieldFormat.Percent)]
        public double CurrentBudgetUnitCostCompletePercent
        {
            get { return GetColumnDouble("CurrentBudgetUnitCostCompletePercent"); }
            set { base.SetColumnValueDirect("CurrentBudgetUnitCostCompletePercent", value); }
        }

        /// <summary>
        /// Stored forecast unit cost; GetUnitCostForecast(index) computes the per-unit figure from
        /// the total forecast divided by QuantityPlanned.
        /// </summary>
        [DatabaseColumn("UnitCostForecast", SqlDbType.Float, 8, HumanReadableIndex = 80.4f, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitCostForecast", ViewDependency.ClassViewUnitAndCurrency, IsUnitValue = true)]
        public UnitQuantity UnitCostForecast
        {
            get { return GetColumnUnitQuantity("UnitCostForecast"); }
            set { base.SetColumnValueDirect("UnitCostForecast", value); }
        }

        [DatabaseColumn("UnitCostForecastVariance", SqlDbType.Float, 8, HumanReadableIndex = 80.6f, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitCostForecastVariance", ViewDependency.ClassViewUnitAndCurrency, IsUnitValue = true)]
        public UnitQuantity UnitCostForecastVariance
        {
            get { return GetColumnUnitQuantity("UnitCostForecastVariance"); }
            set { base.SetColumnValueDirect("UnitCostForecastVariance", value); }
        }

        [DatabaseColumn("CurrentBudgetUnitCostForecastVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 80.61f, DecimalPrecision = DecimalPrecision.NoDecimal, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("CurrentBudgetUnitCostForecastVariance", ViewDependency.ClassViewUnitAndCurrency, IsUnitValue = true)]
        public UnitQuantity CurrentBudgetUnitCostForecastVariance
        {
            get { return GetColumnUnitQuantity("CurrentBudgetUnitCostForecastVariance"); }
            set { base.SetColumnValueDirect("CurrentBudgetUnitCostForecastVariance", value); }
        }

        [DatabaseColumn("UnitCostForecastVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 80.8f, DecimalPrecision = DecimalPrecision.ThreeDecimal, FieldFormat = FieldFormat.Percent, IsDisplayedInLookUpEdit = false)]
        public double UnitCostForecastVariancePercent
        {
            get { return GetColumnDouble("UnitCostForecastVariancePercent"); }
            set { base.SetColumnValueDirect("UnitCostForecastVariancePercent", value); }
        }

        [DatabaseColumn("CurrentBudgetUnitCostForecastVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 80.81f, DecimalPrecision = DecimalPrecision.ThreeDecimal, FieldFormat = FieldFormat.Percent, IsDisplayedInLookUpEdit = false)]
        public double CurrentBudgetUnitCostForecastVariancePercent
        {
            get { return GetColumnDouble("CurrentBudgetUnitCostForecastVariancePercent"); }
            set { base.SetColumnValueDirect("CurrentBudgetUnitCostForecastVariancePercent", value); }
        }

        /// <summary>
        /// Unit cost planned to date is the planned-to-date total divided by QuantityComplete, not
        /// by QuantityPlanned, so it is the planned cost per unit actually done. Example:
        /// planned-to-date total 600 and 50 units complete give 12.
        /// </summary>
        public UnitQuantity GetUnitCostPlannedToDate(int index)
        {
            return GetGoodValue(GetTotalCostPlannedToDate(index) / QuantityComplete);
        }

        /// <summary>
        /// Uses the same QuantityComplete divisor as GetUnitCostPlannedToDate, so the two values
        /// can be compared directly in GetUnitCostVariance.
        /// </summary>
        public UnitQuantity GetUnitCostActual(int index)
        {
            return GetGoodValue(GetTotalCostActual(index) / QuantityComplete);
        }

        /// <summary>
        /// Returns one unit cost per entry of GetTotalCostsActual, or null when QuantityComplete is
        /// zero or no totals exist, so callers must handle null rather than an empty array.
        /// </summary>
        public UnitQuantity[] GetUnitCostsActual()
        {
            // Reads the stored value once, so the zero test and every division in the lambda use
            // the same number.
            double tQuantity = QuantityComplete.StoredValue;

            // The exact zero test prevents any division by zero quantity in the loop below; the
            // method falls through to return null instead.
            if (tQuantity != 0)
            {
                double[] rTotalCosts = GetTotalCostsActual();

                if (rTotalCosts != null)
                {
                    return rTotalCosts.Select(v =>
                    {
                        // Each total is divided by the completed quantity. Example: totals [100,
                        // 0] and 20 complete give 5 for the first entry and zero for the second.
                        double tValue = GetGoodValue(v / tQuantity);

                        // Zero results map to the shared ZeroUnitQuantityObject instead of a new
                        // UnitQuantity, so the example's second entry is that shared object.
                        if (!IsZero(tValue))
                            return new UnitQuantity(this, tValue, ViewDependentValueType.TotalUnit);
                        else
                            return ZeroUnitQuantityObject;

                    }).ToArray();
                }
            }

            return null;
        }

        /// <summary>
        /// Planned minus actual, so a positive variance means the actual unit cost is below plan.
        /// Example: 12 planned and 10 actual give 2.
        /// </summary>
        public UnitQuantity GetUnitCostVariance(int index)
        {
            return GetUnitCostPlannedToDate(index) - GetUnitCostActual(index);
        }

        /// <summary>
        /// Same sign convention as GetUnitCostVariance, but measured against the current-budget
        /// earned-to-date unit cost instead of the planned-to-date one.
        /// </summary>
        public UnitQuantity GetCurrentBudgetUnitCostVariance(int index)
        {
            return GetCurrentBudgetUnitCostEarnedToDate(index) - GetUnitCostActual(index);
        }

        /// <summary>
        /// The variance is passed together with the planned-to-date unit cost it was measured from,
        /// which serves as the base of the percent.
        /// </summary>
        public double GetUnitCostVariancePercent(int index)
        {
            return GetVariancePercent(GetUnitCostVariance(index), GetUnitCostPlannedToDate(index));
        }

        public double GetCurrentBudgetUnitCostVariancePercent(int index)
        {
            return GetVariancePercent(GetCurrentBudgetUnitCostVariance(index), GetCurrentBudgetUnitCostEarnedToDate(index));
        }

        /// <summary>
        /// The forecast unit cost divides the total forecast by QuantityPlanned, because the
        /// forecast covers the whole planned scope rather than the work done so far.
        /// </summary>
        public UnitQuantity GetUnitCostForecast(int index)
        {
            return GetGoodValue(GetTotalCostForecast(index) / QuantityPlanned);
        }

        /// <summary>
        /// Planned unit cost minus forecast unit cost; a positive result means the forecast is
        /// below plan. This and the next three forecast-variance methods are private, so only code
        /// inside ProgressItem reaches them.
        /// </summary>
        private UnitQuantity GetUnitCostForecastVariance(int index)
        {
            return GetUnitCostPlanned(index) - GetUnitCostForecast(index);
        }

        /// <summary>
        /// Same as GetUnitCostForecastVariance but against the current-budget unit cost.
        /// </summary>
        private UnitQuantity GetCurrentBudgetUnitCostForecastVariance(int index)
        {
            return GetCurrentBudgetUnitCost(index) - GetUnitCostForecast(index);
        }

        private double GetUnitCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetUnitCostForecastVariance(index), GetUnitCostPlanned(index));
        }

        private double GetCurrentBudgetUnitCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetCurrentBudgetUnitCostForecastVariance(index), GetCurrentBudgetUnitCost(index));
        }

        /// <summary>
        /// Display-side counterpart of GetUnitCostPlannedToDate: it divides the displayed total by
        /// QuantityComplete and returns the DisplayValue of the result as a plain double.
        /// </summary>
        public double GetDisplayedUnitCostPlannedToDate(int index)
        {
            return GetGoodValue(GetDisplayedTotalCostPlannedToDate(index) / QuantityComplete).DisplayValue;
        }

        public double GetDisplayedUnitCostActual(int index)
        {
            return GetGoodValue(GetDisplayedTotalCostActual(index) / QuantityComplete).DisplayValue;
        }

        /// <summary>
        /// The subtraction is done on two DisplayValue doubles, so it is a difference of displayed
        /// figures, not a converted difference of stored quantities.
        /// </summary>
        public double GetDisplayedUnitCostVariance(int index)
        {
            return GetDisplayedUnitCostPlannedToDate(index) - GetDisplayedUnitCostActual(index);
        }

        public double GetDisplayedCurrentBudgetUnitCostVariance(int index)
        {
            return GetDisplayedCurrentBudgetUnitCostEarnedToDate(index) - GetDisplayedUnitCostActual(index);
        }

        public double GetDisplayedUnitCostVariancePercent(int index)
        {
            return GetVariancePercent(GetDisplayedUnitCostVariance(index), GetDisplayedUnitCostPlannedToDate(index));
        }

        public double GetDisplayedCurrentBudgetUnitCostVariancePercent(int index)
        {
            return GetVariancePercent(GetDisplayedCurrentBudgetUnitCostVariance(index), GetDisplayedCurrentBudgetUnitCostEarnedToDate(index));
        }

        /// <summary>
        /// The remaining unit cost divides by QuantityRemaining, so the remaining total is spread
        /// over the units still to do.
        /// </summary>
        public double GetDisplayedUnitCostRemaining(int index)
        {
            return GetGoodValue(GetDisplayedTotalCostRemaining(index) / QuantityRemaining).DisplayValue;
        }

        /// <summary>
        /// Uses CurrentBudgetQuantityRemaining as the divisor, matching the current-budget
        /// remaining total on top.
        /// </summary>
        public double GetDisplayedCurrentBudgetUnitCostRemaining(int index)
        {
            return GetGoodValue(GetDisplayedCurrentBudgetTotalCostRemaining(index) / CurrentBudgetQuantityRemaining).DisplayValue;
        }

        /// <summary>
        /// Passes the actual unit cost, not a variance, as the first argument of
        /// GetVariancePercent, with the planned unit cost as the second, so the result relates
        /// actual to plan.
        /// </summary>
        public double GetDisplayedUnitCostCompletePercent(int index)
        {
            return GetVariancePercent(GetDisplayedUnitCostActual(index), GetDisplayedUnitCostPlanned(index));
        }

        /// <summary>
        /// Same as GetDisplayedUnitCostCompletePercent but with the current-budget unit cost as the
        /// second argument.
        /// </summary>
        public double GetDisplayedCurrentBudgetUnitCostCompletePercent(int index)
        {
            return GetVariancePercent(GetDisplayedUnitCostActual(index), GetDisplayedCurrentBudgetUnitCost(index));
        }

        /// <summary>
        /// The display counterpart of GetUnitCostForecast also divides by QuantityPlanned.
        /// </summary>
        public double GetDisplayedUnitCostForecast(int index)
        {
            return GetGoodValue(GetDisplayedTotalCostForecast(index) / QuantityPlanned).DisplayValue;
        }

        /// <summary>
        /// The display counterparts of the private forecast-variance methods are public and work on
        /// DisplayValue doubles.
        /// </summary>
        public double GetDisplayedUnitCostForecastVariance(int index)
        {
            return GetDisplayedUnitCostPlanned(index) - GetDisplayedUnitCostForecast(index);
        }

        public double GetDisplayedCurrentBudgetUnitCostForecastVariance(int index)
        {
            return GetDisplayedCurrentBudgetUnitCost(index) - GetDisplayedUnitCostForecast(index);
        }

        public double GetDisplayedUnitCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetDisplayedUnitCostForecastVariance(index), GetDisplayedUnitCostPlanned(index));
        }

        public double GetDisplayedCurrentBudgetUnitCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetDisplayedCurrentBudgetUnitCostForecastVariance(index), GetDisplayedCurrentBudgetUnitCost(index));
        }

        #endregion Cost Member

        #region For ProgressItemGrid Member

        /// <summary>
        /// Grid-only string column, not persisted, read and written like the other columns.
        /// </summary>
        [DatabaseColumn("HiddenSort", SqlDbType.NVarChar, 100, IsDatabaseColumn = false)]
        public string HiddenSort
        {
            get { return GetColumnString("HiddenSort"); }
            set { base.SetColumnValueDirect("HiddenSort", value); }
        }

        [DatabaseColumn("HasManHoursRecorded", SqlDbType.Bit, 1)]
        public bool HasManHoursRecorded
        {
            get { return GetColumnBool("HasManHoursRecorded"); }
            set { base.SetColumnValueDirect("HasManHoursRecorded", value); }
        }

        [DatabaseColumn("HasEquipHoursRecorded", SqlDbType.Bit, 1)]
        public bool HasEquipHoursRecorded
        {
            get { return GetColumnBool("HasEquipHoursRecorded"); }
            set { base.SetColumnValueDirect("HasEquipHoursRecorded", value); }
        }

        [DatabaseColumn("HasCostsRecorded", SqlDbType.Bit, 1)]
        public bool HasCostsRecorded
        {
            get { return GetColumnBool("HasCostsRecorded"); }
            set { base.SetColumnValueDirect("HasCostsRecorded", value); }
        }

        [DatabaseColumn("HasProgressRecorded", SqlDbType.Bit, 1)]
        public bool HasProgressRecorded
        {
            get { return GetColumnBool("HasProgressRecorded"); }
            set { base.SetColumnValueDirect("HasProgressRecorded", value); }
        }

        /// <summary>
        /// Computed from the Details collection count rather than read from a column, so it has no
        /// setter and cannot be assigned.
        /// </summary>
        [DatabaseColumn("HasDetails", SqlDbType.Bit, 1, HumanReadableIndex = 3.3f, IsReadOnly = true, IsDisplayedInLookUpEdit = false, IsDatabaseColumn = false)] //Index 3.3
        public bool HasDetails
        {
            get { return (this.Details.Count > 0); }
        }

        /// <summary>
        /// This and the following HasChildren and HasParent flags are plain stored bits; nothing
        /// here derives them from the child or parent items.
        /// </summary>
        [DatabaseColumn("HasChildrenWithManHoursRecorded", SqlDbType.Bit, 1)]
        public bool HasChildrenWithManHoursRecorded
        {
            get { return GetColumnBool("HasChildrenWithManHoursRecorded"); }
            set { base.SetColumnValueDirect("HasChildrenWithManHoursRecorded", value); }
        }

        [DatabaseColumn("HasChildrenWithEquipHoursRecorded", SqlDbType.Bit, 1)]
        public bool HasChildrenWithEquipHoursRecorded
        {
            get { return GetColumnBool("HasChildrenWithEquipHoursRecorded"); }
            set { base.SetColumnValueDirect("HasChildrenWithEquipHoursRecorded", value); }
        }

        [DatabaseColumn("HasChildrenWithCostsRecorded", SqlDbType.Bit, 1)]
        public bool HasChildrenWithCostsRecorded
        {
            get { return GetColumnBool("HasChildrenWithCostsRecorded"); }
            set { base.SetColumnValueDirect("HasChildrenWithCostsRecorded", value); }
        }

        [DatabaseColumn("HasChildrenWithProgressRecorded", SqlDbType.Bit, 1)]
        public bool HasChildrenWithProgressRecorded
        {
            get { return GetColumnBool("HasChildrenWithProgressRecorded"); }
            set { base.SetColumnValueDirect("HasChildrenWithProgressRecorded", value); }
        }

        [DatabaseColumn("HasParentWithCostsRecorded", SqlDbType.Bit, 1)]
        public bool HasParentWithCostsRecorded
        {
            get { return GetColumnBool("HasParentWithCostsRecorded"); }
            set { base.SetColumnValueDirect("HasParentWithCostsRecorded", value); }
        }

        [DatabaseColumn("HasParentWithProgressRecorded", SqlDbType.Bit, 1)]
        public bool HasParentWithProgressRecorded
        {
            get { return GetColumnBool("HasParentWithProgressRecorded"); }
            set { base.SetColumnValueDirect("HasParentWithProgressRecorded", value); }
        }

        [DatabaseColumn("HasParentWithManHoursRecorded", SqlDbType.Bit, 1)]
        public bool HasParentWithManHoursRecorded
        {
            get { return GetColumnBool("HasParentWithManHoursRecorded"); }
            set { base.SetColumnValueDirect("HasParentWithManHoursRecorded", value); }
        }

        [DatabaseColumn("HasParentWithEquipHoursRecorded", SqlDbType.Bit, 1)]
        public bool HasParentWithEquipHoursRecorded
        {
            get { return GetColumnBool("HasParentWithEquipHoursRecorded"); }
            set { base.SetColumnValueDirect("HasParentWithEquipHoursRecorded", value); }
        }

        /// <summary>
        /// The stored CanRecordCosts bit is separate from GetCanRecordCosts, which derives the same
        /// idea from AllowAsBuiltChoiceId; nothing here keeps the two in step.
        /// </summary>
        [DatabaseColumn("CanRecordCosts", SqlDbType.Bit, 1)]
        public bool CanRecordCosts
        {
            get { return GetColumnBool("CanRecordCosts"); }
            set { base.SetColumnValueDirect("CanRecordCosts", value); }
        }

        [DatabaseColumn("CanRecordProgress", SqlDbType.Bit, 1)]
        public bool CanRecordProgress
        {
            get { return GetColumnBool("CanRecordProgress"); }
            set { base.SetColumnValueDirect("CanRecordProgress", value); }
        }

        [DatabaseColumn("CanParentRecordCosts", SqlDbType.Bit, 1)]
        public bool CanParentRecordCosts
        {
            get { return GetColumnBool("CanParentRecordCosts"); }
            set { base.SetColumnValueDirect("CanParentRecordCosts", value); }
        }

        [DatabaseColumn("CanParentRecordProgress", SqlDbType.Bit, 1)]
        public bool CanParentRecordProgress
        {
            get { return GetColumnBool("CanParentRecordProgress"); }
            set { base.SetColumnValueDirect("CanParentRecordProgress", value); }
        }

        [DatabaseColumn("CanChildrenRecordCosts", SqlDbType.Bit, 1)]
        public bool CanChildrenRecordCosts
        {
            get { return GetColumnBool("CanChildrenRecordCosts"); }
            set { base.SetColumnValueDirect("CanChildrenRecordCosts", value); }
        }

        [DatabaseColumn("CanChildrenRecordProgress", SqlDbType.Bit, 1)]
        public bool CanChildrenRecordProgress
        {
            get { return GetColumnBool("CanChildrenRecordProgress"); }
            set { base.SetColumnValueDirect("CanChildrenRecordProgress", value); }
        }

        /// <summary>
        /// Holds the integer value of a CostItem.AllowAsBuiltChoices member; AllowAsBuiltChoice
        /// below is its name-based view.
        /// </summary>
        [DatabaseColumn("AllowAsBuiltChoiceId", SqlDbType.Int, 4, IsEnumeration = true)]
        public int AllowAsBuiltChoiceId
        {
            get { return GetColumnInt("AllowAsBuiltChoiceId"); }
            set { base.SetColumnValueDirect("AllowAsBuiltChoiceId", value); }
        }

        /// <summary>
        /// Not persisted; it reads and writes AllowAsBuiltChoiceId through enum names.
        /// </summary>
        [DatabaseColumn("AllowAsBuiltChoice", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, HumanReadableIndex = 99999.1f, UsePredefinedValues = true, IsNullAllowed = false, IsLocalized = true)]
        public string AllowAsBuiltChoice
        {
            // Enum.GetName returns null when the id is not a defined member of
            // AllowAsBuiltChoices.
            get
            { return Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), AllowAsBuiltChoiceId); }
            set
            {
                // The old name is captured before the id changes so the update notification can
                // report both the old and the new value.
                string rOldValue = this.AllowAsBuiltChoice;

                // Case-sensitive parse. Enum.TryParse also accepts numeric strings, and an
                // unparseable value leaves the id unchanged and raises no update.
                if (Enum.TryParse(value, false, out CostItem.AllowAsBuiltChoices tValue))
                {
                    this.AllowAsBuiltChoiceId = (int)tValue;

                    // The notification is raised only after a successful parse and uses the name
                    // read back from the new id.
                    base.OnBusinessObjectUpdated("AllowAsBuiltChoice", rOldValue, this.AllowAsBuiltChoice);
                }
            }
        }

        /// <summary>
        /// True only for the CostsAndProgress and CostsOnly choices; any other id, including an
        /// undefined one, gives false.
        /// </summary>
        internal bool GetCanRecordCosts()
        {
            return ((AllowAsBuiltChoiceId == (int)CostItem.AllowAsBuiltChoices.CostsAndProgress) ||
                   (AllowAsBuiltChoiceId == (int)CostItem.AllowAsBuiltChoices.CostsOnly));
        }

        /// <summary>
        /// True only for the CostsAndProgress and ProgressOnly choices.
        /// </summary>
        internal bool GetCanRecordProgress()
        {
            return ((AllowAsBuiltChoiceId == (int)CostItem.AllowAsBuiltChoices.CostsAndProgress) ||
                    (AllowAsBuiltChoiceId == (int)CostItem.AllowAsBuiltChoices.ProgressOnly));
        }

        /// <summary>
        /// Overrides the base IsDelta with a column flagged IsDelta in its attribute.
        /// </summary>
        [DatabaseColumn("IsDelta", SqlDbType.Bit, 1, IsDelta = true)]
        public override bool IsDelta
        {
            get { return base.GetColumnBool("IsDelta"); }
            set { base.SetColumnValueDirect("IsDelta", value); }
        }

        /// <summary>
        /// Stored column, yet the attribute marks it read-only for display.
        /// </summary>
        [DatabaseColumn("IsSuspended", SqlDbType.Bit, 1, HumanReadableIndex = 3.09f, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
        public bool IsSuspended
        {
            get { return GetColumnBool("IsSuspended"); }
            set { SetColumnValueDirect("IsSuspended", value); }
        }

        /// <summary>
        /// Always true in this class and its setter discards the value; it is virtual so that
        /// derived classes can supply a real value.
        /// </summary>
        [DatabaseColumn("IsUtilized", SqlDbType.Bit, 1, IsDatabaseColumn = false, HumanReadableIndex = 3.1f, IsReadOnly = true, IsDisplayedInLookUpEdit = false)] //Index 3.1
        public virtual bool IsUtilized
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Always false here and read-only; derived classes can override it.
        /// </summary>
        [DatabaseColumn("IsAccountUtilizedByCbsRecursive", SqlDbType.Bit, 1, IsDatabaseColumn = false, HumanReadableIndex = 3.2f, IsReadOnly = true, IsDisplayedInLookUpEdit = false)] //Index 3.2
        public virtual bool IsAccountUtilizedByCbsRecursive
        {
            get { return false; }
        }

        /// <summary>
        /// The getter divides the remaining forecast cost by TotalCostForecastSLRemaining, and the
        /// setter solves the same formula for TotalCostForecast. Example: SL remaining 500, actual
        /// 300 and value 1.2 set the forecast to 900, and the getter then gives (900 - 300) / 500 =
        /// 1.2.
        /// </summary>
        [DatabaseColumn("ImprovementFactor", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.ThreeDecimal)]
        public double ImprovementFactor
        {
            get { return GetGoodValue((TotalCostForecast - TotalCostActual) / TotalCostForecastSLRemaining); }
            // Assigning this property changes TotalCostForecast, not a column of its own, so
            // forecast-dependent values follow from that write.
            set { TotalCostForecast = ((TotalCostForecastSLRemaining * value) + TotalCostActual); }
        }

        /// <summary>
        /// Remaining forecast cost per remaining unit, divided by the actual unit cost. Example:
        /// forecast 1000, actual 400 and 50 units remaining give 12 per unit; with an actual unit
        /// cost of 10 the result is 1.2.
        /// </summary>
        public double GetImprovementFactor(int index)
        {
            return GetGoodValue(GetGoodValue((GetTotalCostForecast(index) - GetTotalCostActual(index)) / QuantityRemaining) / GetUnitCostActual(index));
        }

        /// <summary>
        /// Returns the stored-value factor unchanged; it does not use the displayed totals the way
        /// the other Displayed methods do.
        /// </summary>
        public double GetDisplayedImprovementFactor(int index)
        {
            return GetImprovementFactor(index);
        }

        #endregion For ProgressItemGrid Member

        #region P/L Tabs

        //P/L-Tabs
        protected internal virtual void SetTotalProfitValues(double parentForecastRevenue, double parentTotalCostPlanned, double parentManHoursPlanned)
        {
            // The contribution share is man hours over the parent's man hours when the job uses
            // man-hour contribution, otherwise planned cost over the parent's planned cost.
            // Example: 200 of a parent's 800 planned cost gives 0.25.
            double tContribution = mJob.IsPercentCompleteByManHourContribution ? GetGoodValue(this.ManHoursPlanned / parentManHoursPlanned) : GetGoodValue(this.TotalCostPlanned / parentTotalCostPlanned);
            // Continuing the example, a parent forecast revenue of 1000 gives 250 for this item.
            double tForecastRevenue = GetGoodValue(parentForecastRevenue * tContribution);
            // QuantityCompletePercent is on a 0 to 100 scale, hence the division by 100, applied
            // after GetGoodValue. Example: 250 at 40 percent gives 100.
            double tActualRevenue = GetGoodValue(tForecastRevenue * this.QuantityCompletePercent) / 100;

            // Each profit is revenue minus the matching cost. Example: revenue 250 and planned
            // cost 200 give 50; actual revenue 100 and actual cost 80 give 20.
            double tTotalProfitPlanned = GetGoodValue(tForecastRevenue - this.TotalCostPlanned);
            double tTotalProfitActual = GetGoodValue(tActualRevenue - this.TotalCostActual);
            double tTotalProfitForecast = GetGoodValue(tForecastRevenue - this.TotalCostForecast);

            // All five values are written through one call so the profit notifications are decided
            // once for the set.
            SetRevenueAndProfitValuesDirect(tForecastRevenue, tActualRevenue, tTotalProfitPlanned, tTotalProfitActual, tTotalProfitForecast);
        }

        /// <summary>
        /// Writes the revenue and profit columns directly and then raises at most one notification:
        /// OnProfitValuesUpdated when the planned or actual profit write returns true, otherwise
        /// OnProfitForecastValuesUpdated when only the forecast write returns true.
        /// </summary>
        protected internal virtual void SetRevenueAndProfitValuesDirect(double forecastRevenue, double actualRevenue, double profitPlanned, double profitActual, double profitForecast)
        {
            // The results of the revenue writes are ignored, so a revenue change alone raises no
            // profit notification.
            base.SetColumnValueDirect("TotalForecastRevenue", forecastRevenue);
            base.SetColumnValueDirect("TotalActualRevenue", actualRevenue);

            bool tProfitPValuesSame = base.SetColumnValueDirect("TotalProfitPlanned", profitPlanned);

            // A separate if is used rather than || so the actual-profit column is always written,
            // even when the planned write already returned true.
            if (base.SetColumnValueDirect("TotalProfitActual", profitActual))
                tProfitPValuesSame = true;

            // The forecast write also always runs, but its result only matters when neither
            // planned nor actual returned true.
            bool tProfitFValuesSame = base.SetColumnValueDirect("TotalProfitForecast", profitForecast);

            //We upadte both at the same time...
            if (tProfitPValuesSame)
                OnProfitValuesUpdated();
            else
                //otherwise just forecast...
                if (tProfitFValuesSame)
                OnProfitForecastValuesUpdated();
        }

        /// <summary>
        /// Not persisted; it is filled by SetRevenueAndProfitValuesDirect or by this setter, which
        /// raises no profit notification.
        /// </summary>
        [DatabaseColumn("TotalForecastRevenue", SqlDbType.Float, 8, IsDatabaseColumn = false)]
        public double TotalForecastRevenue
        {
            get { return GetColumnDouble("TotalForecastRevenue"); }
            set { base.SetColumnValueDirect("TotalForecastRevenue", value); }
        }

        [DatabaseColumn("TotalActualRevenue", SqlDbType.Float, 8, IsDatabaseColumn = false)]
        public double TotalActualRevenue
        {
            get { return GetColumnDouble("TotalActualRevenue"); }
            set { base.SetColumnValueDirect("TotalActualRevenue", value); }
        }

        [DatabaseColumn("TotalProfitPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 100.0f, DecimalPrecision = DecimalPrecision.NoDecimal, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalProfitPlanned", ViewDependency.ViewCurrency)]
        public double TotalProfitPlanned
        {
            get { return GetColumnDouble("TotalProfitPlanned"); }
            set
            {
                // The write and any notification run inside a BatchHelper scope on mJob and
                // mFactory, which the using block disposes when the setter ends, also on an
                // exception.
                using (BatchHelper tBH = new BatchHelper(mJob, mFactory))
                {
                    // OnProfitValuesUpdated is raised only when SetColumnValueDirect returns true,
                    // the same test used in SetRevenueAndProfitValuesDirect.
                    if (base.SetColumnValueDirect("TotalProfitPlanned", value))
                        OnProfitValuesUpdated();
                }
            }
        }

        [DatabaseColumn("UnitProfitPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 101.0f, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitProfitPlanned", ViewDependency.ClassViewUnitAndCurrency, IsUnitValue = true)]
        public UnitQuantity UnitProfitPlanned
        {
            // Read-only, derived from the planned profit over QuantityPlanned. Example: profit 50
            // over 10 planned units gives 5.
            get { return GetGoodValue(this.TotalProfitPlanned / this.QuantityPlanned); }
        }

        [DatabaseColumn("TotalProfitActual", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 102.0f, DecimalPrecision = DecimalPrecision.NoDecimal, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalProfitActual", ViewDependency.ViewCurrency)]
        public double TotalProfitActual
        {
            // Setter follows the same BatchHelper and notification pattern as TotalProfitPlanned.
            get { return GetColumnDouble("TotalProfitActual"); }
            set
            {
                using (BatchHelper tBH = new BatchHelper(mJob, mFactory))
                {
                    if (base.SetColumnValueDirect("TotalProfitActual", value))
                        OnProfitValuesUpdated();
                }
            }
        }

        [DatabaseColumn("UnitProfitActual", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 103.0f, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitProfitActual", ViewDependency.ClassViewUnitAndCurrency, IsUnitValue = true)]
        public UnitQuantity UnitProfitActual
        {
            // The actual unit profit divides by QuantityComplete, so it is the profit per unit
            // done, not per unit planned.
            get { return GetGoodValue(this.TotalProfitActual / this.QuantityComplete); }
        }

        [DatabaseColumn("TotalProfitRemaining", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 104.0f, DecimalPrecision = DecimalPrecision.NoDecimal, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalProfitRemaining", ViewDependency.ViewCurrency)]
        public double TotalProfitRemaining
        {
            // This is the planned profit minus the actual profit, passed through GetGoodValue.
            get { return GetGoodValue(this.TotalProfitPlanned - this.TotalProfitActual); }
        }

        #endregion P/L Tabs
    }

    #endregion -- ProgressItem --
}
