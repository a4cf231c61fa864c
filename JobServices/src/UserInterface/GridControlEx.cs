using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The product's grid: a GridControl whose main view is a GridViewEx.
	/// </summary>
	public partial class GridControlEx : GridControl
	{
		public delegate void ViewLoadedHandler(GridViewEx gridView);

		private SavedViewManager mSavedViewManager;

		public GridControlEx()
		{
			MainView = new GridViewEx();
		}

		/// <summary>The saved layouts (views) of the grid.</summary>
		public SavedViewManager SavedViewManager
		{
			get
			{
				if (mSavedViewManager == null)
				{
					mSavedViewManager = new SavedViewManager(this);
				}
				return mSavedViewManager;
			}
		}

		/// <summary>The grid's main view.</summary>
		public GridViewEx PrimaryView
		{
			get { return (GridViewEx)MainView; }
		}

		/// <summary>True when cells may be selected as a block (for pasting); off unless a grid turns it on.</summary>
		public bool IsBlockSelectEnabled { get; set; }
	}

	/// <summary>
	/// The view of a GridControlEx.
	/// </summary>
	public partial class GridViewEx : GridView
	{
		public GridControlEx GridControlEx
		{
			get { return GridControl as GridControlEx; }
		}

		/// <summary>
		/// Keeps the rows in the order of a hidden column (e.g. the hierarchy's sort key) in place
		/// of the shown column it stands for.
		/// </summary>
		public void EnableHiddenSortColumn(string hiddenColumnName, string shownColumnName)
		{
			GridColumn hidden = Columns.ColumnByFieldName(hiddenColumnName) ?? Columns.AddField(hiddenColumnName);
			hidden.Visible = false;
			GridColumn shown = Columns.ColumnByFieldName(shownColumnName);
			if (shown != null)
			{
				shown.SortOrder = ColumnSortOrder.None;
			}
			hidden.SortOrder = ColumnSortOrder.Ascending;
			RefreshData();
		}
	}

	/// <summary>
	/// The product's drop-down of the objects a column refers to.
	/// </summary>
	public class LookUpEditEx : LookUpEdit
	{
	}
}
