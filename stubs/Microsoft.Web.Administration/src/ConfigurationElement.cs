// Stand-in for Microsoft.Web.Administration: the base of every element read from or written to the
// applicationHost.config-style XML file that ServerManager works on.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public class ConfigurationElement
    {
        private readonly XElement mElement;

        internal ConfigurationElement(XElement element)
        {
            mElement = element;
        }

        internal XElement Element
        {
            get { return mElement; }
        }

        /// <summary>
        /// Writes the attribute as IIS stores it: booleans as "true"/"false", enums by name.
        /// </summary>
        public void SetAttributeValue(string attributeName, object value)
        {
            mElement.SetAttributeValue(attributeName, ToConfigString(value));
        }

        internal string GetAttributeString(string attributeName)
        {
            return (string)mElement.Attribute(attributeName);
        }

        internal static string ToConfigString(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is Enum)
            {
                return value.ToString();
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The child element of that name, added when the file has none.
        /// </summary>
        internal static XElement GetOrAddChild(XElement parent, string name)
        {
            var child = parent.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                parent.Add(child);
            }
            return child;
        }
    }
}
