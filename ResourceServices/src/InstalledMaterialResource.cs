using System;

using TalvoNix.ResourceServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.DataFoundationServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Encapsulates an installed material resource.
	/// </summary>
	[Serializable]
	public class InstalledMaterialResource : TaxedResource
	{
		public const int ResourceTypeID = 3;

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
			// The type must be set before base defaults are applied.
			ResourceType	= ResourceTypeID;

			base.SetDefaultValues();
		}
		protected internal InstalledMaterialResource( Job job, string code, ResourceFactory factory )
			: base( job, code, factory )
		{
		}

		protected internal InstalledMaterialResource( Job job, object[] columnValues,
			ResourceFactory factory ) : base( job, columnValues, factory )
		{
		}

		public static InstalledMaterialResource CreateInstance( Job job, string code,
			ResourceFactory factory )
		{
			return new InstalledMaterialResource( job, code, factory );
		}

		public static InstalledMaterialResource CreateInstance( Job job, object[] columnValues, ResourceFactory factory )
		{
			return new InstalledMaterialResource( job, columnValues, factory );
		}
		#endregion

		#region Properties
		/// <summary>
		/// Retrieves the resource type (ie-Material, etc.)
		/// </summary>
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
			return "Materials";
		}
		/// <summary>
		/// These cost categories can be estimated against without having to do any extra special processing.
		/// </summary>
		protected override string[] BaseCostCategoryNames
		{
			get{ return new string[] { "Materials" }; }
		}

		/// <summary>
		/// This property returns the cost categories where the quote should be stored.
		/// </summary>
		public override string[] QuoteCostCategories
		{
			get{ return new string[] { "Undefined Materials", TaxCostCategoryName }; }
		}

		/// <summary>
		/// Stores the base quote of this resource in the cost categories of QuoteCostCategories
		/// </summary>
		protected override void StoreQuoteCosts()
		{
			// Without proportional award, the pre-tax quote goes to "Undefined Materials" and the
			// taxes to the tax category, so the two add up to QuotedTotal.
			if( AwardProportionately && CanAwardProportionately )
			{
				StoreQuoteCostsProportionately();
			}
			else
			{
				mQuoteCosts[CostCategoryManager.GetCostCategory( "Undefined Materials" ).Index] = QuotedTotal - QuotedTaxes;
				mQuoteCosts[CostCategoryManager.GetCostCategory( TaxCostCategoryName ).Index] = QuotedTaxes;
			}
		}

		#endregion

		private static readonly string	mResourceTypeName = "InstalledMaterial";

	}
}
