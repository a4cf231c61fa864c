/*
 * Turns a response XML string into a Result. ParseResponseXml creates a ResponseUnitOfWork, whose
 * ParseInternal runs DocumentXmlParser over the root. That parser, and the Job, OperationResult
 * and Record parsers beneath it, each build one ItemData item, and each parent records its
 * children's item IDs under the child's table name. The Result constructor walks Document, Jobs,
 * OperationResults and Records by looking those IDs up in the shared XmlParser<T>.Items stores,
 * copying everything into Status and Record objects. Disposing the unit of work calls
 * XmlParser.ClearAll, so the Result is built from the stores inside ParseInternal, before
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TalvoNix.ServiceProviders.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public class ResponseXmlParser
    {
        /// <summary>
        /// Validates and parses the response XML, returning the collected statuses, errors and warnings.
        /// </summary>
        /// <param name="responseXml">The response XML to parse.</param>
        public static Result ParseResponseXml(string responseXml)
        {
            Result result = null;
            // The result is taken inside the using block, because disposal discards the unit of
            // work's own reference to it.
            using (ResponseUnitOfWork unitOfWork = new ResponseUnitOfWork(responseXml, true))
            {
                result = unitOfWork.Result;
                // A null Result comes back only when the XML failed validation, because the getter
                // throws for valid XML that has no stored result. In that case the validation
                // messages are the only content.
                if (result == null)
                {
                    result = new Result();
                    if (unitOfWork.XmlValidationErrors != null)
                        result.XmlValidationErrors.AddRange(unitOfWork.XmlValidationErrors);
                    if (unitOfWork.XmlValidationWarnings != null)
                        result.XmlValidationWarnings.AddRange(unitOfWork.XmlValidationWarnings);
                }
                else if (result.Status != null)
                {
                    // Errors and warnings that the response document itself reports are also
                    // copied into the validation lists, so IsXmlValid turns false for them as
                    // well.
                    if (result.Status.Errors != null)
                        result.XmlValidationErrors.AddRange(result.Status.Errors);
                    if (result.Status.Warnings != null)
                        result.XmlValidationWarnings.AddRange(result.Status.Warnings);
                }
            }
            // The Result stays usable after disposal, because it holds its own Status and Record
            // objects rather than the parsed items.
            return result;
        }

        /// <summary>
        /// This class contains the result of the parsing operation performed by <see cref="ResponseXmlParser.ParseResponseXml"/>.
        /// </summary>
        public class Result
        {
            private List<string> mXmlValidationErrors;
            private List<string> mXmlValidationWarnings;
            private DateTime mTimestamp;
            private Status mStatus;
            /// <summary>
            /// Statuses are keyed by job code and kept in sorted key order.
            /// </summary>
            private SortedDictionary<string, CompleteJobStatus> mJobStatuses;

            public Result()
            {
                mXmlValidationErrors = new List<string>();
                mXmlValidationWarnings = new List<string>();
                // Without a document, the timestamp is the local time at construction, not a value
                // from the response.
                mTimestamp = System.DateTime.Now;
                mStatus = new Status();
                mJobStatuses = new SortedDictionary<string, CompleteJobStatus>();
            }

            /// <summary>
            /// Fills the result from a parsed document. The child-ID lists are only keys into the
            /// static item stores, so this must run while those stores still hold the same parse's
            /// items.
            /// </summary>
            public Result(DocumentData document)
                : this()
            {
                mTimestamp = document.Timestamp;
                foreach (string error in document.Errors)
                    mStatus.AddError(error);
                foreach (string warning in document.Warnings)
                    mStatus.AddWarning(warning);

                // These are shared static stores filled by the parsers; below, an ID with no
                // entry, or with a null entry, is skipped.
                IDictionary<int, JobData> jobsByID = XmlParser<JobData>.Items;
                IDictionary<int, OperationResultData> opResultsByID = XmlParser<OperationResultData>.Items;
                IDictionary<int, RecordData> recordsByID = XmlParser<RecordData>.Items;

                // process jobs
                foreach (int jobID in document.GetChildIDs(JobData.kTableName))
                {
                    JobData job;
                    if (jobsByID.TryGetValue(jobID, out job) && job != null)
                    {
                        CompleteJobStatus jobStatus = new CompleteJobStatus();
                        foreach (string error in job.Errors)
                            jobStatus.JobStatus.AddError(error);
                        foreach (string warning in job.Warnings)
                            jobStatus.JobStatus.AddWarning(warning);

                        // process operationResults
                        foreach (int opResultID in job.GetChildIDs(OperationResultData.kTableName))
                        {
                            OperationResultData opResult;
                            if (opResultsByID.TryGetValue(opResultID, out opResult) && opResult != null)
                            {
                                Status opStatus;
                                // Operation results of the same kind within one job share a single
                                // Status. For example, two Insert elements in a job add their
                                // errors, warnings and records to the same entry.
                                if (!jobStatus.StatusByOperation.TryGetValue(opResult.Operation, out opStatus) || opStatus == null)
                                {
                                    opStatus = new Status();
                                    jobStatus.StatusByOperation[opResult.Operation] = opStatus;
                                }
                                foreach (string error in opResult.Errors)
                                    opStatus.AddError(error);
                                foreach (string warning in opResult.Warnings)
                                    opStatus.AddWarning(warning);

                                // process records
                                foreach (int recordID in opResult.GetChildIDs(RecordData.kTableName))
                                {
                                    RecordData record;
                                    if (recordsByID.TryGetValue(recordID, out record) && record != null)
                                    {
                                        Record result = new Record(record.Type, record.UID, record.XmlID, record.OriginalKey,
                                           record.Reference, record.Descriptor);
                                        if (!string.IsNullOrEmpty(record.Error))
                                            result.Error = record.Error;
                                        if (!string.IsNullOrEmpty(record.Warning))
                                            result.Warning = record.Warning;
                                        // Each record becomes a separate Record holding copies of
                                        // the RecordData values, so it does not depend on the item
                                        // stores afterwards.
                                        opStatus.AddRecord(result);
                                    }
                                }
                            }
                        }

                        // Because results are keyed by job code, a later job with the same code
                        // replaces an earlier one, and a null code makes the SortedDictionary
                        // throw ArgumentNullException.
                        mJobStatuses[job.Code] = jobStatus;
                    }
                }
            }

            /// <summary>
            /// Warnings count too: any validation warning makes the XML count as invalid.
            /// </summary>
            public bool IsXmlValid { get { return mXmlValidationErrors.Count == 0 && mXmlValidationWarnings.Count == 0; } }
            public List<string> XmlValidationErrors { get { return mXmlValidationErrors; } }
            public List<string> XmlValidationWarnings { get { return mXmlValidationWarnings; } }
            public DateTime Timestamp { get { return mTimestamp; } }
            public Status Status { get { return mStatus; } }
            public SortedDictionary<string, CompleteJobStatus> JobStatuses { get { return mJobStatuses; } }
        }

        #region ResponseUnitOfWork Class private
        /// <summary>
        /// This class parses the data passed to it then binds up the parsed results as a <see cref="ResponseXmlParser.Result"/> object.
        /// </summary>
        public class ResponseUnitOfWork : UnitOfWork
        {
            /// <summary>
            /// Resolved once, when the type is initialized, from the configured install path.
            /// </summary>
            private static readonly string[] SchemaPaths = 
            {
                Path.Combine(AppConfiguration.Instance.InstallPath, "AppResources", "XSD", "APIResponse.xsd"),
            };

            //
            // The result from parsing the response document.
            //
            private Result mResult;

            /// <summary>
            /// Creates a single, read-only instance of this class.
            /// </summary>
            /// <param name="inputXML">
            /// A Unicode string containing input XML that is to be parsed.
            /// </param>
            /// <param name="validate">Flag indicating if the input should be validated against its schema</param>
            public ResponseUnitOfWork(string inputXML, bool validate)
                : base(inputXML, validate, null)
            {
            }

            /// <summary>
            /// Returns the schema paths.
            /// </summary>
            protected override string[] XMLRequestSchemaPaths { get { return SchemaPaths; } }

            /// <summary>
            /// Returns the result from parsing the response document.
            /// </summary>
            public Result Result
            {
                get
                {
                    // Throws when the XML is valid but no parse has stored a result yet; for
                    // invalid XML it returns null instead.
                    if (mResult == null && IsValidXML)
                        throw new System.InvalidOperationException("Attempt to get 'Result' without calling ParseXML() first.");
                    return mResult;
                }
            }

            /// <summary>
            /// Parses the passed in XML data and binds up the parsed results as a <see cref="ResponseXmlParser.Result"/>.
            /// </summary>
            /// <param name="root"></param>
            /// <param name="jobCode"></param>
            protected override System.Collections.Generic.SortedDictionary<string, IJobUnitOfWork> ParseInternal(XmlNode root, string jobCode)
            {
                // A parser with no parent, so the document is the top of the item tree.
                DocumentXmlParser parser = new DocumentXmlParser(null);
                parser.Parse(root);
                // Built here, while the static item stores still hold this parse's items.
                mResult = new Result(parser.Item);
                // A response produces no job units of work, and jobCode is not used.
                return null;
            }

            /// <summary>
            /// In addition to the responsibility defined by the base class, this method must release its local resources, also.
            /// </summary>
            public override void Dispose()
            {
                mResult = null;
                // Runs after the result reference is dropped and before the base disposal. A
                // Result handed out earlier keeps its own Status and Record objects.
                XmlParser.ClearAll();
                base.Dispose();
            }
        }
        #endregion
        #region Item Classes: Document, Job, Operation, Record
        /// <summary>
        /// The data of a response document element.
        /// </summary>
        [XmlTableMapping(kTableName)]
        public class DocumentData : ItemData
        {
            static DocumentData()
            {
                // Calling the inherited LoadMappings first runs ItemData's static constructor,
                // which already registers every mapped type in the assembly. This call then
                // rebuilds the entry for this type, and the indexer assignment replaces the
                // earlier one.
                LoadMappings(typeof(DocumentData));
            }
            private List<string> mErrors = new List<string>();
            private List<string> mWarnings = new List<string>();
            private DateTime mTimestamp;

            public DocumentData()
            {
            }

            /// <summary>
            /// Timestamp is mapped as a child element under its own name. Errors and Warnings carry
            /// no mapping and are filled by DocumentXmlParser instead.
            /// </summary>
            [XmlPropertyMapping]
            public DateTime Timestamp { get { return mTimestamp; } set { mTimestamp = value; } }
            public List<string> Errors { get { return mErrors; } }
            public List<string> Warnings { get { return mWarnings; } }

            /// <summary>
            /// Null or empty texts are dropped, so an empty Error or Warning element adds nothing.
            /// </summary>
            public void AddError(string text)  { if (!string.IsNullOrEmpty(text)) mErrors.Add(text); }
            public void AddWarning(string text) { if (!string.IsNullOrEmpty(text)) mWarnings.Add(text); }

            public const string kTableName = "Document";
        }

        /// <summary>
        /// The data of a job element.
        /// </summary>
        [XmlTableMapping(kTableName)]
        public class JobData : ItemData, IComparable<JobData>
        {
            static JobData()
            {
                // Same re-registration as in DocumentData's static constructor.
                LoadMappings(typeof(JobData));
            }
            private List<string> mErrors = new List<string>();
            private List<string> mWarnings = new List<string>();
            private string mCode;

            public JobData()
            {
            }

            /// <summary>
            /// Code comes from an attribute of the Job element and becomes the job's key in
            /// Result.JobStatuses.
            /// </summary>
            [XmlPropertyMapping(IsXmlAttribute = true)]
            public string Code { get { return mCode; } set { mCode = value; } }
            public List<string> Errors { get { return mErrors; } }
            public List<string> Warnings { get { return mWarnings; } }

            public void AddError(string text) { if (!string.IsNullOrEmpty(text)) mErrors.Add(text); }
            public void AddWarning(string text) { if (!string.IsNullOrEmpty(text)) mWarnings.Add(text); }

            /// <summary>
            /// Orders the same way as ItemData: by parent ID, then by ID.
            /// </summary>
            public int CompareTo(ResponseXmlParser.JobData other)
            {
                return base.CompareTo(other);
            }

            public const string kTableName = "Job";
        }

        /// <summary>
        /// The data of an operation result element.
        /// </summary>
        [XmlTableMapping(kTableName)]
        public class OperationResultData : ItemData, IComparable<OperationResultData>
        {
            private Operation mOperation;
            private List<string> mErrors;
            private List<string> mWarnings;
            private List<RecordData> mRecords;

            static OperationResultData()
            {
                LoadMappings(typeof(OperationResultData));
            }

            public OperationResultData()
            {
                mOperation = default(Operation);
                mErrors = new List<string>();
                mWarnings = new List<string>();
                mRecords = new List<RecordData>();
            }

            /// <summary>
            /// Operation has no mapping; OperationResultXmlParser sets it from the kind its caller
            /// chose by element name (Insert, Update or Delete).
            /// </summary>
            public Operation Operation { get { return mOperation; } set { mOperation = value; } }
            public List<string> Errors { get { return mErrors; } }
            public List<string> Warnings { get { return mWarnings; } }

            public void AddError(string text) { if (!string.IsNullOrEmpty(text)) mErrors.Add(text); }
            public void AddWarning(string text) { if (!string.IsNullOrEmpty(text)) mWarnings.Add(text); }

            public List<RecordData> Records { get { return mRecords; } }

            public int CompareTo(ResponseXmlParser.OperationResultData other)
            {
                return base.CompareTo(other);
            }

            /// <summary>
            /// Used as the single key under which a job files all of its operation results,
            /// whatever their kind.
            /// </summary>
            public const string kTableName = "OperationResult";
        }

        /// <summary>
        /// The data of a record element.
        /// </summary>
        [XmlTableMapping(kTableName)]
        public class RecordData : ItemData, IComparable<RecordData>
        {
            static RecordData()
            {
                LoadMappings(typeof(RecordData));
            }
            public RecordData()
            {
            }

            /// <summary>
            /// Type, XmlID and the original key are read as attributes of the Record element, the
            /// last one from "OrigKey".
            /// </summary>
            [XmlPropertyMapping(IsXmlAttribute = true)]
            public string Type { get; set; }
            [XmlPropertyMapping (IsXmlAttribute = true)]
            public string XmlID { get; set; }
            [XmlPropertyMapping(IsXmlAttribute = true, XmlName="OrigKey")]
            public string OriginalKey { get; set; }
            [XmlPropertyMapping]
            public Guid UID { get; set; }
            /// <summary>
            /// Reference is read from a "Ref" child element; UID, Descriptor, Warning and Error use
            /// child elements named after themselves.
            /// </summary>
            [XmlPropertyMapping(XmlName = "Ref")]
            public string Reference { get; set; }
            [XmlPropertyMapping]
            public string Descriptor { get; set; }
            [XmlPropertyMapping]
            public string Warning { get; set; }
            [XmlPropertyMapping]
            public string Error { get; set; }

            public int CompareTo(ResponseXmlParser.RecordData other)
            {
                return base.CompareTo(other);
            }

            /// <summary>
            /// Matches the name under which OperationResultXmlParser files record IDs, which is
            /// what lets the Result constructor find them.
            /// </summary>
            public const string kTableName = "Record";
        }
        #endregion Item Classes: Job, Operation, Record
        #region XmlParser Classes: Document, Job, Operation, Record

        /// <summary>
        /// Top of the parser tree: it reads the Document element and starts a JobXmlParser for each
        /// Job child.
        /// </summary>
        public class DocumentXmlParser : XmlParser<ResponseXmlParser.DocumentData>
        {
            public DocumentXmlParser(XmlParser parent) : base(parent) { }

            /// <summary>
            /// The mapped Timestamp is read through its binding, then the Errors, Warnings and Jobs
            /// children; any other child is ignored.
            /// </summary>
            public override void Parse(XmlNode node)
            {
                base.Parse(node);
                foreach (XmlNode child in node.ChildNodes)
                {
                    switch (child.LocalName)
                    {
                        case "Errors":
                            // Only children named Error are taken, so whitespace, comments or
                            // other elements inside Errors are skipped; Warnings below works the
                            // same way.
                            foreach (XmlNode error in child.ChildNodes)
                            {
                                if (error.LocalName == "Error")
                                    mItem.AddError(error.InnerText);
                            }
                            break;
                        case "Warnings":
                            foreach (XmlNode error in child.ChildNodes)
                            {
                                if (error.LocalName == "Warning")
                                    mItem.AddWarning(error.InnerText);
                            }
                            break;
                        case "Jobs":
                            foreach (XmlNode jobNode in child.ChildNodes)
                            {
                                if (jobNode.LocalName == "Job")
                                {
                                    // Each job parser gets this parser as its parent. The new
                                    // item's ID is filed under "Job", the same key as
                                    // JobData.kTableName, which the Result constructor reads.
                                    XmlParser parser = new JobXmlParser(this);
                                    parser.Parse(jobNode);
                                    mItem.AddChildID(jobNode.LocalName, parser.ItemID);
                                }
                            }
                            break;
                    }
                }
            }

            public SortedDictionary<string, IJobUnitOfWork> JobUnitsOfWork
            {
                // Always null, because a response carries no job units of work.
                get { return null; }
            }

            /// <summary>
            /// Clears the four item stores for RecordData, OperationResultData, JobData and
            /// DocumentData.
            /// </summary>
            public void ClearItems()
            {
                XmlParser<RecordData>.Clear();
                XmlParser<OperationResultData>.Clear();
                XmlParser<JobData>.Clear();
                XmlParser<DocumentData>.Clear();
            }
        }

        public class JobXmlParser : XmlParser<ResponseXmlParser.JobData>
        {
            public JobXmlParser(XmlParser parent) : base(parent) { }

            /// <summary>
            /// Handles one child of a Job element; children with any other name are ignored here.
            /// </summary>
            protected override void ParseNodeEx(XmlNode node, List<XmlNode> parentNodes)
            {
                switch (node.LocalName)
                {
                    case "Errors":
                        foreach (XmlNode error in node.ChildNodes)
                        {
                            if (error.LocalName == "Error")
                                mItem.AddError(error.InnerText);
                        }
                        break;
                    case "Warnings":
                        foreach (XmlNode error in node.ChildNodes)
                        {
                            if (error.LocalName == "Warning")
                                mItem.AddWarning(error.InnerText);
                        }
                        break;
                    case "Insert":
                        {
                            // All three operation kinds are filed under the single OperationResult
                            // table name, with the kind kept on the item itself, so the Result
                            // walks them together in ID order.
                            OperationResultXmlParser parser = new OperationResultXmlParser(this, Operation.Insert);
                            parser.Parse(node);
                            mItem.AddChildID(OperationResultData.kTableName, parser.ItemID);
                        }
                        break;
                    case "Update":
                        {
                            OperationResultXmlParser parser = new OperationResultXmlParser(this, Operation.Update);
                            parser.Parse(node);
                            mItem.AddChildID(OperationResultData.kTableName, parser.ItemID);
                        }
                        break;
                    case "Delete":
                        {
                            OperationResultXmlParser parser = new OperationResultXmlParser(this, Operation.Delete);
                            parser.Parse(node);
                            mItem.AddChildID(OperationResultData.kTableName, parser.ItemID);
                        }
                        break;
                }
            }
        }

        public class OperationResultXmlParser : XmlParser<ResponseXmlParser.OperationResultData>
        {
            public OperationResultXmlParser(XmlParser parent, Operation operation) : base(parent)
            {
                // The kind comes from the caller, which chose it from the element name, because
                // OperationResultData has no mapping for it.
                mItem.Operation = operation;
            }

            protected override void ParseNodeEx(XmlNode node, List<XmlNode> parentNodes)
            {
                switch (node.LocalName)
                {
                    case "Errors":
                        foreach (XmlNode error in node.ChildNodes)
                        {
                            if (error.LocalName == "Error")
                                mItem.AddError(error.InnerText);
                        }
                        break;
                    case "Warnings":
                        foreach (XmlNode error in node.ChildNodes)
                        {
                            if (error.LocalName == "Warning")
                                mItem.AddWarning(error.InnerText);
                        }
                        break;
                    case "Records":
                        foreach (XmlNode recordNode in node.ChildNodes)
                        {
                            if (recordNode.LocalName == "Record")
                            {
                                XmlParser parser = new RecordXmlParser(this);
                                parser.Parse(recordNode);
                                // Filed under "Record", which matches RecordData.kTableName as
                                // read by the Result constructor.
                                mItem.AddChildID(recordNode.LocalName, parser.ItemID);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds nothing to its base; a RecordData's values come only from what
        /// XmlParser&lt;RecordData&gt; does with the type's mappings.
        /// </summary>
        public class RecordXmlParser : XmlParser<ResponseXmlParser.RecordData>
        {
            public RecordXmlParser(XmlParser parent) : base(parent) { }
        }
        #endregion XmlParser Classes: Job, Operation, Record
    }
}
