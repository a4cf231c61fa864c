using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.ServiceProviders.BidBuild;
using TalvoNix.ServiceProviders.Common;
using TalvoNix.ServiceProviders.CostAccountDetailXmlImport;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Xunit;
using Record = TalvoNix.ServiceProviders.BidBuild.Record;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
    /// <summary>
    /// The main window the plugin menu goes into: a menu strip with the "rpAction" page.
    /// </summary>
    public class TestMainWindow : Form
    {
        public TestMainWindow()
        {
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Action") { Name = "rpAction" });
            Controls.Add(menu);
            MainMenuStrip = menu;
        }
    }

    /// <summary>
    /// The consumer of "ImportJT" requests: records each request XML and answers with one deleted
    /// record per tracking detail of the request's Delete operations.
    /// </summary>
    [HDServiceTag("ImportJT", "Test consumer")]
    public class TestConsumer : HDServiceConsumer
    {
        public static readonly List<string> Requests = new List<string>();

        public TestConsumer()
        {
            RegisterCallback("ImportJT", Consume);
        }

        public override string[] ServiceTypes
        {
            get { return new[] { "ImportJT" }; }
        }

        private string Consume(IHDServiceRequest request, string xmlIn, string providerName, object context)
        {
            Requests.Add(xmlIn);
            XElement root = ResponseXmlBuilder.GetRootXml(null, null);
            XElement jobs = new XElement("Jobs");
            foreach (XElement job in XElement.Parse(xmlIn).Element("Jobs").Elements("Job"))
            {
                CompleteJobStatus status = new CompleteJobStatus();
                foreach (XElement detail in job.Elements("Delete").Elements("TrackingDetail"))
                {
                    status.AddRecord(Operation.Delete, new Record("TrackingDetail", Guid.NewGuid(), null, null, detail.Element("Start").Value, providerName));
                }
                jobs.Add(new XElement("Job", new XAttribute("Code", job.Attribute("Code").Value), status.GetXml()));
            }
            root.Add(jobs);
            return ResponseXmlBuilder.ToUTF8(root);
        }
    }

    /// <summary>
    /// Puts each "ImportJT" provider on the main window's menu.
    /// </summary>
    public class TestContextManager : HDServiceContextManager<TestConsumer>
    {
        public TestContextManager()
        {
        }

        public override TalvoNix.SecurityServices.Action[] CreateMenu(string serviceType, string actionIdentifier, string actionCaption, params ModuleFlags[] flags)
        {
            return new[] { ProviderHostTests.CreateAction(typeof(TestMainWindow), actionIdentifier) };
        }
    }

    /// <summary>
    /// 007's provider, keeping the responses the host hands back to it.
    /// </summary>
    public class RecordingImport : CostAccountDetailXmlImport
    {
        public readonly List<string> Responses = new List<string>();

        public override bool ProcessResponseXml(string responseXml)
        {
            Responses.Add(responseXml);
            return true;
        }
    }

    public class ProviderHostTests
    {
        private static readonly string InstallPath = AppConfiguration.Instance.InstallPath;
        private static bool mLoaded;

        private const string kJobXml =
            "<HD><Jobs><Job Code=\"J1\"><CreateOrUpdate>" +
            "<TrackingDetail><Start>2026-01-05</Start><End>2026-01-11</End>" +
            "<TrackingItemRef><Key Name=\"Code\" Value=\"100\" /></TrackingItemRef><Quantity>8</Quantity></TrackingDetail>" +
            "</CreateOrUpdate></Job></Jobs></HD>";

        internal static TalvoNix.SecurityServices.Action CreateAction(Type typeOfConsumer, string identifier)
        {
            return ActionRepository.Instance.GetAction(typeOfConsumer, identifier);
        }

        /// <summary>
        /// As the program's start does: 007's provider in InstallPath\ServiceProviders, this
        /// assembly (consumer and context manager) in InstallPath\ServiceConsumers, then the loader.
        /// </summary>
        private static void LoadPlugins()
        {
            if (!mLoaded)
            {
                CopyInto("ServiceProviders", typeof(CostAccountDetailXmlImport).Assembly.Location);
                CopyInto("ServiceConsumers", typeof(TestConsumer).Assembly.Location);
                HDServiceProviderLoader.LoadProvidersAndConsumers(true);
                mLoaded = true;
            }
        }

        private static void CopyInto(string folder, string file)
        {
            string directory = Path.Combine(InstallPath, folder);
            Directory.CreateDirectory(directory);
            File.Copy(file, Path.Combine(directory, Path.GetFileName(file)), true);
        }

        /// <summary>
        /// Runs work while a timer handles the first window of type T to open (or gives up after
        /// 10 s); returns whether one opened.
        /// </summary>
        private static bool WhileWindowOpens<T>(System.Action work, Action<T> handle) where T : Form
        {
            bool opened = false;
            int ticks = 0;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        timer.Stop();
                        opened = true;
                        handle(form);
                    }
                    else if (++ticks > 200)
                    {
                        timer.Stop();
                    }
                };
                timer.Start();
                work();
            }
            return opened;
        }

        private static string WriteFile(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "providerhost-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Asks the provider for its request through the host, picking file and option in its
        /// dialog and pressing OK.
        /// </summary>
        private static void RequestThroughHost(IHDServiceProvider provider, string file, bool overwrite)
        {
            IHDServiceContextManager contextManager = HDServiceContextManager.GetContextManagerByServiceType("ImportJT");
            bool opened = WhileWindowOpens<CostAccountDetailXmlForm>(
                () => contextManager.RequestService("ImportJT", provider, null),
                form =>
                {
                    var options = (TrackingDetailOptionsControl)form.Controls.Find("optionsControl", true).Single();
                    form.Controls.Find("txtImportPath", true).Single().Text = file;
                    (overwrite ? options.rbOverwrite : options.rbAddNew).Checked = true;
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                });
            Assert.True(opened);
        }

        [Fact]
        public void LoadingFindsTheProviderInServiceProvidersAndPutsItOnTheMainWindowsMenu()
        {
            using (TestMainWindow window = new TestMainWindow())
            {
                window.Show();
                LoadPlugins();
                HDServiceProviderLoader.LoadRibbonWithPlugins();

                HDServiceProviderLoader.MenuInfo menuInfo = HDServiceProviderLoader.AllMenuInfo.Values.Single();
                Assert.Equal(typeof(CostAccountDetailXmlImport).FullName, menuInfo.ProviderType.FullName);
                Assert.Equal("ImportJT", menuInfo.ServiceType);
                Assert.Equal(typeof(TestContextManager), menuInfo.ContextManagerType);
                Assert.Equal(new[] { ModuleFlags.AccountingInterface | ModuleFlags.EmploymentTracking }, menuInfo.Modules);

                ToolStripMenuItem page = (ToolStripMenuItem)window.MainMenuStrip.Items["rpAction"];
                Assert.Equal(new[] { "grpDataSource", "ImportJT" }, page.DropDownItems.Cast<ToolStripItem>().Select(i => i.Name).ToArray());
                ToolStripMenuItem button = (ToolStripMenuItem)page.DropDownItems["ImportJT"];
                Assert.Equal(new[] { "ImportJT_XML" }, button.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            }
        }

        [Fact]
        public void ChoosingTheMenuWithTheLicenceRefusedShowsTheErrorAndRunsNothing()
        {
            LoadPlugins();
            TestConsumer.Requests.Clear();
            bool allowed = UIHelper.IsUserInteractionAllowed;
            UIHelper.IsUserInteractionAllowed = true;
            try
            {
                using (TestMainWindow window = new TestMainWindow())
                {
                    window.Show();
                    HDServiceProviderLoader.LoadRibbonWithPlugins();
                    window.Hide();
                    ToolStripItem item = ((ToolStripMenuItem)((ToolStripMenuItem)window.MainMenuStrip.Items["rpAction"]).DropDownItems["ImportJT"]).DropDownItems["ImportJT_XML"];
                    string title = null;
                    bool providerAsked = false;
                    bool errorShown = WhileWindowOpens<Form>(
                        () => item.PerformClick(),
                        form =>
                        {
                            providerAsked = form is CostAccountDetailXmlForm;
                            title = form.Text;
                            form.Close();
                        });
                    Assert.True(errorShown);
                    Assert.False(providerAsked);
                    Assert.Equal(UIContent.Attention, title);
                    Assert.Empty(TestConsumer.Requests);
                }
            }
            finally
            {
                UIHelper.IsUserInteractionAllowed = allowed;
            }
        }

        /// <summary>
        /// Past the licence check (as the granted branch calls it): the request 007 builds is
        /// checked against APIData.xsd, handed to the consumer, and the consumer's response goes
        /// back to the provider.
        /// </summary>
        [Fact]
        public void TheProvidersRequestGoesToTheConsumerAndTheResponseBackToTheProvider()
        {
            LoadPlugins();
            TestConsumer.Requests.Clear();
            RecordingImport provider = new RecordingImport();
            string file = WriteFile(kJobXml);
            try
            {
                RequestThroughHost(provider, file, true);
            }
            finally
            {
                File.Delete(file);
            }

            XElement request = XElement.Parse(TestConsumer.Requests.Single());
            Assert.Equal("ObjectRef", request.Descendants("Delete").Elements("TrackingDetail").Single().Elements().First().Name.LocalName);
            XElement record = XElement.Parse(provider.Responses.Single()).Descendants("Record").Single();
            Assert.Equal("2026-01-05", record.Element("Ref").Value);
            Assert.Equal("XML", record.Element("Descriptor").Value);
        }

        [Fact]
        public void ARequestOutsideTheSchemaGoesBackToTheProviderAsErrorsWithoutReachingTheConsumer()
        {
            LoadPlugins();
            TestConsumer.Requests.Clear();
            RecordingImport provider = new RecordingImport();
            string file = WriteFile("<HD><Jobs><Job><Upsert /></Job></Jobs></HD>");
            try
            {
                RequestThroughHost(provider, file, false);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Empty(TestConsumer.Requests);
            XElement errors = XElement.Parse(provider.Responses.Single()).Element("Errors");
            Assert.NotEmpty(errors.Elements("Error"));
        }

        [Fact]
        public void TheResponseParserReadsTheStatusesAndRecordsOfEachJob()
        {
            Guid uid = Guid.NewGuid();
            CompleteJobStatus status = new CompleteJobStatus();
            status.AddWarning("job warning");
            status.AddError(Operation.Update, "update failed");
            status.AddRecord(Operation.Insert, new Record("CostItem", uid, "x1", "K1", "CI-100", "Concrete"));
            status.AddRecord(Operation.Insert, new Record("CostItem", Guid.Empty, "x2", null, null, null) { Error = "no unit" });
            XElement root = ResponseXmlBuilder.GetRootXml(new List<string> { "document error" }, null);
            root.Add(new XElement("Jobs", new XElement("Job", new XAttribute("Code", "J1"), status.GetXml())));
            DateTime before = DateTime.UtcNow.AddSeconds(-2);

            ResponseXmlParser.Result result = ResponseXmlParser.ParseResponseXml(ResponseXmlBuilder.ToUTF8(root));

            Assert.Equal(new[] { "document error" }, result.Status.Errors);
            Assert.Equal(new[] { "document error" }, result.XmlValidationErrors);
            Assert.InRange(result.Timestamp, before, DateTime.UtcNow.AddSeconds(2));
            CompleteJobStatus job = result.JobStatuses["J1"];
            Assert.Equal(new[] { "job warning" }, job.JobStatus.Warnings);
            Assert.Equal(new[] { "update failed" }, job.StatusByOperation[Operation.Update].Errors);
            Record[] records = job.StatusByOperation[Operation.Insert].Records.ToArray();
            Assert.Equal(new[] { "CostItem|" + uid + "|x1|K1|CI-100|Concrete|", "CostItem|" + Guid.Empty + "|x2||||no unit" },
                records.Select(r => string.Join("|", r.Type, r.UID, r.XmlID, r.OriginalKey, r.Reference, r.Descriptor, r.Error)).ToArray());
        }

        [Fact]
        public void TheResponseParserRejectsAResponseOutsideItsSchema()
        {
            string xml = "<HD><Timestamp>2026-01-05T10:00:00</Timestamp><Jobs><Job Code=\"J1\"><Insert><Records>" +
                "<Record Type=\"CostItem\"><ObjectRef>CI-100</ObjectRef></Record></Records></Insert></Job></Jobs></HD>";

            ResponseXmlParser.Result result = ResponseXmlParser.ParseResponseXml(xml);

            Assert.False(result.IsXmlValid);
            Assert.NotEmpty(result.XmlValidationErrors);
            Assert.Empty(result.JobStatuses);
        }
    }
}
