using System;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.UnitConversionServices
{
	public partial class Currency
	{
		private Currency(Job job, CurrencyFactory factory, string name, double conversionRate)
			: base(job, factory)
		{
			SetColumnValueDirect("Name", name);
			SetColumnValueDirect("ConversionRate", conversionRate);
		}

		internal static Currency Create(Job job, CurrencyFactory factory, string name, double conversionRate)
		{
			return new Currency(job, factory, name, conversionRate);
		}
	}

	public partial class CurrencyFactory
	{
		/// <summary>The job's currency of the name (any case); null when it has none.</summary>
		public Currency GetCurrency(Job job, string name)
		{
			return GetBusinessObjects(job).Cast<Currency>().FirstOrDefault(c => String.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>A new currency of the job (not its default) with the name and conversion rate.</summary>
		public Currency CreateCurrency(Job job, string name, double conversionRate)
		{
			Currency currency = Currency.Create(job, this, name, conversionRate);
			job.SetDirty();
			return currency;
		}
	}
}
