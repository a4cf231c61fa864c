using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	public partial class GridViewEx
	{
		/// <summary>
		/// Keeps the rows in the order (ascending or descending) of a hidden column in place of the
		/// shown column it stands for; the rows are sorted again at once when asked.
		/// </summary>
		public void EnableHiddenSortColumn(string hiddenColumnName, string shownColumnName, ColumnSortOrder sortOrder, bool refresh)
		{
			GridColumn hidden = Columns.ColumnByFieldName(hiddenColumnName) ?? Columns.AddField(hiddenColumnName);
			hidden.Visible = false;
			GridColumn shown = Columns.ColumnByFieldName(shownColumnName);
			if (shown != null)
			{
				shown.SortOrder = ColumnSortOrder.None;
			}
			hidden.SortOrder = sortOrder;
			if (refresh)
			{
				RefreshData();
			}
		}
	}
}
