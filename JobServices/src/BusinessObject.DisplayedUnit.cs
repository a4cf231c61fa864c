using TalvoNix.UnitConversionServices;

namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>
		/// The unit of measure the object's quantities are shown in: its own unit, as the views show
		/// stored quantities as they are (Quantity.DisplayValue).
		/// </summary>
		public UnitOfMeasure DisplayedUnitOfMeasure
		{
			get { return UnitOfMeasure; }
		}
	}
}
