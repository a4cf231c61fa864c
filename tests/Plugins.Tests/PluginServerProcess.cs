using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using SOAIntegrationService;
using TalvoNix.NetworkServices.Client;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Starts BidBuildServer.exe from a copy of its folder (Configuration.xml on 127.0.0.1 and a free
	/// port, FileService port out of range) with SOAIntegrationServerPlugin.dll in its Plugins-Server
	/// folder, the given appSettings and SOAIntegration section in its .config and the SOA service's
	/// client endpoint on 127.0.0.1:soaPort; then connects a client to it.
	/// </summary>
	public class PluginServerProcess : IDisposable
	{
		public const int Timeout = 20000;
		public readonly string Folder;
		public readonly NetworkServerProxy Client;
		private readonly Process mServer;

		public PluginServerProcess(string appSettings, string soaSection, int soaPort)
		{
			Folder = Path.Combine(Path.GetTempPath(), "PluginServerTest_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Folder, "Plugins-Server"));
			string serverFolder = FindFolder(Path.Combine("BidBuildServer", "bin", "Debug"), "BidBuildServer.exe");
			foreach (string file in Directory.GetFiles(serverFolder))
				File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
			File.Copy(typeof(ISOAIntegrationService).Assembly.Location, Path.Combine(Folder, "Plugins-Server", "SOAIntegrationServerPlugin.dll"));

			int port = FreePort();
			File.WriteAllText(Path.Combine(Folder, "Configuration.xml"),
				"<Configuration><Application><BidServerHost>127.0.0.1</BidServerHost><BidServerPort>" + port +
				"</BidServerPort><LocalDatabasesPath>" + Path.Combine(Folder, "Jobs") + "/</LocalDatabasesPath></Application></Configuration>");
			File.WriteAllText(ConfigPath, File.ReadAllText(ConfigPath).Replace("<configuration>",
				"<configuration><configSections><section name=\"HD.ClientSync\" type=\"TalvoNix.NetworkServices.BidBuild.Server.ClientSyncConfigSection, TalvoNix.NetworkServices.BidBuild.Server\" />" +
				"<section name=\"SOAIntegration\" type=\"SOAIntegrationService.SOAIntegrationSection, SOAIntegrationServerPlugin\" /></configSections>" +
				"<HD.ClientSync receiveTimeout=\"00:10:00\" sendTimeout=\"00:01:00\" port=\"70000\" maxConcurrentCalls=\"10\" />" +
				"<appSettings>" + appSettings + "</appSettings>" + soaSection +
				"<system.serviceModel><client><endpoint address=\"http://127.0.0.1:" + soaPort + "/soa/\" binding=\"basicHttpBinding\" contract=\"SOAIntegrationService.ISOAIntegrationService\" /></client></system.serviceModel>"));

			ProcessStartInfo start = new ProcessStartInfo("mono", "BidBuildServer.exe");
			start.WorkingDirectory = Folder;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			mServer = Process.Start(start);
			Task<bool> listening = Task.Run(() =>
			{
				string line;
				while ((line = mServer.StandardOutput.ReadLine()) != null)
					if (line.Contains("listening on tcp://127.0.0.1:" + port))
						return true;
				return false;
			});
			if (!listening.Wait(Timeout) || !listening.Result)
				throw new InvalidOperationException("BidBuildServer.exe did not start listening on port " + port);

			Client = new NetworkServerProxy(new ConnectionString("tcp://127.0.0.1:" + port));
			if (!Client.Connect(Timeout))
				throw new InvalidOperationException("no connection");
			Task registering = Task.Run(() => Client.RegisterConsumers());
			if (!registering.Wait(Timeout))
				throw new TimeoutException();
		}

		public string ConfigPath
		{
			get { return Path.Combine(Folder, "BidBuildServer.exe.config"); }
		}

		/// <summary>Sends a "SOAIntegrationRequest" naming the plug-in's method and returns the answer.</summary>
		public object Call(string methodName, params object[] args)
		{
			Request request = new Request(Client.ClientUID, "SOAIntegrationRequest", false, null, new[] { Client.ClientUID }, null, null);
			request.Data = new WorkRequest(null, methodName, null, null, args);
			return Client.Send(request, false, Timeout);
		}

		/// <summary>Waits (bounded) until the server's log holds the text.</summary>
		public bool LogContains(string text)
		{
			for (Stopwatch watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < Timeout; Thread.Sleep(200))
			{
				foreach (string log in Directory.GetFiles(Path.Combine(Folder, "Logs"), "*.log", SearchOption.AllDirectories))
				{
					using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
						if (reader.ReadToEnd().Contains(text))
							return true;
				}
			}
			return false;
		}

		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public static string FindFolder(string relative, string file)
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(dir.FullName, relative);
				if (File.Exists(Path.Combine(folder, file)))
					return folder;
			}
			throw new FileNotFoundException(Path.Combine(relative, file));
		}

		public void Dispose()
		{
			Client.Shutdown(1000);
			if (!mServer.HasExited)
				mServer.Kill();
			mServer.WaitForExit(5000);
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// Test stand-in for the SOA integration server: ISOAIntegrationService on 127.0.0.1, recording
	/// each export; a job code starting with "Fail" is refused with a fault.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class SoaServiceStandIn : ISOAIntegrationService, IDisposable
	{
		private readonly ServiceHost mHost;
		private readonly List<string> mExports = new List<string>();

		public SoaServiceStandIn(int port)
		{
			mHost = new ServiceHost(this);
			mHost.AddServiceEndpoint(typeof(ISOAIntegrationService), new BasicHttpBinding(), "http://127.0.0.1:" + port + "/soa/");
			mHost.Open();
		}

		public void ExportEstimate(string jobCode, string interfaceName)
		{
			if (jobCode.StartsWith("Fail"))
				throw new FaultException("Export refused for " + jobCode);
			lock (mExports)
			{
				mExports.Add(jobCode + "|" + interfaceName);
				Monitor.PulseAll(mExports);
			}
		}

		/// <summary>Waits (bounded) for an export of that job through that interface.</summary>
		public bool WaitForExport(string jobCode, string interfaceName)
		{
			lock (mExports)
			{
				for (Stopwatch watch = Stopwatch.StartNew(); !mExports.Contains(jobCode + "|" + interfaceName); )
				{
					int left = PluginServerProcess.Timeout - (int)watch.ElapsedMilliseconds;
					if (left <= 0)
						return false;
					Monitor.Wait(mExports, left);
				}
				return true;
			}
		}

		public void Dispose()
		{
			mHost.Close();
		}
	}
}
