using System;
using System.Runtime.Serialization;

namespace TalvoNix.JobServices
{
	public partial class Quantity
	{
		/// <summary>A quantity in its owner's unit of measure, stored as given.</summary>
		public Quantity(BusinessObject owner, double value)
			: this(owner, value, ViewDependentValueType.StoredValue)
		{
		}

		/// <summary>A quantity of the owner with the other's stored value (0 for none).</summary>
		public Quantity(BusinessObject owner, Quantity value)
			: this(owner, (value == null ? 0.0 : value.StoredValue), ViewDependentValueType.StoredValue)
		{
		}

		/// <summary>A quantity read back from a serialized stream: the stored value only.</summary>
		protected Quantity(SerializationInfo info, StreamingContext context)
		{
			mStoredValue = info.GetDouble("StoredValue");
		}

		/// <summary>
		/// The stored form of a value given in the form valueType names. Quantities are shown in the
		/// unit they are stored in (the primary unit view), so both forms are the same number.
		/// </summary>
		public static double GetStoredValue(double value, BusinessObject unitOfMeasureProvider, bool isUnitValue, ViewDependentValueType valueType)
		{
			return value;
		}

		/// <summary>A quantity times a unit value (e.g. a quantity times a unit cost gives a total).</summary>
		public static double operator *(Quantity quantity, UnitQuantity unitValue)
		{
			return quantity.StoredValue * unitValue.StoredValue;
		}
	}

	public partial class UnitQuantity
	{
		/// <summary>A unit value of the owner with the other's stored value (0 for none).</summary>
		public UnitQuantity(BusinessObject owner, Quantity value)
			: this(owner, (value == null ? 0.0 : value.StoredValue))
		{
		}

		public static UnitQuantity operator +(UnitQuantity left, UnitQuantity right)
		{
			return new UnitQuantity(left.mOwner, left.StoredValue + right.StoredValue);
		}

		public static UnitQuantity operator -(UnitQuantity left, UnitQuantity right)
		{
			return new UnitQuantity(left.mOwner, left.StoredValue - right.StoredValue);
		}

		public static UnitQuantity operator *(UnitQuantity left, double factor)
		{
			return new UnitQuantity(left.mOwner, left.StoredValue * factor);
		}

		public static UnitQuantity operator *(double factor, UnitQuantity right)
		{
			return new UnitQuantity(right.mOwner, factor * right.StoredValue);
		}

		/// <summary>The ratio of two unit values (NaN or infinite when the divisor is 0).</summary>
		public static double operator /(UnitQuantity left, UnitQuantity right)
		{
			return left.StoredValue / right.StoredValue;
		}

		/// <summary>A unit value times a quantity: the total.</summary>
		public static double operator *(UnitQuantity unitValue, Quantity quantity)
		{
			return unitValue.StoredValue * quantity.StoredValue;
		}
	}
}
