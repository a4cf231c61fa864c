/*
 * Exposes the production-rate and variance figures of a ProgressItem as typed properties over the
 * column store that ProgressItem inherits from BusinessObject. Four families share one layout:
 * units per shift, hours per unit, units per hour and man hours per unit. Each family has planned,
 * current budget, average, range, variance, variance percent, most recent and forecast values,
 * though the man-hours family here declares just three. Each getter reads and each setter writes a
 * value keyed by a column-name string that repeats the name given in its DatabaseColumn attribute.
 * Every attribute here sets IsDatabaseColumn to false, so all of these values are declared as
 * non-database columns.
 */
using System;
using System.Data;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using TalvoNix.PayItemServices;

namespace TalvoNix.JobProgressServices
{
	public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
	{
		/// <summary>Planned production rate per shift.</summary>
		[DatabaseColumn("UMPerShiftPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerShiftPlanned", ViewDependency.Hidden)]
		public Quantity UMPerShiftPlanned
		{
			// The getter and setter look up the value by the literal "UMPerShiftPlanned", which
			// must match the DatabaseColumn name character for character. A typo on one side would
			// make the property read a different key from the one it writes.
			get { return GetGoodQuantityValue("UMPerShiftPlanned"); }
			// The setter does no checking, conversion or rounding of its own before handing the
			// Quantity to SetColumnValueDirect. Any range rules or two-decimal rounding are left
			// to the code that fills the value or to the attribute metadata.
			set { SetColumnValueDirect("UMPerShiftPlanned", value); }
		}

		/// <summary>Current budget production rate per shift.</summary>
		[DatabaseColumn("UMPerShiftCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerShiftCurrentBudget", ViewDependency.Hidden)]
		public Quantity UMPerShiftCurrentBudget
		{
			// The current budget rate sits beside the planned rate under its own key. Reading one
			// never touches the other, so updating the budget leaves the planned figure as it was.
			get { return GetGoodQuantityValue("UMPerShiftCurrentBudget"); }
			// Writing this value does not recompute the related CurrentBudget variance properties
			// further down. Whoever sets it must refresh those separately if they should stay
			// consistent.
			set { SetColumnValueDirect("UMPerShiftCurrentBudget", value); }
		}

		/// <summary>Average production rate per shift.</summary>
		[DatabaseColumn("UMPerShiftAverage", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerShiftAverage", ViewDependency.Hidden)]
		public Quantity UMPerShiftAverage
		{
			// The Quantity typed accessor GetGoodQuantityValue is used throughout the per-shift
			// and per-hour families, because their values are declared as Quantity rather than
			// UnitQuantity.
			get { return GetGoodQuantityValue("UMPerShiftAverage"); }
			set { SetColumnValueDirect("UMPerShiftAverage", value); }
		}

		/// <summary>Average production rate per shift range.</summary>
		[DatabaseColumn("UMPerShiftAverageRange", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerShiftAverageRange", ViewDependency.Hidden)]
		public Quantity UMPerShiftAverageRange
		{
			// The range is stored as its own value, not derived from the average in this code. The
			// getter returns whatever was last stored under this key.
			get { return GetGoodQuantityValue("UMPerShiftAverageRange"); }
			set { SetColumnValueDirect("UMPerShiftAverageRange", value); }
		}

		/// <summary>Average variance for this UM.</summary>
		[DatabaseColumn("UMPerShiftAverageVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerShiftAverageVariance", ViewDependency.Hidden)]
		public Quantity UMPerShiftAverageVariance
		{
			// The variance attributes leave out IsDisplayedInLookUpEdit = false, which the rate
			// properties above all set. That flag therefore takes the attribute's default for the
			// variance columns.
			get { return GetGoodQuantityValue("UMPerShiftAverageVariance"); }
			// The variance is a stored value like the others and is not computed from the planned
			// and average rates in this property. The code that computes it decides its sign and
			// magnitude.
			set { SetColumnValueDirect("UMPerShiftAverageVariance", value); }
		}

		/// <summary>Average variance percent for this UM.</summary>
		[DatabaseColumn("UMPerShiftAverageVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerShiftAverageVariancePercent
		{
			// Variance percent values are plain doubles read through GetGoodDoubleValue rather
			// than a Quantity accessor. They declare three-decimal precision and the Percentage
			// field format instead of the two decimals used by the absolute values.
			get { return GetGoodDoubleValue("UMPerShiftAverageVariancePercent"); }
			// The percent properties carry no ViewDependentColumn attribute, unlike their absolute
			// variance partners. Adding one would change how views treat the column, so keep the
			// pair's attributes in step deliberately.
			set { SetColumnValueDirect("UMPerShiftAverageVariancePercent", value); }
		}

		/// <summary>Average Variance on current budget.</summary>
		[DatabaseColumn("UMPerShiftAverageVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerShiftAverageVarianceCurrentBudget", ViewDependency.Hidden)]
		public Quantity UMPerShiftAverageVarianceCurrentBudget
		{
			// This key differs from "UMPerShiftAverageVariance" only by its CurrentBudget suffix.
			// Copying a neighbouring accessor without updating the suffix would silently merge the
			// two figures.
			get { return GetGoodQuantityValue("UMPerShiftAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerShiftAverageVarianceCurrentBudget", value); }
		}

		/// <summary>Average variance on current budget percent for this activity.</summary>
		[DatabaseColumn("UMPerShiftAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerShiftAverageVariancePercentCurrentBudget
		{
			// The per-shift current-budget percent follows the same double-typed, three-decimal
			// pattern as the plain average variance percent above.
			get { return GetGoodDoubleValue("UMPerShiftAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerShiftAverageVariancePercentCurrentBudget", value); }
		}

		/// <summary>Most recent production rate per shift.</summary>
		[DatabaseColumn("UMPerShiftMostRecent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerShiftMostRecent", ViewDependency.Hidden)]
		public Quantity UMPerShiftMostRecent
		{
			// The most recent rate is kept under its own key, separate from the average. Both can
			// be shown side by side without either overwriting the other.
			get { return GetGoodQuantityValue("UMPerShiftMostRecent"); }
			set { SetColumnValueDirect("UMPerShiftMostRecent", value); }
		}

		/// <summary>Most recent variance for this UM.</summary>
		[DatabaseColumn("UMPerShiftMostRecentVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerShiftMostRecentVariance", ViewDependency.Hidden)]
		public Quantity UMPerShiftMostRecentVariance
		{
			// The most recent variance mirrors the average variance: a Quantity with two-decimal
			// precision, and no IsDisplayedInLookUpEdit override.
			get { return GetGoodQuantityValue("UMPerShiftMostRecentVariance"); }
			set { SetColumnValueDirect("UMPerShiftMostRecentVariance", value); }
		}

		/// <summary>Most recent variance percent for this UM.</summary>
		[DatabaseColumn("UMPerShiftMostRecentVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerShiftMostRecentVariancePercent
		{
			// The getter for this percent pairs with UMPerShiftMostRecentVariance, and both must
			// be written by the caller for the two to agree.
			get { return GetGoodDoubleValue("UMPerShiftMostRecentVariancePercent"); }
			set { SetColumnValueDirect("UMPerShiftMostRecentVariancePercent", value); }
		}

		/// <summary>Most recent variance on current budget.</summary>
		[DatabaseColumn("UMPerShiftMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerShiftMostRecentVarianceCurrentBudget", ViewDependency.Hidden)]
		public Quantity UMPerShiftMostRecentVarianceCurrentBudget
		{
			// The per-shift current-budget variance for the most recent rate, read with the
			// Quantity accessor like every other absolute per-shift value.
			get { return GetGoodQuantityValue("UMPerShiftMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerShiftMostRecentVarianceCurrentBudget", value); }
		}

		/// <summary>Most recent variance on current budget percent for this activity.</summary>
		[DatabaseColumn("UMPerShiftMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerShiftMostRecentVariancePercentCurrentBudget
		{
			// The double accessor returns the percent as stored, and this property does not scale
			// or multiply it. How it is displayed as a percentage is governed by
			// FieldFormat.Percentage.
			get { return GetGoodDoubleValue("UMPerShiftMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerShiftMostRecentVariancePercentCurrentBudget", value); }
		}

		/// <summary>Forecast production rate per shift.</summary>
		[DatabaseColumn("UMPerShiftForecast", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerShiftForecast", ViewDependency.Hidden)]
		public Quantity UMPerShiftForecast
		{
			// The forecast rate ends the per-shift family. It is declared hidden in views like the
			// planned and budget rates and keeps two-decimal precision.
			get { return GetGoodQuantityValue("UMPerShiftForecast"); }
			set { SetColumnValueDirect("UMPerShiftForecast", value); }
		}

		/// <summary>Planned hours per UM.</summary>
		[DatabaseColumn("HoursPerUMPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("HoursPerUMPlanned", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMPlanned
		{
			// The hours-per-unit family switches to UnitQuantity and GetGoodUnitQuantityValue. Its
			// ViewDependentColumn attributes also set IsUnitValue = true, so a new property in
			// this family needs the matching type, accessor and flag together.
			get { return GetGoodUnitQuantityValue("HoursPerUMPlanned"); }
			// The setter passes a UnitQuantity to the same SetColumnValueDirect used for Quantity
			// and double values. The key string, not the setter, determines which stored value
			// changes.
			set { SetColumnValueDirect("HoursPerUMPlanned", value);	}
		}

		/// <summary>Current budget hours per UM.</summary>
		[DatabaseColumn("HoursPerUMCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("HoursPerUMCurrentBudget", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMCurrentBudget
		{
			// The current budget hours per unit is read and written independently of the planned
			// value under its own UnitQuantity key.
			get { return GetGoodUnitQuantityValue("HoursPerUMCurrentBudget"); }
			set { SetColumnValueDirect("HoursPerUMCurrentBudget", value);	}
		}

		/// <summary>Average hours per UM.</summary>
		[DatabaseColumn("HoursPerUMAverage", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("HoursPerUMAverage", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMAverage
		{
			// Average hours per unit follows the same getter pattern. Its setter differs only in
			// whitespace, not in behaviour.
			get { return GetGoodUnitQuantityValue("HoursPerUMAverage"); }
			set	{ SetColumnValueDirect("HoursPerUMAverage", value); }
		}

		/// <summary>Average hours per UM range.</summary>
		[DatabaseColumn("HoursPerUMAverageRange", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("HoursPerUMAverageRange", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMAverageRange
		{
			// The range here is a UnitQuantity, unlike UMPerShiftAverageRange, which is a
			// Quantity. Code moving values between the families must respect that type difference.
			get { return GetGoodUnitQuantityValue("HoursPerUMAverageRange"); }
			set { SetColumnValueDirect("HoursPerUMAverageRange", value);	}
		}

		/// <summary>Average variance for this UM.</summary>
		[DatabaseColumn("HoursPerUMAverageVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("HoursPerUMAverageVariance", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMAverageVariance
		{
			// Variance in this family keeps the UnitQuantity type and IsUnitValue flag of the
			// rates it compares, and omits IsDisplayedInLookUpEdit = false like the per-shift
			// variances.
			get { return GetGoodUnitQuantityValue("HoursPerUMAverageVariance"); }
			set { SetColumnValueDirect("HoursPerUMAverageVariance", value);	}
		}

		/// <summary>Average variance percent for this activity.</summary>
		[DatabaseColumn("HoursPerUMAverageVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double HoursPerUMAverageVariancePercent
		{
			// The percent stays a double even in the UnitQuantity family, so percent properties
			// share one accessor, GetGoodDoubleValue, across all families.
			get { return GetGoodDoubleValue("HoursPerUMAverageVariancePercent"); }
			set { SetColumnValueDirect("HoursPerUMAverageVariancePercent", value); }
		}

		/// <summary>Average variance on current budget.</summary>
		[DatabaseColumn("HoursPerUMAverageVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("HoursPerUMAverageVarianceCurrentBudget", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMAverageVarianceCurrentBudget
		{
			// Current-budget variance for the average hours per unit, stored under its own key
			// with IsUnitValue set for views.
			get { return GetGoodUnitQuantityValue("HoursPerUMAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("HoursPerUMAverageVarianceCurrentBudget", value); }
		}

		/// <summary>Average variance on current budget percent for this activity.</summary>
		[DatabaseColumn("HoursPerUMAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double HoursPerUMAverageVariancePercentCurrentBudget
		{
			// Paired with HoursPerUMAverageVarianceCurrentBudget, this percent is not derived from
			// it here, so both must be set for them to agree.
			get { return GetGoodDoubleValue("HoursPerUMAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("HoursPerUMAverageVariancePercentCurrentBudget", value); }
		}

		/// <summary>Most recent hours per UM.</summary>
		[DatabaseColumn("HoursPerUMMostRecent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("HoursPerUMMostRecent", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMMostRecent
		{
			// The most recent hours per unit, using the same UnitQuantity accessor and IsUnitValue
			// flag as the rest of this family.
			get { return GetGoodUnitQuantityValue("HoursPerUMMostRecent"); }
			set { SetColumnValueDirect("HoursPerUMMostRecent", value);	}
		}

		/// <summary>Most recent variance for this UM.</summary>
		[DatabaseColumn("HoursPerUMMostRecentVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("HoursPerUMMostRecentVariance", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMMostRecentVariance
		{
			// Most recent variance for hours per unit, typed as UnitQuantity with two-decimal
			// precision.
			get { return GetGoodUnitQuantityValue("HoursPerUMMostRecentVariance"); }
			set { SetColumnValueDirect("HoursPerUMMostRecentVariance", value);	}
		}

		/// <summary>Most recent variance percent for this activity.</summary>
		[DatabaseColumn("HoursPerUMMostRecentVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double HoursPerUMMostRecentVariancePercent
		{
			// The most recent variance percent uses three-decimal precision and carries no
			// ViewDependentColumn attribute, matching the other percent properties.
			get { return GetGoodDoubleValue("HoursPerUMMostRecentVariancePercent"); }
			set { SetColumnValueDirect("HoursPerUMMostRecentVariancePercent", value); }
		}

		/// <summary>Most recent variance on current budget.</summary>
		[DatabaseColumn("HoursPerUMMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("HoursPerUMMostRecentVarianceCurrentBudget", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMMostRecentVarianceCurrentBudget
		{
			// The key ends in CurrentBudget to separate it from HoursPerUMMostRecentVariance. Both
			// getter and setter must keep the full suffix.
			get { return GetGoodUnitQuantityValue("HoursPerUMMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("HoursPerUMMostRecentVarianceCurrentBudget", value); }
		}

		/// <summary>Most recent variance on current budget percent for this activity.</summary>
		[DatabaseColumn("HoursPerUMMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double HoursPerUMMostRecentVariancePercentCurrentBudget
		{
			// The last percent property of the hours-per-unit family, read with the double
			// accessor like the others.
			get { return GetGoodDoubleValue("HoursPerUMMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("HoursPerUMMostRecentVariancePercentCurrentBudget", value); }
		}

		/// <summary>Forecast hours per UM.</summary>
		[DatabaseColumn("HoursPerUMForecast", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("HoursPerUMForecast", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity HoursPerUMForecast
		{
			// Forecast hours per unit closes the UnitQuantity family before the per-hour family
			// returns to Quantity.
			get { return GetGoodUnitQuantityValue("HoursPerUMForecast"); }
			set	{ SetColumnValueDirect("HoursPerUMForecast", value); }
		}

		/// <summary>Planned UM's per hour.</summary>
		[DatabaseColumn("UMPerHourPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerHourPlanned", ViewDependency.Hidden)]
		public Quantity UMPerHourPlanned
		{
			// The units-per-hour family goes back to Quantity, GetGoodQuantityValue and attributes
			// without IsUnitValue, matching the per-shift family.
			get { return GetGoodQuantityValue("UMPerHourPlanned"); }
			set { SetColumnValueDirect("UMPerHourPlanned", value); }
		}

		/// <summary>Current budget UM's per hour.</summary>
		[DatabaseColumn("UMPerHourCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerHourCurrentBudget", ViewDependency.Hidden)]
		public Quantity UMPerHourCurrentBudget
		{
			// The current budget units per hour is stored separately from the planned value, under
			// its own key.
			get { return GetGoodQuantityValue("UMPerHourCurrentBudget"); }
			set { SetColumnValueDirect("UMPerHourCurrentBudget", value); }
		}

		/// <summary>Average UM's per hour.</summary>
		[DatabaseColumn("UMPerHourAverage", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerHourAverage", ViewDependency.Hidden)]
		public Quantity UMPerHourAverage
		{
			// Average units per hour, read with the Quantity accessor and declared hidden in
			// views.
			get { return GetGoodQuantityValue("UMPerHourAverage"); }
			set { SetColumnValueDirect("UMPerHourAverage", value); }
		}

		/// <summary>Average production range per hour.</summary>
		[DatabaseColumn("UMPerHourAverageRange", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerHourAverageRange", ViewDependency.Hidden)]
		public Quantity UMPerHourAverageRange
		{
			// The per-hour range is a Quantity like the per-shift range, not a UnitQuantity like
			// the hours-per-unit range.
			get { return GetGoodQuantityValue("UMPerHourAverageRange"); }
			set { SetColumnValueDirect("UMPerHourAverageRange", value); }
		}

		/// <summary>Average variance for this UM.</summary>
		[DatabaseColumn("UMPerHourAverageVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerHourAverageVariance", ViewDependency.Hidden)]
		public Quantity UMPerHourAverageVariance
		{
			// Per-hour variance leaves out IsDisplayedInLookUpEdit = false, consistent with every
			// variance property in this class part.
			get { return GetGoodQuantityValue("UMPerHourAverageVariance"); }
			set { SetColumnValueDirect("UMPerHourAverageVariance", value); }
		}

		/// <summary>Average variance percent for this UM.</summary>
		[DatabaseColumn("UMPerHourAverageVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerHourAverageVariancePercent
		{
			// The per-hour average variance percent is stored as a double with three decimals and
			// percentage formatting.
			get { return GetGoodDoubleValue("UMPerHourAverageVariancePercent"); }
			set { SetColumnValueDirect("UMPerHourAverageVariancePercent", value); }
		}

		/// <summary>Average variance on current budget.</summary>
		[DatabaseColumn("UMPerHourAverageVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerHourAverageVarianceCurrentBudget", ViewDependency.Hidden)]
		public Quantity UMPerHourAverageVarianceCurrentBudget
		{
			// Current-budget variance for the average per-hour rate, kept apart from the plain
			// average variance by its key suffix.
			get { return GetGoodQuantityValue("UMPerHourAverageVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerHourAverageVarianceCurrentBudget", value); }
		}

		/// <summary>Average variance on current budget percent for this activity.</summary>
		[DatabaseColumn("UMPerHourAverageVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerHourAverageVariancePercentCurrentBudget
		{
			// The per-hour current-budget percent is read as a double and needs setting alongside
			// its absolute partner.
			get { return GetGoodDoubleValue("UMPerHourAverageVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerHourAverageVariancePercentCurrentBudget", value); }
		}

		/// <summary>Most recent production rate per hour.</summary>
		[DatabaseColumn("UMPerHourMostRecent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerHourMostRecent", ViewDependency.Hidden)]
		public Quantity UMPerHourMostRecent
		{
			// The most recent per-hour rate, declared hidden in views like the other rate values.
			get { return GetGoodQuantityValue("UMPerHourMostRecent"); }
			set { SetColumnValueDirect("UMPerHourMostRecent", value); }
		}

		/// <summary>Most recent variance for this UM.</summary>
		[DatabaseColumn("UMPerHourMostRecentVariance", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerHourMostRecentVariance", ViewDependency.Hidden)]
		public Quantity UMPerHourMostRecentVariance
		{
			// Most recent per-hour variance, a two-decimal Quantity.
			get { return GetGoodQuantityValue("UMPerHourMostRecentVariance"); }
			set { SetColumnValueDirect("UMPerHourMostRecentVariance", value); }
		}

		/// <summary>Most recent variance percent for this activity.</summary>
		[DatabaseColumn("UMPerHourMostRecentVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerHourMostRecentVariancePercent
		{
			// The percent for the most recent per-hour variance, read through GetGoodDoubleValue.
			get { return GetGoodDoubleValue("UMPerHourMostRecentVariancePercent"); }
			set { SetColumnValueDirect("UMPerHourMostRecentVariancePercent", value); }
		}

		/// <summary>Most recent variance on current budget.</summary>
		[DatabaseColumn("UMPerHourMostRecentVarianceCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("UMPerHourMostRecentVarianceCurrentBudget", ViewDependency.Hidden)]
		public Quantity UMPerHourMostRecentVarianceCurrentBudget
		{
			// Current-budget variance for the most recent per-hour rate, read through the Quantity
			// accessor.
			get { return GetGoodQuantityValue("UMPerHourMostRecentVarianceCurrentBudget"); }
			set { SetColumnValueDirect("UMPerHourMostRecentVarianceCurrentBudget", value); }
		}

		/// <summary>Most recent variance on current budget percent for this activity.</summary>
		[DatabaseColumn("UMPerHourMostRecentVariancePercentCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double UMPerHourMostRecentVariancePercentCurrentBudget
		{
			// The last percent property in this part, with the same three-decimal Percentage
			// declaration as the others.
			get { return GetGoodDoubleValue("UMPerHourMostRecentVariancePercentCurrentBudget"); }
			set { SetColumnValueDirect("UMPerHourMostRecentVariancePercentCurrentBudget", value); }
		}

		/// <summary>Forecast UM's per hour.</summary>
		[DatabaseColumn("UMPerHourForecast", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UMPerHourForecast", ViewDependency.Hidden)]
		public Quantity UMPerHourForecast
		{
			// The per-hour forecast completes the units-per-hour family.
			get { return GetGoodQuantityValue("UMPerHourForecast"); }
			set	{ SetColumnValueDirect("UMPerHourForecast", value); }
		}

		/// <summary>Planned man hours per UM.</summary>
		[DatabaseColumn("ManHoursPerUMPlanned", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ManHoursPerUMPlanned", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMPlanned
		{
			// Man hours per unit uses UnitQuantity and IsUnitValue = true like the hours-per-unit
			// family, not Quantity like the per-hour rates.
			get { return GetGoodUnitQuantityValue("ManHoursPerUMPlanned"); }
			set { SetColumnValueDirect("ManHoursPerUMPlanned", value); }
		}

		/// <summary>Current budget man hours per UM.</summary>
		[DatabaseColumn("ManHoursPerUMCurrentBudget", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ManHoursPerUMCurrentBudget", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMCurrentBudget
		{
			// Current budget man hours per unit, stored under its own key separate from the
			// planned value.
			get { return GetGoodUnitQuantityValue("ManHoursPerUMCurrentBudget"); }
			set { SetColumnValueDirect("ManHoursPerUMCurrentBudget", value); }
		}

		/// <summary>Average man hours per UM.</summary>
		[DatabaseColumn("ManHoursPerUMAverage", SqlDbType.Float, 8, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("ManHoursPerUMAverage", ViewDependency.Hidden, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUMAverage
		{
			// Average man hours per unit is read with GetGoodUnitQuantityValue, like the other
			// UnitQuantity properties.
			get { return GetGoodUnitQuantityValue("ManHoursPerUMAverage"); }
			set {	SetColumnValueDirect("ManHoursPerUMAverage", value); }
		}
	}
}
