using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class DecimalPrecisionController
	{
		public partial class FormatInfo
		{
			/// <summary>True for an amount of money (shown in a currency).</summary>
			public bool IsCurrency
			{
				get { return FieldFormat == FieldFormat.Currency; }
			}
		}
	}
}
