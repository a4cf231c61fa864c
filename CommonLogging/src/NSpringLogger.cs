/*
 * Writes Microsoft.Extensions.Logging calls to a rolling NSpring file log, with a minimum level
 * read from the machine registry when the logger is constructed. The constructor builds the file
 * path from LogManager.LogDirectoryPath, turns on buffering and opens the file. Log then filters
 * through IsEnabled, maps the LogLevel to an NSpring level and writes the entry, flushing at once
 * for Error and above. The registry level goes into the static mLevel, which LogManager.IsLogged
 * also reads, so each new instance resets the threshold for the whole process. Close releases the
 * file.
 */
using System;
using TalvoNix.UtilityServices.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using NSpring.Logging.Loggers;
using NSpring.Logging.Utilities;
using TalvoNix.CommonStrings;

namespace TalvoNix.CommonLogging
{
    public class NSpringLogger : ILogger
    {
        private readonly FileLogger mLogger;
        /// <summary>
        /// Static and shared with LogManager.IsLogged; the most recently constructed logger sets
        /// it.
        /// </summary>
        internal static Level mLevel;

        public NSpringLogger(string logFileName)
        {
            // The doubled braces keep {year} and {weekOfYear} as literal tokens for NSpring to
            // fill, so files roll per year folder and per week. With directory C:\Logs\ and name
            // app, the template is C:\Logs\{year}\app_{year}_week_{weekOfYear}.log. The directory
            // is joined as is, so it must be set first and must end with a separator.
            var logFilePath = $"{LogManager.LogDirectoryPath}{{year}}\\{logFileName}_{{year}}_week_{{weekOfYear}}.log";
            mLogger = NSpring.Logging.Logger.CreateFileLogger(logFilePath, "{ts} [{tn}]: {msg}");
            // Writes are buffered, and flushed automatically when an exception is logged and on a
            // timer; Log also flushes for Error and above.
            mLogger.IsBufferingEnabled = true;
            mLogger.BufferSize = 1000;
            mLogger.IsExceptionAutoFlushEnabled = true;
            mLogger.AutoFlushInterval = 15000;

            // Config is the default when the registry value is missing, blank, non-numeric or
            // unreadable.
            var spingLevel = NSpring.Logging.Level.Config;
            mLevel = Level.Config;
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(Tokens.Registry.SubKeyFramework))
                {
                    var value = Convert.ToString(key?.GetValue(Tokens.Registry.KeyValueNameLogLevel) ?? "").Trim();
                    if (!string.IsNullOrWhiteSpace(value) && int.TryParse(value, out var level))
                    {
                        mLevel = (Level)level;
                        // A number with no predefined NSpring level gets a custom level of that
                        // value, so the file logger and mLevel share the same threshold.
                        spingLevel = NSpring.Logging.Level.GetLevel(level) ?? NSpring.Logging.Level.CreateLevel(level, "Custom");
                    }
                }
            }
            catch (Exception)
            {
                mLevel = Level.Config;
                spingLevel = NSpring.Logging.Level.Config;
            }
            mLogger.Level = spingLevel;
            mLogger.Open();
        }

        // Scope within which something is executed that should be logged.
        // Here, it is a no-op, we don't support it for Nspring logger setup
        public IDisposable BeginScope<TState>(TState state)
        {
            return new NoOpDisposable();
        }

        // If the next log is below minimum log level to the Provider/Logger/Category
        public bool IsEnabled(LogLevel logLevel)
        {
            // Compares against the Level values, where lower numbers are more detailed. With the
            // default Config threshold, Information and Warning pass, while Debug and Trace do
            // not.
            switch (logLevel)
            {
                case LogLevel.Debug:
                    return mLevel <= Level.Debug;
                case LogLevel.Trace:
                    return mLevel <= Level.Verbose;
                case LogLevel.Information:
                    return (int)mLevel <= (int)Level.Info;
                case LogLevel.Warning:
                    return (int)mLevel <= (int)Level.Warning;

                // Error, Critical and any other value are always enabled.
                default: // Error and Critical cast as exceptions
                    return true;
            }
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (this.mLogger.IsOpen && this.IsEnabled(logLevel))
            {
                // This is the fallback text if no formatter is given or the formatter throws; a
                // throwing formatter is reported to the extensions instead of failing the log
                // call.
                var formatTextMessage = $"{state}";

                if (formatter != null)
                {
                    try
                    {
                        formatTextMessage = formatter?.Invoke(state, exception);
                    }
                    catch (Exception ex)
                    {
                        LogManager.mExtensions?.TrackException(ex);
                    }
                }
                if (string.IsNullOrEmpty(formatTextMessage) && exception != null)  formatTextMessage = exception.Message;

                NSpring.Logging.Level nspringLogLevel;
                switch (logLevel)
                {
                    // Workflow events
                    case LogLevel.Information:
                        nspringLogLevel = NSpring.Logging.Level.Info;
                        break;
                    case LogLevel.Debug:
                        nspringLogLevel = NSpring.Logging.Level.Debug;
                        break;
                    case LogLevel.Trace:
                        nspringLogLevel = NSpring.Logging.Level.Verbose;
                        break;

                    // Abnormal Events
                    case LogLevel.Warning:
                        nspringLogLevel = NSpring.Logging.Level.Warning;
                        break;
                    case LogLevel.Error:
                    case LogLevel.Critical:
                        nspringLogLevel = NSpring.Logging.Level.Exception;
                        break;

                    default:
                        nspringLogLevel = NSpring.Logging.Level.None;
                        break;
                }
                // The exception is written as its own entry before the message line.
                if (exception != null) mLogger.Log(exception);
                mLogger.Log(nspringLogLevel, formatTextMessage);
                // Error, Critical and None force a flush, so these entries reach the file without
                // waiting for the buffer.
                if (logLevel >= LogLevel.Error) mLogger.Flush();
            }
        }

        public void Close()
        {
            if (mLogger?.IsOpen ?? false)
               mLogger.Close();
        }
    }
}
