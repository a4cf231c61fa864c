using System;
using System.Collections;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// A cost item is a node of the job's cost breakdown: its parent is the cost item of ParentUID;
	/// grids collapse it with its children, and job progress reads its depth.
	/// </summary>
	public partial class CostItem : ICollapsibleItem
	{
		public override BusinessObject Parent
		{
			get { return (ParentUID == Guid.Empty ? null : mFactory.GetBusinessObject(mJob, ParentUID)); }
		}

		public ICollapsibleItem ParentCollapsibleItem
		{
			get { return Parent as ICollapsibleItem; }
		}

		public ArrayList Children
		{
			get { return ChildCostItems; }
		}

		public bool HasChildren
		{
			get { return !IsLeaf; }
		}

		/// <summary>Counts ancestors: a top-level cost item is 0.</summary>
		public int HierarchyLevel
		{
			get
			{
				int level = 0;
				for (BusinessObject parent = Parent; parent != null; parent = parent.Parent)
				{
					level++;
				}
				return level;
			}
		}
	}
}
