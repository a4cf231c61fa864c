namespace TalvoNix.PayItemServices
{
	public partial class PayItem
	{
		/// <summary>A pay item is shown by its ID (its display field), e.g. in a cost item's pay item look-up.</summary>
		public override string ToString()
		{
			return PayItemID;
		}
	}
}
