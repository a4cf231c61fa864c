using System;

namespace TalvoNix.CashFlowServices
{
	/// <summary>Dates of the periods the cash flow sums by.</summary>
	public static class PeriodQuantityUtil
	{
		/// <summary>
		/// The last day of the period of that type that holds the date, moved by offset periods
		/// (-1: the period before). Weeks end on Saturday.
		/// </summary>
		public static DateTime GetPeriodEndDate(CashFlowPeriodType periodType, DateTime date, int offset)
		{
			date = date.Date;
			switch (periodType)
			{
				case CashFlowPeriodType.Week:
					return date.AddDays(6 - (int)date.DayOfWeek).AddDays(7 * offset);
				case CashFlowPeriodType.Month:
					return new DateTime(date.Year, date.Month, 1).AddMonths(1 + offset).AddDays(-1);
				case CashFlowPeriodType.Quarter:
					return new DateTime(date.Year, ((date.Month - 1) / 3) * 3 + 1, 1).AddMonths(3 * (1 + offset)).AddDays(-1);
				case CashFlowPeriodType.Year:
					return new DateTime(date.Year + offset, 12, 31);
				default:
					return date.AddDays(offset);
			}
		}
	}
}
