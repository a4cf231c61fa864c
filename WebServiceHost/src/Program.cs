using System.ServiceProcess;

namespace TalvoNix.WebServiceHost
{
	/// <summary>
	/// HDWebServiceHost.exe: runs the web service host as a Windows service (under Mono, mono-service).
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			ServiceBase.Run(new ServiceBase[] { new WebServiceHostService() });
		}
	}
}
