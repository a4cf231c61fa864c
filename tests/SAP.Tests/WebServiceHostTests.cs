using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using TalvoNix.SAPWebServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.WebServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// HDWebServiceHost.exe as mono-service starts it, from a copy of this folder: its shipped
	/// .exe.config with the service on 127.0.0.1 and the SAP log addresses at the test's stand-in,
	/// and a Configuration.xml naming the jobs folder of these tests.
	/// </summary>
	[Collection("SAP log ports")]
	public class WebServiceHostTests
	{
		[Fact]
		public void TheHostOpensTheListedServiceOnTheJobsOfItsConfiguration()
		{
			DataTransferTests.CreateJob("SAPHOST");
			string folder = Path.Combine(Path.GetTempPath(), "WebServiceHostTest_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
			{
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			}
			File.WriteAllText(Path.Combine(folder, "Configuration.xml"),
				"<Configuration><Application><LocalDatabasesPath>" + AppConfiguration.Instance.LocalDatabasesPath + "</LocalDatabasesPath></Application></Configuration>");
			string config = Path.Combine(folder, "HDWebServiceHost.exe.config");
			File.WriteAllText(config, File.ReadAllText(config).Replace("http://localhost:8081/service/", "http://127.0.0.1:18437/service/")
				.Replace("http://MESSAGE_LOGGING_URL_NEEDS_TO_BE_CONFIGURED", "http://127.0.0.1:18441/log/write")
				.Replace("http://DISPLAY_LOGGING_URL_NEEDS_TO_BE_CONFIGURED", "http://127.0.0.1:18442/log/query"));

			var start = new ProcessStartInfo("mono-service", "--no-daemon -l:host.lock HDWebServiceHost.exe")
			{
				WorkingDirectory = folder,
				UseShellExecute = false,
				RedirectStandardOutput = true
			};
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (var sap = new SapLogServiceStandIn(18441, 18442))
			using (Process host = Process.Start(start))
			{
				try
				{
					Task<string> opened = Task.Run(() =>
					{
						string line;
						while ((line = host.StandardOutput.ReadLine()) != null && !line.Contains("open on http://127.0.0.1:18437/service/"))
						{
						}
						return line;
					});
					Assert.True(opened.Wait(60000) && opened.Result != null, "the host did not open the service");

					var factory = new ChannelFactory<ISAPIntegrationService>(new BasicHttpBinding(), "http://127.0.0.1:18437/service/");
					var metadata = new[] { new NameValuePair("UserName", "alice"), new NameValuePair("LogHandle", "H7") }.ToList();
					factory.CreateChannel().InsertOrUpdateContacts("SAPHOST", new[] { new ContactData { SelfRef = new ObjectReference("ReferenceNumber", "V300") } }, null, metadata, null);

					Assert.True(sap.WaitForStatus("H7", "SUCCESS", 30000));
					Assert.Contains("<ReferenceNumber>V300</ReferenceNumber>", File.ReadAllText(Path.Combine(AppConfiguration.Instance.LocalDatabasesPath, "SAPHOST.xml")));
					factory.Close();
				}
				finally
				{
					host.Kill();
					host.WaitForExit(15000);
					Directory.Delete(folder, true);
				}
			}
		}
	}
}
