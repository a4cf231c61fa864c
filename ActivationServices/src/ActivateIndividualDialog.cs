/*
 * Wizard step that chooses between activating over the internet and importing a license file. The
 * radio button is preselected from ActivationController.IsInternetActivation, and StoreEntries
 * saves the choice back. Next opens ActivateInternetDialog or ActivateImportFileDialog based on
 * the stored flag.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ActivationServices
{
	public class ActivateIndividualDialog : ActivateIndividualForm
	{
		//---------------------------
		public ActivateIndividualDialog() : base()
		{
			if (ActivationController.IsInternetActivation)
			{
				rbInternet.Checked = true;
			}
			else
			{
				rbImportFile.Checked = true;
			}

			// Back is hidden during license server activation because ShowActivationDialog opens
			// that flow directly on this page, so there is no start page to return to.
			this.btnBack.Visible = !ActivationController.IsLicenseServerActivation;
		}

		//---------------------------
		public override void StoreEntries()
		{
			ActivationController.IsInternetActivation = rbInternet.Checked;
		}

		//---------------------------
		protected override void HandleBack(EventArgs e)
		{
			ActivateStartDialog dialog = new ActivateStartDialog();
			this.CloseDialog();

			dialog.ShowDialog(this.Owner);
		}

		//---------------------------
		protected override void HandleNext(EventArgs e)
		{
			Form nextDialog = null;
			if (ActivationController.IsInternetActivation)
			{
				nextDialog = new ActivateInternetDialog();
			}
			else
			{
				nextDialog = new ActivateImportFileDialog();
			}

			this.CloseDialog();
			nextDialog.ShowDialog(this.Owner);
		}

		//---------------------------
		protected override void HandleCancel(EventArgs e)
		{
			ActivationController.AskCancel(this, true);
		}



	}
}
