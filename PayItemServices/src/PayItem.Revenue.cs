using System;
using System.Collections;
using System.Data;
using System.Linq;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// Once a job's pay items are locked (Job.PayItemLocked), each pay item is locked to the cost
	/// item whose progress earns its revenue; job progress shows the pay item's forecast total price
	/// as that item's forecast revenue.
	/// </summary>
	public partial class PayItem
	{
		[DatabaseColumn("LockedCostItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory", IsReadOnly = true)]
		public Guid LockedCostItemUID
		{
			get { return GetColumnGuid("LockedCostItemUID"); }
			set { SetSafeDbGuidDirect("LockedCostItemUID", value); }
		}

		/// <summary>The cost item the pay item is locked to; null when it has none.</summary>
		public CostItem LockedCostItem
		{
			get { return CostItemFactory.GetFactory().GetCostItem(mJob, LockedCostItemUID); }
		}

		/// <summary>The price of the forecast quantity: the original forecast quantity times the unit price.</summary>
		public double GetForecastTotalPrice()
		{
			return OriginalForecastQuantity * UnitPrice;
		}
	}

	public partial class PayItemFactory
	{
		/// <summary>The job's pay items; with leafOnly, only those without pay items under them.</summary>
		public IList GetPayItems(Job job, bool leafOnly)
		{
			return new ArrayList(GetBusinessObjects(job).Cast<PayItem>().Where(payItem => !leafOnly || payItem.IsLeaf).ToList());
		}
	}
}
