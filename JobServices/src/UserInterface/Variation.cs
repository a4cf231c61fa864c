namespace TalvoNix.UserInterface
{
	/// <summary>
	/// What is shown where several values differ (e.g. totals in different currencies).
	/// </summary>
	public static partial class Variation
	{
		public const string VariationText = "Varies";
	}
}
