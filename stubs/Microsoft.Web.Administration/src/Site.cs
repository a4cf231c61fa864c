// Stand-in for Microsoft.Web.Administration: a <site> of the applicationHost.config-style file, the
// <sites> collection and its <siteDefaults>.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Site : ConfigurationElement
    {
        private readonly ServerManager mManager;

        internal Site(ServerManager manager, XElement element) : base(element)
        {
            mManager = manager;
        }

        public string Name
        {
            get { return GetAttributeString("name"); }
        }

        public ApplicationCollection Applications
        {
            get { return new ApplicationCollection(Element); }
        }

        public ObjectState State
        {
            get
            {
                var state = GetAttributeString("state");
                if (state != null)
                {
                    return (ObjectState)Enum.Parse(typeof(ObjectState), state, true);
                }
                var autoStart = GetAttributeString("serverAutoStart")
                    ?? (string)Element.Parent?.Element("siteDefaults")?.Attribute("serverAutoStart");
                return autoStart == null || bool.Parse(autoStart) ? ObjectState.Started : ObjectState.Stopped;
            }
        }

        public ObjectState Start()
        {
            return SetState(ObjectState.Started);
        }

        public ObjectState Stop()
        {
            return SetState(ObjectState.Stopped);
        }

        private ObjectState SetState(ObjectState state)
        {
            mManager.SaveSiteState(Name, state);
            SetAttributeValue("state", state);
            return State;
        }
    }

    public sealed class SiteCollection : ConfigurationElementCollectionBase<Site>
    {
        private readonly ServerManager mManager;

        internal SiteCollection(ServerManager manager, XElement sites) : base(sites, "site", "name")
        {
            mManager = manager;
        }

        internal override Site CreateElement(XElement element)
        {
            return new Site(mManager, element);
        }

        /// <summary>
        /// A new site with the next free id, one binding, and a root application whose root virtual
        /// directory is physicalPath.
        /// </summary>
        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            var id = Parent.Elements("site").Select(e => (long?)e.Attribute("id") ?? 0).DefaultIfEmpty(0).Max() + 1;
            return AddElement(new XElement("site",
                new XAttribute("name", name),
                new XAttribute("id", id),
                new XElement("application",
                    new XAttribute("path", "/"),
                    new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath))),
                new XElement("bindings",
                    new XElement("binding", new XAttribute("protocol", bindingProtocol), new XAttribute("bindingInformation", bindingInformation)))));
        }
    }

    public sealed class SiteDefaults : ConfigurationElement
    {
        internal SiteDefaults(XElement element) : base(element)
        {
        }

        public bool ServerAutoStart
        {
            set { SetAttributeValue("serverAutoStart", value); }
        }
    }
}
