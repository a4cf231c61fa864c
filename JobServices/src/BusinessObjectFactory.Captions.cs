using System.Collections;
using System.Collections.Generic;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>The views of the grid whose rows are this factory's objects: their column captions follow the factory's.</summary>
		protected virtual IList<GridViewEx> GetGridViewsToReloadCaptions(GridControlEx grid)
		{
			List<GridViewEx> views = new List<GridViewEx>();
			foreach (object view in grid.Views)
			{
				GridViewEx gridView = view as GridViewEx;
				IList rows = (gridView == null ? null : gridView.DataSource as IList);
				if (rows != null && rows.Count > 0 && rows[0] is BusinessObject && ((BusinessObject)rows[0]).Factory == this)
				{
					views.Add(gridView);
				}
			}
			return views;
		}
	}
}
