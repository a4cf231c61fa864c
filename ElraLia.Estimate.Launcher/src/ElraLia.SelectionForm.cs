/*
 * Shows a dialog where the user ticks the components to install across several tabs. Every
 * checkbox change re-runs UpdateBeginInstallEnabled, so Begin Installation is enabled only while
 * something is ticked. Clicking it appends the ticked components to mSelections, sets DialogResult
 * to OK and closes the form; the caller then reads Selections. The constructor looks for SQL
 * Server instances once, and the result picks which database radio button is checked by default.
 * Cancel, Escape and Ctrl+W all close the form with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Threading;
using System.Windows.Forms;
using ElraLia.Core;

namespace ElraLia.Estimate.Launcher
{
	public partial class SelectionForm : Form
	{
		private Form mParent;
		private System.Nullable<CancellationToken> mCancel;
		/// <summary>
		/// Set only in the constructor, when an enumerated instance name matches either of the two
		/// names ignoring case; otherwise it stays false and SQL Server Express becomes the default
		/// database choice.
		/// </summary>
		private readonly bool mFoundExistingSqlServer;
		/// <summary>
		/// Filled only by btnBeginInstall_Click, so it is empty unless the form closed with OK.
		/// </summary>
		private readonly List<InstallSelections> mSelections;

		public SelectionForm(Form parent, System.Nullable<CancellationToken> cancel)
		{
			InitializeComponent();
			mParent = parent;
			mCancel = cancel;
			mSelections = new List<InstallSelections>();

			// Any enumeration failure is swallowed and leaves mFoundExistingSqlServer false, so
			// the dialog still opens.
			try
			{
				// The null-conditionals let a missing enumerator or table skip the scan; the
				// returned table is disposed after the loop.
				using (var table = SqlDataSourceEnumerator.Instance?.GetDataSources())
				{
					if (table?.Rows?.Count > 0)
					{
						foreach (DataRow dataRow in table.Rows)
						{
							var instanceName = dataRow["InstanceName"]?.ToString();
							// A null column value skips the comparison instead of throwing.
							if (instanceName != null && (instanceName.Equals("HDBID", StringComparison.InvariantCultureIgnoreCase)|| instanceName.Equals("HDTIME", StringComparison.InvariantCultureIgnoreCase)))
							{
								mFoundExistingSqlServer = true;
								// One match is enough to set the flag, so the scan stops here.
								break;
							}
						}
					}
				}
			}
			catch
			{
				// ignored.
			}

			// Lets a left-button drag on the main panel move the window, since the form has no
			// control box.
			tlpMain.MouseDown += Panel_MouseDown;
		}

		internal List<InstallSelections> Selections => mSelections;

		private void btnBeginInstall_Click(object sender, EventArgs e)
		{
			btnBeginInstall.Enabled = false;
			try
			{
				// Items are added in the order of these lines, not in tab order; for example,
				// ticking the RSMeans plugin and the Network Client gives ClientNetwork, then
				// RSMeans.
				if (cbClientNetwork.Checked) { mSelections.Add(InstallSelections.ClientNetwork); }
				if (cbServerService.Checked) { mSelections.Add(InstallSelections.ServerService); }
				if (cbLicenseServer.Checked) { mSelections.Add(InstallSelections.LicenseServer); }
				if (cbNetworkClientPortal.Checked) { mSelections.Add(InstallSelections.NetworkClientPortal); }
				if (cbClientStandalone.Checked) { mSelections.Add(InstallSelections.ClientStandalone); }
				if (cbPluginInfoMine.Checked) { mSelections.Add(InstallSelections.InfoMine); }
				if (cbPluginOnCenter.Checked) { mSelections.Add(InstallSelections.OnCenter); }
				if (cbPluginRichardson.Checked) { mSelections.Add(InstallSelections.Richardson); }
				if (cbPluginRSMeans.Checked) { mSelections.Add(InstallSelections.RSMeans); }
				if (cbPrimavera.Checked) { mSelections.Add(InstallSelections.Primavera); }
				if (cbAPIService.Checked) { mSelections.Add(InstallSelections.APIService); }
				if (cbAPIHandler.Checked) { mSelections.Add(InstallSelections.APIHandler); }
				if (cbAPIWebServices.Checked) { mSelections.Add(InstallSelections.APIWebServices); }
				if (cbSOAIntegration.Checked) { mSelections.Add(InstallSelections.SOAIntegration); }
				if (cbDataProviderService.Checked) { mSelections.Add(InstallSelections.DataProviderService); }
				if (cbSAPIntegration.Checked) { mSelections.Add(InstallSelections.SAPIntegration); }
				if (cbTimesheetCollector.Checked) { mSelections.Add(InstallSelections.TimesheetCollector); }
				if (cbTimesheetSyncHandler.Checked) { mSelections.Add(InstallSelections.TimesheetSyncHandler); }

				// Setting DialogResult closes a modally shown form; Close is still called here.
				DialogResult = DialogResult.OK;
				Close();
			}
			finally
			{
				btnBeginInstall.Enabled = true;
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			btnCancel.Enabled = false;
			try
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			finally
			{
				btnCancel.Enabled = true;
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape and Ctrl+W both cancel, and the key is still passed to the base handler
			// afterwards.
			if (keyData == Keys.Escape || keyData == (Keys.W | Keys.Control))
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void Panel_MouseDown(object sender, EventArgs e)
		{
			// The cast assumes this handler is attached only to MouseDown, as the constructor
			// does.
			if (((MouseEventArgs)e).Button == MouseButtons.Left)
			{
				// Releasing mouse capture and then posting a caption button-down message makes
				// Windows start its own window drag.
				Win32.ReleaseCapture();
				Win32.SendMessage(Handle, 161 /*WM_NCLBUTTONDOWN*/, new IntPtr(2)/*HT_CAPTION*/, IntPtr.Zero);
			}
		}

		private void cbClientStandalone_CheckedChanged(object sender, EventArgs e)
		{
			// Both database radio buttons follow the checkbox's enabled state. The default is
			// re-applied on every toggle, including unchecking, so any earlier radio choice is
			// overwritten. For example, if a matching instance was found, the existing-server
			// option becomes checked again.
			rbSqlServerExpressStandalone.Enabled = cbClientStandalone.Checked;
			rbUseExistingSqlServerStandalone.Enabled = rbSqlServerExpressStandalone.Enabled;
			if (mFoundExistingSqlServer)
			{
				rbUseExistingSqlServerStandalone.Checked = true;
			}
			else
			{
				rbSqlServerExpressStandalone.Checked = true;
			}

			UpdateBeginInstallEnabled();
		}

		private void cbServer_CheckedChanged(object sender, EventArgs e)
		{
			// Mirrors the standalone handler for the server tab's database options, with the same
			// reset of the radio choice on every toggle.
			rbSqlServerExpressServer.Enabled = cbServerService.Checked;
			rbUseExistingSqlServerServer.Enabled = rbSqlServerExpressServer.Enabled;
			if (mFoundExistingSqlServer)
			{
				rbUseExistingSqlServerServer.Checked = true;
			}
			else
			{
				rbSqlServerExpressServer.Checked = true;
			}

			UpdateBeginInstallEnabled();
		}

		/// <summary>
		/// This handler and the ones below it only recompute whether installation can begin.
		/// </summary>
		private void cbClientNetwork_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbLicenseServer_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbNetworkClientPortal_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbPluginInfoMine_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbPluginOnCenter_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbPluginRichardson_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbPluginRSMeans_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbPrimavera_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbAPIService_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbAPIHandler_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}
		
		private void cbAPIWebServices_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbSOAIntegration_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbDataProvider_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbSAPIntegration_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbTimesheetCollector_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void cbTimesheetSyncHandler_CheckedChanged(object sender, EventArgs e)
		{
			UpdateBeginInstallEnabled();
		}

		private void UpdateBeginInstallEnabled()
		{
			// Enabled if any of the 18 component checkboxes is ticked. The radio buttons are not
			// counted, and clearing the last ticked box disables the button again.
			btnBeginInstall.Enabled = cbClientStandalone.Checked || cbLicenseServer.Checked || cbClientNetwork.Checked || cbServerService.Checked ||
			                          cbNetworkClientPortal.Checked || cbPluginInfoMine.Checked || cbPluginOnCenter.Checked || cbPluginRichardson.Checked ||
			                          cbPluginRSMeans.Checked || cbPrimavera.Checked || cbAPIService.Checked || cbAPIHandler.Checked || cbAPIWebServices.Checked || cbSOAIntegration.Checked || cbDataProviderService.Checked || cbSAPIntegration.Checked
			                          || cbTimesheetCollector.Checked || cbTimesheetSyncHandler.Checked;
		}
	}
}
