using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// The tags of a cost item that go to the job's schedule as activity codes
	/// (PrimaveraScheduleHelper.CostItemTagColumnNames; the job's tag fields say which go).
	/// </summary>
	public partial class CostItem
	{
		[DatabaseColumn("ScheduleTag1", SqlDbType.NVarChar, 100)]
		public string ScheduleTag1 { get { return GetColumnString("ScheduleTag1"); } set { SetColumnValueDirect("ScheduleTag1", value); } }

		[DatabaseColumn("ScheduleTag2", SqlDbType.NVarChar, 100)]
		public string ScheduleTag2 { get { return GetColumnString("ScheduleTag2"); } set { SetColumnValueDirect("ScheduleTag2", value); } }

		[DatabaseColumn("ScheduleTag3", SqlDbType.NVarChar, 100)]
		public string ScheduleTag3 { get { return GetColumnString("ScheduleTag3"); } set { SetColumnValueDirect("ScheduleTag3", value); } }

		[DatabaseColumn("ScheduleTag4", SqlDbType.NVarChar, 100)]
		public string ScheduleTag4 { get { return GetColumnString("ScheduleTag4"); } set { SetColumnValueDirect("ScheduleTag4", value); } }

		[DatabaseColumn("ScheduleTag5", SqlDbType.NVarChar, 100)]
		public string ScheduleTag5 { get { return GetColumnString("ScheduleTag5"); } set { SetColumnValueDirect("ScheduleTag5", value); } }
	}
}
