using System.Drawing;

namespace TalvoNix.UserInterface
{
	/// <summary>The colours of cells: read-only, focused (highlighted), varying and negative values.</summary>
	public static partial class Variation
	{
		/// <summary>Text of a value that varies among the objects shown together.</summary>
		public static readonly Color ColorV = Color.Gray;
		/// <summary>Background of a read-only cell.</summary>
		public static readonly Color ColorR = Color.FromArgb(236, 236, 236);
		/// <summary>Background of a read-only cell in the focused (highlighted) row.</summary>
		public static readonly Color ColorHR = Color.FromArgb(166, 180, 205);
		/// <summary>Background of an editable cell in the focused (highlighted) row.</summary>
		public static readonly Color ColorHSB = SystemColors.Highlight;
		/// <summary>Text of a cell in the focused (highlighted) row.</summary>
		public static readonly Color ColorHS = SystemColors.HighlightText;
		/// <summary>Text of a negative value.</summary>
		public static readonly Color ColorN = Color.Red;
	}
}
