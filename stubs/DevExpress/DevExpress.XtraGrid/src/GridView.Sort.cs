// Stand-in for DevExpress.XtraGrid (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		/// <summary>Holds the rows' order while several columns' sort changes; EndSort sorts once.</summary>
		public void BeginSort()
		{
			mLayoutLock++;
		}

		public void EndSort()
		{
			if (mLayoutLock > 0)
			{
				mLayoutLock--;
			}
			LayoutChanged();
			RefreshData();
		}

		/// <summary>Writes the edited row (its open editor first); false when a value of it was refused.</summary>
		public bool UpdateCurrentRow()
		{
			DataGridView grid = Grid;
			if (grid == null)
			{
				return true;
			}
			PostEditor();
			return grid.EndEdit();
		}
	}
}
