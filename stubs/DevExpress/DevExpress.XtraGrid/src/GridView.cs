// Stand-in for DevExpress.XtraGrid.Views.Grid (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsView
	{
		internal GridView mView;
		private NewItemRowPosition mNewItemRowPosition;
		private bool mShowFooter;
		private bool mColumnAutoWidth = true;

		public NewItemRowPosition NewItemRowPosition
		{
			get { return mNewItemRowPosition; }
			set { mNewItemRowPosition = value; mView.LayoutChanged(); }
		}

		/// <summary>Shows the column totals (SummaryItem) under the rows.</summary>
		public bool ShowFooter
		{
			get { return mShowFooter; }
			set { mShowFooter = value; mView.LayoutChanged(); }
		}

		public bool ColumnAutoWidth
		{
			get { return mColumnAutoWidth; }
			set { mColumnAutoWidth = value; mView.LayoutChanged(); }
		}

		public bool ShowGroupPanel { get; set; } = true;
		public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
		public bool ShowAutoFilterRow { get; set; }
		public GroupFooterShowMode GroupFooterShowMode { get; set; }
	}

	public class GridOptionsCustomization
	{
		internal GridView mView;
		private bool mAllowColumnMoving = true;
		private bool mAllowColumnResizing = true;

		public bool AllowColumnMoving
		{
			get { return mAllowColumnMoving; }
			set { mAllowColumnMoving = value; mView.LayoutChanged(); }
		}

		public bool AllowColumnResizing
		{
			get { return mAllowColumnResizing; }
			set { mAllowColumnResizing = value; mView.LayoutChanged(); }
		}

		/// <summary>Lets a click on a column header sort by that column.</summary>
		public bool AllowSort { get; set; } = true;
		public bool AllowFilter { get; set; } = true;
		public bool AllowGroup { get; set; } = true;
		public bool AllowQuickHideColumns { get; set; } = true;
	}

	public class GridGroupSummaryItem
	{
		public SummaryItemType SummaryType { get; set; }
		public string FieldName { get; set; }
		public GridColumn ShowInGroupColumnFooter { get; set; }
		public string DisplayFormat { get; set; }
	}

	/// <summary>Totals per group of rows. This stand-in shows no groups, so it keeps them only.</summary>
	public class GridGroupSummaryItemCollection : IEnumerable<GridGroupSummaryItem>
	{
		private readonly List<GridGroupSummaryItem> mItems = new List<GridGroupSummaryItem>();

		public GridGroupSummaryItem Add(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat)
		{
			GridGroupSummaryItem item = new GridGroupSummaryItem();
			item.SummaryType = summaryType;
			item.FieldName = fieldName;
			item.ShowInGroupColumnFooter = showInGroupColumnFooter;
			item.DisplayFormat = displayFormat;
			mItems.Add(item);
			return item;
		}

		public IEnumerator<GridGroupSummaryItem> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}

	/// <summary>Rows and columns on the grid's DataGridView: captions, formats, sorting by header click,
	/// editing written back to the rows, a new-item row, selection, focus and a totals footer.</summary>
	public partial class GridView : ColumnView
	{
		private readonly GridOptionsView mOptionsView = new GridOptionsView();
		private readonly GridOptionsCustomization mOptionsCustomization = new GridOptionsCustomization();
		private readonly GridGroupSummaryItemCollection mGroupSummary = new GridGroupSummaryItemCollection();
		private readonly Dictionary<DataGridViewColumn, GridColumn> mColumnMap = new Dictionary<DataGridViewColumn, GridColumn>();
		private int mColumnPanelRowHeight = -1;
		private int mFocusedRowHandle = GridControl.InvalidRowHandle;
		private object mNewRow;
		private bool mRebuilding;
		private bool mPostingEditor;

		public GridView()
		{
			mOptionsView.mView = this;
			mOptionsCustomization.mView = this;
		}

		public GridView(GridControl gridControl) : this()
		{
			gridControl.MainView = this;
		}

		public GridOptionsView OptionsView
		{
			get { return mOptionsView; }
		}

		public GridOptionsCustomization OptionsCustomization
		{
			get { return mOptionsCustomization; }
		}

		public GridGroupSummaryItemCollection GroupSummary
		{
			get { return mGroupSummary; }
		}

		public int ColumnPanelRowHeight
		{
			get { return mColumnPanelRowHeight; }
			set { mColumnPanelRowHeight = value; LayoutChanged(); }
		}

		public event RowCellStyleEventHandler RowCellStyle;
		public event MasterRowCanExpandEventHandler MasterRowExpanding;

		private DataGridView Grid
		{
			get { return GridControl == null ? null : GridControl.mDataGrid; }
		}

		protected override void OnAttached()
		{
			DataGridView grid = Grid;
			grid.CellValueNeeded += HandleCellValueNeeded;
			grid.CellValuePushed += HandleCellValuePushed;
			grid.CellFormatting += HandleCellFormatting;
			grid.ColumnHeaderMouseClick += HandleColumnHeaderMouseClick;
			grid.CurrentCellChanged += HandleCurrentCellChanged;
			grid.CurrentCellDirtyStateChanged += HandleCurrentCellDirtyStateChanged;
			grid.RowValidated += HandleRowValidated;
			grid.DataError += HandleDataError;
			grid.ColumnWidthChanged += HandleColumnWidthChanged;
			grid.CellBeginEdit += HandleCellBeginEdit;
			grid.CellValidating += HandleCellValidating;
			grid.CellPainting += HandleCellPainting;
		}

		protected override void OnDetached()
		{
			DataGridView grid = Grid;
			grid.CellValueNeeded -= HandleCellValueNeeded;
			grid.CellValuePushed -= HandleCellValuePushed;
			grid.CellFormatting -= HandleCellFormatting;
			grid.ColumnHeaderMouseClick -= HandleColumnHeaderMouseClick;
			grid.CurrentCellChanged -= HandleCurrentCellChanged;
			grid.CurrentCellDirtyStateChanged -= HandleCurrentCellDirtyStateChanged;
			grid.RowValidated -= HandleRowValidated;
			grid.DataError -= HandleDataError;
			grid.ColumnWidthChanged -= HandleColumnWidthChanged;
			grid.CellBeginEdit -= HandleCellBeginEdit;
			grid.CellValidating -= HandleCellValidating;
			grid.CellPainting -= HandleCellPainting;
		}

		/// <summary>An edited cell is about to be left: the column's editor (ColumnEdit) may refuse the value.</summary>
		private void HandleCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column != null && column.ColumnEdit != null && Grid.IsCurrentCellInEditMode)
			{
				CancelEventArgs args = new CancelEventArgs();
				column.ColumnEdit.RaiseValidating(Grid.EditingControl, args);
				e.Cancel = args.Cancel;
			}
		}

		#region Layout

		private bool CanAddRows
		{
			get
			{
				if (mOptionsView.NewItemRowPosition == NewItemRowPosition.None || !OptionsBehavior.Editable)
				{
					return false;
				}
				IBindingList bindingList = List as IBindingList;
				if (bindingList != null)
				{
					return bindingList.AllowNew;
				}
				return !List.IsFixedSize && !List.IsReadOnly && GetItemType() != null;
			}
		}

		private Type GetItemType()
		{
			Type itemType = ListBindingHelper.GetListItemType(DataSource);
			return itemType == null || itemType == typeof(object) || itemType.IsAbstract || itemType.GetConstructor(Type.EmptyTypes) == null ? null : itemType;
		}

		protected internal override void LayoutChanged()
		{
			DataGridView grid = Grid;
			if (grid == null || mLayoutLock > 0)
			{
				return;
			}
			mRebuilding = true;
			try
			{
				grid.Columns.Clear();
				mColumnMap.Clear();
				List<GridColumn> shown = new List<GridColumn>();
				foreach (GridColumn column in Columns)
				{
					if (column.VisibleIndex >= 0)
					{
						shown.Add(column);
					}
				}
				shown.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
				foreach (GridColumn column in shown)
				{
					DataGridViewColumn gridColumn = IsCheckColumn(column) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
					gridColumn.HeaderText = column.Caption;
					gridColumn.Width = Math.Max(20, column.Width);
					gridColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
					gridColumn.ReadOnly = !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly || IsReadOnlyMember(column.FieldName);
					gridColumn.Frozen = column.Fixed == FixedStyle.Left;
					if (gridColumn.Frozen)
					{
						// A frozen column keeps its width: DataGridView refuses to fill with a frozen column.
						gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
					}
					gridColumn.Resizable = mOptionsCustomization.AllowColumnResizing && column.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
					gridColumn.HeaderCell.Style.Alignment = column.AppearanceHeader.GetAlignment(DataGridViewContentAlignment.MiddleLeft);
					gridColumn.DefaultCellStyle.Alignment = column.AppearanceCell.GetAlignment(IsNumeric(GetMemberType(column.FieldName)) ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft);
					if (column.SortOrder != ColumnSortOrder.None)
					{
						gridColumn.HeaderCell.SortGlyphDirection = column.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
					}
					grid.Columns.Add(gridColumn);
					mColumnMap[gridColumn] = column;
				}
				grid.MultiSelect = OptionsSelection.MultiSelect;
				grid.ReadOnly = !OptionsBehavior.Editable;
				grid.AllowUserToOrderColumns = mOptionsCustomization.AllowColumnMoving;
				grid.AutoSizeColumnsMode = mOptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
				if (mColumnPanelRowHeight > 0)
				{
					grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
					grid.ColumnHeadersHeight = mColumnPanelRowHeight;
				}
				grid.AllowUserToAddRows = CanAddRows;
			}
			finally
			{
				mRebuilding = false;
			}
			RowsChanged();
		}

		private bool IsCheckColumn(GridColumn column)
		{
			Type type = GetMemberType(column.FieldName);
			return column.ColumnEdit is RepositoryItemCheckEdit || (column.ColumnEdit == null && (type == typeof(bool) || type == typeof(bool?)));
		}

		private static bool IsNumeric(Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			return type == typeof(int) || type == typeof(double) || type == typeof(decimal) || type == typeof(float) || type == typeof(long) || type == typeof(short);
		}

		protected override void RowsChanged()
		{
			DataGridView grid = Grid;
			if (grid == null)
			{
				return;
			}
			mRebuilding = true;
			try
			{
				grid.RowCount = mRows.Count + (grid.AllowUserToAddRows ? 1 : 0);
				grid.Invalidate();
			}
			finally
			{
				mRebuilding = false;
			}
			UpdateFooter();
			SyncFocusedRow();
		}

		private void UpdateFooter()
		{
			Label footer = GridControl.mFooter;
			footer.Visible = mOptionsView.ShowFooter;
			if (!mOptionsView.ShowFooter)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (GridColumn column in Columns)
			{
				if (column.SummaryItem.SummaryType != SummaryItemType.Sum)
				{
					continue;
				}
				string fieldName = string.IsNullOrEmpty(column.SummaryItem.FieldName) ? column.FieldName : column.SummaryItem.FieldName;
				double sum = 0;
				for (int handle = 0; handle < mRows.Count; handle++)
				{
					object value = GetListValue(mRows[handle], fieldName);
					if (value != null && !(value is DBNull))
					{
						try
						{
							sum += Convert.ToDouble(value, CultureInfo.CurrentCulture);
						}
						catch (Exception exception) when (exception is FormatException || exception is InvalidCastException)
						{
						}
					}
				}
				string format = string.IsNullOrEmpty(column.SummaryItem.DisplayFormat) ? "{0}" : column.SummaryItem.DisplayFormat;
				if (text.Length > 0)
				{
					text.Append("    ");
				}
				text.Append(column.Caption).Append(": ").Append(string.Format(format, sum));
			}
			footer.Text = text.ToString();
		}

		internal override void BestFitColumn(GridColumn column)
		{
			foreach (KeyValuePair<DataGridViewColumn, GridColumn> pair in mColumnMap)
			{
				if (pair.Value == column)
				{
					pair.Key.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
					pair.Key.Width = pair.Key.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
					// The new width lays the grid out anew (outside BeginUpdate), which rebuilds the column map.
					column.Width = pair.Key.Width;
					return;
				}
			}
		}

		/// <summary>Sizes every shown column to its contents.</summary>
		public void BestFitColumns()
		{
			foreach (GridColumn column in new List<GridColumn>(mColumnMap.Values))
			{
				BestFitColumn(column);
			}
		}

		#endregion

		#region Cells

		private GridColumn ColumnAt(int columnIndex)
		{
			GridColumn column;
			return columnIndex >= 0 && mColumnMap.TryGetValue(Grid.Columns[columnIndex], out column) ? column : null;
		}

		private void HandleCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column == null || e.RowIndex >= mRows.Count)
			{
				return;
			}
			object value = GetRowCellValue(e.RowIndex, column);
			if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
			{
				e.Value = value is bool && (bool)value;
			}
			else
			{
				e.Value = value;
			}
		}

		private void HandleCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column == null || e.RowIndex < 0 || e.RowIndex >= mRows.Count)
			{
				return;
			}
			if (!(Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn))
			{
				// The editor opening on the cell (BeginEdit formats it once in edit mode) starts from the value, not the shown text.
				bool isEdited = Grid.IsCurrentCellInEditMode && Grid.CurrentCell.RowIndex == e.RowIndex && Grid.CurrentCell.ColumnIndex == e.ColumnIndex;
				e.Value = isEdited ? GetRowCellEditText(e.RowIndex, column) : GetRowCellDisplayText(e.RowIndex, column);
				e.FormattingApplied = true;
			}
			AppearanceObject appearance = new AppearanceObject();
			CopyAppearance(column.AppearanceCell, appearance);
			RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(e.RowIndex, column, GetRowCellValue(e.RowIndex, column), appearance));
			if (appearance.Options.UseBackColor)
			{
				e.CellStyle.BackColor = appearance.BackColor;
			}
			if (appearance.Options.UseForeColor)
			{
				e.CellStyle.ForeColor = appearance.ForeColor;
			}
			if (appearance.Options.UseFont && appearance.Font != null)
			{
				e.CellStyle.Font = appearance.Font;
			}
			if (appearance.Options.UseTextOptions)
			{
				e.CellStyle.Alignment = appearance.GetAlignment(e.CellStyle.Alignment);
			}
		}

		/// <summary>The cell's value as the text that converts back to it (empty for none): where its editor starts.</summary>
		private string GetRowCellEditText(int rowHandle, GridColumn column)
		{
			return Convert.ToString(GetRowCellValue(rowHandle, column), CultureInfo.CurrentCulture);
		}

		private static void CopyAppearance(AppearanceObject source, AppearanceObject target)
		{
			if (source.Options.UseBackColor)
			{
				target.BackColor = source.BackColor;
			}
			if (source.Options.UseForeColor)
			{
				target.ForeColor = source.ForeColor;
			}
			if (source.Options.UseFont)
			{
				target.Font = source.Font;
			}
			if (source.Options.UseTextOptions)
			{
				target.TextOptions.HAlignment = source.TextOptions.HAlignment;
			}
		}

		protected override bool IsAddingRow
		{
			get { return mNewRow != null; }
		}

		private void HandleCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column == null)
			{
				return;
			}
			if (e.RowIndex < mRows.Count && Convert.ToString(e.Value, CultureInfo.CurrentCulture) == GetRowCellEditText(e.RowIndex, column))
			{
				// Mono pushes the editor's value (its text, or that parsed to the cell's type) when it closes, typed or not: the value's own text changes nothing.
				return;
			}
			if (e.RowIndex >= mRows.Count)
			{
				if (!AddNewRow())
				{
					return;
				}
			}
			if (!SetRowCellValue(e.RowIndex, column, e.Value))
			{
				Grid.Rows[e.RowIndex].ErrorText = string.Format(CultureInfo.CurrentCulture, "'{0}' is not a valid {1}.", e.Value, column.Caption);
			}
			else
			{
				Grid.Rows[e.RowIndex].ErrorText = string.Empty;
				UpdateFooter();
			}
		}

		/// <summary>Adds a row to the list for the new-item row the user typed into.</summary>
		private bool AddNewRow()
		{
			IBindingList bindingList = List as IBindingList;
			object row;
			if (bindingList != null)
			{
				mNewRow = new object();
				row = bindingList.AddNew();
			}
			else
			{
				Type itemType = GetItemType();
				if (itemType == null)
				{
					return false;
				}
				mNewRow = new object();
				row = Activator.CreateInstance(itemType);
				List.Add(row);
			}
			mNewRow = row;
			mRows.Add(List.IndexOf(row));
			return true;
		}

		private void HandleRowValidated(object sender, DataGridViewCellEventArgs e)
		{
			if (mNewRow == null || mRebuilding)
			{
				return;
			}
			IEditableObject editable = mNewRow as IEditableObject;
			mNewRow = null;
			if (editable != null)
			{
				editable.EndEdit();
			}
			Grid.BeginInvoke((MethodInvoker)RefreshData);
		}

		private void HandleCurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (Grid.IsCurrentCellDirty && Grid.CurrentCell is DataGridViewCheckBoxCell)
			{
				Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		private void HandleDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.ThrowException = false;
		}

		private void HandleColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			GridColumn column;
			if (!mRebuilding && mColumnMap.TryGetValue(e.Column, out column))
			{
				mLayoutLock++;
				try
				{
					column.Width = e.Column.Width;
				}
				finally
				{
					mLayoutLock--;
				}
			}
		}

		private void HandleColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			GridColumn column = ColumnAt(e.ColumnIndex);
			if (column == null || e.Button != MouseButtons.Left || !mOptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False)
			{
				return;
			}
			ColumnSortOrder order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
			mLayoutLock++;
			try
			{
				foreach (GridColumn other in Columns)
				{
					if (other != column)
					{
						other.SortOrder = ColumnSortOrder.None;
					}
				}
				column.SortOrder = order;
			}
			finally
			{
				mLayoutLock--;
			}
			LayoutChanged();
			RefreshData();
		}

		/// <summary>Writes the open cell editor's value; an editor's EditValueChanged handler that posts again while it is written does nothing.</summary>
		public override void PostEditor()
		{
			if (Grid != null && Grid.IsCurrentCellInEditMode && !mPostingEditor)
			{
				mPostingEditor = true;
				try
				{
					Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
				finally
				{
					mPostingEditor = false;
				}
			}
		}

		public override void CloseEditor()
		{
			if (Grid != null && Grid.IsCurrentCellInEditMode)
			{
				Grid.EndEdit();
			}
		}

		#endregion

		#region Focus and selection

		public GridColumn FocusedColumn
		{
			get { return Grid == null || Grid.CurrentCell == null ? null : ColumnAt(Grid.CurrentCell.ColumnIndex); }
			set
			{
				foreach (KeyValuePair<DataGridViewColumn, GridColumn> pair in mColumnMap)
				{
					if (pair.Value == value && Grid.CurrentCell != null)
					{
						Grid.CurrentCell = Grid.Rows[Grid.CurrentCell.RowIndex].Cells[pair.Key.Index];
					}
				}
			}
		}

		public override int FocusedRowHandle
		{
			get { return mFocusedRowHandle; }
			set
			{
				DataGridView grid = Grid;
				if (grid == null || !IsValidRowHandle(value) || grid.Columns.Count == 0)
				{
					return;
				}
				int columnIndex = grid.CurrentCell == null ? FirstVisibleColumnIndex(grid) : grid.CurrentCell.ColumnIndex;
				if (columnIndex >= 0)
				{
					grid.CurrentCell = grid.Rows[value].Cells[columnIndex];
				}
			}
		}

		private static int FirstVisibleColumnIndex(DataGridView grid)
		{
			DataGridViewColumn column = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			return column == null ? -1 : column.Index;
		}

		private void HandleCurrentCellChanged(object sender, EventArgs e)
		{
			if (!mRebuilding)
			{
				SyncFocusedRow();
				SyncFocusedColumn();
			}
		}

		private GridColumn mFocusedColumn;

		/// <summary>Raised when another column gets the focus.</summary>
		public event EventHandler FocusedColumnChanged;

		private void SyncFocusedColumn()
		{
			GridColumn column = FocusedColumn;
			if (column != mFocusedColumn)
			{
				mFocusedColumn = column;
				FocusedColumnChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void SyncFocusedRow()
		{
			DataGridView grid = Grid;
			int handle = GridControl.InvalidRowHandle;
			if (grid.CurrentCell != null)
			{
				handle = grid.CurrentCell.RowIndex >= mRows.Count ? GridControl.NewItemRowHandle : grid.CurrentCell.RowIndex;
			}
			if (handle != mFocusedRowHandle)
			{
				int previous = mFocusedRowHandle;
				mFocusedRowHandle = handle;
				OnFocusedRowChanged(previous, handle);
			}
		}

		/// <summary>The handles of the selected rows in order; the focused row when none is selected.</summary>
		public override int[] GetSelectedRows()
		{
			SortedSet<int> rows = new SortedSet<int>();
			DataGridView grid = Grid;
			if (grid != null)
			{
				foreach (DataGridViewRow row in grid.SelectedRows)
				{
					rows.Add(row.Index);
				}
				foreach (DataGridViewCell cell in grid.SelectedCells)
				{
					rows.Add(cell.RowIndex);
				}
			}
			rows.RemoveWhere(handle => !IsValidRowHandle(handle));
			if (rows.Count == 0 && IsValidRowHandle(mFocusedRowHandle))
			{
				rows.Add(mFocusedRowHandle);
			}
			return new List<int>(rows).ToArray();
		}

		public override void SelectRow(int rowHandle)
		{
			if (Grid != null && IsValidRowHandle(rowHandle))
			{
				foreach (DataGridViewCell cell in Grid.Rows[rowHandle].Cells)
				{
					cell.Selected = true;
				}
			}
		}

		public override void ClearSelection()
		{
			Grid?.ClearSelection();
		}

		#endregion

		#region Master and detail rows

		/// <summary>True when the row has no detail rows: a table row with no child rows in any relation.
		/// Other rows have none that this stand-in knows of.</summary>
		public bool IsMasterRowEmpty(int rowHandle)
		{
			DataRow row = GetDataRow(rowHandle);
			if (row != null)
			{
				foreach (DataRelation relation in row.Table.ChildRelations)
				{
					if (row.GetChildRows(relation).Length > 0)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>Detail rows are not opened under master rows in this stand-in.</summary>
		public bool GetMasterRowExpanded(int rowHandle)
		{
			return false;
		}

		public BaseView GetDetailView(int rowHandle, int relationIndex)
		{
			return null;
		}

		#endregion
	}
}
