using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the fuel cost record dialog: fuel type, cost, units, currency and account.
	/// </summary>
	public class FuelCostRecordForm : RecordForm
	{
		public TextBox txtType;
		public TextBox txtCost;
		public LookUpEditEx lkupUnitOfMeasure;
		public LookUpEditEx lkupCurrency;
		public LookUpEditEx lkupAccount;

		public Button btnOk
		{
			get { return btnOK; }
		}

		public FuelCostRecordForm()
		{
			txtType = new TextBox();
			txtType.Name = "txtType";
			txtType.Width = 260;
			txtCost = new TextBox();
			txtCost.Name = "txtCost";
			txtCost.Width = 260;
			lkupUnitOfMeasure = new LookUpEditEx();
			lkupUnitOfMeasure.Name = "lkupUnitOfMeasure";
			lkupUnitOfMeasure.Width = 260;
			lkupCurrency = new LookUpEditEx();
			lkupCurrency.Name = "lkupCurrency";
			lkupCurrency.Width = 260;
			lkupAccount = new LookUpEditEx();
			lkupAccount.Name = "lkupAccount";
			lkupAccount.Width = 260;
			AddField(NewLabel("Type:"), txtType);
			AddField(NewLabel("Cost:"), txtCost);
			AddField(NewLabel("Unit Of Measure:"), lkupUnitOfMeasure);
			AddField(NewLabel("Currency:"), lkupCurrency);
			AddField(NewLabel("Account:"), lkupAccount);
		}
	}
}
