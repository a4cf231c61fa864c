using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>The pay item a cost item earns revenue for.</summary>
	public partial class CostItem
	{
		[DatabaseColumn("PayItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.PayItemServices.PayItemFactory")]
		public Guid PayItemUID
		{
			get { return GetColumnGuid("PayItemUID"); }
			set { SetSafeDbGuidDirect("PayItemUID", value); }
		}

		/// <summary>The pay item of PayItemUID; null when the cost item has none.</summary>
		public PayItem PayItem
		{
			get { return (PayItemUID == Guid.Empty ? null : PayItemFactory.GetFactory().GetPayItem(mJob, PayItemUID)); }
		}
	}
}
