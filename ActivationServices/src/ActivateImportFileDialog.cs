/*
 * Wizard step that installs a license file chosen on disk as this machine's license. The
 * constructor fills the path box from the shared ActivationController.LicenseFilePath and shows
 * the machine ID. StoreEntries writes the box back to that shared field. HandleNext reads the
 * shared field rather than the text box, so it sees the path as last stored. Next copies the file
 * into the license folder, clears the configured license server host, and lets
 * ActivationController.TryToFinish decide whether activation succeeded.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.SecurityServices;

namespace TalvoNix.ActivationServices
{
	public class ActivateImportFileDialog : ActivateImportFileForm
	{
		//---------------------------
		public ActivateImportFileDialog() : base()
		{
			this.txtPath.Text = ActivationController.LicenseFilePath;
			this.btnBrowse.Click += new EventHandler(HandleBrowse);

			this.txtHostID.Text = LicenseUtils.GetMachineID();
		}

		//---------------------------
		public override void StoreEntries()
		{
			ActivationController.LicenseFilePath = this.txtPath.Text;
		}

		//---------------------------
		protected override void HandleBack(EventArgs e)
		{
			ActivateIndividualDialog dialog = new ActivateIndividualDialog();
			// The next page is built before this one closes, then shown modally against the same
			// owner, so every wizard page stays parented to the form that started it.
			this.CloseDialog();

			dialog.ShowDialog(this.Owner);
		}

		//---------------------------
		protected override void HandleNext(EventArgs e)
		{
			// Make sure the path is valid...
			if (!File.Exists(ActivationController.LicenseFilePath))
			{
				Utility.MessageBoxShow(UIContent.InvalidFileNameLong, UIContent.InvalidFileName);
				return;
			}

			try
			{
				Directory.CreateDirectory(LicenseUtils.GetLicenseFolderPath());

				string destFile = LicenseUtils.GetLicenseFilePath();

				// The case-insensitive compare skips the copy when the chosen file already is the
				// destination, which avoids copying a file onto itself.
				if (string.Compare(ActivationController.LicenseFilePath, destFile, true) != 0)
				{
					File.Copy(ActivationController.LicenseFilePath, destFile, true);
				}
				

				// Clearing the host matters because ShowActivationDialog treats a non-empty
				// license server host as a network license, so the next run starts as individual
				// unless the install is a network deployment.
				AppConfiguration.Instance.LicenseServerHost = string.Empty;
				AppConfiguration.Instance.Save();

				ActivationController.TryToFinish(this);
			}
			catch(Exception exception)
			{
				LogManager.Log(exception);
				Utility.MessageBoxShow(exception.Message, UIContent.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		//---------------------------
		protected override void HandleCancel(EventArgs e)
		{
			ActivationController.AskCancel(this, true);
		}

		//---------------------------
		private void HandleBrowse(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.AddExtension = true;

			try
			{
				// The box may hold a file path or be empty, and any exception here is ignored so
				// the browse dialog still opens.
				dialog.InitialDirectory = this.txtPath.Text;
			}
			catch
			{
			}

			dialog.Filter = string.Format("{0} (*.xml)|*.xml|{1} (*.*)|*.*", UIContent.FileDescriptionLicenses, UIContent.FileDescriptionAllFiles);
			dialog.FilterIndex = 0;

			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				this.txtPath.Text = dialog.FileName;
			}
		}
	}
}
