using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// The rate and format of a published job's currency as the library's timesheets use it, kept in
	/// step with the job's published currencies each time the job is published.
	/// </summary>
	public partial class TimesheetItemCurrency
	{
		/// <summary>The code of the published job whose currency this is.</summary>
		[DatabaseColumn("JobCode", SqlDbType.NVarChar, 30, IsReadOnly = true)]
		public string JobCode
		{
			get { return GetColumnString("JobCode"); }
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 10, IsReadOnly = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
		}

		[DatabaseColumn("ConversionRate", SqlDbType.Float, 8, IsReadOnly = true)]
		public double ConversionRate
		{
			get { return GetColumnDouble("ConversionRate"); }
		}

		[DatabaseColumn("DecimalSeparator", SqlDbType.NVarChar, 5, IsReadOnly = true)]
		public string DecimalSeparator
		{
			get { return GetColumnString("DecimalSeparator"); }
		}

		[DatabaseColumn("DigitGroupingSeparator", SqlDbType.NVarChar, 5, IsReadOnly = true)]
		public string DigitGroupingSeparator
		{
			get { return GetColumnString("DigitGroupingSeparator"); }
		}

		[DatabaseColumn("PositiveValuePattern", SqlDbType.Int, 4, IsReadOnly = true)]
		public int PositiveValuePattern
		{
			get { return GetColumnInt("PositiveValuePattern"); }
		}

		[DatabaseColumn("NegativeValuePattern", SqlDbType.Int, 4, IsReadOnly = true)]
		public int NegativeValuePattern
		{
			get { return GetColumnInt("NegativeValuePattern"); }
		}

		[DatabaseColumn("DigitGroupSize", SqlDbType.Int, 4, IsReadOnly = true)]
		public int DigitGroupSize
		{
			get { return GetColumnInt("DigitGroupSize"); }
		}

		/// <summary>Takes over the rate and format of the published currency of the same name.</summary>
		public void Refresh(PublishedCurrency publishedCurrency)
		{
			SetColumnValueDirect("Code", publishedCurrency.Code);
			SetColumnValueDirect("ConversionRate", publishedCurrency.ConversionRate);
			SetColumnValueDirect("DecimalSeparator", publishedCurrency.DecimalSeparator);
			SetColumnValueDirect("DigitGroupingSeparator", publishedCurrency.DigitGroupingSeparator);
			SetColumnValueDirect("PositiveValuePattern", publishedCurrency.PositiveValuePattern);
			SetColumnValueDirect("NegativeValuePattern", publishedCurrency.NegativeValuePattern);
			SetColumnValueDirect("DigitGroupSize", publishedCurrency.DigitGroupSize);
		}

		internal static TimesheetItemCurrency Create(Job job, TimesheetItemCurrencyFactory factory, PublishedCurrency publishedCurrency)
		{
			TimesheetItemCurrency currency = new TimesheetItemCurrency(job, factory);
			currency.SetColumnValueDirect("JobCode", publishedCurrency.PublishedJobCode);
			currency.SetColumnValueDirect("Name", publishedCurrency.Name);
			currency.Refresh(publishedCurrency);
			return currency;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public partial class TimesheetItemCurrencyFactory
	{
		/// <summary>A timesheet currency (in the library job) for the published currency.</summary>
		public TimesheetItemCurrency CreateTimesheetItemCurrency(Job libraryJob, PublishedCurrency publishedCurrency)
		{
			return TimesheetItemCurrency.Create(libraryJob, this, publishedCurrency);
		}
	}
}
