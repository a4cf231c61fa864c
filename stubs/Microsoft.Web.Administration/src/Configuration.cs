// Stand-in for Microsoft.Web.Administration: the whole applicationHost.config-style file, whose
// sections are reached by path ("system.webServer/security/...") for the server or for one
// <location path="Site/app">.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Configuration
    {
        private readonly XElement mRoot;

        internal Configuration(XElement root)
        {
            mRoot = root;
        }

        /// <summary>
        /// The section's element, added (with its location) when the file has none yet.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            var parent = mRoot;
            if (!string.IsNullOrEmpty(locationPath))
            {
                parent = mRoot.Elements("location")
                    .FirstOrDefault(e => string.Equals((string)e.Attribute("path"), locationPath, StringComparison.OrdinalIgnoreCase));
                if (parent == null)
                {
                    parent = new XElement("location", new XAttribute("path", locationPath));
                    mRoot.Add(parent);
                }
            }
            foreach (var name in sectionPath.Split('/'))
            {
                parent = ConfigurationElement.GetOrAddChild(parent, name);
            }
            return new ConfigurationSection(parent);
        }
    }

    public sealed class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XElement element) : base(element)
        {
        }
    }
}
