/*
 * Details form for a WBS detail record. On the first Init it binds code, description, utilization,
 * roll-up flag, quantity and the roll-up, currency and unit-of-measure lookups, and subscribes to
 * the controller's request for a new record. That handler builds the new record under the parent
 * of the first WbsDetail shown, and HDDispose removes the subscription again.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class WbsDetailRecordDialog : WbsDetailRecordForm, IRecordDialog, INavigableRecord
	{
		private RecordDialogController mDialogController;

		public WbsDetailRecordDialog()
		{
		}

		public void Init(RecordDialogController controller)
		{
			if (mDialogController == null)
			{
				controller.BindControlToProperty(txtCode, "Code");
				controller.BindControlToProperty(txtDescription, "Description");
				controller.BindControlToProperty(chkUtilized, "IsUtilized");
				controller.BindControlToProperty(chkAutoQuantity, "IsQuantityRolledUp");
				controller.BindControlToProperty(txtQuantity, "Quantity");
				controller.BindControlToProperty(lkupQuantityRollUp, "QuantityRollUpUID");
				controller.BindControlToProperty(lkupCurrency, "CurrencyUID");
				controller.BindControlToProperty(lkupUM, "UnitOfMeasureUID");

				controller.NewBusinessObjectRequest += HandleNewBusinessObjectRequest;
			}
			mDialogController = controller;
		}

		private BusinessObject HandleNewBusinessObjectRequest(RecordDialogController controller)
		{
			BusinessObject result = null;

			// Returns null when none of the dialog's records is a WbsDetail or the first one has
			// no parent Wbs, and also when the insert yields nothing.
			var obj = mDialogController.GetBusinessObjects().OfType<WbsDetail>().FirstOrDefault();
			var parent = obj?.Wbs;
			if (parent != null)
			{
				var list = obj.Factory.InsertNewObjects(mDialogController.Job, new ArrayList { parent }, null, null, false);
				result = list?.FirstOrDefault();
			}
			return result;
		}

		public override void HDDispose()
		{
			if (mDialogController != null)
			{
				mDialogController.NewBusinessObjectRequest -= HandleNewBusinessObjectRequest;
			}
			base.HDDispose();
		}
	}
}
