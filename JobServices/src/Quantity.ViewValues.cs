namespace TalvoNix.JobServices
{
	public partial class Quantity
	{
		/// <summary>
		/// The value (of a quantity, or of an amount per unit when isUnitValue) of the owner as the
		/// view shows it: what a Quantity of that value shows (the inverse of GetStoredValue).
		/// </summary>
		public static double GetDisplayValue(double storedValue, BusinessObject unitOfMeasureProvider, bool isUnitValue, ViewDependentValueType valueType)
		{
			return new Quantity(unitOfMeasureProvider, storedValue, valueType).DisplayValue;
		}
	}
}
