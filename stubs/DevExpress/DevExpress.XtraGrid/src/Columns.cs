// Stand-in for DevExpress.XtraGrid.Columns (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
	public enum ColumnFilterMode
	{
		Value,
		DisplayText
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public enum FixedStyle
	{
		None,
		Left,
		Right
	}

	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool ReadOnly { get; set; }
		public DefaultBoolean AllowGroup { get; set; }
		public bool AllowMove { get; set; } = true;
		public bool AllowMoveToCustomizationForm { get; set; } = true;
		public bool AllowShowHide { get; set; } = true;
		public bool AllowSize { get; set; } = true;
		public DefaultBoolean AllowSort { get; set; }
		public bool ShowInCustomizationForm { get; set; } = true;
	}

	/// <summary>A filter on one column's values. The stand-in keeps it for the code that sets and reads it;
	/// the view's CustomRowFilter handlers decide which rows it keeps.</summary>
	public class ColumnFilterInfo
	{
		public ColumnFilterInfo()
		{
		}
	}

	/// <summary>A total shown under a column in the view's footer.</summary>
	public class GridColumnSummaryItem
	{
		public string FieldName { get; set; } = string.Empty;
		public SummaryItemType SummaryType { get; set; }
		public string DisplayFormat { get; set; } = string.Empty;
	}

	/// <summary>One column of a grid view: the list member it shows (FieldName), how and whether.</summary>
	public class GridColumn : IDisposable
	{
		private string mFieldName = string.Empty;
		private string mCaption;
		private bool mVisible = true;
		private int mVisibleIndex = -1;
		private int mWidth = 75;
		private ColumnSortOrder mSortOrder;
		private int mSortIndex = -1;
		private RepositoryItem mColumnEdit;
		private FixedStyle mFixed;
		private ColumnFilterInfo mFilterInfo = new ColumnFilterInfo();
		private readonly FormatInfo mDisplayFormat = new FormatInfo();
		private readonly OptionsColumn mOptionsColumn = new OptionsColumn();
		private readonly GridColumnSummaryItem mSummaryItem = new GridColumnSummaryItem();
		private readonly AppearanceObject mAppearanceCell = new AppearanceObject();
		private readonly AppearanceObject mAppearanceHeader = new AppearanceObject();

		internal ColumnView mView;

		public ColumnView View
		{
			get { return mView; }
		}

		/// <summary>The type of the column's values, as the view's rows give it; object when unknown.</summary>
		public Type ColumnType
		{
			get
			{
				object dataSource = (mView == null ? null : mView.DataSource);
				System.ComponentModel.PropertyDescriptor property = (dataSource == null ? null
					: System.Windows.Forms.ListBindingHelper.GetListItemProperties(dataSource).Find(mFieldName, true));
				return (property == null ? typeof(object) : property.PropertyType);
			}
		}

		public string FieldName
		{
			get { return mFieldName; }
			set { mFieldName = value ?? string.Empty; Changed(); }
		}

		public string Caption
		{
			get { return mCaption ?? mFieldName; }
			set { mCaption = value; Changed(); }
		}

		public bool Visible
		{
			get { return mVisible; }
			set
			{
				mVisible = value;
				if (value && mVisibleIndex < 0 && mView != null)
				{
					mVisibleIndex = mView.Columns.NextVisibleIndex();
				}
				else if (!value)
				{
					mVisibleIndex = -1;
				}
				Changed();
			}
		}

		/// <summary>The column's place among the shown columns; -1 hides it.</summary>
		public int VisibleIndex
		{
			get { return mVisible ? mVisibleIndex : -1; }
			set { mVisibleIndex = value; mVisible = value >= 0; Changed(); }
		}

		public int Width
		{
			get { return mWidth; }
			set { mWidth = value; Changed(); }
		}

		public ColumnSortOrder SortOrder
		{
			get { return mSortOrder; }
			set
			{
				mSortOrder = value;
				if (value != ColumnSortOrder.None && mSortIndex < 0 && mView != null)
				{
					mSortIndex = mView.SortedColumns.Count;
				}
				else if (value == ColumnSortOrder.None)
				{
					mSortIndex = -1;
				}
				SortChanged();
			}
		}

		/// <summary>The column's place among the sorting columns; -1 unsorts it.</summary>
		public int SortIndex
		{
			get { return mSortOrder == ColumnSortOrder.None ? -1 : mSortIndex; }
			set
			{
				mSortIndex = value;
				if (value < 0)
				{
					mSortOrder = ColumnSortOrder.None;
				}
				else if (mSortOrder == ColumnSortOrder.None)
				{
					mSortOrder = ColumnSortOrder.Ascending;
				}
				SortChanged();
			}
		}

		public FormatInfo DisplayFormat
		{
			get { return mDisplayFormat; }
		}

		public OptionsColumn OptionsColumn
		{
			get { return mOptionsColumn; }
		}

		public bool ReadOnly
		{
			get { return mOptionsColumn.ReadOnly; }
			set { mOptionsColumn.ReadOnly = value; }
		}

		public FixedStyle Fixed
		{
			get { return mFixed; }
			set { mFixed = value; Changed(); }
		}

		/// <summary>The editor that shows and edits this column's cells.</summary>
		public RepositoryItem ColumnEdit
		{
			get { return mColumnEdit; }
			set { mColumnEdit = value; Changed(); }
		}

		public GridColumnSummaryItem SummaryItem
		{
			get { return mSummaryItem; }
		}

		public AppearanceObject AppearanceCell
		{
			get { return mAppearanceCell; }
		}

		public AppearanceObject AppearanceHeader
		{
			get { return mAppearanceHeader; }
		}

		public ColumnFilterInfo FilterInfo
		{
			get { return mFilterInfo; }
			set { mFilterInfo = value ?? new ColumnFilterInfo(); mView?.RefreshData(); }
		}

		public ColumnFilterMode FilterMode { get; set; }

		/// <summary>Sizes the column to its caption and the texts of its cells.</summary>
		public void BestFit()
		{
			mView?.BestFitColumn(this);
		}

		public void Dispose()
		{
			mView?.Columns.Remove(this);
		}

		private void Changed()
		{
			mView?.LayoutChanged();
		}

		private void SortChanged()
		{
			mView?.RefreshData();
		}
	}

	public class GridColumnCollection : IEnumerable<GridColumn>
	{
		private readonly List<GridColumn> mColumns = new List<GridColumn>();
		private readonly ColumnView mView;

		internal GridColumnCollection(ColumnView view)
		{
			mView = view;
		}

		public int Count
		{
			get { return mColumns.Count; }
		}

		public GridColumn this[int index]
		{
			get { return mColumns[index]; }
		}

		/// <summary>The column showing the given field, or null.</summary>
		public GridColumn this[string fieldName]
		{
			get { return ColumnByFieldName(fieldName); }
		}

		public GridColumn ColumnByFieldName(string fieldName)
		{
			foreach (GridColumn column in mColumns)
			{
				if (string.Equals(column.FieldName, fieldName, StringComparison.Ordinal))
				{
					return column;
				}
			}
			return null;
		}

		public void Add(GridColumn column)
		{
			if (mColumns.Contains(column))
			{
				return;
			}
			mColumns.Add(column);
			column.mView = mView;
			mView.LayoutChanged();
		}

		/// <summary>Adds a shown column for the field.</summary>
		public GridColumn AddField(string fieldName)
		{
			GridColumn column = new GridColumn();
			column.FieldName = fieldName;
			Add(column);
			column.VisibleIndex = NextVisibleIndex();
			return column;
		}

		public void Remove(GridColumn column)
		{
			if (mColumns.Remove(column))
			{
				column.mView = null;
				mView.LayoutChanged();
			}
		}

		public bool Contains(GridColumn column)
		{
			return mColumns.Contains(column);
		}

		public void Clear()
		{
			foreach (GridColumn column in mColumns)
			{
				column.mView = null;
			}
			mColumns.Clear();
			mView.LayoutChanged();
		}

		internal int NextVisibleIndex()
		{
			int next = 0;
			foreach (GridColumn column in mColumns)
			{
				next = Math.Max(next, column.VisibleIndex + 1);
			}
			return next;
		}

		public IEnumerator<GridColumn> GetEnumerator()
		{
			return mColumns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mColumns.GetEnumerator();
		}
	}
}
