using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TalvoNix.JobServices;
using TalvoNix.NetworkServices.Client;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Starts BidBuildServer.exe (a copy of its folder, with Configuration.xml pointing it at
	/// 127.0.0.1 and a free port, and its FileService port set out of range so WCF opens nothing)
	/// and connects this process to it through BusinessObjectFactory.InitializeClientService.
	/// </summary>
	public class ServerProgramFixture : IDisposable
	{
		public const int Timeout = 20000;
		public readonly string Folder;
		public readonly string ConnectionString;
		private readonly Process mServer;
		private readonly List<NetworkServerProxy> mClients = new List<NetworkServerProxy>();

		public ServerProgramFixture()
		{
			Folder = Path.Combine(Path.GetTempPath(), "BidBuildServerTest_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			foreach (string file in Directory.GetFiles(FindServerFolder()))
				File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));

			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			ConnectionString = "tcp://127.0.0.1:" + port;

			File.WriteAllText(Path.Combine(Folder, "Configuration.xml"),
				"<Configuration><Application><BidServerHost>127.0.0.1</BidServerHost><BidServerPort>" + port +
				"</BidServerPort><LocalDatabasesPath>" + Path.Combine(Folder, "Jobs") + "/</LocalDatabasesPath></Application></Configuration>");
			string exeConfig = Path.Combine(Folder, "BidBuildServer.exe.config");
			File.WriteAllText(exeConfig, File.ReadAllText(exeConfig).Replace("<configuration>",
				"<configuration><configSections><section name=\"HD.ClientSync\" type=\"TalvoNix.NetworkServices.BidBuild.Server.ClientSyncConfigSection, TalvoNix.NetworkServices.BidBuild.Server\" /></configSections>" +
				"<HD.ClientSync receiveTimeout=\"00:10:00\" sendTimeout=\"00:01:00\" port=\"70000\" maxConcurrentCalls=\"10\" />"));
			Directory.CreateDirectory(Path.Combine(Folder, "ClientDownload", "BidBuild"));
			File.WriteAllText(Path.Combine(Folder, "ClientDownload", "BidBuild", "app.txt"), "client file");

			ProcessStartInfo start = new ProcessStartInfo("mono", "BidBuildServer.exe");
			start.WorkingDirectory = Folder;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			mServer = Process.Start(start);
			Task<string> listening = Task.Run(() =>
			{
				string line;
				while ((line = mServer.StandardOutput.ReadLine()) != null)
					if (line.Contains("listening on " + ConnectionString))
						return line;
				return null;
			});
			if (!listening.Wait(Timeout) || listening.Result == null)
				throw new InvalidOperationException("BidBuildServer.exe did not start listening on " + ConnectionString);

			AppConfiguration.Instance.BidServerHost = "127.0.0.1";
			AppConfiguration.Instance.BidServerPort = port.ToString();
			Bounded(() => BusinessObjectFactory.InitializeClientService(null, null));
		}

		private static string FindServerFolder()
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(dir.FullName, "BidBuildServer", "bin", "Debug");
				if (File.Exists(Path.Combine(folder, "BidBuildServer.exe")))
					return folder;
			}
			throw new FileNotFoundException("BidBuildServer/bin/Debug/BidBuildServer.exe");
		}

		public static void Bounded(Action action)
		{
			Task task = Task.Run(action);
			if (!task.Wait(Timeout))
				throw new TimeoutException();
		}

		/// <summary>Another client of the server, with its consumers registered.</summary>
		public NetworkServerProxy NewClient(params IRequestConsumer[] consumers)
		{
			NetworkServerProxy client = new NetworkServerProxy(new ConnectionString(ConnectionString));
			if (!client.Connect(Timeout))
				throw new InvalidOperationException("no connection");
			Bounded(() => client.RegisterConsumers(consumers));
			lock (mClients)
				mClients.Add(client);
			return client;
		}

		public void Dispose()
		{
			foreach (NetworkServerProxy client in mClients)
				client.Shutdown(1000);
			BusinessObjectFactory.DisconnectFromServer();
			if (!mServer.HasExited)
				mServer.Kill();
			mServer.WaitForExit(5000);
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	/// <summary>Answers the types it is given with what the function returns.</summary>
	public class FuncConsumer : BaseRequestConsumer
	{
		private readonly string[] mTypes;
		private readonly Func<IRequest, object> mAnswer;

		public FuncConsumer(Func<IRequest, object> answer, params string[] types) : base(ThreadingModel.MultiThreaded)
		{
			mTypes = types;
			mAnswer = answer;
		}

		public override string[] GetTypesConsumed() { return mTypes; }

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			response = request.CreateResponse(request.Type.Replace("Request", "Response"));
			response.Data = result = mAnswer(request);
			return true;
		}
	}
}
