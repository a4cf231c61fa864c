// Stand-in for Microsoft.Web.Administration: an application pool (<add> under <applicationPools>)
// of the applicationHost.config-style file. Unset values come from <applicationPoolDefaults>, else
// from IIS's own defaults (Integrated, v4.0).
using System;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XElement element) : base(element)
        {
        }

        public string Name
        {
            get { return GetAttributeString("name"); }
        }

        public ManagedPipelineMode ManagedPipelineMode
        {
            get { return (ManagedPipelineMode)Enum.Parse(typeof(ManagedPipelineMode), GetValue("managedPipelineMode", "Integrated"), true); }
        }

        public string ManagedRuntimeVersion
        {
            get { return GetValue("managedRuntimeVersion", "v4.0"); }
        }

        private string GetValue(string attributeName, string defaultValue)
        {
            return GetAttributeString(attributeName)
                ?? (string)Element.Parent?.Element("applicationPoolDefaults")?.Attribute(attributeName)
                ?? defaultValue;
        }
    }

    public sealed class ApplicationPoolCollection : ConfigurationElementCollectionBase<ApplicationPool>
    {
        internal ApplicationPoolCollection(XElement pools) : base(pools, "add", "name")
        {
        }

        internal override ApplicationPool CreateElement(XElement element)
        {
            return new ApplicationPool(element);
        }
    }
}
