/*
 * Holds the productivity columns of ProgressItem: man hours and equipment hours per unit of
 * measure, and units of measure per man hour and per equipment hour, each in planned, current
 * budget, average, range, variance, variance percent, most recent and forecast forms where
 * declared. Every property is a thin accessor: the getter reads a named column through one of
 * three typed helpers (unit quantity, quantity or double), and the setter writes the same name
 * through SetColumnValueDirect. The DatabaseColumn attribute on each sets IsDatabaseColumn = false
 * and gives its SQL type, decimal precision and, for percentages, field format. Most also carry a
 * ViewDependentColumn attribute keyed to ViewDependency.ProductionModelViewKey. None of these
 * accessors computes a value itself, so the numbers shown are whatever other code last stored
 * under each column name.
 */
using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.QuoteServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// The progress item is used in the tree list portion of the job progress window.
	/// </summary>
	public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
	{
		#region ProductivityRange
		/// <summary>
		/// The column name appears three times, in the attribute, the getter and the setter, and
		/// the column is found by that string alone. Renaming one copy without the others makes the
		/// getter read a column the attribute does not describe. SqlDbType.Float with size 8 is an
		/// 8-byte floating value, the same width as a double. IsDisplayedInLookUpEdit = false
		/// appears on this column and the other base values, but not on the variance columns.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMAverageRange", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two,IsDisplayedInLookUpEdit=false)]
		[ViewDependentColumn("ManHoursPerUMAverageRange",ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMAverageRange
		{
			// Hours-per-UM columns are read as UnitQuantity through GetGoodUnitQuantityValue,
			// which matches IsUnitValue = true on the view attribute above. When adding a column,
			// keep the getter's type and that flag in step.
			get { return GetGoodUnitQuantityValue("ManHoursPerUMAverageRange"); }
			// The value is written under the same name the getter reads, so a later get returns
			// this value, as the getter's helper reads it back.
			set { SetColumnValueDirect("ManHoursPerUMAverageRange", value); }
		}
		#endregion

		#region ProductivityVariance
		/// <summary>
		/// Variance columns leave IsDisplayedInLookUpEdit unset, unlike the base, range and
		/// forecast values. They otherwise keep the same unit type, two-place precision and view
		/// dependency as the value they belong to.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMAverageVariance", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("ManHoursPerUMAverageVariance", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMAverageVariance
		{
			// Read through the same unit-quantity helper as the average range, so both come back
			// as UnitQuantity.
			get { return GetGoodUnitQuantityValue("ManHoursPerUMAverageVariance"); }
			set { SetColumnValueDirect("ManHoursPerUMAverageVariance", value); }
		}
		#endregion

		#region ProductivityVariancePercent
		/// <summary>
		/// Percent columns differ from their unit siblings in four ways: DecimalPrecision.Three
		/// instead of Two, FieldFormat.Percentage, no ViewDependentColumn attribute, and a plain
		/// double type instead of a quantity.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMAverageVariancePercent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double ManHoursPerUMAverageVariancePercent
		{
			// GetGoodDoubleValue is used because the property type is double. Switching this to a
			// quantity helper would also require changing the property's declared type.
			get { return GetGoodDoubleValue("ManHoursPerUMAverageVariancePercent"); }
			set { SetColumnValueDirect("ManHoursPerUMAverageVariancePercent", value); }
		}
		#endregion

		#region CBProductivityVariance
		/// <summary>
		/// The CurrentBudget suffix marks a second variance column. It is declared with the same
		/// type, precision and view dependency as the plain variance above, but is stored and read
		/// under its own name.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMAverageVarianceCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("ManHoursPerUMAverageVarianceCurrentBudget", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMAverageVarianceCurrentBudget
		{
			// Reads only the CurrentBudget column. Setting the plain variance does not change what
			// this getter returns.
			get { return GetGoodUnitQuantityValue("ManHoursPerUMAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("ManHoursPerUMAverageVarianceCurrentBudget", value); }
		}
		#endregion

		#region CBProductivityVariancePercent
		/// <summary>
		/// The current-budget percent follows the same pattern as the plain percent: three
		/// decimals, percentage format, double type and no view-dependent attribute.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMAverageVariancePercentCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double ManHoursPerUMAverageVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("ManHoursPerUMAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("ManHoursPerUMAverageVariancePercentCurrentBudget", value); }
		}
		#endregion

		#region ProductivityMostRecent
		/// <summary>
		/// Most-recent values are base columns, so, like the average range, they are hidden from
		/// lookup edits and are read as unit quantities.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMMostRecent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ManHoursPerUMMostRecent", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMMostRecent
		{
			// Uses the same unit-quantity helper as the other hours-per-UM columns, so IsUnitValue
			// = true on the attribute above stays consistent with the returned type.
			get { return GetGoodUnitQuantityValue("ManHoursPerUMMostRecent"); }
			set { SetColumnValueDirect("ManHoursPerUMMostRecent", value); }
		}
		#endregion

		#region ProductivityMostRecentVariance
		/// <summary>
		/// Most-recent variance pairs with ManHoursPerUMMostRecent in the same way the average
		/// variance pairs with the average range block. It takes two decimals and is shown in
		/// lookup edits.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMMostRecentVariance", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("ManHoursPerUMMostRecentVariance", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMMostRecentVariance
		{
			get { return GetGoodUnitQuantityValue("ManHoursPerUMMostRecentVariance"); }
			set { SetColumnValueDirect("ManHoursPerUMMostRecentVariance", value); }
		}
		#endregion

		#region ProductivityMostRecentVariancePercent
		/// <summary>
		/// Another double percentage column with three decimals. Because it has no
		/// ViewDependentColumn attribute, it is the one column in its most-recent group without a
		/// ProductionModelViewKey dependency.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMMostRecentVariancePercent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double ManHoursPerUMMostRecentVariancePercent
		{
			get { return GetGoodDoubleValue("ManHoursPerUMMostRecentVariancePercent"); }
			set { SetColumnValueDirect("ManHoursPerUMMostRecentVariancePercent", value); }
		}
		#endregion

		#region CBProductivityMostRecentVariance
		/// <summary>
		/// The current-budget twin of the most-recent variance. It keeps a separate name, so
		/// setting one variance never changes the other.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMMostRecentVarianceCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("ManHoursPerUMMostRecentVarianceCurrentBudget", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMMostRecentVarianceCurrentBudget
		{
			get { return GetGoodUnitQuantityValue("ManHoursPerUMMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("ManHoursPerUMMostRecentVarianceCurrentBudget", value); }
		}
		#endregion

		#region CBProductivityMostRecentVariancePercent
		/// <summary>
		/// Holds the current-budget most-recent percent as a double. Only the name separates it
		/// from the percent two properties above.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double ManHoursPerUMMostRecentVariancePercentCurrentBudget
		{
			// The getter and setter both use the full suffixed name. Dropping the CurrentBudget
			// suffix from either one would make them share storage with the plain most-recent
			// percent.
			get { return GetGoodDoubleValue("ManHoursPerUMMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("ManHoursPerUMMostRecentVariancePercentCurrentBudget", value); }
		}
		#endregion

		#region ProductivityForecast
		/// <summary>
		/// The forecast is a base value: it is hidden from lookup edits and is a unit quantity
		/// dependent on the production model view. It has no variance or percent columns declared
		/// here.
		/// </summary>
		[DatabaseColumn("ManHoursPerUMForecast", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ManHoursPerUMForecast", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMForecast
		{
			get { return GetGoodUnitQuantityValue("ManHoursPerUMForecast"); }
			set { SetColumnValueDirect("ManHoursPerUMForecast", value); }
		}
		#endregion

		#region Working with UMs and Man Hours

		#region Model Based

		#region UMPerManHourPlanned
		/// <summary>
		/// From here on, the UM-per-man-hour columns use Quantity rather than UnitQuantity, and
		/// their ViewDependentColumn attributes omit IsUnitValue. This is the rule to copy for any
		/// new UM-per-hour column.
		/// </summary>
		[DatabaseColumn("UMPerManHourPlanned", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerManHourPlanned", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourPlanned
		{
			// GetGoodQuantityValue matches the Quantity property type. Using the unit-quantity
			// helper here would not match the declared type.
			get { return GetGoodQuantityValue("UMPerManHourPlanned"); }
			set { SetColumnValueDirect("UMPerManHourPlanned", value); }
		}
		#endregion

		#region UMPerManHourCurrentBudget
		/// <summary>
		/// The current-budget form of UM per man hour. It is a separate column from the planned
		/// value, with the same precision, lookup visibility and view dependency.
		/// </summary>
		[DatabaseColumn("UMPerManHourCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerManHourCurrentBudget", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourCurrentBudget
		{
			get { return GetGoodQuantityValue("UMPerManHourCurrentBudget"); }
			set { SetColumnValueDirect("UMPerManHourCurrentBudget", value); }
		}
		#endregion

		#region UMPerManHourAverage
		/// <summary>
		/// The average UM per man hour has no IsUnitValue, unlike the hours-per-UM values above.
		/// The view attribute therefore treats it as a plain quantity.
		/// </summary>
		[DatabaseColumn("UMPerManHourAverage", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerManHourAverage", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourAverage
		{
			// Read by name with the quantity helper. The string must stay identical to the
			// attribute's column name.
			get { return GetGoodQuantityValue("UMPerManHourAverage"); }
			set { SetColumnValueDirect("UMPerManHourAverage", value); }
		}
		#endregion

		#region UMPerManHourAverageRange
		/// <summary>
		/// The average range for UM per man hour. As a base value it is hidden from lookup edits,
		/// like ManHoursPerUMAverageRange, but it is typed as Quantity.
		/// </summary>
		[DatabaseColumn("UMPerManHourAverageRange", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerManHourAverageRange", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourAverageRange
		{
			get { return GetGoodQuantityValue("UMPerManHourAverageRange"); }
			set { SetColumnValueDirect("UMPerManHourAverageRange", value); }
		}
		#endregion

		#region UMPerManHourAverageVariance
		/// <summary>
		/// The UM-per-man-hour average variance is shown in lookup edits, following the same
		/// visibility rule as the hours-per-UM variances.
		/// </summary>
		[DatabaseColumn("UMPerManHourAverageVariance", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerManHourAverageVariance", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourAverageVariance
		{
			get { return GetGoodQuantityValue("UMPerManHourAverageVariance"); }
			set { SetColumnValueDirect("UMPerManHourAverageVariance", value); }
		}
		#endregion

		#region UMPerManHourAverageVariancePercent
		/// <summary>
		/// This percentage stays a double with three decimals and no view dependency, whether the
		/// ratio is hours per UM or UM per hour.
		/// </summary>
		[DatabaseColumn("UMPerManHourAverageVariancePercent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerManHourAverageVariancePercent
		{
			get { return GetGoodDoubleValue("UMPerManHourAverageVariancePercent"); }
			set { SetColumnValueDirect("UMPerManHourAverageVariancePercent", value); }
		}
		#endregion

		#region CBUMPerManHourAverageVariance
		/// <summary>
		/// The current-budget variance of the average UM per man hour. It is a Quantity with two
		/// decimals and is stored apart from the plain variance.
		/// </summary>
		[DatabaseColumn("UMPerManHourAverageVarianceCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerManHourAverageVarianceCurrentBudget", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourAverageVarianceCurrentBudget
		{
			// Reads its own suffixed column, so it can differ from UMPerManHourAverageVariance at
			// any time.
			get { return GetGoodQuantityValue("UMPerManHourAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerManHourAverageVarianceCurrentBudget", value); }
		}
		#endregion

		#region CBUMPerManHourAverageVariancePercent
		/// <summary>
		/// The current-budget percent for the average UM per man hour, following the same percent
		/// rules as the other percent columns.
		/// </summary>
		[DatabaseColumn("UMPerManHourAverageVariancePercentCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerManHourAverageVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("UMPerManHourAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerManHourAverageVariancePercentCurrentBudget", value); }
		}
		#endregion

		#region UMPerManHourMostRecent
		/// <summary>
		/// The most-recent UM per man hour is a base value, so lookup edits are turned off. It
		/// depends on the production model view as a plain quantity.
		/// </summary>
		[DatabaseColumn("UMPerManHourMostRecent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerManHourMostRecent", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourMostRecent
		{
			// Reading uses the quantity helper to match the Quantity property type.
			get { return GetGoodQuantityValue("UMPerManHourMostRecent"); }
			set { SetColumnValueDirect("UMPerManHourMostRecent", value); }
		}
		#endregion

		#region UMPerManHourMostRecentVariance
		/// <summary>
		/// The most-recent variance for UM per man hour is visible in lookup edits and shares the
		/// two-decimal precision of its base value.
		/// </summary>
		[DatabaseColumn("UMPerManHourMostRecentVariance", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerManHourMostRecentVariance", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourMostRecentVariance
		{
			get { return GetGoodQuantityValue("UMPerManHourMostRecentVariance"); }
			set { SetColumnValueDirect("UMPerManHourMostRecentVariance", value); }
		}
		#endregion

		#region UMPerManHourMostRecentVariancePercent
		/// <summary>
		/// The most-recent variance percent is a double with three decimals in percentage format
		/// and has no view-dependent attribute.
		/// </summary>
		[DatabaseColumn("UMPerManHourMostRecentVariancePercent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerManHourMostRecentVariancePercent
		{
			get { return GetGoodDoubleValue("UMPerManHourMostRecentVariancePercent"); }
			set { SetColumnValueDirect("UMPerManHourMostRecentVariancePercent", value); }
		}
		#endregion

		#region CBUMPerManHourMostRecentVariance
		/// <summary>
		/// The current-budget twin of the most-recent UM-per-man-hour variance, held under its own
		/// suffixed name.
		/// </summary>
		[DatabaseColumn("UMPerManHourMostRecentVarianceCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerManHourMostRecentVarianceCurrentBudget", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourMostRecentVarianceCurrentBudget
		{
			get { return GetGoodQuantityValue("UMPerManHourMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerManHourMostRecentVarianceCurrentBudget", value); }
		}
		#endregion

		#region CBUMPerManHourMostRecentVariancePercent
		/// <summary>
		/// The current-budget most-recent percent. Its getter and setter must both carry the full
		/// suffix to keep it separate from the plain percent.
		/// </summary>
		[DatabaseColumn("UMPerManHourMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerManHourMostRecentVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("UMPerManHourMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerManHourMostRecentVariancePercentCurrentBudget", value); }
		}
		#endregion

		#region UMPerManHourForecast
		/// <summary>
		/// The forecast UM per man hour is the last model-based man-hour column. It is hidden from
		/// lookup edits and depends on the production model view as a Quantity.
		/// </summary>
		[DatabaseColumn("UMPerManHourForecast", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerManHourForecast", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerManHourForecast
		{
			get { return GetGoodQuantityValue("UMPerManHourForecast"); }
			set { SetColumnValueDirect("UMPerManHourForecast", value); }
		}
		#endregion
		#endregion

		#region Equipment Hours

		#region EquipHoursPerUMPlanned
		/// <summary>
		/// The equipment section repeats the man-hour layout. Hours per UM are UnitQuantity with
		/// IsUnitValue = true, and UM per equipment hour further down are Quantity without it.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMPlanned", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("EquipHoursPerUMPlanned", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMPlanned
		{
			// The same unit-quantity helper as the man-hour columns, applied to the equipment
			// planned value.
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMPlanned"); }
			set { SetColumnValueDirect("EquipHoursPerUMPlanned", value); }
		}
		#endregion

		#region EquipHoursPerUMCurrentBudget
		/// <summary>
		/// The current-budget equipment hours per UM. It is a base value with two decimals and is
		/// hidden from lookup edits.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("EquipHoursPerUMCurrentBudget", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMCurrentBudget
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMCurrentBudget"); }
			set { SetColumnValueDirect("EquipHoursPerUMCurrentBudget", value); }
		}
		#endregion

		#region EquipHoursPerUMAverage
		/// <summary>
		/// The average equipment hours per UM, declared like ManHoursPerUM columns with unit
		/// dependency on the production model view.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMAverage", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("EquipHoursPerUMAverage", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMAverage
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMAverage"); }
			set { SetColumnValueDirect("EquipHoursPerUMAverage", value); }
		}
		#endregion

		#region EquipHoursPerUMAverageRange
		/// <summary>
		/// The equipment average range follows the man-hour range rule: it is hidden from lookup
		/// edits and marked as a unit value.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMAverageRange", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("EquipHoursPerUMAverageRange", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMAverageRange
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMAverageRange"); }
			set { SetColumnValueDirect("EquipHoursPerUMAverageRange", value); }
		}
		#endregion

		#region EquipHoursPerUMAverageVariance
		/// <summary>
		/// The equipment average variance is shown in lookup edits, as every variance column in
		/// this partial is.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMAverageVariance", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("EquipHoursPerUMAverageVariance", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMAverageVariance
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMAverageVariance"); }
			set { SetColumnValueDirect("EquipHoursPerUMAverageVariance", value); }
		}
		#endregion

		#region EquipHoursPerUMAverageVariancePercent
		/// <summary>
		/// The equipment average variance percent is a double with three decimals in percentage
		/// format and has no view dependency.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMAverageVariancePercent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double EquipHoursPerUMAverageVariancePercent
		{
			get { return GetGoodDoubleValue("EquipHoursPerUMAverageVariancePercent"); }
			set { SetColumnValueDirect("EquipHoursPerUMAverageVariancePercent", value); }
		}
		#endregion

		#region CBEquipHoursPerUMAverageVariance
		/// <summary>
		/// The current-budget equipment average variance is kept under a separate suffixed name
		/// from the plain variance.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMAverageVarianceCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("EquipHoursPerUMAverageVarianceCurrentBudget", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMAverageVarianceCurrentBudget
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("EquipHoursPerUMAverageVarianceCurrentBudget", value); }
		}
		#endregion

		#region CBEquipHoursPerUMAverageVariancePercent
		/// <summary>
		/// The current-budget equipment average percent follows the same percent rules, with three
		/// decimals and no view attribute.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMAverageVariancePercentCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double EquipHoursPerUMAverageVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("EquipHoursPerUMAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("EquipHoursPerUMAverageVariancePercentCurrentBudget", value); }
		}
		#endregion

		#region EquipHoursPerUMMostRecent
		/// <summary>
		/// The most-recent equipment hours per UM is a base value, hidden from lookup edits and
		/// marked as a unit value.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMMostRecent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("EquipHoursPerUMMostRecent", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMMostRecent
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMMostRecent"); }
			set { SetColumnValueDirect("EquipHoursPerUMMostRecent", value); }
		}
		#endregion

		#region EquipHoursPerUMMostRecentVariance
		/// <summary>
		/// The most-recent equipment variance has two decimals, is visible in lookup edits and is
		/// treated as a unit value.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMMostRecentVariance", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("EquipHoursPerUMMostRecentVariance", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMMostRecentVariance
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMMostRecentVariance"); }
			set { SetColumnValueDirect("EquipHoursPerUMMostRecentVariance", value); }
		}
		#endregion

		#region EquipHoursPerUMMostRecentVariancePercent
		/// <summary>
		/// The most-recent equipment variance percent is read as a double through
		/// GetGoodDoubleValue.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMMostRecentVariancePercent", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double EquipHoursPerUMMostRecentVariancePercent
		{
			get { return GetGoodDoubleValue("EquipHoursPerUMMostRecentVariancePercent"); }
			set { SetColumnValueDirect("EquipHoursPerUMMostRecentVariancePercent", value); }
		}
		#endregion

		#region CBEquipHoursPerUMMostRecentVariance
		/// <summary>
		/// The current-budget twin of the most-recent equipment variance, with its own column name.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMMostRecentVarianceCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("EquipHoursPerUMMostRecentVarianceCurrentBudget", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMMostRecentVarianceCurrentBudget
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("EquipHoursPerUMMostRecentVarianceCurrentBudget", value); }
		}
		#endregion

		#region CBEquipHoursPerUMMostRecentVariancePercent
		/// <summary>
		/// The current-budget most-recent equipment percent, which completes the variance set for
		/// equipment hours per UM.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double EquipHoursPerUMMostRecentVariancePercentCurrentBudget
		{
			get { return GetGoodDoubleValue("EquipHoursPerUMMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("EquipHoursPerUMMostRecentVariancePercentCurrentBudget", value); }
		}
		#endregion

		#region EquipHoursPerUMForecast
		/// <summary>
		/// The forecast equipment hours per UM is the last UnitQuantity column in the file. It is
		/// hidden from lookup edits.
		/// </summary>
		[DatabaseColumn("EquipHoursPerUMForecast", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("EquipHoursPerUMForecast", ViewDependency.ProductionModelViewKey, IsUnitValue = true)]
		public UnitQuantity EquipHoursPerUMForecast
		{
			get { return GetGoodUnitQuantityValue("EquipHoursPerUMForecast"); }
			set { SetColumnValueDirect("EquipHoursPerUMForecast", value); }
		}
		#endregion

		#region UMPerEquipHourPlanned
		/// <summary>
		/// UM per equipment hour switches to Quantity with no IsUnitValue, the same split used
		/// between the man-hour blocks.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourPlanned", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerEquipHourPlanned", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerEquipHourPlanned
		{
			// The getter uses the quantity helper to match the Quantity type. The setter shares
			// the identical column name.
			get { return GetGoodQuantityValue("UMPerEquipHourPlanned"); }
			set { SetColumnValueDirect("UMPerEquipHourPlanned", value); }
		}
		#endregion

		#region UMPerEquipHourCurrentBudget
		/// <summary>
		/// The current-budget UM per equipment hour is a base value, hidden from lookup edits, with
		/// two decimals.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourCurrentBudget", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerEquipHourCurrentBudget", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerEquipHourCurrentBudget
		{
			get { return GetGoodQuantityValue("UMPerEquipHourCurrentBudget"); }
			set { SetColumnValueDirect("UMPerEquipHourCurrentBudget", value); }
		}
		#endregion

		#region UMPerEquipHourAverage
		/// <summary>
		/// The average UM per equipment hour depends on the production model view as a plain
		/// quantity.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourAverage", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerEquipHourAverage", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerEquipHourAverage
		{
			get { return GetGoodQuantityValue("UMPerEquipHourAverage"); }
			set { SetColumnValueDirect("UMPerEquipHourAverage", value); }
		}
		#endregion

		#region UMPerEquipHourAverageRange
		/// <summary>
		/// The average range UM per equipment hour is hidden from lookup edits like the other range
		/// columns.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourAverageRange", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerEquipHourAverageRange", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerEquipHourAverageRange
		{
			get { return GetGoodQuantityValue("UMPerEquipHourAverageRange"); }
			set { SetColumnValueDirect("UMPerEquipHourAverageRange", value); }
		}
		#endregion

		#region UMPerEquipHourAverageVariance
		/// <summary>
		/// The UM-per-equipment-hour average variance is the last column in this partial. As a
		/// variance it leaves IsDisplayedInLookUpEdit unset and is typed as Quantity.
		/// </summary>
		[DatabaseColumn("UMPerEquipHourAverageVariance", SqlDbType.Float, 8,
			IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerEquipHourAverageVariance", ViewDependency.ProductionModelViewKey)]
		public Quantity UMPerEquipHourAverageVariance
		{
			get { return GetGoodQuantityValue("UMPerEquipHourAverageVariance"); }
			set { SetColumnValueDirect("UMPerEquipHourAverageVariance", value); }
		}
		#endregion

		#endregion

		#endregion
	}
}
