namespace TalvoNix.JobServices
{
	public partial class Quantity
	{
		/// <summary>
		/// The value (of a quantity, or of an amount per unit when isPerUnit) of the owner as the
		/// view shows it: what a Quantity of that value shows.
		/// </summary>
		public static double GetDisplayValue(double storedValue, BusinessObject owner, bool isPerUnit, ViewDependentValueType valueType)
		{
			return new Quantity(owner, storedValue, valueType).DisplayValue;
		}

		/// <summary>
		/// The value to store for a value typed in the view (of a quantity, or of an amount per unit
		/// when isPerUnit): a Quantity shows its stored value as is, so it is the typed value.
		/// </summary>
		public static double GetStoredValue(double displayedValue, BusinessObject owner, bool isPerUnit, ViewDependentValueType valueType)
		{
			return displayedValue;
		}
	}
}
