using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the labour rate import dialog: the workbook, its sheet and the column choices.
	/// </summary>
	public class ImportLaborExcelForm : HDForm
	{
		public DateEdit dateStart;
		public DateEdit dateEnd;
		public Button btnBrowse;
		public Button btnOpen;
		public Button btnImport;
		public Button btnCancel;
		public GridControlEx gridSheets;
		public TextBox txtPath;
		public ListView lvwLocation;
		public ListView lvwOwner;
		public ListView lvwPlant;
		public ListView lvwCraft;
		protected TableLayoutPanel pnlFields;

		public ImportLaborExcelForm()
		{
			pnlFields = new TableLayoutPanel();
			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.Padding = new Padding(6);
			dateStart = new DateEdit();
			dateStart.Name = "dateStart";
			dateStart.Width = 260;
			dateEnd = new DateEdit();
			dateEnd.Name = "dateEnd";
			dateEnd.Width = 260;
			btnBrowse = new Button();
			btnBrowse.Name = "btnBrowse";
			btnBrowse.Text = "Browse";
			btnBrowse.AutoSize = true;
			btnOpen = new Button();
			btnOpen.Name = "btnOpen";
			btnOpen.Text = "Open";
			btnOpen.AutoSize = true;
			btnImport = new Button();
			btnImport.Name = "btnImport";
			btnImport.Text = "Import";
			btnImport.AutoSize = true;
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.AutoSize = true;
			gridSheets = new GridControlEx();
			gridSheets.Name = "gridSheets";
			gridSheets.Size = new Size(520, 200);
			txtPath = new TextBox();
			txtPath.Name = "txtPath";
			txtPath.Width = 260;
			lvwLocation = new ListView();
			lvwLocation.Name = "lvwLocation";
			lvwLocation.Size = new Size(520, 200);
			lvwOwner = new ListView();
			lvwOwner.Name = "lvwOwner";
			lvwOwner.Size = new Size(520, 200);
			lvwPlant = new ListView();
			lvwPlant.Name = "lvwPlant";
			lvwPlant.Size = new Size(520, 200);
			lvwCraft = new ListView();
			lvwCraft.Name = "lvwCraft";
			lvwCraft.Size = new Size(520, 200);
			AddRow(new Label { AutoSize = true, Text = "Start:" }, dateStart);
			AddRow(new Label { AutoSize = true, Text = "End:" }, dateEnd);
			AddRow(null, btnBrowse);
			AddRow(null, btnOpen);
			AddRow(null, btnImport);
			AddRow(null, btnCancel);
			AddRow(null, gridSheets);
			AddRow(new Label { AutoSize = true, Text = "Path:" }, txtPath);
			AddRow(null, lvwLocation);
			AddRow(null, lvwOwner);
			AddRow(null, lvwPlant);
			AddRow(null, lvwCraft);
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
