using System;
using System.Globalization;
using System.Linq;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.DataAccess
{
	/// <summary>
	/// How a job's currency is written: its symbol and a number format that uses it.
	/// </summary>
	public static partial class CurrencyUtils
	{
		/// <summary>
		/// The symbol of the currency: for an ISO code name ("USD", "EUR") the symbol a culture of
		/// that currency writes ("$", "€"); otherwise the name itself. No currency gives the current
		/// culture's symbol.
		/// </summary>
		public static string GetCurrencySymbol(ICurrency currency)
		{
			if (currency == null || string.IsNullOrEmpty(currency.Name))
			{
				return NumberFormatInfo.CurrentInfo.CurrencySymbol;
			}
			CultureInfo culture = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
				.FirstOrDefault(c => IsCurrencyOf(c, currency.Name));
			return (culture == null ? currency.Name : culture.NumberFormat.CurrencySymbol);
		}

		/// <summary>The current culture's number format with the currency's symbol.</summary>
		public static IFormatProvider CreateCurrencyFormatProvider(ICurrency currency)
		{
			NumberFormatInfo format = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
			format.CurrencySymbol = GetCurrencySymbol(currency);
			return format;
		}

		private static bool IsCurrencyOf(CultureInfo culture, string isoCode)
		{
			try
			{
				return string.Equals(new RegionInfo(culture.Name).ISOCurrencySymbol, isoCode, StringComparison.OrdinalIgnoreCase);
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
	}
}
