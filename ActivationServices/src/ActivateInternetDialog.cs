/*
 * Wizard step that requests a license from the fulfillment web service, sending the serial number
 * and this machine's ID, and writes the reply as the local license file. The constructor splits
 * the stored serial across four boxes. StoreEntries joins them back into
 * ActivationController.SerialNumber, which HandleNext sends. Proxy and credential settings come
 * from the shared controller fields that InternetLoginDialog edits. When proxy setup or the call
 * fails, LoginAndRetry lets the user change them and runs HandleNext again. Progress and errors
 * build up line by line in lblStatus.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

using TalvoNix.ActivationServices.com.talvonix.license;
using TalvoNix.CommonStrings;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.SecurityServices;

namespace TalvoNix.ActivationServices
{
	public class ActivateInternetDialog : ActivateInternetForm
	{
		//---------------------------
		#region web service related statics

		private const string TrialURL = "http://support.vendor.example";
		/// <summary>
		/// Applied to the service's Timeout property, which counts milliseconds, so the call waits
		/// up to 20 seconds.
		/// </summary>
		private const int WebServiceTimeOut = 20000;

		#endregion


		//---------------------------
		public ActivateInternetDialog() : base()
		{
			this.lnkTrial.LinkClicked +=new LinkLabelLinkClickedEventHandler(HandleTrialLinkClicked);

			string serialNumber = ActivationController.SerialNumber;
			if(serialNumber != null)
			{			
				// Example: "ABCD-EFGH-IJKL-MNOP" becomes 16 characters, so count is 4 and each box
				// gets four characters. A 10-character serial gives count 2, so only the first two
				// boxes fill and the last two characters are not shown.
				serialNumber = serialNumber.Replace("-", "");
				int count = serialNumber.Length / 4;
				if (count > 0)
				{
					this.txtSerialNumber1.Text = serialNumber.Substring(0, 4);
				}

				if (count > 1)
				{
					this.txtSerialNumber2.Text = serialNumber.Substring(4, 4);
				}

				if (count > 2)
				{
					this.txtSerialNumber3.Text = serialNumber.Substring(8, 4);
				}

				if (count > 3)
				{
					this.txtSerialNumber4.Text = serialNumber.Substring(12, 4);
				}
			}

			this.txtHostID.Text = LicenseUtils.GetMachineID();
			this.lblStatus.Text = string.Empty;
		}

		//---------------------------
		public override void StoreEntries()
		{
			// All four boxes are joined even if they are empty, so blank boxes produce "---"
			// rather than an empty serial.
			ActivationController.SerialNumber = string.Join("-", new string[]{this.txtSerialNumber1.Text, this.txtSerialNumber2.Text, this.txtSerialNumber3.Text, this.txtSerialNumber4.Text}); 
		}

		//---------------------------
		protected override void HandleBack(EventArgs e)
		{
			ActivateIndividualDialog dialog = new ActivateIndividualDialog();
			this.CloseDialog();

			dialog.ShowDialog(this.Owner);
		}

		//---------------------------
		protected override void HandleNext(EventArgs e)
		{
			bool activatedSuccessfully = false;

			this.lblStatus.Text = string.Empty;

			this.AddStatus(UIContent.PreparingForDownload);
			this.AddStatus(UIContent.DownloadingLicense);

			TalvoNixLicenseFulfillmentService activationService = new TalvoNixLicenseFulfillmentService();
			activationService.Timeout = WebServiceTimeOut;

			// Setup proxy settings...
			if (ActivationController.ProxyAddress != string.Empty)
			{
				// A proxy is configured only when an address was entered. ProxyPort then defaults
				// to 80 unless the login dialog changed it.
				try
				{
					WebProxy proxy = new WebProxy(ActivationController.ProxyAddress, ActivationController.ProxyPort);
					// When a user name is given, the same credential is attached to both the proxy
					// and the service request.
					if (ActivationController.UserName != null && ActivationController.UserName != string.Empty)
					{
						NetworkCredential credential = new NetworkCredential(ActivationController.UserName, ActivationController.Password, ActivationController.Domain);
						proxy.Credentials = credential;
						activationService.Credentials = credential;
					}
					activationService.Proxy = proxy;
				}
				catch(Exception exception)
				{
					LogManager.Log(exception);
					this.AddStatus(String.Format("{0}: {1}\n{2}", UIContent.Error.ToUpper(), UIContent.InvalidNetworkCredentials, exception.Message));
					// If the user confirms the login dialog, LoginAndRetry has already rerun
					// HandleNext with the new settings, so this pass stops. If the user cancels,
					// the call goes ahead without a configured proxy.
					if (this.LoginAndRetry())
					{
						return;
					}
				}
			}

			// Call Web Service to obtain license...
			string licenseData = ""; 
			try
			{
				// The serial is the hyphenated form from StoreEntries, and null fills the
				// service's tag parameter. Any exception leaves licenseData empty, so nothing gets
				// written.
				licenseData = activationService.FulfillLicenseEx(
					ActivationController.SerialNumber, 
					System.Environment.UserName, 
					LicenseUtils.GetMachineID(),
					ActivationController.IsLicenseServerActivation,
					null,
					AppConfiguration.DisplayVersion
					);
			}
			catch(Exception exception)
			{
				LogManager.Log(exception);

				// Only web exceptions offer the login retry. Other failures, and a cancelled
				// login, fall through to the error status line.
				if (exception is WebException)
				{
					if(this.LoginAndRetry())
					{
						return;
					}
				}

				this.AddStatus(String.Format("{0}: {1}\n{2}", UIContent.Error.ToUpper(), UIContent.UnableToContactLicenseActivationServer, exception.Message));
			}

			// Store the license file...
			if (licenseData != "")
			{
				// The service reports failure in its return text. A reply starting with the
				// upper-cased localized error word is shown as status and is not saved.
				if (licenseData.StartsWith(UIContent.Error.ToUpper()))
				{
					this.AddStatus(licenseData);
				}
				else
				{
					Directory.CreateDirectory(LicenseUtils.GetLicenseFolderPath());

					// The license file is overwritten, not appended, then the configured license
					// server host is cleared so later runs treat this as an individual license.
					StreamWriter writer = new StreamWriter(LicenseUtils.GetLicenseFilePath(), false);
					writer.Write(licenseData);
					writer.Close();

					AppConfiguration.Instance.LicenseServerHost = string.Empty;
					AppConfiguration.Instance.Save();

					this.AddStatus(UIContent.SuccessExclamation);
					activatedSuccessfully = ActivationController.TryToFinish(this);
				}
			}

			// Any failure, including a written license that TryToFinish rejects, relabels the
			// button Retry. Clicking it runs HandleNext again from the start.
			if (!activatedSuccessfully)
			{
				this.btnNext.Text = UIContent.Retry;
			}
		}

		//---------------------------
		private bool LoginAndRetry()
		{
			// Returns true only after it has rerun HandleNext, which tells the caller its own
			// attempt has been replaced. A cancelled dialog returns false.
			InternetLoginDialog dialog = new InternetLoginDialog();
			dialog.ShowDialog(this);
			if (dialog.DialogResult == DialogResult.Cancel)
			{
				return false;
			}
			this.HandleNext(EventArgs.Empty);
			return true;
		}

		//---------------------------
		private void AddStatus(string text)
		{
			// Refresh repaints the label at once because HandleNext makes the blocking service
			// call on the UI thread. Without it, the status text would not show until the call
			// returned.
			this.lblStatus.Text += text + "\n";
			this.lblStatus.Refresh();
		}

		//---------------------------
		protected override void HandleCancel(EventArgs e)
		{
			ActivationController.AskCancel(this, true);
		}

		//---------------------------
		private void HandleTrialLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Try opening the downloads page in the default browser...
			try
			{
				// Any failure to open the page shows an error message that includes the address.
				System.Diagnostics.Process.Start(TrialURL);
			}
			catch
			{
				string message = string.Format(UIContent.ErrorLaunchingDemoWebsite, TrialURL);
				Utility.MessageBoxShow(message, UIContent.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
