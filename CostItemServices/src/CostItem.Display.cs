using System;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	public partial class CostItem
	{
		/// <summary>The style another object's cell of the column gets with this cost item's own style of the column added.</summary>
		public DisplayStyle GetDisplayStyle(DisplayStyle displayStyle, string columnName)
		{
			return displayStyle | GetDisplayStyle(columnName);
		}
	}
}
