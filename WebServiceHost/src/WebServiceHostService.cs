using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using TalvoNix.AppInitializationServices;
using TalvoNix.JobServices;
using TalvoNix.MainInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.WebServiceHost
{
	/// <summary>
	/// The BID-BUILD Web Server service: reads Configuration.xml beside it (jobs folder, log), starts
	/// the factories as Estimate does, then opens a ServiceHost for each type of the HostedServices
	/// section, with the endpoints of its system.serviceModel.
	/// </summary>
	public class WebServiceHostService : ServiceBase
	{
		public static readonly string ServiceFullName = "BID-BUILD Web Server";
		public static readonly string ServiceDisplayName = "ElraLia Estimate Web Server";

		private const string kApplicationName = "BID*BUILD Web Server";
		private const string kLogFileName = "BidBuildWebServer";
		private const string kHostedServicesSection = "HostedServices";

		private readonly List<ServiceHost> mHosts = new List<ServiceHost>();

		public WebServiceHostService()
		{
			this.ServiceName = ServiceFullName;
		}

		/// <summary>
		/// Any failure is logged and stops the start, closing the hosts already open.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			try
			{
				UIHelper.DisableUserInteraction();
				bool requiresInstall;
				ApplicationInitializer.Configure(kApplicationName, kLogFileName, LicenseUsage.BidActive, false, args, out requiresInstall);
				Startup.InitializeFactories();

				var section = (HostedServicesSection)ConfigurationManager.GetSection(kHostedServicesSection);
				foreach (ServiceTypeElement serviceType in section.ServiceTypes)
				{
					var host = new ServiceHost(Type.GetType(serviceType.Name, true));
					mHosts.Add(host);
					host.Open();
					LogManager.Log(Level.Info, "{0} open on {1}", serviceType.Name, string.Join(", ", host.Description.Endpoints.Select(endpoint => endpoint.Address.ToString())));
				}
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
				OnStop();
				throw;
			}
		}

		protected override void OnShutdown()
		{
			this.OnStop();
		}

		protected override void OnStop()
		{
			foreach (ServiceHost host in mHosts)
			{
				try
				{
					host.Close();
				}
				catch (Exception ex)
				{
					LogManager.Log(ex);
					host.Abort();
				}
			}
			mHosts.Clear();
			LogManager.Close();
		}
	}
}
