using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Shows each cell of a grid in its DisplayStyle: the row object's own style for the column,
	/// plus what the CustomDisplayStyle handlers add, as the CustomizeDisplayStyle handlers leave it
	/// (bold or italic or struck-out font, grey, red or other fore colours, grey back colour).
	/// </summary>
	public class GridCellStyleController
	{
		public delegate DisplayStyle CustomDisplayStyleHandler(GridColumn column, object row);

		/// <summary>A cell's style before it is shown; handlers may change Style.</summary>
		public class CustomizeDisplayStyleEventArgs : EventArgs
		{
			public CustomizeDisplayStyleEventArgs(GridColumn column, object row, DisplayStyle style)
			{
				Column = column;
				Row = row;
				Style = style;
			}

			public GridColumn Column { get; private set; }
			public object Row { get; private set; }
			public DisplayStyle Style { get; set; }
		}

		public event CustomDisplayStyleHandler CustomDisplayStyle;
		public event EventHandler<CustomizeDisplayStyleEventArgs> CustomizeDisplayStyle;

		public GridCellStyleController(GridControlEx grid)
		{
			grid.PrimaryView.RowCellStyle += HandleRowCellStyle;
		}

		/// <summary>The style the cell of the row object and column is shown in.</summary>
		private DisplayStyle GetDisplayStyle(GridColumn column, object row)
		{
			BusinessObject bo = row as BusinessObject;
			DisplayStyle style = (bo == null || column == null ? DisplayStyle.None : bo.GetDisplayStyle(column.FieldName));
			if (CustomDisplayStyle != null)
			{
				foreach (CustomDisplayStyleHandler handler in CustomDisplayStyle.GetInvocationList())
				{
					style |= handler(column, row);
				}
			}
			if (CustomizeDisplayStyle != null)
			{
				CustomizeDisplayStyleEventArgs e = new CustomizeDisplayStyleEventArgs(column, row, style);
				CustomizeDisplayStyle(this, e);
				style = e.Style;
			}
			return style;
		}

		private void HandleRowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			GridView view = (GridView)sender;
			DisplayStyle style = GetDisplayStyle(e.Column, view.GetRow(e.RowHandle));
			FontStyle fontStyle = FontStyle.Regular;
			if ((style & DisplayStyle.BoldFont) != 0)
			{
				fontStyle |= FontStyle.Bold;
			}
			if ((style & DisplayStyle.Italic) != 0)
			{
				fontStyle |= FontStyle.Italic;
			}
			if ((style & DisplayStyle.Strikethrough) != 0)
			{
				fontStyle |= FontStyle.Strikeout;
			}
			if (fontStyle != FontStyle.Regular)
			{
				e.Appearance.Font = new Font(e.Appearance.Font ?? System.Windows.Forms.Control.DefaultFont, fontStyle);
			}
			if ((style & (DisplayStyle.ForecolorRed | DisplayStyle.Warning | DisplayStyle.QuantityEntryWarning)) != 0)
			{
				e.Appearance.ForeColor = Color.Red;
			}
			else if ((style & DisplayStyle.ForecolorBlue) != 0)
			{
				e.Appearance.ForeColor = Color.Blue;
			}
			else if ((style & DisplayStyle.ForecolorGreen) != 0)
			{
				e.Appearance.ForeColor = Color.Green;
			}
			else if ((style & DisplayStyle.ForecolorCyan) != 0)
			{
				e.Appearance.ForeColor = Color.DarkCyan;
			}
			if ((style & DisplayStyle.Gray) != 0)
			{
				e.Appearance.BackColor = Color.Gainsboro;
			}
		}
	}
}
