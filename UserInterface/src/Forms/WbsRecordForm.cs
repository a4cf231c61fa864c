using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the WBS record dialog: its menu (View, Default Data Blocks), its fields above the
	/// grid of its details.
	/// </summary>
	public class WbsRecordForm : RecordForm
	{
		public TextBox txtCode;
		public Label lblCode;
		public TextBox txtDescription;
		public Label lblDescription;
		public TextBox txtHierarchySeparator;
		public Label lblHierarchySeparator;
		public LookUpEditEx lkupTag1;
		public Label lblTag1;
		public LookUpEditEx lkupTag2;
		public Label lblTag2;
		public LookUpEditEx lkupTag3;
		public Label lblTag3;
		public TextBox txtUdf1;
		public Label lblUdf1;
		public TextBox txtUdf2;
		public Label lblUdf2;
		public TextBox txtUdf3;
		public Label lblUdf3;
		public TextBox txtNotes;
		public TextBox txtLastChangedBy;
		public Label lblLastChangedByTitle;
		public TextBox txtLastChangedOn;
		public Label lblLastChangedOnTitle;
		public GridControlEx gridDetails;
		private Panel pnlDetails;
		private MenuStrip menuStrip;
		private ToolStripMenuItem menuItemView;
		public ToolStripMenuItem menuItemViewDefaultDataBlocks;

		public WbsRecordForm()
		{
			txtCode = new TextBox();
			txtCode.Name = "txtCode";
			txtCode.Width = 260;
			lblCode = NewLabel("Code:");
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			lblDescription = NewLabel("Description:");
			txtHierarchySeparator = new TextBox();
			txtHierarchySeparator.Name = "txtHierarchySeparator";
			txtHierarchySeparator.Width = 260;
			lblHierarchySeparator = NewLabel("Hierarchy separator:");
			lkupTag1 = new LookUpEditEx();
			lkupTag1.Name = "lkupTag1";
			lkupTag1.Width = 260;
			lblTag1 = NewLabel("Tag 1:");
			lkupTag2 = new LookUpEditEx();
			lkupTag2.Name = "lkupTag2";
			lkupTag2.Width = 260;
			lblTag2 = NewLabel("Tag 2:");
			lkupTag3 = new LookUpEditEx();
			lkupTag3.Name = "lkupTag3";
			lkupTag3.Width = 260;
			lblTag3 = NewLabel("Tag 3:");
			txtUdf1 = new TextBox();
			txtUdf1.Name = "txtUdf1";
			txtUdf1.Width = 260;
			lblUdf1 = NewLabel("User defined 1:");
			txtUdf2 = new TextBox();
			txtUdf2.Name = "txtUdf2";
			txtUdf2.Width = 260;
			lblUdf2 = NewLabel("User defined 2:");
			txtUdf3 = new TextBox();
			txtUdf3.Name = "txtUdf3";
			txtUdf3.Width = 260;
			lblUdf3 = NewLabel("User defined 3:");
			txtNotes = new TextBox();
			txtNotes.Name = "txtNotes";
			txtNotes.Multiline = true;
			txtNotes.Height = 60;
			txtNotes.ScrollBars = ScrollBars.Vertical;
			txtNotes.Width = 260;
			txtLastChangedBy = new TextBox();
			txtLastChangedBy.Name = "txtLastChangedBy";
			txtLastChangedBy.Width = 260;
			lblLastChangedByTitle = NewLabel("Last changed by:");
			txtLastChangedOn = new TextBox();
			txtLastChangedOn.Name = "txtLastChangedOn";
			txtLastChangedOn.Width = 260;
			lblLastChangedOnTitle = NewLabel("Last changed on:");
			AddField(lblCode, txtCode);
			AddField(lblDescription, txtDescription);
			AddField(lblHierarchySeparator, txtHierarchySeparator);
			AddField(lblTag1, lkupTag1);
			AddField(lblTag2, lkupTag2);
			AddField(lblTag3, lkupTag3);
			AddField(lblUdf1, txtUdf1);
			AddField(lblUdf2, txtUdf2);
			AddField(lblUdf3, txtUdf3);
			AddField(NewLabel("Notes:"), txtNotes);
			AddField(lblLastChangedByTitle, txtLastChangedBy);
			AddField(lblLastChangedOnTitle, txtLastChangedOn);
			gridDetails = new GridControlEx();
			gridDetails.Name = "gridDetails";
			gridDetails.Dock = DockStyle.Fill;
			pnlDetails = new Panel();
			pnlDetails.Dock = DockStyle.Bottom;
			pnlDetails.Height = 220;
			pnlDetails.Controls.Add(gridDetails);
			Controls.Add(pnlDetails);
			menuStrip = new MenuStrip();
			menuStrip.Name = "menuStrip";
			menuItemView = new ToolStripMenuItem("&View");
			menuItemView.Name = "menuItemView";
			menuItemViewDefaultDataBlocks = new ToolStripMenuItem("&Default Data Blocks");
			menuItemViewDefaultDataBlocks.Name = "menuItemViewDefaultDataBlocks";
			menuItemView.DropDownItems.Add(menuItemViewDefaultDataBlocks);
			menuStrip.Items.Add(menuItemView);
			Controls.Add(menuStrip);
			MainMenuStrip = menuStrip;
			pnlDetails.BringToFront();
			pnlFields.BringToFront();
			ClientSize = new System.Drawing.Size(560, 640);
			Text = "WBS";
		}
	}
}
