using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>What drives the cost of an employed resource (fixed, by periods, ...); 006's CostDriver.</summary>
	public partial class Employment
	{
		[DatabaseColumn("CostDriverUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.CostDriverFactory")]
		public Guid CostDriverUID
		{
			get { return GetColumnGuid("CostDriverUID"); }
			set { SetSafeDbGuidDirect("CostDriverUID", value); }
		}

		public CostDriver CostDriver
		{
			get { return CostDriverFactory.GetFactory().GetBusinessObject(mJob, CostDriverUID) as CostDriver; }
			set { CostDriverUID = (value == null ? Guid.Empty : value.UID); }
		}
	}
}
