using System;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Value helpers job-tracking details use: totals between their shown and stored form, values that
	/// are no number, the unit column and dirty columns.
	/// </summary>
	public partial class BusinessObject
	{
		/// <summary>A total cost entered as shown, as stored: the inverse of GetDisplayedTotalCostValue.</summary>
		public double GetStoredTotalCostValue(double displayedValue)
		{
			double displayedPerStored = GetDisplayedTotalCostValue(1.0);
			return (IsZero(displayedPerStored) ? displayedValue : displayedValue / displayedPerStored);
		}

		/// <summary>The value, or the default where a division gave no number (NaN, infinity).</summary>
		public double GetGoodValue(double value, double defaultValue)
		{
			return (IsBadValue(value) ? defaultValue : value);
		}

		/// <summary>True for a value that is no number (NaN, infinity).</summary>
		public static bool IsBadValue(double value)
		{
			return Double.IsNaN(value) || Double.IsInfinity(value);
		}

		/// <summary>Marks the object as changed in the column of that index.</summary>
		public void SetDirty(int columnIndex)
		{
			foreach (ColumnInfo info in mFactory.ColumnInfos)
			{
				if (info.mColumnIndex == columnIndex)
				{
					SetDirty(info.mColumnName);
					return;
				}
			}
		}

		/// <summary>The column's value as filters compare it: as shown (quantities and costs as their displayed numbers).</summary>
		public object GetFilterableColumnValue(string columnName)
		{
			return GetDisplayColumnValue(columnName);
		}

		/// <summary>Sets the object's unit of measure (its factory's unit column).</summary>
		public void SetUnitOfMeasureColumnValue(Guid unitOfMeasureUID)
		{
			SetSafeDbGuidDirect(mFactory.UnitOfMeasureColumnName, unitOfMeasureUID);
		}
	}
}
