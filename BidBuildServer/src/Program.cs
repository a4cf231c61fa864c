using System;
using System.Threading;
using TalvoNix.CommonStrings;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
	/// <summary>
	/// The BID-BUILD Server program: reads Configuration.xml beside it, starts the NetworkBidBuildServer
	/// on BidServerHost:BidServerPort, makes it this process's server proxy (so its consumers and the
	/// answers to its own requests are registered) and serves until Ctrl+C or SIGTERM.
	/// </summary>
	public static class Program
	{
		private const string kLogFileName = "BidBuildServer";

		private static ManualResetEvent mStop = new ManualResetEvent(false);

		public static int Main(string[] args)
		{
			bool isNew;
			AppConfiguration.Initialize(LicenseUsage.BidActive, false, kLogFileName, out isNew);
			AppConfiguration.ForceNetworkMode(args);

			NetworkBidBuildServer server = new NetworkBidBuildServer();
			try
			{
				BusinessObjectFactory.InitializeClientService(server, HandleBusinessObjectThreadTerminating);
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
				Console.Error.WriteLine("{0} could not listen on {1}: {2}", Tokens.Components.WindowsServiceNameServer, AppConfiguration.Instance.BidServerConnectionString, ex.Message);
				LogManager.Close();
				return 1;
			}

			Console.WriteLine("{0} listening on {1}", Tokens.Components.WindowsServiceNameServer, AppConfiguration.Instance.BidServerConnectionString);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; mStop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => mStop.Set();
			mStop.WaitOne();

			BusinessObjectFactory.DisconnectFromServer();
			LogManager.Close();
			return 0;
		}

		private static void HandleBusinessObjectThreadTerminating(Exception ex)
		{
			LogManager.Log(ex);
			mStop.Set();
		}
	}
}
