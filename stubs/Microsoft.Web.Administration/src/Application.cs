// Stand-in for Microsoft.Web.Administration: an <application> of a site in the
// applicationHost.config-style file, with its <virtualDirectory> elements.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Application : ConfigurationElement
    {
        internal Application(XElement element) : base(element)
        {
        }

        public string Path
        {
            get { return GetAttributeString("path"); }
        }

        public string ApplicationPoolName
        {
            set { SetAttributeValue("applicationPool", value); }
        }

        public VirtualDirectoryCollection VirtualDirectories
        {
            get { return new VirtualDirectoryCollection(Element); }
        }
    }

    public sealed class ApplicationCollection : ConfigurationElementCollectionBase<Application>
    {
        internal ApplicationCollection(XElement site) : base(site, "application", "path")
        {
        }

        internal override Application CreateElement(XElement element)
        {
            return new Application(element);
        }

        /// <summary>
        /// A new application whose root virtual directory is physicalPath.
        /// </summary>
        public Application Add(string path, string physicalPath)
        {
            return AddElement(new XElement("application",
                new XAttribute("path", path),
                new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath))));
        }
    }

    public sealed class VirtualDirectory : ConfigurationElement
    {
        internal VirtualDirectory(XElement element) : base(element)
        {
        }

        public string PhysicalPath
        {
            get { return GetAttributeString("physicalPath"); }
        }
    }

    public sealed class VirtualDirectoryCollection : ConfigurationElementCollectionBase<VirtualDirectory>
    {
        internal VirtualDirectoryCollection(XElement application) : base(application, "virtualDirectory", "path")
        {
        }

        internal override VirtualDirectory CreateElement(XElement element)
        {
            return new VirtualDirectory(element);
        }
    }
}
