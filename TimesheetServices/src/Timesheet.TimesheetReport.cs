using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// What a timesheet's record report shows of it: number, period, foreman, who prepared it, shift,
	/// status, publication, notes, weather and user tags.
	/// </summary>
	public partial class Timesheet
	{
		/// <summary>The timesheet's number; printed with two decimals (a sheet split off 12 is 12.01).</summary>
		[DatabaseColumn("TimesheetNumber", SqlDbType.Float, 8)]
		public double TimesheetNumber
		{
			get { return GetColumnDouble("TimesheetNumber"); }
			set { SetColumnValueDirect("TimesheetNumber", value); }
		}

		[DatabaseColumn("PeriodStart", SqlDbType.DateTime, 8)]
		public DateTime PeriodStart
		{
			get { return GetColumnDateTime("PeriodStart"); }
			set { SetColumnValueDirect("PeriodStart", value); }
		}

		[DatabaseColumn("PeriodEnd", SqlDbType.DateTime, 8)]
		public DateTime PeriodEnd
		{
			get { return GetColumnDateTime("PeriodEnd"); }
			set { SetColumnValueDirect("PeriodEnd", value); }
		}

		/// <summary>The foreman (an actual resource).</summary>
		[DatabaseColumn("ForemanUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ActualResourceFactory")]
		public Guid ForemanUID
		{
			get { return GetColumnGuid("ForemanUID"); }
			set { SetSafeDbGuidDirect("ForemanUID", value); }
		}

		[DatabaseColumn("PreparedByUser", SqlDbType.NVarChar, 100)]
		public string PreparedByUser
		{
			get { return GetColumnString("PreparedByUser"); }
			set { SetColumnValueDirect("PreparedByUser", value); }
		}

		/// <summary>When the timesheet was published to the warehouse; DataAccessManager.EmptyDateTime when it was not.</summary>
		[DatabaseColumn("PublishedTime", SqlDbType.DateTime, 8)]
		public DateTime PublishedTime
		{
			get { return GetColumnDateTime("PublishedTime"); }
			set { SetColumnValueDirect("PublishedTime", value); }
		}

		[DatabaseColumn("ShiftStart", SqlDbType.NVarChar, 20)]
		public string ShiftStart
		{
			get { return GetColumnString("ShiftStart"); }
			set { SetColumnValueDirect("ShiftStart", value); }
		}

		[DatabaseColumn("ShiftEnd", SqlDbType.NVarChar, 20)]
		public string ShiftEnd
		{
			get { return GetColumnString("ShiftEnd"); }
			set { SetColumnValueDirect("ShiftEnd", value); }
		}

		[DatabaseColumn("StatusUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.TimesheetServices.TimesheetStatusFactory")]
		public Guid StatusUID
		{
			get { return GetColumnGuid("StatusUID"); }
			set { SetSafeDbGuidDirect("StatusUID", value); }
		}

		[DatabaseColumn("StatusNotes", SqlDbType.NVarChar, 4000)]
		public string StatusNotes
		{
			get { return GetColumnString("StatusNotes"); }
			set { SetColumnValueDirect("StatusNotes", value); }
		}

		[DatabaseColumn("Comment", SqlDbType.NVarChar, 4000)]
		public string Comment
		{
			get { return GetColumnString("Comment"); }
			set { SetColumnValueDirect("Comment", value); }
		}

		[DatabaseColumn("WeatherTagUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.WeatherTagFactory")]
		public Guid WeatherTagUID
		{
			get { return GetColumnGuid("WeatherTagUID"); }
			set { SetSafeDbGuidDirect("WeatherTagUID", value); }
		}

		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag1UID
		{
			get { return GetColumnGuid("UserTag1UID"); }
			set { SetSafeDbGuidDirect("UserTag1UID", value); }
		}

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag2UID
		{
			get { return GetColumnGuid("UserTag2UID"); }
			set { SetSafeDbGuidDirect("UserTag2UID", value); }
		}

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag3UID
		{
			get { return GetColumnGuid("UserTag3UID"); }
			set { SetSafeDbGuidDirect("UserTag3UID", value); }
		}

		[DatabaseColumn("UserTag4UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag4UID
		{
			get { return GetColumnGuid("UserTag4UID"); }
			set { SetSafeDbGuidDirect("UserTag4UID", value); }
		}

		[DatabaseColumn("UserTag5UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag5UID
		{
			get { return GetColumnGuid("UserTag5UID"); }
			set { SetSafeDbGuidDirect("UserTag5UID", value); }
		}

		[DatabaseColumn("UserTag6UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag6UID
		{
			get { return GetColumnGuid("UserTag6UID"); }
			set { SetSafeDbGuidDirect("UserTag6UID", value); }
		}

		[DatabaseColumn("UserTag7UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag7UID
		{
			get { return GetColumnGuid("UserTag7UID"); }
			set { SetSafeDbGuidDirect("UserTag7UID", value); }
		}

		[DatabaseColumn("UserTag8UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag8UID
		{
			get { return GetColumnGuid("UserTag8UID"); }
			set { SetSafeDbGuidDirect("UserTag8UID", value); }
		}

		[DatabaseColumn("UserTag9UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag9UID
		{
			get { return GetColumnGuid("UserTag9UID"); }
			set { SetSafeDbGuidDirect("UserTag9UID", value); }
		}

		[DatabaseColumn("UserTag10UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag10UID
		{
			get { return GetColumnGuid("UserTag10UID"); }
			set { SetSafeDbGuidDirect("UserTag10UID", value); }
		}

		[DatabaseColumn("UserTag11UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag11UID
		{
			get { return GetColumnGuid("UserTag11UID"); }
			set { SetSafeDbGuidDirect("UserTag11UID", value); }
		}

		[DatabaseColumn("UserTag12UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag12UID
		{
			get { return GetColumnGuid("UserTag12UID"); }
			set { SetSafeDbGuidDirect("UserTag12UID", value); }
		}

		[DatabaseColumn("UserTag13UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag13UID
		{
			get { return GetColumnGuid("UserTag13UID"); }
			set { SetSafeDbGuidDirect("UserTag13UID", value); }
		}

		[DatabaseColumn("UserTag14UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag14UID
		{
			get { return GetColumnGuid("UserTag14UID"); }
			set { SetSafeDbGuidDirect("UserTag14UID", value); }
		}

		[DatabaseColumn("UserTag15UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag15UID
		{
			get { return GetColumnGuid("UserTag15UID"); }
			set { SetSafeDbGuidDirect("UserTag15UID", value); }
		}

		public ActualResource Foreman
		{
			get { return ActualResourceFactory.GetFactory().GetActualResource(mJob, ForemanUID); }
		}

		public TimesheetStatus Status
		{
			get { return (TimesheetStatus)TimesheetStatusFactory.GetFactory().GetBusinessObject(mJob, StatusUID); }
		}
	}

	/// <summary>A timesheet's status (for example "Open", "Approved"), known by its description.</summary>
	public class TimesheetStatus : BareDescription
	{
		protected internal TimesheetStatus()
		{
		}

		protected internal TimesheetStatus(Job job, object[] columnValues, TimesheetStatusFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}

	/// <summary>Creates and holds the timesheet statuses (table TimesheetStatuses).</summary>
	public class TimesheetStatusFactory : BareDescriptionFactory
	{
		private static readonly TimesheetStatusFactory mInstance = new TimesheetStatusFactory();

		private TimesheetStatusFactory()
		{
		}

		public static TimesheetStatusFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new TimesheetStatus(), "TimesheetStatuses");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new TimesheetStatus(job, columnValues, this);
		}
	}
}
