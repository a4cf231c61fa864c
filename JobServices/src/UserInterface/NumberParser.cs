using System;
using System.Globalization;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Reads numbers the user typed, in the format of a format provider (the current culture's when
	/// none is given).
	/// </summary>
	public static class NumberParser
	{
		/// <summary>The number the text holds; throws FormatException when it holds none.</summary>
		public static double ParseDouble(string text, IFormatProvider formatProvider, NumberStyles styles)
		{
			return double.Parse(text, styles, formatProvider ?? CultureInfo.CurrentCulture);
		}

		/// <summary>Reads the number the text holds into value: null when it could, else the error.</summary>
		public static string ParseDoubleReturnError(string text, out double value, IFormatProvider formatProvider, NumberStyles styles = NumberStyles.Any)
		{
			try
			{
				value = ParseDouble(text, formatProvider, styles);
				return null;
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentNullException)
			{
				value = 0.0;
				return e.Message;
			}
		}
	}
}
