/*
 * Holds the outcome of one processed record: its type, identifiers, reference, descriptor and any
 * error or warning. It moves that outcome between two forms: a flat string dictionary, which
 * Serialize writes and the dictionary constructor reads back, and a Record XML element built by
 * GetXml. Success is derived rather than stored, so it always follows whatever Error and Warning
 * hold at the time it is read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TalvoNix.ServiceProviders.Common;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public class Record
    {
        public Record(string type, Guid uid, string xmlID, string origKey, string reference, string descriptor)
        {
            Type = type;
            UID = uid;
            XmlID = xmlID;
            OriginalKey = origKey;
            Reference = reference;
            Descriptor = descriptor;
        }

        /// <summary>
        /// Missing keys leave properties at their defaults, which is null for strings and
        /// Guid.Empty for UID. A UID string that the Guid constructor rejects is swallowed, which
        /// also leaves Guid.Empty.
        /// </summary>
        public Record(Dictionary<string, string> ser)
        {
            if (ser.ContainsKey(kTypeKey))
                Type = ser[kTypeKey];
            if (ser.ContainsKey(kUIDKey))
            {
                try
                {
                    UID = new System.Guid(ser[kUIDKey]);
                }
                catch { }
            }
            if (ser.ContainsKey(kXmlIDKey))
                XmlID = ser[kXmlIDKey];
            if (ser.ContainsKey(kOriginalKeyKey))
                OriginalKey = ser[kOriginalKeyKey];
            if (ser.ContainsKey(kRefKey))
                Reference = ser[kRefKey];
            if (ser.ContainsKey(kDescKey))
                Descriptor = ser[kDescKey];
            if (ser.ContainsKey(kErrorKey))
                Error = ser[kErrorKey];
            if (ser.ContainsKey(kWarningKey))
                Warning = ser[kWarningKey];
        }

        /// <summary>
        /// Type is always written, even when null. Every other value is written only when it has
        /// content, so an empty UID or a blank string produces no key. UID uses the "N" format (32
        /// hex digits, no hyphens), which the Guid string constructor accepts, so a dictionary from
        /// here feeds back into the dictionary constructor unchanged.
        /// </summary>
        public Dictionary<string, string> Serialize ()
        {
            Dictionary<string, string> ser = new Dictionary<string,string>();
            ser[kTypeKey] = Type;
            if (!UID.Equals(Guid.Empty))
                ser[kUIDKey] = UID.ToString("N");
            if (!string.IsNullOrEmpty(XmlID))
                ser[kXmlIDKey] = XmlID;
            if (!string.IsNullOrEmpty(OriginalKey))
                ser[kOriginalKeyKey] = OriginalKey;
            if (!string.IsNullOrEmpty(Reference))
                ser[kRefKey] = Reference;
            if (!string.IsNullOrEmpty(Descriptor))
                ser[kDescKey] = Descriptor;
            if (!string.IsNullOrEmpty(Error))
                ser[kErrorKey] = Error;
            if (!string.IsNullOrEmpty(Warning))
                ser[kWarningKey] = Warning;
            return ser;
        }

        public XElement GetXml()
        {
            XElement element = new XElement(kElementName);
            if (Type != null)
                element.Add(new XAttribute(kTypeAttrName, Type));
            // Success is written on every element, as "true" or "false".
            element.Add(new XAttribute(kSuccessAttrName, Success));
            if (!String.IsNullOrEmpty(XmlID))
                element.Add(new XAttribute(kXmlIDAttrName, XmlID));
            if (!String.IsNullOrEmpty(OriginalKey))
                element.Add(new XAttribute(kOriginalKeyAttrName, OriginalKey));
            // An empty UID adds no UID element.
            if (!Guid.Empty.Equals(UID))
                element.Add(new XElement(kUIDResultName, UID.ToString("N")));
            // Ref is always present; a null Reference leaves it as an empty element.
            element.Add(new XElement(kRefResultName, Reference));
            if (!String.IsNullOrEmpty(Descriptor))
                element.Add(new XElement(kDescriptorResultName, Descriptor));
            if (!String.IsNullOrEmpty(Error))
                element.Add(new XElement(kErrorResultName, Error));
            if (!String.IsNullOrEmpty(Warning))
                element.Add(new XElement(kWarningResultName, Warning));
            return element;
        }

        public string Type { get; set; }
        public Guid UID { get; set; }
        public string XmlID { get; set; }
        public string OriginalKey { get; set; }
        public string Reference { get; set; }
        public string Descriptor { get; set; }
        /// <summary>
        /// A warning alone makes Success false, just as an error does.
        /// </summary>
        public bool Success { get { return string.IsNullOrEmpty(Error) && string.IsNullOrEmpty(Warning); } }
        public string Error { get; set; }
        public string Warning { get; set; }

        private const string kElementName = "Record";
        private const string kTypeAttrName = "Type";
        private const string kXmlIDAttrName = "XmlID";
        private const string kOriginalKeyAttrName = "OrigKey";
        private const string kSuccessAttrName = "Success";
        private const string kRefResultName = "Ref";
        private const string kUIDResultName = "UID";
        private const string kDescriptorResultName = "Descriptor";
        private const string kErrorResultName = "Error";
        private const string kWarningResultName = "Warning";

        /// <summary>
        /// The dictionary keys match the XML names except for one: the descriptor is stored under
        /// "Desc" here but written as a "Descriptor" element.
        /// </summary>
        private const string kTypeKey = "Type";
        private const string kUIDKey = "UID";
        private const string kXmlIDKey = "XmlID";
        private const string kOriginalKeyKey = "OrigKey";
        private const string kRefKey = "Ref";
        private const string kDescKey = "Desc";
        private const string kErrorKey = "Error";
        private const string kWarningKey = "Warning";
    }
}
