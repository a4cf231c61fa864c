namespace TalvoNix.API.Server
{
	using System.ServiceProcess;
	using Reflection = System.Reflection;

	static class Program
	{
		static void Main()
		{
			ServiceBase[] ServicesToRun;
			ServicesToRun = new ServiceBase[]{new APIServerService()};
			ServiceBase.Run(ServicesToRun);
		}
	}
}
