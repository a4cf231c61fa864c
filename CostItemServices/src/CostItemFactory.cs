using System;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// Creates and holds the cost items of each job (table CostItems).
	/// </summary>
	public partial class CostItemFactory : BusinessObjectFactory
	{
		private static readonly CostItemFactory mInstance = new CostItemFactory();

		/// <summary>The as-built choices a cost item's AllowAsBuiltChoice column offers.</summary>
		public static readonly object[] PredefinedAllowAsBuiltChoices =
		{
			CostItem.AllowAsBuiltChoices.CostsAndProgress.ToString("G"),
			CostItem.AllowAsBuiltChoices.CostsOnly.ToString("G"),
			CostItem.AllowAsBuiltChoices.ProgressOnly.ToString("G"),
			CostItem.AllowAsBuiltChoices.None.ToString("G"),
		};

		/// <summary>
		/// A schedule reports a cost item's percent complete; the answer is an error message, or
		/// null when the progress was taken.
		/// </summary>
		public delegate string ScheduleProgressUpdatedEventHandler(Job job, string schedule, CostItem costItem, double percentComplete);

		/// <summary>Lets the tracking parts refuse moving cost items under other parents.</summary>
		public static event EventHandler<IsMoveAllowedEventArgs> IsMoveAllowed;

		/// <summary>Lets the tracking parts refuse a new as-built choice for cost items.</summary>
		public static event EventHandler<AllowAsBuiltChoiceEventArgs> IsAllowAsBuiltChoiceAllowed;

		public static event ScheduleProgressUpdatedEventHandler ScheduleProgressUpdated;

		private CostItemFactory()
		{
		}

		public static CostItemFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new CostItem(), "CostItems");
			// The total cost of the job's root cost item is the competitors' target price.
			mInstance.BusinessObjectsUpdated += e =>
			{
				foreach (BusinessObjectUpdatedEventArgs update in e.UpdatedArgsList.Where(update => update.UpdatedObject == mInstance.GetRootCostItem(e.Job)))
				{
					ResourceServices.CompetitorFactory.GetFactory().HandleTargetPriceUpdated(update);
				}
			};
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			if (GetStoredPredefinedId(columnValues) == (int)CostItem.PredefinedItemIds.BusinessTax)
			{
				return new BusinessTaxCostItem(job, columnValues, this);
			}
			if (true.Equals(columnValues[(int)mColumnValueIndices["IsDependent"]]))
			{
				return new DependentCostItem(job, columnValues, this);
			}
			return new CostItem(job, columnValues, this);
		}
	}
}
