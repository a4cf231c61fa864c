namespace TalvoNix.CashFlowServices
{
	/// <summary>
	/// The period the cash flow chart and export sum by. CashFlowOptions keeps it as an int.
	/// </summary>
	public enum CashFlowPeriodType
	{
		Day = 0,
		Week = 1,
		Month = 2,
		Quarter = 3,
		Year = 4,
	}
}
