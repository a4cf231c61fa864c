using DevExpress.XtraTab;
using DevExpress.XtraTreeList;

namespace TalvoNix.UserInterface
{
	/// <summary>The product's tab control.</summary>
	public class TabControlEx : XtraTabControl
	{
	}

	/// <summary>A page of a TabControlEx.</summary>
	public partial class TabPageEx : XtraTabPage
	{
		public TabPageEx()
		{
		}

		public TabPageEx(string text)
		{
			Text = text;
		}
	}

	/// <summary>The product's tree list.</summary>
	public partial class TreeListEx : TreeList
	{
		/// <summary>Makes the column's cells read-only (or editable again).</summary>
		public static void SetColumnReadOnly(DevExpress.XtraTreeList.Columns.TreeListColumn column, bool isReadOnly)
		{
			column.OptionsColumn.ReadOnly = isReadOnly;
		}
	}
}
