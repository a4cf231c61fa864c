using System.Collections.Generic;
using System.Xml.Linq;
using TalvoNix.ServiceProviders.Common;

namespace TalvoNix.ServiceProviders.BidBuild
{
    /// <summary>
    /// Builds the document-level reply: an HD root holding a UTC timestamp and optional Errors and
    /// Warnings lists.
    /// </summary>
    public static class ResponseXmlBuilder
    {
        #region Build XML
        /// <summary>
        /// Builds the root XML element based on any and every error or warning that occurred during
        /// processing. The XML returned only reflects failure at the document level (such as a schema violation).
        /// </summary>
        /// <param name="xmlErrors">Any errors found while validating and parsing the request document.</param>
        /// <param name="xmlWarnings">Any warning found while validating and parsing the request document.</param>
        /// <returns>The returned root <see cref="XElement"/> element.</returns>
        public static XElement GetRootXml(List<string> xmlErrors = null, List<string> xmlWarnings = null)
        {
            return new XElement(kRootElementName, GetTimestampXml(), GetErrorsXml(xmlErrors), GetWarningsXml(xmlWarnings));
        }

        /// <summary>
        /// Shortcut that builds the root from the two lists and serializes it in one step.
        /// </summary>
        public static string ToUTF8(List<string> xmlErrors, List<string> xmlWarnings)
        {
            return ToUTF8(GetRootXml(xmlErrors, xmlWarnings));
        }

        public static string ToUTF8(XElement root)
        {
            // A null root still yields a well-formed reply holding only a timestamp, since both
            // lists are then left out.
            if (root == null)
                root = GetRootXml(null, null);

            return ServiceProviderUtility.ToUTF8(new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root));
        }

        /// <summary>
        /// Sortable "s" format without a zone suffix, for example 2020-01-31T14:05:09; the value is
        /// UTC even though nothing in the text says so.
        /// </summary>
        public static XElement GetTimestampXml()
        {
            return new XElement(kTimestampElementName, System.DateTime.UtcNow.ToString("s"));
        }

        public static XElement GetErrorsXml(List<string> errors)
        {
            return GetTextElementsXml(errors, kErrorElementName);
        }

        public static XElement GetWarningsXml(List<string> warnings)
        {
            return GetTextElementsXml(warnings, kWarningElementName);
        }

        /// <summary>
        /// Returns null, not an empty wrapper, for a null or empty list; XElement ignores null
        /// content, so the wrapper element is simply left out.
        /// </summary>
        private static XElement GetTextElementsXml(List<string> texts, string elementName)
        {
            XElement element = null;
            if (texts != null && texts.Count > 0)
            {
                // The wrapper name is the item name plus "s", so "Error" gives "Errors" and
                // "Warning" gives "Warnings".
                element = new XElement(string.Format("{0}s", elementName));
                foreach (string text in texts)
                {
                    // Null or empty entries are skipped, so a list of only blanks still yields an
                    // empty wrapper element.
                    if (!string.IsNullOrEmpty(text))
                        element.Add(new XElement(elementName, ServiceProviderUtility.Encode(text, false)));
                }
            }
            return element;
        }
        #endregion

        private const string kRootElementName = "HD";
        private const string kTimestampElementName = "Timestamp";
        private const string kErrorElementName = "Error";
        private const string kWarningElementName = "Warning";
    }
}
