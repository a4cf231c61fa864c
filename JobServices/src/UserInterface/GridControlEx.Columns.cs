using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace TalvoNix.UserInterface
{
	public partial class GridControlEx
	{
		private RepositoryItemTextEdit mTextEditor;
		private RepositoryItemCheckEdit mCheckEditor;
		private RepositoryItemMemoEdit mMemoEditor;

		/// <summary>Raised when a saved view (layout) was loaded into the grid.</summary>
		public event ViewLoadedHandler ViewLoaded;

		internal void OnViewLoaded()
		{
			ViewLoaded?.Invoke(PrimaryView);
		}

		/// <summary>Shows the rows of the data source (a DataTable, DataView or list).</summary>
		public void SetDataSource(object dataSource)
		{
			DataSource = dataSource;
		}

		/// <summary>The grid's editor of text cells, shared by its columns.</summary>
		public RepositoryItemTextEdit TextEditor
		{
			get { return mTextEditor ?? (mTextEditor = new RepositoryItemTextEdit()); }
		}

		/// <summary>The grid's editor of check-box cells, shared by its columns.</summary>
		public RepositoryItemCheckEdit CheckEditor
		{
			get { return mCheckEditor ?? (mCheckEditor = new RepositoryItemCheckEdit()); }
		}

		/// <summary>The grid's editor of long-text cells, shared by its columns.</summary>
		public RepositoryItemMemoEdit MemoEditor
		{
			get { return mMemoEditor ?? (mMemoEditor = new RepositoryItemMemoEdit()); }
		}

		/// <summary>Adds a shown column of the field to the view, after the shown ones.</summary>
		public GridColumn AddColumn(GridView view, string fieldName, string caption, RepositoryItem editor, bool isReadOnly = false)
		{
			return AddColumn(view, fieldName, caption, view.Columns.Count(c => c.Visible), editor, isReadOnly);
		}

		/// <summary>
		/// Adds a column of the field to the view at the visible index (-1: hidden), edited with the
		/// editor (the view's default when null); a column the view has of the field already keeps its
		/// place and takes the caption, editor and read-only setting.
		/// </summary>
		public GridColumn AddColumn(GridView view, string fieldName, string caption, int visibleIndex, RepositoryItem editor, bool isReadOnly)
		{
			GridColumn existing = view.Columns.ColumnByFieldName(fieldName);
			GridColumn column = existing ?? view.Columns.AddField(fieldName);
			column.Caption = caption;
			if (editor != null)
			{
				column.ColumnEdit = editor;
			}
			column.ReadOnly = isReadOnly;
			if (existing == null)
			{
				column.Visible = visibleIndex >= 0;
				if (visibleIndex >= 0)
				{
					column.VisibleIndex = visibleIndex;
				}
			}
			return column;
		}

		/// <summary>The number of the grid's detail views (its views other than the main view).</summary>
		public int DetailViewCount
		{
			get { return Views.OfType<GridViewEx>().Count(v => v != MainView); }
		}

		/// <summary>The detail view of that index (views other than the main view, in their order).</summary>
		public GridViewEx GetDetailView(int index)
		{
			return Views.OfType<GridViewEx>().Where(v => v != MainView).ElementAt(index);
		}

		/// <summary>True when the handle is that of a row the view shows.</summary>
		public static bool IsValidRow(GridView view, int rowHandle)
		{
			return view != null && view.IsValidRowHandle(rowHandle);
		}

		/// <summary>The selected rows of the main view that are editable objects.</summary>
		public IEditableObject[] GetSelectedRows()
		{
			return PrimaryView.GetSelectedRows().Select(h => PrimaryView.GetRow(h)).OfType<IEditableObject>().ToArray();
		}
	}
}

namespace TalvoNix.UserInterface
{
	public partial class GridViewEx
	{
		/// <summary>Hides the column of the field, when the view has one.</summary>
		public void HideColumn(string fieldName)
		{
			GridColumn column = Columns.ColumnByFieldName(fieldName);
			if (column != null)
			{
				column.Visible = false;
			}
		}
	}
}
