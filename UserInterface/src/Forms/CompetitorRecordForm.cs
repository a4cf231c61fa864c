using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the competitor record dialog.
	/// </summary>
	public class CompetitorRecordForm : RecordForm
	{
		public TextBox txtNumber;
		public LookUpEditEx lkupCompany;
		public TextBox txtBidAmount;
		public LookUpEditEx lkupTag1;
		public LookUpEditEx lkupTag2;
		public LookUpEditEx lkupTag3;
		public TextBox txtVarianceAmount;
		public TextBox txtVariancePercent;
		public TextBox txtCurrentJobPrice;
		public Label label2;
		public Label label3;
		public Label label4;

		public Button btnOk
		{
			get { return btnOK; }
		}

		public CompetitorRecordForm()
		{
			txtNumber = new TextBox();
			txtNumber.Name = "txtNumber";
			txtNumber.Width = 260;
			lkupCompany = new LookUpEditEx();
			lkupCompany.Name = "lkupCompany";
			lkupCompany.Width = 260;
			txtBidAmount = new TextBox();
			txtBidAmount.Name = "txtBidAmount";
			txtBidAmount.Width = 260;
			lkupTag1 = new LookUpEditEx();
			lkupTag1.Name = "lkupTag1";
			lkupTag1.Width = 260;
			lkupTag2 = new LookUpEditEx();
			lkupTag2.Name = "lkupTag2";
			lkupTag2.Width = 260;
			lkupTag3 = new LookUpEditEx();
			lkupTag3.Name = "lkupTag3";
			lkupTag3.Width = 260;
			txtVarianceAmount = new TextBox();
			txtVarianceAmount.Name = "txtVarianceAmount";
			txtVarianceAmount.Width = 260;
			txtVariancePercent = new TextBox();
			txtVariancePercent.Name = "txtVariancePercent";
			txtVariancePercent.Width = 260;
			txtCurrentJobPrice = new TextBox();
			txtCurrentJobPrice.Name = "txtCurrentJobPrice";
			txtCurrentJobPrice.Width = 260;
			AddField(NewLabel("Number:"), txtNumber);
			AddField(NewLabel("Company:"), lkupCompany);
			AddField(NewLabel("Bid Amount:"), txtBidAmount);
			label2 = NewLabel("Tag1:");
			label3 = NewLabel("Tag2:");
			label4 = NewLabel("Tag3:");
			AddField(label2, lkupTag1);
			AddField(label3, lkupTag2);
			AddField(label4, lkupTag3);
			AddField(NewLabel("Variance Amount:"), txtVarianceAmount);
			AddField(NewLabel("Variance Percent:"), txtVariancePercent);
			AddField(NewLabel("Current Job Price:"), txtCurrentJobPrice);
		}
	}
}
