// Stand-in for DevExpress.XtraTreeList (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Columns
{
	public partial class TreeListColumn
	{
		/// <summary>The text shown when the mouse rests on the column's header.</summary>
		public string ToolTip { get; set; }
	}
}

namespace DevExpress.XtraTreeList
{
	public partial class TreeList
	{
		private int mColumnPanelRowHeight = -1;
		private ToolTip mHeaderToolTip;
		private TreeListColumn mToolTipColumn;

		/// <summary>The height of the column headers; -1 for the default height.</summary>
		public int ColumnPanelRowHeight
		{
			get { return mColumnPanelRowHeight; }
			set
			{
				mColumnPanelRowHeight = value;
				mHeader.Height = (value < 0 ? kHeaderHeight : value);
			}
		}

		private void HandleHeaderMouseMove(object sender, MouseEventArgs e)
		{
			TreeListColumn column = null;
			foreach (KeyValuePair<TreeListColumn, Rectangle> pair in GetColumnBounds(0, mHeader.Height))
			{
				if (pair.Value.Contains(e.Location))
				{
					column = pair.Key;
				}
			}
			if (column == mToolTipColumn)
			{
				return;
			}
			mToolTipColumn = column;
			if (mHeaderToolTip == null)
			{
				mHeaderToolTip = new ToolTip();
			}
			mHeaderToolTip.SetToolTip(mHeader, (column == null ? null : column.ToolTip));
		}
	}
}
