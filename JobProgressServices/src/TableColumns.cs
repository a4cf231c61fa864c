namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// Names of the job-progress table columns that the load-time upgrade reads from raw rows.
    /// </summary>
    internal static class TableColumns
    {
        public const string AccountUID = "AccountUID";
        public const string AllowAsBuiltChoice = "AllowAsBuiltChoice";
        public const string AllowAsBuiltChoiceId = "AllowAsBuiltChoiceId";
        public const string CanChildrenRecordCosts = "CanChildrenRecordCosts";
        public const string CanChildrenRecordProgress = "CanChildrenRecordProgress";
        public const string CanParentRecordCosts = "CanParentRecordCosts";
        public const string CanParentRecordProgress = "CanParentRecordProgress";
        public const string CanRecordCosts = "CanRecordCosts";
        public const string CanRecordProgress = "CanRecordProgress";
        public const string CostItemUID = "CostItemUID";
        public const string Description = "Description";
        public const string DisplayedProductionDriver = "DisplayedProductionDriver";
        public const string ForecastAverageRangeIntervalType = "ForecastAverageRangeIntervalType";
        public const string ForecastAverageRangeOption = "ForecastAverageRangeOption";
        public const string HasChildrenWithEquipHoursRecorded = "HasChildrenWithEquipHoursRecorded";
        public const string HasChildrenWithManHoursRecorded = "HasChildrenWithManHoursRecorded";
        public const string HasCostsRecorded = "HasCostsRecorded";
        public const string HasEquipHoursRecorded = "HasEquipHoursRecorded";
        public const string HasManHoursRecorded = "HasManHoursRecorded";
        public const string HasParentWithCostsRecorded = "HasParentWithCostsRecorded";
        public const string HasParentWithEquipHoursRecorded = "HasParentWithEquipHoursRecorded";
        public const string HasParentWithManHoursRecorded = "HasParentWithManHoursRecorded";
        public const string HasParentWithProgressRecorded = "HasParentWithProgressRecorded";
        public const string HasProgressRecorded = "HasProgressRecorded";
        public const string IsDelta = "IsDelta";
        public const string IsSuspended = "IsSuspended";
        public const string ParentUID = "ParentUID";
        public const string PredefinedID = "PredefinedID";
        public const string ProductionDriver = "ProductionDriver";
        public const string ProgressItemDetailUID = "ProgressItemDetailUID";
        public const string ProgressItemUID = "ProgressItemUID";
        public const string QuantityComplete = "QuantityComplete";
        public const string TotalCostActual = "TotalCostActual";
        public const string TotalCostForecastVariance = "TotalCostForecastVariance";
        public const string TotalCostForecastVariancePercent = "TotalCostForecastVariancePercent";
        public const string TotalCostPlannedToDate = "TotalCostPlannedToDate";
        public const string TotalCostVariance = "TotalCostVariance";
        public const string TotalCostVariancePercent = "TotalCostVariancePercent";
        public const string UID = "UID";
        public const string UnitCostActual = "UnitCostActual";
        public const string UnitCostForecastVariance = "UnitCostForecastVariance";
        public const string UnitCostForecastVariancePercent = "UnitCostForecastVariancePercent";
        public const string UnitCostPlannedToDate = "UnitCostPlannedToDate";
        public const string UnitCostVariance = "UnitCostVariance";
        public const string UnitCostVariancePercent = "UnitCostVariancePercent";
        public const string WbsCode = "WbsCode";
    }
}
