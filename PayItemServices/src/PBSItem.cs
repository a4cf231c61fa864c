using System;
using System.Data;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// A line of a job's price breakdown (the proposal's price build-up): the target price and the
	/// bond, business tax and finance lines, each known by its PredefinedID. A line may be linked
	/// to the cost item that carries its cost in the estimate.
	/// </summary>
	public class PBSItem : BusinessObject
	{
		public PBSItem()
		{
		}

		protected internal PBSItem(Job job, object[] columnValues, PBSItemFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("PredefinedID", SqlDbType.Int, 4)]
		public int PredefinedID
		{
			get { return GetColumnInt("PredefinedID"); }
			set { SetColumnValueDirect("PredefinedID", value); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 400, IsDisplayField = true)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}

		/// <summary>
		/// The line's total: for the target price the whole price, for the others their amount.
		/// </summary>
		[DatabaseColumn("TotalCost", SqlDbType.Float, 8)]
		public double TotalCost
		{
			get { return GetColumnDouble("TotalCost"); }
			set { SetColumnValueDirect("TotalCost", value); }
		}

		[DatabaseColumn("LinkedCostItemUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid LinkedCostItemUID
		{
			get { return GetColumnGuid("LinkedCostItemUID"); }
			set { SetColumnValueDirect("LinkedCostItemUID", value); }
		}

		/// <summary>
		/// The cost item carrying this line in the estimate, or null when the line has none.
		/// </summary>
		public CostItem LinkedCostItem
		{
			get
			{
				return LinkedCostItemUID == Guid.Empty ? null : CostItemFactory.GetFactory().GetBusinessObject(mJob, LinkedCostItemUID) as CostItem;
			}
		}
	}

	/// <summary>
	/// The bond line: its amount is a percent (BondRate) of the contract value it is priced on.
	/// </summary>
	public class PBSItemBond : PBSItem
	{
		/// <summary>Prototype for PBSItemFactory: every line's row has the bond's columns too.</summary>
		internal PBSItemBond()
		{
		}

		protected internal PBSItemBond(Job job, object[] columnValues, PBSItemFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("BondRate", SqlDbType.Float, 8)]
		public double BondRate
		{
			get { return GetColumnDouble("BondRate"); }
			set { SetColumnValueDirect("BondRate", value); }
		}

		/// <summary>
		/// The bond for a contract of that value: 1,000,000 at a rate of 1.5 gives 15,000.
		/// </summary>
		public double GetBondAmount(double contractValue)
		{
			return contractValue * BondRate / 100;
		}
	}

	/// <summary>
	/// The business tax line; its rate is held by its linked BusinessTaxCostItem.
	/// </summary>
	public class PBSItemBusinessTax : PBSItem
	{
		protected internal PBSItemBusinessTax(Job job, object[] columnValues, PBSItemFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}

	/// <summary>
	/// The finance line: the cost of carrying the job's cash flow (CashFlowServices computes it).
	/// </summary>
	public class PBSItemFinance : PBSItem
	{
		protected internal PBSItemFinance(Job job, object[] columnValues, PBSItemFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}
}
