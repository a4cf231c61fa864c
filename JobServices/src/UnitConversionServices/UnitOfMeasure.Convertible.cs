using System;

namespace TalvoNix.UnitConversionServices
{
	public partial class UnitOfMeasure
	{
		/// <summary>
		/// True when a quantity in this unit can be converted into the other unit through their factors:
		/// both measure the same kind of thing (measurement types of the same name, the units may be of
		/// different jobs).
		/// </summary>
		public bool IsConvertible(UnitOfMeasure other)
		{
			MeasurementType type = MeasurementType;
			MeasurementType otherType = (other == null ? null : other.MeasurementType);
			return type != null && otherType != null && String.Equals(type.Name, otherType.Name, StringComparison.OrdinalIgnoreCase);
		}
	}
}
