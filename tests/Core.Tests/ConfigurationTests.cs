using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.CSharp;
using TalvoNix.CommonStrings;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

namespace TalvoNix.Tests
{
    public class ConfigurationTests
    {
        private static readonly string InstallPath = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void InitializeWritesTheDefaultsAndReadsSavedSettingsBack()
        {
            string file = Path.Combine(InstallPath, Tokens.FoldersAndFiles.FileNameConfiguration);
            string schema = Path.Combine(InstallPath, Tokens.FoldersAndFiles.FileNameConfigurationSchema);
            File.Delete(file);
            File.Delete(schema);
            try
            {
                AppConfiguration.Initialize(LicenseUsage.ConfigurationTool, false, "configtest", out bool isNew);
                Assert.True(isNew);
                Assert.True(AppConfiguration.IsInitialized);

                // Read the way SqlServerUtility reads it: schema first, then the "Application" row.
                var dataSet = new DataSet();
                dataSet.ReadXmlSchema(schema);
                dataSet.ReadXml(file);
                Assert.Equal(Tokens.Database.DefaultInstanceNameEstimate, dataSet.Tables["Application"].Rows[0]["DBInstanceName"]);

                AppConfiguration.Instance.BidServerHost = "127.0.0.1";
                AppConfiguration.Instance.BidServerPort = "9123";
                AppConfiguration.Instance.SpreadsheetApplication = SpreadsheetApplication.Spreadsheet;
                AppConfiguration.Instance.Save();

                AppConfiguration.Initialize(LicenseUsage.ConfigurationTool, false, "configtest", out isNew);
                Assert.False(isNew);
                Assert.Equal("tcp://127.0.0.1:9123", AppConfiguration.Instance.BidServerConnectionString);
                Assert.Equal(SpreadsheetApplication.Spreadsheet, AppConfiguration.Instance.SpreadsheetApplication);
                Assert.True(AppConfiguration.Instance.IsStandaloneDeployment);
            }
            finally
            {
                LogManager.Close();
                File.Delete(file);
                File.Delete(schema);
            }
        }

        [Fact]
        public void UserConfigRoundTripsAndFallsBackToDefaults()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string path = Path.Combine(dir, Tokens.FoldersAndFiles.FileNameUserConfig);
            var saved = new UserConfig { Language = "fr-FR", IsMaximized = true, WindowPosition = new Rectangle(10, 20, 300, 400) };
            saved.Save(path);

            UserConfig loaded = UserConfig.Load(path);
            Assert.Equal("fr-FR", loaded.Language);
            Assert.True(loaded.IsMaximized);
            Assert.Equal(new Rectangle(10, 20, 300, 400), loaded.WindowPosition);

            // A damaged file is logged and gives the defaults.
            File.WriteAllText(path, "<UserConfig><Language>");
            UserConfig fallback = UserConfig.Load(path);
            Assert.Equal("en-US", fallback.Language);
            Assert.Equal(new Rectangle(-1, -1, 0, 0), fallback.WindowPosition);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ThreadCultureHelperSetsAndRestoresTheCulture()
        {
            CultureInfo original = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                using (new ThreadCultureHelper(true))
                {
                    Assert.Equal("en-US", Thread.CurrentThread.CurrentCulture.Name);
                    Assert.Equal("1.5", 1.5.ToString());
                }
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("-", ThreadCultureHelper.ApplicationCulture.NumberFormat.NegativeSign);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = original;
            }
        }

        [Fact]
        public void RoundersRoundHalvesUpAndHonourNegativePrecision()
        {
            Assert.Equal(3, Rounder.RegularRounder.Round(2.5, 0));
            Assert.Equal(-2, Rounder.RegularRounder.Round(-2.5, 0));
            Assert.Equal(1300, Rounder.RegularRounder.Round(1250, -2));
            Assert.Equal(1.3, Rounder.CeilingRounder.Round(1.21, 1), 10);
            Assert.Equal(1.2, Rounder.FloorRounder.Round(1.29, 1), 10);
        }

        [Fact]
        public void LanguageChoicesAreTheDefaultAndEachInstalledLanguageFolder()
        {
            string french = Path.Combine(InstallPath, "fr-FR");
            string other = Path.Combine(InstallPath, "NotALanguage");
            Directory.CreateDirectory(french);
            Directory.CreateDirectory(other);
            File.WriteAllText(Path.Combine(french, "UserInterface.resources.dll"), "");
            try
            {
                string[] ids = LanguageUtility.GetLanguageChoices().Select(choice => choice.Id).ToArray();
                Assert.Equal(new[] { "en-US", "fr-FR" }, ids);
            }
            finally
            {
                Directory.Delete(french, true);
                Directory.Delete(other, true);
            }
        }

        [Fact]
        public void AssemblyHelperLoadsTypesByName()
        {
            Assert.Equal(typeof(Rounder), AssemblyHelper.LoadTypeFromAssembly("TalvoNix", "TalvoNix.UtilityServices.Configuration.Rounder"));
            var ex = Assert.Throws<Exception>(() => AssemblyHelper.LoadTypeFromAssembly("TalvoNix", "TalvoNix.NoSuchType"));
            Assert.Contains("TalvoNix.NoSuchType", ex.Message);
        }

        /// <summary>
        /// A small program, built here, prints HostingUtils.WebSiteHost and a value its own .config
        /// gives through AssemblyHelper.OpenExeConfiguration.
        /// </summary>
        [Fact]
        public void ProgramTakesTheWssHostArgumentAndOpensItsExeConfig()
        {
            string exe = Path.Combine(InstallPath, "HostProbe.exe");
            var parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe };
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Configuration.dll");
            parameters.ReferencedAssemblies.Add(typeof(AssemblyHelper).Assembly.Location);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "class Probe { static void Main() {" +
                " System.Console.WriteLine(TalvoNix.Hosting.HostingUtils.WebSiteHost);" +
                " System.Console.WriteLine(TalvoNix.UtilityServices.Configuration.AssemblyHelper.OpenExeConfiguration().AppSettings.Settings[\"probe\"].Value); } }");
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
            File.WriteAllText(exe + ".config",
                "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"" + Tokens.EstimateAppSettingKeys.EstimateAppServerNameKey + "\" value=\"configured.example\" />" +
                "<add key=\"probe\" value=\"from-config\" /></appSettings></configuration>");

            Assert.Equal(new[] { "h1.example", "from-config" }, RunProbe(exe, "\"host=transport=wss;host=h1.example\""));
            // Only the wss transport replaces the configured name.
            Assert.Equal(new[] { "configured.example", "from-config" }, RunProbe(exe, "\"host=transport=tcp;host=h2.example\""));
        }

        private static string[] RunProbe(string exe, string arguments)
        {
            bool isMono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(isMono ? "mono" : exe, isMono ? "\"" + exe + "\" " + arguments : arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = InstallPath
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(30000));
                return output.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }
}
