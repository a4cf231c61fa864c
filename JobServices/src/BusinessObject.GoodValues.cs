using System;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>While true, the object's column updates are not told to its listeners (e.g. while it computes itself).</summary>
		protected bool mSuppressEvents;

		/// <summary>The quantity, or a zero quantity of this object where it is missing or no number (see GetGoodValue(double)).</summary>
		public Quantity GetGoodValue(Quantity value)
		{
			if (value == null)
			{
				return new Quantity(this, 0.0, ViewDependentValueType.StoredValue);
			}
			double good = GetGoodValue(value.StoredValue);
			return (good == value.StoredValue ? value : new Quantity(this, good, ViewDependentValueType.StoredValue));
		}

		/// <summary>The unit quantity, or a zero one of this object where it is missing or no number (see GetGoodValue(double)).</summary>
		public UnitQuantity GetGoodValue(UnitQuantity value)
		{
			if (value == null)
			{
				return new UnitQuantity(this, 0.0);
			}
			double good = GetGoodValue(value.StoredValue);
			return (good == value.StoredValue ? value : new UnitQuantity(this, good));
		}

		/// <summary>The column's quantity made good (GetGoodValue).</summary>
		protected Quantity GetGoodQuantityValue(string columnName)
		{
			return GetGoodValue(GetColumnQuantity(columnName));
		}

		/// <summary>The column's value per unit made good (GetGoodValue).</summary>
		protected UnitQuantity GetGoodUnitQuantityValue(string columnName)
		{
			return GetGoodValue(GetColumnUnitQuantity(columnName));
		}

		/// <summary>The column's number made good (GetGoodValue).</summary>
		protected double GetGoodDoubleValue(string columnName)
		{
			return GetGoodValue(GetColumnDouble(columnName));
		}

		/// <summary>True for a value below zero or within rounding of it (IsZero).</summary>
		public static bool IsLessThanOrEqualToZero(double value)
		{
			return value < 0.0 || IsZero(value);
		}

		public static bool IsLessThanOrEqualToZero(IViewDependentValue value)
		{
			return (value == null || IsLessThanOrEqualToZero(value.StoredValue));
		}
	}

	public abstract partial class BusinessObjectFactory
	{
		/// <summary>The value, or 0 where a division gave no number (NaN, infinity).</summary>
		public double GetGoodValue(double value)
		{
			return (Double.IsNaN(value) || Double.IsInfinity(value) ? 0.0 : value);
		}

		/// <summary>The unit quantity, or a zero one of the same object where it is no number.</summary>
		public UnitQuantity GetGoodValue(UnitQuantity value)
		{
			double good = GetGoodValue(value.StoredValue);
			return (good == value.StoredValue ? value : new UnitQuantity(value.ParentObject, good));
		}
	}
}

namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>Puts back the values of a snapshot kept elsewhere (e.g. with another object's snapshot) under the id.</summary>
		public void RestoreSnapshot(Guid snapshotId, Snapshot snapshot)
		{
			if (snapshot != null)
			{
				Snapshots[snapshotId] = snapshot;
			}
			RestoreSnapshot(snapshotId);
		}

		/// <summary>The currency the column's money values are shown in (DisplayedCurrency).</summary>
		public ICurrency GetDisplayedCurrency(string columnName)
		{
			return DisplayedCurrency;
		}

		/// <summary>The value of the column at that index as text (null for none).</summary>
		public string GetColumnString(int index)
		{
			return mCurrentColumnValues[index] as string;
		}
	}
}

namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		private bool mIsDisposed;

		/// <summary>True once the object was disposed (its job closed).</summary>
		public bool IsDisposed
		{
			get { return mIsDisposed; }
		}
	}
}
