using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the address book import dialog: the list of contact folders and the import button.
	/// </summary>
	public class AddressBookImportForm : HDForm
	{
		public ListView lvwFolders;
		public Button btnImport;
		protected TableLayoutPanel pnlFields;

		public AddressBookImportForm()
		{
			pnlFields = new TableLayoutPanel();
			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.Padding = new Padding(6);
			lvwFolders = new ListView();
			lvwFolders.Name = "lvwFolders";
			lvwFolders.Size = new Size(520, 200);
			btnImport = new Button();
			btnImport.Name = "btnImport";
			btnImport.Text = "Import";
			btnImport.AutoSize = true;
			AddRow(null, lvwFolders);
			AddRow(null, btnImport);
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
