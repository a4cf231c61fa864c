/*
 * Modal dialog for proxy address, port, domain, user name and password. It is prefilled from
 * ActivationController's proxy fields and writes them back on OK.
 * ActivateInternetDialog.LoginAndRetry shows it and retries unless it returns Cancel. A port that
 * does not parse as an integer keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ActivationServices
{
	public class InternetLoginDialog : InternetLoginForm
	{
		public InternetLoginDialog() : base()
		{
			this.txtAddress.Text = ActivationController.ProxyAddress;
			this.txtPort.Text = ActivationController.ProxyPort.ToString();

			this.txtDomain.Text = ActivationController.Domain;
			this.txtUserName.Text = ActivationController.UserName;
			this.txtPassword.Text = ActivationController.Password;

			this.btnOk.Click +=new EventHandler(HandleOk);
			this.btnCancel.Click +=new EventHandler(HandleCancel);

			this.mDpController.AddControl(this.txtPort, DecimalPrecision.DisplayDefault, FieldFormat.DisplayDefault);

            // This TextBox isn't sharing the same settings as other int TextBoxes
            this.txtPort.TextAlign = HorizontalAlignment.Left;
		}

		/// <summary>
		/// Set by HandleOk when the port cannot be parsed, and read by OnClosing to keep the dialog
		/// open.
		/// </summary>
		private bool mCancelClosing = false;
		private void HandleOk(object sender, EventArgs e)
		{
			mCancelClosing = false;

			ActivationController.ProxyAddress = this.txtAddress.Text.Trim();
			ActivationController.Domain = this.txtDomain.Text.Trim();
			ActivationController.UserName = this.txtUserName.Text.Trim();
			ActivationController.Password = this.txtPassword.Text.Trim();

			try
			{
				// The other fields are already stored before this parse. For example, a port of
				// "abc" keeps the old ProxyPort while still saving the new address and
				// credentials.
				ActivationController.ProxyPort = int.Parse(this.txtPort.Text);
			}
			catch
			{
				Utility.MessageBoxShow(this, UIContent.InvalidPortLong, UIContent.InvalidPort, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				mCancelClosing = true;
			}
		}

		private void HandleCancel(object sender, EventArgs e)
		{
			// Cancel resets the flag so an earlier bad port cannot stop the dialog from closing.
			mCancelClosing = false;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);

			// Keeps the dialog open so the user can correct the port before closing again.
			if (mCancelClosing)
			{
				e.Cancel = true;
			}
		}

	}
}
