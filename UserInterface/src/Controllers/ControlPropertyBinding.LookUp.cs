using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	public partial class ControlPropertyBinding
	{
		/// <summary>The controller of the look-up's list, once one was asked for (LookUpEditPropertyBinding.LookUpController).</summary>
		protected BusinessObjectLookUpController mLookUpController;

		/// <summary>A controller of the look-up's list of the referenced factory's objects in the job; the shown value stays.</summary>
		protected BusinessObjectLookUpController CreateLookUpController()
		{
			BusinessObjectLookUpController lookUpController;
			// Making the controller sets the editor's value; that is no edit of the objects.
			mUpdating = true;
			try
			{
				lookUpController = new BusinessObjectLookUpController(mController.Job, mInfo.ReferencedFactory, null, (LookUpEdit)mControl, false);
			}
			finally
			{
				mUpdating = false;
			}
			UpdateControl(true);
			return lookUpController;
		}

		private void FillLookUp(LookUpEditEx lookUp)
		{
			if (mLookUpController != null)
			{
				mLookUpController.RefreshDataSource();
			}
			else
			{
				lookUp.Properties.DataSource = GetLookUpRows();
			}
		}
	}
}
