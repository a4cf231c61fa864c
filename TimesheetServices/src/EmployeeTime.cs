using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// The time of one timesheet row (TimesheetDetail) on one tracking item (CostItemProgress): its
	/// three kinds of hours, whether it is billable, and its resource and add-on cost.
	/// </summary>
	public class EmployeeTime : BusinessObject
	{
		public EmployeeTime()
		{
		}

		protected internal EmployeeTime(Job job, object[] columnValues, EmployeeTimeFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("TimesheetDetailUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.TimesheetServices.TimesheetDetailFactory")]
		public Guid TimesheetDetailUID
		{
			get { return GetColumnGuid("TimesheetDetailUID"); }
			set { SetSafeDbGuidDirect("TimesheetDetailUID", value); }
		}

		[DatabaseColumn("CostItemProgressUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.TimesheetServices.CostItemProgressFactory")]
		public Guid CostItemProgressUID
		{
			get { return GetColumnGuid("CostItemProgressUID"); }
			set { SetSafeDbGuidDirect("CostItemProgressUID", value); }
		}

		[DatabaseColumn("Hours", SqlDbType.Float, 8)]
		public double Hours
		{
			get { return GetColumnDouble("Hours"); }
			set { SetColumnValueDirect("Hours", value); }
		}

		[DatabaseColumn("Hours2", SqlDbType.Float, 8)]
		public double Hours2
		{
			get { return GetColumnDouble("Hours2"); }
			set { SetColumnValueDirect("Hours2", value); }
		}

		[DatabaseColumn("Hours3", SqlDbType.Float, 8)]
		public double Hours3
		{
			get { return GetColumnDouble("Hours3"); }
			set { SetColumnValueDirect("Hours3", value); }
		}

		[DatabaseColumn("IsBillable", SqlDbType.Bit, 1)]
		public bool IsBillable
		{
			get { return GetColumnBool("IsBillable"); }
			set { SetColumnValueDirect("IsBillable", value); }
		}

		/// <summary>The cost of the hours at the resource's rates.</summary>
		[DatabaseColumn("ResourceTotal", SqlDbType.Float, 8)]
		public double ResourceTotal
		{
			get { return GetColumnDouble("ResourceTotal"); }
			set { SetColumnValueDirect("ResourceTotal", value); }
		}

		[DatabaseColumn("AddOnTotal", SqlDbType.Float, 8)]
		public double AddOnTotal
		{
			get { return GetColumnDouble("AddOnTotal"); }
			set { SetColumnValueDirect("AddOnTotal", value); }
		}

		public double TotalHours
		{
			get { return Hours + Hours2 + Hours3; }
		}

		/// <summary>No hours of any kind.</summary>
		public bool IsEmpty
		{
			get { return TotalHours == 0; }
		}

		public TimesheetDetail TimesheetDetail
		{
			get { return (TimesheetDetail)TimesheetDetailFactory.GetFactory().GetBusinessObject(mJob, TimesheetDetailUID); }
		}
	}

	/// <summary>
	/// Creates and holds the time of the timesheet rows on the tracking items (table EmployeeTimes).
	/// </summary>
	public class EmployeeTimeFactory : BusinessObjectFactory
	{
		private static readonly EmployeeTimeFactory mInstance = new EmployeeTimeFactory();

		private EmployeeTimeFactory()
		{
		}

		public static EmployeeTimeFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new EmployeeTime(), "EmployeeTimes");
		}

		/// <summary>The time of that row on that tracking item, or null when it has none.</summary>
		public EmployeeTime GetEmployeeTime(CostItemProgress costItemProgress, TimesheetDetail detail)
		{
			return GetBusinessObjects(detail.JobAttachedTo, "TimesheetDetailUID", detail.UID)
				.Cast<EmployeeTime>()
				.FirstOrDefault(t => t.CostItemProgressUID == costItemProgress.UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new EmployeeTime(job, columnValues, this);
		}
	}
}
