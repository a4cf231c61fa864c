using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the labour burden class record dialog.
	/// </summary>
	public class LaborBurdenClassRecordForm : RecordForm
	{
		public TextBox txtCode;
		public TextBox txtDescription;
		public TextBox txtAddOnRatePercent;
		public TextBox txtGroupCode;

		public LaborBurdenClassRecordForm()
		{
			txtCode = new TextBox();
			txtCode.Name = "txtCode";
			txtCode.Width = 260;
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			txtAddOnRatePercent = new TextBox();
			txtAddOnRatePercent.Name = "txtAddOnRatePercent";
			txtAddOnRatePercent.Width = 260;
			txtGroupCode = new TextBox();
			txtGroupCode.Name = "txtGroupCode";
			txtGroupCode.Width = 260;
			AddField(NewLabel("Code:"), txtCode);
			AddField(NewLabel("Description:"), txtDescription);
			AddField(NewLabel("Add-on rate (%):"), txtAddOnRatePercent);
			AddField(NewLabel("Group code:"), txtGroupCode);
			Text = "Labour Burden Class";
		}
	}
}
