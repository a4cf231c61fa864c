using System;
using TalvoNix.JobServices;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// Creates and holds the timesheet item currencies of each job (table TimesheetItemCurrencys).
	/// </summary>
	public partial class TimesheetItemCurrencyFactory : BusinessObjectFactory
	{
		private static readonly TimesheetItemCurrencyFactory mInstance = new TimesheetItemCurrencyFactory();

		private TimesheetItemCurrencyFactory()
		{
		}

		public static TimesheetItemCurrencyFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new TimesheetItemCurrency(), "TimesheetItemCurrencys");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new TimesheetItemCurrency(job, columnValues, this);
		}
	}
}
