using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList.Columns;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	public partial class DecimalPrecisionController
	{
		/// <summary>
		/// Raised when the decimal precision settings change. The settings are fixed while the
		/// program runs (AppConfiguration.QuantityPrecision has no setter), so nothing raises it yet.
		/// </summary>
		public static event EventHandler Changed;

		/// <summary>Shows the money of the tree list columns added in a currency format in the currency (the shown currency changed).</summary>
		public void RefreshCurrencyFormattedTreeListColumns(ICurrency currency)
		{
			List<KeyValuePair<object, FormatInfo>> currencyColumns = mColumns
				.Where(pair => pair.Key is TreeListColumn && pair.Value.FieldFormat == FieldFormat.Currency)
				.ToList();

			foreach (KeyValuePair<object, FormatInfo> pair in currencyColumns)
			{
				TreeListColumn column = (TreeListColumn)pair.Key;
				SetColumnFormat(column, column.Format, pair.Value.Precision, pair.Value.FieldFormat, currency);
			}
		}
	}
}
