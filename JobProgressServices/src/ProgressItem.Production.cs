/*
 * Adds production metrics to ProgressItem as calculated columns flagged IsDatabaseColumn = false:
 * planned, current-budget, average, most-recent and forecast values with their variances and
 * percent variances, plus a units-per-equipment-hour set. Nearly every property reads and writes
 * the shared column store by name through GetGoodQuantityValue, GetGoodDoubleValue or
 * SetColumnValueDirect, so none holds a field of its own; the two to-date properties are derived
 * from QuantityComplete instead. Setting ProductionDriver can trigger UpdateProductionColumnValues
 * to refill the columns. DisplayedProductionDriver maps the driver to and from its enum name, and
 * IsUnitValue uses it to decide whether a production column counts as a quantity.
 */
using System;
using System.Data;
using System.Linq;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.DataFoundationServices;

namespace TalvoNix.JobProgressServices
{
	public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
	{
		/// <summary>
		/// Percent columns like this one are plain doubles read through GetGoodDoubleValue, and
		/// unlike the Quantity columns around them they carry no ViewDependentColumn attribute.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourAverageVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double UMPerEquipHourAverageVariancePercent
		{
			get { return GetGoodDoubleValue("UMPerEquipHourAverageVariancePercent"); }
			set { SetColumnValueDirect("UMPerEquipHourAverageVariancePercent", value); }
		}

		/// <summary>
		/// Each Quantity column tied to ViewDependency.CurrentBudget repeats one name string in its
		/// DatabaseColumn attribute, its ViewDependentColumn attribute and its getter and setter
		/// calls. Keep all four identical, because the accessors look the value up by that string.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourAverageVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended)]
		[ViewDependentColumn("UMPerEquipHourAverageVarianceCurrentBudget", ViewDependency.CurrentBudget)]
		public Quantity UMPerEquipHourAverageVarianceCurrentBudget
		{
			get { return GetGoodQuantityValue("UMPerEquipHourAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerEquipHourAverageVarianceCurrentBudget", value); }
		}

		[DatabaseColumn("UMPerEquipHourAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double UMPerEquipHourAverageVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("UMPerEquipHourAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerEquipHourAverageVariancePercentCurrentBudget", value); }
		}

		/// <summary>
		/// IsDisplayedInLookUpEdit = false is set on the base metric columns such as this one,
		/// forecast, planned, current budget and average, but not on their variance or percent
		/// columns.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourMostRecent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerEquipHourMostRecent", ViewDependency.CurrentBudget)]
		public Quantity UMPerEquipHourMostRecent
		{
			get { return GetGoodQuantityValue("UMPerEquipHourMostRecent"); }
			set { SetColumnValueDirect("UMPerEquipHourMostRecent", value); }
		}

		[DatabaseColumn("UMPerEquipHourMostRecentVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended)]
		[ViewDependentColumn("UMPerEquipHourMostRecentVariance", ViewDependency.CurrentBudget)]
		public Quantity UMPerEquipHourMostRecentVariance
		{
			get { return GetGoodQuantityValue("UMPerEquipHourMostRecentVariance"); }
			set { SetColumnValueDirect("UMPerEquipHourMostRecentVariance", value); }
		}

		[DatabaseColumn("UMPerEquipHourMostRecentVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double UMPerEquipHourMostRecentVariancePercent
		{
			get { return GetGoodDoubleValue("UMPerEquipHourMostRecentVariancePercent"); }
			set { SetColumnValueDirect("UMPerEquipHourMostRecentVariancePercent", value); }
		}

		[DatabaseColumn("UMPerEquipHourMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended)]
		[ViewDependentColumn("UMPerEquipHourMostRecentVarianceCurrentBudget", ViewDependency.CurrentBudget)]
		public Quantity UMPerEquipHourMostRecentVarianceCurrentBudget
		{
			get { return GetGoodQuantityValue("UMPerEquipHourMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerEquipHourMostRecentVarianceCurrentBudget", value); }
		}

		[DatabaseColumn("UMPerEquipHourMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double UMPerEquipHourMostRecentVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("UMPerEquipHourMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerEquipHourMostRecentVariancePercentCurrentBudget", value); }
		}

		[DatabaseColumn("UMPerEquipHourForecast", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerEquipHourForecast", ViewDependency.CurrentBudget)]
		public Quantity UMPerEquipHourForecast
		{
			get { return GetGoodQuantityValue("UMPerEquipHourForecast"); }
			set { SetColumnValueDirect("UMPerEquipHourForecast", value); }
		}

		/// <summary>
		/// The value is stored as an int flagged IsEnumeration. DisplayedProductionDriver and
		/// IsUnitValue both read it by casting it to CostItem.ProductionDrivers.
		/// </summary>
		[DatabaseColumn("ProductionDriver", SqlDbType.Int, 4, IsEnumeration = true)]
		public int ProductionDriver
		{
			get { return GetColumnInt("ProductionDriver"); }
			set
			{
				// The dependent production columns are recomputed only when SetColumnValueDirect
				// returns true. On a false return, the derived values already in the column store
				// are left as they are.
				if (SetColumnValueDirect("ProductionDriver", value))
				{
					UpdateProductionColumnValues();
				}
			}
		}

		/// <summary>
		/// This is a localized, non-null text view of ProductionDriver with no storage of its own,
		/// so reading it always reflects the current integer.
		/// </summary>
		[DatabaseColumn("DisplayedProductionDriver", SqlDbType.NVarChar, 50, HumanReadableIndex = 210.1f, IsDatabaseColumn = false, UsePredefinedValues = true, IsNullAllowed = false, IsLocalized = true)]
		public string DisplayedProductionDriver
		{
			get
			{
				// Enum.GetName returns the member name for the cast integer. For example, the
				// value of _UM_Per_Crew_Hour yields "_UM_Per_Crew_Hour". An integer with no
				// matching member yields null.
				return Enum.GetName(typeof(CostItem.ProductionDrivers), (CostItem.ProductionDrivers)ProductionDriver);
			}
			set
			{
				// The old name is captured before the driver changes, so the update notification
				// can carry both the before and the after text.
				string oldValue = DisplayedProductionDriver;
				// Parsing is case-sensitive because ignoreCase is false, so "_quantity" fails
				// where "_Quantity" succeeds. Null or unparsable text leaves ProductionDriver
				// untouched and raises no notification.
				if (Enum.TryParse(value, false, out CostItem.ProductionDrivers newProductionDriver))
				{
					// Assigning through the ProductionDriver property, rather than writing the
					// column directly, is what runs UpdateProductionColumnValues when the column
					// setter returns true.
					ProductionDriver = (int)newProductionDriver;
					// The event fires after the assignment and any recalculation it triggered. The
					// new text is re-read from the getter rather than taken from value. It is
					// raised on every successful parse, even when the parsed driver equals the old
					// one.
					OnBusinessObjectUpdated(nameof(DisplayedProductionDriver), oldValue, DisplayedProductionDriver);
				}
			}
		}

		/// <summary>
		/// Indicates if a column is one of our production columns
		/// </summary>
		/// <param name="columnName">A column name</param>
		/// <returns>True if the column is a production column, false otherwise</returns>
		private bool IsProductionColumn(string columnName)
		{
			// Checks membership in mProductionColumnNames. IsUnitValue calls this only after the
			// unit-of-measure flag check has already passed, because the && short-circuits.
			return mProductionColumnNames.Contains(columnName);
		}

		/// <summary>
		/// Determine the value is a Quantity or used another UOM
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public override bool IsUnitValue(ColumnInfo info)
		{
			// We only want to do it for UnitOfMeasureDependentColumns because this will likely slow things down.  It is only necessary at for display purposes
			if (info.mIsUnitOfMeasureDependentColumn && IsProductionColumn(info.mColumnName))
			{
				// Here the driver alone decides the answer, whatever the column is. For example,
				// under _Labor_Hours_Per_Quantity every production column reports true, while
				// under _UM_Per_Labor_Hour the same column reports false.
				switch (ProductionDriver)
				{
					// We don't expect to encounter these based on the way production values are updated
					case (int)CostItem.ProductionDrivers._Quantity:
					case (int)CostItem.ProductionDrivers._UM_Per_Crew_Hour:
					case (int)CostItem.ProductionDrivers._UM_Per_Equip_Hour:
					case (int)CostItem.ProductionDrivers._UM_Per_Equip_Shift:
					case (int)CostItem.ProductionDrivers._UM_Per_Labor_Hour:
						return false;

					// These production values will return quantities even if we aren't progressing against a cost item that is in Quantity because we can use the QuantityComplete
					case (int)CostItem.ProductionDrivers._Equip_Hours_Per_Quantity:
					case (int)CostItem.ProductionDrivers._Crew_Hours_Per_Quantity:
					case (int)CostItem.ProductionDrivers._Equip_Shifts_Per_Quantity:
					case (int)CostItem.ProductionDrivers._Labor_Hours_Per_Quantity:
					case (int)CostItem.ProductionDrivers._Mob_Equip_Count_Per_Quantity:
						return true;
				}
			}

			// Execution reaches this line for columns that are not unit-of-measure dependent, for
			// non-production columns, and for any ProductionDriver value not listed in the switch.
			// Those cases keep the base class rule.
			return base.IsUnitValue(info);
		}

		/// <summary>
		/// ProductionPlanned holds the planned figure whether or not any progress exists;
		/// ProductionPlannedToDate below exposes it only once work has been recorded.
		/// </summary>
		[DatabaseColumn("ProductionPlanned", SqlDbType.Float, 8, HumanReadableIndex = 201, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ProductionPlanned", ViewDependency.CurrentBudget)]
		public Quantity ProductionPlanned
		{
			get { return GetGoodQuantityValue("ProductionPlanned"); }
			set { SetColumnValueDirect("ProductionPlanned", value); }
		}

		[DatabaseColumn("ProductionPlannedToDate", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ProductionPlannedToDate", ViewDependency.CurrentBudget)]
		public Quantity ProductionPlannedToDate
		{
			// This read-only value is derived, not stored. When QuantityComplete is zero it
			// returns ZeroQuantityObject; otherwise it returns ProductionPlanned. For example,
			// with ProductionPlanned 8, a QuantityComplete of 0 gives zero and a QuantityComplete
			// of 40 gives 8.
			get { return !IsZero(QuantityComplete) ? ProductionPlanned : ZeroQuantityObject; }
		}

		[DatabaseColumn("ProductionCurrentBudget", SqlDbType.Float, 8, HumanReadableIndex = 201.1f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ProductionCurrentBudget", ViewDependency.CurrentBudget)]
		public Quantity ProductionCurrentBudget
		{
			get { return GetGoodQuantityValue("ProductionCurrentBudget"); }
			set { SetColumnValueDirect("ProductionCurrentBudget", value); }
		}

		[DatabaseColumn("ProductionCurrentBudgetToDate", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ProductionCurrentBudgetToDate", ViewDependency.CurrentBudget)]
		public Quantity ProductionCurrentBudgetToDate
		{
			// Follows the same rule as ProductionPlannedToDate, applied to
			// ProductionCurrentBudget: the value is zero while QuantityComplete is zero, then the
			// full current-budget production once any quantity is complete.
			get { return !IsZero(QuantityComplete) ? ProductionCurrentBudget : ZeroQuantityObject; }
		}

		/// <summary>
		/// The average and most-recent groups share one shape: a base value, its variance and
		/// percent variance, then the same pair again against the current budget. Their
		/// HumanReadableIndex values continue after the planned and current-budget columns.
		/// </summary>
		[DatabaseColumn("ProductionAverage", SqlDbType.Float, 8, HumanReadableIndex = 201.2f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ProductionAverage", ViewDependency.CurrentBudget)]
		public Quantity ProductionAverage
		{
			get { return GetGoodQuantityValue("ProductionAverage"); }
			set { SetColumnValueDirect("ProductionAverage", value); }
		}

		[DatabaseColumn("ProductionAverageVariance", SqlDbType.Float, 8, HumanReadableIndex = 201.3f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended)]
		[ViewDependentColumn("ProductionAverageVariance", ViewDependency.CurrentBudget)]
		public Quantity ProductionAverageVariance
		{
			get { return GetGoodQuantityValue("ProductionAverageVariance"); }
			set { SetColumnValueDirect("ProductionAverageVariance", value); }
		}

		/// <summary>
		/// Percent columns use General precision and the CalculatedPercent format, while the
		/// Quantity columns beside them use Extended precision.
		/// </summary>
		[DatabaseColumn("ProductionAverageVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 201.4f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double ProductionAverageVariancePercent
		{
			get { return GetGoodDoubleValue("ProductionAverageVariancePercent"); }
			set { SetColumnValueDirect("ProductionAverageVariancePercent", value); }
		}

		[DatabaseColumn("ProductionAverageVarianceCurrentBudget", SqlDbType.Float, 8, HumanReadableIndex = 201.5f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended)]
		[ViewDependentColumn("ProductionAverageVarianceCurrentBudget", ViewDependency.CurrentBudget)]
		public Quantity ProductionAverageVarianceCurrentBudget
		{
			get { return GetGoodQuantityValue("ProductionAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("ProductionAverageVarianceCurrentBudget", value); }
		}

		[DatabaseColumn("ProductionAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, HumanReadableIndex = 201.6f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double ProductionAverageVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("ProductionAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("ProductionAverageVariancePercentCurrentBudget", value); }
		}

		[DatabaseColumn("ProductionMostRecent", SqlDbType.Float, 8, HumanReadableIndex = 201.7f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ProductionMostRecent", ViewDependency.CurrentBudget)]
		public Quantity ProductionMostRecent
		{
			get { return GetGoodQuantityValue("ProductionMostRecent"); }
			set { SetColumnValueDirect("ProductionMostRecent", value); }
		}

		[DatabaseColumn("ProductionMostRecentVariance", SqlDbType.Float, 8, HumanReadableIndex = 201.8f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended)]
		[ViewDependentColumn("ProductionMostRecentVariance", ViewDependency.CurrentBudget)]
		public Quantity ProductionMostRecentVariance
		{
			get { return GetGoodQuantityValue("ProductionMostRecentVariance"); }
			set { SetColumnValueDirect("ProductionMostRecentVariance", value); }
		}

		[DatabaseColumn("ProductionMostRecentVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 201.9f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double ProductionMostRecentVariancePercent
		{
			get { return GetGoodDoubleValue("ProductionMostRecentVariancePercent"); }
			set { SetColumnValueDirect("ProductionMostRecentVariancePercent", value); }
		}

		[DatabaseColumn("ProductionMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, HumanReadableIndex = 201.1f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended)]
		[ViewDependentColumn("ProductionMostRecentVarianceCurrentBudget", ViewDependency.CurrentBudget)]
		public Quantity ProductionMostRecentVarianceCurrentBudget
		{
			get { return GetGoodQuantityValue("ProductionMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("ProductionMostRecentVarianceCurrentBudget", value); }
		}

		[DatabaseColumn("ProductionMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, HumanReadableIndex = 201.11f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.General, FieldFormat = FieldFormat.CalculatedPercent)]
		public double ProductionMostRecentVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("ProductionMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("ProductionMostRecentVariancePercentCurrentBudget", value); }
		}

		/// <summary>
		/// ProductionForecast has no variance or percent columns of its own, unlike the average and
		/// most-recent groups.
		/// </summary>
		[DatabaseColumn("ProductionForecast", SqlDbType.Float, 8, HumanReadableIndex = 201.12f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Extended, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ProductionForecast", ViewDependency.CurrentBudget)]
		public Quantity ProductionForecast
		{
			get { return GetGoodQuantityValue("ProductionForecast"); }
			set { SetColumnValueDirect("ProductionForecast", value); }
		}
	}
}
