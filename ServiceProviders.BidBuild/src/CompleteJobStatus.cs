/*
 * Tracks a job's outcome as one job-wide Status plus one Status per Operation, each holding
 * errors, warnings and records, with string key/value extra data alongside. Per-operation entries
 * are created on first use by GetStatus, and operation-scoped errors and warnings added through
 * AddError and AddWarning are also copied into the job-wide status, while records are not.
 * Serialize and the dictionary constructor share the keys "JobStatus", "StatusByOperation"
 * (operations stored as int) and "ExtraData", so one rebuilds the other. GetXml emits the job-wide
 * elements followed by the commit operations, and Merge folds another instance's messages, records
 * and extra data into this one.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

using TalvoNix.ServiceProviders.Common;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public class CompleteJobStatus
    {
        /// <summary>
        /// Job-wide status; operation-scoped errors and warnings added through AddError and
        /// AddWarning also land here.
        /// </summary>
        private Status mJobStatus;
        /// <summary>
        /// Filled lazily by GetStatus, so an operation has no entry until something is added for it
        /// or it is read from serialized data.
        /// </summary>
        private Dictionary<Operation, Status> mStatusByOperation;
        private Dictionary<string, string> mExtraData;

        public CompleteJobStatus()
        {
            mJobStatus = new Status();
            mStatusByOperation = new Dictionary<Operation, Status>();
            mExtraData = new Dictionary<string, string>();
        }

        /// <summary>
        /// The per-operation and extra-data sections are read only when their values have exactly
        /// the expected dictionary types; a missing or mismatched section leaves the empty default
        /// built by this().
        /// </summary>
        public CompleteJobStatus(Dictionary<string, object> ht)
            : this()
        {
            if (ht != null)
            {
                if (ht.ContainsKey("JobStatus"))
                {
                    Dictionary<string, object> statusHash = ht["JobStatus"] as Dictionary<string, object>;
                    mJobStatus = new Status(statusHash);
                }
                if (ht.ContainsKey("StatusByOperation"))
                {
                    Dictionary<int, Dictionary<string, object>> hash = ht["StatusByOperation"] as Dictionary<int, Dictionary<string, object>>;
                    if (hash != null)
                    {
                        foreach (var pair in hash)
                        {
                            // Integer keys that match no Operation member are dropped instead of
                            // being cast to an undefined enum value.
                            if (Enum.IsDefined(typeof(Operation), pair.Key))
                            {
                                mStatusByOperation[(Operation)pair.Key] = new Status(pair.Value);
                            }
                        }
                    }
                }
                if (ht.ContainsKey("ExtraData"))
                {
                    Dictionary<string, string> extraDataHash = ht["ExtraData"] as Dictionary<string, string>;
                    if (extraDataHash != null)
                    {
                        // Copied so later changes to the caller's dictionary do not reach this
                        // instance.
                        mExtraData = new Dictionary<string, string>(extraDataHash);
                    }
                }
            }
        }

        /// <summary>
        /// Empty per-operation and extra-data maps are left out, and reading the result back
        /// through the dictionary constructor yields empty maps again, so the round trip is
        /// equivalent. Operation keys are written as int, matching the cast the constructor
        /// performs.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> ht = new Dictionary<string, object>();
            if (mJobStatus != null) ht["JobStatus"] = mJobStatus.Serialize();
            if (mStatusByOperation != null && mStatusByOperation.Count > 0)
            {
                Dictionary<int, Dictionary<string, object>> statusByOperationHash = new Dictionary<int, Dictionary<string, object>>();
                foreach (var pair in mStatusByOperation)
                {
                    statusByOperationHash[(int)pair.Key] = pair.Value.Serialize();
                }
                ht["StatusByOperation"] = statusByOperationHash;
            }
            // Handed out as a copy so the caller cannot change this instance's extra data through
            // the result.
            if (mExtraData != null && mExtraData.Count > 0) ht["ExtraData"] = new Dictionary<string, string>(mExtraData);
            return ht;
        }

        /// <summary>
        /// Only Insert, Update, Delete and Move are emitted, in that order, after the job-wide
        /// elements; any other operation in the map is not written, and an operation with no status
        /// contributes nothing.
        /// </summary>
        public XElement[] GetXml()
        {
            List<XElement> list = new List<XElement>(JobStatus.GetXml());
            Operation[] commitActions = { Operation.Insert, Operation.Update, Operation.Delete, Operation.Move };
            foreach (Operation key in commitActions)
            {
                XElement xStatus = GetStatusByOperationXml(key);
                if (xStatus != null) list.Add(xStatus);
            }
            return list.ToArray();
        }

        private XElement GetStatusByOperationXml(Operation actionType)
        {
            Status status;
            if (StatusByOperation.TryGetValue(actionType, out status) && status != null)
            {
                // The operation's enum name is passed to Status.GetXml, e.g. "Update" for
                // Operation.Update.
                return status.GetXml(actionType.ToString());
            }
            return null;
        }

        public Status JobStatus
        {
            get { return mJobStatus; }
            set { mJobStatus = value; }
        }

        public Dictionary<Operation, Status> StatusByOperation
        {
            get { return mStatusByOperation; }
            set { mStatusByOperation = value; }
        }

        public Dictionary<string, string> ExtraData
        {
            get { return mExtraData; }
            set { mExtraData = value; }
        }

        /// <summary>
        /// Records are kept only under the operation, not in the job-wide status; IsChanged counts
        /// them.
        /// </summary>
        public void AddRecord( Operation operation, Record record)
        {
            GetStatus(operation).AddRecord(record);
        }

        public void AddError(string error)
        {
            JobStatus.AddError(error);

        }

        /// <summary>
        /// The error is stored twice: AddError(Operation.Delete, "x") leaves "x" in the Delete
        /// status and in the job-wide status.
        /// </summary>
        public void AddError( Operation operation, string error)
        {
            GetStatus(operation).AddError(error);
            AddError(error);
        }

        public void AddWarning(string warning)
        {
            JobStatus.AddWarning(warning);
        }

        public void AddWarning( Operation operation, string warning)
        {
            GetStatus(operation).AddWarning(warning);
            AddWarning(warning);
        }

        /// <summary>
        /// Returns the existing status or creates and stores an empty one, also replacing an entry
        /// stored as null, so callers can add to the result without null checks.
        /// </summary>
        private Status GetStatus( Operation operation)
        {
            Status status;
            if (!mStatusByOperation.TryGetValue(operation, out status) || status == null)
            {
                status = new Status();
                mStatusByOperation[operation] = status;
            }
            return status;
        }

        /// <summary>
        /// True only when some operation status holds at least one record; errors and warnings
        /// alone never mark the job as changed.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                if (mStatusByOperation != null)
                {
                    foreach (Status status in mStatusByOperation.Values)
                    {
                        if (status.Records != null && status.Records.Count > 0) return true;
                    }
                }
                return false;
            }
        }

        public void Merge(CompleteJobStatus source)
        {
            // Merging into itself is skipped, since it would read from the very collections it
            // adds to.
            if (source != null && source != this)
            {
                // merge jobstatus
                if (source.JobStatus.Errors != null)
                {
                    foreach (string error in source.JobStatus.Errors)
                    {
                        JobStatus.AddError(error);
                    }
                }
                if (source.JobStatus.Warnings != null)
                {
                    foreach (string warning in source.JobStatus.Warnings)
                    {
                        JobStatus.AddWarning(warning);
                    }
                }

                // merge extra data
                if (source.ExtraData != null && source.ExtraData.Count > 0)
                {
                    if (ExtraData == null) ExtraData = new Dictionary<string, string>();
                    foreach (var pair in source.ExtraData)
                    {
                        // Source values overwrite existing ones with the same key.
                        ExtraData[pair.Key] = pair.Value;
                    }
                }

                // merge states
                foreach (var statePair in source.StatusByOperation)
                {
                    Operation key = statePair.Key;
                    Status myStatus = GetStatus(key);
                    if (statePair.Value.Errors != null)
                    {
                        foreach (string error in statePair.Value.Errors)
                        {
                            myStatus.AddError(error);
                        }
                    }
                    if (statePair.Value.Warnings != null)
                    {
                        foreach (string warning in statePair.Value.Warnings)
                        {
                            myStatus.AddWarning(warning);
                        }
                    }
                    if (statePair.Value.Records != null)
                    {
                        foreach (Record record in statePair.Value.Records)
                        {
                            myStatus.AddRecord(record);
                        }
                    }
                }
            }
        }
    }

}
