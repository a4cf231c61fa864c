using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace TalvoNix.UserInterface
{
	public partial class ResourceRecordForm
	{
		/// <summary>The caption labels of the three tag look-ups.</summary>
		public Label label6 = new Label { Name = "label6", AutoSize = true };
		public Label label9 = new Label { Name = "label9", AutoSize = true };
		public Label label8 = new Label { Name = "label8", AutoSize = true };

		/// <summary>The charge-rate page: a header row (the scale tabs) above the rates.</summary>
		public TableLayoutPanel tlpChargeRateTab = CreateChargeRateTab();

		/// <summary>The table of the billing-rate controls.</summary>
		public TableLayoutPanel tlpBillingRate = new TableLayoutPanel { Name = "tlpBillingRate" };

		/// <summary>The cost tree's editors: a percent, a check box, and a locked (read-only) text.</summary>
		public RepositoryItemTextEdit ritxtPercent = new RepositoryItemTextEdit();
		public RepositoryItemCheckEdit richkEdit = new RepositoryItemCheckEdit();
		public RepositoryItemTextEdit ritxtLocked = new RepositoryItemTextEdit { ReadOnly = true };

		private static TableLayoutPanel CreateChargeRateTab()
		{
			TableLayoutPanel panel = new TableLayoutPanel { Name = "tlpChargeRateTab", RowCount = 2 };
			panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			return panel;
		}
	}
}
