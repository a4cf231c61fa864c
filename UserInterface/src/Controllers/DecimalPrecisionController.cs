using System.Collections.Generic;
using System.Windows.Forms;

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
