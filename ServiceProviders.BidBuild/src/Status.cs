using System.Collections.Generic;
using System.Xml.Linq;

namespace TalvoNix.ServiceProviders.BidBuild
{
    /// <summary>
    /// The errors, warnings and records of a job or of one operation on it; Serialize and the
    /// dictionary constructor round-trip the same three keys.
    /// </summary>
    public class Status
    {
        private List<string> mErrors;
        private List<string> mWarnings;
        private List<Record> mRecords;

        public Status()
        {
            mErrors = new List<string>();
            mWarnings = new List<string>();
            mRecords = new List<Record>();
        }

        /// <summary>
        /// A null dictionary or a missing key leaves that list empty.
        /// </summary>
        public Status(Dictionary<string, object> ht)
            : this()
        {
            if (ht != null)
            {
                List<string> errors = ht.ContainsKey(kErrorsKey) ? ht[kErrorsKey] as List<string> : null;
                if (errors != null)
                    mErrors.AddRange(errors);
                List<string> warnings = ht.ContainsKey(kWarningsKey) ? ht[kWarningsKey] as List<string> : null;
                if (warnings != null)
                    mWarnings.AddRange(warnings);
                List<Dictionary<string, string>> records = ht.ContainsKey(kRecordsKey) ? ht[kRecordsKey] as List<Dictionary<string, string>> : null;
                if (records != null)
                {
                    foreach (Dictionary<string, string> record in records)
                        mRecords.Add(new Record(record));
                }
            }
        }

        public List<string> Errors { get { return mErrors; } }
        public List<string> Warnings { get { return mWarnings; } }
        public List<Record> Records { get { return mRecords; } }

        public void AddError(string error)
        {
            mErrors.Add(error);
        }

        public void AddWarning(string warning)
        {
            mWarnings.Add(warning);
        }

        public void AddRecord(Record record)
        {
            mRecords.Add(record);
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> ht = new Dictionary<string, object>();
            ht[kErrorsKey] = new List<string>(mErrors);
            ht[kWarningsKey] = new List<string>(mWarnings);
            List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
            foreach (Record record in mRecords)
                records.Add(record.Serialize());
            ht[kRecordsKey] = records;
            return ht;
        }

        /// <summary>
        /// The Errors, Warnings and Records elements, each only when it has entries.
        /// </summary>
        public XElement[] GetXml()
        {
            List<XElement> list = new List<XElement>();
            XElement errors = ResponseXmlBuilder.GetErrorsXml(mErrors);
            if (errors != null) list.Add(errors);
            XElement warnings = ResponseXmlBuilder.GetWarningsXml(mWarnings);
            if (warnings != null) list.Add(warnings);
            if (mRecords.Count > 0)
            {
                XElement records = new XElement(kRecordsElementName);
                foreach (Record record in mRecords)
                    records.Add(record.GetXml());
                list.Add(records);
            }
            return list.ToArray();
        }

        /// <summary>
        /// The same content under an element of the given name (an operation: Insert, Update, ...).
        /// </summary>
        public XElement GetXml(string elementName)
        {
            return new XElement(elementName, GetXml());
        }

        private const string kErrorsKey = "Errors";
        private const string kWarningsKey = "Warnings";
        private const string kRecordsKey = "Records";
        private const string kRecordsElementName = "Records";
    }
}
