using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the WBS detail record dialog.
	/// </summary>
	public class WbsDetailRecordForm : RecordForm
	{
		public TextBox txtCode;
		public TextBox txtDescription;
		public CheckBox chkUtilized;
		public TextBox txtQuantity;
		public CheckBox chkAutoQuantity;
		public LookUpEditEx lkupUM;
		public LookUpEditEx lkupQuantityRollUp;
		public LookUpEditEx lkupCurrency;

		public WbsDetailRecordForm()
		{
			txtCode = new TextBox();
			txtCode.Name = "txtCode";
			txtCode.Width = 260;
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			chkUtilized = new CheckBox();
			chkUtilized.Name = "chkUtilized";
			chkUtilized.Text = "Utilized";
			chkUtilized.AutoSize = true;
			txtQuantity = new TextBox();
			txtQuantity.Name = "txtQuantity";
			txtQuantity.Width = 260;
			chkAutoQuantity = new CheckBox();
			chkAutoQuantity.Name = "chkAutoQuantity";
			chkAutoQuantity.Text = "Roll up the quantity";
			chkAutoQuantity.AutoSize = true;
			lkupUM = new LookUpEditEx();
			lkupUM.Name = "lkupUM";
			lkupUM.Width = 260;
			lkupQuantityRollUp = new LookUpEditEx();
			lkupQuantityRollUp.Name = "lkupQuantityRollUp";
			lkupQuantityRollUp.Width = 260;
			lkupCurrency = new LookUpEditEx();
			lkupCurrency.Name = "lkupCurrency";
			lkupCurrency.Width = 260;
			AddField(NewLabel("Code:"), txtCode);
			AddField(NewLabel("Description:"), txtDescription);
			AddField(null, chkUtilized);
			AddField(NewLabel("Quantity:"), txtQuantity);
			AddField(null, chkAutoQuantity);
			AddField(NewLabel("Unit of measure:"), lkupUM);
			AddField(NewLabel("Quantity roll-up:"), lkupQuantityRollUp);
			AddField(NewLabel("Currency:"), lkupCurrency);
			Text = "WBS Detail";
		}
	}
}
