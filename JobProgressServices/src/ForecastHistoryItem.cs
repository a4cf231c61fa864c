/*
 * Keeps a persisted snapshot of one progress item's forecast settings and forecast costs, linked
 * to a job. The public constructor copies the forecast method, its change metadata, the units, the
 * currency and both forecast costs from a progress item. Refresh later copies units, currency,
 * costs, notes and range settings again, but not the method UID, change date or changed-by, and
 * then raises a TrackingCode update. ProgressItem is resolved lazily from ProgressItemUID and
 * cached. TrackingCode is derived from that item, and every column reports as read-only for all
 * input sources.
 */
using System;
using System.Data;

using TalvoNix.JobServices;
using TalvoNix.ResourceServices;

using TalvoNix.JobProgressServices.GUI;
using TalvoNix.QuoteServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;


namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// This represents a history of forecasts
    /// </summary>
    public class ForecastHistoryItem : BusinessObject
    {
        /// <summary>
        /// Cached source item. The ProgressItem getter fetches it again when it is null or its UID
        /// no longer matches ProgressItemUID, and Dispose clears it.
        /// </summary>
        private ProgressItem mProgressItem;

        /// <summary>
        /// Parameterless form; the factory's Initialize passes such an instance to Init together
        /// with the table name.
        /// </summary>
        protected internal ForecastHistoryItem()
            : base()
        { }

        /// <summary>
        /// Rebuilds an item from column values loaded from the database; the factory's
        /// CreateExistingBusinessObject calls it.
        /// </summary>
        protected internal ForecastHistoryItem(Job job, object[] columnValues, ForecastHistoryItemFactory factory)
            : base(job, columnValues, factory)
        { }


        /// <summary>
        /// Creates a new instance holding the current forecast values of a progress item.
        /// </summary>
        /// <param name="job">The job to which this new instance is linked.</param>
        /// <param name="progressItem">The item.</param>
        public ForecastHistoryItem(Job job, ProgressItem progressItem, ForecastHistoryItemFactory factory)
            : base(job, factory)
        {
            // Links the snapshot to its source item; this column is marked as owner and does not
            // allow null.
            this.ProgressItemUID = progressItem.UID;

            // The forecast method and its change date and author are captured only here, because
            // Refresh does not copy them again.
            this.ForecastMethodUID = progressItem.ForecastMethodUID;
            this.ForecastMethodChangedDate = progressItem.ForecastMethodChangedDate;
            this.ForecastMethodChangedBy = progressItem.ForecastMethodChangedBy;
            this.ForecastMethodChangeNotes = progressItem.ForecastMethodChangeNotes;
            this.ForecastAverageRangeSettings = progressItem.ForecastAverageRangeSettings;

            // Units and currency come from the same progress item, so the snapshot's cost columns
            // carry that item's unit and currency.
            this.UnitOfMeasureUID = progressItem.UnitOfMeasureUID;
            this.AlternateUnitOfMeasureUID = progressItem.AlternateUnitOfMeasureUID;
            this.CurrencyUID = progressItem.CurrencyUID;

            this.ForecastTotalCost = progressItem.TotalCostForecast;
            // The unit cost is wrapped in a new UnitQuantity bound to this object instead of
            // storing the progress item's value as is.
            this.ForecastUnitCost = new UnitQuantity(this, progressItem.UnitCostForecast);
        }

        /// <summary>
        /// Drops the cached progress item before the base class disposes the rest.
        /// </summary>
        protected override void Dispose()
        {
            this.mProgressItem = null;

            base.Dispose();
        }
        /// <summary>
        /// Gets the progress item.
        /// </summary>
        /// <value>The progress item.</value>
        public ProgressItem ProgressItem
        {
            get
            {
                // If ProgressItemUID is pointed at another item, the cached item's UID differs and
                // the item is looked up again.
                if (this.mProgressItem == null || this.mProgressItem.UID.Equals(this.ProgressItemUID) == false)
                {
                    // With an empty ProgressItemUID no lookup happens and the current cached value
                    // is returned, null if nothing was cached.
                    if (this.ProgressItemUID.Equals(Guid.Empty) == false)
                    {
                        this.mProgressItem = ProgressItemFactory.GetFactory().GetProgressItem(this.mJob, this.ProgressItemUID);
                    }
                }

                return this.mProgressItem;
            }
        }
        /// <summary>
        /// Re-syncs the snapshot from its progress item, writing through SetColumnValueDirect. It
        /// does nothing when the item cannot be resolved or is deleted.
        /// </summary>
        internal void Refresh()
        {
            var progressItem = this.ProgressItem;

            if (progressItem != null && !progressItem.IsDeleted)
            {
                this.SetColumnValueDirect("UnitOfMeasureUID", progressItem.UnitOfMeasureUID);
                this.SetColumnValueDirect("AlternateUnitOfMeasureUID", progressItem.AlternateUnitOfMeasureUID);
                this.SetColumnValueDirect("CurrencyUID", progressItem.CurrencyUID);

                this.SetColumnValueDirect("ForecastTotalCost", progressItem.TotalCostForecast);
                this.SetColumnValueDirect("ForecastUnitCost", new UnitQuantity(this, progressItem.UnitCostForecast));

                this.SetColumnValueDirect("ForecastMethodChangeNotes", progressItem.ForecastMethodChangeNotes);
                this.SetColumnValueDirect("ForecastAverageRangeSettings", progressItem.ForecastAverageRangeSettings);

                // TrackingCode is not a database column, so listeners are told about it explicitly
                // after the columns it depends on have moved.
                this.OnBusinessObjectUpdated("TrackingCode", this.TrackingCode);
            }
        }
        [DatabaseColumn("ProgressItemUID", SqlDbType.UniqueIdentifier, 16, IsOwner = true, IsNullAllowed = false, FactoryName = "TalvoNix.JobProgressServices.ProgressItemFactory")]
        public Guid ProgressItemUID
        {
            get
            {
                return this.GetColumnGuid("ProgressItemUID");
            }
            set
            {
                this.SetColumnValueDirect("ProgressItemUID", value);
            }
        }
        /// <summary>
        /// Computed column. The getter dereferences ProgressItem without a null check, so it needs
        /// a ProgressItemUID that resolves.
        /// </summary>
        [DatabaseColumn("TrackingCode", SqlDbType.NVarChar, 100, IsDatabaseColumn = false, HumanReadableIndex = 3.0F)]
        public string TrackingCode
        {
            get
            {
                // A job that does not use phase codes shows the item's WBS code; a job with
                // IsUsingPhaseCodes true shows its PhaseCode instead.
                if (this.mJob.IsUsingPhaseCodes == false)
                {
                    return this.ProgressItem.WbsCode;
                }
                else
                {
                    return this.ProgressItem.PhaseCode;
                }
            }
        }
        [DatabaseColumn("ForecastMethodUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 4.0F, FactoryName = "TalvoNix.JobServices.ForecastMethodFactory")]
        public Guid ForecastMethodUID
        {
            get
            {
                return this.GetColumnGuid("ForecastMethodUID");
            }
            set
            {
                this.SetColumnValueDirect("ForecastMethodUID", value);
            }
        }
        [DatabaseColumn("ForecastMethodChangedDate", SqlDbType.DateTime, 8, HumanReadableIndex = 1.0F, UseDateTimeEditor = true)]
        public DateTime ForecastMethodChangedDate
        {
            get
            {
                return this.GetColumnDateTime("ForecastMethodChangedDate");
            }
            set
            {
                this.SetColumnValueDirect("ForecastMethodChangedDate", value);
            }
        }
        [DatabaseColumn("ForecastMethodChangedBy", SqlDbType.NVarChar, 50, HumanReadableIndex = 2.0F)]
        public string ForecastMethodChangedBy
        {
            get
            {
                return this.GetColumnString("ForecastMethodChangedBy");
            }
            set
            {
                this.SetColumnValueDirect("ForecastMethodChangedBy", value);
            }
        }
        [DatabaseColumn("ForecastMethodChangeNotes", SqlDbType.NVarChar, Int32.MaxValue, HumanReadableIndex = 8.0F, UseMemoEditor = false)]
        public string ForecastMethodChangeNotes
        {
            get
            {
                return this.GetColumnString("ForecastMethodChangeNotes");
            }
            set
            {
                this.SetColumnValueDirect("ForecastMethodChangeNotes", value);
            }
        }
        [DatabaseColumn("ForecastAverageRangeSettings", SqlDbType.NVarChar, 200, HumanReadableIndex = 8.1F, UseMemoEditor = false)]
        public string ForecastAverageRangeSettings
        {
            get
            {
                return this.GetColumnString("ForecastAverageRangeSettings");
            }
            set
            {
                this.SetColumnValueDirect("ForecastAverageRangeSettings", value);
            }
        }
        /// <summary>
        /// Stored as a float column but exposed as a UnitQuantity and marked as a unit value for
        /// view-dependent display.
        /// </summary>
        [DatabaseColumn("ForecastUnitCost", SqlDbType.Float, 8, HumanReadableIndex = 5.0F, FieldFormat = FieldFormat.MONEY)]
        [ViewDependentColumn("ForecastUnitCost", ViewDependency.ViewAndNotIsViewUnit, IsUnitValue = true)]
        public UnitQuantity ForecastUnitCost
        {
            get
            {
                return this.GetColumnUnitQuantity("ForecastUnitCost");
            }
            set
            {
                this.SetColumnValueDirect("ForecastUnitCost", value);
            }
        }
        /// <summary>
        /// Total cost is shown with zero decimals in money format; unlike the unit cost it is a
        /// plain double.
        /// </summary>
        [DatabaseColumn("ForecastTotalCost", SqlDbType.Float, 8, HumanReadableIndex = 6.0F, DecimalPrecision = DecimalPrecision.ZERO, FieldFormat = FieldFormat.MONEY)]
        [ViewDependentColumn("ForecastTotalCost", ViewDependency.ViewAndIsViewUnit)]
        public double ForecastTotalCost
        {
            get
            {
                return this.GetColumnDouble("ForecastTotalCost");
            }
            set
            {
                this.SetColumnValueDirect("ForecastTotalCost", value);
            }
        }
        /// <summary>
        /// Overrides the base unit-of-measure column; it is flagged as the unit column and cannot
        /// be null.
        /// </summary>
        [DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, IsNullAllowed = false, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsUnitOfMeasureColumn = true)]
        public override Guid UnitOfMeasureUID
        {
            get
            {
                return this.GetColumnGuid("UnitOfMeasureUID");
            }
            set
            {
                this.SetColumnValueDirect("UnitOfMeasureUID", value);
            }
        }
        [DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
        public override Guid AlternateUnitOfMeasureUID
        {
            get
            {
                return this.GetColumnGuid("AlternateUnitOfMeasureUID");
            }
            set
            {
                this.SetColumnValueDirect("AlternateUnitOfMeasureUID", value);
            }
        }
        /// <summary>
        /// Overrides the base currency column; it is flagged as the currency column and cannot be
        /// null.
        /// </summary>
        [DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", HumanReadableIndex = 7.0F, IsNullAllowed = false, IsCurrencyColumn = true)]
        public override Guid CurrencyUID
        {
            get
            {
                return this.GetColumnGuid("CurrencyUID");
            }
            set
            {
                this.SetColumnValueDirect("CurrencyUID", value);
            }
        }
        /// <summary>
        /// Every column reports read-only for every input source; code can still write through the
        /// setters and Refresh.
        /// </summary>
        public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
        {
            return true;
        }
    }
}
