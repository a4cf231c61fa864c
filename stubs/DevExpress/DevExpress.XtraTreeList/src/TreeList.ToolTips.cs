// Stand-in for DevExpress.XtraTreeList (TreeListColumn.ToolTip): a column's tool tip is shown while
// the mouse is over its header.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Columns
{
	public partial class TreeListColumn
	{
		private string mToolTip;

		/// <summary>The text shown while the mouse is over the column's header.</summary>
		public string ToolTip
		{
			get { return mToolTip; }
			set
			{
				mToolTip = value;
				mTreeList?.EnsureHeaderToolTips();
			}
		}
	}
}

namespace DevExpress.XtraTreeList
{
	public partial class TreeList
	{
		private ToolTip mHeaderToolTip;
		private TreeListColumn mToolTipColumn;

		internal void EnsureHeaderToolTips()
		{
			if (mHeaderToolTip == null)
			{
				mHeaderToolTip = new ToolTip();
				mHeader.MouseMove += HandleHeaderMouseMove;
				Disposed += (s, e) => mHeaderToolTip.Dispose();
			}
		}

		private void HandleHeaderMouseMove(object sender, MouseEventArgs e)
		{
			TreeListColumn column = null;
			foreach (KeyValuePair<TreeListColumn, Rectangle> pair in GetColumnBounds(0, kHeaderHeight))
			{
				if (pair.Value.Contains(e.Location))
				{
					column = pair.Key;
				}
			}
			if (column != mToolTipColumn)
			{
				mToolTipColumn = column;
				mHeaderToolTip.SetToolTip(mHeader, column == null ? null : column.ToolTip);
			}
		}
	}
}
