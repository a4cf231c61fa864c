using System;
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Lets a register draw over a cell after the grid drew it (e.g. a marker of the active driver).
	/// The stand-in grid paints no cells, so nothing raises PostDrawRowCell yet.
	/// </summary>
	public partial class GridViewEx
	{
		public delegate void PostDrawRowCellEventHandler(GridViewEx sender, PostDrawRowCellEventArgs e);

		public event PostDrawRowCellEventHandler PostDrawRowCell;

		/// <summary>The cell just drawn (row, column, bounds) and the graphics it was drawn with.</summary>
		public class PostDrawRowCellEventArgs : EventArgs
		{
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
	}
}
