using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// The cost item that carries the job's business tax (the price breakdown's business tax line
	/// links to it). Its rate is a percent of the contract value.
	/// </summary>
	public partial class BusinessTaxCostItem : CostItem
	{
		protected internal BusinessTaxCostItem(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		/// <summary>The sum of the business tax rates, in percent (5 means 5 %).</summary>
		public double TotalBusinessTaxRate
		{
			get { return GetColumnDouble(kTotalBusinessTaxRate); }
			set { SetColumnValueDirect(kTotalBusinessTaxRate, value); }
		}
	}

	public partial class CostItem
	{
		internal const string kTotalBusinessTaxRate = "TotalBusinessTaxRate";

		/// <summary>The column of BusinessTaxCostItem.TotalBusinessTaxRate (every cost item row has it).</summary>
		[DatabaseColumn(kTotalBusinessTaxRate, SqlDbType.Float, 8)]
		protected double TotalBusinessTaxRateColumn
		{
			get { return GetColumnDouble(kTotalBusinessTaxRate); }
			set { SetColumnValueDirect(kTotalBusinessTaxRate, value); }
		}
	}
}
