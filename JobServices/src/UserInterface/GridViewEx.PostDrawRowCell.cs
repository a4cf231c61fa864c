using System;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Lets a register draw over a cell after the grid drew it (e.g. a marker of the active driver).
	/// </summary>
	public partial class GridViewEx
	{
		public delegate void PostDrawRowCellEventHandler(GridViewEx sender, PostDrawRowCellEventArgs e);

		public event PostDrawRowCellEventHandler PostDrawRowCell;

		/// <summary>The cell just drawn (row, column, bounds) and the graphics it was drawn with.</summary>
		public class PostDrawRowCellEventArgs : EventArgs
		{
			public PostDrawRowCellEventArgs(int rowHandle, GridColumn column, Rectangle bounds, Graphics graphics)
			{
				CellInfo = new CellDrawInfo { RowHandle = rowHandle, Column = column, Bounds = bounds };
				DrawArgs = new CellDrawArgs { Graphics = graphics };
			}

			public CellDrawInfo CellInfo { get; private set; }
			public CellDrawArgs DrawArgs { get; private set; }
		}

		public class CellDrawInfo
		{
			public int RowHandle { get; set; }
			public GridColumn Column { get; set; }
			public Rectangle Bounds { get; set; }
		}

		public class CellDrawArgs
		{
			public Graphics Graphics { get; set; }
		}

		/// <summary>With PostDrawRowCell handlers, the cell is drawn first and they draw over it.</summary>
		protected override void RaiseCustomDrawCell(RowCellCustomDrawEventArgs e)
		{
			if (PostDrawRowCell != null)
			{
				e.DefaultDraw();
				e.Handled = true;
				PostDrawRowCell(this, new PostDrawRowCellEventArgs(e.RowHandle, e.Column, e.Bounds, e.Graphics));
			}
		}
	}
}
