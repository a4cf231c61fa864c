using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace TalvoNix.ServiceProviders.Common
{
    /// <summary>
    /// The unit of work of one job in a parsed request.
    /// </summary>
    public interface IJobUnitOfWork
    {
    }

    /// <summary>
    /// One XML document taken in as a whole: on construction it is read, checked against the
    /// schemas of XMLRequestSchemaPaths when validate is set, and, when no error was found, parsed
    /// through ParseInternal. Errors and warnings of reading and validation are collected as text.
    /// </summary>
    public abstract class UnitOfWork : IDisposable
    {
        private List<string> mXmlValidationErrors = new List<string>();
        private List<string> mXmlValidationWarnings = new List<string>();

        protected UnitOfWork(string inputXML, bool validate, string jobCode)
        {
            XmlDocument document = Load(inputXML, validate);
            if (document != null && IsValidXML)
            {
                ParseInternal(document.DocumentElement, jobCode);
            }
        }

        /// <summary>
        /// The schema files the document is checked against; none by default.
        /// </summary>
        protected virtual string[] XMLRequestSchemaPaths
        {
            get { return new string[0]; }
        }

        /// <summary>
        /// Parses the checked document, returning the units of work of its jobs keyed by job code.
        /// </summary>
        protected abstract SortedDictionary<string, IJobUnitOfWork> ParseInternal(XmlNode root, string jobCode);

        /// <summary>
        /// True when reading and validation found no error (warnings are allowed).
        /// </summary>
        public bool IsValidXML
        {
            get { return mXmlValidationErrors.Count == 0; }
        }

        public List<string> XmlValidationErrors
        {
            get { return mXmlValidationErrors; }
        }

        public List<string> XmlValidationWarnings
        {
            get { return mXmlValidationWarnings; }
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Returns null when the text is not well-formed XML (the reason is then an error).
        /// </summary>
        private XmlDocument Load(string inputXML, bool validate)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            if (validate)
            {
                foreach (string path in XMLRequestSchemaPaths)
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        settings.Schemas.Add(XmlSchema.Read(stream, null));
                    }
                }
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.ValidationEventHandler += HandleValidation;
            }

            XmlDocument document = new XmlDocument();
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(inputXML ?? string.Empty), settings))
                {
                    document.Load(reader);
                }
            }
            catch (XmlException ex)
            {
                mXmlValidationErrors.Add(ex.Message);
                return null;
            }
            return document;
        }

        private void HandleValidation(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Error)
                mXmlValidationErrors.Add(e.Message);
            else
                mXmlValidationWarnings.Add(e.Message);
        }
    }
}
