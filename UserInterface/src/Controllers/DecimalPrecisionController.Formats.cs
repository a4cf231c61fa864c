using System;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	public partial class DecimalPrecisionController
	{
		/// <summary>The format string of the precision and format, for no currency in particular.</summary>
		public static string GetFormatString(DecimalPrecision precision, FieldFormat format)
		{
			IFormatProvider formatProvider;
			return GetFormatString(precision, format, null, out formatProvider);
		}

		/// <summary>The value (a number, or a cell's value: null or DBNull give an empty text) in the precision, format and currency.</summary>
		public static string FormatValue(DecimalPrecision precision, FieldFormat format, ICurrency currency, object value)
		{
			return (value == null || value is DBNull ? String.Empty : FormatValue(precision, format, currency, Convert.ToDouble(value)));
		}
	}
}
