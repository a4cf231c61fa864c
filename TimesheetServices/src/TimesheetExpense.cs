using System;
using System.Collections;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// An expense on a timesheet: what was bought or used (a resource, or a cost item's or account's
	/// own expense), from whom, in which unit. Its split over the tracking items is held by
	/// TimesheetExpenseDetail objects.
	/// </summary>
	public class TimesheetExpense : BusinessObject
	{
		public TimesheetExpense()
		{
		}

		protected internal TimesheetExpense(Job job, object[] columnValues, TimesheetExpenseFactory factory)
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

		/// <summary>The kind of expense, as text (for example "Fuel", "Per diem").</summary>
		[DatabaseColumn("ExpenseType", SqlDbType.NVarChar, 100)]
		public string ExpenseType
		{
			get { return GetColumnString("ExpenseType"); }
			set { SetColumnValueDirect("ExpenseType", value); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 400)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}

		[DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ResourceFactory")]
		public Guid ResourceUID
		{
			get { return GetColumnGuid("ResourceUID"); }
			set { SetSafeDbGuidDirect("ResourceUID", value); }
		}

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, IsUnitOfMeasureColumn = true, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid UnitOfMeasureUID
		{
			get { return base.UnitOfMeasureUID; }
			set { base.UnitOfMeasureUID = value; }
		}

		/// <summary>The seller.</summary>
		[DatabaseColumn("ContactUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ContactFactory")]
		public Guid ContactUID
		{
			get { return GetColumnGuid("ContactUID"); }
			set { SetSafeDbGuidDirect("ContactUID", value); }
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

		/// <summary>
		/// An expense of no resource: the tracking item's (cost item's or account's) own expense,
		/// measured in that item's unit.
		/// </summary>
		public bool IsCostItemOrAccountExpense
		{
			get { return ResourceUID == Guid.Empty; }
		}

		public Resource Resource
		{
			get { return ResourceFactory.GetFactory().GetResource(mJob, ResourceUID); }
		}

		public Contact Contact
		{
			get { return ContactFactory.GetFactory().GetContact(mJob, ContactUID); }
		}
	}

	/// <summary>
	/// Creates and holds the expenses of the timesheets (table TimesheetExpenses).
	/// </summary>
	public class TimesheetExpenseFactory : BusinessObjectFactory
	{
		private static readonly TimesheetExpenseFactory mInstance = new TimesheetExpenseFactory();

		private TimesheetExpenseFactory()
		{
		}

		public static TimesheetExpenseFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new TimesheetExpense(), "TimesheetExpenses");
		}

		/// <summary>The expenses of that timesheet.</summary>
		public ArrayList GetTimesheetExpenses(Job job, Timesheet timesheet)
		{
			return GetBusinessObjects(job, "TimesheetUID", timesheet.UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new TimesheetExpense(job, columnValues, this);
		}
	}

	/// <summary>
	/// The part of a timesheet expense charged to one tracking item: its quantity, unit, unit cost
	/// and billing, and whether it is billable.
	/// </summary>
	public class TimesheetExpenseDetail : BusinessObject
	{
		public TimesheetExpenseDetail()
		{
		}

		protected internal TimesheetExpenseDetail(Job job, object[] columnValues, TimesheetExpenseDetailFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("TimesheetExpenseUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.TimesheetServices.TimesheetExpenseFactory")]
		public Guid TimesheetExpenseUID
		{
			get { return GetColumnGuid("TimesheetExpenseUID"); }
			set { SetSafeDbGuidDirect("TimesheetExpenseUID", value); }
		}

		[DatabaseColumn("CostItemProgressUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.TimesheetServices.CostItemProgressFactory")]
		public Guid CostItemProgressUID
		{
			get { return GetColumnGuid("CostItemProgressUID"); }
			set { SetSafeDbGuidDirect("CostItemProgressUID", value); }
		}

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, IsUnitOfMeasureColumn = true, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid UnitOfMeasureUID
		{
			get { return base.UnitOfMeasureUID; }
			set { base.UnitOfMeasureUID = value; }
		}

		/// <summary>The quantity; null when none was entered.</summary>
		[DatabaseColumn("Quantity", SqlDbType.Float, 8)]
		public double? Quantity
		{
			get { return GetNullableDouble("Quantity"); }
			set { SetColumnValueDirect("Quantity", value.HasValue ? (object)value.Value : DBNull.Value); }
		}

		/// <summary>The unit cost; null when none was entered.</summary>
		[DatabaseColumn("UnitCost", SqlDbType.Float, 8)]
		public double? UnitCost
		{
			get { return GetNullableDouble("UnitCost"); }
			set { SetColumnValueDirect("UnitCost", value.HasValue ? (object)value.Value : DBNull.Value); }
		}

		[DatabaseColumn("UnitCostBilling", SqlDbType.Float, 8)]
		public double UnitCostBilling
		{
			get { return GetColumnDouble("UnitCostBilling"); }
			set { SetColumnValueDirect("UnitCostBilling", value); }
		}

		/// <summary>Quantity times unit cost.</summary>
		public double TotalCost
		{
			get { return (Quantity ?? 0) * (UnitCost ?? 0); }
		}

		/// <summary>Quantity times billing unit cost.</summary>
		public double TotalCostBilling
		{
			get { return (Quantity ?? 0) * UnitCostBilling; }
		}

		[DatabaseColumn("IsBillable", SqlDbType.Bit, 1)]
		public bool IsBillable
		{
			get { return GetColumnBool("IsBillable"); }
			set { SetColumnValueDirect("IsBillable", value); }
		}

		private double? GetNullableDouble(string columnName)
		{
			object value = GetColumnValue(columnName);
			return (value == null || value is DBNull ? (double?)null : Convert.ToDouble(value));
		}
	}

	/// <summary>
	/// Creates and holds the splits of the timesheet expenses over the tracking items (table
	/// TimesheetExpenseDetails).
	/// </summary>
	public class TimesheetExpenseDetailFactory : BusinessObjectFactory
	{
		private static readonly TimesheetExpenseDetailFactory mInstance = new TimesheetExpenseDetailFactory();

		private TimesheetExpenseDetailFactory()
		{
		}

		public static TimesheetExpenseDetailFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new TimesheetExpenseDetail(), "TimesheetExpenseDetails");
		}

		/// <summary>The part of that expense charged to that tracking item, or null when it has none.</summary>
		public TimesheetExpenseDetail GetTimesheetExpenseDetail(Job job, TimesheetExpense expense, CostItemProgress costItemProgress)
		{
			return GetBusinessObjects(job, "TimesheetExpenseUID", expense.UID)
				.Cast<TimesheetExpenseDetail>()
				.FirstOrDefault(d => d.CostItemProgressUID == costItemProgress.UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new TimesheetExpenseDetail(job, columnValues, this);
		}
	}
}
