using System;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A value per unit of its owner's unit of measure (unit cost, hours per unit, ...).
	/// </summary>
	public partial class UnitQuantity : Quantity
	{
		public UnitQuantity(BusinessObject owner)
			: this(owner, 0.0)
		{
		}

		public UnitQuantity(BusinessObject owner, double value)
			: this(owner, value, ViewDependentValueType.StoredValue)
		{
		}

		public UnitQuantity(BusinessObject owner, double value, ViewDependentValueType valueType)
			: base(owner, value, valueType)
		{
		}
	}
}
