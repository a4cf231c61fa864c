/*
 * Details form for a labor burden class. On the first Init call it binds the code, description,
 * add-on rate percent and group code fields to the record, and registers the rate box for
 * financial decimal precision; later calls only replace the stored controller.
 */
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class LaborBurdenClassRecordDialog : LaborBurdenClassRecordForm, IRecordDialog
	{
		private RecordDialogController mDialogController;

		public LaborBurdenClassRecordDialog()
		{
		}

		public void Init(RecordDialogController controller)
		{
			if (mDialogController == null)
			{
				controller.BindControlToProperty(txtCode, "Code");
				controller.BindControlToProperty(txtDescription, "Description");
				controller.BindControlToProperty(txtAddOnRatePercent, "AddOnRatePercent");
				controller.BindControlToProperty(txtGroupCode, "GroupCode");

				mDpController.AddControl(txtAddOnRatePercent, DecimalPrecision.Financial);
			}
			mDialogController = controller;
		}
	}

}
