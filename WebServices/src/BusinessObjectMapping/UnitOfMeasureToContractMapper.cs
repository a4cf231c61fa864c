using TalvoNix.UnitConversionServices;

namespace TalvoNix.WebServices.BusinessObjectMapping
{
	/// <summary>
	/// Makes the data contract of a unit-of-measure business object.
	/// </summary>
	public class UnitOfMeasureToContractMapper
	{
		public UnitOfMeasureData MapBusinessToContractObject(UnitOfMeasure unitOfMeasure)
		{
			return new UnitOfMeasureData
			{
				ID = unitOfMeasure.UID,
				SelfRef = new ObjectReference(unitOfMeasure.UID),
				Name = unitOfMeasure.Name
			};
		}
	}
}
