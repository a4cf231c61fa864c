using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace TalvoNix.UserInterface
{
	public partial class TreeListEx
	{
		/// <summary>The header of the column of that field shows the text when the mouse rests on it.</summary>
		public void SetColumnToolTip(string fieldName, string toolTip)
		{
			TreeListColumn column = Columns[fieldName];

			if (column != null)
			{
				column.ToolTip = toolTip;
			}
		}
	}
}
