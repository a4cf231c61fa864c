using System;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A value whose shown form depends on the view (unit of measure, weighting).
	/// </summary>
	public interface IViewDependentValue
	{
		double StoredValue { get; }
		double DisplayValue { get; }
		BusinessObject ParentObject { get; }
	}

	/// <summary>
	/// A quantity of a business object, in the unit of measure of its parent object. The stored value
	/// is what the job's data keeps; it is shown as is in the primary unit view.
	/// </summary>
	public partial class Quantity : IViewDependentValue, ICloneable
	{
		protected BusinessObject mOwner;
		protected double mStoredValue;

		public Quantity(BusinessObject owner, double value, ViewDependentValueType valueType)
		{
			mOwner = owner;
			mStoredValue = value;
		}

		public double StoredValue
		{
			get { return mStoredValue; }
		}

		public double DisplayValue
		{
			get { return mStoredValue; }
		}

		/// <summary>The quantity's value (its stored value).</summary>
		public double Value
		{
			get { return mStoredValue; }
		}

		/// <summary>Adds the other quantity's value to this one (nothing for null).</summary>
		public void Add(Quantity other)
		{
			if (other != null)
			{
				mStoredValue += other.mStoredValue;
			}
		}

		/// <summary>Sets the value back to zero.</summary>
		public void Reset()
		{
			mStoredValue = 0.0;
		}

		/// <summary>The object whose unit of measure the quantity is in.</summary>
		public virtual BusinessObject ParentObject
		{
			get { return mOwner; }
		}

		/// <summary>The object that gives the quantity its unit of measure (by default its owner).</summary>
		protected virtual BusinessObject UnitOfMeasureProvider
		{
			get { return mOwner; }
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public override bool Equals(object obj)
		{
			Quantity that = obj as Quantity;
			return (that != null && that.GetType() == GetType() && that.mStoredValue == mStoredValue);
		}

		public override int GetHashCode()
		{
			return mStoredValue.GetHashCode();
		}

		public override string ToString()
		{
			return DisplayValue.ToString();
		}
	}

	/// <summary>
	/// A quantity in the secondary unit of measure of its owner.
	/// </summary>
	public class SecondaryQuantity : Quantity
	{
		private string mColumnName;

		public SecondaryQuantity(BusinessObject owner, double value, ViewDependentValueType valueType, string columnName)
			: base(owner, value, valueType)
		{
			mColumnName = columnName;
		}

		public override BusinessObject ParentObject
		{
			get { return mOwner.GetUnitOfMeasureProvider(mColumnName); }
		}
	}
}
