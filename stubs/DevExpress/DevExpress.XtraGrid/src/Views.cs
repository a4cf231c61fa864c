// Stand-in for DevExpress.XtraGrid.Views (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
	/// <summary>A way of showing a GridControl's rows.</summary>
	public abstract class BaseView : Component
	{
		private GridControl mGridControl;

		public GridControl GridControl
		{
			get { return mGridControl; }
		}

		/// <summary>True for a view opened under a master row; this stand-in opens none.</summary>
		public bool IsDetailView
		{
			get { return false; }
		}

		/// <summary>The master row a detail view belongs to; the main view has none.</summary>
		public int SourceRowHandle
		{
			get { return GridControl.InvalidRowHandle; }
		}

		internal void Attach(GridControl grid)
		{
			mGridControl = grid;
			OnAttached();
			DataSourceChanged();
		}

		internal void Detach()
		{
			OnDetached();
			mGridControl = null;
		}

		protected virtual void OnAttached()
		{
		}

		protected virtual void OnDetached()
		{
		}

		internal abstract void DataSourceChanged();

		/// <summary>The list the view shows (the grid's DataSource as a list: a table's DataView).</summary>
		public object DataSource
		{
			get { return GridControl == null ? null : GridControl.DataSource is System.Data.DataTable ? ((System.Data.DataTable)GridControl.DataSource).DefaultView : GridControl.DataSource; }
		}

		/// <summary>Writes the value in the open cell editor to its row.</summary>
		public virtual void PostEditor()
		{
		}

		/// <summary>Writes the open cell editor's value and closes it.</summary>
		public virtual void CloseEditor()
		{
		}
	}

	public class ColumnViewOptionsBehavior
	{
		internal ColumnView mView;
		private bool mEditable = true;

		public bool Editable
		{
			get { return mEditable; }
			set { mEditable = value; mView.LayoutChanged(); }
		}

		public bool AutoUpdateTotalSummary { get; set; } = true;
	}

	public class ColumnViewOptionsSelection
	{
		internal ColumnView mView;
		private bool mMultiSelect;

		public bool MultiSelect
		{
			get { return mMultiSelect; }
			set { mMultiSelect = value; mView.LayoutChanged(); }
		}
	}

	/// <summary>A view of rows split into columns: it reads the list, filters and sorts it and maps row
	/// handles (positions among the shown rows) to list rows.</summary>
	public abstract class ColumnView : BaseView
	{
		private readonly GridColumnCollection mColumns;
		private readonly ColumnViewOptionsBehavior mOptionsBehavior = new ColumnViewOptionsBehavior();
		private readonly ColumnViewOptionsSelection mOptionsSelection = new ColumnViewOptionsSelection();
		private IList mList = new object[0];
		private PropertyDescriptorCollection mProperties = PropertyDescriptorCollection.Empty;
		private IBindingList mBindingList;
		protected readonly List<int> mRows = new List<int>();
		private bool mRefreshing;
		protected int mLayoutLock;

		protected ColumnView()
		{
			mColumns = new GridColumnCollection(this);
			mOptionsBehavior.mView = this;
			mOptionsSelection.mView = this;
		}

		public GridColumnCollection Columns
		{
			get { return mColumns; }
		}

		public ColumnViewOptionsBehavior OptionsBehavior
		{
			get { return mOptionsBehavior; }
		}

		public ColumnViewOptionsSelection OptionsSelection
		{
			get { return mOptionsSelection; }
		}

		public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
		public event CellValueChangedEventHandler CellValueChanged;
		public event RowFilterEventHandler CustomRowFilter;
		public event FocusedRowChangedEventHandler FocusedRowChanged;

		/// <summary>The sorting columns, by SortIndex.</summary>
		public IList<GridColumn> SortedColumns
		{
			get
			{
				List<GridColumn> sorted = new List<GridColumn>();
				foreach (GridColumn column in mColumns)
				{
					if (column.SortOrder != ColumnSortOrder.None)
					{
						sorted.Add(column);
					}
				}
				sorted.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
				return sorted.AsReadOnly();
			}
		}

		internal override void DataSourceChanged()
		{
			if (mBindingList != null)
			{
				mBindingList.ListChanged -= HandleListChanged;
			}
			object dataSource = DataSource;
			mList = ListHelper.GetList(dataSource);
			mProperties = dataSource == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(dataSource);
			mBindingList = mList as IBindingList;
			if (mBindingList != null)
			{
				mBindingList.ListChanged += HandleListChanged;
			}
			if (mColumns.Count == 0 && dataSource != null)
			{
				PopulateColumns();
			}
			else
			{
				LayoutChanged();
			}
			RefreshData();
		}

		private void HandleListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted)
			{
				mProperties = ListBindingHelper.GetListItemProperties(DataSource);
			}
			if (!mRefreshing && !IsAddingRow)
			{
				RefreshData();
			}
		}

		protected virtual bool IsAddingRow
		{
			get { return false; }
		}

		/// <summary>Adds a shown column for each member of the list's rows.</summary>
		public void PopulateColumns()
		{
			mLayoutLock++;
			try
			{
				mColumns.Clear();
				foreach (PropertyDescriptor property in mProperties)
				{
					if (typeof(IList).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(string))
					{
						continue;
					}
					mColumns.AddField(property.Name);
				}
			}
			finally
			{
				mLayoutLock--;
			}
			LayoutChanged();
		}

		/// <summary>Rebuilds the shown rows: filter (CustomRowFilter) and sort (SortedColumns). While the grid is
		/// update-locked the rows follow the data; only their painting waits for EndUpdate.</summary>
		public void RefreshData()
		{
			if (GridControl == null || mRefreshing)
			{
				return;
			}
			mRefreshing = true;
			try
			{
				mRows.Clear();
				for (int i = 0; i < mList.Count; i++)
				{
					RowFilterEventArgs args = new RowFilterEventArgs(i);
					CustomRowFilter?.Invoke(this, args);
					if (!args.Handled || args.Visible)
					{
						mRows.Add(i);
					}
				}
				IList<GridColumn> sorted = SortedColumns;
				if (sorted.Count > 0)
				{
					List<int> rows = new List<int>(mRows);
					rows.Sort((a, b) => CompareRows(a, b, sorted));
					mRows.Clear();
					mRows.AddRange(rows);
				}
			}
			finally
			{
				mRefreshing = false;
			}
			if (!GridControl.IsUpdateLocked)
			{
				RowsChanged();
			}
		}

		private int CompareRows(int a, int b, IList<GridColumn> sorted)
		{
			foreach (GridColumn column in sorted)
			{
				int result = CompareValues(GetListValue(a, column.FieldName), GetListValue(b, column.FieldName));
				if (result != 0)
				{
					return column.SortOrder == ColumnSortOrder.Descending ? -result : result;
				}
			}
			return a.CompareTo(b);
		}

		private static int CompareValues(object x, object y)
		{
			bool xNull = x == null || x is DBNull;
			bool yNull = y == null || y is DBNull;
			if (xNull || yNull)
			{
				return xNull == yNull ? 0 : xNull ? -1 : 1;
			}
			try
			{
				return Comparer.Default.Compare(x, y);
			}
			catch (ArgumentException)
			{
				return string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCulture);
			}
		}

		/// <summary>Called after the shown rows changed.</summary>
		protected virtual void RowsChanged()
		{
		}

		/// <summary>Called after a column or an option changed.</summary>
		internal protected virtual void LayoutChanged()
		{
		}

		internal virtual void BestFitColumn(GridColumn column)
		{
		}

		#region Rows

		public int RowCount
		{
			get { return mRows.Count; }
		}

		public bool IsValidRowHandle(int rowHandle)
		{
			return rowHandle >= 0 && rowHandle < mRows.Count;
		}

		/// <summary>The handle of the index-th shown row, or InvalidRowHandle past the last.</summary>
		public int GetVisibleRowHandle(int index)
		{
			return index >= 0 && index < mRows.Count ? index : GridControl.InvalidRowHandle;
		}

		/// <summary>The handle of the list row, or InvalidRowHandle if it is not shown.</summary>
		public int GetRowHandle(int listSourceIndex)
		{
			int handle = mRows.IndexOf(listSourceIndex);
			return handle >= 0 ? handle : GridControl.InvalidRowHandle;
		}

		protected int GetListSourceRowIndex(int rowHandle)
		{
			return IsValidRowHandle(rowHandle) ? mRows[rowHandle] : -1;
		}

		/// <summary>The list row (a DataRowView for a table) behind the row handle, or null.</summary>
		public object GetRow(int rowHandle)
		{
			return IsValidRowHandle(rowHandle) ? mList[mRows[rowHandle]] : null;
		}

		public DataRow GetDataRow(int rowHandle)
		{
			DataRowView rowView = GetRow(rowHandle) as DataRowView;
			return rowView == null ? null : rowView.Row;
		}

		public object GetFocusedRow()
		{
			return GetRow(FocusedRowHandle);
		}

		public abstract int FocusedRowHandle { get; set; }

		public abstract int[] GetSelectedRows();

		/// <summary>How many rows are selected (the focused row when none is).</summary>
		public int SelectedRowsCount
		{
			get { return GetSelectedRows().Length; }
		}

		public abstract void SelectRow(int rowHandle);

		public abstract void ClearSelection();

		protected void OnFocusedRowChanged(int previous, int current)
		{
			FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, current));
		}

		#endregion

		#region Values

		protected IList List
		{
			get { return mList; }
		}

		protected PropertyDescriptor GetProperty(string fieldName)
		{
			return string.IsNullOrEmpty(fieldName) ? null : mProperties.Find(fieldName, false);
		}

		protected object GetListValue(int listIndex, string fieldName)
		{
			PropertyDescriptor property = GetProperty(fieldName);
			if (property == null || listIndex < 0 || listIndex >= mList.Count)
			{
				return null;
			}
			return property.GetValue(mList[listIndex]);
		}

		public object GetRowCellValue(int rowHandle, GridColumn column)
		{
			return GetListValue(GetListSourceRowIndex(rowHandle), column.FieldName);
		}

		/// <summary>Writes a value to the row's member, converting text to the member's type, and raises
		/// CellValueChanged. False when the member is missing or the text does not convert.</summary>
		public bool SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			object row = GetRow(rowHandle);
			PropertyDescriptor property = GetProperty(column.FieldName);
			if (row == null || property == null || property.IsReadOnly)
			{
				return false;
			}
			object converted;
			if (!TryConvert(value, property.PropertyType, row is DataRowView, out converted))
			{
				return false;
			}
			property.SetValue(row, converted);
			if (row is DataRowView)
			{
				((DataRowView)row).EndEdit();
			}
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, converted));
			column.ColumnEdit?.RaiseEditValueChanged(this);
			return true;
		}

		private static bool TryConvert(object value, Type type, bool isDataRow, out object converted)
		{
			converted = value;
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (value == null || value is DBNull || (value is string && ((string)value).Length == 0 && target != typeof(string)))
			{
				if (isDataRow)
				{
					converted = DBNull.Value;
				}
				else
				{
					converted = type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
				}
				return true;
			}
			if (target.IsInstanceOfType(value))
			{
				return true;
			}
			try
			{
				TypeConverter converter = TypeDescriptor.GetConverter(target);
				if (value is string && converter.CanConvertFrom(typeof(string)))
				{
					converted = converter.ConvertFromString(null, CultureInfo.CurrentCulture, (string)value);
				}
				else
				{
					converted = Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>The text a cell shows: the column's editor or format, then CustomColumnDisplayText.</summary>
		public string GetRowCellDisplayText(int rowHandle, GridColumn column)
		{
			int listIndex = GetListSourceRowIndex(rowHandle);
			object value = GetListValue(listIndex, column.FieldName);
			string text = column.ColumnEdit != null && !(column.ColumnEdit is RepositoryItemTextEdit && !(column.ColumnEdit is RepositoryItemButtonEdit))
				? column.ColumnEdit.GetDisplayText(value)
				: column.DisplayFormat.GetDisplayText(value);
			CustomColumnDisplayTextEventArgs args = new CustomColumnDisplayTextEventArgs(column, listIndex, value, text);
			CustomColumnDisplayText?.Invoke(this, args);
			return args.DisplayText ?? string.Empty;
		}

		protected bool IsReadOnlyMember(string fieldName)
		{
			PropertyDescriptor property = GetProperty(fieldName);
			return property == null || property.IsReadOnly;
		}

		protected Type GetMemberType(string fieldName)
		{
			PropertyDescriptor property = GetProperty(fieldName);
			return property == null ? typeof(object) : property.PropertyType;
		}

		#endregion
	}
}
