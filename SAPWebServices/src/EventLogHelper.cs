/*
 * Writes messages both to the Windows event log, under one fixed source in the Application log,
 * and to LogManager at DEBUG level. It also turns exception chains into text for those messages.
 */
using System;
using System.Diagnostics;
using System.Text;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.SAPWebServices
{
    public static class EventLogHelper
    {
        private const string mSource = "Estimate Web Service";
        private const string mLog = "Application";

        static EventLogHelper()
        {
            // Runs once per process before the first write, so WriteEntry always finds the source.
            if (!EventLog.SourceExists(mSource))
                EventLog.CreateEventSource(mSource, mLog);
        }

        public static void WriteToLog(string message, EventLogEntryType entryType, int eventId)
        {
            EventLog.WriteEntry(mSource, message, entryType, eventId);
            LogManager.Log(Level.DEBUG, message);
        }

        public static string ExceptionToMessage(Exception exception)
        {
            var builder = new StringBuilder();

            try
            {
                Exception currentException = exception;

                // Walks from the outer exception to the innermost one; an exception with one inner
                // gives two blocks, each holding its message, a blank line, the stack trace and a
                // blank line. A failure partway returns the text gathered so far.
                while (currentException != null)
                {
                    builder.AppendLine(currentException.Message + Environment.NewLine);
                    builder.AppendLine(currentException.StackTrace);
                    builder.AppendLine(string.Empty);

                    currentException = currentException.InnerException;
                }
            }
            catch (Exception)
            {
            }

            return builder.ToString();
        }
    }
}
