using DevExpress.XtraGrid.Columns;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// A grid column's filter given as a business object Filter (e.g. "the items using resource X").
	/// The display text callers give is not shown: the stand-in grid draws no filter panel.
	/// </summary>
	public partial class ColumnFilterInfoEx : ColumnFilterInfo
	{
		private readonly Filter mFilter;

		public ColumnFilterInfoEx(Filter filter, string displayText)
		{
			mFilter = filter;
		}

		public Filter Filter
		{
			get { return mFilter; }
		}

		/// <summary>The value of the filter's first condition; null for an empty filter.</summary>
		public object GetFirstFilterValue()
		{
			return (mFilter == null || mFilter.Conditions.Count == 0 ? null : ((Condition)mFilter.Conditions[0]).FilterValue);
		}
	}
}
