/*
 * Describes an item linked to a quantity roll-up, exposing that roll-up, a unit of measure and a
 * quantity.
 */
namespace TalvoNix.DataFoundationServices
{
	public interface IQuantityRollUpItem
	{
		QuantityRollUp				QuantityRollUp				{ get; }
		/// <summary>
		/// This is the interface's only writable member; callers can only read the rest.
		/// </summary>
		System.Guid					QuantityRollUpUID			{ get; set; }
		UnitConversionServices.UnitOfMeasure
									UnitOfMeasure				{ get; }
		System.Guid					UnitOfMeasureUID			{ get; }
		TalvoNix.JobServices.Quantity
									Quantity					{ get; }
	}
}
