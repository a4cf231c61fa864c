/*
 * Registers the service with Windows at install time, running it as LocalSystem and starting it
 * automatically.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;


namespace TalvoNix.API.Server
{
	/// <summary>
	/// This class is used by the installer.
	/// </summary>
	[RunInstaller(true)]
	public class APIServerServiceInstaller : System.Configuration.Install.Installer
	{
		private ServiceProcessInstaller mServiceProcessInstaller;
		private ServiceInstaller mServiceInstaller;

		public APIServerServiceInstaller()
		{
			this.mServiceProcessInstaller = new ServiceProcessInstaller();
			// LocalSystem needs no credentials, which is why the username and password are null.
			this.mServiceProcessInstaller.Account = ServiceAccount.LocalSystem;
			this.mServiceProcessInstaller.Password = null;
			this.mServiceProcessInstaller.Username = null;

			this.mServiceInstaller = new ServiceInstaller();
			this.mServiceInstaller.Description = APIServerService.ServiceDescription;
			this.mServiceInstaller.DisplayName = APIServerService.ServiceDisplayName;
			// Taken from APIServerService so the installed name matches the ServiceName set in
			// that class's constructor.
			this.mServiceInstaller.ServiceName = APIServerService.ServiceFullName;
			this.mServiceInstaller.StartType = ServiceStartMode.Automatic;

			// Both installers run together: the process installer supplies the account and the
			// service installer registers the service entry.
			this.Installers.AddRange(new System.Configuration.Install.Installer[] { this.mServiceProcessInstaller, mServiceInstaller });
		}

	} //APIServerServiceInstaller
}
