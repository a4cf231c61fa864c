/*
 * Keeps log entries in a private list rather than a store, giving an ISAPLogger that works with no
 * back end. An insert builds an entry whose transaction ID is the interface name plus a fixed
 * suffix, and returns that ID. The update methods and the single-entry lookup find the entry by
 * that ID through FindEntryByTransactionID, which creates an entry first when none exists. Each
 * update stamps Updated in UTC and replaces the status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace TalvoNix.SAPWebServices.Common.Logging
{
    public class InMemorySAPLogger : ISAPLogger
    {
        /// <summary>
        /// All entries stay here for the object's lifetime, and only a re-insert under the same
        /// transaction ID removes one.
        /// </summary>
        private readonly List<SAPLogEntry> mLogEntries = new List<SAPLogEntry>();

        #region ISAPLogger Implementation

        public string InsertInitializedLogEntry(string jobCode, string interfaceName, string username)
        {
            var logEntry = new SAPLogEntry
            {
                TransactionID = string.Format("{0}{1}", interfaceName,"TransIdHere"),
                LogNumber = string.Format("{0}{1}", interfaceName, "LogNumHere"),
                Username = username,
                Created = DateTime.Now.ToUniversalTime(),
                InterfaceName = interfaceName,
                JobCode = jobCode,
                Status = ValidLogStatuses.Initialize,
            };

            // A second insert for the same interface replaces the older entry, so at most one
            // entry is kept per transaction ID.
            var existingEntry = mLogEntries.FirstOrDefault(e => e.TransactionID == logEntry.TransactionID);
            if (existingEntry != null)
            {
                mLogEntries.Remove(existingEntry);
            }

            mLogEntries.Add(logEntry);

            return logEntry.TransactionID;
        }

        public void UpdateLogEntryAsError(string jobCode, string interfaceName, string username, string transactionID, List<string> messages,
                                          string interfaceLogMessage)
        {
            var entry = FindEntryByTransactionID(transactionID);

            entry.Updated = DateTime.Now.ToUniversalTime();
            entry.Status = ValidLogStatuses.Error;
        }

        public void UpdateLogEntry(string jobCode, string interfaceName, string username, string transactionID, string status)
        {
            var entry = FindEntryByTransactionID(transactionID);

            entry.Updated = DateTime.Now.ToUniversalTime();
            entry.Status = status;
        }

        public void UpdateLogEntryWithMessage(string jobCode, string interfaceName, string username, string transactionID, string status,
                                              string message)
        {
            var entry = FindEntryByTransactionID(transactionID);

            entry.Updated = DateTime.Now.ToUniversalTime();
            entry.Status = status;
            // Replaces any earlier messages with a one-item list instead of appending to them.
            entry.Messages = new List<string> { message };
        }

        public List<SAPLogEntry> GetLogEntriesByDate(string jobCode, DateTime from, DateTime to, string interfaceName, string status)
        {
            // Passing "All" for interfaceName or status skips that filter, while from and to are
            // inclusive bounds compared with the UTC Created time.
            var entries = mLogEntries.Where(entry => entry.JobCode == jobCode && (interfaceName == "All" || entry.InterfaceName == interfaceName)
                                                     && (status == "All" || entry.Status == status)
                                                     && entry.Created >= from && entry.Created <= to);

            return entries.ToList();
        }

        public SAPLogEntry GetLogEntriesByTransactionID(string transactionID, string jobCode)
        {
            return FindEntryByTransactionID(transactionID);
        }

        public List<SAPLogEntry> GetLogEntriesByTransactionIDs(string[] jobCodes, string[] transactionIDs)
        {
            // Unlike the single-ID lookup, this never creates entries, so an ID that isn't stored
            // is just missing from the result.
            var entries = mLogEntries.Where(entry => jobCodes.Contains(entry.JobCode) && transactionIDs.Contains(entry.TransactionID));

            return entries.ToList();
        }

        private SAPLogEntry FindEntryByTransactionID(string transactionID)
        {
            var entry = mLogEntries.FirstOrDefault(e => e.TransactionID == transactionID);

            if (entry == null)
            {
                // Rebuilds the interface name by dropping the 11-character suffix, so
                // "WBSTransIdHere" gives "WBS". An ID shorter than the suffix makes Substring
                // throw ArgumentOutOfRangeException.
                var interfaceName = transactionID.Substring(0, transactionID.Length - "TransIdHere".Length);
                InsertInitializedLogEntry("SomeJobCode", interfaceName, "SomeUser");

                entry = mLogEntries.FirstOrDefault(e => e.TransactionID == transactionID);
            }

            return entry;
        }

        #endregion
    }
}
