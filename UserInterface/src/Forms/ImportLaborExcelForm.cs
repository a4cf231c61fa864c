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
		public Button btnBrowse_Click;
		public Button btnOpen;
		public Button btnOpen_Click;
		public Button btnImport;
		public Button btnImport_Click;
		public Button btnCancel;
		public Button btnCancel_Click;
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
			btnBrowse_Click = new Button();
			btnBrowse_Click.Name = "btnBrowse_Click";
			btnBrowse_Click.Text = "Browse_Click";
			btnBrowse_Click.AutoSize = true;
			btnOpen = new Button();
			btnOpen.Name = "btnOpen";
			btnOpen.Text = "Open";
			btnOpen.AutoSize = true;
			btnOpen_Click = new Button();
			btnOpen_Click.Name = "btnOpen_Click";
			btnOpen_Click.Text = "Open_Click";
			btnOpen_Click.AutoSize = true;
			btnImport = new Button();
			btnImport.Name = "btnImport";
			btnImport.Text = "Import";
			btnImport.AutoSize = true;
			btnImport_Click = new Button();
			btnImport_Click.Name = "btnImport_Click";
			btnImport_Click.Text = "Import_Click";
			btnImport_Click.AutoSize = true;
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.AutoSize = true;
			btnCancel_Click = new Button();
			btnCancel_Click.Name = "btnCancel_Click";
			btnCancel_Click.Text = "Cancel_Click";
			btnCancel_Click.AutoSize = true;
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
			AddRow(null, btnBrowse_Click);
			AddRow(null, btnOpen);
			AddRow(null, btnOpen_Click);
			AddRow(null, btnImport);
			AddRow(null, btnImport_Click);
			AddRow(null, btnCancel);
			AddRow(null, btnCancel_Click);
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
