using System;
using System.Collections;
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

		/// <summary>True when no cost item is under this one.</summary>
		public bool IsLeaf
		{
			get { return mFactory.GetBusinessObjectsCount(mJob, "ParentUID", UID) == 0; }
		}
	}
}
