/*
 * Implements ISAPLogger over two WCF client proxies, one that writes log rows and one that queries
 * them. A fresh proxy is created for each call with credentials from app settings, closed after
 * success and aborted on failure. Each write sends one message row carrying job code, interface,
 * user and status; the first write returns the log handle that later writes and queries use.
 * Queries return raw rows, which are grouped by log handle and folded into SAPLogEntry objects
 * whose status and fields come from each group's last row. Successful updates and each write
 * failure are also recorded in the local event log.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Threading;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.SAPWebServices.Log.Query;

namespace TalvoNix.SAPWebServices
{
    public class RealSAPLogger : ISAPLogger
    {
        #region Constants

        /// <summary>
        /// Every write and every query sends this same object name.
        /// </summary>
        private const string SapObjectName = "/TORRITEC/HD";
        /// <summary>
        /// Gives 21 digits: the date and time to the second, followed by seven fractional-second
        /// digits.
        /// </summary>
        private const string SapItimestampDatetimeFormat = "yyyyMMddHHmmssfffffff";

        #endregion

        /// <summary>
        /// Writes the INITIALIZE row and returns the handle the service assigns, which later
        /// updates and queries take as transactionID.
        /// </summary>
        public string InsertInitializedLogEntry(string jobCode, string interfaceName, string username)
        {
            var writeLogService = GetWriteProxy();
            try
            {
                var writeRequest = new Log.Write._torritec_messageLogging();
                var newMessageLog = new Log.Write._torritec_logMessage
                {
                    Status = "INITIALIZE",
                    Object = SapObjectName,
                    Msgid = "zcpe_msglog",
                    Project = jobCode,
                    Username = username,
                    Interface = interfaceName,
                };

                writeRequest.ErrReturn = new Log.Write.Bapiret2[0];
                // Write timestamps are taken in UTC.
                writeRequest.ITimestamp = ConvertDateTimeToITimeStamp(DateTime.UtcNow);
                writeRequest.TLogmsg = new[] { newMessageLog };

                var response = writeLogService._torritec_messageLogging(writeRequest);
                // The proxy is closed only after the call succeeds; the catch block aborts it
                // instead.
                writeLogService.Close();

                return response.ELoghandle;
            }
            catch (Exception e)
            {
                WriteLogFailureMessage("INITIALIZE", e.Message, null, interfaceName, jobCode, username);
                // Endpoint-not-found errors are tagged so callers can tell that the logging
                // endpoint failed. They and security errors propagate unchanged. Any other error
                // becomes a new Exception whose message is the localized prefix followed by the
                // original message.
                if (e is EndpointNotFoundException)
                {
                    e.Data.Add("ENDPOINT_TYPE", "LOGGING");
                }
                writeLogService.Abort();
                if (e is EndpointNotFoundException || e is MessageSecurityException)
                {
                    throw;
                }

                throw new Exception(Common.LocalizedStrings.LoggingServiceError + e.Message);
            }
        }

        public void UpdateLogEntry(string jobCode,
                                   string interfaceName,
                                   string username,
                                   string transactionID,
                                   string status)
        {
            // Performs the same write with no message text.
            UpdateLogEntryWithMessage(jobCode, interfaceName, username, transactionID, status, null);
        }

        /// <summary>
        /// Failures here are written to the event log and swallowed, so callers carry on without
        /// the update.
        /// </summary>
        public void UpdateLogEntryWithMessage(string jobCode,
                                              string interfaceName,
                                              string username,
                                              string transactionID,
                                              string status,
                                              string message)
        {
            var writeLogService = GetWriteProxy();
            try
            {
                var writeRequest = new Log.Write._torritec_messageLogging();
                // Msgty is "S" only for exactly "SUCCESS"; any other status, including ERROR, is
                // sent as "I".
                var newMessageLog = new Log.Write._torritec_logMessage
                {
                    Status = status,
                    Loghandle = transactionID,
                    Project = jobCode,
                    Object = SapObjectName,
                    Msgid = "zcpe_msglog",
                    Username = username,
                    Interface = interfaceName,
                    Msgty = status == "SUCCESS" ? "S" : "I",
                    Msgno = "999",
                    Probclass = "2",
                };

                // An empty message leaves Msgdata unset rather than sending an empty string.
                if (!string.IsNullOrEmpty(message))
                {
                    newMessageLog.Msgdata = message;
                }

                writeRequest.ErrReturn = new Log.Write.Bapiret2[0];
                writeRequest.ITimestamp = ConvertDateTimeToITimeStamp(DateTime.UtcNow);
                writeRequest.TLogmsg = new[] { newMessageLog };

                writeLogService._torritec_messageLogging(writeRequest);
                writeLogService.Close();

                // With a handle, a localized handle clause is added to the event text; without
                // one, the clause is left out.
                var handleText = (string.IsNullOrEmpty(transactionID)) ? string.Empty : string.Format(Common.LocalizedStrings.LogHandleMessage, transactionID);

                // The event log entry is written only after the remote write has succeeded.
                EventLogHelper.WriteToLog(string.Format(Common.LocalizedStrings.WriteToLocalLog, status, interfaceName, username, jobCode, message, handleText),
                    EventLogEntryType.Information, 100);

                Thread.Sleep(1);
            }
            catch (Exception e)
            {
                WriteLogFailureMessage(status, e.Message, transactionID, interfaceName, jobCode, username);
                writeLogService.Abort();
            }
        }

        /// <summary>
        /// Always writes status ERROR with message type E. The messages list goes only into the
        /// local event-log entry, joined with CRLF. Failures are logged and swallowed.
        /// </summary>
        public void UpdateLogEntryAsError(string jobCode,
                                          string interfaceName,
                                          string username,
                                          string transactionID,
                                          List<string> messages,
                                          string interfaceLogMessage)
        {
            var writeLogService = GetWriteProxy();                 
            try
            {
                var errorStatus = "ERROR";
                var writeRequest = new Log.Write._torritec_messageLogging();
                var newMessageLog = new Log.Write._torritec_logMessage
                {
                    Status = errorStatus,
                    Loghandle = transactionID,
                    Project = jobCode,
                    Object = SapObjectName,
                    Msgty = "E",
                    Msgno = "003",
                    Probclass = "1",
                    Msgid = "zcpe_msglog",
                    Msgdata = Common.LocalizedStrings.InterfaceLogErrorMessage,
                    Interface = interfaceName,
                    Username = username,
                };

                // Unlike UpdateLogEntryWithMessage, an empty string here still replaces the
                // default text; only null keeps the default.
                if (interfaceLogMessage != null)
                {
                    newMessageLog.Msgdata = interfaceLogMessage;
                }

                writeRequest.ErrReturn = new Log.Write.Bapiret2[0];
                writeRequest.ITimestamp = ConvertDateTimeToITimeStamp(DateTime.UtcNow);
                writeRequest.TLogmsg = new[] { newMessageLog };

                writeLogService._torritec_messageLogging(writeRequest);
                writeLogService.Close();

                var handleText = (string.IsNullOrEmpty(transactionID)) ? string.Empty : string.Format(Common.LocalizedStrings.LogHandleMessage, transactionID);

                EventLogHelper.WriteToLog(string.Format(Common.LocalizedStrings.InterfaceErrorMessage, interfaceName, username, jobCode, (string.Join("\r\n", messages.ToArray())), handleText),
                    EventLogEntryType.Error, 500);                
            }
            catch (Exception e)
            {
                WriteLogFailureMessage("ERROR", e.Message, transactionID, interfaceName, jobCode, username);
                writeLogService.Abort();
            }
        }

        /// <summary>
        /// The event text records which write failed, such as INITIALIZE or ERROR, and includes the
        /// handle clause only when a handle is known.
        /// </summary>
        private void WriteLogFailureMessage(string logType, string exceptionMessage, string logHandle, string interfaceName, string jobCode, string userName)
        {
            var handleText = string.Empty;

            if (!string.IsNullOrEmpty(logHandle))
            {
                handleText = string.Format(Common.LocalizedStrings.LogHandleMessage, logHandle);
            }

            EventLogHelper.WriteToLog(
                string.Format(Common.LocalizedStrings.UnableToWriteInterfaceLog,
                              logType,
                              interfaceName,
                              userName,
                              jobCode,
                              exceptionMessage,
                              handleText), EventLogEntryType.Error, 500);
        }

        /// <summary>
        /// Returns one SAPLogEntry per log handle found in the date range, or an empty list when
        /// nothing matches.
        /// </summary>
        public List<SAPLogEntry> GetLogEntriesByDate(string jobCode,
                                                     DateTime from,
                                                     DateTime to,
                                                     string interfaceName,
                                                     string status)
        {
            var messages = GetLogEntriesByDateInSAPFormat(jobCode, from, to, interfaceName, status);

            return TransformSAPLogEntriesToNormalizedEntries(messages);
        }

        private List<SAPLogEntry> TransformSAPLogEntriesToNormalizedEntries(_torritec_logMessage[] entries)
        {
            // GroupBy keeps the order in which rows were returned, both across groups and within
            // each group. For example, rows with handles H1, H2, H1 give two entries, and H1's
            // entry is built from its two rows.
            return entries.GroupBy(entry => entry.Loghandle)
                          .Select(grouping => TransformSAPLogEntryToNormalizedEntry(grouping))
                          .ToList();
        }

        private SAPLogEntry TransformSAPLogEntryToNormalizedEntry(IEnumerable<_torritec_logMessage> entryMessages)
        {
            // Materialises the group once so that Any, Last and the message scan do not enumerate
            // it repeatedly; a group that is already a list is reused as is.
            var entries = entryMessages as IList<Log.Query._torritec_logMessage> ?? entryMessages.ToList();
            // Empty input yields null, and LogPoller treats a null lookup result as finished with
            // failure.
            if (!entries.Any())
            {
                return null;
            }

            // Status, names and timestamps all come from the last row, so an earlier row's status
            // is never reported.
            var entry = entries.Last();
            var status = entry.Status;

            return new SAPLogEntry
            {
                InterfaceName = entry.Interface,
                JobCode = entry.Project,
                Status = status,
                Username = entry.Username,
                Created = ConvertFromSAPUtcString(entry.CtimestampUtc),
                Updated = ConvertFromSAPUtcString(entry.UtimestampUtc),
                Messages = SAPMessagesToNormalizedMessages(entries),
                TransactionID = entry.Loghandle,
                LogNumber = entry.Lognumber,
            };            
        }

        /// <summary>
        /// Keeps rows with non-empty Msgdata and returns their texts in reverse row order; for
        /// example, Msgdata values "a", "", "c" give ["c","a"]. Each text passes through unchanged,
        /// because its one-element array is joined on its own.
        /// </summary>
        private List<string> SAPMessagesToNormalizedMessages(IEnumerable<_torritec_logMessage> sapMessages)
        {
            return RemoveEmptyMessages(sapMessages)
                .Select(msg => new {msg, msgArray = new[] {msg.Msgdata}})
                .Select(c => new {c, msgArrayNoEmpties = c.msgArray.Where(entry => !String.IsNullOrEmpty(entry)).ToArray()})
                .Select(c => String.Join("\r\n", c.msgArrayNoEmpties))
                .Reverse()
                .ToList();
        }

        private Log.Query._torritec_logMessage[] GetLogEntriesByDateInSAPFormat(string jobCode, 
                                                                                     DateTime from,
                                                                                     DateTime to, 
                                                                                     string interfaceName,
                                                                                     string status)
        {
            var queryLogService = GetQueryProxy();
            try
            {
                var request = new Log.Query._torritec_displayLogging();
                request.Object = SapObjectName;
                request.Project = jobCode;
                // from and to are formatted as given, with no time-zone conversion, into separate
                // date (yyyy-MM-dd) and time (HH:mm:ss) fields.
                request.FromDate = ConvertDateTimeToSAPDate(from);
                request.FromTime = ConvertDateTimeToSAPTime(from);
                request.UntilDate = ConvertDateTimeToSAPDate(to);
                request.UntilTime = ConvertDateTimeToSAPTime(to);

                request.EtMessageLog = new Log.Query._torritec_logMessage[0];
                request.ErrReturn = new Log.Query.Bapiret2[]
                {
                    new Log.Query.Bapiret2()
                };

                // "All" leaves the field unset, so the query is not filtered on it; any other
                // value is sent as the filter.
                if (interfaceName != "All")
                {
                    request.Interface = interfaceName;
                }

                if (status != "All")
                {
                    request.Status = status;
                }

                var response = queryLogService._torritec_displayLogging(request);
                queryLogService.Close();

                // A null table, or a single row without a log handle, means no results and becomes
                // an empty array, which then groups into an empty list.
                return !EmptyRecordReturned(response) ? response.EtMessageLog : new Log.Query._torritec_logMessage[0];
            }
            catch (Exception)
            {
                // Aborts and rethrows, so query failures reach the caller, whereas update failures
                // are swallowed.
                queryLogService.Abort();
                throw;
            }
        }

        private IEnumerable<_torritec_logMessage> RemoveEmptyMessages(IEnumerable<_torritec_logMessage> messages)
        {
            return messages.Where(msg => !string.IsNullOrEmpty(msg.Msgdata));
        }

        private bool EmptyRecordReturned(_torritec_displayLoggingResponse response)
        {
            // For example, one row with an empty Loghandle counts as empty, but two such rows do
            // not.
            return response.EtMessageLog == null || (response.EtMessageLog.Length == 1 && String.IsNullOrEmpty(response.EtMessageLog[0].Loghandle));
        }

        public List<SAPLogEntry> GetLogEntriesByTransactionIDs(string[] jobCodes, string[] transactionIds)
        {
            var messages = GetLogEntryByLogHandles(jobCodes, transactionIds);

            return TransformSAPLogEntriesToNormalizedEntries(messages);
        }

        /// <summary>
        /// Filters by arrays of job codes and log handles in a single call.
        /// </summary>
        private Log.Query._torritec_logMessage[] GetLogEntryByLogHandles(string[] jobCodes, string[] transactionIds)
        {
            var queryLogService = GetQueryProxy();
            try
            {
                var request = new Log.Query._torritec_displayLogging();
                request.Object = SapObjectName;

                request.ProjectT = jobCodes;

                request.MessageloghandleT = transactionIds;

                request.EtMessageLog = new Log.Query._torritec_logMessage[0];
                request.ErrReturn = new Log.Query.Bapiret2[]
                {
                    new Log.Query.Bapiret2()
                };

                var response = queryLogService._torritec_displayLogging(request);
                queryLogService.Close();

                return response.EtMessageLog;
            }
            catch (Exception)
            {
                queryLogService.Abort();
                throw;
            }
        }

        /// <summary>
        /// Folds every row for one handle into a single entry, or returns null when no rows come
        /// back.
        /// </summary>
        public SAPLogEntry GetLogEntriesByTransactionID(string transactionID, string jobCode)
        {
            var messages = GetLogEntryByLogHandle(transactionID, jobCode);

            return TransformSAPLogEntryToNormalizedEntry(messages);
        }

        private Log.Query._torritec_logMessage[] GetLogEntryByLogHandle(string transactionID, string jobCode)
        {
            var queryLogService = GetQueryProxy();
            try
            {
                var request = new Log.Query._torritec_displayLogging();
                request.Object = SapObjectName;
                request.Project = jobCode;
                request.Messageloghandle = transactionID;
                request.EtMessageLog = new Log.Query._torritec_logMessage[0];
                request.ErrReturn = new Log.Query.Bapiret2[]
                {
                    new Log.Query.Bapiret2()
                };

                var response = queryLogService._torritec_displayLogging(request);
                queryLogService.Close();

                return response.EtMessageLog;
            }
            catch (Exception)
            {
                queryLogService.Abort();
                throw;
            }
        }

        /// <summary>
        /// Builds a new proxy on each call, because each one is closed or aborted after a single
        /// request.
        /// </summary>
        private _TORRITEC_DSP_v2_LOGGINGClient GetQueryProxy()
        {
            return new _TORRITEC_DSP_v2_LOGGINGClient
            {
                ClientCredentials = { UserName = { UserName = ConfigurationManager.AppSettings["SAPUserName"], Password = ConfigurationManager.AppSettings["SAPPassword"]}}
            };
        }

        private Log.Write._TORRITEC_MSG_v2_LOGGINGClient GetWriteProxy()
        {
            return new Log.Write._TORRITEC_MSG_v2_LOGGINGClient
                   {
                       ClientCredentials =
                           { UserName = { UserName = ConfigurationManager.AppSettings["SAPUserName"], Password = ConfigurationManager.AppSettings["SAPPassword"] } }
                   };
        }

        /// <summary>
        /// Returns the date part only; the time of day is sent separately through
        /// ConvertDateTimeToSAPTime.
        /// </summary>
        private string ConvertDateTimeToSAPDate(DateTime timestamp)
        {
            return timestamp.ToString("yyyy-MM-dd");
        }

        private string ConvertDateTimeToSAPTime(DateTime timestamp)
        {
            return timestamp.ToString("HH:mm:ss");
        }

        private string ConvertDateTimeToITimeStamp(DateTime timestamp)
        {
            return timestamp.ToString(SapItimestampDatetimeFormat);
        }

        /// <summary>
        /// An empty string or the 14-zero value means there is no timestamp and gives null. Any
        /// other text must match yyyyMMddHHmmss exactly, or ParseExact throws FormatException.
        /// </summary>
        private DateTime? ConvertFromSAPUtcString(string dateTimeString)
        {
            if (string.IsNullOrEmpty(dateTimeString) || dateTimeString == "00000000000000")
            {
                return null;
            }

            return DateTime.ParseExact(dateTimeString, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
    }
}
