using System;
using System.Windows.Forms;

using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.DataAccess;
using TalvoNix.SecurityServices;
using TalvoNix.CommonStrings;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Represents an hourly labor resource.
	/// </summary>
	[Serializable()]
	public class LaborResource : Resource
	{
		#region Constructors / Destructor / Initialization
		/// <summary>
		/// 
		/// </summary>
		/// <param name="job"></param>
		/// <param name="code"></param>
		/// <param name="factory"></param>
		protected internal LaborResource( Job job, string code, ResourceFactory factory )
			:
			base( job, code, factory )
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="job"></param>
		/// <param name="columnValues"></param>
		/// <param name="factory"></param>
		protected internal LaborResource( Job job, object[] columnValues, ResourceFactory factory )
			:
			base( job, columnValues, factory )
		{
		}

		/// <summary>
		/// Static method for constructing a new object of the most derived class.
		/// Most classes should not call this directly.  Just use the constructor.
		/// This method is used for adding new items to the factory.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="code"></param>
		/// <param name="factory"></param>
		/// <returns>Returns new <see cref="LaborResource" />.</returns>
		public static LaborResource CreateInstance( Job job, string code, ResourceFactory factory )
		{
			return new LaborResource( job, code, factory );
		}

		/// <summary>
		/// Static method for constructing a new object of the most derived class.
		/// Most classes should not call this directly.  Just use the constructor.
		/// This method is used for creating existing objects from the database.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="columnValues"></param>
		/// <param name="factory"></param>
		/// <returns>Returns new <see cref="LaborResource" />.</returns>
		public static LaborResource CreateInstance( Job job, object[] columnValues, ResourceFactory factory )
		{
			return new LaborResource( job, columnValues, factory );
		}
		#endregion


		#region Static
		public const int ResourceTypeID = 1;
		private const string mBaseCostName = "Labor Base";
		private const string CostDataLaborInsuranceFieldName = "Labor Insurance";
		private const string CostDataLaborTaxFieldName = "Labor Taxes";

		private static readonly string mResourceTypeName = "LaborResource";
		/// <summary>
		/// The Resource Type ID name of this class.
		/// </summary>
		public static string ResourceTypeName
		{
			get
			{
				return mResourceTypeName;
			}
		}

		/// <summary>
		/// Cached cost category index for the labor base; -1 means it has not been looked up yet
		/// and is resolved on first use.
		/// </summary>
		private static int mBaseCostIndex = -1;
		/// <summary>
		/// 
		/// </summary>
		internal static int BaseCostIndex
		{
			get
			{
				// The lookup runs once per process; a renamed or missing "Labor Base" category
				// would surface here, on first use of the property.
				if( mBaseCostIndex == -1 )
				{
					CostCategory cc = CostCategoryManager.GetCostCategory( mBaseCostName );
					mBaseCostIndex = cc.Index;
				}

				return mBaseCostIndex;
			}
		}
		#endregion

		#region Type Info Descriptors
		/// <summary>
		/// Gets the arguments passed to the record dialog controller.
		/// </summary>
		/// <returns>Returns an array holding a single 0.</returns>
		public override object[] GetRecordDialogControllerArguments()
		{
			return new object[] { 0 };
		}
		#endregion


		#region Default Values
		protected override void SetDefaultValues()
		{
			//Type of this Resource is always labor.
			ResourceType = ResourceTypeID;
			base.SetDefaultValues();
		}

		protected override UnitOfMeasure GetDefaultUnitOfMeasure()
		{
			return UnitOfMeasureFactory.GetFactory().GetHourUM( mJob );
		}
		#endregion


		#region Virtual Methods
		public override string GetResourceType()
		{
			return mResourceTypeName;
		}

		public override int GetResourceTypeID()
		{
			return ResourceTypeID;
		}

		protected override string GetDefaultCostCategoryName()
		{
			return "Labor";
		}

		protected override object GetDisplayColumnValueEx( ColumnInfo info, string columnName )
		{
			//Iff we aren't using it, treat it like a rw column.
			if( columnName == "WageScale2Factor" && !IsUsingWageScaleFactors )
			{
				return WageScale2Factor;//Calculates factor.
			}
			else if( columnName == "WageScale3Factor" && !IsUsingWageScaleFactors )
			{
				return WageScale3Factor;//Calculates factor.
			}

			return base.GetDisplayColumnValueEx( info, columnName );
		}

		public override bool IsColumnReadOnly( string columnName, InputSource inputSource )
		{
			if( columnName == "UnitOfMeasureUID" )
			{
				return true;
			}

			return base.IsColumnReadOnly( columnName, inputSource );
		}
		#endregion

		#region Sync Costs with Factors and Overrides with WageScale
		/// <summary>
		/// Scales whose cost update was deferred because an edit of
		/// their costs was in progress.  They are updated when
		/// HandleCostEdited is called.
		/// </summary>
		private bool[] mScalesToUpdate = new bool[3] { false, false, false };

		#region Wage Scale Factors

		#region -----Sync code for when using factors-----
		/// <summary>
		/// Indicates whether the wage scale factors drive the unit costs
		/// of scales 2 and 3.
		/// </summary>
		public override bool IsUsingWageScaleFactors
		{
			get
			{
				return GetColumnBool( "IsUsingWageScaleFactors" );
			}

			set
			{
				// Only when the flag actually changes are the stored factors refreshed from the
				// current unit cost ratios, so turning factors on keeps the existing scale 2 and 3
				// costs.
				if ( SetColumnValueDirect( "IsUsingWageScaleFactors", value ) )
				{
					//Update the stored factors directly; going through the
					//property setters would call them recursively.
					SetColumnValueDirect( "WageScale2Factor", this.GetWageScaleFactor( 2, true ) );
					SetColumnValueDirect( "WageScale3Factor", this.GetWageScaleFactor( 3, true ) );
				}
			}
		}
		#endregion


		#region WageScale Factors
		public override double WageScale2Factor
		{
			get
			{
				return this.GetWageScaleFactor( 2, !IsUsingWageScaleFactors );
			}
			set
			{
				SetWageScaleFactor( 2, value );
			}
		}
		public override double WageScale3Factor
		{
			get
			{
				return this.GetWageScaleFactor( 3, !IsUsingWageScaleFactors );
			}
			set
			{
				SetWageScaleFactor( 3, value );
			}
		}

		/// <summary>
		/// Uses correct environment to return factor.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="calculate"></param>
		/// <returns></returns>
		private double GetWageScaleFactor( int scale, bool calculate )
		{
			// Stored factor is returned when factors drive costs; otherwise the ratio is computed
			// from the base unit costs.
			if ( !calculate )
			{
				return GetColumnDouble( string.Format( "WageScale{0}Factor", scale ) );
			}

			UnitQuantity uc1 = GetUnitCost( 1, BaseCostIndex );
			UnitQuantity uc2 = GetUnitCost( scale, BaseCostIndex );

			// A zero scale 1 base cost yields a factor of 0 instead of a division by zero.
			// Example: scale 1 = 40, scale 2 = 60 gives 1.5.
			if ( !BusinessObject.IsZero( uc1.Value ) )
			{
				return uc2 / uc1;
			}
			else
			{
				return 0.0;
			}
		}
		/// <summary>
		/// Uses correct synced environment (default) to set value.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="value"></param>
		private void SetWageScaleFactor( int scale, double value )
		{
			// The unit cost of the scale is rewritten only when the stored factor changed and
			// factors are in use. Example: base 40 and factor 1.5 set scale cost to 60.
			if ( SetColumnValueDirect( string.Format( "WageScale{0}Factor", scale ), value ) )
			{
				if ( IsUsingWageScaleFactors )
				{
					UnitQuantity uc1 = GetUnitCost( 1, BaseCostIndex );

					SetUnitCost( scale, BaseCostIndex, uc1.StoredValue * value );
				}
			}
		}
		#endregion

		#region UnitCost Handlers
		/// <summary>
		/// Performs necessary syncing tasks.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="categoryIndex"></param>
		/// <param name="newValue"></param>
		internal protected override void HandleUnitCostChanged( int scale, int categoryIndex, double newValue )
		{
			// Only base wage changes affect factors; other categories skip straight to the base
			// handler and cost updates.
			if ( categoryIndex == BaseCostIndex )
			{
				if ( IsUsingWageScaleFactors )
				{
					// With factors in use, changing scale 1 propagates to scales 2 and 3; edits to
					// scales 2 or 3 directly do not alter the factors.
					if ( scale == 1 )
					{
						SetUnitCost( 2, BaseCostIndex, newValue * WageScale2Factor );
						SetUnitCost( 3, BaseCostIndex, newValue * WageScale3Factor );
					}
				}
				else
				{
					// Without factors, the computed factors change whenever a base cost does, so
					// update notifications are raised for both so displays refresh.
					double f2 = WageScale2Factor;
					double f3 = WageScale3Factor;

					OnBusinessObjectUpdated( "WageScale2Factor", f2, f2, true );
					OnBusinessObjectUpdated( "WageScale3Factor", f3, f3, true );
				}
			}

			base.HandleUnitCostChanged( scale, categoryIndex, newValue );

			UpdateAllCosts( scale );
		}

		internal protected override void HandleAmountDeterminantChanged( int scale, int determinantIndex, double newValue )
		{
			base.HandleAmountDeterminantChanged( scale, determinantIndex, newValue );

			UpdateAllCosts( scale );
		}

		internal protected override void HandleBoolDeterminantChanged( int scale, int determinantIndex, bool newValue )
		{
			base.HandleBoolDeterminantChanged( scale, determinantIndex, newValue );

			UpdateAllCosts( scale );
		}

		/// <summary>
		/// Post method call: Actual costs are set.
		/// </summary>
		/// <param name="scale"></param>
		internal protected override void HandleCostEdited( int scale )
		{
			base.HandleCostEdited( scale );

			// Performs a cost update that was deferred while this scale's costs were being edited,
			// then clears the pending flag.
			if ( mScalesToUpdate[scale - 1] == true )
			{
				UpdateAllCosts( scale, true );

				mScalesToUpdate[scale - 1] = false;
			}
		}

		/// <summary>
		/// Updates all scales and contributing categories.
		/// </summary>
		internal void UpdateAllCosts()
		{
			// Scales are 1 through 3; each is forced even if an edit is in progress.
			for ( int i = 1 ; i <= 3 ; i++ )
			{
				UpdateAllCosts( i, true );
			}

			// The resource's own unit cost mirrors scale 1, category index 0.
			UnitCost = GetUnitCost( 1, 0 );
		}
		#endregion

		#region Update All Costs METHODS
		/// <summary>
		/// This method updates costs when a UniceCostChanges, or a child
		/// AmountDeterminant changes for the wage base determinant (i.e. Labor
		/// by default).  This method affects child AmountDeterminants.
		/// Updates costs for specified scale.
		/// </summary>
		private void UpdateAllCosts( int scale )
		{
			UpdateAllCosts( scale, false );
		}
		private void UpdateAllCosts( int scale, bool force )
		{
			//Can't use this routine while editting a wage base.
			if ( Costs[scale - 1].IsEditInProgress && !force )
			{
				mScalesToUpdate[scale - 1] = true;

				return;
			}

			UnitQuantity uc1 = GetUnitCost( scale, BaseCostIndex );

			// Separate clones so adding taxed and insured contributions grows each base
			// independently without touching uc1.
			UnitQuantity withTaxBase = (UnitQuantity)uc1.Clone();
			UnitQuantity withInsuranceBase = (UnitQuantity)uc1.Clone();

			CostCategory[] ccs = (CostCategory[])this.GetCostCategoriesContributedTo().ToArray(typeof(CostCategory));
			foreach ( CostCategory cc in ccs )
			{
				Determinant amount = CostCategoryManager.GetAmountDeterminant( cc.Name + CostDataPercentFieldName );

				if ( amount != null )
				{
					UnitQuantity uqBase = uc1;
					// Categories under "Labor Taxes" use the taxed base, those under "Labor
					// Insurance" the insured base; all others use the plain wage base.
					if ( cc.Parent.Name == CostDataLaborTaxFieldName )
					{
						uqBase = withTaxBase;
					}
					else if ( cc.Parent.Name == CostDataLaborInsuranceFieldName )
					{
						uqBase = withInsuranceBase;
					}

					// Percentage-driven categories get a unit cost from the percent; otherwise the
					// percent is derived from the entered unit cost. Example: base 40 at 7.5
					// percent gives 3.
					if ( GetBoolDeterminant( scale, cc.Name + CostDataIsPercentFieldName ) )
					{
						//YES - recalc unit cost.

						double percent = GetAmountDeterminant( scale, CostCategoryManager.GetAmountDeterminant( cc.Name + CostDataPercentFieldName ).Index );
						UnitQuantity newUnitCost = uqBase * ( percent / 100 );
						// NaN or infinite results are reset rather than stored.
						if ( double.IsNaN( newUnitCost.StoredValue ) || double.IsInfinity( newUnitCost.StoredValue ) )
						{
							newUnitCost.Reset();
						}

						Costs[scale - 1].UnitCost[cc.Index, true] = newUnitCost.Value;
					}
					else
					{
						//NO - recalc percent.

						double newPercent = GetUnitCost( scale, cc.Index, false ) / uqBase;

						// A zero base makes the ratio NaN or infinite; the percent is then stored
						// as 0.
						if ( newPercent.Equals( double.NaN ) || double.IsInfinity( newPercent ) )
						{
							newPercent = 0;
						}

						newPercent *= 100;

						Costs[scale - 1].DeterminantAmount[amount.Index, true] = newPercent;
					}
				}

				//Contribtions often overlap.
				if ( GetBoolDeterminant( scale, cc.Name + CostDataIsTaxedFieldName ) )
				{
					withTaxBase.Add( GetUnitCost( scale, cc.Index, false ) );
				}

				if ( GetBoolDeterminant( scale, cc.Name + CostDataIsInsuredFieldName ) )
				{
					withInsuranceBase.Add( GetUnitCost( scale, cc.Index, false ) );
				}
			}


			// Totals are summarized only after every contributing category has been recalculated.
			SummarizeCosts( scale );
		}
		#endregion
		#endregion
		#endregion

		protected override void CreateChildren()
		{
			base.CreateChildren();

			// Labor needs three wage scale costs; scales 2 and 3 are created when missing unless
			// the factory is set to skip cost creation.
			if ( !(mFactory as ResourceFactory).SkipResourceCostCreation &&
				Costs != null && Costs.Length < 3 )
			{ //Create cost 2, cost 3.
				bool overbudgetCostsCreated = false;

				ResourceCostFactory rcf = ResourceCostFactory.GetFactory();
				if ( rcf.GetResourceCost( mJob, this, 2 ) == null )
				{ //Create it.
					rcf.CreateResourceCost( mJob, this, 2 );
					overbudgetCostsCreated = true;
				}
				if ( rcf.GetResourceCost( mJob, this, 3 ) == null )
				{ //Create it
					rcf.CreateResourceCost( mJob, this, 3 );
					overbudgetCostsCreated = true;
				}

				// Costs are reloaded only when something was created, so Costs then holds the new
				// entries.
				if ( overbudgetCostsCreated )
				{
					LoadCosts();
				}
			}
		}
	}
}
