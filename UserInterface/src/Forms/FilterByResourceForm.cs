using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the filter-by-resource dialog.
	/// </summary>
	public class FilterByResourceForm : HDForm
	{
		public Panel pnlForm;
		public Label labelEdit;
		public Label label1;
		protected TableLayoutPanel pnlFields;

		public FilterByResourceForm()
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
			labelEdit.SetBounds(8, 28, 260, 21);
			pnlForm.Controls.Add(labelEdit);
			label1 = new Label();
			label1.Name = "label1";
			label1.AutoSize = true;
			label1.Location = new Point(8, 8);
			pnlForm.Controls.Add(label1);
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
