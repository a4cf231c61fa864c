using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The number of decimals that bound number controls show, by kind of value.
	/// </summary>
	public class DecimalPrecisionController
	{
		private readonly Dictionary<Control, DecimalPrecision> mControls = new Dictionary<Control, DecimalPrecision>();

		/// <summary>
		/// The control shows its numbers with the precision (instead of the column's own).
		/// </summary>
		public void AddControl(Control control, DecimalPrecision precision)
		{
			mControls[control] = precision;
		}

		/// <summary>The .NET number format of the control's precision; null when none was given.</summary>
		public string GetFormatString(Control control)
		{
			DecimalPrecision precision;
			if (!mControls.TryGetValue(control, out precision))
			{
				return null;
			}
			return "N" + GetDecimals(precision);
		}

		/// <summary>
		/// The composite format ("{0:C2}", "{0:N3}") of values of that precision and field format,
		/// and the format provider for the currency (its symbol) to use it with.
		/// </summary>
		public static string GetFormatString(DecimalPrecision precision, FieldFormat format, ICurrency currency, out IFormatProvider formatProvider)
		{
			return GetFormatString(GetDecimals(precision), format, currency, out formatProvider);
		}

		/// <summary>The same for a number of decimals.</summary>
		public static string GetFormatString(int decimals, FieldFormat format, ICurrency currency, out IFormatProvider formatProvider)
		{
			formatProvider = CurrencyUtils.CreateCurrencyFormatProvider(currency);
			return "{0:" + (format == FieldFormat.Currency ? "C" : "N") + decimals + "}";
		}

		/// <summary>The value as text in the format of that precision, field format and currency.</summary>
		public static string FormatValue(DecimalPrecision precision, FieldFormat format, ICurrency currency, double value)
		{
			IFormatProvider formatProvider;
			string formatString = GetFormatString(precision, format, currency, out formatProvider);
			return string.Format(formatProvider, formatString, value);
		}

		private static int GetDecimals(DecimalPrecision precision)
		{
			switch (precision)
			{
				case DecimalPrecision.Financial:
					return 2;
				case DecimalPrecision.ProgressQuantity:
					return 4;
				default:
					return 3;
			}
		}
	}
}
