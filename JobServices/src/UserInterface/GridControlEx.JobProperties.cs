using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace TalvoNix.UserInterface
{
	public partial class GridControlEx
	{
		private string[] mReadOnlyWhenInsertColumns;

		/// <summary>The columns of the main view that cannot be edited in the row that makes a new object.</summary>
		public string[] ReadOnlyWhenInsertColumns
		{
			get { return mReadOnlyWhenInsertColumns; }
			set
			{
				PrimaryView.FocusedRowChanged -= HandleReadOnlyWhenInsertFocusedRowChanged;
				mReadOnlyWhenInsertColumns = value;
				if (value != null)
				{
					PrimaryView.FocusedRowChanged += HandleReadOnlyWhenInsertFocusedRowChanged;
				}
			}
		}

		private void HandleReadOnlyWhenInsertFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			bool isNewItemRow = e.FocusedRowHandle == GridControl.NewItemRowHandle;
			foreach (GridColumn column in PrimaryView.Columns.Cast<GridColumn>().Where(c => mReadOnlyWhenInsertColumns.Contains(c.FieldName)))
			{
				column.OptionsColumn.ReadOnly = isNewItemRow;
			}
		}
	}

	public partial class GridViewEx
	{
		/// <summary>Lays the column headers out again, e.g. after their captions changed.</summary>
		public void RefreshColumnHeaderHeight()
		{
			LayoutChanged();
		}
	}
}
