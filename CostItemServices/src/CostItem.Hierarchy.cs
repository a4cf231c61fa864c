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
	}
}
