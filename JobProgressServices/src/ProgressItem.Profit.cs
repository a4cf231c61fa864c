using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using TalvoNix.UserInterface;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.QuoteServices;
using TalvoNix.SecurityServices;
using TalvoNix.TimesheetServices;
using TalvoNix.DataFoundationServices;

namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        #region INSTANCE PROPERTIES
        #region Subtotaling and Binding Properties
        /// <summary>
        /// This property returns the Unit Profit Remaining value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("UnitProfitRemaining",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64,
            IsDatabaseColumn = false,
            HumanReadableIndex = 105f,
            FieldFormat = FieldFormat.Currency,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitProfitRemaining", ViewDependency.TotalQuantityComplete, IsUnitValue = true)]
        public UnitQuantity UnitProfitRemaining
        {
            get
            {
                // The unit figure is the remaining total spread over the remaining quantity. 6000
                // over 30 units gives 200. When QuantityRemaining is zero, the quotient goes
                // through GetGoodValue.
                return GetGoodValue(TotalProfitRemaining / QuantityRemaining);
            }
        }

        /// <summary>
        /// This property returns the Total Profit Complete Percent value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("TotalProfitCompletePercent",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64,
            IsDatabaseColumn = false,
            HumanReadableIndex = 106f,
            DecimalPrecision = DecimalPrecision.ThreeDecimalPlaces,
            FieldFormat = FieldFormat.PercentageToThreeDecimalPlaces,
            IsDisplayedInLookUpEdit = false)]
        public double TotalProfitCompletePercent
        {
            get
            {
                // The ratio is scaled to a 0–100 percentage. Actual 3000 against planned 12000
                // gives 0.25, so 25. The raw quotient passes through GetGoodValue before the
                // scaling, so that guard applies when planned is zero.
                return GetGoodValue(TotalProfitActual / TotalProfitPlanned) * 100;
            }
        }

        /// <summary>
        /// This property returns the Unit Profit Complete Percent value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("UnitProfitCompletePercent",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64,
            IsDatabaseColumn = false,
            HumanReadableIndex = 107f,
            DecimalPrecision = DecimalPrecision.ThreeDecimalPlaces,
            FieldFormat = FieldFormat.PercentageToThreeDecimalPlaces,
            IsDisplayedInLookUpEdit = false)]
        public double UnitProfitCompletePercent
        {
            get
            {
                // Both unit values are cast to Quantity before dividing, so the division uses
                // Quantity operands rather than UnitQuantity ones. The ratio is then scaled to a
                // percentage.
                return GetGoodValue((Quantity)UnitProfitActual / (Quantity)UnitProfitPlanned) * 100;
            }
        }



        /// <summary>
        /// This property returns the Total Profit Planned To Date value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("TotalProfitPlannedToDate",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64,
            IsDatabaseColumn = false,
            HumanReadableIndex = 108f,
            DecimalPrecision = DecimalPrecision.Zero,
            FieldFormat = FieldFormat.Currency,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalProfitPlannedToDate", ViewDependency.TotalCost)]
        public double TotalProfitPlannedToDate
        {
            get
            {
                // QuantityCompletePercent is on a 0–100 scale, so the product is divided by 100
                // after GetGoodValue. Planned 10000 at 40 percent complete gives 10000 × 40 / 100
                // = 4000.
                return GetGoodValue(TotalProfitPlanned * QuantityCompletePercent) / 100;
            }
        }

        /// <summary>
        /// This property returns the Unit Profit Planned To Date value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("UnitProfitPlannedToDate",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64,
            IsDatabaseColumn = false,
            HumanReadableIndex = 109f,
            FieldFormat = FieldFormat.Currency,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitProfitPlannedToDate", ViewDependency.TotalQuantityComplete, IsUnitValue = true)]
        public UnitQuantity UnitProfitPlannedToDate
        {
            get
            {
                // The planned-to-date total is spread over the quantity done so far. 4000 over 20
                // units gives 200 per unit. When QuantityComplete is zero, the quotient goes
                // through GetGoodValue.
                return GetGoodValue(TotalProfitPlannedToDate / QuantityComplete);
            }
        }



        /// <summary>
        /// This property returns the Total Profit Variance value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("TotalProfitVariance",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64, 
            IsDatabaseColumn = false,
            HumanReadableIndex = 110f,
            DecimalPrecision = DecimalPrecision.Zero,
            FieldFormat = FieldFormat.Currency,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalProfitVariance", ViewDependency.TotalCost)]
        public double TotalProfitVariance
        {
            get
            {
                // This compares planned-to-date profit with actual profit. It does not compare
                // against the full planned total, so an item that is partly complete is measured
                // only against the share that should be earned by now.
                return GetVariance(TotalProfitPlannedToDate, TotalProfitActual, false);
            }
        }

        /// <summary>
        /// This property returns the Unit Profit Variance value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("UnitProfitVariance",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64, 
            IsDatabaseColumn = false,
            HumanReadableIndex = 111f,
            FieldFormat = FieldFormat.Currency,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitProfitVariance", ViewDependency.TotalQuantityComplete, IsUnitValue = true)]
        public UnitQuantity UnitProfitVariance
        {
            get
            {
                // This is the unit counterpart of TotalProfitVariance. It uses the same
                // planned-to-date basis and the same third argument.
                return GetVariance(UnitProfitPlannedToDate, UnitProfitActual, false);
            }
        }



        /// <summary>
        /// This property returns the Total Profit Variance Percent value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("TotalProfitVariancePercent",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64, 
            IsDatabaseColumn = false,
            HumanReadableIndex = 112f,
            DecimalPrecision = DecimalPrecision.ThreeDecimalPlaces,
            FieldFormat = FieldFormat.PercentageToThreeDecimalPlaces,
            IsDisplayedInLookUpEdit = false)]
        public double TotalProfitVariancePercent
        {
            get
            {
                // The percentage is taken relative to planned-to-date profit, the same base that
                // TotalProfitVariance uses.
                return GetVariancePercent(TotalProfitVariance, TotalProfitPlannedToDate);
            }
        }

        /// <summary>
        /// This property returns the Unit Profit Variance Percent value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("UnitProfitVariancePercent",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64, 
            IsDatabaseColumn = false,
            HumanReadableIndex = 113f,
            DecimalPrecision = DecimalPrecision.ThreeDecimalPlaces,
            FieldFormat = FieldFormat.PercentageToThreeDecimalPlaces,
            IsDisplayedInLookUpEdit = false)]
        public double UnitProfitVariancePercent
        {
            get
            {
                // Both unit values are cast to Quantity so that GetVariancePercent receives the
                // same kind of operands as the total version.
                return GetVariancePercent((Quantity)UnitProfitVariance, (Quantity)UnitProfitPlannedToDate);
            }
        }



        /// <summary>
        /// This property returns the Total Profit Forecast value
        /// for this Progress Item.
        /// 
        /// When setting this value, the total value of this Progress Item will update without changing the forecast.
        /// To update the forecast, please us the ForecastTotal property.
        /// </summary>
        [DatabaseColumn("TotalProfitForecast",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64, 
            IsDatabaseColumn = false,
            HumanReadableIndex = 114f,
            DecimalPrecision = DecimalPrecision.Zero,
            FieldFormat = FieldFormat.Currency,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalProfitForecast", ViewDependency.TotalCost)]
        public double TotalProfitForecast
        {
            get
            {
                // The forecast is a stored column value, not derived. This is the only profit
                // figure in this group with a setter.
                return GetColumnDouble("TotalProfitForecast");
            }
            set
            {
                // The BatchHelper scope wraps both the write and the notifications it triggers.
                // Its disposal at the end of the using block closes that scope, even if a
                // notification throws.
                using (new BatchHelper(mJob, mFactory))
                {
                    // Forecast notifications are raised only when SetColumnValueDirect returns
                    // true. Writing a value that is reported as unchanged therefore raises
                    // nothing.
                    if (SetColumnValueDirect("TotalProfitForecast", value))
                        OnProfitForecastValuesUpdated();
                }
            }
        }

        /// <summary>
        /// This property returns the Total Profit Forecast Variance value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("TotalProfitForecastVariance",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64, 
            IsDatabaseColumn = false,
            HumanReadableIndex = 115f,
            DecimalPrecision = DecimalPrecision.Zero,
            FieldFormat = FieldFormat.Currency,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalProfitForecastVariance", ViewDependency.TotalCost)]
        public double TotalProfitForecastVariance
        {
            get
            {
                // Forecast variance is measured against the full planned total, not the
                // planned-to-date figure. The forecast covers the whole item.
                return GetVariance(TotalProfitPlanned, TotalProfitForecast, false);
            }
        }

        /// <summary>
        /// This property returns the Total Profit Forecast Variance Percent value
        /// for this Progress Item.
        /// </summary>
        [DatabaseColumn("TotalProfitForecastVariancePercent",
            SqlDbType.Float,
            PersistentBusinessObject.SIZE_FLOAT64, 
            IsDatabaseColumn = false,
            HumanReadableIndex = 116f,
            DecimalPrecision = DecimalPrecision.ThreeDecimalPlaces,
            FieldFormat = FieldFormat.PercentageToThreeDecimalPlaces,
            IsDisplayedInLookUpEdit = false)]
        public double TotalProfitForecastVariancePercent
        {
            get
            {
                // The percentage base is the full planned total, which matches
                // TotalProfitForecastVariance.
                return GetVariancePercent(TotalProfitForecastVariance, TotalProfitPlanned);
            }
        }



        /// <summary>
        /// This method is responsible for updating
        /// the profit values on this Progress Item.
        /// </summary>
        private void OnProfitValuesUpdated()
        {
            // Each derived profit figure is re-raised with the same value as both old and new,
            // because no previous value is kept for computed columns. The trailing true is passed
            // uniformly to every call.
            OnBusinessObjectUpdated("UnitProfitPlanned", UnitProfitPlanned, UnitProfitPlanned, true);
            // Planned-to-date values depend on QuantityCompletePercent and QuantityComplete. A
            // change in progress quantity therefore has to reach this method for these columns to
            // refresh.
            OnBusinessObjectUpdated("TotalProfitPlannedToDate", TotalProfitPlannedToDate, TotalProfitPlannedToDate, true);
            OnBusinessObjectUpdated("UnitProfitPlannedToDate", UnitProfitPlannedToDate, UnitProfitPlannedToDate, true);
            OnBusinessObjectUpdated("TotalProfitActual", TotalProfitActual, TotalProfitActual, true);
            OnBusinessObjectUpdated("UnitProfitActual", UnitProfitActual, UnitProfitActual, true);
            // Variance and variance percent read the planned-to-date and actual values. They are
            // listed after those values so that listeners see the inputs announced first.
            OnBusinessObjectUpdated("TotalProfitVariance", TotalProfitVariance, TotalProfitVariance, true);
            OnBusinessObjectUpdated("UnitProfitVariance", UnitProfitVariance, UnitProfitVariance, true);
            OnBusinessObjectUpdated("TotalProfitVariancePercent", TotalProfitVariancePercent, TotalProfitVariancePercent, true);
            OnBusinessObjectUpdated("UnitProfitVariancePercent", UnitProfitVariancePercent, UnitProfitVariancePercent, true);
            // TotalProfitRemaining is announced before UnitProfitRemaining, which divides it by
            // QuantityRemaining.
            OnBusinessObjectUpdated("TotalProfitRemaining", TotalProfitRemaining, TotalProfitRemaining, true);
            OnBusinessObjectUpdated("UnitProfitRemaining", UnitProfitRemaining, UnitProfitRemaining, true);
            // The complete percentages read TotalProfitActual and TotalProfitPlanned. They are
            // announced after the actual values listed above.
            OnBusinessObjectUpdated("TotalProfitCompletePercent", TotalProfitCompletePercent, TotalProfitCompletePercent, true);
            OnBusinessObjectUpdated("UnitProfitCompletePercent", UnitProfitCompletePercent, UnitProfitCompletePercent, true);

            // Forecast columns are refreshed last, through the same method the forecast setter
            // uses. A general profit update therefore always includes the forecast figures, and
            // the list is kept in one place.
            OnProfitForecastValuesUpdated();
        }



        /// <summary>
        /// This method is responsible for updating
        /// the forecast profit values on this Progress Item.
        /// </summary>
        private void OnProfitForecastValuesUpdated()
        {
            // TotalProfitForecast is announced before its variance and percent, which are computed
            // from it.
            OnBusinessObjectUpdated("TotalProfitForecast", TotalProfitForecast, TotalProfitForecast, true);
            OnBusinessObjectUpdated("TotalProfitForecastVariance", TotalProfitForecastVariance, TotalProfitForecastVariance, true);
            OnBusinessObjectUpdated("TotalProfitForecastVariancePercent", TotalProfitForecastVariancePercent, TotalProfitForecastVariancePercent, true);
        }



        #region Hierarchical Profit Properties
        /// <summary>
        /// This method returns the summarized Total Profit Planned value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedTotalProfitPlanned(int index)
        {
            // Only index 0 carries a value. Every other index yields 0, so a caller summing across
            // indexes counts this item once.
            if (index == 0)
                return TotalProfitPlanned;
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Total Profit Remaining value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedTotalProfitRemaining(int index)
        {
            if (index == 0)
                return TotalProfitPlanned - GetDisplayedTotalProfitActual(0);
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Total Profit Complete Percent value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedTotalProfitCompletePercent(int index)
        {
            if (index == 0)
                return GetGoodValue(GetDisplayedTotalProfitActual(0) / TotalProfitPlanned) * 100;
            else
                return 0;
        }



        /// <summary>
        /// This method returns the summarized Total Profit Forecast value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedTotalProfitForecast(int index)
        {
            if (index == 0)
                return TotalProfitForecast + TotalCostForecast - GetDisplayedTotalCostForecast(0);
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Total Profit Forecast Variance value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        private double GetDisplayedTotalProfitForecastVariance(int index)
        {
            if (index == 0)
                return GetDisplayedTotalProfitForecast(0) - GetDisplayedTotalProfitPlanned(0);
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Total Profit Forecast Variance Percent value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        private double GetDisplayedTotalProfitForecastVariancePercent(int index)
        {
            if (index == 0)
                return GetVariancePercent(GetDisplayedTotalProfitForecastVariance(0), GetDisplayedTotalProfitPlanned(0));
            else
                return 0;
        }



        /// <summary>
        /// This method returns the summarized Total Profit Actual value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedTotalProfitActual(int index)
        {
            if (index == 0)
                return TotalProfitActual + TotalCostActual - GetDisplayedTotalCostActual(0);
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Total Profit Variance value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedTotalProfitVariance(int index)
        {
            if (index == 0)
                return GetDisplayedTotalProfitActual(0) - TotalProfitPlannedToDate;
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Total Profit Variance Percent value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedTotalProfitVariancePercent(int index)
        {
            if (index == 0)
                return GetVariancePercent(GetDisplayedTotalProfitVariance(0), TotalProfitPlannedToDate);
            else
                return 0;
        }



        /// <summary>
        /// This method returns the summarized Unit Profit Remaining value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedUnitProfitRemaining(int index)
        {
            if (index == 0)
                return ((Quantity)GetGoodValue(GetDisplayedTotalProfitRemaining(0) / QuantityRemaining)).DisplayValue;
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Unit Profit Complete Percent value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedUnitProfitCompletePercent(int index)
        {
            if (index == 0)
                return GetGoodValue(GetDisplayedUnitProfitActual(0) / ((Quantity)UnitProfitPlanned).DisplayValue) * 100;
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Unit Profit Actual value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedUnitProfitActual(int index)
        {
            if (index == 0)
                return ((Quantity)GetGoodValue(GetDisplayedTotalProfitActual(0) / QuantityComplete)).DisplayValue;
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Unit Profit Variance value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedUnitProfitVariance(int index)
        {
            if (index == 0)
                return GetDisplayedUnitProfitActual(0) - ((Quantity)UnitProfitPlannedToDate).DisplayValue;
            else
                return 0;
        }

        /// <summary>
        /// This method returns the summarized Unit Profit Variance Percent value
        /// for this Progress Item.
        /// </summary>
        /// <param name="index">An index value to use as a parameter.</param>
        /// <returns>The value of the associated property.</returns>
        public double GetDisplayedUnitProfitVariancePercent(int index)
        {
            if (index == 0)
                return GetVariancePercent(GetDisplayedUnitProfitVariance(0), ((Quantity)UnitProfitPlannedToDate).DisplayValue);
            else
                return 0;
        }
        #endregion
        #endregion
        #endregion



        #region ICOLLAPSIBLEITEM MEMBERS
        /// <summary>
        /// The Parent of this ICollapsibleItem. This property
        /// returns null when there is no Parent.
        /// </summary>
        public ICollapsibleItem ParentCollapsibleItem
        {
            get
            {
                // This uses "as", so a Parent that does not implement ICollapsibleItem yields
                // null, the same as having no parent.
                return Parent as ICollapsibleItem;
            }
        }



        /// <summary>
        /// ArrayList of children associated with this Collapsible Item.
        /// When no children exist, this property should perform its default
        /// behavior and return a size 0 ArrayList.
        /// </summary>
        public ArrayList Children
        {
            get
            {
                // The children are fetched from the factory on every read by matching ParentUID to
                // this item's UID. Callers that use the list repeatedly should keep one result
                // rather than reading the property again.
                return mFactory.GetBusinessObjects(mJob, "ParentUID", UID);
            }
        }



        /// <summary>
        /// Returns True if this GUI Item has children. False otherwise.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                // A non-leaf item that is not suspended reports children without querying them,
                // because the || short-circuits. The Children lookup runs only for leaf or
                // suspended items. Such an item can therefore still report children when some are
                // found under its UID.
                return (!IsLeaf && !IsSuspended) || Children.Count > 0;
            }
        }
        #endregion



        #region IBusinessObject MEMBERS

        #region Cost Item Properties
        /// <summary>
        /// The primary key of the account that is associated with this cost.
        /// </summary>
        [DatabaseColumn("DefaultAccountUID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory", HumanReadableIndex = 135f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid DefaultAccountUID
        {
            get
            {
                // This always returns Guid.Empty here. The column is marked IsDatabaseColumn =
                // false and IsReadOnly, so it is never loaded or edited through this class. The
                // property is virtual so that a derived type can supply a value.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The Cost Segment which this item resides within.
        /// </summary>
        [DatabaseColumn("CostSegmentUID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.CostItemServices.CostSegmentFactory", HumanReadableIndex = 135.01f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid CostSegmentUID
        {
            get
            {
                // This always returns Guid.Empty here, with the same non-persisted, read-only
                // column settings as DefaultAccountUID.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The first of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.01f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag1UID
        {
            get
            {
                // All 25 user tag properties always return Guid.Empty here and are virtual,
                // read-only and not database columns. Their HumanReadableIndex runs from 136.01 to
                // 136.25, which keeps them in order after 135.x. The tenth and twentieth are
                // written 136.1 and 136.2, which are the same values as 136.10 and 136.20.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The second of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.02f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag2UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The third of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.03f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag3UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The fourth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag4UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.04f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag4UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The fifth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag5UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.05f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag5UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The sixth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag6UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.06f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag6UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The seventh of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag7UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.07f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag7UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The eighth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag8UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.08f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag8UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The ninth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag9UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.09f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag9UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The tenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag10UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.1f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag10UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The eleventh of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag11UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.11f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag11UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The twelfth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag12UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.12f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag12UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The thirteenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag13UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.13f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag13UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The fourteenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag14UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.14f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag14UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The fifteenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag15UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.15f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag15UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The sixteenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag16UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.16f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag16UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The seventeenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag17UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.17f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag17UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The eighteenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag18UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.18f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag18UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The nineteenth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag19UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.19f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag19UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The twentieth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag20UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.2f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag20UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The twenty-first of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag21UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.21f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag21UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The twenty-second of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag22UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.22f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag22UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The twenty-third of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag23UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.23f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag23UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The twenty-fourth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag24UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.24f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag24UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The twenty-fifth of 25 user tags that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserTag25UID", SqlDbType.UniqueIdentifier, SIZE_GUID, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 136.25f, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual Guid UserTag25UID
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The first of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined1", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.01f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined1
        {
            get
            {
                // All eight user-defined text fields always return string.Empty here, never null.
                // They are declared as NVarChar 250 and are read-only and not persisted. Their
                // HumanReadableIndex runs from 137.01 to 137.08, after the user tags.
                return string.Empty;
            }
        }

        /// <summary>
        /// The second of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined2", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.02f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined2
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The third of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined3", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.03f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined3
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The fourth of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined4", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.04f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined4
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The fifth of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined5", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.05f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined5
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The sixth of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined6", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.06f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined6
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The seventh of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined7", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.07f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined7
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The eighth of 8 user defined text fields that can be associated with this Cost Item.
        /// </summary>
        [DatabaseColumn("UserDefined8", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.08f, IsDatabaseColumn = false, IsHyperlinkingAllowed = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
        public virtual string UserDefined8
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion
        #endregion
    }
}
