using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace TalvoNix.WebServiceHost
{
	/// <summary>
	/// Registers the service (installutil) under the name the configuration tool looks for.
	/// </summary>
	[RunInstaller(true)]
	public class WebServiceHostServiceInstaller : Installer
	{
		private ServiceProcessInstaller mServiceProcessInstaller;
		private ServiceInstaller mServiceInstaller;

		public WebServiceHostServiceInstaller()
		{
			mServiceProcessInstaller = new ServiceProcessInstaller();
			mServiceProcessInstaller.Account = ServiceAccount.LocalSystem;

			mServiceInstaller = new ServiceInstaller();
			mServiceInstaller.Description = WebServiceHostService.ServiceDisplayName;
			mServiceInstaller.DisplayName = WebServiceHostService.ServiceDisplayName;
			mServiceInstaller.ServiceName = WebServiceHostService.ServiceFullName;
			mServiceInstaller.StartType = ServiceStartMode.Automatic;

			this.Installers.AddRange(new Installer[] { mServiceProcessInstaller, mServiceInstaller });
		}
	}
}
