using DevExpress.XtraEditors;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class ControlPropertyBinding
	{
		/// <summary>The dialog controller's look-up controller of the control; made on first ask, the shown value stays.</summary>
		protected BusinessObjectLookUpController GetLookUpController()
		{
			BusinessObjectLookUpController lookUpController = mController.GetExistingLookUpController(mControl);
			if (lookUpController != null)
			{
				return lookUpController;
			}
			// Making the controller sets the editor's value; that is no edit of the objects.
			mUpdating = true;
			try
			{
				lookUpController = mController.GetLookUpController((LookUpEdit)mControl);
			}
			finally
			{
				mUpdating = false;
			}
			UpdateControl(true);
			return lookUpController;
		}

		/// <summary>True when the look-up offers the object: its controller's filter and filter-fit handlers let it through.</summary>
		private bool IsOffered(BusinessObject bo)
		{
			BusinessObjectLookUpController lookUpController = mController.GetExistingLookUpController(mControl);
			bool isOffered = IsKeptByLookUpFilter(bo);
			return (lookUpController == null ? isOffered : lookUpController.AskFilterFitHandlers(bo, isOffered));
		}
	}
}
