using System;

namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>
		/// The column's value as a value per unit of this object's unit of measure (unit cost, hours
		/// per unit, ...).
		/// </summary>
		public UnitQuantity GetColumnUnitQuantity(string columnName)
		{
			object value = mCurrentColumnValues[GetColumnIndex(columnName)];
			if (value == null || value is UnitQuantity)
			{
				return (UnitQuantity)value;
			}
			IViewDependentValue viewDependentValue = value as IViewDependentValue;
			return new UnitQuantity(this, viewDependentValue != null ? viewDependentValue.StoredValue : Convert.ToDouble(value));
		}
	}
}
