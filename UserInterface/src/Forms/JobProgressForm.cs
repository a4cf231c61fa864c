using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the job progress register: the as-built and actual date ranges above a tab of
	/// cost items and a tab of accounts, each a grid.
	/// </summary>
	public class JobProgressForm : HDForm
	{
		protected Label lblAsBuiltDateRange;
		protected Label lblActualDateRange;
		protected XtraTabControl tabs;
		protected TabPageEx tabCostItems;
		protected TabPageEx tabAccounts;
		protected GridControlEx gridCostItems;
		protected GridControlEx gridAccounts;

		public JobProgressForm()
		{
			lblAsBuiltDateRange = new Label();
			lblAsBuiltDateRange.Name = "lblAsBuiltDateRange";
			lblAsBuiltDateRange.Dock = DockStyle.Top;
			lblActualDateRange = new Label();
			lblActualDateRange.Name = "lblActualDateRange";
			lblActualDateRange.Dock = DockStyle.Top;
			gridCostItems = new GridControlEx();
			gridCostItems.Name = "gridCostItems";
			gridCostItems.Dock = DockStyle.Fill;
			gridAccounts = new GridControlEx();
			gridAccounts.Name = "gridAccounts";
			gridAccounts.Dock = DockStyle.Fill;
			tabCostItems = new TabPageEx();
			tabCostItems.Name = "tabCostItems";
			tabCostItems.Text = "Cost Items";
			tabCostItems.Controls.Add(gridCostItems);
			tabAccounts = new TabPageEx();
			tabAccounts.Name = "tabAccounts";
			tabAccounts.Text = "Accounts";
			tabAccounts.Controls.Add(gridAccounts);
			tabs = new XtraTabControl();
			tabs.Name = "tabs";
			tabs.Dock = DockStyle.Fill;
			tabs.TabPages.Add(tabCostItems);
			tabs.TabPages.Add(tabAccounts);
			Controls.Add(tabs);
			Controls.Add(lblActualDateRange);
			Controls.Add(lblAsBuiltDateRange);
			ClientSize = new Size(1000, 600);
		}
	}
}
