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
	public partial class DecimalPrecisionController
	{
		private readonly Dictionary<Control, DecimalPrecision> mControls = new Dictionary<Control, DecimalPrecision>();

		/// <summary>
		/// The control shows its numbers with the precision (instead of the column's own).
		/// </summary>
		public void AddControl(Control control, DecimalPrecision precision)
		{
			mControls[control] = precision;
		}

		private readonly Dictionary<object, FormatInfo> mColumns = new Dictionary<object, FormatInfo>();

		/// <summary>
		/// The grid column shows its numbers with the precision and field format, in the currency
		/// (the display currency's symbol when none is given).
		/// </summary>
		public void AddGridColumn(DevExpress.XtraGrid.Columns.GridColumn column, DecimalPrecision precision, FieldFormat format, ICurrency currency = null, ICurrency storedCurrency = null)
		{
			SetColumnFormat(column, column.DisplayFormat, precision, format, currency);
		}

		/// <summary>The tree list column shows its numbers with the precision and field format, in the currency.</summary>
		public void AddTreeListColumn(DevExpress.XtraTreeList.Columns.TreeListColumn column, DecimalPrecision precision, FieldFormat format, ICurrency currency = null)
		{
			SetColumnFormat(column, column.Format, precision, format, currency);
		}

		/// <summary>The precision and field format given for the column; null when none was.</summary>
		public FormatInfo GetFormatInfo(object column)
		{
			FormatInfo info;
			return (column != null && mColumns.TryGetValue(column, out info) ? info : null);
		}

		private void SetColumnFormat(object column, DevExpress.Utils.FormatInfo displayFormat, DecimalPrecision precision, FieldFormat format, ICurrency currency)
		{
			IFormatProvider formatProvider;
			displayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			displayFormat.FormatString = GetFormatString(precision, format, currency, out formatProvider);
			displayFormat.Format = formatProvider;
			mColumns[column] = new FormatInfo(precision, format);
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

		/// <summary>
		/// The .NET number format ("N2", "C2") of a precision and field format, with the format
		/// provider (the display currency's symbol) to use it with.
		/// </summary>
		public partial class FormatInfo
		{
			private readonly string mFormatString;
			private readonly IFormatProvider mCurrencyFormatProvider;

			public FormatInfo(DecimalPrecision precision, FieldFormat format)
			{
				Precision = precision;
				FieldFormat = format;
				mFormatString = (format == FieldFormat.Currency ? "C" : "N") + GetDecimals(precision);
				mCurrencyFormatProvider = CurrencyUtils.CreateCurrencyFormatProvider(null);
			}

			public DecimalPrecision Precision { get; private set; }

			public FieldFormat FieldFormat { get; private set; }

			public string FormatString
			{
				get { return mFormatString; }
			}

			public IFormatProvider CurrencyFormatProvider
			{
				get { return mCurrencyFormatProvider; }
			}
		}

		private static int GetDecimals(DecimalPrecision precision)
		{
			switch (precision)
			{
				case DecimalPrecision.Financial:
					return 2;
				case DecimalPrecision.ProgressQuantity:
					return 4;
				case DecimalPrecision.Six:
					return 6;
				default:
					return 3;
			}
		}
	}
}
