using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Microsoft.CSharp;
using TalvoNix.SAPWebServices;
using TalvoNix.WebServices;
using Xunit;

namespace TalvoNix.Tests
{
    /// <summary>
    /// The SAP integration service as the web-service host runs it: a small host program, built
    /// here, opens a ServiceHost for QueuedSAPIntegrationService from its own .config (address on
    /// 127.0.0.1, SAP log endpoints pointing at the test's stand-in).
    /// </summary>
    [Collection("SAP log ports")]
    public class QueuedServiceTests
    {
        private const string kHostSource =
            "class Host { static void Main(string[] args) {" +
            " if (args.Length > 0) { System.Console.WriteLine(TalvoNix.SAPWebServices.SAPLogger.GetSAPLogger().GetType().FullName); return; }" +
            // Mono's WCF fills its cache of configured contracts without a lock: one client made
            // before serving keeps two first requests from racing on it.
            " new TalvoNix.SAPWebServices.Log.Write._TORRITEC_MSG_v2_LOGGINGClient().Abort();" +
            " var host = new System.ServiceModel.ServiceHost(typeof(TalvoNix.SAPWebServices.QueuedSAPIntegrationService));" +
            " host.Open(); System.Console.WriteLine(\"open\"); System.Console.ReadLine(); host.Close(); } }";

        private const string kHostConfig =
            "<?xml version=\"1.0\"?><configuration><appSettings>{0}" +
            "<add key=\"SAPUserName\" value=\"sapuser\" /><add key=\"SAPPassword\" value=\"sappass\" />" +
            "<add key=\"LogPollIntervalInSeconds\" value=\"1\" /><add key=\"LogPollTimeoutInMinutes\" value=\"1\" /></appSettings>" +
            "<system.serviceModel><bindings><basicHttpBinding><binding name=\"PIBinding\"><security mode=\"TransportCredentialOnly\">" +
            "<transport clientCredentialType=\"Basic\" /></security></binding></basicHttpBinding></bindings><behaviors><serviceBehaviors><behavior name=\"SAPIntegration\" /></serviceBehaviors></behaviors>" +
            "<services><service name=\"TalvoNix.SAPWebServices.QueuedSAPIntegrationService\" behaviorConfiguration=\"SAPIntegration\">" +
            "<endpoint address=\"http://127.0.0.1:18434/service/\" binding=\"basicHttpBinding\" contract=\"TalvoNix.SAPWebServices.ISAPIntegrationService\" />" +
            "</service></services><client>" +
            "<endpoint name=\"MSG\" address=\"http://127.0.0.1:18441/log/write\" binding=\"basicHttpBinding\" contract=\"_TORRITEC_MSG_v2_LOGGING\" />" +
            "<endpoint name=\"DSP\" address=\"http://127.0.0.1:18442/log/query\" binding=\"basicHttpBinding\" contract=\"_TORRITEC_DSP_v2_LOGGING\" />" +
            // The contract name as the configuration tool writes it.
            "<endpoint name=\"TalvoNix_Sync_OutPort\" address=\"http://127.0.0.1:18443/pi/sync\" binding=\"basicHttpBinding\" bindingConfiguration=\"PIBinding\" contract=\"SyncProxy.TalvoNix_Sync_Out\" />" +
            "</client></system.serviceModel></configuration>";

        private const string kWbsDeletionReply = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
            "<WBSDeletionResponse xmlns=\"http://vendor.example/pi/TALVONIX/WebServices/13.1\"><MESSAGES>" +
            "<item xmlns=\"\"><PHASE_CODE>1.2</PHASE_CODE><MESSAGE>{0} is still in use</MESSAGE><MESSAGE_V1>1.2</MESSAGE_V1></item>" +
            "</MESSAGES><WBS_ELEMENTS /></WBSDeletionResponse></s:Body></s:Envelope>";

        private static readonly System.Collections.Generic.List<Timer> mKillTimers = new System.Collections.Generic.List<Timer>();

        private static readonly string InstallPath = Path.GetDirectoryName(new Uri(typeof(QueuedServiceTests).Assembly.CodeBase).LocalPath);

        [Fact]
        public void QueuedRequestsOfAJobRunOneAfterTheOther()
        {
            string exe = BuildHost("SapServiceHost.exe", string.Empty);
            using (var sap = new SapLogServiceStandIn(18441, 18442))
            using (Process host = Start(exe, null))
            {
                Assert.Equal("open", host.StandardOutput.ReadLine());
                var factory = new ChannelFactory<ISAPIntegrationService>(new BasicHttpBinding(), "http://127.0.0.1:18434/service/");
                ISAPIntegrationService service = factory.CreateChannel();

                service.SendPayItemsForSalesOrder("J1", "SO1", Metadata("H1"));
                service.SendCostItemsForWbs("J1", false, Guid.Empty, Metadata("H2"));
                Assert.True(service.IsWbsInterfacePending("J1"));

                // Each request ends on the log (job J1 has no file here, so ERROR);
                // the second starts only once the poller has seen the first one end.
                Assert.True(sap.WaitForStatus("H2", "ERROR", 20000));
                var records = sap.Records.Select(r => r.Loghandle + " " + r.Status).ToList();
                // QUEUED is written after the request is queued, so it may follow HD PROCESSING.
                Assert.Equal(new[] { "H1 HD PROCESSING", "H1 ERROR", "H2 HD PROCESSING", "H2 ERROR" }, records.Where(r => !r.EndsWith("QUEUED")));
                Assert.Contains("H1 QUEUED", records);
                Assert.Contains("H2 QUEUED", records);

                Assert.True(WaitUntil(() => service.GetAllInterfaceQueues().Count == 0, 10000));
                Assert.False(service.IsWbsInterfacePending("J1"));
                factory.Close();
                host.StandardInput.WriteLine();
                Assert.True(host.WaitForExit(15000));
            }
        }

        /// <summary>
        /// A batch for a job with no file fails as it opens the job; the host keeps serving and the
        /// job's next request still runs.
        /// </summary>
        [Fact]
        public void AFailedRequestLeavesTheHostServingTheJobsQueue()
        {
            string exe = BuildHost("SapServiceHost.exe", string.Empty);
            using (var sap = new SapLogServiceStandIn(18441, 18442))
            using (Process host = Start(exe, null))
            {
                Assert.Equal("open", host.StandardOutput.ReadLine());
                var factory = new ChannelFactory<ISAPIntegrationService>(new BasicHttpBinding(), "http://127.0.0.1:18434/service/");
                ISAPIntegrationService service = factory.CreateChannel();

                service.SendWbsBudgetAndForecast("J1", false, Metadata("H4"), false, false, Guid.Empty, null);
                service.SendPayItemsForSalesOrder("J1", "SO1", Metadata("H5"));

                Assert.True(sap.WaitForStatus("H5", "ERROR", 20000));
                Assert.True(WaitUntil(() => service.GetAllInterfaceQueues().Count == 0, 10000));
                Assert.False(host.HasExited);
                factory.Close();
                host.StandardInput.WriteLine();
                Assert.True(host.WaitForExit(15000));
            }
        }

        /// <summary>
        /// Not queued: the call goes straight to SAP's synchronous WBS deletion, and each message SAP
        /// returns becomes the error of its phase code.
        /// </summary>
        [Fact]
        public void DeleteWbsItemsReportsSapsMessagesPerPhase()
        {
            string exe = BuildHost("SapServiceHost.exe", string.Empty);
            using (var sap = new SapLogServiceStandIn(18441, 18442))
            using (var pi = new SapPiStandIn("http://127.0.0.1:18443/pi/") { Reply = kWbsDeletionReply })
            using (Process host = Start(exe, null))
            {
                Assert.Equal("open", host.StandardOutput.ReadLine());
                var factory = new ChannelFactory<ISAPIntegrationService>(new BasicHttpBinding(), "http://127.0.0.1:18434/service/");
                ISAPIntegrationService service = factory.CreateChannel();

                var call = System.Threading.Tasks.Task.Run(() => service.DeleteWbsItems("J1", new[] { "1.1", "1.2" }, Metadata("H3")));
                Assert.True(pi.ReceiveOne(20000));
                Assert.True(call.Wait(20000));

                Assert.Equal("sapuser", pi.UserName);
                Assert.Contains(">1.1<", pi.Body);
                Assert.Contains(">J1<", pi.Body);
                Assert.Equal(new[] { "1.2" }, call.Result.Keys);
                Assert.Equal("1.2 is still in use", call.Result["1.2"]);
                Assert.Equal(new[] { "SENDING TO SAP", "ERROR" }, sap.Records.Where(r => r.Loghandle == "H3").Select(r => r.Status));
                factory.Close();
                host.StandardInput.WriteLine();
                Assert.True(host.WaitForExit(15000));
            }
        }

        [Fact]
        public void TheConfiguredLoggerTypeIsUsed()
        {
            string exe = BuildHost("SapLoggerProbe.exe", "<add key=\"SAPLogger\" value=\"TalvoNix.SAPWebServices.Common.Logging.InMemorySAPLogger, TalvoNix.SAPWebServices\" />");
            using (Process probe = Start(exe, "logger"))
            {
                Assert.Equal("TalvoNix.SAPWebServices.Common.Logging.InMemorySAPLogger", probe.StandardOutput.ReadLine());
                Assert.True(probe.WaitForExit(15000));
            }
        }

        private static NameValuePair[] Metadata(string logHandle)
        {
            return new[] { new NameValuePair("UserName", "alice"), new NameValuePair("LogHandle", logHandle) };
        }

        private static string BuildHost(string name, string appSettings)
        {
            string exe = Path.Combine(InstallPath, name);
            var parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe };
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.ServiceModel.dll");
            parameters.ReferencedAssemblies.Add(typeof(QueuedSAPIntegrationService).Assembly.Location);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, kHostSource);
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
            File.WriteAllText(exe + ".config", string.Format(kHostConfig, appSettings));
            return exe;
        }

        private static Process Start(string exe, string arguments)
        {
            bool isMono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(isMono ? "mono" : exe, (isMono ? "\"" + exe + "\" " : string.Empty) + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = InstallPath
            };
            var process = Process.Start(start);
            // Bounds every read of the tests: a hung host is ended.
            mKillTimers.Add(new Timer(state => { try { if (!process.HasExited) process.Kill(); } catch (Exception) { } }, null, 60000, Timeout.Infinite));
            return process;
        }

        private static bool WaitUntil(Func<bool> condition, int milliseconds)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end)
            {
                if (condition()) return true;
                Thread.Sleep(200);
            }
            return false;
        }
    }
}
