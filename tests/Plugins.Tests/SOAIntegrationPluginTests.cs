using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using TalvoNix.NetworkServices.Common;
using TalvoNix.PluginServices;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>The SOA service stand-in and a server whose .config holds a complete, enabled integration.</summary>
	public class ConfiguredPluginServer : IDisposable
	{
		public readonly SoaServiceStandIn Soa;
		public readonly PluginServerProcess Server;

		public ConfiguredPluginServer()
		{
			int soaPort = PluginServerProcess.FreePort();
			Soa = new SoaServiceStandIn(soaPort);
			Server = new PluginServerProcess("<add key=\"SOAIntegrationEnabled\" value=\"True\" />",
				"<SOAIntegration><interfaces>" +
				"<interface name=\"Export\"><userInterface><menuItem caption=\"Send to ERP\" location=\"Report\" /><submissionMessage value=\"Sent.\" />" +
				"<confirmationMessage text=\"Send it?\" title=\"Confirm\" /></userInterface>" +
				"<relationships><add name=\"CurrencyRef\" includeInJob=\"true\" /><add name=\"Vendor\" includeInline=\"true\" /></relationships>" +
				"<validationMethods><add assembly=\"Checks\" qualifiedType=\"Checks.Estimate\" method=\"Validate\" /></validationMethods></interface>" +
				"<interface name=\"Other\"><userInterface><menuItem caption=\"Other\" location=\"Job\" /><submissionMessage value=\"Done.\" />" +
				"<confirmationMessage text=\"Go?\" title=\"Other\" /></userInterface></interface>" +
				"</interfaces></SOAIntegration>", soaPort);
		}

		public void Dispose()
		{
			Server.Dispose();
			Soa.Dispose();
		}
	}

	public class SOAIntegrationPluginTests : IClassFixture<ConfiguredPluginServer>
	{
		private readonly ConfiguredPluginServer mFixture;

		public SOAIntegrationPluginTests(ConfiguredPluginServer fixture)
		{
			mFixture = fixture;
		}

		[Fact]
		public void ServerLoadsThePluginAndAnswersFromItsConfig()
		{
			PluginServerProcess server = mFixture.Server;

			Assert.Equal(true, server.Call("IsSOAIntegrationEnabled"));
			var ui = (Dictionary<string, Dictionary<string, string>>)server.Call("GetUserInterfaceConfiguration");
			Assert.Equal(new[] { "Export", "Other" }, ui.Keys.ToArray());
			Assert.Equal("Send to ERP", ui["Export"]["MenuItemCaption"]);
			Assert.Equal("Confirm", ui["Export"]["ConfirmationMessageTitle"]);
			Assert.Equal(new[] { "Checks|Checks.Estimate|Validate" }, ((Dictionary<string, List<string>>)server.Call("GetValidationMethodConfiguration"))["Export"]);
			Assert.Equal(new[] { "Vendor" }, server.Call("GetRelationshipsToIncludeInline", "Export"));
			Assert.Equal(new[] { "CurrencyRef" }, server.Call("GetRelationshipsToIncludeInJob", "Export"));
		}

		[Fact]
		public void RelationshipsOfAnUnknownInterfaceAreRefused()
		{
			Exception refusal = Assert.ThrowsAny<Exception>(() => mFixture.Server.Call("GetRelationshipsToIncludeInJob", "Missing"));

			Assert.IsType<InvalidOperationException>(refusal.GetBaseException());
		}

		[Fact]
		public void SubmitIntegrationRequestExportsThroughTheConfiguredService()
		{
			Assert.Null(mFixture.Server.Call("SubmitIntegrationRequest", "J1", "Export"));

			Assert.True(mFixture.Soa.WaitForExport("J1", "Export"));
		}

		[Fact]
		public void RefusedExportReachesTheServersLog()
		{
			mFixture.Server.Call("SubmitIntegrationRequest", "FailJob7", "Export");

			// The plug-in's own catch logs the refusal that came back through the server (its stack
			// names SubmitIntegrationRequest); Mono's WCF gives a generic fault text.
			Assert.True(mFixture.Server.LogContains("ServerPlugin.SubmitIntegrationRequest"));
		}
	}

	public class SOAIntegrationDefaultsTests
	{
		[Fact]
		public void IncompleteSectionIsCompletedWithDefaultsAndTheIntegrationStaysDisabled()
		{
			using (var server = new PluginServerProcess("<add key=\"SOAIntegrationEnabled\" value=\"True\" />",
				"<SOAIntegration><interfaces><interface name=\"Mine\"><userInterface><menuItem caption=\"My caption\" /></userInterface></interface></interfaces></SOAIntegration>",
				PluginServerProcess.FreePort()))
			{
				Assert.Equal(false, server.Call("IsSOAIntegrationEnabled"));

				XDocument config = XDocument.Load(server.ConfigPath);
				XElement face = config.Root.Element("SOAIntegration").Element("interfaces").Elements("interface").Single();
				Assert.Equal("Mine", (string)face.Attribute("name"));
				XElement ui = face.Element("userInterface");
				Assert.Equal("My caption", (string)ui.Element("menuItem").Attribute("caption"));
				Assert.Equal("Report", (string)ui.Element("menuItem").Attribute("location"));
				Assert.Equal("Confirm Integration Request", (string)ui.Element("confirmationMessage").Attribute("title"));
				Assert.Equal("CurrencyRef", (string)face.Element("relationships").Element("add").Attribute("name"));
			}
		}

		[Fact]
		public void NetworkInstallLoadsConsumersOnlyFromPluginsServer()
		{
			AppConfiguration.ForceNetworkMode(null);

			IRequestConsumer[] server = LoadCopy("Plugins-Server");
			IRequestConsumer[] client = LoadCopy("Plugins-Client");

			Assert.Equal(new[] { "SOAIntegrationRequest", "SOAIntegrationService.ISOAIntegrationService" }, server.SelectMany(c => c.GetTypesConsumed()).OrderBy(t => t).ToArray());
			Assert.Equal("Plugins-Client", PluginManager.PluginFolder);
			Assert.Empty(client);
			foreach (IRequestConsumer consumer in server)
				consumer.Shutdown(1000);
		}

		private static IRequestConsumer[] LoadCopy(string pluginFolder)
		{
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pluginFolder);
			Directory.CreateDirectory(folder);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOAIntegrationServerPlugin.dll"), Path.Combine(folder, "SOAIntegrationServerPlugin.dll"), true);
			return PluginManager.LoadRequestConsumers(pluginFolder);
		}
	}
}
