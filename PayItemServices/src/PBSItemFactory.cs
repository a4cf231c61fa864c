using System;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// The predefined lines of the price breakdown. The bond, business tax and finance numbers are
	/// those of the cost items carrying them (CostItem.PredefinedItemIds), so a cost item's
	/// PredefinedID tells which line it carries.
	/// </summary>
	public enum PBSItemPredefinedID
	{
		None = 0,
		TargetPrice = 100,
		BusinessTax = 101,
		Bond = 102,
		Finance = 103,
	}

	/// <summary>
	/// Creates and holds the price breakdown lines of each job (table PBSItems).
	/// </summary>
	public class PBSItemFactory : BusinessObjectFactory
	{
		/// <summary>
		/// The same numbers as PBSItemPredefinedID; FinanceCost is another name of Finance.
		/// </summary>
		public enum PredefinedID
		{
			None = PBSItemPredefinedID.None,
			TargetPrice = PBSItemPredefinedID.TargetPrice,
			BusinessTax = PBSItemPredefinedID.BusinessTax,
			Bond = PBSItemPredefinedID.Bond,
			Finance = PBSItemPredefinedID.Finance,
			FinanceCost = Finance,
		}

		private static readonly PBSItemFactory mInstance = new PBSItemFactory();

		private PBSItemFactory()
		{
		}

		public static PBSItemFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PBSItemBond(), "PBSItems");
		}

		/// <summary>
		/// The job's line with that predefined number, or null when the job has none.
		/// </summary>
		public PBSItem GetPBSItem(Job job, PredefinedID predefinedID)
		{
			return (PBSItem)GetBusinessObject(job, "PredefinedID", (int)predefinedID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			object value = columnValues[(int)mColumnValueIndices["PredefinedID"]];
			int predefinedID = (value == null || value is DBNull ? 0 : Convert.ToInt32(value));
			switch ((PredefinedID)predefinedID)
			{
				case PredefinedID.Bond:
					return new PBSItemBond(job, columnValues, this);
				case PredefinedID.BusinessTax:
					return new PBSItemBusinessTax(job, columnValues, this);
				case PredefinedID.Finance:
					return new PBSItemFinance(job, columnValues, this);
				default:
					return new PBSItem(job, columnValues, this);
			}
		}
	}
}
