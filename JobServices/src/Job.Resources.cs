using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The job's settings the resources read: shifts and wage scales, maintenance labour,
	/// mobilization dates, taxes, benchmark flag colours, access.
	/// </summary>
	public partial class Job
	{
		[DatabaseColumn("Description", SqlDbType.NVarChar, 255)]
		public string Description { get { return GetColumnString("Description"); } set { SetColumnValueDirect("Description", value); } }

		[DatabaseColumn("DefaultMaintenanceLaborAssemblyUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid DefaultMaintenanceLaborAssemblyUID { get { return GetColumnGuid("DefaultMaintenanceLaborAssemblyUID"); } set { SetColumnValueDirect("DefaultMaintenanceLaborAssemblyUID", value); } }

		[DatabaseColumn("DefaultMaintenanceLaborAssemblyCode", SqlDbType.NVarChar, 50)]
		public string DefaultMaintenanceLaborAssemblyCode { get { return GetColumnString("DefaultMaintenanceLaborAssemblyCode"); } set { SetColumnValueDirect("DefaultMaintenanceLaborAssemblyCode", value); } }

		[DatabaseColumn("AutoCalcMaintenanceLaborManHours", SqlDbType.Bit, 1)]
		public bool AutoCalcMaintenanceLaborManHours { get { return GetColumnBool("AutoCalcMaintenanceLaborManHours"); } set { SetColumnValueDirect("AutoCalcMaintenanceLaborManHours", value); } }

		[DatabaseColumn("WorkHoursPerShift", SqlDbType.Float, 8)]
		public double WorkHoursPerShift { get { return GetColumnDouble("WorkHoursPerShift"); } set { SetColumnValueDirect("WorkHoursPerShift", value); } }

		[DatabaseColumn("PayHoursPerShift", SqlDbType.Float, 8)]
		public double PayHoursPerShift { get { return GetColumnDouble("PayHoursPerShift"); } set { SetColumnValueDirect("PayHoursPerShift", value); } }

		[DatabaseColumn("ShiftsPerDay", SqlDbType.Float, 8)]
		public double ShiftsPerDay { get { return GetColumnDouble("ShiftsPerDay"); } set { SetColumnValueDirect("ShiftsPerDay", value); } }

		[DatabaseColumn("DaysPerWeek", SqlDbType.Float, 8)]
		public double DaysPerWeek { get { return GetColumnDouble("DaysPerWeek"); } set { SetColumnValueDirect("DaysPerWeek", value); } }

		[DatabaseColumn("WageScale1", SqlDbType.Float, 8)]
		public double WageScale1 { get { return GetColumnDouble("WageScale1"); } set { SetColumnValueDirect("WageScale1", value); } }

		[DatabaseColumn("WageScale2", SqlDbType.Float, 8)]
		public double WageScale2 { get { return GetColumnDouble("WageScale2"); } set { SetColumnValueDirect("WageScale2", value); } }

		[DatabaseColumn("OptMobilizationStartDate", SqlDbType.DateTime, 8)]
		public DateTime OptMobilizationStartDate { get { return GetColumnDateTime("OptMobilizationStartDate"); } set { SetColumnValueDirect("OptMobilizationStartDate", value); } }

		[DatabaseColumn("OptDemobilizationEndDate", SqlDbType.DateTime, 8)]
		public DateTime OptDemobilizationEndDate { get { return GetColumnDateTime("OptDemobilizationEndDate"); } set { SetColumnValueDirect("OptDemobilizationEndDate", value); } }

		[DatabaseColumn("IsScheduleTags", SqlDbType.Bit, 1)]
		public bool IsScheduleTags { get { return GetColumnBool("IsScheduleTags"); } set { SetColumnValueDirect("IsScheduleTags", value); } }

		[DatabaseColumn("RestrictAccess", SqlDbType.Bit, 1)]
		public bool RestrictAccess { get { return GetColumnBool("RestrictAccess"); } set { SetColumnValueDirect("RestrictAccess", value); } }

		[DatabaseColumn("IsTemplate", SqlDbType.Bit, 1)]
		public bool IsTemplate { get { return GetColumnBool("IsTemplate"); } set { SetColumnValueDirect("IsTemplate", value); } }

		[DatabaseColumn("IsSnapshot", SqlDbType.Bit, 1)]
		public bool IsSnapshot { get { return GetColumnBool("IsSnapshot"); } set { SetColumnValueDirect("IsSnapshot", value); } }

		[DatabaseColumn("NeedsSuppliesCostsShuffle", SqlDbType.Bit, 1)]
		public bool NeedsSuppliesCostsShuffle { get { return GetColumnBool("NeedsSuppliesCostsShuffle"); } set { SetColumnValueDirect("NeedsSuppliesCostsShuffle", value); } }

		[DatabaseColumn("StandardTax", SqlDbType.Float, 8)]
		public double StandardTax { get { return GetColumnDouble("StandardTax"); } set { SetColumnValueDirect("StandardTax", value); } }

		[DatabaseColumn("BenchmarkFlagColorLow", SqlDbType.Int, 4)]
		public int BenchmarkFlagColorLow { get { return GetColumnInt("BenchmarkFlagColorLow"); } set { SetColumnValueDirect("BenchmarkFlagColorLow", value); } }

		[DatabaseColumn("BenchmarkFlagColorMed", SqlDbType.Int, 4)]
		public int BenchmarkFlagColorMed { get { return GetColumnInt("BenchmarkFlagColorMed"); } set { SetColumnValueDirect("BenchmarkFlagColorMed", value); } }

		[DatabaseColumn("BenchmarkFlagColorHigh", SqlDbType.Int, 4)]
		public int BenchmarkFlagColorHigh { get { return GetColumnInt("BenchmarkFlagColorHigh"); } set { SetColumnValueDirect("BenchmarkFlagColorHigh", value); } }

		/// <summary>The UID of the job's default currency; Guid.Empty when it has none.</summary>
		[DatabaseColumn("DefaultCurrencyUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, FactoryName = UnitConversionServices.CurrencyFactory.kFactoryName)]
		public Guid DefaultCurrencyUID
		{
			get
			{
				UnitConversionServices.Currency currency = UnitConversionServices.CurrencyFactory.GetFactory().GetDefaultCurrency(this);
				return (currency == null ? Guid.Empty : currency.UID);
			}
		}

		/// <summary>
		/// The job of that code, loaded (unlocked) when it was not; null when it could not be.
		/// isSilent and isReadOnly as for Load.
		/// </summary>
		public static Job LoadJob(string code, bool isSilent, bool isReadOnly)
		{
			Job job = JobFactory.GetFactory().GetJob(code);
			job.Load(isSilent, isReadOnly, false);
			return (job.IsLoaded ? job : null);
		}

		/// <summary>The code of the job as shown to the user.</summary>
		public static string GetReadableCode(Job job)
		{
			return job.ReadableCode;
		}
	}
}
