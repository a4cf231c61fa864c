using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Shows the hierarchy of a register's items (ICollapsibleItem): rows in hierarchy order
	/// (the factory's HiddenSort key), the first column indented by level and marked + / -, and
	/// the commands to collapse or expand the focused item or all of them.
	/// </summary>
	public partial class CollapsibleGridController : IActionConsumer
	{
		public static readonly SecurityServices.Action kToggleAction = new SecurityServices.Action("ViewToggleExpand");
		public static readonly SecurityServices.Action kExpandAllAction = new SecurityServices.Action("ViewExpandAll");
		public static readonly SecurityServices.Action kCollapseAllAction = new SecurityServices.Action("ViewCollapseAll");

		private const string kHiddenSortColumnName = "HiddenSort";

		private readonly Job mJob;
		private readonly RegisterController mRegisterController;
		private readonly BusinessObjectFactory mFactory;
		private readonly bool mIsCollapsible;
		private readonly bool mIsFiltered;
		private readonly HashSet<ICollapsibleItem> mCollapsedItems = new HashSet<ICollapsibleItem>();
		private readonly string mTreeColumnName;

		/// <summary>
		/// isCollapsible offers the collapse commands; isFiltered tells that the register shows the
		/// items of one filter value (FilterColumnName, FilterValue) only.
		/// </summary>
		public CollapsibleGridController(Job job, RegisterController registerController, BusinessObjectFactory factory, bool isCollapsible, bool isFiltered)
		{
			mJob = job;
			mRegisterController = registerController;
			mFactory = factory;
			mIsCollapsible = isCollapsible;
			mIsFiltered = isFiltered;

			GridViewEx view = registerController.View;
			ColumnInfo displayColumn = factory.ColumnInfos.FirstOrDefault(c => c.IsDisplayField);
			mTreeColumnName = (displayColumn != null ? displayColumn.mColumnName : (view.Columns.Count > 0 ? view.Columns[0].FieldName : null));
			if (factory.GetColumnInfo(kHiddenSortColumnName) != null && mTreeColumnName != null)
			{
				view.EnableHiddenSortColumn(kHiddenSortColumnName, mTreeColumnName);
			}
			view.CustomRowFilter += HandleCustomRowFilter;
			view.CustomColumnDisplayText += HandleCustomColumnDisplayText;
			if (isCollapsible)
			{
				registerController.AddAction(kToggleAction, "Collapse/Expand", (s, e) => ToggleFocusedItem());
				registerController.AddAction(kExpandAllAction, "Expand All", (s, e) => SetAllCollapsed(false));
				registerController.AddAction(kCollapseAllAction, "Collapse All", (s, e) => SetAllCollapsed(true));
			}
		}

		public string FilterColumnName { get; set; }

		public object FilterValue { get; set; }

		private GridViewEx View
		{
			get { return mRegisterController.View; }
		}

		/// <summary>The items the controller looks after: those of the filter value when filtered.</summary>
		private IEnumerable<ICollapsibleItem> GetItems()
		{
			IEnumerable<BusinessObject> objects = (mIsFiltered && FilterColumnName != null && FilterValue != null
				? mFactory.GetBusinessObjects(mJob, FilterColumnName, FilterValue)
				: mFactory.GetBusinessObjects(mJob)).Cast<BusinessObject>();
			return objects.OfType<ICollapsibleItem>();
		}

		public bool IsCollapsed(ICollapsibleItem item)
		{
			return mCollapsedItems.Contains(item);
		}

		/// <summary>Hides or shows the children of the item (and theirs).</summary>
		public void SetCollapsed(ICollapsibleItem item, bool isCollapsed)
		{
			if (isCollapsed && item.HasChildren)
			{
				mCollapsedItems.Add(item);
			}
			else
			{
				mCollapsedItems.Remove(item);
			}
			View.RefreshData();
		}

		public void SetAllCollapsed(bool isCollapsed)
		{
			mCollapsedItems.Clear();
			if (isCollapsed)
			{
				mCollapsedItems.UnionWith(GetItems().Where(i => i.HasChildren));
			}
			View.RefreshData();
		}

		private void ToggleFocusedItem()
		{
			ICollapsibleItem item = View.GetFocusedRow() as ICollapsibleItem;
			if (item != null)
			{
				SetCollapsed(item, !IsCollapsed(item));
			}
		}

		private static int GetLevel(ICollapsibleItem item)
		{
			int level = 0;
			for (ICollapsibleItem parent = item.ParentCollapsibleItem; parent != null; parent = parent.ParentCollapsibleItem)
			{
				level++;
			}
			return level;
		}

		/// <summary>An item under a collapsed item is hidden.</summary>
		private void HandleCustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
		{
			IList list = View.DataSource as IList;
			ICollapsibleItem item = (list == null || e.ListSourceRow >= list.Count ? null : list[e.ListSourceRow] as ICollapsibleItem);
			for (ICollapsibleItem parent = (item == null ? null : item.ParentCollapsibleItem); parent != null; parent = parent.ParentCollapsibleItem)
			{
				if (mCollapsedItems.Contains(parent))
				{
					e.Visible = false;
					e.Handled = true;
					return;
				}
			}
		}

		/// <summary>The display column (e.g. the code) tells the item's level and whether its children are shown.</summary>
		private void HandleCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			IList list = View.DataSource as IList;
			if (e.Column.FieldName != mTreeColumnName || list == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= list.Count)
			{
				return;
			}
			ICollapsibleItem item = list[e.ListSourceRowIndex] as ICollapsibleItem;
			if (item != null)
			{
				string marker = (item.HasChildren ? (IsCollapsed(item) ? "+ " : "- ") : "  ");
				e.DisplayText = new string(' ', 3 * GetLevel(item)) + marker + e.DisplayText;
			}
		}

		public bool IsActionVisible(SecurityServices.Action action, ActionEventArgs e)
		{
			return mIsCollapsible || (action != kToggleAction && action != kExpandAllAction && action != kCollapseAllAction);
		}

		public bool IsActionEnabled(SecurityServices.Action action, ActionEventArgs e)
		{
			if (action == kToggleAction)
			{
				ICollapsibleItem item = View.GetFocusedRow() as ICollapsibleItem;
				return item != null && item.HasChildren;
			}
			return true;
		}
	}
}
