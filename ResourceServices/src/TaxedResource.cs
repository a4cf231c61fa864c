/*
 * Keeps a resource's sales tax consistent with its other costs on each scale. Edits arrive through
 * the overridden change handlers, which set the "Sales Taxes Is Percent" and "Sales Taxes Is
 * Standard" flags and then call CalcTaxes. CalcTaxes either derives the tax amount from the rate
 * or derives the rate from an entered tax amount, then re-summarizes the scale. While a scale's
 * costs are mid-edit, the work is deferred through mNeedToCalcTaxes and later run by
 * HandleCostEdited. Subclasses name the categories the tax is based on and share the proportional
 * quote-cost helpers.
 */
using System;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.DataAccess;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public abstract class TaxedResource : Resource
	{
		public const string TaxCostCategoryName = "Sales Taxes";

		/// <summary>
		/// Set when a tax recalculation was skipped because an edit was in progress;
		/// HandleCostEdited runs the forced recalculation and clears it. One flag serves all
		/// scales.
		/// </summary>
		private bool mNeedToCalcTaxes;


		#region Framework

		protected internal TaxedResource()
		{ }

		protected internal TaxedResource(Job job, string code, ResourceFactory factory) : base(job, code, factory)
		{ }

		protected internal TaxedResource(Job job, object[] columnValues, ResourceFactory factory) : base(job, columnValues, factory)
		{ }

		public override BusinessObject CloneTo(Job job, bool isMove)
		{
			TaxedResource newResource = (TaxedResource)base.CloneTo(job, isMove);

			//update the cloned resource.
			if (newResource != null)
			{
				// Reads the tax-standard flag and writes it back through the setter, so the
				// clone's scale 1 determinant is stored again through SetBoolDeterminant.
				newResource.IsTaxStandard = newResource.IsTaxStandard;
			}

			return newResource;
		}

		/// <summary>
		/// A direct edit of the "Sales Taxes" category marks the tax as neither percent-based nor
		/// standard on that scale, so CalcTaxes takes its second branch and derives the percent
		/// from the entered amount. Edits to other categories keep the flags and only recompute the
		/// tax. Scale is 1-based, hence Costs[scale - 1].
		/// </summary>
		protected internal override void HandleUnitCostChanged(int scale,
			int categoryIndex, double newValue)
		{
			base.HandleUnitCostChanged(scale, categoryIndex, newValue);

			CostCategory taxCostCategory = CostCategoryManager.GetCostCategory(categoryIndex);

			if (taxCostCategory != null && taxCostCategory.Name == TaxCostCategoryName)
			{
				Determinant billBasedOnLineItemDeterminant =
					CostCategoryManager.GetBoolDeterminant("Sales Taxes Is Percent");

				if (billBasedOnLineItemDeterminant != null)
				{
					Costs[scale - 1].DeterminantBool[billBasedOnLineItemDeterminant.Index, true] = false;
				}

				billBasedOnLineItemDeterminant = CostCategoryManager.GetBoolDeterminant("Sales Taxes Is Standard");

				if (billBasedOnLineItemDeterminant != null)
				{
					Costs[scale - 1].DeterminantBool[billBasedOnLineItemDeterminant.Index, true] = false;
				}
			}

			CalcTaxes(scale);
		}

		protected internal override void HandleBoolDeterminantChanged
			(int scale, int determinantIndex, bool newValue)
		{
			Determinant determinant = CostCategoryManager.GetBoolDeterminant(determinantIndex);

			// The recalculation runs before the base handler sees the change.
			if (determinant != null && determinant.Name == "Sales Taxes Is Standard")
			{
				CalcTaxes(scale);
			}

			base.HandleBoolDeterminantChanged(scale, determinantIndex, newValue);
		}

		protected internal override void HandleAmountDeterminantChanged(int scale,
			int determinantIndex, double newValue)
		{
			Determinant salesTaxesPercent =
				CostCategoryManager.GetAmountDeterminant(determinantIndex);

			// Editing the percent switches the scale to a custom, percent-based tax, so CalcTaxes
			// recomputes the tax amount from the new rate.
			if (salesTaxesPercent != null && salesTaxesPercent.Name == "Sales Taxes Percent")
			{
				Determinant isTaxStandard = CostCategoryManager.GetBoolDeterminant("Sales Taxes Is Standard");

				if (isTaxStandard != null)
				{
					Costs[scale - 1].DeterminantBool[isTaxStandard.Index, true] = false;
				}

				isTaxStandard = CostCategoryManager.GetBoolDeterminant("Sales Taxes Is Percent");

				if (isTaxStandard != null)
				{
					Costs[scale - 1].DeterminantBool[isTaxStandard.Index, true] = true;
				}

				CalcTaxes(scale);
			}

			base.HandleAmountDeterminantChanged(scale, determinantIndex, newValue);
		}

		/// <summary>
		/// Runs a recalculation that CalcTaxes deferred, once the edit has ended; force skips the
		/// in-progress check so it cannot be deferred again.
		/// </summary>
		protected internal override void HandleCostEdited(int scale)
		{
			base.HandleCostEdited(scale);

			if (mNeedToCalcTaxes)
			{
				CalcTaxes(scale, true);
				mNeedToCalcTaxes = false;
			}
		}

		#endregion



		#region Tax Calculations

		internal void CalcTaxes(int scale)
		{
			CalcTaxes(scale, false);
		}

		/// <summary>
		/// In percent mode, a base of 200 and a rate of 8 give a tax of 200 * 8 / 100 = 16. In
		/// amount mode, a tax of 15 over a base of 300 stores a percent of 5. A zero base makes
		/// that division Infinity or NaN, which is stored as 0.
		/// </summary>
		private void CalcTaxes(int scale, bool force)
		{
			//decide if update is needed immediately
			if (Costs[scale - 1].IsEditInProgress && !force)
			{
				mNeedToCalcTaxes = true;
				return;
			}

			// A standard tax is always percent-based, so the flag is forced on before the branch
			// below reads it.
			if (IsTaxStandard)
			{
				Determinant taxIsPercent =
					CostCategoryManager.GetBoolDeterminant("Sales Taxes Is Percent");

				Costs[scale - 1].DeterminantBool[taxIsPercent.Index, true] = true;
			}

			if (GetBoolDeterminant(scale, "Sales Taxes Is Percent"))
			{
				// The rate comes from scale 1, whatever scale is being calculated.
				double salesTaxRate = SalesTaxRate;
				Costs[scale - 1].UnitCost[
					CostCategoryManager.GetCostCategory(TaxCostCategoryName).Index, true]
					= GetBaseCostAmount(scale) * (salesTaxRate / 100.0);
			}
			else
			{
				Determinant salesTaxesPercent =
					CostCategoryManager.GetAmountDeterminant("Sales Taxes Percent");

				if (salesTaxesPercent != null)
				{
					double percent = GetUnitCost(scale, TaxCostCategoryName, true)
						.StoredValue / GetBaseCostAmount(scale) * 100;
					
					if(double.IsInfinity(percent) || double.IsNaN(percent))
						percent=0;

					Costs[scale - 1].DeterminantAmount[salesTaxesPercent.Index, true] = percent;
				}
			}

			SummarizeCosts(scale);
		}

		/// <summary>
		/// Sums the summarized unit costs of the subclass's base categories on this scale; an empty
		/// list gives 0.
		/// </summary>
		private double GetBaseCostAmount(int scale)
		{
			double baseCostAmount = 0;

			foreach (string baseCostCategoryName in BaseCostCategoryNames)
			{
				baseCostAmount += 
					GetSummarizedUnitCost(scale,
						CostCategoryManager.GetCostCategory(baseCostCategoryName).Index).StoredValue;
			}

			return baseCostAmount;
		}
		#endregion

		protected abstract string[] BaseCostCategoryNames
		{
			get;
		}

		public override bool IsTaxableResource
		{
			get { return true; }
		}

		public override bool IsTaxStandard
		{
			get
			{
				return GetBoolDeterminant(1, "Sales Taxes Is Standard");
			}
			set
			{
				SetBoolDeterminant(1, "Sales Taxes Is Standard", value);
			}
		}

		/// <summary>
		/// A standard tax reports GetStandardTaxRate; otherwise the stored percent is returned. The
		/// setter always writes the stored percent, even while the tax is standard.
		/// </summary>
		public override double SalesTaxRate
		{
			get
			{
				if (!IsTaxStandard)
				{
					return GetAmountDeterminant(1, "Sales Taxes Percent");
				}
				else
				{
					return GetStandardTaxRate();
				}
			}
			set
			{
				SetAmountDeterminant(1, "Sales Taxes Percent", value);
			}
		}

		public UnitQuantity SalesTaxAmount
		{
			get
			{
				return GetUnitCost(1, TaxCostCategoryName, true);
			}
		}

		public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
		{
			// The rate column is locked while the standard rate applies.
			if (columnName == "SalesTaxRate")
			{
				if (IsTaxStandard)
				{
					return true;
				}
			}

			// Make these columns read only if this resource has been assigned (not quoted).
			// Once assigned, the resource cannot be redesignated as non-undefined.
			if (columnName == "AwardToUndefined" || columnName == "AwardToUndefinedSubcontract" ||
				columnName == "AwardProportionately")
			{
				if (IsAwarded)
				{
					return true;
				}
			}

			return base.IsColumnReadOnly(columnName, inputSource);
		}
		

		/// <summary>
		/// True when the scale 1 amount in category 0 is further from zero than 1e-8, so
		/// proportional division has a usable total.
		/// </summary>
		protected bool CanAwardProportionately
		{
			get
			{
				return Math.Abs(GetUnitCost(1, 0, true).Value) > 0.00000001d;
			}
		}


		/// <summary>
		/// Splits QuotedTotal across every category in proportion to its share of the category 0
		/// amount. For example, a category of 25 in a total of 100, with a quoted total of 80,
		/// stores 20. An exactly zero total clears all quote costs instead.
		/// </summary>
		protected void StoreQuoteCostsProportionately()
		{
			UnitQuantity totalOrSubTotal = GetUnitCost(1, 0, true);

			if (totalOrSubTotal.Value != 0)
			{
				for (int i = 0; i < CostCategoryManager.NumberOfCostCategories; i++)
				{
					mQuoteCosts[i] = GetUnitCost(1, i, true) / totalOrSubTotal * QuotedTotal;
				}
			}
			else
			{
				Array.Clear(mQuoteCosts, 0, mQuoteCosts.Length);
			}
		}
	}
}
