using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the quantity roll-up record dialog.
	/// </summary>
	public class QuantityRollUpRecordForm : RecordForm
	{
		public TextBox txtCode;
		public TextBox txtDescription;
		public LookUpEditEx lkupUM;
		public TextBox txtNotes;
		public TextBox txtLastChanged;
		public TextBox txtLastChangedBy;

		public QuantityRollUpRecordForm()
		{
			txtCode = new TextBox();
			txtCode.Name = "txtCode";
			txtCode.Width = 260;
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			lkupUM = new LookUpEditEx();
			lkupUM.Name = "lkupUM";
			lkupUM.Width = 260;
			txtNotes = new TextBox();
			txtNotes.Name = "txtNotes";
			txtNotes.Multiline = true;
			txtNotes.Height = 60;
			txtNotes.ScrollBars = ScrollBars.Vertical;
			txtNotes.Width = 260;
			txtLastChanged = new TextBox();
			txtLastChanged.Name = "txtLastChanged";
			txtLastChanged.Width = 260;
			txtLastChangedBy = new TextBox();
			txtLastChangedBy.Name = "txtLastChangedBy";
			txtLastChangedBy.Width = 260;
			AddField(NewLabel("Code:"), txtCode);
			AddField(NewLabel("Description:"), txtDescription);
			AddField(NewLabel("Unit of measure:"), lkupUM);
			AddField(NewLabel("Notes:"), txtNotes);
			AddField(NewLabel("Last changed:"), txtLastChanged);
			AddField(NewLabel("Last changed by:"), txtLastChangedBy);
			Text = "Quantity Roll-Up";
		}
	}
}
