using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the filter-by-crew dialog.
	/// </summary>
	public class FilterByAssemblyForm : HDForm
	{
		public Panel pnlForm;
		public Label labelEdit;
		protected TableLayoutPanel pnlFields;

		public FilterByAssemblyForm()
		{
			pnlFields = new TableLayoutPanel();
			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.Padding = new Padding(6);
			pnlForm = new Panel();
			pnlForm.Name = "pnlForm";
			pnlForm.Size = new Size(520, 200);
			labelEdit = new Label();
			labelEdit.Name = "labelEdit";
			labelEdit.SetBounds(8, 8, 260, 21);
			pnlForm.Controls.Add(labelEdit);
			AddRow(null, pnlForm);
			Controls.Add(pnlFields);
			DialogButtons.AddOkCancel(this);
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
