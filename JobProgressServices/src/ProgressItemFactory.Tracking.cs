using System;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;

namespace TalvoNix.JobProgressServices
{
	public partial class ProgressItemFactory
	{
		/// <summary>The progress item of the cost item (null when it has none).</summary>
		private ProgressItem GetCostItemProgressItem(BusinessObject costItem)
		{
			return GetProgressItem(costItem.JobAttachedTo, (ITrackable)costItem);
		}

		/// <summary>True when the cost item column holds weights of a weighted quantity (a change re-weights the roll-up).</summary>
		private bool CheckColumnIsWeight(Job job, string columnName)
		{
			ColumnInfo info = CostItemFactory.GetFactory().GetColumnInfo(columnName);
			return info != null && info.IsWeightedQuantity;
		}
	}

	public partial class ProgressItem
	{
		/// <summary>The item's place in the tree: its ancestors' sort keys and its own, from the top, joined by '/'.</summary>
		public string GetFullPath()
		{
			ProgressItem parent = Parent as ProgressItem;
			return (parent == null ? "" : parent.GetFullPath() + "/") + HiddenSort;
		}

		/// <summary>
		/// The trackable's start or finish changed (for it or an item below it): the item takes its
		/// planned dates from the trackable again (HandleTrackableDatesUpdated).
		/// </summary>
		internal void RemoveTasksFromHierarchy()
		{
			HandleTrackableDatesUpdated();
		}
	}
}
