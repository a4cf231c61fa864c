/*
 * Supplies ProgressItem's budget, user-defined, commitment and filter columns, most of them with
 * default values of zero, empty, false or the item's own unit and currency, for derived classes to
 * override through virtual members. Derived figures such as unit costs, earned-to-date values,
 * variances and percentages are built on those overridable totals, so an override of a total
 * changes every column computed from it. The commitment setter raises updates for the commitment
 * columns that depend on it. Recalculation and forecast-history requests are either handed to the
 * item's factory while a batch operation is in progress for the job, or carried out at once.
 */
using System;
using System.Data;

using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobProgressServices
{
	public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
	{
		#region IProductionValues Members

		#region User Defined
		/// <summary>
		/// UserDefined9 to UserDefined15 are not stored in the database and always return an empty
		/// string here, so they show blank unless a subclass overrides them. Their
		/// HumanReadableIndex values order them as floats, with 137.1 for UserDefined10 falling
		/// between 137.09 and 137.11.
		/// </summary>
		[DatabaseColumn("UserDefined9", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.09f, 	   IsDatabaseColumn = false, IsHyperlinkingAllowed = true, 
			IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public virtual string UserDefined9 { get { return string.Empty; } }

		[DatabaseColumn("UserDefined10", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.1f,  IsDatabaseColumn = false, IsHyperlinkingAllowed = true,
			IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public virtual string UserDefined10 { get { return string.Empty; } }

		[DatabaseColumn("UserDefined11", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.11f, 	  IsDatabaseColumn = false, IsHyperlinkingAllowed = true, 
			IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public virtual string UserDefined11 { get { return string.Empty; } }

		[DatabaseColumn("UserDefined12", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.12f,  IsDatabaseColumn = false, IsHyperlinkingAllowed = true, 
			IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public virtual string UserDefined12 { get { return string.Empty; } }

		[DatabaseColumn("UserDefined13", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.13f, 	  IsDatabaseColumn = false, IsHyperlinkingAllowed = true, 
			IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public virtual string UserDefined13 { get { return string.Empty; } }

		[DatabaseColumn("UserDefined14", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.14f,  IsDatabaseColumn = false, IsHyperlinkingAllowed = true, 
			IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public virtual string UserDefined14 { get { return string.Empty; } }

		[DatabaseColumn("UserDefined15", SqlDbType.NVarChar, 250, HumanReadableIndex = 137.15f,  IsDatabaseColumn = false, IsHyperlinkingAllowed = true, 
			IsReadOnly = true, IsDisplayedInLookUpEdit = false, CaptionFactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public virtual string UserDefined15 { get { return string.Empty; } }
		#endregion

		/// <summary>
		/// Budget support is off by default, and the budget getters below return zeros to match; a
		/// subclass that overrides this should also override the budget totals and quantities.
		/// </summary>
		public virtual bool IsBudgetSupported
		{
			get { return false; }
		}

		public virtual bool IsContributionWeightedByCurrentBudgetSupported
		{
			get { return false; }
		}

		#region Original Budget

		/// <summary>
		/// Default budget quantity is the shared zero Quantity object, so every per-unit budget
		/// value built on it starts from a zero divisor.
		/// </summary>
		[DatabaseColumn("OriginalBudgetQuantity",			SqlDbType.Float,			8, HumanReadableIndex= 10000f,	 IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Quantity)]
		[ViewDependentColumn("OriginalBudgetQuantity", JobServices.ViewDependency.Quantity)]
		public virtual Quantity OriginalBudgetQuantity { get { return ZeroQuantityObject; } }

		/// <summary>
		/// The budget unit of measure is not stored separately; it follows the item's own
		/// UnitOfMeasureUID, so budget and tracked quantities are in the same unit.
		/// </summary>
		[DatabaseColumn("OriginalBudgetUnitOfMeasureUID",	SqlDbType.UniqueIdentifier, 16, HumanReadableIndex= 10000.1f, IsDatabaseColumn= false, IsReadOnly= true, DisplayColumnName="UnitOfMeasureUID", FactoryName="TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public virtual Guid OriginalBudgetUnitOfMeasureUID { get { return UnitOfMeasureUID; } }

		[DatabaseColumn("OriginalBudgetManHours",			SqlDbType.Float,			8, HumanReadableIndex= 10000.2f,	 IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Quantity, SummaryFormat="{0:n}", IsCustomSummary = true)]
		public virtual double OriginalBudgetManHours { get { return 0.0; } }

		[DatabaseColumn("OriginalBudgetUnitCost",			SqlDbType.Float,			8, HumanReadableIndex= 10000.3f,	 IsDatabaseColumn= false, IsReadOnly= true, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("OriginalBudgetUnitCost", JobServices.ViewDependency.UnitCost, IsUnitValue = true)]
		public virtual UnitQuantity OriginalBudgetUnitCost { get { return ZeroUnitQuantityObject; } }

		[DatabaseColumn("OriginalBudgetTotalCost",			SqlDbType.Float,			8, HumanReadableIndex= 10000.4f, IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency, SummaryFormat="{0:C}", IsCustomSummary = true)]
		[ViewDependentColumn("OriginalBudgetTotalCost", JobServices.ViewDependency.TotalCost)]
		public virtual double OriginalBudgetTotalCost    { get { return 0.0; } }


		/// <summary>
		/// The attribute declares ten indices for the column name ending in "@", and the index
		/// argument selects one of them; the base version returns 0 for every index.
		/// </summary>
		[DatabaseColumn("_TopLevelCategoryOriginalBudgetTotalCost@", SqlDbType.Float, 8, IsDatabaseColumn = false, NumberOfIndices=10, HumanReadableIndex= 60f, DecimalPrecision=UserInterface.DecimalPrecision.Cost, FieldFormat=FieldFormat.Currency, SummaryFormat="{0:C}", IsCustomSummary=true, IsDisplayedInLookUpEdit=false, IsReadOnly=true)]
		[ViewDependentColumn("_TopLevelCategoryOriginalBudgetTotalCost@", ViewDependency.TotalCost, NumberOfIndices = 10)]
		public virtual double GetTopLevelOriginalBudgetTotalCost(int index)
		{
			return 0.0;
		}
		
		/// <summary>
		/// Per-index original budget total; index 0 is the one the variance properties below use.
		/// </summary>
		public virtual double GetOriginalBudgetTotalCost(int index)
		{
			return 0.0;
		}

		/// <summary>
		/// Divides the indexed total by OriginalBudgetQuantity through Quantity's division operator
		/// and passes the result through GetGoodValue. For example, a total of 500 over a quantity
		/// of 20 gives 25 per unit; with the defaults both sides are zero.
		/// </summary>
		public UnitQuantity GetOriginalBudgetUnitCost(int index)
		{
			return GetGoodValue(GetOriginalBudgetTotalCost(index) / OriginalBudgetQuantity);
		}


		/// <summary>
		/// The currency follows the item's CurrencyUID, in the same way the unit of measure follows
		/// UnitOfMeasureUID.
		/// </summary>
		[DatabaseColumn("OriginalBudgetCurrencyUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 10000.5f, IsDatabaseColumn = false, IsReadOnly = true, DisplayColumnName = "CurrencyUID", FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory")]
		public virtual Guid OriginalBudgetCurrencyUID { get { return CurrencyUID; } }

		#endregion

		#region Current Budget

		/// <summary>
		/// The current budget mirrors the original budget layout: the quantity defaults to the zero
		/// object and the unit to the item's unit.
		/// </summary>
		[DatabaseColumn("CurrentBudgetQuantity",			SqlDbType.Float,			8, HumanReadableIndex= 10000.6f,	IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Quantity)]
		[ViewDependentColumn("CurrentBudgetQuantity", JobServices.ViewDependency.Quantity)]
		public virtual Quantity CurrentBudgetQuantity { get { return ZeroQuantityObject; } }

		[DatabaseColumn("CurrentBudgetUnitOfMeasureUID",	SqlDbType.UniqueIdentifier, 16, HumanReadableIndex= 10000.7f,	IsDatabaseColumn= false, IsReadOnly= true, DisplayColumnName="UnitOfMeasureUID", FactoryName="TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public virtual Guid CurrentBudgetUnitOfMeasureUID { get { return UnitOfMeasureUID; } }

		[DatabaseColumn("CurrentBudgetManHours",			SqlDbType.Float,			8, HumanReadableIndex= 10000.8f,	IsDatabaseColumn = false, IsReadOnly = true, DecimalPrecision = UserInterface.DecimalPrecision.Quantity, SummaryFormat="{0:n}", IsCustomSummary = true)]
		public virtual double CurrentBudgetManHours { get { return 0.0; } }

		[DatabaseColumn("CurrentBudgetUnitCost",			SqlDbType.Float,			8, HumanReadableIndex= 10000.9f,	 IsDatabaseColumn= false, IsReadOnly= true, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("CurrentBudgetUnitCost", JobServices.ViewDependency.UnitCost, IsUnitValue = true)]
		public virtual UnitQuantity CurrentBudgetUnitCost { get { return ZeroUnitQuantityObject; } }

		/// <summary>
		/// Current budget total defaults to 0; the earned-to-date values and the labor cost per
		/// man-hour below derive from the indexed form of this total.
		/// </summary>
		[DatabaseColumn("CurrentBudgetTotalCost",			SqlDbType.Float,			8, HumanReadableIndex= 10000.1f, IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency, SummaryFormat="{0:C}", IsCustomSummary = true)]
		[ViewDependentColumn("CurrentBudgetTotalCost", JobServices.ViewDependency.TotalCost)]
		public virtual double CurrentBudgetTotalCost    { get { return 0.0; } }


		[DatabaseColumn("_TopLevelCategoryCurrentBudgetTotalCost@", SqlDbType.Float, 8, IsDatabaseColumn=false, NumberOfIndices=10, HumanReadableIndex=60f, DecimalPrecision = UserInterface.DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency, SummaryFormat="{0:C}", IsCustomSummary = true, IsDisplayedInLookUpEdit=false, IsReadOnly=true)]
		[ViewDependentColumn("_TopLevelCategoryCurrentBudgetTotalCost@", ViewDependency.TotalCost, NumberOfIndices = 10)]
		public virtual double GetTopLevelCurrentBudgetTotalCost(int index)
		{
			return 0.0;
		}

		public virtual double GetCurrentBudgetTotalCost(int index)
		{
			return 0.0;
		}

		/// <summary>
		/// Same derivation as the original unit cost, using the current budget total for the index
		/// and CurrentBudgetQuantity.
		/// </summary>
		public UnitQuantity GetCurrentBudgetUnitCost(int index)
		{
			return GetGoodValue(GetCurrentBudgetTotalCost(index) / CurrentBudgetQuantity);
		}

		[DatabaseColumn("CurrentBudgetCurrencyUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 10000.11f, IsDatabaseColumn = false, IsReadOnly = true, DisplayColumnName = "CurrencyUID", FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory")]
		public virtual Guid CurrentBudgetCurrencyUID { get { return CurrencyUID; } }

		/// <summary>
		/// Column form of earned value, fixed to cost index 0.
		/// </summary>
		[DatabaseColumn("CurrentBudgetTotalCostEarnedToDate",	SqlDbType.Float,			8, HumanReadableIndex= 10000.12f, IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency, SummaryFormat="{0:C}", IsCustomSummary = true)]
		[ViewDependentColumn("CurrentBudgetTotalCostEarnedToDate", JobServices.ViewDependency.TotalCost)]
		public double CurrentBudgetTotalCostEarnedToDate
		{
			get { return GetCurrentBudgetTotalCostEarnedToDate(0); }
		}

		/// <summary>
		/// Earned value is the budget total scaled by percent complete: a total of 2000 at 25
		/// percent gives 2000 × 25 / 100 = 500. A zero percent returns exactly 0 without reading
		/// the total.
		/// </summary>
		public double GetCurrentBudgetTotalCostEarnedToDate(int index)
		{
			if (IsZero(QuantityCompletePercent))
				return 0.0;

			return GetCurrentBudgetTotalCost(index) * QuantityCompletePercent / 100.0;
		}

		/// <summary>
		/// Column form of the earned unit cost, fixed to index 0.
		/// </summary>
		[DatabaseColumn("CurrentBudgetUnitCostEarnedToDate",	SqlDbType.Float,			8, IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.CostPerUnit, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("CurrentBudgetUnitCostEarnedToDate", ViewDependency.UnitCost, IsUnitValue = true)]
		public UnitQuantity CurrentBudgetUnitCostEarnedToDate
		{
			get { return GetCurrentBudgetUnitCostEarnedToDate(0); }
		}

		/// <summary>
		/// Divides earned cost by the quantity completed: 500 earned over 10 units completed gives
		/// 50 per unit. A zero completed quantity returns the zero unit object and so avoids the
		/// division.
		/// </summary>
		public UnitQuantity GetCurrentBudgetUnitCostEarnedToDate(int index)
		{
			if (IsZero(QuantityComplete))
				return ZeroUnitQuantityObject;

			return GetCurrentBudgetTotalCostEarnedToDate(index) / QuantityComplete;
		}
		#endregion

		#region ESF Fields (COMPUTED FROM BUDGET)

		/// <summary>
		/// Productivity to date is reported as the item's PerformanceFactor, unchanged.
		/// </summary>
		[DatabaseColumn("ProductivityToDate",				SqlDbType.Float,			8, HumanReadableIndex= 10000.15f, IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit=false)]
		public double ProductivityToDate { get { return PerformanceFactor; } }

		[DatabaseColumn("CBLaborCostPerManHourAtCompletion",SqlDbType.Float,			8, HumanReadableIndex= 10000.16f, IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit=false)]
		public double CBLaborCostPerManHourAtCompletion
		{
			get
			{
				// Budgeted labor cost per man-hour is the current budget total for the labor cost
				// category index divided by CurrentBudgetManHours: 12000 over 400 hours gives 30.
				// With the defaults this is 0 / 0 in double arithmetic, which is NaN before
				// GetGoodValue sees it.
				return GetGoodValue(GetCurrentBudgetTotalCost(mLaborCostCategoryIndex) / CurrentBudgetManHours);
			}
		}

		[DatabaseColumn("AsBuiltLaborCostPerManHourToDate", SqlDbType.Float, 8, HumanReadableIndex = 10000.17f, IsDatabaseColumn = false, IsReadOnly = true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit = false)]
		public double AsBuiltLaborCostPerManHourToDate
		{
			get
			{
				// Actual labor cost for the same category index divided by the man-hours
				// completed: 9000 over 300 hours gives 30. Zero hours makes the double division
				// yield NaN or infinity before GetGoodValue.
				return GetGoodValue(GetTotalCostActual(mLaborCostCategoryIndex) / ManHoursComplete);
			}
		}

		[DatabaseColumn("CompFactorToDate",					SqlDbType.Float,			8, HumanReadableIndex= 10000.18f,	IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit=false)]
		public double CompFactorToDate
		{
			// Unlike the computed columns around it, this value is read from and written to the
			// object's column values, so it holds whatever was last set.
			get { return GetColumnDouble("CompFactorToDate"); }
			set { SetColumnValueDirect("CompFactorToDate", value); }
		}

		[DatabaseColumn("LaborEfficiencyIndexToDate",		SqlDbType.Float,			8, HumanReadableIndex= 10000.19f, IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit=false)]
		public double LaborEfficiencyIndexToDate
		{
			// Stored in the object's column values in the same way as CompFactorToDate.
			get { return GetColumnDouble("LaborEfficiencyIndexToDate"); }
			set { SetColumnValueDirect("LaborEfficiencyIndexToDate", value); }
		}

		#endregion

		#region Budget-Forecast Variances

		[DatabaseColumn("OriginalBudgetTotalForecastCostVariance",
			SqlDbType.Float, 8,
			HumanReadableIndex = 10000.2f, 
			IsDatabaseColumn = false,
			IsReadOnly = true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity, 
			FieldFormat = FieldFormat.Real, 
			IsDisplayedInLookUpEdit=false)]
		public double OriginalBudgetTotalForecastCostVariance
		{
			// Variance is original budget minus forecast cost index 0, so a positive result means
			// the forecast is under budget: 1000 − 1200 gives −200.
			get { return GetGoodValue(OriginalBudgetTotalCost - GetTotalCostForecast(0)); }
		}

		[DatabaseColumn("OriginalBudgetTotalForecastCostVariancePercentage",
			SqlDbType.Float, 8,
			HumanReadableIndex = 10000.21f,
			IsDatabaseColumn = false,
			IsReadOnly = true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity,
			FieldFormat = FieldFormat.Real,
			IsDisplayedInLookUpEdit = false)]
		public double OriginalBudgetTotalForecastCostVariancePercentage
		{
			// Gives a ratio, not a value multiplied by 100: (1000 − 1200) / 1000 gives −0.2. When
			// the original budget is 0, the double division yields NaN or infinity before
			// GetGoodValue.
			get { return GetGoodValue((OriginalBudgetTotalCost - GetTotalCostForecast(0)) / OriginalBudgetTotalCost); }
		}

		#endregion

		#region Interface Methods

		/// <summary>
		/// The displayed total costs return the same figures as the raw getters; the unit-cost
		/// variants below differ in that they cast to Quantity and read DisplayValue.
		/// </summary>
		public virtual double GetDisplayedOriginalBudgetTotalCost(int index)
		{
			return GetOriginalBudgetTotalCost(index);
		}
		
		public virtual double GetDisplayedCurrentBudgetTotalCost(int index)
		{
			return GetCurrentBudgetTotalCost(index);
		}

		/// <summary>
		/// Casts the unit cost to Quantity so that its DisplayValue is returned instead of the
		/// UnitQuantity itself.
		/// </summary>
		public double GetDisplayedOriginalBudgetUnitCost(int index)
		{
			return ((Quantity)GetOriginalBudgetUnitCost(index)).DisplayValue;
		}

		public double GetDisplayedCurrentBudgetUnitCost(int index)
		{
			return ((Quantity)GetCurrentBudgetUnitCost(index)).DisplayValue;
		}

		public double GetDisplayedCurrentBudgetTotalCostEarnedToDate(int index)
		{
			return GetCurrentBudgetTotalCostEarnedToDate(index);
		}

		public double GetDisplayedCurrentBudgetUnitCostEarnedToDate(int index)
		{
			return ((Quantity)GetCurrentBudgetUnitCostEarnedToDate(index)).DisplayValue;
		}

		/// <summary>
		/// The base version ignores the costs argument and returns mDummyCostArray whatever is
		/// passed in.
		/// </summary>
		public virtual double[] GetOriginalBudgetTotalCosts(ref double[] costs)
		{
			return mDummyCostArray;
		}
		
		/// <summary>
		/// Convenience overload that passes a null array through the ref parameter.
		/// </summary>
		public double[] GetCurrentBudgetTotalCosts()
		{
			double[] dummy = null;
			return GetCurrentBudgetTotalCosts(ref dummy);
		}

		/// <summary>
		/// As with the original budget, the base returns mDummyCostArray and leaves costs
		/// untouched.
		/// </summary>
		public virtual double[] GetCurrentBudgetTotalCosts(ref double[] costs)
		{
			return mDummyCostArray;
		}

		/// <summary>
		/// Returns null by default, so callers of the base version must handle a null array.
		/// </summary>
		public virtual UnitQuantity[] GetCurrentBudgetUnitCosts()
		{
			return null;
		}

		#endregion

		#endregion

		#region Commitments

		/// <summary>
		/// Commitment text and cost are held in the object's column values and are read-only in the
		/// grid, so they are set through these setters in code.
		/// </summary>
		[DatabaseColumn("CommitmentCode",					SqlDbType.NVarChar, Int32.MaxValue, HumanReadableIndex=11000f, 
			UseMemoEditor=false, IsReadOnly=true)]
		public string  CommitmentCode
		{
			get { return			GetColumnString("CommitmentCode"); }
			set { SetColumnValueDirect("CommitmentCode", value); }
		}

		[DatabaseColumn("CommitmentDescription",		SqlDbType.NVarChar, Int32.MaxValue, HumanReadableIndex= 11000.02f, 
			UseMemoEditor=false, IsReadOnly=true)]
		public string CommitmentDescription
		{
			get { return			GetColumnString("CommitmentDescription"); }
			set { SetColumnValueDirect("CommitmentDescription", value); }
		}

		[DatabaseColumn("CommitmentSeller",					SqlDbType.NVarChar, Int32.MaxValue, HumanReadableIndex=11000.05f, 
			UseMemoEditor=false, IsReadOnly=true)]
		public string CommitmentSeller
		{
			get { return			GetColumnString("CommitmentSeller"); }
			set { SetColumnValueDirect("CommitmentSeller", value); }
		}

		[DatabaseColumn("CommittedCost",					SqlDbType.Float,					8, HumanReadableIndex= 11000.1f,	
			IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency, SummaryFormat="{0:C}", IsCustomSummary = true, IsDisplayedInLookUpEdit=false)]
		[ViewDependentColumn("CommittedCost", JobServices.ViewDependency.TotalCost)]
		public double CommittedCost
		{
			get { return (double)			GetColumnDouble("CommittedCost"); }
			// The dependent commitment columns are refreshed only when SetColumnValueDirect
			// reports true.
			set { if (SetColumnValueDirect("CommittedCost", value)) RefreshCommitmentVirtualColumns();}
		}

		[DatabaseColumn("CommitmentExpendedPercent",		SqlDbType.Float, 8, HumanReadableIndex= 11000.15f,
			IsDatabaseColumn= false, IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit=false)]
		public double CommitmentExpendedPercent
		{
			get
			{
				// Percent of the commitment spent: an actual cost of 750 against 1000 committed
				// gives 75. A zero commitment gives 0 instead of dividing.
				if (CommittedCost != 0.0)
					return 100.0 * TotalCostActual / CommittedCost;
				else
					return 0.0;
			}
		}

		[DatabaseColumn("CommitmentVariance",				SqlDbType.Float,   8, HumanReadableIndex= 11000.2f,		
			IsDatabaseColumn= false,		IsReadOnly= true, DecimalPrecision = UserInterface.DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency, SummaryFormat="{0:C}", IsCustomSummary = true, IsDisplayedInLookUpEdit=false)]
		[ViewDependentColumn("CommitmentVariance", JobServices.ViewDependency.TotalCost)]
		public double CommitmentVariance
		{
			get
			{
				// With no commitments the variance is 0 even if CommittedCost holds a value;
				// HasCommitments is false in the base, so the base always returns 0 here.
				if (!HasCommitments())
					return 0.0;

				// Remaining commitment: 1000 committed − 750 actual gives 250.
				return CommittedCost - TotalCostActual;
			}
		}

		[DatabaseColumn("CommitmentVariancePercent",		SqlDbType.Float, 8, HumanReadableIndex= 11000.25f,
			IsDatabaseColumn= false, IsReadOnly= true,
			DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit=false)]
		public double CommitmentVariancePercent
		{
			get
			{
				// CommittedCost is read once and reused for both the zero test and the divisor.
				// For example, a variance of 250 on 1000 gives 25 percent; when HasCommitments is
				// false the variance, and so the percent, is 0.
				double cc = CommittedCost;
				if (cc != 0.0)
					return 100.0 * CommitmentVariance / cc;
				else
					return 0.0;
			}
		}

		[DatabaseColumn("CommitmentForecastVariance", SqlDbType.Float, 8, HumanReadableIndex = 11000.2f,
			IsDatabaseColumn = false, IsReadOnly = true, DecimalPrecision = UserInterface.DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("CommitmentForecastVariance", JobServices.ViewDependency.TotalCost)]
		public double CommitmentForecastVariance
		{
			get
			{
				if (!HasCommitments())
					return 0.0;

				// Compares the commitment with the TotalCostForecast property, whereas the budget
				// variances above call GetTotalCostForecast(0).
				return CommittedCost - TotalCostForecast;
			}
		}

		[DatabaseColumn("CommitmentForecastVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 11000.25f,
			IsDatabaseColumn = false, IsReadOnly = true,
			DecimalPrecision = UserInterface.DecimalPrecision.Productivity, FieldFormat = FieldFormat.Real, IsDisplayedInLookUpEdit = false)]
		public double CommitmentForecastVariancePercent
		{
			get
			{
				// Same pattern as CommitmentVariancePercent, but based on the forecast variance.
				double cc = CommittedCost;
				if (cc != 0.0)
					return 100.0 * CommitmentForecastVariance / cc;
				else
					return 0.0;
			}
		}

		/// <summary>
		/// None of these five columns has storage of its own; each is derived from CommittedCost,
		/// so an update is raised for each one when CommittedCost changes. A new derived commitment
		/// column needs to be added to this list or it will not refresh.
		/// </summary>
		private void RefreshCommitmentVirtualColumns()
		{
			string[] columns = new string[] 
			{
				"CommitmentExpendedPercent",
				"CommitmentVariance",
				"CommitmentVariancePercent",
				"CommitmentForecastVariance",
				"CommitmentForecastVariancePercent"
			};

			foreach (string columnName in columns)
				OnColumnUpdated(columnName);
		}


		/// <summary>
		/// Base hooks: no commitments, and the recalculation methods do nothing until a subclass
		/// overrides them.
		/// </summary>
		public virtual bool HasCommitments() { return false; }
		
		public virtual void RecalcCommitmentText() { }
		public virtual void RecalcCommitmentValues() { }

		#endregion

		/// <summary>
		/// The filter columns exist only as column definitions: each getter returns an empty or
		/// default value, and each setter discards what it is given.
		/// </summary>
		[DatabaseColumn("FilterByResource", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public string FilterByResource
		{
			get { return string.Empty; }
			set { }
		}

		[DatabaseColumn("FilterByAssembly", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public string FilterByAssembly
		{
			get { return string.Empty; }
			set { }
		}

		[DatabaseColumn("FilterByAsBuiltResource", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public string FilterByAsBuiltResource
		{
			get { return string.Empty; }
			set { }
		}

		[DatabaseColumn("FilterByAsBuiltActualResource", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public string FilterByAsBuiltActualResource
		{
			get { return string.Empty; }
			set { }
		}

		[DatabaseColumn("FilterByAsBuiltDateRange", SqlDbType.DateTime, 8, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public DateTime FilterByAsBuiltDateRange
		{
			// The date filter returns the data layer's EmptyDateTime rather than
			// default(DateTime).
			get { return TalvoNix.DataAccess.DataAccessManager.EmptyDateTime; }
			set { }
		}

		[DatabaseColumn("FilterByAsBuiltCostRange", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public double FilterByAsBuiltCostRange
		{
			get { return 0; }
			set { }
		}

		[DatabaseColumn("FilterByAsBuiltTimesheetTag", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public string FilterByAsBuiltTimesheetTag
		{
			get { return string.Empty; }
			set { }
		}

		[DatabaseColumn("FilterByAsBuiltExpenseTag", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999, IsDisplayedInLookUpEdit = false)]
		public string FilterByAsBuiltExpenseTag
		{
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// Raises an update for IsUtilized with the current value as both the old and the new
		/// value, since the previous value is not kept here.
		/// </summary>
		protected internal void OnIsUtilizedUpdated()
		{
			OnBusinessObjectUpdated("IsUtilized", IsUtilized, IsUtilized);
		}

		/// <summary>
		/// Every column is read-only except DisplayedProductionDriver, and the forecast method
		/// columns while tracking mode is active. Those columns defer to the base rule unless the
		/// item is suspended, in which case they are read-only too. For example, "CommittedCost"
		/// always returns true here.
		/// </summary>
		public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
		{
			if (columnName == "DisplayedProductionDriver" ||
				(IsTrackingModeActive && (columnName == "ForecastMethodUID" || columnName == "ForecastMethodChangeNotes" || columnName == "ForecastMethodChangeNotes1")))
				return IsSuspended ? true : base.IsColumnReadOnly(columnName, inputSource);
			return true;
		}
		
		/// <summary>
		/// Counts as suspended by the user only when both cost recording and progress recording are
		/// disabled; either one still allowed makes this false.
		/// </summary>
		public bool IsSuspendedByUser
		{
			get { return !CanRecordCosts && !CanRecordProgress; }
		}
		
		/// <summary>
		/// Tracking mode is on by default, which opens the forecast method columns in
		/// IsColumnReadOnly.
		/// </summary>
		public virtual bool IsTrackingModeActive
		{
			get { return true; }
		}

		/// <summary>
		/// Re-initialises this item from its Trackable first, then synchronizes each detail, so the
		/// details run after the parent has been refreshed.
		/// </summary>
		internal void Synchronize()
		{
			Init(Trackable, false);

			foreach (ProgressItemDetail detail in Details)
				detail.Synchronize();
		}

		internal virtual void HandleTrackableUpdated() { }
		internal virtual void HandleTrackableDatesUpdated() { }


		/// <summary>
		/// Runs the recalculation request inside a BatchHelper scope covering the job, the item
		/// factory and the detail factory. If that scope marks a batch as in progress for mJob, the
		/// overload below queues the item instead of recalculating it at once.
		/// </summary>
		internal void RequestRecalculation()
		{
			using (new BatchHelper(mJob, mFactory, ProgressItemDetailFactory.GetFactory()))
				RequestRecalculation(true);
		}

		internal void RequestForecastHistory(ForecastHistoryItem historyItem)
		{
			// Casting to object makes this a reference null test that bypasses any == operator the
			// type may define.
			if ((object)historyItem != null)
			{
				// During a batch for this job, the history item is handed to the item factory;
				// otherwise it is refreshed immediately.
				if (mFactory.IsBatchOperationInProgress(mJob))
					((ProgressItemFactory)mFactory).RequestForecastHistory(historyItem);
				else
					historyItem.Refresh();
			}
		}

		protected internal virtual void RequestRecalculation(bool updateParent)
		{
 			// Queues this item on the factory while a batch is in progress for the job; otherwise
 			// it recalculates straight away.
 			if (mFactory.IsBatchOperationInProgress(mJob))
 				((ProgressItemFactory)mFactory).RequestRecalculation(this);
 			else
 				Recalculate();
 		}
	}
}
