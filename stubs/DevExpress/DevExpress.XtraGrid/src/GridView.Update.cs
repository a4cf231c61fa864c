// Stand-in for DevExpress.XtraGrid (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		/// <summary>Holds the layout while many columns change; EndUpdate lays the columns out once.</summary>
		public void BeginUpdate()
		{
			mLayoutLock++;
		}

		public void EndUpdate()
		{
			if (mLayoutLock > 0)
			{
				mLayoutLock--;
			}
			LayoutChanged();
		}
	}
}
