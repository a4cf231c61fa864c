using System;
using System.Collections;
using System.Collections.Generic;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// The timesheet entries downloaded from the library for one job's tracking, in download order.
	/// </summary>
	public class DownloadedTimesheetData : List<DownloadedTimesheetInfo>
	{
	}

	/// <summary>
	/// One downloaded timesheet entry: the progress item (cost item or account, by phase code) it
	/// records against, the timesheet it comes from and what it records for the period.
	/// </summary>
	public partial class DownloadedTimesheetInfo
	{
		private readonly List<ExpenseInfo> mExpenses = new List<ExpenseInfo>();

		public Guid TimesheetUID { get; set; }

		public double TimesheetNumber { get; set; }

		/// <summary>The published job's cost item or account the entry records against.</summary>
		public Guid ItemUID { get; set; }

		public bool IsCostItem { get; set; }

		/// <summary>The job's progress item the entry goes to, once it is matched.</summary>
		public Guid ProgressItemUID { get; set; }

		public string PhaseCode { get; set; }

		public DateTime PeriodStart { get; set; }

		public DateTime PeriodEnd { get; set; }

		public string Foreman { get; set; }

		public string Notes { get; set; }

		public double Quantity { get; set; }

		public double ManHours { get; set; }

		public double EquipHours { get; set; }

		public double Duration { get; set; }

		public double TotalCost { get; set; }

		public ICurrency Currency { get; set; }

		/// <summary>True when the timesheet records nothing against the item (no quantity, hours, costs or expenses).</summary>
		public bool IsTimesheetEmpty
		{
			get { return Quantity == 0 && ManHours == 0 && EquipHours == 0 && Duration == 0 && TotalCost == 0 && mExpenses.Count == 0; }
		}

		public List<ExpenseInfo> Expenses
		{
			get { return mExpenses; }
		}
	}

	/// <summary>
	/// One downloaded timesheet expense of an entry: its resource, seller, hours, quantity and costs
	/// per cost category.
	/// </summary>
	public partial class ExpenseInfo
	{
		private readonly Dictionary<int, double> mCosts = new Dictionary<int, double>();

		public string ExpenseType { get; set; }

		public int RowNumber { get; set; }

		public bool IsBillable { get; set; }

		public bool IgnoreAccrual { get; set; }

		public string ActualResourceName { get; set; }

		public string ActualResourceID { get; set; }

		public double Hours { get; set; }

		public double Hours2 { get; set; }

		public double Hours3 { get; set; }

		public double Quantity { get; set; }

		public string Description { get; set; }

		public string Note { get; set; }

		public double AddOnTotal { get; set; }

		public double ChargeRate1 { get; set; }

		public double ChargeRate2 { get; set; }

		public double ChargeRate3 { get; set; }

		public ICurrency Currency { get; set; }

		/// <summary>The cost of the cost category of that index; 0 when none was downloaded.</summary>
		public double GetCost(int categoryIndex)
		{
			double cost;
			return mCosts.TryGetValue(categoryIndex, out cost) ? cost : 0.0;
		}
	}
}
