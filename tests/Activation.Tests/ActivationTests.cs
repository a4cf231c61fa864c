using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TalvoNix.ActivationServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

namespace TalvoNix.Tests
{
	public class ActivationTests : IDisposable
	{
		public ActivationTests()
		{
			File.Delete(LicenseUtils.GetLicenseFilePath());
		}

		public void Dispose()
		{
			File.Delete(LicenseUtils.GetLicenseFilePath());
			SetController("ProxyAddress", string.Empty);
			SecurityManager.Instance.RefreshLicense();
		}

		private static void SetController(string name, object value)
		{
			typeof(ActivationController).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		}

		[Theory]
		[InlineData(false, typeof(ActivateStartDialog))]
		[InlineData(true, typeof(ActivateIndividualDialog))]
		public void ShowActivationDialog_OpensTheFirstPageAndCancelAsksFirst(bool isLicenseServerActivation, Type firstPage)
		{
			var texts = new List<string>();
			Type shown = null;
			UiDriver.Run(() => ActivationController.ShowActivationDialog(null, isLicenseServerActivation),
				f => { shown = f.GetType(); UiDriver.Click(f, "btnCancel"); return true; },
				UiDriver.AnswerMessageBox(texts, DialogResult.Yes));

			Assert.Equal(firstPage, shown);
			Assert.StartsWith("Cancel Activation?: ", texts[0]);
		}

		private static Func<Form, bool> EnterSerialNumberAndNext()
		{
			return f =>
			{
				string[] parts = { "1111", "2222", "3333", "4444" };
				for (int i = 0; i < parts.Length; i++)
				{
					UiDriver.Get<TextBox>(f, "txtSerialNumber" + (i + 1)).Text = parts[i];
				}
				UiDriver.Click(f, "btnNext");
				return true;
			};
		}

		private static Func<Form, bool> RecordStatusWhenDone(Action<string> record)
		{
			return f =>
			{
				if (UiDriver.IsMessageBox(f) || UiDriver.Get<Button>(f, "btnNext").Text != UIContent.Retry)
				{
					return false;
				}
				record(UiDriver.Get<Label>(f, "lblStatus").Text);
				f.Close();
				return true;
			};
		}

		[Fact]
		public void InternetActivation_WritesTheLicenceFileAndFindsItInvalid()
		{
			const string licence = "<License><Serial>1111-2222-3333-4444</Serial></License>";
			using (var endpoint = new SoapEndpoint(licence))
			{
				SetController("ProxyAddress", "127.0.0.1");
				SetController("ProxyPort", endpoint.Port);
				var texts = new List<string>();
				string status = null;
				var page = new ActivateInternetDialog();
				UiDriver.Run(() => page.ShowDialog(), EnterSerialNumberAndNext(),
					UiDriver.AnswerMessageBox(texts, DialogResult.OK), RecordStatusWhenDone(s => status = s));

				Assert.Contains("<productKey>1111-2222-3333-4444</productKey>", endpoint.LastRequest);
				Assert.Contains("<machineID>" + LicenseUtils.GetMachineID() + "</machineID>", endpoint.LastRequest);
				Assert.Equal(licence, File.ReadAllText(LicenseUtils.GetLicenseFilePath()));
				Assert.Contains(UIContent.SuccessExclamation, status);
				Assert.Equal("Invalid License: " + SecurityManager.Instance.GetLicenseError(), texts[0]);
				Assert.Contains("is not valid", texts[0]);
			}
		}

		[Fact]
		public void InternetActivation_ShowsAnErrorReplyAndWritesNoLicence()
		{
			using (var endpoint = new SoapEndpoint("ERROR: the serial number is not known."))
			{
				SetController("ProxyAddress", "127.0.0.1");
				SetController("ProxyPort", endpoint.Port);
				string status = null;
				var page = new ActivateInternetDialog();
				UiDriver.Run(() => page.ShowDialog(), EnterSerialNumberAndNext(), RecordStatusWhenDone(s => status = s));

				Assert.Contains("ERROR: the serial number is not known.", status);
				Assert.DoesNotContain(UIContent.SuccessExclamation, status);
				Assert.False(File.Exists(LicenseUtils.GetLicenseFilePath()));
			}
		}

		[Fact]
		public void ImportFile_CopiesTheFileThenRefusesItAsInvalid()
		{
			string source = Path.Combine(Path.GetTempPath(), "activation-test-licence.xml");
			File.WriteAllText(source, "<License><Serial>5555-6666-7777-8888</Serial></License>");
			var texts = new List<string>();
			var page = new ActivateImportFileDialog();
			Func<Form, bool> next(string path) => f =>
			{
				if (UiDriver.IsMessageBox(f))
				{
					return false;
				}
				UiDriver.Get<TextBox>(f, "txtPath").Text = path;
				UiDriver.Click(f, "btnNext");
				return true;
			};
			UiDriver.Run(() => page.ShowDialog(),
				next(source + ".missing"), UiDriver.AnswerMessageBox(texts, DialogResult.OK),
				next(source), UiDriver.AnswerMessageBox(texts, DialogResult.OK),
				f => { f.Close(); return true; });

			Assert.Equal(UIContent.InvalidFileName + ": " + UIContent.InvalidFileNameLong, texts[0]);
			Assert.Equal(File.ReadAllText(source), File.ReadAllText(LicenseUtils.GetLicenseFilePath()));
			Assert.StartsWith("Invalid License: ", texts[1]);
			Assert.Contains("is not valid", texts[1]);
		}

		[Fact]
		public void NetworkActivation_SavesTheLicenceServerThenTheServerRefuses()
		{
			var texts = new List<string>();
			string hostAfterBadPort = null;
			var page = new ActivateNetworkDialog();
			Func<Form, bool> next(string port) => f =>
			{
				if (UiDriver.IsMessageBox(f))
				{
					return false;
				}
				hostAfterBadPort = hostAfterBadPort ?? AppConfiguration.Instance.LicenseServerHost;
				UiDriver.Get<TextBox>(f, "txtHostName").Text = "licence-host";
				UiDriver.Get<TextBox>(f, "txtPortNumber").Text = port;
				UiDriver.Click(f, "btnNext");
				return true;
			};
			try
			{
				UiDriver.Run(() => page.ShowDialog(),
					next("99999"), UiDriver.AnswerMessageBox(texts, DialogResult.OK),
					f => { hostAfterBadPort = AppConfiguration.Instance.LicenseServerHost; return true; },
					next(""), UiDriver.AnswerMessageBox(texts, DialogResult.OK),
					f => { f.Close(); return true; });

				Assert.Equal(UIContent.InvalidPort + ": " + UIContent.InvalidPortLong, texts[0]);
				Assert.Equal(string.Empty, hostAfterBadPort);
				Assert.Equal("licence-host", AppConfiguration.Instance.LicenseServerHost);
				Assert.Equal("8010", AppConfiguration.Instance.LicenseServerPort);
				string saved = File.ReadAllText(Path.Combine(AppConfiguration.Instance.InstallPath, "Configuration.xml"));
				Assert.Contains("<LicenseServerHost>licence-host</LicenseServerHost>", saved);
				Assert.Equal("Invalid License: The licence server licence-host:8010 refused the request: it holds no valid licence.", texts[1]);
			}
			finally
			{
				AppConfiguration.Instance.LicenseServerHost = string.Empty;
				AppConfiguration.Instance.Save();
				SetController("NetworkHostName", string.Empty);
			}
		}

		[Fact]
		public void SecurityManager_RefusesCheckOutWithTheLicenceError()
		{
			string message;
			Assert.False(SecurityManager.Instance.CheckOut(out message, ModuleFlags.AccountingInterface | ModuleFlags.EmploymentTracking));
			Assert.Equal("No licence file was found at " + LicenseUtils.GetLicenseFilePath() + ".", message);
			Assert.False(SecurityManager.Instance.CheckOut(out message));
			Assert.False(SecurityManager.Instance.HasModule(ModuleFlags.Resource));
		}
	}
}
