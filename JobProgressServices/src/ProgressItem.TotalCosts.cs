/*
 * Supplies a progress item's total-cost figures, both per cost category and as single columns.
 * Stored and virtual columns are read and written by name through GetColumnDouble,
 * GetColumnUnitQuantity and SetColumnValueDirect. Per-category values come from the
 * mPlannedToDateTotalCosts, mActualTotalCosts, mIgnoreAccrualTotalCosts and mForecastTotalCosts
 * arrays, and each indexed getter returns 0 while its array is null. Variances, remaining amounts
 * and percentages are derived from these getters on every call rather than stored. A parallel
 * family of displayed getters reads prorated arrays that are built lazily, and a separate plug
 * forecast object, holding its own cost and man-hour totals, is created on demand and deleted
 * here.
 */
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using System;
using System.Collections;
using System.Data;

namespace TalvoNix.JobProgressServices
{
	public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, JobServices.GUI.ICollapsibleItem, IProductionValues
	{
		/// <summary>
		/// Stored percentage column whose setter only forwards to SetColumnValueDirect, unlike
		/// TotalCostForecast below. Fractional HumanReadableIndex values such as 80.1 and 80.11
		/// place each current-budget twin directly after its base column in that ordering.
		/// </summary>
		[DatabaseColumn("TotalCostRemainingPercent", SqlDbType.Float, 8,
		HumanReadableIndex = 80.1f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Percentage,
		IsDisplayedInLookUpEdit = false)]
		public double TotalCostRemainingPercent
		{
			get { return GetColumnDouble("TotalCostRemainingPercent"); }
			set { SetColumnValueDirect("TotalCostRemainingPercent", value); }
		}

		/// <summary>
		/// IsDatabaseColumn = false flags this and the other current-budget columns as non-database
		/// columns. They still use the same get and set by column name as the stored ones.
		/// </summary>
		[DatabaseColumn("CurrentBudgetTotalCostRemainingPercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 80.11f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Percentage,
		IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetTotalCostRemainingPercent
		{
			get { return GetColumnDouble("CurrentBudgetTotalCostRemainingPercent"); }
			set { SetColumnValueDirect("CurrentBudgetTotalCostRemainingPercent", value); }
		}

		[DatabaseColumn("TotalCostCompletePercent", SqlDbType.Float, 8,
		HumanReadableIndex = 80.2f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Percentage,
		IsDisplayedInLookUpEdit = false)]
		public double TotalCostCompletePercent
		{
			get { return GetColumnDouble("TotalCostCompletePercent"); }
			set { SetColumnValueDirect("TotalCostCompletePercent", value); }
		}

		[DatabaseColumn("CurrentBudgetTotalCostCompletePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 80.21f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Percentage,
		IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetTotalCostCompletePercent
		{
			get { return GetColumnDouble("CurrentBudgetTotalCostCompletePercent"); }
			set { SetColumnValueDirect("CurrentBudgetTotalCostCompletePercent", value); }
		}

		/// <summary>
		/// Money columns use DecimalPrecision.Amount with the currency summary format "{0:C}" and
		/// IsCustomSummary, while percentage columns use DecimalPrecision.Cost. ViewDependentColumn
		/// with ViewDependency.Jobwise attaches the column to that view dependency.
		/// </summary>
		[DatabaseColumn("TotalCostEstimateToComplete", SqlDbType.Float, 8,
		HumanReadableIndex = 80.28f, IsDatabaseColumn = false,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction, SummaryFormat = "{0:C}", IsCustomSummary = true,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("TotalCostEstimateToComplete", ViewDependency.Jobwise)]
		public double TotalCostEstimateToComplete
		{
			get { return GetColumnDouble("TotalCostEstimateToComplete"); }
			set { SetColumnValueDirect("TotalCostEstimateToComplete", value); }
		}

		/// <summary>
		/// Read as a UnitQuantity rather than a double. Its ViewDependentColumn sets IsUnitValue
		/// and uses ViewDependency.Job instead of the Jobwise dependency used by the totals.
		/// </summary>
		[DatabaseColumn("UnitCostEstimateToComplete", SqlDbType.Float, 8, HumanReadableIndex = 80.279f, IsDatabaseColumn = false,
		FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("UnitCostEstimateToComplete", ViewDependency.Job, IsUnitValue = true)]
		public UnitQuantity UnitCostEstimateToComplete
		{
			get { return GetColumnUnitQuantity("UnitCostEstimateToComplete"); }
			set { SetColumnValueDirect("UnitCostEstimateToComplete", value); }
		}

		[DatabaseColumn("TotalCostForecast", SqlDbType.Float, 8,
		HumanReadableIndex = 80.3f,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction, SummaryFormat = "{0:C}", IsCustomSummary = true,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("TotalCostForecast", ViewDependency.Jobwise)]
		public double TotalCostForecast
		{
			get { return GetColumnDouble("TotalCostForecast"); }
			set
			{
				// SetColumnValueDirect returns a flag, and the commitment virtual columns are
				// refreshed only when it is true. A false result skips
				// RefreshCommitmentVirtualColumns entirely.
				if (SetColumnValueDirect("TotalCostForecast", value))
				{
					RefreshCommitmentVirtualColumns();
				}
			}
		}

		/// <summary>
		/// Stored forecast variance; its current-budget twin follows at index 80.51 and is not a
		/// database column.
		/// </summary>
		[DatabaseColumn("TotalCostForecastVariance", SqlDbType.Float, 8,
		HumanReadableIndex = 80.5f,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction, SummaryFormat = "{0:C}", IsCustomSummary = true,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("TotalCostForecastVariance", ViewDependency.Jobwise)]
		public double TotalCostForecastVariance
		{
			get { return GetColumnDouble("TotalCostForecastVariance"); }
			set { SetColumnValueDirect("TotalCostForecastVariance", value); }
		}

		[DatabaseColumn("CurrentBudgetTotalCostForecastVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 80.51f,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction, SummaryFormat = "{0:C}", IsCustomSummary = true,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("CurrentBudgetTotalCostForecastVariance", ViewDependency.Jobwise)]
		public double CurrentBudgetTotalCostForecastVariance
		{
			get { return GetColumnDouble("CurrentBudgetTotalCostForecastVariance"); }
			set { SetColumnValueDirect("CurrentBudgetTotalCostForecastVariance", value); }
		}

		[DatabaseColumn("TotalCostForecastVariancePercent", SqlDbType.Float, 8,
		HumanReadableIndex = 80.7f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Percentage,
		IsDisplayedInLookUpEdit = false)]
		public double TotalCostForecastVariancePercent
		{
			get { return GetColumnDouble("TotalCostForecastVariancePercent"); }
			set { SetColumnValueDirect("TotalCostForecastVariancePercent", value); }
		}

		[DatabaseColumn("CurrentBudgetTotalCostForecastVariancePercent", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 80.71f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Percentage,
		IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetTotalCostForecastVariancePercent
		{
			get { return GetColumnDouble("CurrentBudgetTotalCostForecastVariancePercent"); }
			set { SetColumnValueDirect("CurrentBudgetTotalCostForecastVariancePercent", value); }
		}

		/// <summary>
		/// Read-only virtual column with no setter. It delegates to the indexed method with
		/// category 0, so it shows the straight-line remaining cost for that category only.
		/// </summary>
		[DatabaseColumn("TotalCostForecastSLRemaining", SqlDbType.Float, 8, IsDatabaseColumn = false,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false)]
		public double TotalCostForecastSLRemaining
		{
			get
			{
				return this.GetTotalCostForecastSLRemaining(0);
			}
		}

		/// <summary>
		/// Same pattern as above: the category 0 forecast adjustment, recomputed on each read.
		/// </summary>
		[DatabaseColumn("TotalCostForecastAdjustment", SqlDbType.Float, 8, IsDatabaseColumn = false,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false)]
		public double TotalCostForecastAdjustment
		{
			get
			{
				return this.GetTotalCostForecastAdjustment(0);
			}
		}

		[DatabaseColumn("CostPerformanceIndex", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 1000.0f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Regular,
		IsDisplayedInLookUpEdit = false)]
		public double CostPerformanceIndex
		{
			get
			{
				// Cost performance index is planned to date ÷ actual, e.g. 1200 ÷ 1000 = 1.2,
				// where a value above 1 means less was spent than planned by now. Double division
				// does not throw on a zero actual; it yields infinity or NaN, and the quotient
				// goes through GetGoodValue before it is returned.
				return this.GetGoodValue(this.TotalCostPlannedToDate / this.TotalCostActual);
			}
		}

		public double GetDisplayedCostPerformanceIndex(int index)
		{
			// Same ratio, built from the displayed (prorated) planned-to-date and actual values at
			// category 0.
			return this.GetGoodValue(this.GetDisplayedTotalCostPlannedToDate(0) / this.GetDisplayedTotalCostActual(0));
		}

		[DatabaseColumn("CurrentBudgetCostPerformanceIndex", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 1000.1f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Regular,
		IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetCostPerformanceIndex
		{
			get
			{
				// The current-budget variant divides earned to date, not planned to date, by the
				// actual cost.
				return this.GetGoodValue(this.CurrentBudgetTotalCostEarnedToDate / this.TotalCostActual);
			}
		}

		public double GetDisplayedCurrentBudgetCostPerformanceIndex(int index)
		{
			return this.GetGoodValue(this.GetDisplayedCurrentBudgetTotalCostEarnedToDate(0) / this.GetDisplayedTotalCostActual(0));
		}

		[DatabaseColumn("BurnRate", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 1000.05f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Regular,
		IsDisplayedInLookUpEdit = false)]
		public double BurnRate
		{
			get
			{
				// Burn rate is the inverse of the cost performance index: actual ÷ planned to
				// date. For example, 1000 ÷ 800 = 1.25, so a value above 1 means spending runs
				// ahead of plan.
				return this.GetGoodValue(this.TotalCostActual / this.TotalCostPlannedToDate);
			}
		}

		public double GetDisplayedBurnRate(int index)
		{
			return this.GetGoodValue(this.GetDisplayedTotalCostActual(0) / this.GetDisplayedTotalCostPlannedToDate(0));
		}

		[DatabaseColumn("CurrentBudgetBurnRate", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 1000.15f,
		DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Regular,
		IsDisplayedInLookUpEdit = false)]
		public double CurrentBudgetBurnRate
		{
			get
			{
				// Actual ÷ current-budget earned to date; an actual of 1100 against an earned
				// value of 1000 gives 1.1.
				return this.GetGoodValue(this.TotalCostActual / this.CurrentBudgetTotalCostEarnedToDate);
			}
		}

		public double GetDisplayedCurrentBudgetBurnRate(int index)
		{
			// Displayed counterpart at category 0, using prorated actual and displayed earned to
			// date.
			return this.GetGoodValue(this.GetDisplayedTotalCostActual(0) / this.GetDisplayedCurrentBudgetTotalCostEarnedToDate(0));
		}

		/// <summary>
		/// Planned-to-date cost for one category index. A null array yields 0 instead of throwing,
		/// while an index past the array length throws IndexOutOfRangeException.
		/// </summary>
		public double GetTotalCostPlannedToDate(int index)
		{
			if (mPlannedToDateTotalCosts == null)
			{
				return 0.0;
			}
			return mPlannedToDateTotalCosts[index];
		}

		/// <summary>
		/// Indexed virtual column with NumberOfIndices = 10, where the index selects a top-level
		/// category. It is translated through CostCategoryManager.TopLevelCategoryIndices into a
		/// position in the full category array, so top-level index 2 reads mActualTotalCosts at the
		/// position stored in entry 2 of that table.
		/// </summary>
		[DatabaseColumn("_TopLevelCategoryTotalCostActual@", SqlDbType.Float, 8, IsReadOnly = true, IsDatabaseColumn = false, NumberOfIndices = 10, HumanReadableIndex = 60.0f,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction, SummaryFormat = "{0:C}", IsCustomSummary = true,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("_TopLevelCategoryTotalCostActual@", ViewDependency.Jobwise, NumberOfIndices = 10)]
		public double GetTopLevelTotalCostActual(int index)
		{
			if (mActualTotalCosts == null)
			{
				return 0.0;
			}
			return mActualTotalCosts[CostCategoryManager.TopLevelCategoryIndices[index]];
		}

		public double GetTotalCostActual(int index)
		{
			if (mActualTotalCosts == null)
			{
				return 0.0;
			}
			return mActualTotalCosts[index];
		}
		/// <summary>
		/// Returns the field itself, not a copy, so a caller that writes into the array changes
		/// this item's actual costs; the result may be null.
		/// </summary>
		public double[] GetTotalCostsActual()
		{
			return mActualTotalCosts;
		}

		/// <summary>
		/// Returns the ignore-accrual array by reference, possibly null; the indexed getter below
		/// reads 0 in that case.
		/// </summary>
		public double[] GetTotalCostsIgnoreAccrual()
		{
			return mIgnoreAccrualTotalCosts;
		}

		public double GetTotalCostIgnoreAccrual(int index)
		{
			if (mIgnoreAccrualTotalCosts == null)
			{
				return 0.0;
			}
			return mIgnoreAccrualTotalCosts[index];
		}

		public double GetTotalCostVariance(int index)
		{
			// Variance is planned to date − actual, e.g. 500 − 450 = 50; a positive value means
			// spending is under plan.
			return this.GetTotalCostPlannedToDate(index) - this.GetTotalCostActual(index);
		}

		public double GetCurrentBudgetTotalCostVariance(int index)
		{
			// The current-budget variance uses earned to date in place of planned to date.
			return this.GetCurrentBudgetTotalCostEarnedToDate(index) - this.GetTotalCostActual(index);
		}

		public double GetTotalCostVariancePercent(int index)
		{
			// The variance is taken against planned to date through GetVariancePercent, which
			// receives the amount and the base as separate arguments.
			return this.GetVariancePercent(this.GetTotalCostVariance(index), this.GetTotalCostPlannedToDate(index));
		}

		public double GetCurrentBudgetTotalCostVariancePercent(int index)
		{
			return this.GetVariancePercent(this.GetCurrentBudgetTotalCostVariance(index), this.GetCurrentBudgetTotalCostEarnedToDate(index));
		}

		public double GetTotalCostRemaining(int index)
		{
			// Remaining is full planned − actual, e.g. 1200 − 450 = 750; it goes negative once
			// actual exceeds the plan.
			return this.GetTotalCostPlanned(index) - this.GetTotalCostActual(index);
		}

		public double GetCurrentBudgetTotalCostRemaining(int index)
		{
			// Current-budget remaining uses the current-budget total as the plan, e.g. 1300 − 450
			// = 850.
			return this.GetCurrentBudgetTotalCost(index) - this.GetTotalCostActual(index);
		}

		public double GetTotalCostRemainingPercent(int index)
		{
			return this.GetVariancePercent(this.GetTotalCostRemaining(index), this.GetTotalCostPlanned(index));
		}

		public double GetCurrentBudgetTotalCostRemainingPercent(int index)
		{
			return this.GetVariancePercent(this.GetCurrentBudgetTotalCostRemaining(index), this.GetCurrentBudgetTotalCost(index));
		}

		public double GetTotalCostCompletePercent(int index)
		{
			// Complete percent reuses GetVariancePercent with actual as the amount and full
			// planned as the base, so 450 against 1200 expresses the ratio 0.375.
			return this.GetVariancePercent(this.GetTotalCostActual(index), this.GetTotalCostPlanned(index));
		}

		public double GetCurrentBudgetTotalCostCompletePercent(int index)
		{
			return this.GetVariancePercent(this.GetTotalCostActual(index), this.GetCurrentBudgetTotalCost(index));
		}

		/// <summary>
		/// Mirrors the top-level actual column: the top-level index is mapped through
		/// TopLevelCategoryIndices, and a null forecast array reads as 0.
		/// </summary>
		[DatabaseColumn("_TopLevelCategoryTotalCostForecast@", SqlDbType.Float, 8, IsReadOnly = true, IsDatabaseColumn = false, NumberOfIndices = 10, HumanReadableIndex = 60.0f,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction, SummaryFormat = "{0:C}", IsCustomSummary = true,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("_TopLevelCategoryTotalCostForecast@", ViewDependency.Jobwise, NumberOfIndices = 10)]
		public double GetTopLevelTotalCostForecast(int index)
		{
			if (mForecastTotalCosts == null)
			{
				return 0.0;
			}
			return mForecastTotalCosts[CostCategoryManager.TopLevelCategoryIndices[index]];
		}

		public double GetTotalCostForecast(int index)
		{
			if (mForecastTotalCosts == null)
			{
				return 0.0;
			}
			return mForecastTotalCosts[index];
		}

		private double GetTotalCostForecastVariance(int index)
		{
			// Forecast variance is planned − forecast, so a forecast above the plan makes it
			// negative, e.g. 1200 − 1500 = −300.
			return this.GetTotalCostPlanned(index) - this.GetTotalCostForecast(index);
		}

		private double GetCurrentBudgetTotalCostForecastVariance(int index)
		{
			return this.GetCurrentBudgetTotalCost(index) - this.GetTotalCostForecast(index);
		}

		private double GetTotalCostForecastVariancePercent(int index)
		{
			return this.GetVariancePercent(GetTotalCostForecastVariance(index), this.GetTotalCostPlanned(index));
		}

		private double GetCurrentBudgetTotalCostForecastVariancePercent(int index)
		{
			return this.GetVariancePercent(GetCurrentBudgetTotalCostForecastVariance(index), this.GetCurrentBudgetTotalCost(index));
		}

		private double GetPercentOfPlanned(int index)
		{
			// Planned to date as a share of full planned, scaled to a 0–100 range: 300 ÷ 1200 =
			// 0.25 becomes 25. The raw quotient (infinity or NaN when planned is 0) goes through
			// GetGoodValue before the ×100.
			return this.GetGoodValue(this.GetTotalCostPlannedToDate(index) / this.GetTotalCostPlanned(index)) * 100.0;
		}

		private double GetCurrentBudgetPercentOfPlanned(int index)
		{
			// Same share for the current budget, using earned to date over the current-budget
			// total.
			return this.GetGoodValue(this.GetCurrentBudgetTotalCostEarnedToDate(index) / this.GetCurrentBudgetTotalCost(index)) * 100.0;
		}

		public double GetTotalCostForecastSLRemaining(int index)
		{
			// Straight-line remaining forecast is the category's actual unit cost × the item's
			// remaining quantity, e.g. 12.5 × 40 = 500.
			return this.GetUnitCostActual(index) * this.QuantityRemaining;
		}

		public double GetTotalCostForecastAdjustment(int index)
		{
			// Adjustment is the part of the forecast not covered by actual and straight-line
			// remaining: 2000 − 1000 − 500 = 500. Actual, straight-line remaining and adjustment
			// therefore add back up to the forecast.
			return this.GetTotalCostForecast(index) - this.GetTotalCostActual(index) - this.GetTotalCostForecastSLRemaining(index);
		}

		/// <summary>
		/// Writes one category value and rebuilds every summarized category. The getter supplies
		/// each category's current immediate value, the optional adjuster may transform the
		/// incoming value, and the setter receives each summarized result. Both arrays are passed
		/// by ref, so arrays created here on null are handed back to the caller and reused on later
		/// calls.
		/// </summary>
		public static void SetCostCategoryValue(int index, double value, Func<int, double> getter,
		Func<int, double, double> adjuster, Action<int, double> setter, ref double[] immediateCosts, ref double[] summarizedCosts)
		{
			if (immediateCosts == null)
			{
				// An array is created only when it is missing; an existing array is reused and
				// fully overwritten below.
				immediateCosts = CostCategoryManager.CreateCostsArray();
			}
			if (summarizedCosts == null)
			{
				summarizedCosts = CostCategoryManager.CreateCostsArray();
			}
			// Every immediate entry is refreshed from the getter before the write. This rebuilds
			// the summary from the caller's current values rather than from whatever the array
			// held after an earlier call.
			for (int i = 0; i < immediateCosts.Length; i++)
			{
				immediateCosts[i] = getter(i);
			}
			// The category is looked up for the target index; its Other reference decides which
			// slot receives the value.
			CostCategory c = CostCategoryManager.GetCostCategory(index);
			// The adjuster gets the target index and the raw value; without an adjuster, the value
			// is stored as given.
			if (adjuster != null)
			{
				value = adjuster(index, value);
			}
			CostCategory o = c.Other;
			// When the category has an Other category, its own entry is zeroed, ClearChildCosts is
			// applied for it, and the whole value is written to Other's slot. For example, setting
			// 500 leaves 0 at index and 500 at o.Index.
			if (o != null)
			{
				immediateCosts[index] = 0.0;
				CostCategoryManager.ClearChildCosts(immediateCosts, c);
				immediateCosts[o.Index] = value;
			}
			else
			{
				immediateCosts[index] = value;
			}
			// After Summarize fills summarizedCosts from the immediate values, every summarized
			// entry, not only the target one, is passed to the setter. This rewrites each stored
			// category from the same summary.
			CostCategoryManager.Summarize(immediateCosts, summarizedCosts);
			for (int i = 0; i < summarizedCosts.Length; i++)
			{
				setter(i, summarizedCosts[i]);
			}
		}

		/// <summary>
		/// These per-category virtual columns use NumberOfIndices = 103, the same length
		/// SetPlugForecastTotalCosts accepts, and simply forward to the indexed getters.
		/// </summary>
		[DatabaseColumn("_CategoryPlannedTotalCost@", SqlDbType.Float, 8, IsDatabaseColumn = false, NumberOfIndices = 103, IsReadOnly = true)]
		public double GetCategoryPlannedTotalCost(int index)
		{
			return GetTotalCostPlanned(index);
		}

		[DatabaseColumn("_CategoryPlannedToDateTotalCost@", SqlDbType.Float, 8, IsDatabaseColumn = false, NumberOfIndices = 103, IsReadOnly = true)]
		public double GetCategoryPlannedToDateTotalCost(int index)
		{
			return GetTotalCostPlannedToDate(index);
		}

		[DatabaseColumn("_CategoryActualTotalCost@", SqlDbType.Float, 8, IsDatabaseColumn = false, NumberOfIndices = 103, IsReadOnly = true)]
		public double GetCategoryActualTotalCost(int index)
		{
			return GetTotalCostActual(index);
		}

		[DatabaseColumn("_CategoryForecastTotalCost@", SqlDbType.Float, 8, IsReadOnly = true, IsDatabaseColumn = false, NumberOfIndices = 103,
		DecimalPrecision = DecimalPrecision.Amount,
		FieldFormat = FieldFormat.Fraction)]
		public double GetCategoryForecastTotalCost(int index)
		{
			return GetTotalCostForecast(index);
		}

		public double[] GetPlugForecastTotalCosts()
		{
			// Returns null when no plug forecast exists; otherwise returns whatever the plug
			// object's GetTotalCosts returns.
			if (this.PlugForecast == null)
			{
				return null;
			}
			return this.PlugForecast.GetTotalCosts();
		}

		public void SetPlugForecastTotalCosts(double[] costs)
		{
			// Only a non-null array of exactly 103 entries is stored, and the plug forecast is
			// created first if needed. A null or wrongly sized array, such as one with 10 entries,
			// clears an existing plug forecast's costs but never creates one.
			if ((costs != null) && (costs.Length == 103))
			{
				if (this.PlugForecast == null)
				{
					// The new plug forecast is stored in mPlugForecast before SetTotalCosts is
					// called through the PlugForecast property.
					mPlugForecast = CreateProgressItemPlugForecast(mJob, this);
				}
				this.PlugForecast.SetTotalCosts(costs);
			}
			else if (this.PlugForecast != null)
			{
				this.PlugForecast.SetTotalCosts(null);
			}

		}

		public double ManHoursForecastPlug
		{
			get
			{
				// Reads 0 when no plug forecast exists. The setter instead creates one on demand,
				// so even assigning 0 leaves a plug forecast object behind.
				if (this.PlugForecast == null)
				{
					return 0.0;
				}
				return this.PlugForecast.GetTotalManHours();
			}
			set
			{
				if (this.PlugForecast == null)
				{
					mPlugForecast = CreateProgressItemPlugForecast(mJob, this);
				}
				this.PlugForecast.SetTotalManHours(value);
			}
		}

		private static ArrayList CreateProgressItemPlugForecasts(Job job, ArrayList progressItems)
		{
			// BatchHelper is opened with both the progress item and plug forecast factories. Its
			// Dispose runs when the using block ends, including when a creation throws, and the
			// results keep the input order.
			using (new BatchHelper(job, ProgressItemFactory.GetFactory(), ProgressItemPlugForecastFactory.GetFactory()))
			{
				ArrayList results = new ArrayList();
				foreach (ProgressItem progressItem in progressItems)
				{
					results.Add(CreateProgressItemPlugForecast(job, progressItem));
				}
				return results;
			}
		}

		private static ProgressItemPlugForecast CreateProgressItemPlugForecast(Job job, ProgressItem progressItem)
		{
			// The factory is given the item's own JobAttachedTo together with the item. The result
			// is only returned; callers such as the setters above assign it to mPlugForecast
			// themselves.
			return ProgressItemPlugForecastFactory.GetFactory().CreateProgressItemPlugForecast(progressItem.JobAttachedTo, progressItem);
		}

		private static void DeleteProgressItemPlugForecasts(Job job, ArrayList progressItems)
		{
			using (new BatchHelper(job, ProgressItemFactory.GetFactory(), ProgressItemPlugForecastFactory.GetFactory()))
			{
				// Each element is cast to ProgressItem, so a list holding any other type throws
				// InvalidCastException partway through the batch.
				foreach (object o in progressItems)
				{
					((ProgressItem)o).DeletePlugForecast();
				}
			}
		}

		internal void DeletePlugForecast()
		{
			// After Delete, the field is cleared, so a second call does nothing and a later write
			// through the setters creates a fresh plug forecast.
			if (PlugForecast != null)
			{
				PlugForecast.Delete(this);
				mPlugForecast = null;
			}
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedTotalCostPlanned(int index)
		{
			return GetTotalCostPlanned(index);
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedTotalCostPlannedToDate(int index)
		{
			return GetTotalCostPlannedToDate(index);
		}

		//for display in the UI, allows for the summarization of prorated, hence display only, values
		public double GetDisplayedTotalCostActual(int index)
		{
			// The displayed arrays are built lazily. On first use, RecalculateDisplayedTotalCosts
			// runs with the item's quantity complete percent, and the array is indexed right
			// afterwards, so that call must leave mDisplayedTotalCosts non-null.
			if (mDisplayedTotalCosts == null)
			{
				RecalculateDisplayedTotalCosts(GetQuantityCompletePercent());
			}
			return mDisplayedTotalCosts[index];
		}

		//for display in the UI, allows for the summarization of prorated, hence display only, values
		public double GetDisplayedTopLevelTotalCostActual(int index)
		{
			// Maps a top-level index through TopLevelCategoryIndices and then reads the prorated
			// actual at that position.
			return GetDisplayedTotalCostActual(CostCategoryManager.TopLevelCategoryIndices[index]);
		}

		public double GetDisplayedTotalCostEstimateToComplete(int index)
		{
			// Estimate to complete is displayed forecast − displayed actual, e.g. 2000 − 1400 =
			// 600.
			return GetDisplayedTotalCostForecast(index) - GetDisplayedTotalCostActual(index);
		}

		public double GetDisplayedUnitCostEstimateToComplete(int index)
		{
			// Divides the same remaining amount by the remaining quantity, e.g. 600 ÷ 40 = 15. The
			// quotient, which is infinity or NaN for a zero quantity, passes through GetGoodValue,
			// is cast to Quantity, and its DisplayValue is returned.
			return ((Quantity)GetGoodValue((GetDisplayedTotalCostForecast(index) -
				GetDisplayedTotalCostActual(index)) / QuantityRemaining)).DisplayValue;
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedTotalCostVariance(int index)
		{
			// Prorated variance from GetDisplayedTotalCostPlannedToDate, which returns the plain
			// planned to date, minus the prorated actual.
			return this.GetDisplayedTotalCostPlannedToDate(index) - this.GetDisplayedTotalCostActual(index);
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedCurrentBudgetTotalCostVariance(int index)
		{
			return this.GetDisplayedCurrentBudgetTotalCostEarnedToDate(index) - this.GetDisplayedTotalCostActual(index);
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedTotalCostVariancePercent(int index)
		{
			return this.GetVariancePercent(this.GetDisplayedTotalCostVariance(index), this.GetDisplayedTotalCostPlannedToDate(index));
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedCurrentBudgetTotalCostVariancePercent(int index)
		{
			return this.GetVariancePercent(this.GetDisplayedCurrentBudgetTotalCostVariance(index), this.GetDisplayedCurrentBudgetTotalCostEarnedToDate(index));
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedTotalCostRemaining(int index)
		{
			return GetDisplayedTotalCostPlanned(index) - GetDisplayedTotalCostActual(index);
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedCurrentBudgetTotalCostRemaining(int index)
		{
			return GetDisplayedCurrentBudgetTotalCost(index) - GetDisplayedTotalCostActual(index);
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedTotalCostRemainingPercent(int index)
		{
			// The amount is prorated but the base is the unprorated planned total;
			// GetDisplayedTotalCostPlanned returns that same value.
			return this.GetVariancePercent(this.GetDisplayedTotalCostRemaining(index), this.GetTotalCostPlanned(index));
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedCurrentBudgetTotalCostRemainingPercent(int index)
		{
			return this.GetVariancePercent(this.GetDisplayedCurrentBudgetTotalCostRemaining(index), this.GetCurrentBudgetTotalCost(index));
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedTotalCostCompletePercent(int index)
		{
			return this.GetVariancePercent(this.GetDisplayedTotalCostActual(index), this.GetTotalCostPlanned(index));
		}

		//for display in the UI, for ability to prorate values that can't be manually modified
		public double GetDisplayedCurrentBudgetTotalCostCompletePercent(int index)
		{
			return this.GetVariancePercent(this.GetDisplayedTotalCostActual(index), this.GetCurrentBudgetTotalCost(index));
		}

		public double GetDisplayedTotalCostForecast(int index)
		{
			// Built lazily in the same way as the actual array, so the recalculation must also
			// fill mDisplayedForecastTotalCosts before it is indexed here.
			if (mDisplayedForecastTotalCosts == null)
			{
				RecalculateDisplayedTotalCosts(GetQuantityCompletePercent());
			}
			return mDisplayedForecastTotalCosts[index];
		}

		public double GetDisplayedTopLevelTotalCostForecast(int index)
		{
			return GetDisplayedTotalCostForecast(CostCategoryManager.TopLevelCategoryIndices[index]);
		}

		public double GetDisplayedTotalCostForecastVariance(int index)
		{
			// Planned is not prorated, so only the forecast side of this variance uses displayed
			// values.
			return GetTotalCostPlanned(index) - GetDisplayedTotalCostForecast(index);
		}

		public double GetDisplayedCurrentBudgetTotalCostForecastVariance(int index)
		{
			return GetCurrentBudgetTotalCost(index) - GetDisplayedTotalCostForecast(index);
		}

		public double GetDisplayedTotalCostForecastVariancePercent(int index)
		{
			return this.GetVariancePercent(this.GetDisplayedTotalCostForecastVariance(index), this.GetTotalCostPlanned(index));
		}

		public double GetDisplayedCurrentBudgetTotalCostForecastVariancePercent(int index)
		{
			return this.GetVariancePercent(this.GetDisplayedCurrentBudgetTotalCostForecastVariance(index), this.GetCurrentBudgetTotalCost(index));
		}

		//not prorated in the UI since it doesn't depend on quantityCompletePercent
		public double GetDisplayedPercentOfPlanned(int index)
		{
			return GetPercentOfPlanned(index);
		}

		//not prorated in the UI since it doesn't depend on quantityCompletePercent
		public double GetDisplayedCurrentBudgetPercentOfPlanned(int index)
		{
			return GetCurrentBudgetPercentOfPlanned(index);
		}

		public double GetDisplayedTotalCostForecastSLRemaining(int index)
		{
			// Uses the displayed unit cost and the DisplayValue of the remaining quantity, whereas
			// the stored version multiplies QuantityRemaining directly.
			return GetDisplayedUnitCostActual(index) * this.QuantityRemaining.DisplayValue;
		}

		public double GetDisplayedTotalCostForecastAdjustment(int index)
		{
			// The displayed pieces add back to the displayed forecast the same way: forecast −
			// actual − straight-line remaining.
			return GetDisplayedTotalCostForecast(index) - this.GetDisplayedTotalCostActual(index) -
				GetDisplayedTotalCostForecastSLRemaining(index);
		}

		/// <summary>
		/// The unit cost columns are UnitQuantity values tied to ViewDependency.Job with
		/// IsUnitValue set. Among them, only the current-budget variance below is flagged as a
		/// non-database column.
		/// </summary>
		[DatabaseColumn("UnitCostPlanned", SqlDbType.Float, 8,
		HumanReadableIndex = 70.1f, FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("UnitCostPlanned", ViewDependency.Job, IsUnitValue = true)]
		public UnitQuantity UnitCostPlanned
		{
			get { return GetColumnUnitQuantity("UnitCostPlanned"); }
			set { SetColumnValueDirect("UnitCostPlanned", value); }
		}

		[DatabaseColumn("UnitCostPlannedToDate", SqlDbType.Float, 8,
		HumanReadableIndex = 70.3f, FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("UnitCostPlannedToDate", ViewDependency.Job, IsUnitValue = true)]
		public UnitQuantity UnitCostPlannedToDate
		{
			get { return GetColumnUnitQuantity("UnitCostPlannedToDate"); }
			set { SetColumnValueDirect("UnitCostPlannedToDate", value); }
		}

		[DatabaseColumn("UnitCostActual", SqlDbType.Float, 8,
		HumanReadableIndex = 70.5f, FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("UnitCostActual", ViewDependency.Job, IsUnitValue = true)]
		public UnitQuantity UnitCostActual
		{
			get { return GetColumnUnitQuantity("UnitCostActual"); }
			set { SetColumnValueDirect("UnitCostActual", value); }
		}

		[DatabaseColumn("UnitCostVariance", SqlDbType.Float, 8,
		HumanReadableIndex = 70.7f, FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("UnitCostVariance", ViewDependency.Job, IsUnitValue = true)]
		public UnitQuantity UnitCostVariance
		{
			get { return GetColumnUnitQuantity("UnitCostVariance"); }
			set { SetColumnValueDirect("UnitCostVariance", value); }
		}

		[DatabaseColumn("CurrentBudgetUnitCostVariance", SqlDbType.Float, 8, IsDatabaseColumn = false,
		HumanReadableIndex = 70.71f, FieldFormat = FieldFormat.Fraction,
		IsDisplayedInLookUpEdit = false), ViewDependentColumn("CurrentBudgetUnitCostVariance", ViewDependency.Job, IsUnitValue = true)]
		public UnitQuantity CurrentBudgetUnitCostVariance
		{
			get { return GetColumnUnitQuantity("CurrentBudgetUnitCostVariance"); }
			set { SetColumnValueDirect("CurrentBudgetUnitCostVariance", value); }
		}
	}
}
