using System;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class BusinessObjectLookUpController
	{
		private string mSortColumnName;

		/// <summary>
		/// Offers only the objects the filter keeps, in the order of the column's values (null: the
		/// objects' own order).
		/// </summary>
		public void SetFilterAndSort(Filter filter, string sortColumnName)
		{
			mSortColumnName = sortColumnName;
			RowFilter = filter;
		}

		private IEnumerable<BusinessObject> Sort(IEnumerable<BusinessObject> objects)
		{
			if (mSortColumnName == null || mFactory.GetColumnInfo(mSortColumnName) == null)
			{
				return objects.OrderBy(b => b);
			}
			return objects.OrderBy(b => b.GetColumnValue(mSortColumnName), Comparer<object>.Create(CompareValues));
		}

		private static int CompareValues(object x, object y)
		{
			if (x == null || y == null)
			{
				return (x == null ? (y == null ? 0 : -1) : 1);
			}
			IComparable comparable = x as IComparable;
			if (comparable != null && x.GetType() == y.GetType())
			{
				return comparable.CompareTo(y);
			}
			return String.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
		}
	}
}
