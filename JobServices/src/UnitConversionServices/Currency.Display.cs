using System;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UnitConversionServices
{
	public partial class CurrencyFactory
	{
		/// <summary>
		/// The currency the job's money values are shown in: its default currency. When the job has
		/// none and useSystemBaseCurrency, the system base currency.
		/// </summary>
		public Currency GetDisplayCurrency(Job job, bool useSystemBaseCurrency)
		{
			Currency currency = GetDefaultCurrency(job);
			return (currency == null && useSystemBaseCurrency ? GetSystemBaseCurrency(job) : currency);
		}

		/// <summary>
		/// The job's currency that stands for the system's base currency (the library job's default
		/// currency, by name); the job's default currency when it has no such currency.
		/// </summary>
		public Currency GetSystemBaseCurrency(Job job)
		{
			Job library = JobFactory.LibraryJob;
			Currency libraryDefault = (library == null ? null : GetDefaultCurrency(library));
			Currency currency = (libraryDefault == null ? null : GetBusinessObjects(job).Cast<Currency>()
				.FirstOrDefault(c => String.Equals(c.Name, libraryDefault.Name, StringComparison.OrdinalIgnoreCase)));
			return currency ?? GetDefaultCurrency(job);
		}
	}
}

namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>
		/// The currency the object's money values are shown in: its own currency, else that of the
		/// object its money values follow, else the job's display currency.
		/// </summary>
		public UnitConversionServices.Currency DisplayedCurrency
		{
			get
			{
				UnitConversionServices.CurrencyFactory factory = UnitConversionServices.CurrencyFactory.GetFactory();
				UnitConversionServices.Currency currency = (CurrencyUID == Guid.Empty || mJob == null ? null : factory.GetCurrency(mJob, CurrencyUID));
				if (currency == null && DefaultCurrencyProvider != null && DefaultCurrencyProvider != this)
				{
					currency = DefaultCurrencyProvider.DisplayedCurrency;
				}
				return currency ?? (mJob == null ? null : factory.GetDisplayCurrency(mJob, true));
			}
		}

		/// <summary>The UID of DisplayedCurrency; Guid.Empty when there is none.</summary>
		public Guid DisplayedCurrencyUID
		{
			get
			{
				UnitConversionServices.Currency currency = DisplayedCurrency;
				return (currency == null ? Guid.Empty : currency.UID);
			}
		}
	}
}

namespace TalvoNix.DataAccess
{
	public static partial class CurrencyUtils
	{
		/// <summary>Stands for the currency of several objects whose currencies differ.</summary>
		public static readonly ICurrency VariesCurrency = new VariesCurrencyValue();

		private class VariesCurrencyValue : ICurrency
		{
			public Guid UID
			{
				get { return Guid.Empty; }
			}

			public string Name
			{
				get { return String.Empty; }
			}

			public double ConversionRate
			{
				get { return 1.0; }
			}
		}
	}
}
