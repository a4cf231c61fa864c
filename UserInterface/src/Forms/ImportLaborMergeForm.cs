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
		public Button btnCancel;
		public Label lblHelp;
		public Label label1;
		public TextBox textBox1;
		public Label label2;
		public TextBox textBox2;
		public Label label3;
		public TextBox textBox3;
		public Label label4;
		public TextBox textBox4;
		public Label label5;
		public TextBox textBox5;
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
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.AutoSize = true;
			lblHelp = new Label();
			lblHelp.Name = "lblHelp";
			lblHelp.Text = "Help";
			lblHelp.AutoSize = true;
			AddRow(null, btnOk);
			AddRow(null, btnCancel);
			AddRow(null, lblHelp);
			label1 = new Label();
			label1.Name = "label1";
			label1.Text = "Sheet 1:";
			label1.AutoSize = true;
			textBox1 = new TextBox();
			textBox1.Name = "textBox1";
			textBox1.Width = 80;
			AddRow(label1, textBox1);
			label2 = new Label();
			label2.Name = "label2";
			label2.Text = "Sheet 2:";
			label2.AutoSize = true;
			textBox2 = new TextBox();
			textBox2.Name = "textBox2";
			textBox2.Width = 80;
			AddRow(label2, textBox2);
			label3 = new Label();
			label3.Name = "label3";
			label3.Text = "Sheet 3:";
			label3.AutoSize = true;
			textBox3 = new TextBox();
			textBox3.Name = "textBox3";
			textBox3.Width = 80;
			AddRow(label3, textBox3);
			label4 = new Label();
			label4.Name = "label4";
			label4.Text = "Sheet 4:";
			label4.AutoSize = true;
			textBox4 = new TextBox();
			textBox4.Name = "textBox4";
			textBox4.Width = 80;
			AddRow(label4, textBox4);
			label5 = new Label();
			label5.Name = "label5";
			label5.Text = "Sheet 5:";
			label5.AutoSize = true;
			textBox5 = new TextBox();
			textBox5.Name = "textBox5";
			textBox5.Width = 80;
			AddRow(label5, textBox5);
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
