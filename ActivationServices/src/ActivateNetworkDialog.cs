/*
 * Wizard step for a network license that collects the license server host and port and saves them
 * to the application configuration. The values come from ActivationController.NetworkHostName and
 * NetworkPortNumber, which ShowActivationDialog loads from configuration, and StoreEntries writes
 * them back. Next checks the stored values, saves them to AppConfiguration, and lets TryToFinish
 * check whether a valid license is now available.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using TalvoNix.CommonStrings;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ActivationServices
{
	public class ActivateNetworkDialog : ActivateNetworkForm
	{
		//---------------------------
		public ActivateNetworkDialog() : base()
		{
			if (!string.IsNullOrEmpty(ActivationController.NetworkHostName))
			{
                this.txtHostName.Text = ActivationController.NetworkHostName;
			}

			if (!string.IsNullOrEmpty(ActivationController.NetworkPortNumber))
			{
                this.txtPortNumber.Text = ActivationController.NetworkPortNumber;
			}

			// For a network deployment started with command-line options, both boxes are disabled
			// and the status explains that the server cannot be changed. Next still uses the
			// stored values.
			if (AppConfiguration.Instance.IsNetworkDeployment && AppConfiguration.IsLaunchedWithCommandLineOptions)
			{
				this.txtHostName.Enabled = this.txtPortNumber.Enabled = false;
                this.lblStatus.Text = String.Format(UIContent.ActivateNetworkDialogNetworkClientCannotChangeLicenseServer, Tokens.Components.ProductNameEstimate);
			}
            else
            {
                this.lblStatus.Text = string.Empty;
            }
        }

		//---------------------------
		public override void StoreEntries()
		{
            // Trimming means a host made only of spaces counts as empty in HandleNext.
            ActivationController.NetworkHostName = txtHostName.Text.Trim();
            ActivationController.NetworkPortNumber = txtPortNumber.Text.Trim();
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
            // Make sure the host is valid...
            if (string.IsNullOrEmpty(ActivationController.NetworkHostName))
            {
                Utility.MessageBoxShow(this, UIContent.InvalidHostLong, UIContent.InvalidHost, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Make sure the port is valid...
            if (string.IsNullOrEmpty(ActivationController.NetworkPortNumber))
            {
                // An empty port is replaced by this default, and the default is also kept in the
                // shared field, so it is saved to configuration.
                ActivationController.NetworkPortNumber = "8010";
            }

            int port;
            // Parsed with invariant culture and accepted only from 0 to 65535 inclusive. For
            // example, "70000" and "80a" both show the invalid-port message and keep the dialog
            // open.
            if (!int.TryParse(ActivationController.NetworkPortNumber, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out port) || port < 0 || port > 65535)
            {
                Utility.MessageBoxShow(this, UIContent.InvalidPortLong, UIContent.InvalidPort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

			try
			{
                // The port is saved in configuration as text. If saving fails, the exception is
                // logged and shown, and TryToFinish is skipped.
                AppConfiguration.Instance.LicenseServerHost = ActivationController.NetworkHostName;
                AppConfiguration.Instance.LicenseServerPort = ActivationController.NetworkPortNumber;
				AppConfiguration.Instance.Save();

				ActivationController.TryToFinish(this);
			}
			catch(Exception exception)
			{
				LogManager.Log(exception);
				Utility.MessageBoxShow(this, exception.Message, UIContent.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		//---------------------------
		protected override void HandleCancel(EventArgs e)
		{
			ActivationController.AskCancel(this, true);
		}



	}
}
