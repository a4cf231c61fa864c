using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The focused cell of a grid, its read-only cells, its date editor and its captions.
	/// </summary>
	public partial class GridControlEx
	{
		public delegate void FocusedCellChangedHandler(GridControlEx sender, GridViewEx focusedView, GridColumn focusedColumn);

		private RepositoryItemDateEdit mDateOnlyEditor;
		private FocusedCellChangedHandler mFocusedCellChanged;

		/// <summary>Raised when another cell (row or column) of the grid's view gets the focus.</summary>
		public event FocusedCellChangedHandler FocusedCellChanged
		{
			add
			{
				if (mFocusedCellChanged == null)
				{
					PrimaryView.FocusedRowChanged += HandleFocusedCellMoved;
					PrimaryView.FocusedColumnChanged += HandleFocusedCellMoved;
				}
				mFocusedCellChanged += value;
			}
			remove
			{
				mFocusedCellChanged -= value;
				if (mFocusedCellChanged == null)
				{
					PrimaryView.FocusedRowChanged -= HandleFocusedCellMoved;
					PrimaryView.FocusedColumnChanged -= HandleFocusedCellMoved;
				}
			}
		}

		private void HandleFocusedCellMoved(object sender, EventArgs e)
		{
			mFocusedCellChanged?.Invoke(this, PrimaryView, PrimaryView.FocusedColumn);
		}

		/// <summary>Raised when the column captions were set anew (e.g. a saved view was loaded).</summary>
		public event EventHandler CaptionsRefreshed;

		internal void OnCaptionsRefreshed()
		{
			CaptionsRefreshed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The grid's editor of date cells that show the date only, shared by its columns.</summary>
		public RepositoryItemDateEdit DateOnlyEditor
		{
			get
			{
				return mDateOnlyEditor ?? (mDateOnlyEditor = new RepositoryItemDateEdit());
			}
		}

		/// <summary>Lays the view out anew and repaints it, so it asks again for cell styles and read-only states.</summary>
		public void RefreshLayout()
		{
			PrimaryView.RelayOut();
			Invalidate(true);
		}

		/// <summary>Makes the cells of the column read only, or editable again.</summary>
		public static void SetColumnReadOnly(GridColumn column, bool isReadOnly)
		{
			column.OptionsColumn.ReadOnly = isReadOnly;
		}
	}

	public partial class GridViewEx
	{
		internal void RelayOut()
		{
			LayoutChanged();
		}

		/// <summary>Shows only the objects the filter lets through, taken as it is (not as a user filter).</summary>
		public void SetRawFilter(Filter filter)
		{
			HiddenFilter = filter;
		}

		/// <summary>
		/// Keeps the rows in the order of a hidden column, in that sort order, in place of the shown
		/// column it stands for; isSortedNow sorts the rows at once, otherwise at their next refresh.
		/// </summary>
		public void EnableHiddenSortColumn(string hiddenColumnName, string shownColumnName, ColumnSortOrder sortOrder, bool isSortedNow)
		{
			GridColumn hidden = Columns.ColumnByFieldName(hiddenColumnName) ?? Columns.AddField(hiddenColumnName);
			hidden.Visible = false;
			GridColumn shown = Columns.ColumnByFieldName(shownColumnName);
			if (shown != null)
			{
				shown.SortOrder = ColumnSortOrder.None;
			}
			hidden.SortOrder = sortOrder;
			if (isSortedNow)
			{
				RefreshData();
			}
		}
	}

	/// <summary>
	/// A grid's layout (which columns show, in what order and width) kept as a user preference under
	/// the name of the table the grid shows.
	/// </summary>
	public partial class SavedViewManager
	{
		private const string kLayoutPreferencePrefix = "GridLayout.";

		private string mTableName;

		/// <summary>
		/// Keeps the grid's layout under the table name; isReadOnly keeps the layout from being saved.
		/// With isLastViewLoaded, the layout saved last for the table is put on the grid now.
		/// </summary>
		public void Init(string tableName, GridControlEx grid, bool isReadOnly, object owner, bool isLastViewLoaded)
		{
			mTableName = tableName;
			IsReadOnly = isReadOnly;
			if (isLastViewLoaded && LoadLayout(grid, tableName))
			{
				OnSavedViewLoaded();
			}
		}

		public bool IsReadOnly { get; private set; }

		public string TableName
		{
			get { return mTableName; }
		}

		/// <summary>Puts the layout saved under the table name on the grid; false when none was saved.</summary>
		internal static bool LoadLayout(GridControlEx grid, string tableName)
		{
			string layout = UserPreferences.GetUserPreference(kLayoutPreferencePrefix + tableName);
			if (string.IsNullOrEmpty(layout))
			{
				return false;
			}
			foreach (string entry in layout.Split(';'))
			{
				string[] parts = entry.Split('|');
				GridColumn column = (parts.Length == 4 ? grid.PrimaryView.Columns.ColumnByFieldName(parts[0]) : null);
				if (column == null)
				{
					continue;
				}
				column.Visible = parts[1] == "1";
				column.VisibleIndex = int.Parse(parts[2], CultureInfo.InvariantCulture);
				column.Width = int.Parse(parts[3], CultureInfo.InvariantCulture);
			}
			grid.OnCaptionsRefreshed();
			return true;
		}

		/// <summary>Saves the grid's layout under the table name.</summary>
		internal static void SaveLayout(GridControlEx grid, string tableName)
		{
			IEnumerable<string> entries = grid.PrimaryView.Columns.Cast<GridColumn>().Select(column => string.Join("|",
				column.FieldName, column.Visible ? "1" : "0", column.VisibleIndex.ToString(CultureInfo.InvariantCulture), column.Width.ToString(CultureInfo.InvariantCulture)));
			UserPreferences.SaveUserPreference(kLayoutPreferencePrefix + tableName, string.Join(";", entries));
		}
	}

	public static partial class Utility
	{
		/// <summary>Saves the grid's layout (shown columns, their order and widths) under the table name, unless its saved views are read only.</summary>
		public static void SaveGridLayout(IWin32Window owner, string tableName, GridControlEx grid)
		{
			if (!grid.SavedViewManager.IsReadOnly)
			{
				SavedViewManager.SaveLayout(grid, tableName);
			}
		}

		/// <summary>
		/// Fills the combo box with the values (an empty choice first when hasEmptyItem); isEditable lets
		/// the user type a value of his own.
		/// </summary>
		public static void ConfigureComboBox(Control owner, RepositoryItemComboBox properties, System.Collections.IEnumerable values, bool isEditable, bool hasEmptyItem)
		{
			properties.Items.Clear();
			if (hasEmptyItem)
			{
				properties.Items.Add(string.Empty);
			}
			foreach (object value in values)
			{
				properties.Items.Add(value);
			}
			properties.TextEditStyle = (isEditable ? DevExpress.XtraEditors.Controls.TextEditStyles.Standard : DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor);
		}
	}

	/// <summary>A list of business objects behind a grid that can be asked to show its rows anew.</summary>
	public interface IBusinessObjectDataSource
	{
		void ResetItems();
	}

	public partial class GridViewEx : IBusinessObjectDataSource
	{
	}
}
