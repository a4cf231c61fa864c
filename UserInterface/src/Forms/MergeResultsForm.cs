using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the merge results dialog.
	/// </summary>
	public class MergeResultsForm : HDForm
	{
		public Button btnOk;
		public Button btnCancel;
		public Button btnPrint;
		public TextBox txtMessage;
		protected TableLayoutPanel pnlFields;

		public MergeResultsForm()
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
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.AutoSize = true;
			btnPrint = new Button();
			btnPrint.Name = "btnPrint";
			btnPrint.Text = "Print";
			btnPrint.AutoSize = true;
			txtMessage = new TextBox();
			txtMessage.Name = "txtMessage";
			txtMessage.Width = 260;
			AddRow(null, btnOk);
			AddRow(null, btnCancel);
			AddRow(null, btnPrint);
			AddRow(new Label { AutoSize = true, Text = "Message:" }, txtMessage);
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
