using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace TalvoNix.Tests
{
    /// <summary>
    /// The configuration tool's jobs, each run in its own process in a fake install folder (a copy
    /// of this output folder, with the services' .exe.config files), the services it finds
    /// installed being keys under SYSTEM\CurrentControlSet\Services of a file-backed registry.
    /// </summary>
    public class ConfigurationToolTests : IDisposable
    {
        private const string kServicesKey = @"SYSTEM\CurrentControlSet\Services";
        private const string kApiService = "BID-BUILD API Server";
        private const string kApiConfig = @"<configuration><HDAPI><httpConfig port=""8007"" /><tcpConfig port=""8006"" /></HDAPI></configuration>";

        private static readonly string RegistryPath = Path.Combine(Path.GetTempPath(), "configtool-registry-" + Process.GetCurrentProcess().Id);
        private readonly string mInstallPath = Path.Combine(Path.GetTempPath(), "configtool-" + Guid.NewGuid().ToString("N"));

        static ConfigurationToolTests()
        {
            // Mono keeps HKEY_LOCAL_MACHINE in files under this folder; the tool's processes inherit it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryPath);
        }

        public ConfigurationToolTests()
        {
            Directory.CreateDirectory(mInstallPath);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(mInstallPath, Path.GetFileName(file)));
            }
            File.Delete(Path.Combine(mInstallPath, "Configuration.xml"));
        }

        public void Dispose()
        {
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(kServicesKey, true))
            {
                services?.DeleteSubKeyTree(kApiService, false);
            }
            Directory.Delete(mInstallPath, true);
        }

        [Fact]
        public void OkSavesTheNetworkDatabaseAndFileSettingsToConfigurationXml()
        {
            string output = Run("ConfigTool.Tests.exe", "txtHDServerName=127.0.0.1", "txtHDServerPortNumber=9104", "txtLicServerName=127.0.0.1",
                "txtLicServerPortNumber=9110", "txtDatabaseHost=127.0.0.1", "txtDatabaseInstance=EST", "chkUseWindowsAuthentication=False",
                "txtUserName=estuser", "txtPassword=secret", "cbDefaultArchiveFormat=#1", "cbSpreadsheetApplication=#1", "nudForceSaveInterval=15");

            // No service is installed: only the tabs of the shared settings show.
            Assert.Contains("TABS=tpNetwork,tpDatabase,tpFile,tpSupport", output);
            Assert.Contains("CLOSED=True", output);
            DataRow row = ReadSettings();
            Assert.Equal("127.0.0.1", row["BidServerHost"]);
            Assert.Equal("9104", row["BidServerPort"]);
            Assert.Equal("9110", row["LicenseServerPort"]);
            Assert.Equal("mssql$EST", row["DBServiceName"]);
            Assert.Equal("estuser", row["DatabaseUser"]);
            Assert.Equal("secret", row["DatabasePassword"]);
            Assert.Equal("Mdf", row["DefaultArchiveFormat"]);
            Assert.Equal("Spreadsheet", row["SpreadsheetApplication"]);
            Assert.Equal("15", row["ForceSaveIntervalMinutes"]);
            Assert.Equal("False", row["AttachmentsEnabled"]);
        }

        [Fact]
        public void OkWritesTheApiPortsToTheApiServersExeConfig()
        {
            InstallApiServer();

            string output = Run("ConfigTool.Tests.exe", "chkEnableHttp=False", "txtTcpPort=9106");

            Assert.Contains("tpHDApi", output);
            Assert.Contains("CLOSED=True", output);
            // A protocol that is off is saved as an empty port.
            foreach (string file in new[] { "HDAPISrv.exe.config", "HDAPISrv.config" })
            {
                XElement api = XElement.Load(Path.Combine(mInstallPath, file)).Element("HDAPI");
                Assert.Equal("", (string)api.Element("httpConfig").Attribute("port"));
                Assert.Equal("9106", (string)api.Element("tcpConfig").Attribute("port"));
            }
        }

        [Fact]
        public void OkRefusesANonNumericPortWithItsMessageAndSavesNothing()
        {
            InstallApiServer();

            string output = Run("ConfigTool.Tests.exe", "txtHDServerName=10.0.0.9", "txtTcpPort=80x");

            Assert.Contains("MESSAGE=TCP port must be numeric", output);
            Assert.Contains("CLOSED=False", output);
            Assert.Equal(kApiConfig, File.ReadAllText(Path.Combine(mInstallPath, "HDAPISrv.exe.config")));
            Assert.NotEqual("10.0.0.9", ReadSettings()["BidServerHost"]);
        }

        [Fact]
        public void CreateDefaultPrimaConfigWritesTheSchedulingServersDefaultsAndOpensTheDialog()
        {
            string config = Path.Combine(mInstallPath, "HDPrimaSrv.exe.config");

            // The dialog stays open after writing the file: wait for the file, then end the program.
            Run("TalvoNix.ConfigurationTool.exe", () => File.Exists(config) && new FileInfo(config).Length > 0, "/createdefaultprimaconfig");

            XElement java = XElement.Load(config).Element("jnbridge").Element("dotNetToJavaConfig");
            Assert.Equal("-Xmx512m", (string)java.Attribute("jvmOptions.1"));
            Assert.Equal("-Xrs", (string)java.Attribute("jvmOptions.2"));
            Assert.NotNull(XElement.Load(config).Element("PrimaveraIntegrationServerConfig").Element("instanceConfig"));
            Assert.True(File.Exists(Path.Combine(mInstallPath, "HDPrimaSrv.config")));
        }

        [Fact]
        public void SetMemorySavesTheJavaMemoryAndEndsTheProgram()
        {
            Run("TalvoNix.ConfigurationTool.exe", "/setmemory=1024");

            XElement java = XElement.Load(Path.Combine(mInstallPath, "HDPrimaSrv.exe.config")).Element("jnbridge").Element("dotNetToJavaConfig");
            Assert.Equal("-Xmx1024m", (string)java.Attribute("jvmOptions.1"));
        }

        [Fact]
        public void TheDialogOpensWhenTheStoredJavaMemoryIsBlank()
        {
            const string primaveraService = "BID-BUILD Primavera Integration Server";
            Registry.LocalMachine.CreateSubKey(kServicesKey + @"\" + primaveraService).Close();
            File.WriteAllText(Path.Combine(mInstallPath, "HDPrimaSrv.exe.config"),
                @"<configuration><configSections /><jnbridge><dotNetToJavaConfig jvmOptions.1="""" /></jnbridge></configuration>");
            try
            {
                Assert.Contains("tpPrimaveraIntegration", Run("ConfigTool.Tests.exe"));
            }
            finally
            {
                using (RegistryKey services = Registry.LocalMachine.OpenSubKey(kServicesKey, true))
                {
                    services.DeleteSubKeyTree(primaveraService, false);
                }
            }
        }

        [Fact]
        public void OkRefusesABlankCustomJavaMemoryAndSavesNothing()
        {
            const string primaveraService = "BID-BUILD Primavera Integration Server";
            const string primaConfig = @"<configuration><configSections /><jnbridge><dotNetToJavaConfig jvmOptions.1=""-Xmx1000m"" /></jnbridge></configuration>";
            Registry.LocalMachine.CreateSubKey(kServicesKey + @"\" + primaveraService).Close();
            File.WriteAllText(Path.Combine(mInstallPath, "HDPrimaSrv.exe.config"), primaConfig);
            try
            {
                // The stored 1000 MB opens in custom mode; the box is emptied before OK.
                string output = Run("ConfigTool.Tests.exe", "txtCustomMemoryVal=");

                Assert.Contains("MESSAGE=The value for Java Maximum Memory Custom Value must fit these conditions:", output);
                Assert.Contains("CLOSED=False", output);
                Assert.Equal(primaConfig, File.ReadAllText(Path.Combine(mInstallPath, "HDPrimaSrv.exe.config")));
            }
            finally
            {
                using (RegistryKey services = Registry.LocalMachine.OpenSubKey(kServicesKey, true))
                {
                    services.DeleteSubKeyTree(primaveraService, false);
                }
            }
        }

        private void InstallApiServer()
        {
            Registry.LocalMachine.CreateSubKey(kServicesKey + @"\" + kApiService).Close();
            File.WriteAllText(Path.Combine(mInstallPath, "HDAPISrv.exe.config"), kApiConfig);
        }

        private DataRow ReadSettings()
        {
            var settings = new DataSet();
            settings.ReadXml(Path.Combine(mInstallPath, "Configuration.xml"));
            return settings.Tables["Application"].Rows[0];
        }

        private string Run(string program, params string[] args)
        {
            return Run(program, null, args);
        }

        /// <summary>
        /// Runs the program under Mono in the fake install folder until it ends, or until done
        /// holds (the program is then ended); at most a minute.
        /// </summary>
        private string Run(string program, Func<bool> done, params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(mInstallPath, program) + "\" " + string.Join(" ", args.Select(arg => "\"" + arg + "\"")))
            {
                WorkingDirectory = mInstallPath,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                DateTime deadline = DateTime.UtcNow.AddMinutes(1);
                while (!process.WaitForExit(200))
                {
                    if ((done != null && done()) || DateTime.UtcNow > deadline)
                    {
                        Thread.Sleep(500);
                        process.Kill();
                        process.WaitForExit(10000);
                        break;
                    }
                }
                Assert.True(DateTime.UtcNow <= deadline, "The program did not finish: " + output.Result + errors.Result);
                return output.Result + errors.Result;
            }
        }
    }
}
