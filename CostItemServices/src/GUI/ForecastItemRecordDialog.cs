using DevExpress.XtraBars.Docking;
using TalvoNix.UserInterface;

namespace TalvoNix.CostItemServices.GUI
{
	/// <summary>
	/// The record dialog of a progress item's forecast cost item (the detailed estimate to
	/// complete). The job progress record dialog shows it inside its detailed-forecast page and
	/// commits or resets its controller together with its own edits.
	/// </summary>
	public class ForecastItemRecordDialog : ForecastItemRecordForm, IRecordDialog, IDockingForm
	{
		private RecordDialogController mDialogController;

		public RecordDialogController Controller
		{
			get { return mDialogController; }
		}

		public void Init(RecordDialogController controller)
		{
			// The fields are bound once; later calls only show other forecast items.
			if (mDialogController == null)
			{
				controller.BindControlToProperty(txtDescription, "Description", lblDescription);
				controller.BindControlToProperty(txtQuantity, "TakeOffQuantity", lblQuantity);
				controller.BindControlToProperty(txtUnitCost, "UnitCost", lblUnitCost);
				controller.BindControlToProperty(txtTotalCost, "TotalCost", lblTotalCost);
			}
			mDialogController = controller;
		}

		/// <summary>Lets the user edit the forecast item's fields, or only look at them.</summary>
		public void SetIsEditable(bool isEditable)
		{
			pnlFields.Enabled = isEditable;
		}

		/// <summary>Puts the dialog's blocks back to their first layout.</summary>
		public void RestoreDefaultDataBlocks()
		{
			RestoreDefaultLayout();
		}

		DockManager IDockingForm.DockManager
		{
			get { return dockManager; }
		}
	}
}
