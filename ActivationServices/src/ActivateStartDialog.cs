/*
 * First wizard page, which chooses between an individual and a network license, preselected from
 * ActivationController.IsNetworkLicense. StoreEntries saves the choice, and Next opens
 * ActivateIndividualDialog or ActivateNetworkDialog based on it.
 */
using System;
using System.Windows.Forms;

using TalvoNix.UserInterface;

namespace TalvoNix.ActivationServices
{
	public class ActivateStartDialog : ActivateStartForm
	{
		//---------------------------
		public ActivateStartDialog() : base()
		{
			if (ActivationController.IsNetworkLicense)
			{
				rbNetwork.Checked = true;
			}
			else
			{
				rbIndividual.Checked = true;
			}

			// This page is always the first step, so Back is never shown.
			btnBack.Visible = false;

			this.lnkHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(HandleHelpLinkClicked);
		}

		//---------------------------
		private void HandleHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string helpText = String.Format("{0}\n\n{1}", UIContent.LicenseIndividualHelp, UIContent.LicenseNetworkHelp);
			// Both help texts appear together in one bubble anchored to the help link.
			BubbleHelp.Show(null, helpText, this.lnkHelp, true, true);
		}

		//---------------------------
		public override void StoreEntries()
		{
			ActivationController.IsNetworkLicense = rbNetwork.Checked;
		}

		//---------------------------
		protected override void HandleNext(EventArgs e)
		{
			Form nextDialog = null;
			if (!ActivationController.IsNetworkLicense)
			{
				nextDialog = new ActivateIndividualDialog();
			}
			else
			{
				nextDialog = new ActivateNetworkDialog();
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
