using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalvoNix.WebServices
{
	/// <summary>
	/// A cost item (WBS element) of a job.
	/// </summary>
	[DataContract]
	public class CostItemData : DataContractObject
	{
		[DataMember]
		public string WbsCode { get; set; }

		[DataMember]
		public int? Level { get; set; }

		[DataMember]
		public List<ObjectReference> ChildCostItemRefs { get; set; }

		[DataMember]
		public bool? IsSuspended { get; set; }

		[DataMember]
		public double? TakeOffQuantity { get; set; }

		[DataMember]
		public double? ForecastQuantity { get; set; }

		[DataMember]
		public double? PayQuantity { get; set; }

		[DataMember]
		public double? EquipCountQuantity { get; set; }

		[DataMember]
		public double? EquipHours { get; set; }

		[DataMember]
		public double? EquipHoursQuantity { get; set; }

		[DataMember]
		public double? EquipHoursSummary { get; set; }

		[DataMember]
		public double? Hours { get; set; }

		[DataMember]
		public double? HoursQuantity { get; set; }

		[DataMember]
		public double? HoursSummary { get; set; }

		[DataMember]
		public double? ManCountQuantity { get; set; }

		[DataMember]
		public double? ManHours { get; set; }

		[DataMember]
		public double? ManHoursSummaryWithMaintenance { get; set; }

		[DataMember]
		public double? ManHoursQuantity { get; set; }

		[DataMember]
		public double? ManHoursSummary { get; set; }

		[DataMember]
		public double? Quantity { get; set; }

		[DataMember]
		public double? TotalCost { get; set; }

		[DataMember]
		public double? UnitCost { get; set; }

		[DataMember]
		public double? OriginalBudgetQuantity { get; set; }

		[DataMember]
		public double? OriginalBudgetManHours { get; set; }

		[DataMember]
		public double? OriginalBudgetUnitCost { get; set; }

		[DataMember]
		public double? OriginalBudgetTotalCost { get; set; }

		[DataMember]
		public double? CurrentBudgetQuantity { get; set; }

		[DataMember]
		public double? CurrentBudgetManHours { get; set; }

		[DataMember]
		public double? CurrentBudgetUnitCost { get; set; }

		[DataMember]
		public double? CurrentBudgetTotalCost { get; set; }

		[DataMember]
		public Costs Costs { get; set; }

		[DataMember]
		public Costs OriginalBudgetCosts { get; set; }

		[DataMember]
		public Costs CurrentBudgetCosts { get; set; }
	}

	/// <summary>
	/// A tracking item of a job with its forecast figures.
	/// </summary>
	[DataContract]
	public class TrackingItemData : DataContractObject
	{
		[DataMember]
		public string WbsCode { get; set; }

		[DataMember]
		public int? Level { get; set; }

		[DataMember]
		public bool? ForecastMethodIsNone { get; set; }

		[DataMember]
		public bool? ForecastMethodIsSubordinates { get; set; }

		[DataMember]
		public bool? ForecastMethodIsPlug { get; set; }

		[DataMember]
		public double? TotalCostForecast { get; set; }

		[DataMember]
		public double? TotalCostForecastVariance { get; set; }

		[DataMember]
		public double? TotalCostForecastVariancePercent { get; set; }

		[DataMember]
		public double? ManHoursForecast { get; set; }

		[DataMember]
		public double? DaysPerUMForecast { get; set; }

		[DataMember]
		public double? EquipHoursForecast { get; set; }

		[DataMember]
		public double? EquipHoursForecastVariance { get; set; }

		[DataMember]
		public double? EquipHoursForecastVariancePercent { get; set; }

		[DataMember]
		public double? EquipHoursPerUMForecast { get; set; }

		[DataMember]
		public double? ManHoursForecastVariance { get; set; }

		[DataMember]
		public double? ManHoursForecastVariancePercent { get; set; }

		[DataMember]
		public double? ManHoursPerUMForecast { get; set; }

		[DataMember]
		public double? ShiftsPerUMForecast { get; set; }

		[DataMember]
		public double? TotalForecastRevenue { get; set; }

		[DataMember]
		public double? TotalProfitForecast { get; set; }

		[DataMember]
		public double? TotalProfitForecastVariance { get; set; }

		[DataMember]
		public double? TotalProfitForecastVariancePercent { get; set; }

		[DataMember]
		public double? UMPerDayForecast { get; set; }

		[DataMember]
		public double? UMPerEquipHourForecast { get; set; }

		[DataMember]
		public double? UMPerHourForecast { get; set; }

		[DataMember]
		public double? UMPerManHourForecast { get; set; }

		[DataMember]
		public double? UMPerShiftForecast { get; set; }

		[DataMember]
		public double? UnitCostForecast { get; set; }

		[DataMember]
		public double? UnitCostForecastVariance { get; set; }

		[DataMember]
		public double? UnitCostForecastVariancePercent { get; set; }

		[DataMember]
		public Costs ForecastCosts { get; set; }
	}

	/// <summary>
	/// A pay item (sales order line) of a job.
	/// </summary>
	[DataContract]
	public class PayItemData : DataContractObject
	{
		[DataMember]
		public bool? IsSuspended { get; set; }

		[DataMember]
		public double? AssignedDirectCost { get; set; }

		[DataMember]
		public double? AssignedDirectUnitCost { get; set; }

		[DataMember]
		public double? AssignedEarningsAmount { get; set; }

		[DataMember]
		public double? AssignedEarningsPercent { get; set; }

		[DataMember]
		public double? BalancedBusinessOverhead { get; set; }

		[DataMember]
		public double? BalancedDirectProfit { get; set; }

		[DataMember]
		public double? BalancedIndirectProfit { get; set; }

		[DataMember]
		public double? BalancedJobOverhead { get; set; }

		[DataMember]
		public double? BalancedProfit { get; set; }

		[DataMember]
		public double? BalancedTotalPrice { get; set; }

		[DataMember]
		public double? BalancedUnitPrice { get; set; }

		[DataMember]
		public double? BalancedUnitProfit { get; set; }

		[DataMember]
		public double? CalculatedBalancedPrice { get; set; }

		[DataMember]
		public double? CalculatedUnitPrice { get; set; }

		[DataMember]
		public double? CurrentDirectProfit { get; set; }

		[DataMember]
		public double? CurrentIndirectProfit { get; set; }

		[DataMember]
		public double? CurrentPricePercent { get; set; }

		[DataMember]
		public double? CurrentProfit { get; set; }

		[DataMember]
		public double? CurrentUnitProfit { get; set; }

		[DataMember]
		public double? DirectCost { get; set; }

		[DataMember]
		public double? DirectUnitCost { get; set; }

		[DataMember]
		public double? IndirectCost { get; set; }

		[DataMember]
		public double? IndirectUnitCost { get; set; }

		[DataMember]
		public double? Margin { get; set; }

		[DataMember]
		public double? OriginalForecastQuantity { get; set; }

		[DataMember]
		public double? OriginalPayQuantity { get; set; }

		[DataMember]
		public double? QuantityVariance { get; set; }

		[DataMember]
		public double? QuantityVariancePercentage { get; set; }

		[DataMember]
		public double? RunningSubtotalAmount { get; set; }

		[DataMember]
		public double? SubtotalAmount { get; set; }

		[DataMember]
		public double? TotalCost { get; set; }

		[DataMember]
		public double? TotalPrice { get; set; }

		[DataMember]
		public double? TotalPriceVariance { get; set; }

		[DataMember]
		public double? UnassignedDirectCost { get; set; }

		[DataMember]
		public double? UnassignedDirectUnitCost { get; set; }

		[DataMember]
		public double? UnassignedEarningsAmount { get; set; }

		[DataMember]
		public double? UnassignedEarningsPercent { get; set; }

		[DataMember]
		public double? UnitBusinessOverhead { get; set; }

		[DataMember]
		public double? UnitCost { get; set; }

		[DataMember]
		public double? UnitJobOverhead { get; set; }

		[DataMember]
		public double? UnitPrice { get; set; }

		[DataMember]
		public double? UnitPriceVariance { get; set; }
	}

	/// <summary>
	/// A line of a pay request (billing document).
	/// </summary>
	[DataContract]
	public class PayRequestDetailData : DataContractObject
	{
		[DataMember]
		public bool? IsBilled { get; set; }
	}

	/// <summary>
	/// The use of an account in a job (tracking by account).
	/// </summary>
	[DataContract]
	public class AccountUtilizationData : DataContractObject
	{
		[DataMember]
		public string AccountCode { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public AccountData Account { get; set; }

		[DataMember]
		public ObjectReference ParentAccountUtilizationRef { get; set; }

		[DataMember]
		public List<ObjectReference> ChildAccountUtilizationRefs { get; set; }

		[DataMember]
		public ObjectReference UnitOfMeasureRef { get; set; }

		[DataMember]
		public ObjectReference OriginalBudgetUnitOfMeasureRef { get; set; }

		[DataMember]
		public ObjectReference CurrentBudgetUnitOfMeasureRef { get; set; }
	}

	/// <summary>
	/// An account.
	/// </summary>
	[DataContract]
	public class AccountData : DataContractObject
	{
	}

	/// <summary>
	/// A unit of measure of a job.
	/// </summary>
	[DataContract]
	public class UnitOfMeasureData : DataContractObject
	{
		[DataMember]
		public string Name { get; set; }
	}

	/// <summary>
	/// A tracking item detail (actuals of one period) with its expenses.
	/// </summary>
	[DataContract]
	public class TrackingItemDetailData : DataContractObject
	{
		[DataMember]
		public List<TrackingItemDetailExpenseData> Expenses { get; set; }

		[DataMember]
		public ObjectReference CurrencyRef { get; set; }

		[DataMember]
		public List<TrackingDetailQuantityCompleted> QuantitiesCompleted { get; set; }

		/// <summary>The period of the actuals; the entries' dates stay today's when not given.</summary>
		[DataMember]
		public DateTime? PeriodStart { get; set; }

		[DataMember]
		public DateTime? PeriodEnd { get; set; }
	}

	/// <summary>
	/// An expense of a tracking item detail.
	/// </summary>
	[DataContract]
	public class TrackingItemDetailExpenseData : DataContractObject
	{
		[DataMember]
		public Costs Costs { get; set; }

		[DataMember]
		public ObjectReference CurrencyRef { get; set; }
	}

	/// <summary>
	/// A quantity completed on a tracking item, reported with a detail.
	/// </summary>
	[DataContract]
	public class TrackingDetailQuantityCompleted
	{
		[DataMember]
		public ObjectReference TrackingItemRef { get; set; }

		[DataMember]
		public double? Quantity { get; set; }
	}

	/// <summary>
	/// The cost values of an item by cost category.
	/// </summary>
	[DataContract]
	public class Costs
	{
		[DataMember]
		public List<CostData> CostValues { get; set; }
	}

	/// <summary>
	/// One cost value of a category.
	/// </summary>
	[DataContract]
	public class CostData
	{
		[DataMember]
		public string Category { get; set; }

		[DataMember]
		public double? Value { get; set; }
	}

	/// <summary>
	/// A contact (vendor).
	/// </summary>
	[DataContract]
	public class ContactData : DataContractObject
	{
	}

	/// <summary>
	/// A resource (material).
	/// </summary>
	[DataContract]
	public class ResourceData : DataContractObject
	{
	}
}
