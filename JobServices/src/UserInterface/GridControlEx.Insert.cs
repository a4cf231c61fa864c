using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The grid's new-item row (only some columns may be entered there), its user filters, and
	/// its look when the record it belongs to is one of several edited together.
	/// </summary>
	public partial class GridControlEx
	{
		private string[] mWriteWhenInsertColumns;
		private bool mIsInsertRuleHooked;
		private Label mMultiSelectLabel;

		/// <summary>
		/// On the new-item row only these columns may be entered (null: any editable column); the
		/// others wait until the row exists.
		/// </summary>
		public string[] WriteWhenInsertColumns
		{
			get { return mWriteWhenInsertColumns; }
			set
			{
				mWriteWhenInsertColumns = value;
				if (!mIsInsertRuleHooked)
				{
					mIsInsertRuleHooked = true;
					PrimaryView.ShowingEditor += HandleShowingEditorOnNewItemRow;
				}
			}
		}

		/// <summary>Whether the user may save and load views (layouts) of the grid.</summary>
		public bool AllowSavedViews { get; set; } = true;

		/// <summary>Whether the grid offers its commands to fix (freeze) columns.</summary>
		public bool AllowFixMenus { get; set; } = true;

		/// <summary>Whether the saved views (layouts) of the grid are offered to the user.</summary>
		public bool IsSavedViewManagerVisible { get; private set; } = true;

		public void SetSavedViewManagerVisible(bool isVisible)
		{
			IsSavedViewManagerVisible = isVisible;
		}

		private void HandleShowingEditorOnNewItemRow(object sender, CancelEventArgs e)
		{
			GridView view = (GridView)sender;
			if (mWriteWhenInsertColumns != null && view.FocusedRowHandle == GridControl.NewItemRowHandle && view.FocusedColumn != null
				&& !mWriteWhenInsertColumns.Contains(view.FocusedColumn.FieldName))
			{
				e.Cancel = true;
			}
		}

		/// <summary>Takes off the filters the user put on the view's columns; the hidden filter stays.</summary>
		public void ClearUserFilter(GridView view)
		{
			foreach (GridColumn column in view.Columns)
			{
				column.FilterInfo = new ColumnFilterInfo();
			}
			view.RefreshData();
		}

		/// <summary>
		/// While several records are edited together the grid (of one record's details) is not
		/// shown; a greyed caption naming what it holds stands in its place.
		/// </summary>
		public void SetVisibleForMultiSelect(bool isMultiSelect, string caption)
		{
			if (isMultiSelect && mMultiSelectLabel == null && Parent != null)
			{
				mMultiSelectLabel = new Label();
				mMultiSelectLabel.Enabled = false;
				mMultiSelectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				mMultiSelectLabel.Bounds = Bounds;
				mMultiSelectLabel.Dock = Dock;
				mMultiSelectLabel.Anchor = Anchor;
				Parent.Controls.Add(mMultiSelectLabel);
			}
			if (mMultiSelectLabel != null)
			{
				mMultiSelectLabel.Text = caption;
				mMultiSelectLabel.Visible = isMultiSelect;
			}
			Visible = !isMultiSelect;
		}

		/// <summary>A new look-up editor for a column of the grid (filled by a BusinessObjectLookUpController).</summary>
		public RepositoryItemLookUpEdit GetLookUpEdit()
		{
			return new RepositoryItemLookUpEdit();
		}
	}
}
