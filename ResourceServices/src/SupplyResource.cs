using System;

using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Encapsulates a supply resource (type "Supply"; ResourceFactory builds it by that name).
	/// </summary>
	[Serializable]
	public class SupplyResource : TaxedResource
	{
		public const int ResourceTypeID = 4;

		public static string ResourceTypeName
		{
			get
			{
				return mResourceTypeName;
			}
		}

		#region Initialization
		protected override void	SetDefaultValues()
		{
			ResourceType	= ResourceTypeID;

			base.SetDefaultValues();
		}
		protected internal SupplyResource( Job job, string code, ResourceFactory factory )
			: base( job, code, factory )
		{
		}

		protected internal SupplyResource( Job job, object[] columnValues,
			ResourceFactory factory ) : base( job, columnValues, factory )
		{
		}

		public static SupplyResource CreateInstance( Job job, string code,
			ResourceFactory factory )
		{
			return new SupplyResource( job, code, factory );
		}

		public static SupplyResource CreateInstance( Job job, object[] columnValues, ResourceFactory factory )
		{
			return new SupplyResource( job, columnValues, factory );
		}
		#endregion

		#region Properties
		public override string GetResourceType()
		{
			return mResourceTypeName;
		}
		public override int GetResourceTypeID()
		{
			return ResourceTypeID;
		}
		#endregion

		#region Cost Categories
		protected override string GetDefaultCostCategoryName()
		{
			return "Supplies";
		}

		protected override string[] BaseCostCategoryNames
		{
			get{ return new string[] { "Supplies" }; }
		}

		/// <summary>
		/// The quote is stored in the undefined total category.
		/// </summary>
		public override string[] QuoteCostCategories
		{
			get{ return new string[] { UndefinedTotalCostCategoryName }; }
		}

		protected override void StoreQuoteCosts()
		{
			if( AwardProportionately && CanAwardProportionately )
			{
				StoreQuoteCostsProportionately();
			}
			else
			{
				mQuoteCosts[CostCategoryManager.GetCostCategory( UndefinedTotalCostCategoryName ).Index] = QuotedTotal;
			}
		}
		#endregion

		private static readonly string	mResourceTypeName = "Supply";
	}
}
