/*
 * Defines resource type 5, whose sales tax is based on rental, supplies, materials, a custom
 * category and undefined rented equipment, and which has no quote cost categories of its own. When
 * quote costs are stored, the quoted total goes either into one undefined category or is split
 * proportionally across categories.
 */
using System;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class UniqueResource : TaxedResource
	{
		public const int ResourceTypeID = 5;

		private static readonly string mResourceTypeName = "UniqueResource";
		public static string ResourceTypeName
		{
			get
			{
				return mResourceTypeName;
			}
		}


		#region Framework

		protected override void SetDefaultValues()
		{
			// The type ID is set before the base defaults run.
			this.ResourceType = ResourceTypeID;
			base.SetDefaultValues();
		}

		protected internal UniqueResource(Job job, string code, ResourceFactory factory) : base(job, code, factory)
		{ }

		protected internal UniqueResource(Job job, object[] columnValues, ResourceFactory factory) : base(job, columnValues, factory)
		{ }

		public static UniqueResource CreateInstance(Job job, string code, ResourceFactory factory)
		{
			return new UniqueResource(job, code, factory);
		}

		public static UniqueResource CreateInstance(Job job, object[] columnValues, ResourceFactory factory)
		{
			return new UniqueResource(job, columnValues, factory);
		}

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

		/// <summary>
		/// Builds a new array on each call; these are the categories GetBaseCostAmount sums to form
		/// the tax base.
		/// </summary>
		protected override string[] BaseCostCategoryNames
		{
			get
			{
				return new string[]
					{
						"RE Rental", "Supplies", "Materials", "Custom Category1", "Undefined Rented Equipment"
					};
			}
		}

		public override string[] QuoteCostCategories
		{
			get
			{
				return null;
			}
		}
		#endregion


		/// <summary>
		/// An undefined subcontract award puts the whole total on that category. A proportional
		/// split is used only when it is selected and the category 0 total is non-zero. Otherwise
		/// the total goes to the undefined total category.
		/// </summary>
		protected override void StoreQuoteCosts()
		{
			if (AwardToUndefinedSubcontract)
			{
				mQuoteCosts[CostCategoryManager.GetCostCategory(UndefinedSubcontractCostCategoryName).Index] = QuotedTotal;
			}
			else if (AwardProportionately && CanAwardProportionately)
			{
				StoreQuoteCostsProportionately();
			}
			else
			{
				mQuoteCosts[CostCategoryManager.GetCostCategory(UndefinedTotalCostCategoryName).Index] = QuotedTotal;
			}
		}
	}
}
