using System;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Arithmetic of quantities: a quantity plus, minus or times a number stays a quantity of its
	/// owner; a number over a quantity is a value per unit (e.g. a total cost over a quantity is a
	/// unit cost); a quantity over a quantity is their ratio.
	/// </summary>
	public partial class Quantity
	{
		/// <summary>A zero quantity of the owner.</summary>
		public Quantity(BusinessObject owner)
			: this(owner, 0.0)
		{
		}

		/// <summary>A zero quantity of no object.</summary>
		public static Quantity Zero
		{
			get { return new Quantity(null, 0.0); }
		}

		public static Quantity operator +(Quantity left, Quantity right)
		{
			return new Quantity(left.mOwner, left.StoredValue + right.StoredValue);
		}

		public static Quantity operator -(Quantity left, Quantity right)
		{
			return new Quantity(left.mOwner, left.StoredValue - right.StoredValue);
		}

		public static Quantity operator *(Quantity left, double factor)
		{
			return new Quantity(left.mOwner, left.StoredValue * factor);
		}

		public static Quantity operator *(double factor, Quantity right)
		{
			return new Quantity(right.mOwner, factor * right.StoredValue);
		}

		public static Quantity operator /(Quantity left, double divisor)
		{
			return new Quantity(left.mOwner, left.StoredValue / divisor);
		}

		/// <summary>A number per unit of the quantity (NaN or infinite when the quantity is 0).</summary>
		public static UnitQuantity operator /(double value, Quantity quantity)
		{
			return new UnitQuantity(quantity.mOwner, value / quantity.StoredValue);
		}

		/// <summary>The ratio of two quantities (NaN or infinite when the divisor is 0).</summary>
		public static double operator /(Quantity left, Quantity right)
		{
			return left.StoredValue / right.StoredValue;
		}
	}

	public partial class UnitQuantity
	{
		public static UnitQuantity operator /(UnitQuantity left, double divisor)
		{
			return new UnitQuantity(left.mOwner, left.StoredValue / divisor);
		}

		/// <summary>Units per the value (e.g. 1 over days per unit gives units per day).</summary>
		public static Quantity operator /(double value, UnitQuantity unitValue)
		{
			return new Quantity(unitValue.mOwner, value / unitValue.StoredValue);
		}
	}
}
