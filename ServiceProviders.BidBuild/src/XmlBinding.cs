using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace TalvoNix.ServiceProviders.Common
{
    /// <summary>
    /// Names the XML element (table) an item class is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class XmlTableMapping : Attribute
    {
        private string mTableName;

        public XmlTableMapping(string tableName)
        {
            mTableName = tableName;
        }

        public string TableName
        {
            get { return mTableName; }
        }
    }

    /// <summary>
    /// Marks a property read from the XML: from a child element, or from an attribute when
    /// IsXmlAttribute is set; XmlName gives the XML name when it differs from the property's.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class XmlPropertyMapping : Attribute
    {
        public bool IsXmlAttribute { get; set; }
        public string XmlName { get; set; }

        public string GetXmlName(PropertyInfo property)
        {
            return string.IsNullOrEmpty(XmlName) ? property.Name : XmlName;
        }
    }

    public interface IXmlBinding
    {
    }

    public interface IXmlTableBinding : IXmlBinding
    {
        /// <summary>
        /// The bindings of the table's properties, keyed by their XML names.
        /// </summary>
        IDictionary<string, IXmlBinding> Bindings { get; }
    }

    public interface IXmlPropertyBinding : IXmlBinding
    {
        string PropertyName { get; }
        bool IsXmlAttribute { get; }
        object GetValue(object item);
        void SetValue(object item, string text);
    }

    public class XmlTableBinding : IXmlTableBinding
    {
        private Dictionary<string, IXmlBinding> mBindings = new Dictionary<string, IXmlBinding>();

        /// <summary>
        /// Starts empty; the caller adds one binding per mapped property.
        /// </summary>
        public XmlTableBinding(Type itemType, XmlTableMapping mapping)
        {
        }

        public IDictionary<string, IXmlBinding> Bindings
        {
            get { return mBindings; }
        }
    }

    public class XmlPropertyBinding : IXmlPropertyBinding
    {
        private PropertyInfo mProperty;
        private XmlPropertyMapping mMapping;

        public XmlPropertyBinding(PropertyInfo property, XmlPropertyMapping mapping)
        {
            mProperty = property;
            mMapping = mapping;
        }

        public string PropertyName
        {
            get { return mProperty.Name; }
        }

        public bool IsXmlAttribute
        {
            get { return mMapping.IsXmlAttribute; }
        }

        public object GetValue(object item)
        {
            return mProperty.GetValue(item, null);
        }

        /// <summary>
        /// Converts the XML text to the property's type: Guids in any of their text forms, dates
        /// as XML dates (kept as written when no zone is given), enums by name, the rest as
        /// invariant-culture text.
        /// </summary>
        public void SetValue(object item, string text)
        {
            Type type = Nullable.GetUnderlyingType(mProperty.PropertyType) ?? mProperty.PropertyType;
            object value;
            if (type == typeof(string))
                value = text;
            else if (type == typeof(Guid))
                value = new Guid(text.Trim());
            else if (type == typeof(DateTime))
                value = XmlConvert.ToDateTime(text.Trim(), XmlDateTimeSerializationMode.RoundtripKind);
            else if (type.IsEnum)
                value = Enum.Parse(type, text.Trim());
            else
                value = Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
            mProperty.SetValue(item, value, null);
        }
    }
}
