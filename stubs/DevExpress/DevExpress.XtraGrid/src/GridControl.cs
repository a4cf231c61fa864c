// Stand-in for DevExpress.XtraGrid (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
	/// <summary>Shows the rows of DataSource (a DataTable, DataView or list) through its MainView, on a
	/// WinForms DataGridView.</summary>
	public class GridControl : UserControl
	{
		/// <summary>The handle of no row.</summary>
		public const int InvalidRowHandle = int.MinValue;

		/// <summary>The handle of the row where a new item is typed.</summary>
		public const int NewItemRowHandle = int.MinValue + 1;

		private object mDataSource;
		private BaseView mMainView;
		private int mUpdateCount;
		private readonly ViewCollection mViews = new ViewCollection();
		internal readonly DataGridView mDataGrid = new DataGridView();
		internal readonly Label mFooter = new Label();

		public GridControl()
		{
			mDataGrid.Dock = DockStyle.Fill;
			mDataGrid.VirtualMode = true;
			mDataGrid.AllowUserToAddRows = false;
			mDataGrid.AllowUserToDeleteRows = false;
			mDataGrid.AutoGenerateColumns = false;
			mDataGrid.RowHeadersWidth = 24;
			mDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			mFooter.Dock = DockStyle.Bottom;
			mFooter.AutoSize = false;
			mFooter.Height = 20;
			mFooter.Visible = false;
			mFooter.BorderStyle = BorderStyle.FixedSingle;
			Controls.Add(mDataGrid);
			Controls.Add(mFooter);
			Size = new System.Drawing.Size(400, 200);
		}

		public object DataSource
		{
			get { return mDataSource; }
			set
			{
				mDataSource = value;
				mMainView?.DataSourceChanged();
			}
		}

		/// <summary>A view was attached to the grid.</summary>
		public event ViewOperationEventHandler ViewRegistered;

		/// <summary>The view that shows the grid's rows.</summary>
		public BaseView MainView
		{
			get { return mMainView; }
			set
			{
				if (mMainView == value)
				{
					return;
				}
				mMainView?.Detach();
				mMainView = value;
				if (value != null)
				{
					if (!mViews.Contains(value))
					{
						mViews.Add(value);
					}
					value.Attach(this);
					ViewRegistered?.Invoke(this, new ViewOperationEventArgs(value));
				}
			}
		}

		public ViewCollection Views
		{
			get { return mViews; }
		}

		/// <summary>The view that has the focus: the main view, as this stand-in opens no detail views.</summary>
		public BaseView FocusedView
		{
			get { return mMainView; }
		}

		public void BeginUpdate()
		{
			mUpdateCount++;
		}

		public void EndUpdate()
		{
			if (mUpdateCount > 0 && --mUpdateCount == 0)
			{
				mMainView?.DataSourceChanged();
			}
		}

		internal bool IsUpdateLocked
		{
			get { return mUpdateCount > 0; }
		}

		/// <summary>The rows are drawn again with the grid (a window's Refresh reaches only its own controls under Mono).</summary>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
			mDataGrid.Invalidate();
		}
	}

	public class ViewCollection : IEnumerable<BaseView>
	{
		private readonly List<BaseView> mViews = new List<BaseView>();

		public int Count
		{
			get { return mViews.Count; }
		}

		public BaseView this[int index]
		{
			get { return mViews[index]; }
		}

		public void Add(BaseView view)
		{
			mViews.Add(view);
		}

		public bool Contains(BaseView view)
		{
			return mViews.Contains(view);
		}

		public IEnumerator<BaseView> GetEnumerator()
		{
			return mViews.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mViews.GetEnumerator();
		}
	}
}
