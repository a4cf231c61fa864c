using System;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// Creates and holds the pay items of each job (table PayItems).
	/// </summary>
	public partial class PayItemFactory : BusinessObjectFactory
	{
		private static readonly PayItemFactory mInstance = new PayItemFactory();

		private PayItemFactory()
		{
		}

		public static PayItemFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PayItem(), "PayItems");
			// The total price of the job's pay items is the job's price, which the competitors' bids are set against.
			mInstance.BusinessObjectsUpdated += e =>
			{
				if (e.UpdatedArgsList.Any(update => update.Contains("TotalPrice")))
				{
					ResourceServices.CompetitorFactory.GetFactory().HandlePriceUpdated(e.Job, mInstance.GetBusinessObjects(e.Job).Cast<PayItem>().Where(payItem => payItem.IsLeaf).Sum(payItem => payItem.TotalPrice));
				}
			};
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PayItem(job, columnValues, this);
		}
	}
}
