// Stand-in for Microsoft.Web.Administration: IIS itself can't be had here, so ServerManager reads and
// writes an applicationHost.config-style XML file. The environment variable APPLICATIONHOST_CONFIG
// gives its path (default: the IIS file under the system folder). Changes reach the file on
// CommitChanges; a site's run state (Start/Stop) is kept at once in the file as the site's "state"
// attribute. A site without one runs when its serverAutoStart (or the site defaults') is true; that
// state is fixed when a ServerManager first reads the site, so later changes of the defaults don't
// stop or start a running site.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        internal const string kConfigPathVariable = "APPLICATIONHOST_CONFIG";

        private readonly string mConfigPath;
        private readonly XDocument mDocument;
        private readonly XElement mApplicationHost;

        public ServerManager()
        {
            mConfigPath = Environment.GetEnvironmentVariable(kConfigPathVariable);
            if (string.IsNullOrEmpty(mConfigPath))
            {
                mConfigPath = Path.Combine(Environment.SystemDirectory, "inetsrv", "config", "applicationHost.config");
            }
            mDocument = XDocument.Load(mConfigPath);
            mApplicationHost = ConfigurationElement.GetOrAddChild(mDocument.Root, "system.applicationHost");
            foreach (var site in Sites)
            {
                site.Element.SetAttributeValue("state", site.State.ToString());
            }
        }

        public SiteCollection Sites
        {
            get { return new SiteCollection(this, ConfigurationElement.GetOrAddChild(mApplicationHost, "sites")); }
        }

        public ApplicationPoolCollection ApplicationPools
        {
            get { return new ApplicationPoolCollection(ConfigurationElement.GetOrAddChild(mApplicationHost, "applicationPools")); }
        }

        public SiteDefaults SiteDefaults
        {
            get { return new SiteDefaults(ConfigurationElement.GetOrAddChild(ConfigurationElement.GetOrAddChild(mApplicationHost, "sites"), "siteDefaults")); }
        }

        public Configuration GetApplicationHostConfiguration()
        {
            return new Configuration(mDocument.Root);
        }

        public void CommitChanges()
        {
            mDocument.Save(mConfigPath);
        }

        /// <summary>
        /// A run state takes effect at once, as in IIS, without CommitChanges: it is written to the
        /// file's copy of the site too. A site not yet in the file can't be started or stopped.
        /// </summary>
        internal void SaveSiteState(string siteName, ObjectState state)
        {
            var document = XDocument.Load(mConfigPath);
            var site = document.Root.Element("system.applicationHost")?.Element("sites")?.Elements("site")
                .FirstOrDefault(e => string.Equals((string)e.Attribute("name"), siteName, StringComparison.OrdinalIgnoreCase));
            if (site == null)
            {
                throw new InvalidOperationException(string.Format("The site '{0}' is not in {1}", siteName, mConfigPath));
            }
            site.SetAttributeValue("state", state.ToString());
            document.Save(mConfigPath);
        }

        public void Dispose()
        {
        }
    }
}
