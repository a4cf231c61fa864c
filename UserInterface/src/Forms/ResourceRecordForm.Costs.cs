using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace TalvoNix.UserInterface
{
	/// <summary>The resource record form's tag captions, billing-rate tables and the editors of the cost tree's determinant cells.</summary>
	public partial class ResourceRecordForm
	{
		public Label label6;
		public Label label8;
		public Label label9;
		/// <summary>The charge rate tab's table: its first row holds the scale tabs.</summary>
		public TableLayoutPanel tlpChargeRateTab = NewTable(2);
		/// <summary>The billing rate controls that depend on the number of scales.</summary>
		public TableLayoutPanel tlpBillingRate = NewTable(1);
		/// <summary>Editor of the percent determinant cells.</summary>
		public RepositoryItemTextEdit ritxtPercent = new RepositoryItemTextEdit();
		/// <summary>Editor of the yes/no determinant cells (taxed, insured).</summary>
		public RepositoryItemCheckEdit richkEdit = new RepositoryItemCheckEdit();
		/// <summary>Editor of a cell whose cost category has no such determinant: nothing can be entered.</summary>
		public RepositoryItemTextEdit ritxtLocked = new RepositoryItemTextEdit { ReadOnly = true };

		private static TableLayoutPanel NewTable(int rowCount)
		{
			TableLayoutPanel table = new TableLayoutPanel { RowCount = rowCount, ColumnCount = 1, AutoSize = true };
			for (int i = 0; i < rowCount; i++)
			{
				table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			}
			return table;
		}
	}
}
