using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the resource cost register.
	/// </summary>
	public class ResourceCostRegisterForm : HDForm
	{
		protected DecimalPrecisionController mDpController = new DecimalPrecisionController();
		public GridControlEx gridResourceCosts;
		protected TableLayoutPanel pnlFields;

		public ResourceCostRegisterForm()
		{
			pnlFields = new TableLayoutPanel();
			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.Padding = new Padding(6);
			gridResourceCosts = new GridControlEx();
			gridResourceCosts.Name = "gridResourceCosts";
			gridResourceCosts.Size = new Size(520, 200);
			AddRow(null, gridResourceCosts);
			Controls.Add(pnlFields);
			ClientSize = new Size(640, 480);
		}

		private void AddRow(Control caption, Control control)
		{
			int row = pnlFields.RowCount++;
			pnlFields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			if (caption != null)
			{
				pnlFields.Controls.Add(caption, 0, row);
			}
			pnlFields.Controls.Add(control, 1, row);
		}
	}
}
