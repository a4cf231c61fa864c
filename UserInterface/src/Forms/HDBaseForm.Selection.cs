using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public partial class HDBaseForm
	{
		private GridViewEx mGridView;
		private bool mAllowMultiSelect;
		private IEditableObject[] mPickedRows;

		/// <summary>True once the window was made a register to pick objects from (ActivateSelectionMode).</summary>
		public bool IsSelectionModeActive { get; private set; }

		/// <summary>True unless the pick of selection mode was ended with OK.</summary>
		public bool Cancelled
		{
			get { return mPickedRows == null; }
		}

		/// <summary>The first picked object; null when none was picked.</summary>
		public IEditableObject SelectedRow
		{
			get { return (mPickedRows != null && mPickedRows.Length > 0 ? mPickedRows[0] : null); }
		}

		/// <summary>The grid view the window's commands and selection work on (the shown tab's).</summary>
		public GridViewEx GridView
		{
			get { return mGridView; }
		}

		/// <summary>Makes the view the one the window works on; in selection mode its hidden filter is applied anew.</summary>
		public void SetGridView(GridViewEx gridView)
		{
			mGridView = gridView;
			if (IsSelectionModeActive)
			{
				SetSelectionHiddenFilter();
			}
		}

		/// <summary>The rows selected in the shown grid (the focused one when none is).</summary>
		private IEditableObject[] GetSelectedViewRows()
		{
			if (GridView == null)
			{
				return new IEditableObject[0];
			}
			IEditableObject[] rows = GridView.GetSelectedRows().Select(h => GridView.GetRow(h)).OfType<IEditableObject>().ToArray();
			return (rows.Length == 0 && GridView.GetFocusedRow() is IEditableObject ? new[] { (IEditableObject)GridView.GetFocusedRow() } : rows);
		}

		/// <summary>OK ends the pick with the selected rows (the first one only unless several may be picked); Cancel cancels it.</summary>
		private void AddSelectionButtons()
		{
			DialogButtons.AddOkCancel(this);
			((Button)AcceptButton).Click += (s, e) => FinishSelection();
		}

		/// <summary>Ends the pick with the selected rows.</summary>
		protected void FinishSelection()
		{
			IEditableObject[] selected = SelectedRows ?? new IEditableObject[0];
			mPickedRows = (!mAllowMultiSelect && selected.Length > 1 ? new[] { selected[0] } : selected);
			DialogResult = DialogResult.OK;
		}
	}
}
