using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// A tracking item of a timesheet: a cost item (or account) of a published job that the crew
	/// reports on, with its planned quantity and costs, the quantity done in the period and its
	/// actual cost. The time and expenses on it are EmployeeTime and TimesheetExpenseDetail objects.
	/// </summary>
	public class CostItemProgress : BusinessObject
	{
		public CostItemProgress()
		{
		}

		protected internal CostItemProgress(Job job, object[] columnValues, CostItemProgressFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("TimesheetUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.TimesheetServices.TimesheetFactory")]
		public Guid TimesheetUID
		{
			get { return GetColumnGuid("TimesheetUID"); }
			set { SetSafeDbGuidDirect("TimesheetUID", value); }
		}

		/// <summary>The code of the published job the item belongs to.</summary>
		[DatabaseColumn("JobCode", SqlDbType.NVarChar, 100)]
		public string JobCode
		{
			get { return GetColumnString("JobCode"); }
			set { SetColumnValueDirect("JobCode", value); }
		}

		/// <summary>The job's phase (its cost item or account code path).</summary>
		[DatabaseColumn("PhaseCode", SqlDbType.NVarChar, 100)]
		public string PhaseCode
		{
			get { return GetColumnString("PhaseCode"); }
			set { SetColumnValueDirect("PhaseCode", value); }
		}

		[DatabaseColumn("AccountCode", SqlDbType.NVarChar, 100)]
		public string AccountCode
		{
			get { return GetColumnString("AccountCode"); }
			set { SetColumnValueDirect("AccountCode", value); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 400)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}

		[DatabaseColumn("PlannedQuantity", SqlDbType.Float, 8)]
		public double PlannedQuantity
		{
			get { return GetColumnDouble("PlannedQuantity"); }
			set { SetColumnValueDirect("PlannedQuantity", value); }
		}

		/// <summary>The unit of the planned quantity, by name.</summary>
		[DatabaseColumn("PlannedUM", SqlDbType.NVarChar, 50)]
		public string PlannedUM
		{
			get { return GetColumnString("PlannedUM"); }
			set { SetColumnValueDirect("PlannedUM", value); }
		}

		/// <summary>The quantity done in the timesheet's period.</summary>
		[DatabaseColumn("PeriodQuantity", SqlDbType.Float, 8)]
		public double PeriodQuantity
		{
			get { return GetColumnDouble("PeriodQuantity"); }
			set { SetColumnValueDirect("PeriodQuantity", value); }
		}

		[DatabaseColumn("PlannedUnitCost", SqlDbType.Float, 8)]
		public double PlannedUnitCost
		{
			get { return GetColumnDouble("PlannedUnitCost"); }
			set { SetColumnValueDirect("PlannedUnitCost", value); }
		}

		[DatabaseColumn("PlannedToDateTotalCost", SqlDbType.Float, 8)]
		public double PlannedToDateTotalCost
		{
			get { return GetColumnDouble("PlannedToDateTotalCost"); }
			set { SetColumnValueDirect("PlannedToDateTotalCost", value); }
		}

		[DatabaseColumn("ActualUnitCost", SqlDbType.Float, 8)]
		public double ActualUnitCost
		{
			get { return GetColumnDouble("ActualUnitCost"); }
			set { SetColumnValueDirect("ActualUnitCost", value); }
		}

		[DatabaseColumn("ActualTotalCost", SqlDbType.Float, 8)]
		public double ActualTotalCost
		{
			get { return GetColumnDouble("ActualTotalCost"); }
			set { SetColumnValueDirect("ActualTotalCost", value); }
		}

		[DatabaseColumn("Comment", SqlDbType.NVarChar, 4000)]
		public string Comment
		{
			get { return GetColumnString("Comment"); }
			set { SetColumnValueDirect("Comment", value); }
		}

		public Timesheet Timesheet
		{
			get { return (Timesheet)TimesheetFactory.GetFactory().GetBusinessObject(mJob, TimesheetUID); }
		}
	}

	/// <summary>
	/// Creates and holds the tracking items of the timesheets (table CostItemProgresses).
	/// </summary>
	public class CostItemProgressFactory : BusinessObjectFactory
	{
		private static readonly CostItemProgressFactory mInstance = new CostItemProgressFactory();

		private CostItemProgressFactory()
		{
		}

		public static CostItemProgressFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new CostItemProgress(), "CostItemProgresses");
		}

		/// <summary>The tracking items of that timesheet.</summary>
		public CostItemProgress[] GetCostItemProgresses(Job job, Timesheet timesheet)
		{
			return GetBusinessObjects(job, "TimesheetUID", timesheet.UID).Cast<CostItemProgress>().ToArray();
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new CostItemProgress(job, columnValues, this);
		}
	}
}
