/*
 * Keeps the wizard's shared state in static fields and runs activation from start to finish.
 * ShowActivationDialog loads defaults from AppConfiguration and SecurityManager and opens the
 * first page. Each page reads and writes these statics, then calls TryToFinish to validate
 * whatever license is now in place, or AskCancel to leave. Because the fields are static, values
 * not reloaded by ShowActivationDialog, such as proxy settings, carry over to later runs in the
 * same process.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Windows.Forms;

using TalvoNix.CommonStrings;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ActivationServices
{
	public class ActivationController
	{
		// Globals...
		internal static string	NetworkHostName = string.Empty;
        internal static string  NetworkPortNumber = string.Empty;
        /// <summary>
        /// Set by ShowActivationDialog and changed by the start page. It decides whether Next goes
        /// to the individual or the network page.
        /// </summary>
        internal static bool	IsNetworkLicense = false;
		/// <summary>
		/// Starts as true, so on a first run the individual page preselects internet activation.
		/// </summary>
		internal static bool	IsInternetActivation = true;

		internal static string	SerialNumber = string.Empty;
		internal static string  LicenseFilePath = string.Empty;
		
		/// <summary>
		/// True when activating the license server. TryToFinish then tests a server license instead
		/// of module flags and offers to restart the server service.
		/// </summary>
		internal static bool IsLicenseServerActivation = false;

		internal static string ProxyAddress = string.Empty;
		/// <summary>
		/// Used only when ProxyAddress is non-empty.
		/// </summary>
		internal static int ProxyPort = 80;

		internal static string Domain = string.Empty;
		internal static string UserName = string.Empty;
		internal static string Password = string.Empty;
		//---------------------------
		public static void ShowActivationDialog(Form owner, bool isLicenseServerActivation)
		{
			NetworkHostName	= AppConfiguration.Instance.LicenseServerHost;
            NetworkPortNumber = AppConfiguration.Instance.LicenseServerPort;
            // Treated as a network license when a server host is already configured or the install
            // is a network deployment.
            IsNetworkLicense = !string.IsNullOrEmpty(NetworkHostName) || AppConfiguration.Instance.IsNetworkDeployment;
			// The import page's browse dialog starts in the user's personal documents folder.
			LicenseFilePath	= Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			IsLicenseServerActivation = isLicenseServerActivation;

			ActivateBaseForm startDialog = null;

			if (IsLicenseServerActivation)
			{
				// A case-insensitive substring match, so "-install" found anywhere on the command
				// line counts.
				bool typedIndividualOnCommandLine = (Environment.CommandLine.IndexOf("-install", StringComparison.InvariantCultureIgnoreCase) > -1);

				string licenseFileName = null;
				// SerialNumber is passed by reference so the test can fill it. A passing server
				// license together with -install tries to finish with no form. Success skips the
				// wizard entirely, and failure opens the individual page.
				if (SecurityManager.Instance.TestServerLicense(ref licenseFileName, ref SerialNumber) && typedIndividualOnCommandLine)
				{
					if (ActivationController.TryToFinish(null))
					{
						startDialog = null;
					}
					else
					{
						startDialog = new ActivateIndividualDialog();
					}
				}
				else
				{
					startDialog = new ActivateIndividualDialog();
				}
			}
			else
			{
				// The serial is preloaded only for individual licenses. Otherwise SerialNumber
				// keeps whatever it already held.
				if (!SecurityManager.Instance.IsNetworkLicense)
				{
					SerialNumber = SecurityManager.Instance.SerialNumber;
				}

				startDialog = new ActivateStartDialog();
			}

			// startDialog is null only when a server license finished without showing the wizard.
			startDialog?.ShowDialog(owner);
		}

		//---------------------------
		internal static bool AskCancel(ActivateBaseForm form, bool exit)
		{
			// The default button is No, so pressing Enter keeps activation going. Only Yes with
			// exit set closes the form.
			bool canceled = DialogResult.Yes == UserInterface.Utility.MessageBoxShow(Tokens.Components.ProductNameEstimate + " cannot be used until it is activated. Do you want to Cancel?", "Cancel Activation?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

			if (canceled && exit)
			{
				form?.Close();
				SecurityManager.Instance.RefreshLicense();
			}

			return canceled;
		}

		//---------------------------
		internal static bool TryToFinish(ActivateBaseForm form)
		{
			bool validLicense = false;

			string message = "";
			// The owner is read before the page closes, so the restart prompt is parented to the
			// form that launched the wizard.
			var owner = form?.Owner;

			if (IsLicenseServerActivation)
			{
				string serialNumber = null;
				validLicense = SecurityManager.Instance.TestServerLicense(ref message, ref serialNumber);
			}
			else
			{
				SecurityManager.Instance.RefreshLicense();
				// Zero module flags count as failure, and SecurityManager's license error becomes
				// the message.
				if (SecurityManager.Instance.GetModuleFlags() == 0)
				{
					message = SecurityManager.Instance.GetLicenseError();
				}
				else
				{
					validLicense = true;
				}
			}

			if (validLicense)
			{
				// The closed page is still passed on, because DisplaySuccessMessage reads its
				// Owner to decide whether to add the restart note.
				form?.CloseDialog();

				DisplaySuccessMessage(form);

				if (IsLicenseServerActivation)
				{
					CheckAndRestartLicenseServerService(owner);
				}
			}
			else
			{
				// On failure the page stays open for another try. When called with no form, the
				// warning has no owner.
				UserInterface.Utility.MessageBoxShow(form, message, "Invalid License", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return validLicense;
		}

		//---------------------------
		internal static void DisplaySuccessMessage(Form owner)
		{
			string message = "Activation Successful! This license activation is valid through " + SecurityManager.Instance.ExpirationDate.ToShortDateString() + ".";
			// Example: a wizard page whose Owner is an OptionsFormEx gets the extra note that the
			// product must be restarted.
			if (owner?.Owner is OptionsFormEx)
			{
				message += Environment.NewLine;
				message += Environment.NewLine;
				message += Tokens.Components.ProductNameEstimate + " must be restarted to access any newly installed / licensed modules.";
			}
			UserInterface.Utility.MessageBoxShow(owner, message, "Activation Summary", MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		//---------------------------
		internal static void CheckAndRestartLicenseServerService(Form owner)
		{
			// Scans every installed service for an exact match with the license server's service
			// name.
			ServiceController[] serviceControllers = ServiceController.GetServices();
			foreach (ServiceController service in serviceControllers)
			{
				if (service.ServiceName == Tokens.Components.WindowsServiceNameLicenseServer)
				{
					// While a stop or start is pending, waits in 30-second slices. A timeout or
					// other error leaves the wait loop, and the check below uses whatever status
					// is current.
					while (service.Status == ServiceControllerStatus.StopPending)
					{
						try
						{
							service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
						}
						catch
						{
							break;
						}
					}

					while (service.Status == ServiceControllerStatus.StartPending)
					{
						try
						{
							service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
						}
						catch
						{
							break;
						}
					}


					// A restart is offered only for a running service. The stop waits up to 30
					// seconds before starting again, and any error is ignored. A Yes ends the
					// scan, while a No continues checking the remaining services.
					if (service.Status == ServiceControllerStatus.Running)
					{
						if(UserInterface.Utility.MessageBoxShow(owner, "Would you like to restart the " + Tokens.Components.ProductNameEstimate + " License Server now?", "Restart Service?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							try
							{
								service.Stop();
								service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
								service.Start();
							}
							catch
							{
							}
							break;
						}
					}
				} // end if
			}
		}
	}

}
