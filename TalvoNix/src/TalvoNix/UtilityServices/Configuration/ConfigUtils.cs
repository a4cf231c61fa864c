using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// XML (UTF-8) serialization of settings objects, and text for settings values.
    /// </summary>
    public static class ConfigUtils
    {
        public static string SerializeToUTF8<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                {
                    serializer.Serialize(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T DeserializeFromUTF8<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                return (T)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// An empty string for null, else the value's text.
        /// </summary>
        public static string ConvertToString<T>(this T value)
        {
            return value == null ? string.Empty : Convert.ToString(value);
        }
    }
}
