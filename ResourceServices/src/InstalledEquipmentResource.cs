using System;

using TalvoNix.ResourceServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.DataFoundationServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Encapsulates an installed equipment resource.
	/// </summary>
	[Serializable]
	public class InstalledEquipmentResource : TaxedResource
	{
		public const int ResourceTypeID = 6;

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
		protected internal InstalledEquipmentResource( Job job, string code, ResourceFactory factory )
			: base( job, code, factory )
		{
		}

		protected internal InstalledEquipmentResource( Job job, object[] columnValues,
			ResourceFactory factory ) : base( job, columnValues, factory )
		{
		}

		public static InstalledEquipmentResource CreateInstance( Job job, string code,
			ResourceFactory factory )
		{
			return new InstalledEquipmentResource( job, code, factory );
		}

		public static InstalledEquipmentResource CreateInstance( Job job, object[] columnValues, ResourceFactory factory )
		{
			return new InstalledEquipmentResource( job, columnValues, factory );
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
			get{ return new string[] { "Installed Equipment", TaxCostCategoryName }; }
		}

		/// <summary>
		/// Stores the base quote of this resource in the cost categories of QuoteCostCategories
		/// </summary>
		protected override void StoreQuoteCosts()
		{
			// Without proportional award, the pre-tax quote goes to "Installed Equipment" and the
			// taxes to the tax category, so the two add up to QuotedTotal.
			if( AwardProportionately && CanAwardProportionately )
			{
				StoreQuoteCostsProportionately();
			}
			else
			{
				mQuoteCosts[CostCategoryManager.GetCostCategory( "Installed Equipment" ).Index] = QuotedTotal - QuotedTaxes;
				mQuoteCosts[CostCategoryManager.GetCostCategory( TaxCostCategoryName ).Index] = QuotedTaxes;
			}
		}

		#endregion

		private static readonly string	mResourceTypeName = "InstalledEquipment";

	}
}
