/*
 * Exposes a progress item's quantities, schedule dates, durations, man-hours and equipment hours
 * as properties, each tied by a DatabaseColumn attribute to a named column. Most properties read a
 * stored column through GetColumnQuantity, GetColumnDouble, GetColumnInt or GetColumnDateTime, and
 * write it back through SetColumnValueDirect with no other effect. A few values are worked out on
 * read instead: the secondary complete and remaining amounts, the currency taken from Trackable,
 * and the remaining quantity used for a detailed estimate to complete. The planned, complete and
 * remaining quantity setters and the quantity percent-complete setter do more: each opens a
 * BatchHelper on mJob and mFactory, and calls OnProfitValuesUpdated only when SetColumnValueDirect
 * returns true.
 */
using System;
using System.Data;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobProgressServices
{
	#region ProgressItem class public interface

	public partial class ProgressItem : BusinessObject,  System.IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
	{
		/// <summary>
		/// Virtual; at this level it always returns Guid.Empty. IsDatabaseColumn = false marks it
		/// as a column that is not stored, and IsReadOnly = true marks it read-only.
		/// HumanReadableIndex 8.01 places it just after index 8 in the column ordering.
		/// </summary>
		[DatabaseColumn("SecondaryUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", HumanReadableIndex = 8.01f, IsDatabaseColumn = false, IsReadOnly = true)]
		public virtual Guid SecondaryUnitOfMeasureUID { get { return Guid.Empty; } }

		/// <summary>
		/// Virtual and always Guid.Empty here, like SecondaryUnitOfMeasureUID. It has no
		/// HumanReadableIndex, unlike its neighbours.
		/// </summary>
		[DatabaseColumn("AlternateSecondaryUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsDatabaseColumn = false, IsReadOnly = true)]
		public virtual Guid AlternateSecondaryUnitOfMeasureUID { get { return Guid.Empty; }	}

		/// <summary>
		/// Computed on every read, not stored. QuantityCompletePercent is on a 0–100 scale, which
		/// is why it is divided by 100.0 before the multiply. Example: a SecondaryQuantity of 250
		/// at 40 percent gives 250 × 0.40 = 100.
		/// </summary>
		[DatabaseColumn("SecondaryQuantityComplete", SqlDbType.Float, 8, HumanReadableIndex = 8.03f, DecimalPrecision = DecimalPrecision.Two, IsDatabaseColumn = false, IsReadOnly = true)]
		[ViewDependentColumn("SecondaryQuantityComplete", ViewDependency.UIOnly)]
		public Quantity SecondaryQuantityComplete { get { return SecondaryQuantity * (QuantityCompletePercent/100.0);} }

		/// <summary>
		/// Derived from SecondaryQuantityComplete, so it changes whenever SecondaryQuantity or
		/// QuantityCompletePercent changes. Example: 250 − 100 = 150. Nothing clamps the value, so
		/// a percent above 100 gives a negative remainder.
		/// </summary>
		[DatabaseColumn("SecondaryQuantityRemaining", SqlDbType.Float, 8, HumanReadableIndex = 8.04f, DecimalPrecision = DecimalPrecision.Two, IsDatabaseColumn = false, IsReadOnly = true)]
		[ViewDependentColumn("SecondaryQuantityRemaining", ViewDependency.UIOnly)]
		public Quantity SecondaryQuantityRemaining { get {	return SecondaryQuantity - SecondaryQuantityComplete;} }

		/// <summary>
		/// Marked IsCurrencyColumn and IsNullAllowed = false, but it is still not stored
		/// (IsDatabaseColumn = false). Its value comes from the owning Trackable when there is one.
		/// </summary>
		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, HumanReadableIndex = 3, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", IsReadOnly = true,
			IsNullAllowed = false, IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			get
			{
				// If Trackable is null, the getter falls back to Guid.Empty instead of throwing.
				if(Trackable != null)
					return Trackable.CurrencyUID;
				return Guid.Empty;
			}
			// The setter hands the value to the base implementation. The getter above does not
			// read that base value, so what callers see still follows Trackable.
			set { base.CurrencyUID = value; }
		}

		/// <summary>
		/// IsEnumeration = true marks this integer column as an enumeration value. The setter
		/// writes the column directly and sends no profit notification.
		/// </summary>
		[DatabaseColumn("PredefinedID", SqlDbType.Int, 4, IsEnumeration = true)]
		public virtual int PredefinedID
		{
			get { return GetColumnInt("PredefinedID"); }
			set { SetColumnValueDirect("PredefinedID", value); }
		}

		/// <summary>
		/// Planned quantity, displayed at index 4 with two decimals. Changing it affects profit
		/// values, so its setter notifies.
		/// </summary>
		[DatabaseColumn("QuantityPlanned", SqlDbType.Float, 8, HumanReadableIndex = 4, IsReadOnly = true,
		DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("QuantityPlanned", ViewDependency.UIOnly)]
		public Quantity	QuantityPlanned
		{
			// GetColumnQuantity returns the stored column as a Quantity, the same type the
			// secondary computations use.
			get { return GetColumnQuantity("QuantityPlanned");	}
			set
			{
				// The BatchHelper is created before the write and disposed when the using block
				// ends. Both the column write and any OnProfitValuesUpdated call therefore happen
				// inside one batch on mJob and mFactory.
				using( new BatchHelper(mJob, mFactory) )
				{
					// OnProfitValuesUpdated runs only when SetColumnValueDirect returns true. If
					// it returns false, no profit update is raised.
					if(SetColumnValueDirect("QuantityPlanned", value))
						OnProfitValuesUpdated();
				}
			}
		}

		/// <summary>
		/// Completed quantity (index 5). Its setter follows the same batch-and-notify pattern as
		/// QuantityPlanned.
		/// </summary>
		[DatabaseColumn("QuantityComplete", SqlDbType.Float, 8, HumanReadableIndex = 5, IsReadOnly = true,
		DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("QuantityComplete", ViewDependency.UIOnly)]
		public Quantity	QuantityComplete
		{
			get { return GetColumnQuantity("QuantityComplete");	}
			set
			{
				// As with QuantityPlanned, the write and the conditional notification share one
				// batch scope.
				using( new BatchHelper(mJob, mFactory) )
				{
					if(SetColumnValueDirect("QuantityComplete", value))
						OnProfitValuesUpdated();
				}
			}
		}

		/// <summary>
		/// Stored remaining quantity (index 6). QuantityRemainingForDetailedETC returns this value
		/// unless the job uses the current budget.
		/// </summary>
		[DatabaseColumn("QuantityRemaining", SqlDbType.Float, 8, HumanReadableIndex = 6, IsReadOnly = true,
		DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("QuantityRemaining", ViewDependency.UIOnly)]
		public Quantity	QuantityRemaining
		{
			get { return GetColumnQuantity("QuantityRemaining");	}
			set
			{
				// Same batching and conditional OnProfitValuesUpdated as the other quantity
				// setters.
				using( new BatchHelper(mJob, mFactory) )
				{
					if(SetColumnValueDirect("QuantityRemaining", value))
						OnProfitValuesUpdated();
				}
			}
		}

		/// <summary>
		/// The current-budget counterpart of QuantityRemaining. It is not stored, and index 6.1
		/// places it right after QuantityRemaining.
		/// </summary>
		[DatabaseColumn("CurrentBudgetQuantityRemaining", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 6.1f, IsReadOnly = true,
		DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("CurrentBudgetQuantityRemaining", ViewDependency.UIOnly)]
		public Quantity CurrentBudgetQuantityRemaining
		{
			get { return GetColumnQuantity("CurrentBudgetQuantityRemaining"); }

			// Unlike QuantityRemaining, this setter opens no batch and raises no profit
			// notification; it only writes the column.
			set
			{ SetColumnValueDirect("CurrentBudgetQuantityRemaining", value); }
		}

		/// <summary>
		/// Read-only selector with no setter or HumanReadableIndex. It picks which remaining
		/// quantity a detailed estimate to complete should use.
		/// </summary>
		[DatabaseColumn("QuantityRemainingForDetailedETC", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Two)]
		[ViewDependentColumn("QuantityRemainingForDetailedETC", ViewDependency.UIOnly)]
		public Quantity QuantityRemainingForDetailedETC
		{
			get
			{
				// The stored QuantityRemaining is returned when either job flag is false. Only
				// when IsPercentCompleteByCurrentBudget and IsOriginalBudgetEstablished are both
				// true does the current-budget value apply. Example: percent-by-current-budget
				// true but no original budget established gives QuantityRemaining.
				if(mJob.IsPercentCompleteByCurrentBudget == false || mJob.IsOriginalBudgetEstablished == false)
					return QuantityRemaining;
				// Reached only when both job flags are true.
				return CurrentBudgetQuantityRemaining;
			}
		}

		/// <summary>
		/// Percent complete on a 0–100 scale, shown with three decimals as a percentage.
		/// SecondaryQuantityComplete divides it by 100, so a change here also changes both
		/// secondary values.
		/// </summary>
		[DatabaseColumn("QuantityCompletePercent", SqlDbType.Float, 8, HumanReadableIndex = 7, IsReadOnly = true,
		DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double QuantityCompletePercent
		{
			get { return GetColumnDouble("QuantityCompletePercent"); }
			set
			{
				// Batched and conditionally notified like the quantity setters, because the
				// percentage feeds profit values too.
				using( new BatchHelper(mJob, mFactory) )
				{
					if(SetColumnValueDirect("QuantityCompletePercent", value))
						OnProfitValuesUpdated();
				}
			}
		}

		/// <summary>
		/// Current-budget percent complete. It is not stored and has no HumanReadableIndex, and its
		/// setter writes directly without batching or notification.
		/// </summary>
		[DatabaseColumn("CurrentBudgetQuantityCompletePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true)]
		public double CurrentBudgetQuantityCompletePercent
		{
			get { return GetColumnDouble("CurrentBudgetQuantityCompletePercent"); }
			set { SetColumnValueDirect("CurrentBudgetQuantityCompletePercent", value); }
		}

		/// <summary>
		/// Virtual; it always returns null at this level and has no setter.
		/// </summary>
		[DatabaseColumn("ScheduleID", SqlDbType.NVarChar, 20, HumanReadableIndex = 8.9f, IsReadOnly = true, IsDatabaseColumn = false)]
		public virtual string ScheduleID
		{
			get { return null; }
		}

		/// <summary>
		/// Not stored, date-only, and hidden from look-up edits. Its getter and setter are plain
		/// column reads and writes.
		/// </summary>
		[DatabaseColumn("MostRecentDetailDate", SqlDbType.DateTime, 8, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, IsDateOnly = true)]
		public DateTime MostRecentDetailDate
		{
			get { return GetColumnDateTime("MostRecentDetailDate"); }
			set { SetColumnValueDirect("MostRecentDetailDate", value);	}
		}

		/// <summary>
		/// The four schedule dates (planned and actual start and finish) are date-only.
		/// UseDateTimeEditor requests a date editor, and their display indices run 9 to 12. None of
		/// their setters batch or notify.
		/// </summary>
		[DatabaseColumn("StartPlanned", SqlDbType.DateTime, 8, HumanReadableIndex = 9.0f, IsReadOnly = true,
		IsDisplayedInLookUpEdit = false, UseDateTimeEditor = true, IsDateOnly = true)]
		public DateTime StartPlanned
		{
			get { return GetColumnDateTime("StartPlanned");	}
			set { SetColumnValueDirect("StartPlanned", value);	}
		}

		[DatabaseColumn("StartActual", SqlDbType.DateTime, 8, HumanReadableIndex = 10.0f, IsReadOnly = true,
		IsDisplayedInLookUpEdit = false, UseDateTimeEditor = true, IsDateOnly = true)]
		public DateTime StartActual
		{
			get { return GetColumnDateTime("StartActual"); }
			set	{ SetColumnValueDirect("StartActual", value); }
		}

		[DatabaseColumn("FinishPlanned", SqlDbType.DateTime, 8, HumanReadableIndex = 11.0f, IsReadOnly = true,
		IsDisplayedInLookUpEdit = false, UseDateTimeEditor = true, IsDateOnly = true)]
		public DateTime FinishPlanned
		{
			get { return GetColumnDateTime("FinishPlanned"); }
			set { SetColumnValueDirect("FinishPlanned", value); }
		}

		[DatabaseColumn("FinishActual", SqlDbType.DateTime, 8, HumanReadableIndex = 12.0f, IsReadOnly = true,
		IsDisplayedInLookUpEdit = false, UseDateTimeEditor = true, IsDateOnly = true)]
		public DateTime FinishActual
		{
			get { return GetColumnDateTime("FinishActual"); }
			set { SetColumnValueDirect("FinishActual", value); }
		}

		/// <summary>
		/// The day-based values from here through DaysVariancePercent are plain stored doubles.
		/// Nothing here keeps them consistent with each other; for example, DaysRemaining is not
		/// computed from DaysPlanned and DaysComplete.
		/// </summary>
		[DatabaseColumn("DaysPlanned", SqlDbType.Float, 8, HumanReadableIndex = 13, IsDisplayedInLookUpEdit = false,
		DecimalPrecision = DecimalPrecision.Two)]
		public double DaysPlanned
		{
			get { return GetColumnDouble("DaysPlanned"); }
			set { SetColumnValueDirect("DaysPlanned", value); }
		}

		/// <summary>
		/// DaysPlannedToDate has no HumanReadableIndex, unlike DaysPlanned and DaysComplete around
		/// it.
		/// </summary>
		[DatabaseColumn("DaysPlannedToDate", SqlDbType.Float, 8, IsDisplayedInLookUpEdit = false,
		DecimalPrecision = DecimalPrecision.Two)]
		public double DaysPlannedToDate
		{
			get { return GetColumnDouble("DaysPlannedToDate"); }
			set { SetColumnValueDirect("DaysPlannedToDate", value); }
		}

		[DatabaseColumn("DaysComplete", SqlDbType.Float, 8, HumanReadableIndex = 14, IsDisplayedInLookUpEdit = false,
		DecimalPrecision = DecimalPrecision.Two)]
		public double DaysComplete
		{
			get { return GetColumnDouble("DaysComplete"); }
			set { SetColumnValueDirect("DaysComplete", value); }
		}

		[DatabaseColumn("DaysRemaining", SqlDbType.Float, 8, HumanReadableIndex = 15, IsDisplayedInLookUpEdit = false,
		DecimalPrecision = DecimalPrecision.Two)]
		public double DaysRemaining
		{
			get { return GetColumnDouble("DaysRemaining"); }
			set { SetColumnValueDirect("DaysRemaining", value); }
		}

		/// <summary>
		/// Shown with three decimals as a percentage, the same format as QuantityCompletePercent.
		/// </summary>
		[DatabaseColumn("DaysCompletePercent", SqlDbType.Float, 8, HumanReadableIndex = 16, IsDisplayedInLookUpEdit = false,
		DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double DaysCompletePercent
		{
			get { return GetColumnDouble("DaysCompletePercent"); }
			set { SetColumnValueDirect("DaysCompletePercent", value); }
		}

		/// <summary>
		/// DaysVariance has no HumanReadableIndex or DecimalPrecision setting.
		/// </summary>
		[DatabaseColumn("DaysVariance", SqlDbType.Float, 8, IsDisplayedInLookUpEdit = false)]
		public double DaysVariance
		{
			get { return GetColumnDouble("DaysVariance"); }
			set { SetColumnValueDirect("DaysVariance", value); }
		}

		[DatabaseColumn("DaysVariancePercent", SqlDbType.Float, 8, IsDisplayedInLookUpEdit = false,
		DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage)]
		public double DaysVariancePercent
		{
			get { return GetColumnDouble("DaysVariancePercent"); }
			set { SetColumnValueDirect("DaysVariancePercent", value); }
		}


		/// <summary>
		/// HoursComplete and ShiftsComplete are stored doubles with no display index, hidden from
		/// look-up edits.
		/// </summary>
		[DatabaseColumn("HoursComplete", SqlDbType.Float, 8, IsDisplayedInLookUpEdit = false)]
		public double HoursComplete
		{
			get { return GetColumnDouble("HoursComplete"); }
			set { SetColumnValueDirect("HoursComplete", value); }
		}

		[DatabaseColumn("ShiftsComplete", SqlDbType.Float, 8, IsDisplayedInLookUpEdit = false)]
		public double ShiftsComplete
		{
			get { return GetColumnDouble("ShiftsComplete"); }
			set { SetColumnValueDirect("ShiftsComplete", value); }
		}


		/// <summary>
		/// Man-hour columns use SummaryFormat "{0:n}", the standard .NET numeric format with group
		/// separators, and IsCustomSummary = true for their summary rows.
		/// </summary>
		[DatabaseColumn("ManHoursPlanned", SqlDbType.Float, 8, HumanReadableIndex = 20, DecimalPrecision = DecimalPrecision.Two,
		SummaryFormat = "{0:n}", IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double ManHoursPlanned
		{
			get { return GetColumnDouble("ManHoursPlanned"); }
			set	{ SetColumnValueDirect("ManHoursPlanned", value);	}
		}

		/// <summary>
		/// Planned man-hours to date (index 21). Its current-budget counterpart follows at 21.1.
		/// </summary>
		[DatabaseColumn("ManHoursPlannedToDate", SqlDbType.Float, 8, HumanReadableIndex = 21, DecimalPrecision = DecimalPrecision.Two,
		SummaryFormat = "{0:n}", IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double ManHoursPlannedToDate
		{
			get { return GetColumnDouble("ManHoursPlannedToDate"); }
			set { SetColumnValueDirect("ManHoursPlannedToDate", value); }
		}

		/// <summary>
		/// Each CurrentBudget man-hour property pairs with a stored property but is not stored
		/// itself. Its fractional index (for example 21.1) falls between its stored partner (21)
		/// and the next stored column (22).
		/// </summary>
		[DatabaseColumn("CurrentBudgetManHoursToDate", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 21.1f, DecimalPrecision = DecimalPrecision.Two,
		SummaryFormat = "{0:n}", IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursToDate
		{
			get { return GetColumnDouble("CurrentBudgetManHoursToDate"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursToDate", value); }
		}

		/// <summary>
		/// Completed man-hours (index 22). Like the other man-hour setters, it writes directly and
		/// triggers no profit update.
		/// </summary>
		[DatabaseColumn("ManHoursComplete", SqlDbType.Float, 8, HumanReadableIndex = 22, DecimalPrecision = DecimalPrecision.Two,
		SummaryFormat = "{0:n}", IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double ManHoursComplete
		{
			get { return GetColumnDouble("ManHoursComplete"); }
			set { SetColumnValueDirect("ManHoursComplete", value); }
		}

		/// <summary>
		/// Stored remaining man-hours (index 23). Its current-budget partner is at 23.1.
		/// </summary>
		[DatabaseColumn("ManHoursRemaining", SqlDbType.Float, 8, HumanReadableIndex = 23, DecimalPrecision = DecimalPrecision.Two,
		 SummaryFormat = "{0:n}", IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double ManHoursRemaining
		{
			get { return GetColumnDouble("ManHoursRemaining"); }
			set	{ SetColumnValueDirect("ManHoursRemaining", value);	}
		}

		[DatabaseColumn("CurrentBudgetManHoursRemaining", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 23.1f, DecimalPrecision = DecimalPrecision.Two,
		SummaryFormat = "{0:n}", IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursRemaining
		{
			get { return GetColumnDouble("CurrentBudgetManHoursRemaining"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursRemaining", value); }
		}

		/// <summary>
		/// Man-hours percent complete, shown as a three-decimal percentage.
		/// </summary>
		[DatabaseColumn("ManHoursCompletePercent", SqlDbType.Float, 8, HumanReadableIndex = 24, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage, IsDisplayedInLookUpEdit = false)]
		public double ManHoursCompletePercent
		{
			get { return GetColumnDouble("ManHoursCompletePercent"); }
			set { SetColumnValueDirect("ManHoursCompletePercent", value); }
		}

		/// <summary>
		/// This current-budget percentage is declared with DecimalPrecision.Two, while its stored
		/// partner uses Three, and it has no Percentage FieldFormat.
		/// </summary>
		[DatabaseColumn("CurrentBudgetManHoursCompletePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 24.1f, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursCompletePercent
		{
			get { return GetColumnDouble("CurrentBudgetManHoursCompletePercent"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursCompletePercent", value); }
		}

		/// <summary>
		/// Man-hours variance to date (index 25). Its current-budget counterpart sits at 25.1.
		/// </summary>
		[DatabaseColumn("ManHoursVarianceToDate", SqlDbType.Float, 8, HumanReadableIndex = 25, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double ManHoursVarianceToDate
		{
			get { return GetColumnDouble("ManHoursVarianceToDate"); }
			set { SetColumnValueDirect("ManHoursVarianceToDate", value); }
		}

		[DatabaseColumn("CurrentBudgetManHoursVarianceToDate", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 25.1f, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursVarianceToDate
		{
			get { return GetColumnDouble("CurrentBudgetManHoursVarianceToDate"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursVarianceToDate", value); }
		}

		/// <summary>
		/// Variance as a three-decimal percentage (index 26). The current-budget form follows at
		/// 26.1.
		/// </summary>
		[DatabaseColumn("ManHoursVarianceToDatePercent", SqlDbType.Float, 8, HumanReadableIndex = 26, DecimalPrecision = DecimalPrecision.Three,
		FieldFormat = FieldFormat.Percentage, IsDisplayedInLookUpEdit = false)]
		public double ManHoursVarianceToDatePercent
		{
			get { return GetColumnDouble("ManHoursVarianceToDatePercent"); }
			set { SetColumnValueDirect("ManHoursVarianceToDatePercent", value); }
		}

		[DatabaseColumn("CurrentBudgetManHoursVarianceToDatePercent", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 26.1f, DecimalPrecision = DecimalPrecision.Three,
		FieldFormat = FieldFormat.Percentage, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursVarianceToDatePercent
		{
			get { return GetColumnDouble("CurrentBudgetManHoursVarianceToDatePercent"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursVarianceToDatePercent", value); }
		}

		/// <summary>
		/// Not stored and shown as a plain number, not a percentage. Index 26.2 places it after the
		/// variance percentages.
		/// </summary>
		[DatabaseColumn("PerformanceFactor", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 26.2f, DecimalPrecision = DecimalPrecision.Three,
		FieldFormat = FieldFormat.Numeric, IsDisplayedInLookUpEdit = false)]
		public double PerformanceFactor
		{
			get { return GetColumnDouble("PerformanceFactor"); }
			set { SetColumnValueDirect("PerformanceFactor", value); }
		}

		/// <summary>
		/// Current-budget performance factor (index 26.3).
		/// </summary>
		[DatabaseColumn("CurrentBudgetPerformanceFactor", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 26.3f, DecimalPrecision = DecimalPrecision.Three,
		FieldFormat = FieldFormat.Numeric, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetPerformanceFactor
		{
			get { return GetColumnDouble("CurrentBudgetPerformanceFactor"); }
			set { SetColumnValueDirect("CurrentBudgetPerformanceFactor", value); }
		}

		/// <summary>
		/// Marked IsReadOnly = true in the attribute, but the property still has a setter that
		/// writes the column. Index 26.25 sits between PerformanceFactor (26.2) and
		/// CurrentBudgetPerformanceFactor (26.3).
		/// </summary>
		[DatabaseColumn("ManHoursBurnRate", SqlDbType.Float, 8, HumanReadableIndex = 26.25f, IsDatabaseColumn = false, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Three,
		FieldFormat = FieldFormat.Numeric, IsDisplayedInLookUpEdit = false)]
		public double ManHoursBurnRate
		{
			get { return GetColumnDouble("ManHoursBurnRate"); }
			set { SetColumnValueDirect("ManHoursBurnRate", value); }
		}

		/// <summary>
		/// Index 26.35 places it after CurrentBudgetPerformanceFactor (26.3) and before
		/// ManHoursForecast (27).
		/// </summary>
		[DatabaseColumn("CurrentBudgetManHoursBurnRate", SqlDbType.Float, 8, HumanReadableIndex = 26.35f, IsDatabaseColumn = false, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Three,
			FieldFormat = FieldFormat.Numeric, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursBurnRate
		{
			get { return GetColumnDouble("CurrentBudgetManHoursBurnRate"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursBurnRate", value); }
		}

		/// <summary>
		/// Forecast man-hours (index 27). It is not stored but gets the same custom summary
		/// treatment as the stored man-hour columns.
		/// </summary>
		[DatabaseColumn("ManHoursForecast", SqlDbType.Float, 8, HumanReadableIndex = 27, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}",
		IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double ManHoursForecast
		{
			get { return GetColumnDouble("ManHoursForecast"); }
			set { SetColumnValueDirect("ManHoursForecast", value); }
		}

		/// <summary>
		/// Forecast variance (index 28). Like the other man-hour values, it is stored as given, not
		/// computed from ManHoursForecast here.
		/// </summary>
		[DatabaseColumn("ManHoursForecastVariance", SqlDbType.Float, 8, HumanReadableIndex = 28, IsDatabaseColumn = false , DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}",
		IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double ManHoursForecastVariance
		{
			get { return GetColumnDouble("ManHoursForecastVariance"); }
			set { SetColumnValueDirect("ManHoursForecastVariance", value); }
		}

		[DatabaseColumn("CurrentBudgetManHoursForecastVariance", SqlDbType.Float, 8, HumanReadableIndex = 28.1f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two, SummaryFormat = "{0:n}",
		IsCustomSummary = true, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursForecastVariance
		{
			get { return GetColumnDouble("CurrentBudgetManHoursForecastVariance"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursForecastVariance", value); }
		}

		/// <summary>
		/// Forecast variance as a three-decimal percentage (index 29). Its current-budget partner
		/// is at 29.1.
		/// </summary>
		[DatabaseColumn("ManHoursForecastVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 29, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three,
		FieldFormat = FieldFormat.Percentage, IsDisplayedInLookUpEdit = false)]
		public double ManHoursForecastVariancePercent
		{
			get { return GetColumnDouble("ManHoursForecastVariancePercent"); }
			set { SetColumnValueDirect("ManHoursForecastVariancePercent", value); }
		}

		[DatabaseColumn("CurrentBudgetManHoursForecastVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 29.1f, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Three,
		FieldFormat = FieldFormat.Percentage, IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetManHoursForecastVariancePercent
		{
			get { return GetColumnDouble("CurrentBudgetManHoursForecastVariancePercent"); }
			set { SetColumnValueDirect("CurrentBudgetManHoursForecastVariancePercent", value); }
		}

		/// <summary>
		/// Not stored, with no display index or look-up setting. It is a plain double read and
		/// written through the column accessors.
		/// </summary>
		[DatabaseColumn("ManHoursCompleteNode", SqlDbType.Float, 8, IsDatabaseColumn = false)]
		public double ManHoursCompleteNode
		{
			get { return GetColumnDouble("ManHoursCompleteNode"); }
			set { SetColumnValueDirect("ManHoursCompleteNode", value); }
		}


		/// <summary>
		/// Equipment-hour columns (indices 40–45) are stored and two-decimal, but unlike the
		/// man-hour columns they carry no SummaryFormat or custom summary.
		/// </summary>
		[DatabaseColumn("EquipHoursPlanned", SqlDbType.Float, 8, HumanReadableIndex = 40, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursPlanned
		{
			get { return GetColumnDouble("EquipHoursPlanned"); }
			set { SetColumnValueDirect("EquipHoursPlanned", value); }
		}

		/// <summary>
		/// Equipment hours planned to date (index 41). This group has no CurrentBudget
		/// counterparts.
		/// </summary>
		[DatabaseColumn("EquipHoursPlannedToDate", SqlDbType.Float, 8, HumanReadableIndex = 41, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursPlannedToDate
		{
			get { return GetColumnDouble("EquipHoursPlannedToDate"); }
			set { SetColumnValueDirect("EquipHoursPlannedToDate", value); }
		}

		[DatabaseColumn("EquipHoursComplete", SqlDbType.Float, 8, HumanReadableIndex = 42, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursComplete
		{
			get { return GetColumnDouble("EquipHoursComplete"); }
			set { SetColumnValueDirect("EquipHoursComplete", value); }
		}

		[DatabaseColumn("EquipHoursRemaining", SqlDbType.Float, 8, HumanReadableIndex = 43, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursRemaining
		{
			get { return GetColumnDouble("EquipHoursRemaining"); }
			set { SetColumnValueDirect("EquipHoursRemaining", value); }
		}

		/// <summary>
		/// Shown as a three-decimal percentage, like the other percent-complete columns.
		/// </summary>
		[DatabaseColumn("EquipHoursCompletePercent", SqlDbType.Float, 8, HumanReadableIndex = 44, DecimalPrecision = DecimalPrecision.Three, FieldFormat = FieldFormat.Percentage,
		IsDisplayedInLookUpEdit = false)]
		public double EquipHoursCompletePercent
		{
			get { return GetColumnDouble("EquipHoursCompletePercent"); }
			set { SetColumnValueDirect("EquipHoursCompletePercent", value); }
		}

		/// <summary>
		/// Equipment-hours variance to date (index 45), the last equipment column. No
		/// variance-percent column follows it.
		/// </summary>
		[DatabaseColumn("EquipHoursVarianceToDate", SqlDbType.Float, 8, HumanReadableIndex = 45, DecimalPrecision = DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursVarianceToDate
		{
			get { return GetColumnDouble("EquipHoursVarianceToDate"); }
			set { SetColumnValueDirect("EquipHoursVarianceToDate", value); }
		}
	} //class ProgressItem
	#endregion
} //namespace TalvoNix.JobProgressServices
