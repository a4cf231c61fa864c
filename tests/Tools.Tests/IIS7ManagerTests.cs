using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace TalvoNix.Tests
{
    /// <summary>
    /// IIS7Manager's jobs, run from its Main against an applicationHost.config of the test's own.
    /// </summary>
    public class IIS7ManagerTests
    {
        private const string kSite = "Default Web Site";
        private readonly string mDir;
        private readonly string mConfig;

        public IIS7ManagerTests()
        {
            mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            mConfig = Path.Combine(mDir, "applicationHost.config");
            File.WriteAllText(mConfig,
                "<configuration><system.applicationHost>" +
                "<applicationPools><add name='DefaultAppPool' managedRuntimeVersion='v2.0' />" +
                "<add name='Classic' managedRuntimeVersion='v4.0' managedPipelineMode='Classic' />" +
                "<add name='Net4' managedRuntimeVersion='v4.0' /></applicationPools>" +
                "<sites><site name='" + kSite + "' id='1'>" +
                "<application path='/'><virtualDirectory path='/' physicalPath='/srv/www' /><virtualDirectory path='/docs' physicalPath='/srv/docs' /></application>" +
                "<application path='/Zeta'><virtualDirectory path='/' physicalPath='/srv/zeta' /></application>" +
                "<application path='/Alpha'><virtualDirectory path='/' physicalPath='/srv/alpha' /></application>" +
                "<bindings><binding protocol='http' bindingInformation='*:80:' /></bindings></site>" +
                "<siteDefaults serverAutoStart='true' /></sites>" +
                "</system.applicationHost></configuration>");
            Environment.SetEnvironmentVariable("APPLICATIONHOST_CONFIG", mConfig);
        }

        private static int Run(params string[] args)
        {
            return (int)System.Reflection.Assembly.Load("IIS7Manager").EntryPoint.Invoke(null, new object[] { args });
        }

        private XElement Site(string name)
        {
            return XElement.Load(mConfig).Descendants("site").SingleOrDefault(s => (string)s.Attribute("name") == name);
        }

        private XElement WindowsAuthentication(string location)
        {
            return XElement.Load(mConfig).Elements("location").Single(l => (string)l.Attribute("path") == location)
                .Descendants("windowsAuthentication").Single();
        }

        [Fact]
        public void QueriesWriteSitesApplicationsAndPaths()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Run("-qsp", kSite));
                Assert.Equal(0, Run("-qa"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal(new[] { "/srv/www", "Alpha", "Zeta" }, output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));

            Assert.Equal(0, Run("-q", mDir));
            Assert.Equal(0, Run("-qa", mDir));
            Assert.Equal(0, Run("-qdp", kSite, "docs", mDir));
            Assert.Equal(new[] { kSite }, File.ReadAllLines(Path.Combine(mDir, "iissiteids.txt")));
            Assert.Equal(new[] { "Alpha", "Zeta" }, File.ReadAllLines(Path.Combine(mDir, "iisappids.txt")));
            Assert.Equal("/srv/docs", File.ReadAllText(Path.Combine(mDir, "websitepaths.txt")).TrimStart('\uFEFF'));
        }

        [Fact]
        public void AddSiteCreatesAStoppedSiteAndRemoveSiteDeletesIt()
        {
            var physical = Path.Combine(mDir, "estimate");
            Assert.Equal(0, Run("-as", "Estimate", "https", "8443", physical));

            var site = Site("Estimate");
            Assert.Equal("2", (string)site.Attribute("id"));
            Assert.Equal("https", (string)site.Descendants("binding").Single().Attribute("protocol"));
            Assert.Equal("*:8443:", (string)site.Descendants("binding").Single().Attribute("bindingInformation"));
            Assert.Equal(physical, (string)site.Element("application").Element("virtualDirectory").Attribute("physicalPath"));
            Assert.True(Directory.Exists(physical));
            Assert.Equal(0, Run("-as", "Estimate", "http", "80", physical));

            Assert.Equal(0, Run("-rs", "Estimate"));
            Assert.Null(Site("Estimate"));
            Assert.NotNull(Site(kSite));
        }

        [Fact]
        public void StartAndStopChangeTheSiteState()
        {
            Assert.Equal(0, Run("-stop", kSite));
            Assert.Equal("Stopped", (string)Site(kSite).Attribute("state"));
            Assert.Equal(0, Run("-start", kSite));
            Assert.Equal("Started", (string)Site(kSite).Attribute("state"));
        }

        [Fact]
        public void AddApplicationUsesAnIntegratedV4PoolWithWindowsAuthenticationAndRemoveApplicationDeletesIt()
        {
            var physical = Path.Combine(mDir, "hdapi");
            Assert.Equal(0, Run("-aa", kSite, "HDApi", physical));

            var application = Site(kSite).Elements("application").Single(a => (string)a.Attribute("path") == "/HDApi");
            Assert.Equal("Net4", (string)application.Attribute("applicationPool"));
            Assert.Equal("Interactive", (string)application.Element("virtualDirectory").Attribute("logonMethod"));
            Assert.Equal("true", (string)WindowsAuthentication(kSite + "/HDApi").Attribute("enabled"));
            Assert.True(Directory.Exists(physical));
            Assert.Equal("Stopped", (string)Site(kSite).Attribute("state"));

            Assert.Equal(0, Run("-ra", kSite, "/HDApi"));
            Assert.DoesNotContain(Site(kSite).Elements("application"), a => (string)a.Attribute("path") == "/HDApi");
        }

        [Fact]
        public void AddAndRemoveVirtualDirectory()
        {
            var physical = Path.Combine(mDir, "files");
            Assert.Equal(0, Run("-ad", kSite, "Files", physical));
            Assert.Equal("true", (string)WindowsAuthentication(kSite + "/Files").Attribute("enabled"));
            Assert.True(Directory.Exists(physical));

            Assert.Equal(0, Run("-rd", kSite, "docs"));
            Assert.DoesNotContain(Site(kSite).Descendants("virtualDirectory"), v => (string)v.Attribute("path") == "/docs");
        }

        [Fact]
        public void FailuresExitWithOne()
        {
            Assert.Equal(1, Run("-start", "No Such Site"));
            Assert.Equal(1, Run("-qsp", "No Such Site"));
            Assert.Equal(1, Run("-x"));
            Assert.Equal(1, Run());
            Environment.SetEnvironmentVariable("APPLICATIONHOST_CONFIG", Path.Combine(mDir, "missing.config"));
            Assert.Equal(1, Run("-q"));
        }
    }
}
