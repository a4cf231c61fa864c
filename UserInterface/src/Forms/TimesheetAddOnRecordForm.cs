using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the timesheet add-on record dialog.
	/// </summary>
	public class TimesheetAddOnRecordForm : RecordForm
	{
		public TextBox txtDescription;
		public LookUpEditEx lkupCurrency;
		public TreeListEx tlAmount;

		public TimesheetAddOnRecordForm()
		{
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			lkupCurrency = new LookUpEditEx();
			lkupCurrency.Name = "lkupCurrency";
			lkupCurrency.Width = 260;
			AddField(NewLabel("Description:"), txtDescription);
			AddField(NewLabel("Currency:"), lkupCurrency);
			tlAmount = new TreeListEx();
			tlAmount.Name = "tlAmount";
			tlAmount.Size = new System.Drawing.Size(520, 240);
			tlAmount.OptionsBehavior.AutoPopulateColumns = false;
			AddField(null, tlAmount);
		}
	}
}
