namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>
		/// A unit cost entered in the display currency as stored (the inverse of
		/// GetDisplayedUnitCostValue).
		/// </summary>
		public double GetStoredUnitCostValue(double displayedValue)
		{
			double displayedPerStored = GetDisplayedUnitCostValue(1.0);
			return (IsZero(displayedPerStored) ? displayedValue : displayedValue / displayedPerStored);
		}
	}
}
