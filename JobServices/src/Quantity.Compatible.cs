using System;
using TalvoNix.UnitConversionServices;

namespace TalvoNix.JobServices
{
	public partial class Quantity
	{
		/// <summary>
		/// True when the other quantity is in the same unit of measure (the same unit, or in another
		/// job a unit of the same name), so that the two values can be compared.
		/// </summary>
		public bool IsCompatible(Quantity other)
		{
			if (other == null)
			{
				return false;
			}
			BusinessObject provider = UnitOfMeasureProvider;
			BusinessObject otherProvider = other.UnitOfMeasureProvider;
			Guid unitUID = (provider == null ? Guid.Empty : provider.UnitOfMeasureUID);
			Guid otherUnitUID = (otherProvider == null ? Guid.Empty : otherProvider.UnitOfMeasureUID);
			if (unitUID == otherUnitUID)
			{
				return true;
			}
			if (unitUID == Guid.Empty || otherUnitUID == Guid.Empty)
			{
				return false;
			}
			BusinessObject unit = UnitOfMeasureFactory.GetFactory().GetBusinessObject(provider.JobAttachedTo, unitUID);
			BusinessObject otherUnit = UnitOfMeasureFactory.GetFactory().GetBusinessObject(otherProvider.JobAttachedTo, otherUnitUID);
			return (unit != null && otherUnit != null && String.Equals(unit.ToString(), otherUnit.ToString(), StringComparison.CurrentCultureIgnoreCase));
		}
	}
}
