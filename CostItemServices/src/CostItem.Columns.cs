using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// The stored columns of a cost item that job progress and cash flow read.
	/// </summary>
	public partial class CostItem
	{
		[DatabaseColumn("Description", SqlDbType.NVarChar, 255, IsDisplayField = true)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}

		[DatabaseColumn("WbsCode", SqlDbType.NVarChar, 255)]
		public string WbsCode
		{
			get { return GetColumnString("WbsCode"); }
			set { SetColumnValueDirect("WbsCode", value); }
		}

		[DatabaseColumn("PhaseCode", SqlDbType.NVarChar, 255)]
		public string PhaseCode
		{
			get { return GetColumnString("PhaseCode"); }
			set { SetColumnValueDirect("PhaseCode", value); }
		}

		[DatabaseColumn("HiddenSort", SqlDbType.NVarChar, 255)]
		public string HiddenSort
		{
			get { return GetColumnString("HiddenSort"); }
			set { SetColumnValueDirect("HiddenSort", value); }
		}

		[DatabaseColumn("ParentUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory")]
		public Guid ParentUID
		{
			get { return GetColumnGuid("ParentUID"); }
			set { SetSafeDbGuidDirect("ParentUID", value); }
		}

		[DatabaseColumn("DefaultAccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory")]
		public Guid DefaultAccountUID
		{
			get { return GetColumnGuid("DefaultAccountUID"); }
			set { SetSafeDbGuidDirect("DefaultAccountUID", value); }
		}

		[DatabaseColumn("RevenueTimingUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid RevenueTimingUID
		{
			get { return GetColumnGuid("RevenueTimingUID"); }
			set { SetSafeDbGuidDirect("RevenueTimingUID", value); }
		}

		[DatabaseColumn("SecondaryUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid SecondaryUnitOfMeasureUID
		{
			get { return GetColumnGuid("SecondaryUnitOfMeasureUID"); }
			set { SetSafeDbGuidDirect("SecondaryUnitOfMeasureUID", value); }
		}

		[DatabaseColumn("AlternateSecondaryUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid AlternateSecondaryUnitOfMeasureUID
		{
			get { return GetColumnGuid("AlternateSecondaryUnitOfMeasureUID"); }
			set { SetSafeDbGuidDirect("AlternateSecondaryUnitOfMeasureUID", value); }
		}

		[DatabaseColumn("OriginalBudgetUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OriginalBudgetUnitOfMeasureUID
		{
			get { return GetColumnGuid("OriginalBudgetUnitOfMeasureUID"); }
			set { SetSafeDbGuidDirect("OriginalBudgetUnitOfMeasureUID", value); }
		}

		[DatabaseColumn("CurrentBudgetUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid CurrentBudgetUnitOfMeasureUID
		{
			get { return GetColumnGuid("CurrentBudgetUnitOfMeasureUID"); }
			set { SetSafeDbGuidDirect("CurrentBudgetUnitOfMeasureUID", value); }
		}

		[DatabaseColumn("OriginalBudgetCurrencyUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OriginalBudgetCurrencyUID
		{
			get { return GetColumnGuid("OriginalBudgetCurrencyUID"); }
			set { SetSafeDbGuidDirect("OriginalBudgetCurrencyUID", value); }
		}

		[DatabaseColumn("CurrentBudgetCurrencyUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid CurrentBudgetCurrencyUID
		{
			get { return GetColumnGuid("CurrentBudgetCurrencyUID"); }
			set { SetSafeDbGuidDirect("CurrentBudgetCurrencyUID", value); }
		}

		[DatabaseColumn("PredefinedID", SqlDbType.Int, 4)]
		public int PredefinedID
		{
			get { return GetColumnInt("PredefinedID"); }
			set { SetColumnValueDirect("PredefinedID", value); }
		}

		[DatabaseColumn("CostItemType", SqlDbType.Int, 4)]
		public int CostItemType
		{
			get { return GetColumnInt("CostItemType"); }
			set { SetColumnValueDirect("CostItemType", value); }
		}

		[DatabaseColumn("AllowAsBuiltChoiceId", SqlDbType.Int, 4)]
		public int AllowAsBuiltChoiceId
		{
			get { return GetColumnInt("AllowAsBuiltChoiceId"); }
			set { SetColumnValueDirect("AllowAsBuiltChoiceId", value); }
		}

		/// <summary>The item is a line of the cost breakdown structure (published to the timesheet warehouse).</summary>
		[DatabaseColumn("IsCBSItem", SqlDbType.Bit, 1)]
		public bool IsCBSItem
		{
			get { return GetColumnBool("IsCBSItem"); }
			set { SetColumnValueDirect("IsCBSItem", value); }
		}

		[DatabaseColumn("IsPredefined", SqlDbType.Bit, 1)]
		public bool IsPredefined
		{
			get { return GetColumnBool("IsPredefined"); }
			set { SetColumnValueDirect("IsPredefined", value); }
		}

		[DatabaseColumn("IsPredefinedOnTop", SqlDbType.Bit, 1)]
		public bool IsPredefinedOnTop
		{
			get { return GetColumnBool("IsPredefinedOnTop"); }
			set { SetColumnValueDirect("IsPredefinedOnTop", value); }
		}

		[DatabaseColumn("IsSuspended", SqlDbType.Bit, 1)]
		public bool IsSuspended
		{
			get { return GetColumnBool("IsSuspended"); }
			set { SetColumnValueDirect("IsSuspended", value); }
		}

		[DatabaseColumn("IsDisconnected", SqlDbType.Bit, 1)]
		public bool IsDisconnected
		{
			get { return GetColumnBool("IsDisconnected"); }
			set { SetColumnValueDirect("IsDisconnected", value); }
		}

		[DatabaseColumn("SchedulePlugDays", SqlDbType.Bit, 1)]
		public bool SchedulePlugDays
		{
			get { return GetColumnBool("SchedulePlugDays"); }
			set { SetColumnValueDirect("SchedulePlugDays", value); }
		}

		[DatabaseColumn("IsAllowAsBuiltChoiceByUser", SqlDbType.Bit, 1)]
		public bool IsAllowAsBuiltChoiceByUser
		{
			get { return GetColumnBool("IsAllowAsBuiltChoiceByUser"); }
			set { SetColumnValueDirect("IsAllowAsBuiltChoiceByUser", value); }
		}

		[DatabaseColumn("Start", SqlDbType.DateTime, 8)]
		public DateTime Start
		{
			get { return GetColumnDateTime("Start"); }
			set { SetColumnValueDirect("Start", value); }
		}

		[DatabaseColumn("Finish", SqlDbType.DateTime, 8)]
		public DateTime Finish
		{
			get { return GetColumnDateTime("Finish"); }
			set { SetColumnValueDirect("Finish", value); }
		}

		[DatabaseColumn("TakeOffQuantity", SqlDbType.Float, 8)]
		public Quantity TakeOffQuantity
		{
			get { return GetColumnQuantity("TakeOffQuantity"); }
			set { SetColumnValueDirect("TakeOffQuantity", value); }
		}

		[DatabaseColumn("SecondaryQuantity", SqlDbType.Float, 8)]
		public Quantity SecondaryQuantity
		{
			get { return GetColumnQuantity("SecondaryQuantity"); }
			set { SetColumnValueDirect("SecondaryQuantity", value); }
		}

		[DatabaseColumn("OriginalBudgetQuantity", SqlDbType.Float, 8)]
		public Quantity OriginalBudgetQuantity
		{
			get { return GetColumnQuantity("OriginalBudgetQuantity"); }
			set { SetColumnValueDirect("OriginalBudgetQuantity", value); }
		}

		[DatabaseColumn("CurrentBudgetQuantity", SqlDbType.Float, 8)]
		public Quantity CurrentBudgetQuantity
		{
			get { return GetColumnQuantity("CurrentBudgetQuantity"); }
			set { SetColumnValueDirect("CurrentBudgetQuantity", value); }
		}

		[DatabaseColumn("UnitCost", SqlDbType.Float, 8)]
		public UnitQuantity UnitCost
		{
			get { return GetColumnUnitQuantity("UnitCost"); }
			set { SetColumnValueDirect("UnitCost", value); }
		}

		[DatabaseColumn("OriginalBudgetUnitCost", SqlDbType.Float, 8)]
		public UnitQuantity OriginalBudgetUnitCost
		{
			get { return GetColumnUnitQuantity("OriginalBudgetUnitCost"); }
			set { SetColumnValueDirect("OriginalBudgetUnitCost", value); }
		}

		[DatabaseColumn("CurrentBudgetUnitCost", SqlDbType.Float, 8)]
		public UnitQuantity CurrentBudgetUnitCost
		{
			get { return GetColumnUnitQuantity("CurrentBudgetUnitCost"); }
			set { SetColumnValueDirect("CurrentBudgetUnitCost", value); }
		}

		[DatabaseColumn("TotalCost", SqlDbType.Float, 8)]
		public double TotalCost
		{
			get { return GetColumnDouble("TotalCost"); }
			set { SetColumnValueDirect("TotalCost", value); }
		}

		[DatabaseColumn("OriginalBudgetTotalCost", SqlDbType.Float, 8)]
		public double OriginalBudgetTotalCost
		{
			get { return GetColumnDouble("OriginalBudgetTotalCost"); }
			set { SetColumnValueDirect("OriginalBudgetTotalCost", value); }
		}

		[DatabaseColumn("CurrentBudgetTotalCost", SqlDbType.Float, 8)]
		public double CurrentBudgetTotalCost
		{
			get { return GetColumnDouble("CurrentBudgetTotalCost"); }
			set { SetColumnValueDirect("CurrentBudgetTotalCost", value); }
		}

		[DatabaseColumn("OriginalBudgetManHours", SqlDbType.Float, 8)]
		public double OriginalBudgetManHours
		{
			get { return GetColumnDouble("OriginalBudgetManHours"); }
			set { SetColumnValueDirect("OriginalBudgetManHours", value); }
		}

		[DatabaseColumn("CurrentBudgetManHours", SqlDbType.Float, 8)]
		public double CurrentBudgetManHours
		{
			get { return GetColumnDouble("CurrentBudgetManHours"); }
			set { SetColumnValueDirect("CurrentBudgetManHours", value); }
		}

		[DatabaseColumn("RevenuePercent", SqlDbType.Float, 8)]
		public double RevenuePercent
		{
			get { return GetColumnDouble("RevenuePercent"); }
			set { SetColumnValueDirect("RevenuePercent", value); }
		}

		[DatabaseColumn("PlugDays", SqlDbType.Float, 8)]
		public double PlugDays
		{
			get { return GetColumnDouble("PlugDays"); }
			set { SetColumnValueDirect("PlugDays", value); }
		}

		[DatabaseColumn("ShiftsPerDay", SqlDbType.Float, 8)]
		public double ShiftsPerDay
		{
			get { return GetColumnDouble("ShiftsPerDay"); }
			set { SetColumnValueDirect("ShiftsPerDay", value); }
		}

		[DatabaseColumn("HoursPerShift", SqlDbType.Float, 8)]
		public double HoursPerShift
		{
			get { return GetColumnDouble("HoursPerShift"); }
			set { SetColumnValueDirect("HoursPerShift", value); }
		}

		[DatabaseColumn("DaysSummary", SqlDbType.Float, 8)]
		public double DaysSummary
		{
			get { return GetColumnDouble("DaysSummary"); }
			set { SetColumnValueDirect("DaysSummary", value); }
		}

		[DatabaseColumn("ShiftsSummary", SqlDbType.Float, 8)]
		public double ShiftsSummary
		{
			get { return GetColumnDouble("ShiftsSummary"); }
			set { SetColumnValueDirect("ShiftsSummary", value); }
		}

		[DatabaseColumn("HoursSummary", SqlDbType.Float, 8)]
		public double HoursSummary
		{
			get { return GetColumnDouble("HoursSummary"); }
			set { SetColumnValueDirect("HoursSummary", value); }
		}

		[DatabaseColumn("ManHoursSummary", SqlDbType.Float, 8)]
		public double ManHoursSummary
		{
			get { return GetColumnDouble("ManHoursSummary"); }
			set { SetColumnValueDirect("ManHoursSummary", value); }
		}

		[DatabaseColumn("ManHoursSummaryWithMaintenance", SqlDbType.Float, 8)]
		public double ManHoursSummaryWithMaintenance
		{
			get { return GetColumnDouble("ManHoursSummaryWithMaintenance"); }
			set { SetColumnValueDirect("ManHoursSummaryWithMaintenance", value); }
		}

		[DatabaseColumn("EquipHoursSummary", SqlDbType.Float, 8)]
		public double EquipHoursSummary
		{
			get { return GetColumnDouble("EquipHoursSummary"); }
			set { SetColumnValueDirect("EquipHoursSummary", value); }
		}

		[DatabaseColumn("DaysPerUMSummary", SqlDbType.Float, 8)]
		public double DaysPerUMSummary
		{
			get { return GetColumnDouble("DaysPerUMSummary"); }
			set { SetColumnValueDirect("DaysPerUMSummary", value); }
		}

		[DatabaseColumn("ShiftsPerUMSummary", SqlDbType.Float, 8)]
		public double ShiftsPerUMSummary
		{
			get { return GetColumnDouble("ShiftsPerUMSummary"); }
			set { SetColumnValueDirect("ShiftsPerUMSummary", value); }
		}

		[DatabaseColumn("HoursPerUMSummary", SqlDbType.Float, 8)]
		public double HoursPerUMSummary
		{
			get { return GetColumnDouble("HoursPerUMSummary"); }
			set { SetColumnValueDirect("HoursPerUMSummary", value); }
		}

		[DatabaseColumn("ManHoursPerUMSummary", SqlDbType.Float, 8)]
		public double ManHoursPerUMSummary
		{
			get { return GetColumnDouble("ManHoursPerUMSummary"); }
			set { SetColumnValueDirect("ManHoursPerUMSummary", value); }
		}

		[DatabaseColumn("EquipHoursPerUMSummary", SqlDbType.Float, 8)]
		public double EquipHoursPerUMSummary
		{
			get { return GetColumnDouble("EquipHoursPerUMSummary"); }
			set { SetColumnValueDirect("EquipHoursPerUMSummary", value); }
		}

		[DatabaseColumn("UMPerDaySummary", SqlDbType.Float, 8)]
		public double UMPerDaySummary
		{
			get { return GetColumnDouble("UMPerDaySummary"); }
			set { SetColumnValueDirect("UMPerDaySummary", value); }
		}

		[DatabaseColumn("UMPerShiftSummary", SqlDbType.Float, 8)]
		public double UMPerShiftSummary
		{
			get { return GetColumnDouble("UMPerShiftSummary"); }
			set { SetColumnValueDirect("UMPerShiftSummary", value); }
		}

		[DatabaseColumn("UMPerHourSummary", SqlDbType.Float, 8)]
		public double UMPerHourSummary
		{
			get { return GetColumnDouble("UMPerHourSummary"); }
			set { SetColumnValueDirect("UMPerHourSummary", value); }
		}

		[DatabaseColumn("UMPerManHourSummary", SqlDbType.Float, 8)]
		public double UMPerManHourSummary
		{
			get { return GetColumnDouble("UMPerManHourSummary"); }
			set { SetColumnValueDirect("UMPerManHourSummary", value); }
		}

		[DatabaseColumn("UMPerEquipHourSummary", SqlDbType.Float, 8)]
		public double UMPerEquipHourSummary
		{
			get { return GetColumnDouble("UMPerEquipHourSummary"); }
			set { SetColumnValueDirect("UMPerEquipHourSummary", value); }
		}

		[DatabaseColumn("UserDefined1", SqlDbType.NVarChar, 255)]
		public string UserDefined1
		{
			get { return GetColumnString("UserDefined1"); }
			set { SetColumnValueDirect("UserDefined1", value); }
		}

		[DatabaseColumn("UserDefined2", SqlDbType.NVarChar, 255)]
		public string UserDefined2
		{
			get { return GetColumnString("UserDefined2"); }
			set { SetColumnValueDirect("UserDefined2", value); }
		}

		[DatabaseColumn("UserDefined3", SqlDbType.NVarChar, 255)]
		public string UserDefined3
		{
			get { return GetColumnString("UserDefined3"); }
			set { SetColumnValueDirect("UserDefined3", value); }
		}

		[DatabaseColumn("UserDefined4", SqlDbType.NVarChar, 255)]
		public string UserDefined4
		{
			get { return GetColumnString("UserDefined4"); }
			set { SetColumnValueDirect("UserDefined4", value); }
		}

		[DatabaseColumn("UserDefined5", SqlDbType.NVarChar, 255)]
		public string UserDefined5
		{
			get { return GetColumnString("UserDefined5"); }
			set { SetColumnValueDirect("UserDefined5", value); }
		}

		[DatabaseColumn("UserDefined6", SqlDbType.NVarChar, 255)]
		public string UserDefined6
		{
			get { return GetColumnString("UserDefined6"); }
			set { SetColumnValueDirect("UserDefined6", value); }
		}

		[DatabaseColumn("UserDefined7", SqlDbType.NVarChar, 255)]
		public string UserDefined7
		{
			get { return GetColumnString("UserDefined7"); }
			set { SetColumnValueDirect("UserDefined7", value); }
		}

		[DatabaseColumn("UserDefined8", SqlDbType.NVarChar, 255)]
		public string UserDefined8
		{
			get { return GetColumnString("UserDefined8"); }
			set { SetColumnValueDirect("UserDefined8", value); }
		}

		[DatabaseColumn("UserDefined9", SqlDbType.NVarChar, 255)]
		public string UserDefined9
		{
			get { return GetColumnString("UserDefined9"); }
			set { SetColumnValueDirect("UserDefined9", value); }
		}

		[DatabaseColumn("UserDefined10", SqlDbType.NVarChar, 255)]
		public string UserDefined10
		{
			get { return GetColumnString("UserDefined10"); }
			set { SetColumnValueDirect("UserDefined10", value); }
		}

		[DatabaseColumn("UserDefined11", SqlDbType.NVarChar, 255)]
		public string UserDefined11
		{
			get { return GetColumnString("UserDefined11"); }
			set { SetColumnValueDirect("UserDefined11", value); }
		}

		[DatabaseColumn("UserDefined12", SqlDbType.NVarChar, 255)]
		public string UserDefined12
		{
			get { return GetColumnString("UserDefined12"); }
			set { SetColumnValueDirect("UserDefined12", value); }
		}

		[DatabaseColumn("UserDefined13", SqlDbType.NVarChar, 255)]
		public string UserDefined13
		{
			get { return GetColumnString("UserDefined13"); }
			set { SetColumnValueDirect("UserDefined13", value); }
		}

		[DatabaseColumn("UserDefined14", SqlDbType.NVarChar, 255)]
		public string UserDefined14
		{
			get { return GetColumnString("UserDefined14"); }
			set { SetColumnValueDirect("UserDefined14", value); }
		}

		[DatabaseColumn("UserDefined15", SqlDbType.NVarChar, 255)]
		public string UserDefined15
		{
			get { return GetColumnString("UserDefined15"); }
			set { SetColumnValueDirect("UserDefined15", value); }
		}

		/// <summary>The as-built choice by name (a CostItem.AllowAsBuiltChoices member).</summary>
		public string AllowAsBuiltChoice
		{
			get { return Enum.GetName(typeof(AllowAsBuiltChoices), (AllowAsBuiltChoices)AllowAsBuiltChoiceId); }
		}
	}
}
