using System;
using System.Drawing;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.CostItemServices.GUI
{
	/// <summary>
	/// Filters of a register of cost-item rows (a column "IsLeaf", and "Level" counting steps to the
	/// root): to the leaves, to the items above them, or down to a level of the CBS. The hierarchy is
	/// expanded so the rows the filter keeps show.
	/// </summary>
	public static class CostItemGUIUtils
	{
		private const string kIsLeafColumnName = "IsLeaf";
		private const string kLevelColumnName = "Level";

		/// <summary>Shows only the items without children.</summary>
		public static void FilterToLeaves(GridControlEx grid, CollapsibleGridController collapsibleGridController)
		{
			SetFilter(grid, collapsibleGridController, kIsLeafColumnName, true);
		}

		/// <summary>Shows only the items with children.</summary>
		public static void FilterToNonLeaves(GridControlEx grid, CollapsibleGridController collapsibleGridController)
		{
			SetFilter(grid, collapsibleGridController, kIsLeafColumnName, false);
		}

		/// <summary>Asks the user for a CBS level and shows only the items down to it (level 1: the top items).</summary>
		public static void FilterToCbsLevel(IWin32Window owner, GridControlEx grid, CollapsibleGridController collapsibleGridController)
		{
			int level = AskLevel(owner);
			if (level <= 0)
			{
				return;
			}
			Filter filter = new Filter();
			for (int i = 0; i < level; i++)
			{
				filter.AddCondition(kLevelColumnName, Condition.OperatorType.Equal, Condition.BooleanType.Or, i);
			}
			ApplyFilter(grid, collapsibleGridController, filter);
		}

		private static void SetFilter(GridControlEx grid, CollapsibleGridController collapsibleGridController, string columnName, object value)
		{
			Filter filter = new Filter();
			filter.AddCondition(columnName, Condition.OperatorType.Equal, value);
			ApplyFilter(grid, collapsibleGridController, filter);
		}

		private static void ApplyFilter(GridControlEx grid, CollapsibleGridController collapsibleGridController, Filter filter)
		{
			if (collapsibleGridController != null)
			{
				collapsibleGridController.SetAllCollapsed(false);
			}
			grid.PrimaryView.HiddenFilter = filter;
		}

		/// <summary>The level the user chose; 0 when he cancelled.</summary>
		private static int AskLevel(IWin32Window owner)
		{
			using (Form form = new Form())
			{
				form.Text = "CBS Level";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ClientSize = new Size(240, 80);
				NumericUpDown nudLevel = new NumericUpDown { Name = "nudLevel", Minimum = 1, Maximum = 99, Value = 1, Location = new Point(12, 12), Width = 216 };
				Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(72, 46) };
				Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(153, 46) };
				form.Controls.AddRange(new Control[] { nudLevel, btnOK, btnCancel });
				form.AcceptButton = btnOK;
				form.CancelButton = btnCancel;
				return (form.ShowDialog(owner) == DialogResult.OK ? (int)nudLevel.Value : 0);
			}
		}
	}
}
