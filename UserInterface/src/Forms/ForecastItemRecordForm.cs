using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the forecast item record dialog: the header with the estimate to complete
	/// (remaining quantity, unit and total ETC) above the fields of the forecast cost item. The job
	/// progress record dialog shows it inside its detailed-forecast page, without border.
	/// </summary>
	public class ForecastItemRecordForm : HDForm
	{
		public RibbonControl Ribbon;
		public ForecastItemHeaderControl HeaderMain;
		public TextBox txtDescription;
		public Label lblDescription;
		public TextBox txtQuantity;
		public Label lblQuantity;
		public TextBox txtUnitCost;
		public Label lblUnitCost;
		public TextBox txtTotalCost;
		public Label lblTotalCost;
		protected TableLayoutPanel pnlFields;
		protected DockManager dockManager;

		public ForecastItemRecordForm()
		{
			HeaderMain = new ForecastItemHeaderControl();
			HeaderMain.Name = "HeaderMain";
			HeaderMain.Dock = DockStyle.Top;

			pnlFields = new TableLayoutPanel();
			pnlFields.Name = "pnlFields";
			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			pnlFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			pnlFields.Padding = new Padding(6);

			txtDescription = NewTextBox("txtDescription");
			lblDescription = new Label { Name = "lblDescription", Text = "Description:", AutoSize = true };
			txtQuantity = NewTextBox("txtQuantity");
			lblQuantity = new Label { Name = "lblQuantity", Text = "Quantity:", AutoSize = true };
			txtUnitCost = NewTextBox("txtUnitCost");
			lblUnitCost = new Label { Name = "lblUnitCost", Text = "Unit cost:", AutoSize = true };
			txtTotalCost = NewTextBox("txtTotalCost");
			lblTotalCost = new Label { Name = "lblTotalCost", Text = "Total cost:", AutoSize = true };
			AddRow(pnlFields, lblDescription, txtDescription);
			AddRow(pnlFields, lblQuantity, txtQuantity);
			AddRow(pnlFields, lblUnitCost, txtUnitCost);
			AddRow(pnlFields, lblTotalCost, txtTotalCost);

			dockManager = new DockManager();

			Ribbon = new RibbonControl();
			Ribbon.Name = "Ribbon";
			Ribbon.Dock = DockStyle.Top;
			Ribbon.Height = 24;

			Controls.Add(pnlFields);
			Controls.Add(HeaderMain);
			Controls.Add(Ribbon);
			ClientSize = new Size(460, 260);
		}

		private static TextBox NewTextBox(string name)
		{
			return new TextBox { Name = name, Width = 200 };
		}

		internal static void AddRow(TableLayoutPanel panel, Label caption, Control control)
		{
			int row = panel.RowCount++;
			panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			caption.Anchor = AnchorStyles.Left;
			panel.Controls.Add(caption, 0, row);
			control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			panel.Controls.Add(control, 1, row);
		}
	}

	/// <summary>The header of the forecast item record dialog: the estimate to complete.</summary>
	public class ForecastItemHeaderControl : UserControl
	{
		public TextBox txtRemainingQuantity;
		public Label lblRemainingQuantity;
		public TextBox txtUnitETC;
		public Label lblUnitETC;
		public TextBox txtTotalETC;
		public Label lblTotalETC;

		public ForecastItemHeaderControl()
		{
			TableLayoutPanel panel = new TableLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.ColumnCount = 2;
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			panel.Padding = new Padding(6);

			txtRemainingQuantity = new TextBox { Name = "txtRemainingQuantity", Width = 200 };
			lblRemainingQuantity = new Label { Name = "lblRemainingQuantity", Text = "Remaining quantity:", AutoSize = true };
			txtUnitETC = new TextBox { Name = "txtUnitETC", Width = 200 };
			lblUnitETC = new Label { Name = "lblUnitETC", Text = "Unit ETC:", AutoSize = true };
			txtTotalETC = new TextBox { Name = "txtTotalETC", Width = 200 };
			lblTotalETC = new Label { Name = "lblTotalETC", Text = "Total ETC:", AutoSize = true };
			ForecastItemRecordForm.AddRow(panel, lblRemainingQuantity, txtRemainingQuantity);
			ForecastItemRecordForm.AddRow(panel, lblUnitETC, txtUnitETC);
			ForecastItemRecordForm.AddRow(panel, lblTotalETC, txtTotalETC);

			Controls.Add(panel);
			Size = new Size(420, 96);
		}
	}
}
