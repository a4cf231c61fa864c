using System;
using System.Collections;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>A predefined schedule login of the library job, which jobs may pick instead of giving their own.</summary>
	public class ScheduleLogin : BusinessObject, IScheduleLogin
	{
		protected internal ScheduleLogin()
		{
		}

		protected internal ScheduleLogin(Job job, object[] columnValues, ScheduleLoginFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 50, HumanReadableIndex = 0, IsDisplayField = true, IsUnique = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
			set { SetColumnValueDirect("Code", value); }
		}

		[DatabaseColumn("ScheduleServerInstanceName", SqlDbType.NVarChar, 128, HumanReadableIndex = 1, UsePredefinedValues = true)]
		public string ScheduleServerInstanceName
		{
			get { return GetColumnString("ScheduleServerInstanceName"); }
			set { SetColumnValueDirect("ScheduleServerInstanceName", value); }
		}

		[DatabaseColumn("DatabaseName", SqlDbType.NVarChar, 128, HumanReadableIndex = 2, UsePredefinedValues = true)]
		public string DatabaseName
		{
			get { return GetColumnString("DatabaseName"); }
			set { SetColumnValueDirect("DatabaseName", value); }
		}

		[DatabaseColumn("UserName", SqlDbType.NVarChar, 128, HumanReadableIndex = 3)]
		public string UserName
		{
			get { return GetColumnString("UserName"); }
			set { SetColumnValueDirect("UserName", value); }
		}

		[DatabaseColumn("Password", SqlDbType.NVarChar, 128, HumanReadableIndex = 4)]
		public string Password
		{
			get { return GetColumnString("Password"); }
			set { SetColumnValueDirect("Password", value); }
		}

		public override string ToString()
		{
			return Code;
		}
	}

	public class ScheduleLoginFactory : BusinessObjectFactory
	{
		public const string kFactoryName = "TalvoNix.JobServices.ScheduleLoginFactory";
		private static readonly ScheduleLoginFactory mInstance = new ScheduleLoginFactory();

		private ScheduleLoginFactory()
		{
		}

		public static ScheduleLoginFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new ScheduleLogin(), "ScheduleLogins");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ScheduleLogin(job, columnValues, this);
		}

		/// <summary>The instances found on the network, and the databases of the instance last asked for.</summary>
		protected override object[] GetPredefinedValuesInternal(string columnName)
		{
			switch (columnName)
			{
				case "ScheduleServerInstanceName":
					return PrimaveraScheduleHelper.ScheduleServerInstanceNames;
				case "DatabaseName":
					return PrimaveraScheduleHelper.ScheduleDatabaseChoices;
			}
			return base.GetPredefinedValuesInternal(columnName);
		}
	}

	public partial class JobFactory
	{
		/// <summary>The schedulers, the SQL Server instances, and the databases of the instance last asked for.</summary>
		protected override object[] GetPredefinedValuesInternal(string columnName)
		{
			switch (columnName)
			{
				case "Schedule":
					return GetSchedulerNames();
				case "ScheduleServerInstanceName":
					return PrimaveraScheduleHelper.ScheduleServerInstanceNames;
				case "ScheduleDatabase":
					return PrimaveraScheduleHelper.ScheduleDatabaseChoices;
				case "BenchmarkDataSourceAsEstimated":
				case "BenchmarkDataSourceAsBuilt":
					return GetBenchmarkDataSourceNames();
			}
			return base.GetPredefinedValuesInternal(columnName);
		}
	}
}
