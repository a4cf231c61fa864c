using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace TalvoNix.ServiceProviders.Common
{
    /// <summary>
    /// Text and XML helpers shared by the service providers.
    /// </summary>
    public static class ServiceProviderUtility
    {
        /// <summary>
        /// Makes text safe to place in an XML document: characters that XML cannot hold are
        /// dropped, and markup characters are escaped when escapeMarkup is true (leave it false
        /// when an XElement or XmlWriter escapes the text itself).
        /// </summary>
        public static string Encode(string text, bool escapeMarkup)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            StringBuilder builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
                {
                    builder.Append(c).Append(text[++i]);
                }
                else if (XmlConvert.IsXmlChar(c))
                {
                    builder.Append(c);
                }
            }

            string encoded = builder.ToString();
            return escapeMarkup ? SecurityElement.Escape(encoded) : encoded;
        }

        /// <summary>
        /// Writes the document, declaration included, as UTF-8 and returns the text.
        /// </summary>
        public static string ToUTF8(XDocument document)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = new UTF8Encoding(false);
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    document.Save(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
