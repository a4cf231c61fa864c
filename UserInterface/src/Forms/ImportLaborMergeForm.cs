using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the labour rate merge dialog.
	/// </summary>
	public class ImportLaborMergeForm : HDForm
	{
		public Button btnOk;
		public Button btnOk_Click;
		public Button btnCancel;
		public Button btnCancel_Click;
		public Label lblHelp;
		protected TableLayoutPanel pnlFields;

		public ImportLaborMergeForm()
		{
			pnlFields = new TableLayoutPanel();
			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.Padding = new Padding(6);
			btnOk = new Button();
			btnOk.Name = "btnOk";
			btnOk.Text = "Ok";
			btnOk.AutoSize = true;
			btnOk_Click = new Button();
			btnOk_Click.Name = "btnOk_Click";
			btnOk_Click.Text = "Ok_Click";
			btnOk_Click.AutoSize = true;
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.AutoSize = true;
			btnCancel_Click = new Button();
			btnCancel_Click.Name = "btnCancel_Click";
			btnCancel_Click.Text = "Cancel_Click";
			btnCancel_Click.AutoSize = true;
			lblHelp = new Label();
			lblHelp.Name = "lblHelp";
			lblHelp.Text = "Help";
			lblHelp.AutoSize = true;
			AddRow(null, btnOk);
			AddRow(null, btnOk_Click);
			AddRow(null, btnCancel);
			AddRow(null, btnCancel_Click);
			AddRow(null, lblHelp);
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
