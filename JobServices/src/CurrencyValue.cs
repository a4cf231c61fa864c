using System;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Money values between their stored form (in the job's base currency) and the form shown in a
	/// currency (an object's displayed currency): shown = stored x the currency's conversion rate.
	/// </summary>
	public static class CurrencyValue
	{
		/// <summary>The stored value shown in the currency (as stored when there is no currency or it has no rate).</summary>
		public static double GetDisplayValue(double storedValue, ICurrency currency)
		{
			return storedValue * GetRate(currency);
		}

		/// <summary>The stored value shown in the displayed currency of the object whose money values it is (the currency provider).</summary>
		public static double GetDisplayValue(double storedValue, BusinessObject currencyProvider, ViewDependentValueType valueType)
		{
			return GetDisplayValue(storedValue, (ICurrency)(currencyProvider == null ? null : currencyProvider.DisplayedCurrency));
		}

		/// <summary>The value to store for a value shown in the currency.</summary>
		public static double GetStoredValue(double displayValue, ICurrency currency)
		{
			return displayValue / GetRate(currency);
		}

		/// <summary>The value to store for a value shown in the displayed currency of the object (the currency provider).</summary>
		public static double GetStoredValue(double displayValue, BusinessObject currencyProvider)
		{
			return GetStoredValue(displayValue, (ICurrency)(currencyProvider == null ? null : currencyProvider.DisplayedCurrency));
		}

		/// <summary>As GetStoredValue(double, BusinessObject); the value type does not change the currency conversion.</summary>
		public static double GetStoredValue(double displayValue, BusinessObject currencyProvider, ViewDependentValueType valueType)
		{
			return GetStoredValue(displayValue, currencyProvider);
		}

		/// <summary>As GetStoredValue(double, ICurrency), for a currency of the job (a currency is also a business object).</summary>
		public static double GetStoredValue(double displayValue, UnitConversionServices.Currency currency)
		{
			return GetStoredValue(displayValue, (ICurrency)currency);
		}

		private static double GetRate(ICurrency currency)
		{
			double rate = (currency == null ? 1.0 : currency.ConversionRate);
			return (rate > 0 && !double.IsInfinity(rate) ? rate : 1.0);
		}
	}

	/// <summary>The three tags of a timesheet expense: its expense tag, activity and work description.</summary>
	public enum UserTagType
	{
		Expenses,
		Activities,
		WorkDescription
	}
}
