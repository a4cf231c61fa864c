using System;
using System.Collections;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	public partial class CostItem
	{
		/// <summary>The cost items directly under this one.</summary>
		public ArrayList ChildCostItems
		{
			get { return mFactory.GetBusinessObjects(mJob, "ParentUID", UID); }
		}

		/// <summary>True when no cost item is under this one (also stored: 011's WBS details read the stored column).</summary>
		[DatabaseColumn("IsLeaf", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsLeaf
		{
			get { return mFactory.GetBusinessObjectsCount(mJob, "ParentUID", UID) == 0; }
		}

		/// <summary>
		/// Cost items are ordered by their place in the cost-item tree, their HiddenSort (a parent's
		/// key begins its children's, so a parent sorts before them). Anything that is not a cost
		/// item sorts after this one.
		/// </summary>
		public override int CompareTo(object obj)
		{
			CostItem that = obj as CostItem;
			return (that == null ? -1 : String.CompareOrdinal(HiddenSort ?? "", that.HiddenSort ?? ""));
		}
	}
}
