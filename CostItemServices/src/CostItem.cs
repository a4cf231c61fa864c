using System;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// A line of a job's cost breakdown: its quantity, unit of measure, resources and the costs
	/// that roll up from them. Job progress tracks each one as a leg.
	/// </summary>
	public partial class CostItem : BusinessObject
	{
		#region Enumerations

		/// <summary>
		/// The production measure that drives a cost item's schedule. Job progress stores the same
		/// numbers in ProgressItem.ProductionDriver; the other spellings that callers use share
		/// the values.
		/// </summary>
		public enum ProductionDrivers
		{
			_Quantity = 0,
			DaysPerUM = 1,
			UMPerEquipHour = 2,
			EquipHoursPerUM = 4,
			HoursPerUM = 6,
			ManHoursPerUM = 8,
			ShiftsPerUM = 10,
			UMPerDay = 11,
			UMPerHour = 12,
			UMPerManHour = 13,
			UMPerShift = 14,
			_Mob_Equip_Count_Per_Quantity = 15,

			DaysPerLaborUnit = DaysPerUM,
			LaborUnitPerEquipmentHour = UMPerEquipHour,
			EquipmentHoursPerLaborUnit = EquipHoursPerUM,
			HoursPerLaborUnit = HoursPerUM,
			ManHoursPerLaborUnit = ManHoursPerUM,
			ShiftsPerLaborUnit = ShiftsPerUM,
			LaborUnitPerDay = UMPerDay,
			LaborUnitPerHour = UMPerHour,
			LaborUnitPerManHour = UMPerManHour,
			LaborUnitPerShift = UMPerShift,

			_UM_Per_Equip_Hour = UMPerEquipHour,
			_Equip_Hours_Per_Quantity = EquipHoursPerUM,
			_Crew_Hours_Per_Quantity = HoursPerUM,
			_Labor_Hours_Per_Quantity = ManHoursPerUM,
			_Equip_Shifts_Per_Quantity = ShiftsPerUM,
			_UM_Per_Crew_Hour = UMPerHour,
			_UM_Per_Labor_Hour = UMPerManHour,
			_UM_Per_Equip_Shift = UMPerShift,
		}

		/// <summary>
		/// What as-built data (costs, progress) may be recorded against a cost item's leg.
		/// </summary>
		public enum AllowAsBuiltChoices
		{
			None = 0,
			CostsOnly = 1,
			ProgressOnly = 2,
			CostsAndProgress = 3,

			Costs = CostsOnly,
			Progress = ProgressOnly,
			All = CostsAndProgress,
			MANUALLY = CostsAndProgress,
			AllowAsBuiltByDefault = CostsAndProgress,
		}

		#endregion

		public CostItem()
		{
		}

		protected internal CostItem(Job job, BusinessObjectFactory factory)
			: base(job, factory)
		{
		}

		protected internal CostItem(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}
}
