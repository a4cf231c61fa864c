using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The job's properties the Job Properties dialog shows and edits: the job's place and parties,
	/// bid, shifts, goals, billing markups, tracking, cash flow, schedule, options and benchmark
	/// settings.
	/// </summary>
	public partial class Job
	{
		[DatabaseColumn("StatusUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid StatusUID { get { return GetColumnGuid("StatusUID"); } set { SetColumnValueDirect("StatusUID", value); } }

		[DatabaseColumn("Notes", SqlDbType.NVarChar, 4000)]
		public string Notes { get { return GetColumnString("Notes"); } set { SetColumnValueDirect("Notes", value); } }

		[DatabaseColumn("IsAutoSaveEnabled", SqlDbType.Bit, 1)]
		public bool IsAutoSaveEnabled { get { return GetColumnBool("IsAutoSaveEnabled"); } set { SetColumnValueDirect("IsAutoSaveEnabled", value); } }

		[DatabaseColumn("AutoArchiveFilename", SqlDbType.NVarChar, 255)]
		public string AutoArchiveFilename { get { return GetColumnString("AutoArchiveFilename"); } set { SetColumnValueDirect("AutoArchiveFilename", value); } }

		[DatabaseColumn("IsProtectionEnabled", SqlDbType.Bit, 1)]
		public bool IsProtectionEnabled { get { return GetColumnBool("IsProtectionEnabled"); } set { SetColumnValueDirect("IsProtectionEnabled", value); } }

		[DatabaseColumn("AllowAccessBidWizard", SqlDbType.Bit, 1)]
		public bool AllowAccessBidWizard { get { return GetColumnBool("AllowAccessBidWizard"); } set { SetColumnValueDirect("AllowAccessBidWizard", value); } }

		[DatabaseColumn("ProtectionPassword", SqlDbType.NVarChar, 100)]
		public string ProtectionPassword { get { return GetColumnString("ProtectionPassword"); } set { SetColumnValueDirect("ProtectionPassword", value); } }

		[DatabaseColumn("CreatorUserName", SqlDbType.NVarChar, 100)]
		public string CreatorUserName { get { return GetColumnString("CreatorUserName"); } set { SetColumnValueDirect("CreatorUserName", value); } }

		[DatabaseColumn("LastSaved", SqlDbType.DateTime, 8)]
		public DateTime LastSaved { get { return GetColumnDateTime("LastSaved"); } set { SetColumnValueDirect("LastSaved", value); } }

		[DatabaseColumn("SourceJobCode", SqlDbType.NVarChar, 100)]
		public string SourceJobCode { get { return GetColumnString("SourceJobCode"); } set { SetColumnValueDirect("SourceJobCode", value); } }

		[DatabaseColumn("Location", SqlDbType.NVarChar, 100)]
		public string Location { get { return GetColumnString("Location"); } set { SetColumnValueDirect("Location", value); } }

		[DatabaseColumn("City", SqlDbType.NVarChar, 100)]
		public string City { get { return GetColumnString("City"); } set { SetColumnValueDirect("City", value); } }

		[DatabaseColumn("County", SqlDbType.NVarChar, 100)]
		public string County { get { return GetColumnString("County"); } set { SetColumnValueDirect("County", value); } }

		[DatabaseColumn("Country", SqlDbType.NVarChar, 100)]
		public string Country { get { return GetColumnString("Country"); } set { SetColumnValueDirect("Country", value); } }

		[DatabaseColumn("State", SqlDbType.NVarChar, 100)]
		public string State { get { return GetColumnString("State"); } set { SetColumnValueDirect("State", value); } }

		[DatabaseColumn("Latitude", SqlDbType.Float, 8)]
		public double Latitude { get { return GetColumnDouble("Latitude"); } set { SetColumnValueDirect("Latitude", value); } }

		[DatabaseColumn("Longitude", SqlDbType.Float, 8)]
		public double Longitude { get { return GetColumnDouble("Longitude"); } set { SetColumnValueDirect("Longitude", value); } }

		[DatabaseColumn("Type", SqlDbType.NVarChar, 100)]
		public string Type { get { return GetColumnString("Type"); } set { SetColumnValueDirect("Type", value); } }

		[DatabaseColumn("EngineerUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ContactFactory")]
		public Guid EngineerUID { get { return GetColumnGuid("EngineerUID"); } set { SetColumnValueDirect("EngineerUID", value); } }

		[DatabaseColumn("OwnerUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ContactFactory")]
		public Guid OwnerUID { get { return GetColumnGuid("OwnerUID"); } set { SetColumnValueDirect("OwnerUID", value); } }

		[DatabaseColumn("ArchitectUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ContactFactory")]
		public Guid ArchitectUID { get { return GetColumnGuid("ArchitectUID"); } set { SetColumnValueDirect("ArchitectUID", value); } }

		[DatabaseColumn("ContractDuration", SqlDbType.Float, 8)]
		public double ContractDuration { get { return GetColumnDouble("ContractDuration"); } set { SetColumnValueDirect("ContractDuration", value); } }

		[DatabaseColumn("TimeMeasure", SqlDbType.NVarChar, 100)]
		public string TimeMeasure { get { return GetColumnString("TimeMeasure"); } set { SetColumnValueDirect("TimeMeasure", value); } }

		[DatabaseColumn("FcastStart", SqlDbType.DateTime, 8)]
		public DateTime FcastStart { get { return GetColumnDateTime("FcastStart"); } set { SetColumnValueDirect("FcastStart", value); } }

		[DatabaseColumn("FcastFinish", SqlDbType.DateTime, 8)]
		public DateTime FcastFinish { get { return GetColumnDateTime("FcastFinish"); } set { SetColumnValueDirect("FcastFinish", value); } }

		[DatabaseColumn("Duration", SqlDbType.Float, 8)]
		public double Duration { get { return GetColumnDouble("Duration"); } set { SetColumnValueDirect("Duration", value); } }

		[DatabaseColumn("BidDate", SqlDbType.DateTime, 8)]
		public DateTime BidDate { get { return GetColumnDateTime("BidDate"); } set { SetColumnValueDirect("BidDate", value); } }

		[DatabaseColumn("BidTime", SqlDbType.NVarChar, 100)]
		public string BidTime { get { return GetColumnString("BidTime"); } set { SetColumnValueDirect("BidTime", value); } }

		[DatabaseColumn("EstimatorUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid EstimatorUID { get { return GetColumnGuid("EstimatorUID"); } set { SetColumnValueDirect("EstimatorUID", value); } }

		[DatabaseColumn("BidLocation", SqlDbType.NVarChar, 100)]
		public string BidLocation { get { return GetColumnString("BidLocation"); } set { SetColumnValueDirect("BidLocation", value); } }

		[DatabaseColumn("OwnersEstimate", SqlDbType.Float, 8)]
		public double OwnersEstimate { get { return GetColumnDouble("OwnersEstimate"); } set { SetColumnValueDirect("OwnersEstimate", value); } }

		[DatabaseColumn("OpeningType", SqlDbType.NVarChar, 100)]
		public string OpeningType { get { return GetColumnString("OpeningType"); } set { SetColumnValueDirect("OpeningType", value); } }

		[DatabaseColumn("ProposalType", SqlDbType.NVarChar, 100)]
		public string ProposalType { get { return GetColumnString("ProposalType"); } set { SetColumnValueDirect("ProposalType", value); } }

		[DatabaseColumn("PlanHolders", SqlDbType.NVarChar, 255)]
		public string PlanHolders { get { return GetColumnString("PlanHolders"); } set { SetColumnValueDirect("PlanHolders", value); } }

		[DatabaseColumn("LiquidDamages", SqlDbType.Float, 8)]
		public double LiquidDamages { get { return GetColumnDouble("LiquidDamages"); } set { SetColumnValueDirect("LiquidDamages", value); } }

		[DatabaseColumn("UMUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public Guid UMUID { get { return GetColumnGuid("UMUID"); } set { SetColumnValueDirect("UMUID", value); } }

		[DatabaseColumn("RFQContactUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ContactFactory")]
		public Guid RFQContactUID { get { return GetColumnGuid("RFQContactUID"); } set { SetColumnValueDirect("RFQContactUID", value); } }

		[DatabaseColumn("WageScale3", SqlDbType.Float, 8)]
		public double WageScale3 { get { return GetColumnDouble("WageScale3"); } set { SetColumnValueDirect("WageScale3", value); } }

		[DatabaseColumn("PayItemLocked", SqlDbType.Bit, 1)]
		public bool PayItemLocked { get { return GetColumnBool("PayItemLocked"); } set { SetColumnValueDirect("PayItemLocked", value); } }

		[DatabaseColumn("PricePrecision", SqlDbType.Int, 4)]
		public int PricePrecision { get { return GetColumnInt("PricePrecision"); } set { SetColumnValueDirect("PricePrecision", value); } }

		[DatabaseColumn("TrackingChanges", SqlDbType.Bit, 1)]
		public bool TrackingChanges { get { return GetColumnBool("TrackingChanges"); } set { SetColumnValueDirect("TrackingChanges", value); } }

		[DatabaseColumn("IsQuantityFlagActive", SqlDbType.Bit, 1)]
		public bool IsQuantityFlagActive { get { return GetColumnBool("IsQuantityFlagActive"); } set { SetColumnValueDirect("IsQuantityFlagActive", value); } }

		[DatabaseColumn("IsMaintainingCBSStructure", SqlDbType.Bit, 1)]
		public bool IsMaintainingCBSStructure { get { return GetColumnBool("IsMaintainingCBSStructure"); } set { SetColumnValueDirect("IsMaintainingCBSStructure", value); } }

		[DatabaseColumn("MaintainCBSLevel", SqlDbType.Int, 4)]
		public int MaintainCBSLevel { get { return GetColumnInt("MaintainCBSLevel"); } set { SetColumnValueDirect("MaintainCBSLevel", value); } }

		[DatabaseColumn("IsChangeDaysWhenManCountChanges", SqlDbType.Bit, 1)]
		public bool IsChangeDaysWhenManCountChanges { get { return GetColumnBool("IsChangeDaysWhenManCountChanges"); } set { SetColumnValueDirect("IsChangeDaysWhenManCountChanges", value); } }

		[DatabaseColumn("PreserveOriginalDataSource", SqlDbType.Bit, 1)]
		public bool PreserveOriginalDataSource { get { return GetColumnBool("PreserveOriginalDataSource"); } set { SetColumnValueDirect("PreserveOriginalDataSource", value); } }

		[DatabaseColumn("CertificationAuthorityUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid CertificationAuthorityUID { get { return GetColumnGuid("CertificationAuthorityUID"); } set { SetColumnValueDirect("CertificationAuthorityUID", value); } }

		[DatabaseColumn("MBE", SqlDbType.Float, 8)]
		public double MBE { get { return GetColumnDouble("MBE"); } set { SetColumnValueDirect("MBE", value); } }

		[DatabaseColumn("WBE", SqlDbType.Float, 8)]
		public double WBE { get { return GetColumnDouble("WBE"); } set { SetColumnValueDirect("WBE", value); } }

		[DatabaseColumn("DBE", SqlDbType.Float, 8)]
		public double DBE { get { return GetColumnDouble("DBE"); } set { SetColumnValueDirect("DBE", value); } }

		[DatabaseColumn("OBE1", SqlDbType.Float, 8)]
		public double OBE1 { get { return GetColumnDouble("OBE1"); } set { SetColumnValueDirect("OBE1", value); } }

		[DatabaseColumn("OBE2", SqlDbType.Float, 8)]
		public double OBE2 { get { return GetColumnDouble("OBE2"); } set { SetColumnValueDirect("OBE2", value); } }

		[DatabaseColumn("OBE3", SqlDbType.Float, 8)]
		public double OBE3 { get { return GetColumnDouble("OBE3"); } set { SetColumnValueDirect("OBE3", value); } }

		[DatabaseColumn("OBE4", SqlDbType.Float, 8)]
		public double OBE4 { get { return GetColumnDouble("OBE4"); } set { SetColumnValueDirect("OBE4", value); } }

		[DatabaseColumn("OBE5", SqlDbType.Float, 8)]
		public double OBE5 { get { return GetColumnDouble("OBE5"); } set { SetColumnValueDirect("OBE5", value); } }

		[DatabaseColumn("OBE6", SqlDbType.Float, 8)]
		public double OBE6 { get { return GetColumnDouble("OBE6"); } set { SetColumnValueDirect("OBE6", value); } }

		[DatabaseColumn("OBE7", SqlDbType.Float, 8)]
		public double OBE7 { get { return GetColumnDouble("OBE7"); } set { SetColumnValueDirect("OBE7", value); } }

		[DatabaseColumn("BillingMarkupLabor", SqlDbType.Float, 8)]
		public double BillingMarkupLabor { get { return GetColumnDouble("BillingMarkupLabor"); } set { SetColumnValueDirect("BillingMarkupLabor", value); } }

		[DatabaseColumn("BillingMarkupOwnedEquip", SqlDbType.Float, 8)]
		public double BillingMarkupOwnedEquip { get { return GetColumnDouble("BillingMarkupOwnedEquip"); } set { SetColumnValueDirect("BillingMarkupOwnedEquip", value); } }

		[DatabaseColumn("BillingMarkupRentedEquip", SqlDbType.Float, 8)]
		public double BillingMarkupRentedEquip { get { return GetColumnDouble("BillingMarkupRentedEquip"); } set { SetColumnValueDirect("BillingMarkupRentedEquip", value); } }

		[DatabaseColumn("BillingMarkupMaterial", SqlDbType.Float, 8)]
		public double BillingMarkupMaterial { get { return GetColumnDouble("BillingMarkupMaterial"); } set { SetColumnValueDirect("BillingMarkupMaterial", value); } }

		[DatabaseColumn("BillingMarkupInstalledEquip", SqlDbType.Float, 8)]
		public double BillingMarkupInstalledEquip { get { return GetColumnDouble("BillingMarkupInstalledEquip"); } set { SetColumnValueDirect("BillingMarkupInstalledEquip", value); } }

		[DatabaseColumn("BillingMarkupSupply", SqlDbType.Float, 8)]
		public double BillingMarkupSupply { get { return GetColumnDouble("BillingMarkupSupply"); } set { SetColumnValueDirect("BillingMarkupSupply", value); } }

		[DatabaseColumn("BillingMarkupUnique", SqlDbType.Float, 8)]
		public double BillingMarkupUnique { get { return GetColumnDouble("BillingMarkupUnique"); } set { SetColumnValueDirect("BillingMarkupUnique", value); } }

		[DatabaseColumn("BillingMarkupSubcontract", SqlDbType.Float, 8)]
		public double BillingMarkupSubcontract { get { return GetColumnDouble("BillingMarkupSubcontract"); } set { SetColumnValueDirect("BillingMarkupSubcontract", value); } }

		[DatabaseColumn("BillingMarkupAdHoc", SqlDbType.Float, 8)]
		public double BillingMarkupAdHoc { get { return GetColumnDouble("BillingMarkupAdHoc"); } set { SetColumnValueDirect("BillingMarkupAdHoc", value); } }

		[DatabaseColumn("IsTrackingByAccount", SqlDbType.Bit, 1)]
		public bool IsTrackingByAccount { get { return GetColumnBool("IsTrackingByAccount"); } set { SetColumnValueDirect("IsTrackingByAccount", value); } }

		[DatabaseColumn("IsUsingPhaseCodes", SqlDbType.Bit, 1)]
		public bool IsUsingPhaseCodes { get { return GetColumnBool("IsUsingPhaseCodes"); } set { SetColumnValueDirect("IsUsingPhaseCodes", value); } }

		[DatabaseColumn("IsUsingCbsCodes", SqlDbType.Bit, 1)]
		public bool IsUsingCbsCodes { get { return GetColumnBool("IsUsingCbsCodes"); } set { SetColumnValueDirect("IsUsingCbsCodes", value); } }

		[DatabaseColumn("IsPhaseCodeReadOnlyWhenAsBuilt", SqlDbType.Bit, 1)]
		public bool IsPhaseCodeReadOnlyWhenAsBuilt { get { return GetColumnBool("IsPhaseCodeReadOnlyWhenAsBuilt"); } set { SetColumnValueDirect("IsPhaseCodeReadOnlyWhenAsBuilt", value); } }

		[DatabaseColumn("IsPhaseCodeAutoGenerated", SqlDbType.Bit, 1)]
		public bool IsPhaseCodeAutoGenerated { get { return GetColumnBool("IsPhaseCodeAutoGenerated"); } set { SetColumnValueDirect("IsPhaseCodeAutoGenerated", value); } }

		[DatabaseColumn("PhaseCodeStartingNumber", SqlDbType.Int, 4)]
		public int PhaseCodeStartingNumber { get { return GetColumnInt("PhaseCodeStartingNumber"); } set { SetColumnValueDirect("PhaseCodeStartingNumber", value); } }

		[DatabaseColumn("IsPercentCompleteByCostContribution", SqlDbType.Bit, 1)]
		public bool IsPercentCompleteByCostContribution { get { return GetColumnBool("IsPercentCompleteByCostContribution"); } set { SetColumnValueDirect("IsPercentCompleteByCostContribution", value); } }

		[DatabaseColumn("IsPercentCompleteByManHourContribution", SqlDbType.Bit, 1)]
		public bool IsPercentCompleteByManHourContribution { get { return GetColumnBool("IsPercentCompleteByManHourContribution"); } set { SetColumnValueDirect("IsPercentCompleteByManHourContribution", value); } }

		[DatabaseColumn("IsUsingPlugDaysForPlannedProduction", SqlDbType.Bit, 1)]
		public bool IsUsingPlugDaysForPlannedProduction { get { return GetColumnBool("IsUsingPlugDaysForPlannedProduction"); } set { SetColumnValueDirect("IsUsingPlugDaysForPlannedProduction", value); } }

		[DatabaseColumn("IsTrackingAllowedForAnyItem", SqlDbType.Bit, 1)]
		public bool IsTrackingAllowedForAnyItem { get { return GetColumnBool("IsTrackingAllowedForAnyItem"); } set { SetColumnValueDirect("IsTrackingAllowedForAnyItem", value); } }

		[DatabaseColumn("IsTrackingAllowedBasedOnItemSettings", SqlDbType.Bit, 1)]
		public bool IsTrackingAllowedBasedOnItemSettings { get { return GetColumnBool("IsTrackingAllowedBasedOnItemSettings"); } set { SetColumnValueDirect("IsTrackingAllowedBasedOnItemSettings", value); } }

		[DatabaseColumn("IsPercentCompleteByCurrentEstimate", SqlDbType.Bit, 1)]
		public bool IsPercentCompleteByCurrentEstimate { get { return GetColumnBool("IsPercentCompleteByCurrentEstimate"); } set { SetColumnValueDirect("IsPercentCompleteByCurrentEstimate", value); } }

		[DatabaseColumn("IsPercentCompleteByCurrentBudget", SqlDbType.Bit, 1)]
		public bool IsPercentCompleteByCurrentBudget { get { return GetColumnBool("IsPercentCompleteByCurrentBudget"); } set { SetColumnValueDirect("IsPercentCompleteByCurrentBudget", value); } }

		[DatabaseColumn("IsEarnedToDateValueCappedByBudget", SqlDbType.Bit, 1)]
		public bool IsEarnedToDateValueCappedByBudget { get { return GetColumnBool("IsEarnedToDateValueCappedByBudget"); } set { SetColumnValueDirect("IsEarnedToDateValueCappedByBudget", value); } }

		[DatabaseColumn("IsForecastMethodRestrictionAllowed", SqlDbType.Bit, 1)]
		public bool IsForecastMethodRestrictionAllowed { get { return GetColumnBool("IsForecastMethodRestrictionAllowed"); } set { SetColumnValueDirect("IsForecastMethodRestrictionAllowed", value); } }

		[DatabaseColumn("ExcludeForecastItemFuelAccountCost", SqlDbType.Bit, 1)]
		public bool ExcludeForecastItemFuelAccountCost { get { return GetColumnBool("ExcludeForecastItemFuelAccountCost"); } set { SetColumnValueDirect("ExcludeForecastItemFuelAccountCost", value); } }

		[DatabaseColumn("CostContributionWeightedBy", SqlDbType.NVarChar, 100)]
		public string CostContributionWeightedBy { get { return GetColumnString("CostContributionWeightedBy"); } set { SetColumnValueDirect("CostContributionWeightedBy", value); } }

		[DatabaseColumn("ManHourContributionWeightedBy", SqlDbType.NVarChar, 100)]
		public string ManHourContributionWeightedBy { get { return GetColumnString("ManHourContributionWeightedBy"); } set { SetColumnValueDirect("ManHourContributionWeightedBy", value); } }

		[DatabaseColumn("ExcludeMaintenanceFromPlannedManHours", SqlDbType.Bit, 1)]
		public bool ExcludeMaintenanceFromPlannedManHours { get { return GetColumnBool("ExcludeMaintenanceFromPlannedManHours"); } set { SetColumnValueDirect("ExcludeMaintenanceFromPlannedManHours", value); } }

		[DatabaseColumn("IsManHourRollUpBySummation", SqlDbType.Bit, 1)]
		public bool IsManHourRollUpBySummation { get { return GetColumnBool("IsManHourRollUpBySummation"); } set { SetColumnValueDirect("IsManHourRollUpBySummation", value); } }

		[DatabaseColumn("IsSchedulePlugDaysAlways", SqlDbType.Bit, 1)]
		public bool IsSchedulePlugDaysAlways { get { return GetColumnBool("IsSchedulePlugDaysAlways"); } set { SetColumnValueDirect("IsSchedulePlugDaysAlways", value); } }

		[DatabaseColumn("IsScheduleRollUpPlugDaysAutoCalculate", SqlDbType.Bit, 1)]
		public bool IsScheduleRollUpPlugDaysAutoCalculate { get { return GetColumnBool("IsScheduleRollUpPlugDaysAutoCalculate"); } set { SetColumnValueDirect("IsScheduleRollUpPlugDaysAutoCalculate", value); } }

		[DatabaseColumn("IsScheduleRollUpPlugDaysLongest", SqlDbType.Bit, 1)]
		public bool IsScheduleRollUpPlugDaysLongest { get { return GetColumnBool("IsScheduleRollUpPlugDaysLongest"); } set { SetColumnValueDirect("IsScheduleRollUpPlugDaysLongest", value); } }

		[DatabaseColumn("IsScheduleRollUpPlugDaysTotal", SqlDbType.Bit, 1)]
		public bool IsScheduleRollUpPlugDaysTotal { get { return GetColumnBool("IsScheduleRollUpPlugDaysTotal"); } set { SetColumnValueDirect("IsScheduleRollUpPlugDaysTotal", value); } }

		[DatabaseColumn("IsScheduleRelations", SqlDbType.Bit, 1)]
		public bool IsScheduleRelations { get { return GetColumnBool("IsScheduleRelations"); } set { SetColumnValueDirect("IsScheduleRelations", value); } }

		[DatabaseColumn("IsScheduleRelationsFromEstimate", SqlDbType.Bit, 1)]
		public bool IsScheduleRelationsFromEstimate { get { return GetColumnBool("IsScheduleRelationsFromEstimate"); } set { SetColumnValueDirect("IsScheduleRelationsFromEstimate", value); } }

		[DatabaseColumn("IsScheduleRelationsFromPrimavera", SqlDbType.Bit, 1)]
		public bool IsScheduleRelationsFromPrimavera { get { return GetColumnBool("IsScheduleRelationsFromPrimavera"); } set { SetColumnValueDirect("IsScheduleRelationsFromPrimavera", value); } }

		[DatabaseColumn("CanScheduleCreateCostItems", SqlDbType.Bit, 1)]
		public bool CanScheduleCreateCostItems { get { return GetColumnBool("CanScheduleCreateCostItems"); } set { SetColumnValueDirect("CanScheduleCreateCostItems", value); } }

		[DatabaseColumn("ScheduleDurationTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleDurationTypeText { get { return GetColumnString("ScheduleDurationTypeText"); } set { SetColumnValueDirect("ScheduleDurationTypeText", value); } }

		[DatabaseColumn("IsScheduleID", SqlDbType.Bit, 1)]
		public bool IsScheduleID { get { return GetColumnBool("IsScheduleID"); } set { SetColumnValueDirect("IsScheduleID", value); } }

		[DatabaseColumn("IsScheduleIDFromPrimavera", SqlDbType.Bit, 1)]
		public bool IsScheduleIDFromPrimavera { get { return GetColumnBool("IsScheduleIDFromPrimavera"); } set { SetColumnValueDirect("IsScheduleIDFromPrimavera", value); } }

		[DatabaseColumn("IsScheduleJobStartDate", SqlDbType.Bit, 1)]
		public bool IsScheduleJobStartDate { get { return GetColumnBool("IsScheduleJobStartDate"); } set { SetColumnValueDirect("IsScheduleJobStartDate", value); } }

		[DatabaseColumn("IsScheduleSuspendedItems", SqlDbType.Bit, 1)]
		public bool IsScheduleSuspendedItems { get { return GetColumnBool("IsScheduleSuspendedItems"); } set { SetColumnValueDirect("IsScheduleSuspendedItems", value); } }

		[DatabaseColumn("IsScheduleSuperiors", SqlDbType.Bit, 1)]
		public bool IsScheduleSuperiors { get { return GetColumnBool("IsScheduleSuperiors"); } set { SetColumnValueDirect("IsScheduleSuperiors", value); } }

		[DatabaseColumn("IsScheduleResourcesUsingPlugDays", SqlDbType.Bit, 1)]
		public bool IsScheduleResourcesUsingPlugDays { get { return GetColumnBool("IsScheduleResourcesUsingPlugDays"); } set { SetColumnValueDirect("IsScheduleResourcesUsingPlugDays", value); } }

		[DatabaseColumn("IsScheduleResourcesAccountCodes", SqlDbType.Bit, 1)]
		public bool IsScheduleResourcesAccountCodes { get { return GetColumnBool("IsScheduleResourcesAccountCodes"); } set { SetColumnValueDirect("IsScheduleResourcesAccountCodes", value); } }

		[DatabaseColumn("IsScheduleResourcesAll", SqlDbType.Bit, 1)]
		public bool IsScheduleResourcesAll { get { return GetColumnBool("IsScheduleResourcesAll"); } set { SetColumnValueDirect("IsScheduleResourcesAll", value); } }

		[DatabaseColumn("IsScheduleResourcesScheduled", SqlDbType.Bit, 1)]
		public bool IsScheduleResourcesScheduled { get { return GetColumnBool("IsScheduleResourcesScheduled"); } set { SetColumnValueDirect("IsScheduleResourcesScheduled", value); } }

		[DatabaseColumn("IsScheduleResourcesNone", SqlDbType.Bit, 1)]
		public bool IsScheduleResourcesNone { get { return GetColumnBool("IsScheduleResourcesNone"); } set { SetColumnValueDirect("IsScheduleResourcesNone", value); } }

		[DatabaseColumn("ScheduleLaborTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleLaborTypeText { get { return GetColumnString("ScheduleLaborTypeText"); } set { SetColumnValueDirect("ScheduleLaborTypeText", value); } }

		[DatabaseColumn("ScheduleConstructionEquipmentTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleConstructionEquipmentTypeText { get { return GetColumnString("ScheduleConstructionEquipmentTypeText"); } set { SetColumnValueDirect("ScheduleConstructionEquipmentTypeText", value); } }

		[DatabaseColumn("ScheduleRentedConstructionEquipmentTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleRentedConstructionEquipmentTypeText { get { return GetColumnString("ScheduleRentedConstructionEquipmentTypeText"); } set { SetColumnValueDirect("ScheduleRentedConstructionEquipmentTypeText", value); } }

		[DatabaseColumn("ScheduleInstalledMaterialTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleInstalledMaterialTypeText { get { return GetColumnString("ScheduleInstalledMaterialTypeText"); } set { SetColumnValueDirect("ScheduleInstalledMaterialTypeText", value); } }

		[DatabaseColumn("ScheduleInstalledEquipmentTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleInstalledEquipmentTypeText { get { return GetColumnString("ScheduleInstalledEquipmentTypeText"); } set { SetColumnValueDirect("ScheduleInstalledEquipmentTypeText", value); } }

		[DatabaseColumn("ScheduleSuppliesTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleSuppliesTypeText { get { return GetColumnString("ScheduleSuppliesTypeText"); } set { SetColumnValueDirect("ScheduleSuppliesTypeText", value); } }

		[DatabaseColumn("ScheduleUniqueTypeText", SqlDbType.NVarChar, 100)]
		public string ScheduleUniqueTypeText { get { return GetColumnString("ScheduleUniqueTypeText"); } set { SetColumnValueDirect("ScheduleUniqueTypeText", value); } }

		[DatabaseColumn("IsScheduleLaborCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleLaborCosts { get { return GetColumnBool("IsScheduleLaborCosts"); } set { SetColumnValueDirect("IsScheduleLaborCosts", value); } }

		[DatabaseColumn("IsScheduleConstructionEquipmentCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleConstructionEquipmentCosts { get { return GetColumnBool("IsScheduleConstructionEquipmentCosts"); } set { SetColumnValueDirect("IsScheduleConstructionEquipmentCosts", value); } }

		[DatabaseColumn("IsScheduleRentedConstructionEquipmentCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleRentedConstructionEquipmentCosts { get { return GetColumnBool("IsScheduleRentedConstructionEquipmentCosts"); } set { SetColumnValueDirect("IsScheduleRentedConstructionEquipmentCosts", value); } }

		[DatabaseColumn("IsScheduleInstalledMaterialCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleInstalledMaterialCosts { get { return GetColumnBool("IsScheduleInstalledMaterialCosts"); } set { SetColumnValueDirect("IsScheduleInstalledMaterialCosts", value); } }

		[DatabaseColumn("IsScheduleInstalledEquipmentCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleInstalledEquipmentCosts { get { return GetColumnBool("IsScheduleInstalledEquipmentCosts"); } set { SetColumnValueDirect("IsScheduleInstalledEquipmentCosts", value); } }

		[DatabaseColumn("IsScheduleSuppliesCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleSuppliesCosts { get { return GetColumnBool("IsScheduleSuppliesCosts"); } set { SetColumnValueDirect("IsScheduleSuppliesCosts", value); } }

		[DatabaseColumn("IsScheduleUniqueCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleUniqueCosts { get { return GetColumnBool("IsScheduleUniqueCosts"); } set { SetColumnValueDirect("IsScheduleUniqueCosts", value); } }

		[DatabaseColumn("IsScheduleBudgetedCosts", SqlDbType.Bit, 1)]
		public bool IsScheduleBudgetedCosts { get { return GetColumnBool("IsScheduleBudgetedCosts"); } set { SetColumnValueDirect("IsScheduleBudgetedCosts", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryLabor", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryLabor { get { return GetColumnString("PrimaveraExpenseCategoryLabor"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryLabor", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryOwnedEquipment", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryOwnedEquipment { get { return GetColumnString("PrimaveraExpenseCategoryOwnedEquipment"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryOwnedEquipment", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryRentedEquipment", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryRentedEquipment { get { return GetColumnString("PrimaveraExpenseCategoryRentedEquipment"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryRentedEquipment", value); } }

		[DatabaseColumn("PrimaveraExpenseCategorySupplies", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategorySupplies { get { return GetColumnString("PrimaveraExpenseCategorySupplies"); } set { SetColumnValueDirect("PrimaveraExpenseCategorySupplies", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryMaterials", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryMaterials { get { return GetColumnString("PrimaveraExpenseCategoryMaterials"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryMaterials", value); } }

		[DatabaseColumn("PrimaveraExpenseCategorySubcontract", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategorySubcontract { get { return GetColumnString("PrimaveraExpenseCategorySubcontract"); } set { SetColumnValueDirect("PrimaveraExpenseCategorySubcontract", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryFees", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryFees { get { return GetColumnString("PrimaveraExpenseCategoryFees"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryFees", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryAllowance", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryAllowance { get { return GetColumnString("PrimaveraExpenseCategoryAllowance"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryAllowance", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryCustomCategory1", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryCustomCategory1 { get { return GetColumnString("PrimaveraExpenseCategoryCustomCategory1"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryCustomCategory1", value); } }

		[DatabaseColumn("PrimaveraExpenseCategoryUndefined", SqlDbType.NVarChar, 100)]
		public string PrimaveraExpenseCategoryUndefined { get { return GetColumnString("PrimaveraExpenseCategoryUndefined"); } set { SetColumnValueDirect("PrimaveraExpenseCategoryUndefined", value); } }

		[DatabaseColumn("IsSchedulePhysicalPercentCompleteNone", SqlDbType.Bit, 1)]
		public bool IsSchedulePhysicalPercentCompleteNone { get { return GetColumnBool("IsSchedulePhysicalPercentCompleteNone"); } set { SetColumnValueDirect("IsSchedulePhysicalPercentCompleteNone", value); } }

		[DatabaseColumn("IsSchedulePhysicalPercentComplete", SqlDbType.Bit, 1)]
		public bool IsSchedulePhysicalPercentComplete { get { return GetColumnBool("IsSchedulePhysicalPercentComplete"); } set { SetColumnValueDirect("IsSchedulePhysicalPercentComplete", value); } }

		[DatabaseColumn("IsSchedulePhysicalPercentCompleteFromPrimavera", SqlDbType.Bit, 1)]
		public bool IsSchedulePhysicalPercentCompleteFromPrimavera { get { return GetColumnBool("IsSchedulePhysicalPercentCompleteFromPrimavera"); } set { SetColumnValueDirect("IsSchedulePhysicalPercentCompleteFromPrimavera", value); } }

		[DatabaseColumn("IsScheduleActualStartDate", SqlDbType.Bit, 1)]
		public bool IsScheduleActualStartDate { get { return GetColumnBool("IsScheduleActualStartDate"); } set { SetColumnValueDirect("IsScheduleActualStartDate", value); } }

		[DatabaseColumn("IsScheduleActualFinishDate", SqlDbType.Bit, 1)]
		public bool IsScheduleActualFinishDate { get { return GetColumnBool("IsScheduleActualFinishDate"); } set { SetColumnValueDirect("IsScheduleActualFinishDate", value); } }

		[DatabaseColumn("IsScheduleCalendars", SqlDbType.Bit, 1)]
		public bool IsScheduleCalendars { get { return GetColumnBool("IsScheduleCalendars"); } set { SetColumnValueDirect("IsScheduleCalendars", value); } }

		[DatabaseColumn("CashFlowPeriod", SqlDbType.NVarChar, 100)]
		public string CashFlowPeriod { get { return GetColumnString("CashFlowPeriod"); } set { SetColumnValueDirect("CashFlowPeriod", value); } }

		[DatabaseColumn("CashFlowDates", SqlDbType.NVarChar, 100)]
		public string CashFlowDates { get { return GetColumnString("CashFlowDates"); } set { SetColumnValueDirect("CashFlowDates", value); } }

		[DatabaseColumn("OptCustomerTagUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OptCustomerTagUID { get { return GetColumnGuid("OptCustomerTagUID"); } set { SetColumnValueDirect("OptCustomerTagUID", value); } }

		[DatabaseColumn("OptEstimatorTagUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OptEstimatorTagUID { get { return GetColumnGuid("OptEstimatorTagUID"); } set { SetColumnValueDirect("OptEstimatorTagUID", value); } }

		[DatabaseColumn("OptDistrictOfficeTagUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OptDistrictOfficeTagUID { get { return GetColumnGuid("OptDistrictOfficeTagUID"); } set { SetColumnValueDirect("OptDistrictOfficeTagUID", value); } }

		[DatabaseColumn("OptSalesOfficeTagUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OptSalesOfficeTagUID { get { return GetColumnGuid("OptSalesOfficeTagUID"); } set { SetColumnValueDirect("OptSalesOfficeTagUID", value); } }

		[DatabaseColumn("OptJobStatusTagUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OptJobStatusTagUID { get { return GetColumnGuid("OptJobStatusTagUID"); } set { SetColumnValueDirect("OptJobStatusTagUID", value); } }

		[DatabaseColumn("OptNew2TagUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OptNew2TagUID { get { return GetColumnGuid("OptNew2TagUID"); } set { SetColumnValueDirect("OptNew2TagUID", value); } }

		[DatabaseColumn("OptBidTypeTagUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OptBidTypeTagUID { get { return GetColumnGuid("OptBidTypeTagUID"); } set { SetColumnValueDirect("OptBidTypeTagUID", value); } }

		[DatabaseColumn("OptBidDueDate", SqlDbType.DateTime, 8)]
		public DateTime OptBidDueDate { get { return GetColumnDateTime("OptBidDueDate"); } set { SetColumnValueDirect("OptBidDueDate", value); } }

		[DatabaseColumn("OptProposalExpirationDate", SqlDbType.DateTime, 8)]
		public DateTime OptProposalExpirationDate { get { return GetColumnDateTime("OptProposalExpirationDate"); } set { SetColumnValueDirect("OptProposalExpirationDate", value); } }

		[DatabaseColumn("OptOutageStartDate", SqlDbType.DateTime, 8)]
		public DateTime OptOutageStartDate { get { return GetColumnDateTime("OptOutageStartDate"); } set { SetColumnValueDirect("OptOutageStartDate", value); } }

		[DatabaseColumn("OptOutageFinishDate", SqlDbType.DateTime, 8)]
		public DateTime OptOutageFinishDate { get { return GetColumnDateTime("OptOutageFinishDate"); } set { SetColumnValueDirect("OptOutageFinishDate", value); } }

		[DatabaseColumn("OptPrepareDate", SqlDbType.DateTime, 8)]
		public DateTime OptPrepareDate { get { return GetColumnDateTime("OptPrepareDate"); } set { SetColumnValueDirect("OptPrepareDate", value); } }

		[DatabaseColumn("OptNew3Date", SqlDbType.DateTime, 8)]
		public DateTime OptNew3Date { get { return GetColumnDateTime("OptNew3Date"); } set { SetColumnValueDirect("OptNew3Date", value); } }

		[DatabaseColumn("OptNew4Date", SqlDbType.DateTime, 8)]
		public DateTime OptNew4Date { get { return GetColumnDateTime("OptNew4Date"); } set { SetColumnValueDirect("OptNew4Date", value); } }

		[DatabaseColumn("OptPlant", SqlDbType.NVarChar, 100)]
		public string OptPlant { get { return GetColumnString("OptPlant"); } set { SetColumnValueDirect("OptPlant", value); } }

		[DatabaseColumn("OptCity", SqlDbType.NVarChar, 100)]
		public string OptCity { get { return GetColumnString("OptCity"); } set { SetColumnValueDirect("OptCity", value); } }

		[DatabaseColumn("OptState", SqlDbType.NVarChar, 100)]
		public string OptState { get { return GetColumnString("OptState"); } set { SetColumnValueDirect("OptState", value); } }

		[DatabaseColumn("OptOldContract", SqlDbType.NVarChar, 100)]
		public string OptOldContract { get { return GetColumnString("OptOldContract"); } set { SetColumnValueDirect("OptOldContract", value); } }

		[DatabaseColumn("OptNewContract", SqlDbType.NVarChar, 100)]
		public string OptNewContract { get { return GetColumnString("OptNewContract"); } set { SetColumnValueDirect("OptNewContract", value); } }

		[DatabaseColumn("OptSWO", SqlDbType.NVarChar, 100)]
		public string OptSWO { get { return GetColumnString("OptSWO"); } set { SetColumnValueDirect("OptSWO", value); } }

		[DatabaseColumn("OptWorkDays", SqlDbType.Float, 8)]
		public double OptWorkDays { get { return GetColumnDouble("OptWorkDays"); } set { SetColumnValueDirect("OptWorkDays", value); } }

		[DatabaseColumn("OptNew5", SqlDbType.NVarChar, 100)]
		public string OptNew5 { get { return GetColumnString("OptNew5"); } set { SetColumnValueDirect("OptNew5", value); } }

		[DatabaseColumn("IsSpreadingIndirectCostsByIndividualCostCategory", SqlDbType.Bit, 1)]
		public bool IsSpreadingIndirectCostsByIndividualCostCategory { get { return GetColumnBool("IsSpreadingIndirectCostsByIndividualCostCategory"); } set { SetColumnValueDirect("IsSpreadingIndirectCostsByIndividualCostCategory", value); } }

		[DatabaseColumn("IsSpreadingIndirectCostsByTopLevelCostCategory", SqlDbType.Bit, 1)]
		public bool IsSpreadingIndirectCostsByTopLevelCostCategory { get { return GetColumnBool("IsSpreadingIndirectCostsByTopLevelCostCategory"); } set { SetColumnValueDirect("IsSpreadingIndirectCostsByTopLevelCostCategory", value); } }

		[DatabaseColumn("IsSpreadingIndirectCostsByDirectCostContribution", SqlDbType.Bit, 1)]
		public bool IsSpreadingIndirectCostsByDirectCostContribution { get { return GetColumnBool("IsSpreadingIndirectCostsByDirectCostContribution"); } set { SetColumnValueDirect("IsSpreadingIndirectCostsByDirectCostContribution", value); } }

		[DatabaseColumn("IsForecastProfitBasedOnCurrentUnitProfits", SqlDbType.Bit, 1)]
		public bool IsForecastProfitBasedOnCurrentUnitProfits { get { return GetColumnBool("IsForecastProfitBasedOnCurrentUnitProfits"); } set { SetColumnValueDirect("IsForecastProfitBasedOnCurrentUnitProfits", value); } }

		[DatabaseColumn("IsForecastProfitBasedOnForecastPrice", SqlDbType.Bit, 1)]
		public bool IsForecastProfitBasedOnForecastPrice { get { return GetColumnBool("IsForecastProfitBasedOnForecastPrice"); } set { SetColumnValueDirect("IsForecastProfitBasedOnForecastPrice", value); } }

		[DatabaseColumn("IsBusinessOverheadMarkup", SqlDbType.Bit, 1)]
		public bool IsBusinessOverheadMarkup { get { return GetColumnBool("IsBusinessOverheadMarkup"); } set { SetColumnValueDirect("IsBusinessOverheadMarkup", value); } }

		[DatabaseColumn("IsBusinessOverheadIndirectCost", SqlDbType.Bit, 1)]
		public bool IsBusinessOverheadIndirectCost { get { return GetColumnBool("IsBusinessOverheadIndirectCost"); } set { SetColumnValueDirect("IsBusinessOverheadIndirectCost", value); } }

		[DatabaseColumn("IsDependentMarkupKeptWithSource", SqlDbType.Bit, 1)]
		public bool IsDependentMarkupKeptWithSource { get { return GetColumnBool("IsDependentMarkupKeptWithSource"); } set { SetColumnValueDirect("IsDependentMarkupKeptWithSource", value); } }

		[DatabaseColumn("IsDependentMarkupDistributed", SqlDbType.Bit, 1)]
		public bool IsDependentMarkupDistributed { get { return GetColumnBool("IsDependentMarkupDistributed"); } set { SetColumnValueDirect("IsDependentMarkupDistributed", value); } }

		[DatabaseColumn("IsPriceCalcUsingBillingRates", SqlDbType.Bit, 1)]
		public bool IsPriceCalcUsingBillingRates { get { return GetColumnBool("IsPriceCalcUsingBillingRates"); } set { SetColumnValueDirect("IsPriceCalcUsingBillingRates", value); } }

		[DatabaseColumn("IsPriceCalcUsingChargeRates", SqlDbType.Bit, 1)]
		public bool IsPriceCalcUsingChargeRates { get { return GetColumnBool("IsPriceCalcUsingChargeRates"); } set { SetColumnValueDirect("IsPriceCalcUsingChargeRates", value); } }

		[DatabaseColumn("IsMaintenanceSummarizedToEmploymentAccount", SqlDbType.Bit, 1)]
		public bool IsMaintenanceSummarizedToEmploymentAccount { get { return GetColumnBool("IsMaintenanceSummarizedToEmploymentAccount"); } set { SetColumnValueDirect("IsMaintenanceSummarizedToEmploymentAccount", value); } }

		[DatabaseColumn("IsMaintenanceShiftArrangementsStandard", SqlDbType.Bit, 1)]
		public bool IsMaintenanceShiftArrangementsStandard { get { return GetColumnBool("IsMaintenanceShiftArrangementsStandard"); } set { SetColumnValueDirect("IsMaintenanceShiftArrangementsStandard", value); } }

		[DatabaseColumn("IsMaintenanceShiftArrangementsCostItem", SqlDbType.Bit, 1)]
		public bool IsMaintenanceShiftArrangementsCostItem { get { return GetColumnBool("IsMaintenanceShiftArrangementsCostItem"); } set { SetColumnValueDirect("IsMaintenanceShiftArrangementsCostItem", value); } }

		[DatabaseColumn("IsMaintenanceShiftArrangementsCustom", SqlDbType.Bit, 1)]
		public bool IsMaintenanceShiftArrangementsCustom { get { return GetColumnBool("IsMaintenanceShiftArrangementsCustom"); } set { SetColumnValueDirect("IsMaintenanceShiftArrangementsCustom", value); } }

		[DatabaseColumn("MaintenanceWorkHoursPerShift", SqlDbType.Float, 8)]
		public double MaintenanceWorkHoursPerShift { get { return GetColumnDouble("MaintenanceWorkHoursPerShift"); } set { SetColumnValueDirect("MaintenanceWorkHoursPerShift", value); } }

		[DatabaseColumn("MaintenancePayHoursPerShift", SqlDbType.Float, 8)]
		public double MaintenancePayHoursPerShift { get { return GetColumnDouble("MaintenancePayHoursPerShift"); } set { SetColumnValueDirect("MaintenancePayHoursPerShift", value); } }

		[DatabaseColumn("MaintenanceWageScale1", SqlDbType.Float, 8)]
		public double MaintenanceWageScale1 { get { return GetColumnDouble("MaintenanceWageScale1"); } set { SetColumnValueDirect("MaintenanceWageScale1", value); } }

		[DatabaseColumn("MaintenanceWageScale2", SqlDbType.Float, 8)]
		public double MaintenanceWageScale2 { get { return GetColumnDouble("MaintenanceWageScale2"); } set { SetColumnValueDirect("MaintenanceWageScale2", value); } }

		[DatabaseColumn("MaintenanceWageScale3", SqlDbType.Float, 8)]
		public double MaintenanceWageScale3 { get { return GetColumnDouble("MaintenanceWageScale3"); } set { SetColumnValueDirect("MaintenanceWageScale3", value); } }

		[DatabaseColumn("BenchmarkXAxisField", SqlDbType.NVarChar, 100)]
		public string BenchmarkXAxisField { get { return GetColumnString("BenchmarkXAxisField"); } set { SetColumnValueDirect("BenchmarkXAxisField", value); } }

		[DatabaseColumn("BenchmarkYAxisField", SqlDbType.NVarChar, 100)]
		public string BenchmarkYAxisField { get { return GetColumnString("BenchmarkYAxisField"); } set { SetColumnValueDirect("BenchmarkYAxisField", value); } }

		[DatabaseColumn("IsBenchmarkAverageWeighted", SqlDbType.Bit, 1)]
		public bool IsBenchmarkAverageWeighted { get { return GetColumnBool("IsBenchmarkAverageWeighted"); } set { SetColumnValueDirect("IsBenchmarkAverageWeighted", value); } }

		[DatabaseColumn("IsBenchmarkCostPerUnit", SqlDbType.Bit, 1)]
		public bool IsBenchmarkCostPerUnit { get { return GetColumnBool("IsBenchmarkCostPerUnit"); } set { SetColumnValueDirect("IsBenchmarkCostPerUnit", value); } }

		[DatabaseColumn("IsBenchmarkManHoursPerUnit", SqlDbType.Bit, 1)]
		public bool IsBenchmarkManHoursPerUnit { get { return GetColumnBool("IsBenchmarkManHoursPerUnit"); } set { SetColumnValueDirect("IsBenchmarkManHoursPerUnit", value); } }

		[DatabaseColumn("IsBenchmarkUnitsPerManHour", SqlDbType.Bit, 1)]
		public bool IsBenchmarkUnitsPerManHour { get { return GetColumnBool("IsBenchmarkUnitsPerManHour"); } set { SetColumnValueDirect("IsBenchmarkUnitsPerManHour", value); } }

		[DatabaseColumn("IsBenchmarkFlagStandardDeviation", SqlDbType.Bit, 1)]
		public bool IsBenchmarkFlagStandardDeviation { get { return GetColumnBool("IsBenchmarkFlagStandardDeviation"); } set { SetColumnValueDirect("IsBenchmarkFlagStandardDeviation", value); } }

		[DatabaseColumn("BenchmarkFlagPercentLow", SqlDbType.Float, 8)]
		public double BenchmarkFlagPercentLow { get { return GetColumnDouble("BenchmarkFlagPercentLow"); } set { SetColumnValueDirect("BenchmarkFlagPercentLow", value); } }

		[DatabaseColumn("BenchmarkFlagPercentMed", SqlDbType.Float, 8)]
		public double BenchmarkFlagPercentMed { get { return GetColumnDouble("BenchmarkFlagPercentMed"); } set { SetColumnValueDirect("BenchmarkFlagPercentMed", value); } }

		[DatabaseColumn("BenchmarkFlagPercentHigh", SqlDbType.Float, 8)]
		public double BenchmarkFlagPercentHigh { get { return GetColumnDouble("BenchmarkFlagPercentHigh"); } set { SetColumnValueDirect("BenchmarkFlagPercentHigh", value); } }

		[DatabaseColumn("BenchmarkFlagStdDevLow", SqlDbType.Float, 8)]
		public double BenchmarkFlagStdDevLow { get { return GetColumnDouble("BenchmarkFlagStdDevLow"); } set { SetColumnValueDirect("BenchmarkFlagStdDevLow", value); } }

		[DatabaseColumn("BenchmarkFlagStdDevMed", SqlDbType.Float, 8)]
		public double BenchmarkFlagStdDevMed { get { return GetColumnDouble("BenchmarkFlagStdDevMed"); } set { SetColumnValueDirect("BenchmarkFlagStdDevMed", value); } }

		[DatabaseColumn("BenchmarkFlagStdDevHigh", SqlDbType.Float, 8)]
		public double BenchmarkFlagStdDevHigh { get { return GetColumnDouble("BenchmarkFlagStdDevHigh"); } set { SetColumnValueDirect("BenchmarkFlagStdDevHigh", value); } }

		[DatabaseColumn("BenchmarkDataPointsMinimum", SqlDbType.Int, 4)]
		public int BenchmarkDataPointsMinimum { get { return GetColumnInt("BenchmarkDataPointsMinimum"); } set { SetColumnValueDirect("BenchmarkDataPointsMinimum", value); } }
	}
}
