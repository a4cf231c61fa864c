/*
 * Polls the logger on a timer for one log handle and job code and then calls the completion
 * callback once, with a success flag, the entry and the caller's state. Polling stops when the
 * entry reaches a finished status, the request is marked bypassed, the lookup returns nothing, the
 * timeout passes or a check throws. Each tick disables the timer while it checks and re-enables it
 * only when polling continues, so checks never overlap. Interval and timeout are static and are
 * read once from app settings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Timers;

namespace TalvoNix.SAPWebServices
{
    public class LogPoller
    {
        private ISAPLogger mLogger;
        private string mLogHandle;
        private string mJobCode;
        private string mInterfaceName;
        private DateTime mInitializedTimestamp;
        private Timer mTimer;
        private Action<bool, SAPLogEntry, object> mCompleteCallback;
        private Predicate<SAPLogEntry> mCompletePredicate;
        private object mState;

        private const int DefaultTimeoutMinutes = 240;
        private const int DefaultPollIntervalInSeconds = 120;

        public static int TimeoutMinutes { get; private set; }
        public static int PollIntervalInSeconds { get; private set; }

        /// <summary>
        /// Missing or non-numeric settings keep the defaults of 120 seconds between checks and 240
        /// minutes overall.
        /// </summary>
        static LogPoller()
        {
            PollIntervalInSeconds = DefaultPollIntervalInSeconds;
            int intervalInSeconds;
            if (int.TryParse(ConfigurationManager.AppSettings["LogPollIntervalInSeconds"], out intervalInSeconds))
            {
                PollIntervalInSeconds = intervalInSeconds;
            }

            TimeoutMinutes = DefaultTimeoutMinutes;
            int pollTimeoutMinutes;
            if (int.TryParse(ConfigurationManager.AppSettings["LogPollTimeoutInMinutes"], out pollTimeoutMinutes))
            {
                TimeoutMinutes = pollTimeoutMinutes;
            }
        }

        public LogPoller(ISAPLogger logger, string logHandle, Action<bool, SAPLogEntry, object> callback, string jobCode, object state, string interfaceName)
        {
            mState = state;
            mLogger = logger;
            mLogHandle = logHandle;
            mJobCode = jobCode;
            mInterfaceName = interfaceName;
            mCompleteCallback = callback;
            var doneStatuses = new List<string> {"SUCCESS", 
                                                 "ERROR", 
                                                 "BYPASSED",
                                                 "CANCELLED"};
            // The match is exact and case-sensitive; any other status, such as INITIALIZE, keeps
            // polling.
            mCompletePredicate = (entry) => doneStatuses.Contains(entry.Status);

            // The timeout counts from construction, not from the first tick.
            mInitializedTimestamp = DateTime.Now;
            mTimer = new Timer(PollIntervalInMilliseconds);
            mTimer.Elapsed += mTimer_Elapsed;
            
            // A bypassed request is checked at once on the calling thread, so the callback can run
            // before the constructor returns; otherwise the first check waits one full interval.
            if (RequestIsBypassed())
            {
                mTimer_Elapsed(null, null);
            }
            else
            {
                mTimer.Enabled = true;
            }
        }

        private bool RequestIsBypassed()
        {
            var integrationRequest = mState as IntegrationRequest;

            return (integrationRequest == null) ? false : integrationRequest.Bypassed;
        }

        private int PollIntervalInMilliseconds
        {
            get
            {
                // With the default of 120 seconds this gives 120000 ms.
                return PollIntervalInSeconds * 1000;
            }
        }

        private void mTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Set just before each callback so that if the callback itself throws, the catch block
            // logs the error without calling it a second time.
            bool callbackInvoked = false;
            Action actionOnTimeout = () =>
                                     {
                                         mTimer.Dispose();
                                         callbackInvoked = true;
                                         mCompleteCallback(false, null, mState);
                                     };

            // The timer's AutoReset would fire again if a slow query outlasted the interval;
            // disabling it here prevents that.
            mTimer.Enabled = false;

            try
            {
                // With the defaults, a check more than 240 minutes after construction reports
                // failure without querying.
                if (DateTime.Now > mInitializedTimestamp.AddMinutes(TimeoutMinutes))
                {
                    actionOnTimeout();
                    return;
                }

                SAPLogEntry logEntry = mLogger.GetLogEntriesByTransactionID(mLogHandle, mJobCode);
                // A null result ends polling as a failure instead of retrying.
                if (logEntry == null)
                {
                    mTimer.Dispose();
                    callbackInvoked = true;
                    mCompleteCallback(false, null, mState);
                    return;
                }

                // A bypassed request completes as a success even while the entry's status is still
                // unfinished.
                if (mCompletePredicate(logEntry) || RequestIsBypassed())
                {
                    mTimer.Dispose();
                    callbackInvoked = true;
                    mCompleteCallback(true, logEntry, mState);
                    return;
                }

                mTimer.Enabled = true;
            }
            catch (Exception ex)
            {
                // The error goes to the event log with id 500, and a failure before any callback
                // ends polling as a failure.
                string completeMessage = string.Format(Common.LocalizedStrings.LogPollingError, ex.Message + Environment.NewLine + ex.StackTrace, mJobCode, mInterfaceName);
                EventLogHelper.WriteToLog(completeMessage, EventLogEntryType.Error, 500);
                if (!callbackInvoked)
                {
                    actionOnTimeout();
                }
            }
        }
    }
}
