/*
 * Represents a named add-on charge whose cost is kept per cost category in indexed "_UnitCost@"
 * columns. SetAmount puts a value on a category, moving it to the category's Other entry and
 * zeroing its descendants when one exists. SummarizeCosts then rolls the categories up through
 * CostCategoryManager, writes the results back into the same columns and copies the category 0
 * total to Amount. Both steps run inside one factory batch. Costs are exposed through ICostItem in
 * read-only form: scales are ignored and the setters throw.
 */
using System;
using System.Data.SqlTypes;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UnitConversionServices;
using TalvoNix.ResourceServices.GUI;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class TimesheetAddOn : BusinessObject, ICostItem
	{
		/// <summary>
		/// Scratch arrays for SummarizeCosts, created on first use and reused afterward: the
		/// immediate costs are the per-category inputs and the summarized costs are the rolled-up
		/// results.
		/// </summary>
		private double[] mImmediateCosts;
		private double[] mSummarizedCosts;

		#region Framework
		protected internal TimesheetAddOn()
		{ }

		protected internal TimesheetAddOn(Job job, string description, TimesheetAddOnFactory factory)
			: base(job, factory)
		{
			Description = description;
		}

		protected internal TimesheetAddOn(Job job, object[] columnValues, TimesheetAddOnFactory factory)
			: base(job, columnValues, factory)
		{ }

		public override Type GetRecordDialogType()
		{
			return typeof(TimesheetAddOnRecordDialog);
		}

		protected override void SetDefaultValues()
		{
			// Sets the job's default currency before the base defaults run.
			Currency = CurrencyFactory.GetFactory().GetDefaultCurrency(mJob);
			base.SetDefaultValues();
		}
		#endregion


		#region General

		/// <summary>
		/// The description is unique and required; it is the key used by GetLikeInstance and by the
		/// factory's lookup.
		/// </summary>
		[DatabaseColumn("Description", System.Data.SqlDbType.NVarChar,
			 50, HumanReadableIndex = 0, IsDisplayField = true, IsUnique = true, IsNullAllowed = false, IsUniqueDescriptor = true)]
		public string Description
		{
			get
			{
				return GetColumnString("Description");
			}
			set
			{
				SetColumnValueDirect("Description", value);
			}
		}
		#endregion


		#region Amount

		[DatabaseColumn("Amount", System.Data.SqlDbType.Float, 8,
			 HumanReadableIndex = 1, IsReadOnly = true,
			 DecimalPrecision = DecimalPrecision.Overhead, FieldFormat = FieldFormat.Currency,
			 LookUpEditDisplayColumnName = "AmountText"
		 )]
		[ViewDependentColumn("Amount", ViewDependency.Session)]
		public double Amount
		{
			get
			{
				return GetColumnDouble("Amount");
			}
			set
			{
				// Negative amounts are stored as 0.
				if (value < 0) value = 0;
				SetColumnValueDirect("Amount", value);
			}
		}


		/// <summary>
		/// Computed for display only and never stored: the Amount converted with
		/// GetDisplayedTotalCostValue and formatted as currency.
		/// </summary>
		[DatabaseColumn("AmountText", System.Data.SqlDbType.NVarChar, 50, IsDatabaseColumn = false)]
		public string AmountText
		{
			get
			{
				return DecimalPrecisionController.FormatValue(
					DecimalPrecision.Overhead, FieldFormat.Currency, DisplayedCurrency,
					GetDisplayedTotalCostValue(Amount)
				);
			}
		}
		#endregion

		/// <summary>
		/// Asks about a currency change only when there is a non-zero amount to convert.
		/// </summary>
		public override bool IsOkToAskWhenChangingCurrency
		{
			get
			{
				return !BusinessObject.IsZero(Amount);
			}
		}


		#region Cost Items
		public double GetAmount(int index)
		{
			return GetColumnDouble("_UnitCost@" + index);
		}

		internal void SetAmount(int categoryIndex, double newCost)
		{
			// The batch brackets the write and the summary so that both are applied together for
			// the job.
			mFactory.BeginBatchOperation(mJob);
			SetAmountViaHierarchy(categoryIndex, newCost);
			SummarizeCosts();
			mFactory.EndBatchOperation(mJob);
		}

		/// <summary>
		/// For example, setting a category whose Other is X stores 0 on that category and on all
		/// its descendants, and stores the new cost on X.
		/// </summary>
		private void SetAmountViaHierarchy(int categoryIndex, double newCost)
		{
			CostCategory category = CostCategoryManager.GetCostCategory(categoryIndex);

			//if our new parent is other, set it to 0 and clear child costs.
			if (category.Other != null)
			{
				SetAmountDirect(categoryIndex, 0);

				ClearChildCosts(category);

				SetAmountDirect(category.Other.Index, newCost);
			}
			else
			{
				SetAmountDirect(categoryIndex, newCost);
			}
		}

		private void SetAmountDirect(int categoryIndex, double newValue)
		{
			SetColumnValueDirect("_UnitCost@" + categoryIndex, newValue);
		}

		/// <summary>
		/// Recurses depth-first, so every descendant is zeroed, not only the direct children.
		/// </summary>
		private void ClearChildCosts(CostCategory parent)
		{
			foreach (CostCategory child in parent.Children)
			{
				SetAmountDirect(child.Index, 0);
				ClearChildCosts(child);
			}
		}

		/// <summary>
		/// Reads the current column values (GetUnitCost ignores the -1 scale), summarizes them, and
		/// then overwrites each column with its summarized value, so afterward the columns hold
		/// rolled-up totals. Amount becomes the category 0 value, clamped at 0 by its setter.
		/// </summary>
		public void SummarizeCosts()
		{
			if (mImmediateCosts == null)
			{
				mImmediateCosts = CostCategoryManager.CreateCostsArray();
			}
			if (mSummarizedCosts == null)
			{
				mSummarizedCosts = CostCategoryManager.CreateCostsArray();
			}

			for (int i = 0; i < mImmediateCosts.Length; i++)
			{
				mImmediateCosts[i] = GetUnitCost(-1, i);
			}

			CostCategoryManager.Summarize(mImmediateCosts, mSummarizedCosts);

			for (int i = 0; i < mSummarizedCosts.Length; i++)
			{
				SetAmountDirect(i, mSummarizedCosts[i]);
			}

			Amount = mSummarizedCosts[0];
		}

		#endregion

		#region pGCS Cost Array

		/// <summary>
		/// One attribute declares 103 indexed columns, named "_UnitCost@" plus the index;
		/// GetUnitCost, GetAmount and SetAmountDirect all address them by that name.
		/// </summary>
		[DatabaseColumn("_UnitCost@", System.Data.SqlDbType.Float, 8, NumberOfIndices = 103)]
		[ViewDependentColumn("_UnitCost@", ViewDependency.Session, NumberOfIndices = 103)]
		public double GetUnitCost(int index)
		{
			return GetColumnDouble("_UnitCost@" + index);
		}

		/// <summary>
		/// Writes straight to the column, with no hierarchy handling and no summary.
		/// </summary>
		public void SetUnitCost(int costCategoryIndex, double newCost)
		{
			SetAmountDirect(costCategoryIndex, newCost);
		}
		#endregion


		#region ICostItem

		/// <summary>
		/// The scale is ignored, so every scale sees the same stored value.
		/// </summary>
		public double GetUnitCost(int scale, int costCategoryIndex)
		{
			return GetAmount(costCategoryIndex);
		}

		/// <summary>
		/// Writes through ICostItem are rejected; edits go through SetAmount instead.
		/// </summary>
		public void SetUnitCost(int scale, int costCategoryIndex,
			double newCost)
		{
			throw new NotSupportedException();
		}

		public void SetTotalCost(int scale, int costCategoryIndex,
			double newCost)
		{
			throw new NotSupportedException();
		}

		public void SetDisplayedUnitCost(int scale, int costCategoryIndex,
			double newCost)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reports zero scales.
		/// </summary>
		public int GetNumberOfScales()
		{
			return 0;
		}

		#endregion


		#region Billable and Currency

		[DatabaseColumn("Billable", System.Data.SqlDbType.Bit, 1)]
		public bool Billable
		{
			get
			{
				return GetColumnBool("Billable");
			}
			set
			{
				SetColumnValueDirect("Billable", value);
			}
		}

		[DatabaseColumn("CurrencyUID", System.Data.SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3,
			 IsNullAllowed = false, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory",
			 EnablingProperty = "IsCurrencyUIDEnabled", IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			get
			{
				return GetColumnGuid("CurrencyUID");
			}
			set
			{
				SetColumnValueDirect("CurrencyUID", value);
			}
		}
		#endregion


		/// <summary>
		/// Finds the add-on with the same description in the target job. A deleted add-on has no
		/// like instance and yields null.
		/// </summary>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			TimesheetAddOn likeInstance = null;
			if (!IsDeleted)
			{
				likeInstance = ((TimesheetAddOnFactory)mFactory).GetTimesheetAddOn(job, Description);
			}

			return likeInstance;
		}



		public override string ToString()
		{
			return Description;
		}


		/// <summary>
		/// Converts each category column to its displayed value; the scale is not used.
		/// </summary>
		public double[] GetDisplayedTotalCosts(int scale)
		{
			double[] displayedTotals = CostCategoryManager.CreateCostsArray();

			for (int i = 0; i < displayedTotals.Length; i++)
			{
				displayedTotals[i] = GetDisplayedTotalCostValue(GetAmount(i));
			}

			return displayedTotals;
		}


		/// <summary>
		/// An add-on has no separate unit costs, so the displayed totals are returned.
		/// </summary>
		public double[] GetDisplayedUnitCosts(int scale)
		{
			return GetDisplayedTotalCosts(scale);
		}
	}
}
