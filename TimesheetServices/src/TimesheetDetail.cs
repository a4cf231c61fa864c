using System;
using System.Collections;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// A row of a timesheet: who worked (the actual resource, the estimate resource it is charged
	/// as, the payroll code), the day's clock times, straight, overtime and double-time hours and the
	/// add-ons. Its hours on each tracking item are EmployeeTime objects.
	/// </summary>
	public class TimesheetDetail : BusinessObject
	{
		public TimesheetDetail()
		{
		}

		protected internal TimesheetDetail(Job job, object[] columnValues, TimesheetDetailFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("TimesheetUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.TimesheetServices.TimesheetFactory")]
		public Guid TimesheetUID
		{
			get { return GetColumnGuid("TimesheetUID"); }
			set { SetSafeDbGuidDirect("TimesheetUID", value); }
		}

		[DatabaseColumn("RowNumber", SqlDbType.Int, 4)]
		public int RowNumber
		{
			get { return GetColumnInt("RowNumber"); }
			set { SetColumnValueDirect("RowNumber", value); }
		}

		[DatabaseColumn("ActualResourceUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ActualResourceFactory")]
		public Guid ActualResourceUID
		{
			get { return GetColumnGuid("ActualResourceUID"); }
			set { SetSafeDbGuidDirect("ActualResourceUID", value); }
		}

		/// <summary>The same actual resource, shown by its identification number.</summary>
		[DatabaseColumn("ActualResource1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ActualResourceFactory")]
		public Guid ActualResource1UID
		{
			get { return GetColumnGuid("ActualResource1UID"); }
			set { SetSafeDbGuidDirect("ActualResource1UID", value); }
		}

		[DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ResourceFactory")]
		public Guid ResourceUID
		{
			get { return GetColumnGuid("ResourceUID"); }
			set { SetSafeDbGuidDirect("ResourceUID", value); }
		}

		[DatabaseColumn("PayrollCodeUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.PayrollCodeFactory")]
		public Guid PayrollCodeUID
		{
			get { return GetColumnGuid("PayrollCodeUID"); }
			set { SetSafeDbGuidDirect("PayrollCodeUID", value); }
		}

		/// <summary>
		/// 2 for a machine; people have the other types (ActualResource.ActualResourceType).
		/// </summary>
		[DatabaseColumn("ActualResourceType", SqlDbType.Int, 4)]
		public int ActualResourceType
		{
			get { return GetColumnInt("ActualResourceType"); }
			set { SetColumnValueDirect("ActualResourceType", value); }
		}

		[DatabaseColumn("Note", SqlDbType.NVarChar, 4000)]
		public string Note
		{
			get { return GetColumnString("Note"); }
			set { SetColumnValueDirect("Note", value); }
		}

		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16)]
		public Guid UserTag1UID
		{
			get { return GetColumnGuid("UserTag1UID"); }
			set { SetSafeDbGuidDirect("UserTag1UID", value); }
		}

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16)]
		public Guid UserTag2UID
		{
			get { return GetColumnGuid("UserTag2UID"); }
			set { SetSafeDbGuidDirect("UserTag2UID", value); }
		}

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16)]
		public Guid UserTag3UID
		{
			get { return GetColumnGuid("UserTag3UID"); }
			set { SetSafeDbGuidDirect("UserTag3UID", value); }
		}

		[DatabaseColumn("TimesheetAddOn1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.TimesheetAddOnFactory")]
		public Guid TimesheetAddOn1UID
		{
			get { return GetColumnGuid("TimesheetAddOn1UID"); }
			set { SetSafeDbGuidDirect("TimesheetAddOn1UID", value); }
		}

		[DatabaseColumn("TimesheetAddOn2UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.TimesheetAddOnFactory")]
		public Guid TimesheetAddOn2UID
		{
			get { return GetColumnGuid("TimesheetAddOn2UID"); }
			set { SetSafeDbGuidDirect("TimesheetAddOn2UID", value); }
		}

		[DatabaseColumn("TimesheetAddOn3UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.TimesheetAddOnFactory")]
		public Guid TimesheetAddOn3UID
		{
			get { return GetColumnGuid("TimesheetAddOn3UID"); }
			set { SetSafeDbGuidDirect("TimesheetAddOn3UID", value); }
		}

		[DatabaseColumn("StartTime", SqlDbType.NVarChar, 20)]
		public string StartTime
		{
			get { return GetColumnString("StartTime"); }
			set { SetColumnValueDirect("StartTime", value); }
		}

		[DatabaseColumn("StopTime", SqlDbType.NVarChar, 20)]
		public string StopTime
		{
			get { return GetColumnString("StopTime"); }
			set { SetColumnValueDirect("StopTime", value); }
		}

		[DatabaseColumn("Rest1", SqlDbType.NVarChar, 20)]
		public string Rest1
		{
			get { return GetColumnString("Rest1"); }
			set { SetColumnValueDirect("Rest1", value); }
		}

		[DatabaseColumn("Lunch", SqlDbType.NVarChar, 20)]
		public string Lunch
		{
			get { return GetColumnString("Lunch"); }
			set { SetColumnValueDirect("Lunch", value); }
		}

		[DatabaseColumn("Rest2", SqlDbType.NVarChar, 20)]
		public string Rest2
		{
			get { return GetColumnString("Rest2"); }
			set { SetColumnValueDirect("Rest2", value); }
		}

		[DatabaseColumn("STHours", SqlDbType.Float, 8)]
		public double STHours
		{
			get { return GetColumnDouble("STHours"); }
			set { SetColumnValueDirect("STHours", value); }
		}

		[DatabaseColumn("OTHours", SqlDbType.Float, 8)]
		public double OTHours
		{
			get { return GetColumnDouble("OTHours"); }
			set { SetColumnValueDirect("OTHours", value); }
		}

		[DatabaseColumn("DTHours", SqlDbType.Float, 8)]
		public double DTHours
		{
			get { return GetColumnDouble("DTHours"); }
			set { SetColumnValueDirect("DTHours", value); }
		}

		[DatabaseColumn("AddOnTotal", SqlDbType.Float, 8)]
		public double AddOnTotal
		{
			get { return GetColumnDouble("AddOnTotal"); }
			set { SetColumnValueDirect("AddOnTotal", value); }
		}

		/// <summary>Straight, overtime and double-time hours together.</summary>
		public double TotalHours
		{
			get { return STHours + OTHours + DTHours; }
		}

		public ActualResource ActualResource
		{
			get { return ActualResourceFactory.GetFactory().GetActualResource(mJob, ActualResourceUID); }
		}

		public Resource Resource
		{
			get { return ResourceFactory.GetFactory().GetResource(mJob, ResourceUID); }
		}

		/// <summary>The payroll code's text; empty when the row has none.</summary>
		public string PayrollCode
		{
			get { return PayrollCodeUID == Guid.Empty ? "" : GetColumnValueText("PayrollCodeUID"); }
		}

		public TimesheetAddOn TimesheetAddOn1
		{
			get { return TimesheetAddOnFactory.GetFactory().GetTimesheetAddOn(mJob, TimesheetAddOn1UID); }
		}

		public TimesheetAddOn TimesheetAddOn2
		{
			get { return TimesheetAddOnFactory.GetFactory().GetTimesheetAddOn(mJob, TimesheetAddOn2UID); }
		}

		public TimesheetAddOn TimesheetAddOn3
		{
			get { return TimesheetAddOnFactory.GetFactory().GetTimesheetAddOn(mJob, TimesheetAddOn3UID); }
		}
	}

	/// <summary>
	/// Creates and holds the rows of the timesheets (table TimesheetDetails).
	/// </summary>
	public class TimesheetDetailFactory : BusinessObjectFactory
	{
		private static readonly TimesheetDetailFactory mInstance = new TimesheetDetailFactory();

		private TimesheetDetailFactory()
		{
		}

		public static TimesheetDetailFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new TimesheetDetail(), "TimesheetDetails");
		}

		/// <summary>The rows of that timesheet.</summary>
		public ArrayList GetTimesheetDetails(Job job, Timesheet timesheet)
		{
			return GetBusinessObjects(job, "TimesheetUID", timesheet.UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new TimesheetDetail(job, columnValues, this);
		}
	}
}
