// Stand-in for DevExpress.XtraGrid (GridView.ShowingEditor): the view asks its handlers before a
// cell's editor opens; a handler that sets Cancel keeps the cell from being edited.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		/// <summary>Raised before the focused cell's editor opens; Cancel keeps it closed.</summary>
		public event CancelEventHandler ShowingEditor;

		private void HandleCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			CancelEventHandler handler = ShowingEditor;
			if (handler != null && !e.Cancel)
			{
				CancelEventArgs args = new CancelEventArgs();
				handler(this, args);
				e.Cancel = args.Cancel;
			}
		}
	}
}
