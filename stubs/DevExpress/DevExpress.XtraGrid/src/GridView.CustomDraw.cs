// Stand-in for DevExpress.XtraGrid (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
	/// <summary>A row cell about to be painted: a view may paint it (DefaultDraw paints it as the grid does) and set Handled.</summary>
	public class RowCellCustomDrawEventArgs : EventArgs
	{
		private readonly Action mDefaultDraw;

		public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, Rectangle bounds, Graphics graphics, Action defaultDraw)
		{
			RowHandle = rowHandle;
			Column = column;
			Bounds = bounds;
			Graphics = graphics;
			mDefaultDraw = defaultDraw;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public Rectangle Bounds { get; private set; }
		public Graphics Graphics { get; private set; }
		public bool Handled { get; set; }

		public void DefaultDraw()
		{
			mDefaultDraw();
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		private void HandleCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column == null || e.RowIndex < 0 || e.RowIndex >= mRows.Count)
			{
				return;
			}
			Base.RowCellCustomDrawEventArgs args = new Base.RowCellCustomDrawEventArgs(e.RowIndex, column, e.CellBounds, e.Graphics,
				() => e.Paint(e.ClipBounds, DataGridViewPaintParts.All));
			RaiseCustomDrawCell(args);
			e.Handled = args.Handled;
		}

		/// <summary>A row cell is about to be painted; unless a derived view handles it, the grid paints it.</summary>
		protected internal virtual void RaiseCustomDrawCell(Base.RowCellCustomDrawEventArgs e)
		{
		}
	}
}
